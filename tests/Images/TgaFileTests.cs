/*
 * Builds small Targa images in memory and checks how TgaFile decodes them: row order from the
 * descriptor bits, run-length packets, 32-bit alpha, colour maps with 16-bit entries, gray images,
 * refused types and depths, conversion to PNG, and the flip that SageTgaFile applies. Pixels are
 * compared as ARGB integers read at (0,0), (1,0), (0,1) and (1,1).
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DallaTro.Shared;
using LorvoRia.Utilities.Images;
using Xunit;

namespace LorvoRia.Utilities.Tests.Images {
	public class TgaFileTests {
		private static readonly int Red = Color.FromArgb(255, 0, 0).ToArgb();
		private static readonly int Green = Color.FromArgb(0, 255, 0).ToArgb();
		private static readonly int Blue = Color.FromArgb(0, 0, 255).ToArgb();
		private static readonly int White = Color.FromArgb(255, 255, 255).ToArgb();

		/// <summary>
		/// Builds Targa bytes: an 18-byte header, a two-byte image ID, the colour map and the pixel data.
		/// </summary>
		private static byte[] Tga(int imageType, int width, int height, int depth, int descriptor, int mapDepth, byte[] colorMap, params byte[] pixels) {
			var ms = new MemoryStream();
			var bw = new BinaryWriter(ms);
			// An image ID length of 2 matches the two ID bytes written after the header, so the
			// decoder must skip them.
			bw.Write((byte)2);
			bw.Write((byte)(colorMap == null ? 0 : 1));
			bw.Write((byte)imageType);
			bw.Write((ushort)0);
			// The colour map length is counted in entries: the byte count divided by bytes per
			// entry, so 4 bytes at 16 bits give 2.
			bw.Write((ushort)(colorMap == null ? 0 : colorMap.Length / (mapDepth / 8)));
			bw.Write((byte)mapDepth);
			// An int zero fills the four origin bytes.
			bw.Write(0);
			bw.Write((ushort)width);
			bw.Write((ushort)height);
			bw.Write((byte)depth);
			bw.Write((byte)descriptor);
			bw.Write(new byte[] { 0x49, 0x44 });
			if (colorMap != null) bw.Write(colorMap);
			bw.Write(pixels);
			return ms.ToArray();
		}

		// 2x2, 24-bit, bottom row first: red, green, then blue, white.
		private static readonly byte[] BottomLeft24 = Tga(2, 2, 2, 24, 0, 0, null,
			0, 0, 255, 0, 255, 0, 255, 0, 0, 255, 255, 255);

		private static int[] Pixels(Bitmap bmp) {
			return new[] { bmp.GetPixel(0, 0).ToArgb(), bmp.GetPixel(1, 0).ToArgb(), bmp.GetPixel(0, 1).ToArgb(), bmp.GetPixel(1, 1).ToArgb() };
		}

		[Fact]
		public void UncompressedTrueColorStartsAtBottomLeft() {
			Bitmap bmp = new TgaFile("a.tga", BottomLeft24).AsBitmap();
			Assert.Equal(PixelFormat.Format32bppArgb, bmp.PixelFormat);
			// File rows are stored bottom first, so the second file row (blue, white) lands at y =
			// 0.
			Assert.Equal(new[] { Blue, White, Red, Green }, Pixels(bmp));
		}

		[Fact]
		public void RunLengthEncodedTrueColorKeepsAlphaAndTopLeftOrigin() {
			// A run of three half-transparent red pixels, then one raw opaque blue one.
			byte[] tga = Tga(10, 2, 2, 32, 0x28, 0, null, 0x82, 0, 0, 255, 128, 0x00, 255, 0, 0, 255);
			// Descriptor 0x28 sets bit 5 for top-down rows; packet 0x82 repeats its one value
			// (0x82 & 0x7F) + 1 = 3 times, and 0x00 is a raw packet of one pixel.
			Bitmap bmp = TgaFile.FromStream("b.tga", new MemoryStream(tga)).AsBitmap();
			int halfRed = Color.FromArgb(128, 255, 0, 0).ToArgb();
			Assert.Equal(new[] { halfRed, halfRed, halfRed, Blue }, Pixels(bmp));
		}

		[Fact]
		public void ColorMappedReadsSixteenBitMapAndRightToLeftRows() {
			// Map entries: 0 is 5-5-5 red, 1 is 5-5-5 green; the one row is stored right to left.
			byte[] tga = Tga(1, 2, 1, 8, 0x10, 16, new byte[] { 0x00, 0x7C, 0xE0, 0x03 }, 0, 1);
			// Entry 0x7C00, read little-endian, sets the top five bits to 31, and Widen5 turns
			// that into (31 << 3) | (31 >> 2) = 255 red; 0x03E0 does the same for green.
			// Descriptor 0x10 reverses the row, so entry 1 comes first.
			Bitmap bmp = new TgaFile("c.tga", tga).AsBitmap();
			Assert.Equal(Green, bmp.GetPixel(0, 0).ToArgb());
			Assert.Equal(Red, bmp.GetPixel(1, 0).ToArgb());
		}

		[Fact]
		public void BlackAndWhiteIsOpaqueGray() {
			// Descriptor 0x20 keeps file order top to bottom, so gray 0 lands at y = 0 and gray
			// 200 at y = 1.
			Bitmap bmp = new TgaFile("d.tga", Tga(3, 1, 2, 8, 0x20, 0, null, 0, 200)).AsBitmap();
			Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), bmp.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), bmp.GetPixel(0, 1).ToArgb());
		}

		[Fact]
		public void UnreadableTypeOrDepthIsRefused() {
			// Type 0 is none of the supported kinds, true colour at 8 bits has no ReadColor case,
			// and gray data must be 8 bits.
			Assert.Throws<ArgumentException>(() => new TgaFile("e.tga", Tga(0, 1, 1, 8, 0, 0, null, 0)).AsBitmap());
			Assert.Throws<ArgumentException>(() => new TgaFile("f.tga", Tga(2, 1, 1, 8, 0, 0, null, 0)).AsBitmap());
			Assert.Throws<ArgumentException>(() => new TgaFile("g.tga", Tga(3, 1, 1, 16, 0, 0, null, 0, 0)).AsBitmap());
		}

		[Fact]
		public void FileConvertsToPngWithItsPixels() {
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tga");
			File.WriteAllBytes(path, BottomLeft24);
			try {
				TgaFile tga = TgaFile.FromFile(path);
				ImageFile png = tga.ConvertTo(ImageFormat.Png);
				Assert.Equal(Path.ChangeExtension(path, ".png"), png.FilePath);
				Assert.Equal(BottomLeft24, tga.Data);
				// A name without an extension gets .png appended.
				Assert.Equal("noext.png", new TgaFile("noext", BottomLeft24).ConvertTo(ImageFormat.Png).FilePath);
				Assert.Equal(new[] { Blue, White, Red, Green }, Pixels(new Bitmap(new MemoryStream(png.Data))));
			}
			finally {
				File.Delete(path);
			}
		}

		[Fact]
		public void SageTgaFileIsFlippedTopToBottom() {
			// The BottomLeft24 bytes come out in file order, with red and green on top, which is
			// TgaFile's result flipped top to bottom.
			Assert.Equal(new[] { Red, Green, Blue, White }, Pixels(SageTgaFile.FromStream("a.tga", new MemoryStream(BottomLeft24)).AsBitmap()));
		}
	}
}
