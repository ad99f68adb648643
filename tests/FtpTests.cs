/*
 * Starts a real pyftpdlib server for each test, fills its temporary root with files and folders
 * through the local file system, then drives DeleteFTPDirectory and FtpListing against it and
 * checks the results on disk. The server and tests share only the root folder and the loopback
 * address, and each server is disposed when its test ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RecursiveFTPFolderDeletes;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A real pyftpdlib server on a free loopback port, serving a temporary folder; a write limit
	/// (bytes a second) makes it send listings and files slowly, as a distant server does.
	/// </summary>
	public sealed class FtpServer : IDisposable
	{
		public readonly string Root = Directory.CreateTempSubdirectory("ftp").FullName;
		public readonly string Address;
		private readonly Process process;

		public FtpServer(string user = null, string password = null, int writeLimit = 0)
		{
			// Binding port 0 lets the system pick a free port, and the probe is stopped so python3
			// can bind that same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Address = "127.0.0.1:" + port;
			string login = user == null ? "" : $" -u {user} -P {password}";
			// With a write limit, the inline script swaps in ThrottledDTPHandler before running
			// pyftpdlib as its main module, so both branches take the same -i, -p, -w, -d and
			// -u/-P flags.
			string module = writeLimit == 0 ? "-m pyftpdlib" : "-c \"import runpy; from pyftpdlib import handlers; "
				+ $"handlers.ThrottledDTPHandler.write_limit = {writeLimit}; handlers.FTPHandler.dtp_handler = handlers.ThrottledDTPHandler; "
				+ "runpy.run_module('pyftpdlib', run_name='__main__')\"";
			process = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"{module} -i 127.0.0.1 -p {port} -w -d {Root}{login}")
			{
				RedirectStandardError = true
			});
			// Asynchronous reading keeps the redirected error stream drained while the server
			// runs.
			process.BeginErrorReadLine();
			// Connects until the port answers; SocketException is retried only while tries is
			// below 100, so with 100 ms sleeps the loop gives up after about ten seconds.
			for(int tries = 0; ; tries++)
			{
				try
				{
					using(new TcpClient("127.0.0.1", port)) { return; }
				}
				catch(SocketException) when (tries < 100)
				{
					Thread.Sleep(100);
				}
			}
		}

		public void Dispose()
		{
			// The server is killed and awaited before Root is deleted.
			process.Kill();
			process.WaitForExit();
			Directory.Delete(Root, true);
		}
	}

	public class FtpTests
	{
		/// <summary>
		/// The cases cover a URI with the scheme, one without it, and a server throttled to 64
		/// bytes a second.
		/// </summary>
		[Theory]
		[InlineData("ftp://", 0)]
		[InlineData("", 0)]
		[InlineData("ftp://", 64)]
		public void DeleteDirectoryHierarchyRemovesWholeTree(string scheme, int writeLimit)
		{
			using FtpServer server = new FtpServer(writeLimit: writeLimit);
			// The tree holds nested folders, an empty folder and a name with a space, which must
			// survive the listing's name parsing.
			string top = Path.Combine(server.Root, "top");
			Directory.CreateDirectory(Path.Combine(top, "sub", "deeper"));
			Directory.CreateDirectory(Path.Combine(top, "empty"));
			File.WriteAllText(Path.Combine(top, "a b.txt"), "a");
			File.WriteAllText(Path.Combine(top, "sub", "f.txt"), "f");
			File.WriteAllText(Path.Combine(top, "sub", "deeper", "g.txt"), "g");

			Assert.True(new DeleteFTPDirectory().DeleteDirectoryHierarchy(scheme + server.Address + "/top"));

			Assert.False(Directory.Exists(top));
		}

		[Fact]
		public void NamedUserListsDeletesFileAndRemovesDirectory()
		{
			using FtpServer server = new FtpServer("user", "secret");
			Directory.CreateDirectory(Path.Combine(server.Root, "dir"));
			File.WriteAllText(Path.Combine(server.Root, "file.txt"), "x");
			DeleteFTPDirectory ftp = new DeleteFTPDirectory("user", "secret");
			string uri = "ftp://" + server.Address + "/";

			string[] listing = ftp.GetDirectoryList(uri);
			// Listing lines may end in "\r", so they are trimmed before matching names.
			Assert.Contains(listing, line => line.StartsWith("d") && line.TrimEnd('\r').EndsWith(" dir"));
			Assert.Contains(listing, line => line.StartsWith("-") && line.TrimEnd('\r').EndsWith(" file.txt"));

			Assert.True(ftp.DeleteFile(uri + "file.txt"));
			Assert.True(ftp.RemoveDirectory(uri + "dir"));
			Assert.Empty(Directory.GetFileSystemEntries(server.Root));

			// Both a missing file and a wrong password surface as WebException.
			Assert.Throws<WebException>(() => ftp.DeleteFile(uri + "missing.txt"));
			Assert.Throws<WebException>(() => new DeleteFTPDirectory("user", "wrong").GetDirectoryList(uri));
		}

		[Fact]
		public void FtpListingReadsUnixLines()
		{
			FtpListing listing = new FtpListing();
			string parent = "ftp://host/top/";

			listing.GetFtpFileInfo("drwxr-xr-x   3 owner group 4096 Dec 13 19:14 sub", parent);
			Assert.Equal(FtpListing.DirectoryEntryType.Directory, listing.FileType);
			Assert.Equal(parent + "sub", listing.FullName);

			listing.GetFtpFileInfo("-rw-r--r--   1 owner group 2 Jan 01  2020 a b.txt", parent);
			Assert.Equal(FtpListing.DirectoryEntryType.File, listing.FileType);
			Assert.Equal(parent + "a b.txt", listing.FullName);

			// "total 8" has fewer than nine fields, so the name group is empty and FullName is the
			// parent itself.
			listing.GetFtpFileInfo("total 8", parent);
			Assert.Equal(FtpListing.DirectoryEntryType.Other, listing.FileType);
			Assert.Equal(parent, listing.FullName);
		}
	}
}
