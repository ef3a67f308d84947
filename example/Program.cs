/*
 * Converts a Targa file to PNG: Example.exe [--sage] input.tga output.png. With --sage the file
 * is loaded as a SageTgaFile, so the picture comes out flipped top to bottom. A missing input, an
 * existing output, an empty path or a file that is not a Targa image prints the library's message
 * and exits with 1.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using DallaTro.Shared;
using LorvoRia.Utilities.Images;

namespace Example {
	public static class Program {
		public static int Main(string[] args) {
			bool sage = args.Length == 3 && args[0] == "--sage";
			if (args.Length != (sage ? 3 : 2)) {
				Console.Error.WriteLine("Usage: Example.exe [--sage] input.tga output.png");
				return 1;
			}
			string inputPath = args[args.Length - 2];
			string outputPath = args[args.Length - 1];
			try {
				TgaFile tga = sage ? SageTgaFile.FromFile(inputPath) : TgaFile.FromFile(inputPath);
				// WriteToFile creates a new file, so an existing output throws IOException.
				tga.ConvertTo(ImageFormat.Png).WriteToFile(outputPath);
			}
			catch (Exception e) when (e is IOException || e is ArgumentException) {
				// An ArgumentException's message puts its parameter name on a second line.
				Console.Error.WriteLine(e.Message.Replace(Environment.NewLine, " "));
				return 1;
			}
			Console.WriteLine(outputPath);
			return 0;
		}
	}
}
