/*
 * Holds one ISO image path and the name of the directory it will be extracted to, showing both,
 * plus the image's folder, as grouped properties in a property-grid style display. If no name is
 * given, the constructor uses the name of the folder that holds the image.
 */
using System;
using System.IO;

namespace XBOX360_ISO_Extract {
	
	public class Iso {
		private string   path;
		private string   to_name;

		public override string ToString() {
			return this.path;
		}

		public Iso(string path, string to_name) {
			this.path       = path;
			// An empty name takes the last folder of the image's directory. For example, on
			// Windows "C:\games\halo\disc.iso" gives directory "C:\games\halo", and the text after
			// its last separator is "halo".
			if(to_name.Length == 0) {
				string tmp      = System.IO.Path.GetDirectoryName(path);
				this.to_name    = tmp.Substring(tmp.LastIndexOf(System.IO.Path.DirectorySeparatorChar)+1);
			} else {
				this.to_name    = to_name;
			}
		}

		[System.ComponentModel.Description("ISO Path")]
		[System.ComponentModel.Category("Source Paths")]
		public string Path {
			// getter
			get { 
				return path;
			}
			// setter
			set {
				path = value;
			}
		}

		[System.ComponentModel.Description("Directory Name")]
		[System.ComponentModel.Category("Destination Paths")]
		public string ToName {
			// getter
			get { 
				return to_name;
			}
			// setter
			set {
				to_name = value;
			}
		}

		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Description("Directory Path")]
		[System.ComponentModel.Category("Source Paths")]
		public string DirectoryPath {
			// Worked out from path on every read, so it follows later changes to Path. The
			// ReadOnly attribute keeps it from being edited in the grid.
			get {
				return System.IO.Path.GetDirectoryName(path);
			}
		}
	}
}
