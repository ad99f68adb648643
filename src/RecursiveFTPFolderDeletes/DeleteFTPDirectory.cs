using System;
using System.Collections;
using System.Net;
using System.Text;
using System.IO;

namespace RecursiveFTPFolderDeletes
{
    /// <summary>
    /// Summary description for RecursiveFTPFolderDeletes.
    /// </summary>
    public class DeleteFTPDirectory
    {
		#region variable declaration
		private NetworkCredential nc;   
		#endregion

		#region construction/destruction
		/// <summary>
		/// Uses empty user name and password for every request.
		/// </summary>
		public DeleteFTPDirectory()
		{
			//Instantiate the networkCredential class 
			//with empty values
			nc = new NetworkCredential("","");
        } 
        
	    public DeleteFTPDirectory(string username, string password)
		{
            nc = new NetworkCredential(username, password);
		}
		#endregion

		#region support methods
		/// <summary>
		/// Build a credentials object for later use
		/// </summary>
		/// <returns>The credentials given to the constructor</returns>
		public ICredentials GetCredentials()
		{
			return nc;
		}

		/// <summary>
		/// build a common request object for later use
		/// </summary>
		/// <param name="URI">The location on the remote system</param>
		/// <returns>A properly initialized FtpWebRequest object</returns>
		public FtpWebRequest GetRequest(string URI)
		{
			//create the request ftp object and set the credentials and 
			// any other properties that need to be set
			FtpWebRequest result = (FtpWebRequest)WebRequest.Create(URI);
            result.Credentials = GetCredentials();
			result.KeepAlive = false;
			result.EnableSsl = false;
			result.UsePassive = false;
			result.ReadWriteTimeout = 300000;
			return result;
		}
		#endregion

        #region methods
        /// <summary>
        /// Returns true whenever no exception is thrown; any server refusal surfaces as a
        /// WebException from GetStringResponse.
        /// </summary>
        public bool DeleteFile(string filePath)
        {
            //trim off any trailing whitespace
            string cleanFilePath = filePath.TrimEnd();

			// get the common request object with your credentials
			FtpWebRequest ftpRequest = GetRequest(cleanFilePath);
			ftpRequest.Credentials = GetCredentials();

			//set the file delete method
            ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;


			// delete the actual file
			GetStringResponse(ftpRequest);
            return true;
        }

