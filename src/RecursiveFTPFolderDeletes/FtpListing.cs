using System.Text.RegularExpressions;

namespace RecursiveFTPFolderDeletes
{
    /// <summary>
    /// Reads one line of a Unix-style LIST reply into the entry's type and full URI.
    /// </summary>
    public class FtpListing
    {
		#region variable declaration
		/// <summary>
		/// What one line of a listing describes.
		/// </summary>
		public enum DirectoryEntryType
		{
			File,
			Directory,
			Other
		}

		//permissions, links, owner, group, size, month, day and time or year come before the name
		private static readonly Regex nameAfterEightFields = new Regex(@"^(\S+\s+){8}(?<name>.*)$");
		private DirectoryEntryType fileType;
		private string fullName;
		#endregion

		#region properties
		/// <summary>
		/// The type of the entry on the line parsed last.
		/// </summary>
		public DirectoryEntryType FileType
		{
			get { return fileType; }
		}

		/// <summary>
		/// The listing URI followed by the name of the entry on the line parsed last.
		/// </summary>
		public string FullName
		{
			get { return fullName; }
		}
		#endregion

		#region methods
		/// <summary>
		/// Parse one line of a directory listing, setting FileType and FullName.
		/// </summary>
		/// <param name="line">one line of the LIST reply, without "\r"</param>
		/// <param name="parentUri">the listing URI, ending in "/"</param>
		public void GetFtpFileInfo(string line, string parentUri)
		{
			if(line.StartsWith("d"))
			{
				fileType = DirectoryEntryType.Directory;
			}
			else if(line.StartsWith("-"))
			{
				fileType = DirectoryEntryType.File;
			}
			else
			{
				fileType = DirectoryEntryType.Other;
			}
			//a line without a name, such as the "total" header, gives the parent itself
			fullName = parentUri + nameAfterEightFields.Match(line).Groups["name"].Value;
		}
		#endregion
    }
}
