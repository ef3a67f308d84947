/*
 * The constructor creates a 2x1 PNG with a red and a blue pixel, plus a temporary folder that
 * Dispose deletes. The tests then check ImageFile loading from streams and files, writing, format
 * conversion and bitmap access, along with ImageTools bulk conversion and extension names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using LorvoRia.Utilities.Images;
using Xunit;

namespace LorvoRia.Utilities.Tests.Images {
	public class ImageFileTests : IDisposable {
		private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly byte[] png;

		public ImageFileTests() {
			Directory.CreateDirectory(folder);
			using (Bitmap bmp = new Bitmap(2, 1))
			using (MemoryStream ms = new MemoryStream()) {
				bmp.SetPixel(0, 0, Color.Red);
				bmp.SetPixel(1, 0, Color.Blue);
				bmp.Save(ms, ImageFormat.Png);
				png = ms.ToArray();
			}
		}

		public void Dispose() {
			Directory.Delete(folder, true);
		}

		[Fact]
		public void LoadsAndWritesTheBytes() {
			string path = Path.Combine(folder, "a.png");
			ImageFile image = ImageFile.FromStream(path, new MemoryStream(png));
			Assert.Equal(png, image.Data);
			image.WriteToFile();
			// The default WriteToFile will not overwrite, so the second call throws;
			// FileMode.Create below replaces the file.
			Assert.Throws<IOException>(() => image.WriteToFile());
			new ImageFile(path, new byte[] { 1 }).WriteToFile(FileMode.Create);
			Assert.Equal(new byte[] { 1 }, ImageFile.FromFile(path).Data);
			Assert.Throws<FileNotFoundException>(() => ImageFile.FromFile(Path.Combine(folder, "none.png")));
		}

		[Fact]
		public void ReadsAStreamThatCannotTellItsLength() {
			// A decompressing GZipStream cannot report its length, so FromStream must read until
			// the stream ends rather than by a known size.
			byte[] bytes = Enumerable.Range(0, 40000).Select(i => (byte)i).ToArray();
			MemoryStream packed = new MemoryStream();
			using (GZipStream zip = new GZipStream(packed, CompressionMode.Compress, true)) {
				zip.Write(bytes, 0, bytes.Length);
			}
			packed.Position = 0;
			Assert.Equal(bytes, ImageFile.FromStream("x.bin", new GZipStream(packed, CompressionMode.Decompress)).Data);
		}

		[Fact]
		public void ConvertToReturnsANewImageAndLeavesTheSourceAlone() {
			// The bytes are cloned so the later checks can show that ConvertTo and AsBitmap leave
			// image.Data unchanged.
			ImageFile image = new ImageFile(Path.Combine(folder, "a.png"), (byte[])png.Clone());
			ImageFile bmp = image.ConvertTo(ImageFormat.Bmp);
			// Only the extension changes, from .png to .bmp.
			Assert.Equal(Path.Combine(folder, "a.bmp"), bmp.FilePath);
			// A BMP file starts with the byte 'B'.
			Assert.Equal((byte)'B', bmp.Data[0]);
			Assert.Equal(png, image.Data);
			// A path with no extension gets one added.
			Assert.Equal("a.bmp", new ImageFile("a", png).ConvertTo(ImageFormat.Bmp).FilePath);
			// Only the file name's extension changes, not the folder named x.png.
			Assert.Equal(Path.Combine("x.png", "a.bmp"), new ImageFile(Path.Combine("x.png", "a.png"), png).ConvertTo(ImageFormat.Bmp).FilePath);

			Bitmap bitmap = image.AsBitmap();
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(1, 0).ToArgb());
			Assert.Equal(png, image.Data);
		}

		[Fact]
		public void ImageToolsConvertsEveryImageAndNamesExtensions() {
			List<ImageFile> converted = ImageTools.ConvertImageFiles(new List<ImageFile> {
				new ImageFile("a.png", png), new ImageFile("b.png", png) }, ImageFormat.Gif);
			Assert.Equal(new[] { "a.gif", "b.gif" }, converted.Select(i => i.FilePath));
			Assert.All(converted, i => Assert.Equal((byte)'G', i.Data[0]));
			Assert.Equal(".jpg", ImageTools.GetImageFormatExtension(ImageFormat.Jpeg));
			// A format with a new Guid matches no known format, so it throws ArgumentException.
			Assert.Throws<ArgumentException>(() => ImageTools.GetImageFormatExtension(new ImageFormat(Guid.NewGuid())));
		}
	}
}
