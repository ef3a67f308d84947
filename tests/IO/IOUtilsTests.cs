/*
 * Builds a temporary folder tree for each test and checks IOUtils.Delete on files, empty folders,
 * non-empty folders with and without recursion, and paths that do not exist.
 */
using System;
using System.IO;
using LorvoRia.Utilities.IO;
using Xunit;

namespace LorvoRia.Utilities.Tests.IO {
	public class IOUtilsTests : IDisposable {
		private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public IOUtilsTests() {
			Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
			File.WriteAllText(Path.Combine(root, "a.txt"), "a");
			File.WriteAllText(Path.Combine(root, "sub", "deeper", "b.txt"), "b");
		}

		public void Dispose() {
			if (Directory.Exists(root)) Directory.Delete(root, true);
		}

		[Fact]
		public void DeletesFilesAndFoldersAndReturnsOnceTheyAreGone() {
			FileInfo file = new FileInfo(Path.Combine(root, "a.txt"));
			// The file is made read-only before Delete is called with true, and it must still be
			// removed.
			file.Attributes = FileAttributes.ReadOnly;
			IOUtils.Delete(file, true);
			Assert.False(File.Exists(file.FullName));

			DirectoryInfo empty = Directory.CreateDirectory(Path.Combine(root, "empty"));
			IOUtils.Delete(empty);
			Assert.False(Directory.Exists(empty.FullName));

			DateTime start = DateTime.Now;
			// The assertion message says this call waits until the folder is gone; the test
			// expects it to return within 4 seconds.
			IOUtils.Delete(new DirectoryInfo(root), true, true);
			Assert.False(Directory.Exists(root));
			Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(4), "the wait should end once the folder is gone");
		}

		[Fact]
		public void FolderWithContentNeedsRecursiveDelete() {
			// Without recursion, a folder holding deeper/b.txt throws IOException and stays in
			// place, so the next call can still delete it.
			Assert.Throws<IOException>(() => IOUtils.Delete(new DirectoryInfo(Path.Combine(root, "sub")), false));
			IOUtils.Delete(new DirectoryInfo(Path.Combine(root, "sub")), true);
			Assert.False(Directory.Exists(Path.Combine(root, "sub")));
		}

		[Fact]
		public void MissingFileOrFolderIsIgnored() {
			// Neither call may throw for a missing path.
			IOUtils.Delete(new FileInfo(Path.Combine(root, "none.txt")));
			IOUtils.Delete(new DirectoryInfo(Path.Combine(root, "none")));
		}
	}
}
