/*
 * Checks that Iso falls back to the image's parent folder name when no name is given, and that
 * DirectoryPath and ToString follow a later change of Path.
 */
using System.IO;
using XBOX360_ISO_Extract;
using Xunit;

namespace Tests
{
	public class IsoTests
	{
		[Fact]
		public void ToNameFallsBackToParentFolderAndDirectoryPathFollowsPath()
		{
			string image = Path.Combine(Path.DirectorySeparatorChar + "games", "Racer", "game.iso");
			Assert.Equal("Racer", new Iso(image, "").ToName);

			Iso named = new Iso(image, "Target");
			Assert.Equal("Target", named.ToName);

			named.Path = Path.Combine(Path.DirectorySeparatorChar + "other", "disc.iso");
			Assert.Equal(Path.DirectorySeparatorChar + "other", named.DirectoryPath);
			Assert.Equal(named.Path, named.ToString());
		}
	}
}