		/// <summary>
		/// This method is used to start the delete hierarchy process
		/// </summary>
		/// <param name="dirPath">the directory path to remove on the server</param>
	    public bool DeleteDirectoryHierarchy(string dirPath)
	    {          
			//the directory to delete does not need any trailing slashes to work
			FtpListing ftpList = new FtpListing();

			//set up a collection of directories, starting with the one to delete
			ArrayList dirs = new ArrayList();
			dirs.Add(dirPath);

                        //we are going to spin within this collection, adding more directories as we go and deleting 
			//the files of each directory as we go
			string listingURI = string.Empty;
			// dirs.Count is re-read on each pass, so folders added inside the loop are visited in
			// the same loop.
			for(int index = 0; index < dirs.Count; index++) 
			{  
				listingURI = dirs[index].ToString() + "/"; //we add a closing '/' to the URI so that the web request does not throw an exception and works correctly.
                
				if (!listingURI.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
				{
					listingURI = "ftp://" + listingURI;	
					dirs[index] = listingURI;
				}
				//get a listing of the files in this directory
				string[] ftpFileListing = GetDirectoryList(listingURI);

				//iterate over the collection of strings
				foreach(string line in ftpFileListing)
				{ 
					string file = line;
					// Stops at the first empty line, so entries after an empty line are never
					// processed; the trailing empty piece left by the split ends the loop here.
					if(file.Length < 1)
					{ //the file string can be too small (ie; [0]) for the string split inside the getftpfileinfo
                      //so I test for an empty string and stop here
						break;
					}
					//fix the issue with naked linefeeds not breaking the split
					file = file.Replace("\r", "");
					// ftpList is reused for every entry, so FileType and FullName describe only
					// the line parsed just now.
					ftpList.GetFtpFileInfo(file, listingURI);
					{
						//if the entry is a directory, then we add it to the list of directories
						if(ftpList.FileType == FtpListing.DirectoryEntryType.Directory)
						{ 
							// The paths queued here come from FullName, not from the prefixed
							// listingURI, so their form depends on what GetFtpFileInfo builds.
							dirs.Add(ftpList.FullName);
						}
						//if the entry is a file, then we delete it now to keep things neat
						else if(ftpList.FileType == FtpListing.DirectoryEntryType.File)
                        {
              				DeleteFile(ftpList.FullName);
						}
				    }
				}
			}
			//spin the collection in reverse order so that the directories found last
			//are removed first, ending with the directory named in the method call
			for(int index = dirs.Count; index > 0 ; index--)
			{ 
				RemoveDirectory(dirs[index-1].ToString());
			}     
			return true;
	    }

		/// <summary>
		/// Remove the actual directory specified from the remote system after 
		/// cleaning it out of any and all files.
		/// </summary>
		/// <param name="dirPath">full path to the directory to remove</param>
		public bool RemoveDirectory(string dirPath)
		{   //clean the directory string of any leading or trailing '/' and call the required method:
            dirPath = dirPath.Trim('/');
            FtpWebRequest ftpRequest = GetRequest(dirPath);
            ftpRequest.Credentials = GetCredentials();

			//set our method property
            ftpRequest.Method = WebRequestMethods.Ftp.RemoveDirectory;
			
			//perform the delete
            GetStringResponse(ftpRequest);  
            return true;
		}
                
        /// <summary>
        /// This method will list all the files in a directory on the server
        /// and retun them to the user split on the naked \n - need to pass them
		/// to the getFtpFileInfo method to actually parse them.
        /// </summary>
        /// <param name="path">full path to the directory</param>
        public string[] GetDirectoryList(string path)
        {  
            string[] result = null;
            FtpWebRequest ftpRequest = GetRequest(path.TrimEnd());
	        ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
            ftpRequest.Credentials = GetCredentials();
            using FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();
            using Stream responseStream = response.GetResponseStream();
            using StreamReader reader = new StreamReader(responseStream, Encoding.UTF8);
            result = reader.ReadToEnd().Split('\n');
            response.Close();
            return result;
        }

        /// <summary>
        /// This code is used to execute an FTP web request against the remote server
        /// and return a string object back to the user.  The response is a string because
        /// many requests do not return a list like ftpMethod.ListDirectory
        /// </summary>
        /// <param name="ftpRequest">The request object with all properties set that we want</param>
        /// <returns>the string response from the server</returns>
        public string GetStringResponse(FtpWebRequest ftpRequest)
        {
            //create a result string
            string result = "";

			//create a response object based on the FtpWebRequest that was passed in
            using(FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
            {
				//create a responseStream object from the FtpWebResponse
                using(Stream responseStream = response.GetResponseStream())
                {
					//The important piece.  The stream object must be read by a stream reader object to 
					//turn the "stream" into something useful and present the contents to the user
                    using(StreamReader reader = new StreamReader(responseStream))
                    {
						//tell the user what we got at the end of the reading process
						result = reader.ReadToEnd();
						//close the reader.  I always do this in a separate statement because I feel it is cleaner
						//look up the 'using' syntax for more information on how that works
						reader.Close();
                    }
					//close the response stream.  I always do this in a separate statement because 
					//I feel it is cleaner in nested 'using' blocks
					// look up the 'using' syntax for more information on how that works
					responseStream.Close();
                }
				//close the FtpWebResponse.  Again, 
				//I feel it is cleaner in nested 'using' blocks
				// look up the 'using' syntax for more information on how that works
				response.Close();
            }
            return result;
        }
        #endregion
    }
}
