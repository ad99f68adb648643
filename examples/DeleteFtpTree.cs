#:project ../src/RecursiveFTPFolderDeletes/RecursiveFTPFolderDeletes.csproj
// Lists an FTP folder, then deletes it with everything in it.
// dotnet run examples/DeleteFtpTree.cs -- ftp://127.0.0.1:2121/folder [user password]
using System;
using RecursiveFTPFolderDeletes;

DeleteFTPDirectory ftp = args.Length >= 3
	? new DeleteFTPDirectory(args[1], args[2])
	: new DeleteFTPDirectory();

Console.WriteLine($"Listing of {args[0]}:");
foreach(string line in ftp.GetDirectoryList(args[0] + "/"))
{
	Console.WriteLine(line.TrimEnd('\r'));
}
Console.WriteLine($"Deleted {args[0]}: {ftp.DeleteDirectoryHierarchy(args[0])}");
