/*
 * Deletes files and directories only when they exist, then waits for the deletion to be observed
 * before returning. Optional attribute clearing first resets files to Normal and directories to
 * Directory, which removes read-only flags that would otherwise make the delete throw. File
 * deletes wait by polling; directory deletes wait through ThreadingUtils.SleepUntil.
 */
using System;
using System.IO;
using System.Threading;

namespace LorvoRia.Utilities.IO {
	public static class IOUtils {

		/// <summary>
		/// Deletes the specified file if it exists.  Blocks until the delete operation has completed.
		/// </summary>
		/// <param name="file">The file to delete.</param>
		public static void Delete(FileInfo file) {
			Delete(file, false);
		}

		/// <summary>
		/// Deletes the specified file if it exists.  Blocks until the delete operation has completed.
		/// </summary>
		/// <param name="file">The file to delete.</param>
		/// <param name="clearAttributes">If set to <c>true</c> clears all attributes of the file before attempting to delete.</param>
		public static void Delete(FileInfo file, bool clearAttributes) {
			// A missing file is a no-op, so calling this twice does not throw.
			if (!file.Exists) {
				return;
			}
			if (clearAttributes) {
				file.Attributes = FileAttributes.Normal;
			}
			file.Delete();
			// Polls every 100 ms while the file still exists, with no upper limit on the wait.
			// FileInfo.Exists keeps the answer it cached before the delete, so the path is asked.
			while (File.Exists(file.FullName)) {
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Deletes the specified directory if it exists. Blocks until the delete operation has completed.
		/// </summary>
		public static void Delete(DirectoryInfo dir) {
			Delete(dir, false);
		}

		/// <summary>
		/// Deletes the specified directory if it exists.  Blocks until the delete operation has completed. 
		/// </summary>
		/// <param name="recursive">If set to <c>true</c> removes directories, subdirectories, and files in path.</param>
		public static void Delete(DirectoryInfo dir, bool recursive) {
			Delete(dir, recursive, false);
		}

		/// <summary>
		/// Deletes the specified directory if it exists.  Blocks until the delete operation has completed. 
		/// </summary>
		/// <param name="recursive">If set to <c>true</c> removes directories, subdirectories, and files in path.</param>
		/// <param name="clearAttributes">If set to <c>true</c> clears all attributes of the folder before attempting to delete.</param>
		public static void Delete(DirectoryInfo dir, bool recursive, bool clearAttributes) {
			
			if (!dir.Exists) return;

			// Without recursive, only the directory itself, its own files and its immediate
			// subdirectories are reset. The recursive walk reaches every level, so nested
			// read-only files cannot stop a recursive Delete.
			if (clearAttributes) {
				if (recursive) {
					ClearAttributesRecursive(dir);
				}
				else {
					ClearAttributes(dir);
				}
			}
			dir.Delete(recursive);
			// Wait for the delete to finish; DirectoryInfo.Exists would keep its cached answer.
			ThreadingUtils.SleepUntil(delegate { return !Directory.Exists(dir.FullName); }, 200, TimeSpan.FromSeconds(5));
		}

		/// <summary>
		/// Visits every directory depth-first. Each subdirectory gets its attribute set twice: once
		/// by its parent's ClearAttributes and once on its own visit.
		/// </summary>
		private static void ClearAttributesRecursive(DirectoryInfo dir) {
			ClearAttributes(dir);
			foreach (DirectoryInfo subDir in dir.GetDirectories()) {
				ClearAttributesRecursive(subDir);
			}
		}

		private static void ClearAttributes(DirectoryInfo dir) {
			dir.Attributes = FileAttributes.Directory;
			foreach (FileInfo file in dir.GetFiles()) {
				file.Attributes = FileAttributes.Normal;
			}
			foreach (DirectoryInfo subDir in dir.GetDirectories()) {
				subDir.Attributes = FileAttributes.Directory;
			}
		}
	}
}
