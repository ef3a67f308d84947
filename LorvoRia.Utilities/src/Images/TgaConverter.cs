/*
 * Decodes Targa (TGA) data into a 32bpp ARGB Bitmap. LoadTGA reads the 18-byte header, skips the
 * image ID and reads the colour map, then decodes colour-mapped, true-colour and black-and-white
 * pixels, uncompressed or run-length encoded. Pixels are stored bottom row first unless bit 5 of
 * the descriptor is set, and right to left when bit 4 is set. Only 32-bit pixels carry alpha; all
 * other depths come out opaque.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace LorvoRia.Utilities.Images {
	/// <summary>
	/// Decodes Targa (TGA) images.
	/// </summary>
	public static class TgaConverter {
		/// <summary>
		/// Decodes the Targa image that the stream holds from its current position.
		/// </summary>
		/// <param name="stream">The stream holding the Targa data.</param>
		/// <returns>A 32bpp ARGB Bitmap of the image.</returns>
		/// <exception cref="ArgumentException">The image type or pixel depth is not supported.</exception>
		public static Bitmap LoadTGA(Stream stream) {
			BinaryReader br = new BinaryReader(stream);
			int idLength = br.ReadByte();
			int colorMapType = br.ReadByte();
			TgaImageType imageType = (TgaImageType)br.ReadByte();
			int colorMapStart = br.ReadUInt16();
			int colorMapLength = br.ReadUInt16();
			int colorMapDepth = br.ReadByte();
			br.ReadBytes(4); // x and y origin of the image on screen, not needed to decode it
			int width = br.ReadUInt16();
			int height = br.ReadUInt16();
			int pixelDepth = br.ReadByte();
			int descriptor = br.ReadByte();
			br.ReadBytes(idLength);

			int[] colorMap = new int[(colorMapType == 1) ? colorMapLength : 0];
			for (int i = 0; i < colorMap.Length; i++) {
				colorMap[i] = ReadColor(br, colorMapDepth);
			}

			bool mapped = imageType == TgaImageType.UncompressedColorMapped || imageType == TgaImageType.RLEColorMapped;
			bool trueColor = imageType == TgaImageType.UncompressedTrueColor || imageType == TgaImageType.RLETrueColor;
			bool blackAndWhite = imageType == TgaImageType.UncompressedBlackAndWhite || imageType == TgaImageType.RLEBlackAndWhite;
			bool rle = imageType == TgaImageType.RLEColorMapped || imageType == TgaImageType.RLETrueColor || imageType == TgaImageType.RLEBlackAndWhite;
			if (!(mapped || trueColor || blackAndWhite)) {
				throw new ArgumentException("Targa image type " + imageType + " is not supported.", "stream");
			}
			if (!trueColor && pixelDepth != 8) {
				throw new ArgumentException("A pixel depth of " + pixelDepth + " is not supported for Targa image type " + imageType + ".", "stream");
			}

			// Pixels in file order; a run-length packet header gives a count of 1 to 128 and, in
			// its top bit, whether one value repeats or that many raw values follow.
			int[] filePixels = new int[width * height];
			int index = 0;
			while (index < filePixels.Length) {
				int count = filePixels.Length;
				bool repeat = false;
				if (rle) {
					int packetHeader = br.ReadByte();
					count = (packetHeader & 0x7F) + 1;
					repeat = (packetHeader & 0x80) != 0;
				}
				int color = 0;
				for (int n = 0; n < count && index < filePixels.Length; n++) {
					if (n == 0 || !repeat) {
						if (mapped) {
							color = colorMap[br.ReadByte() - colorMapStart];
						}
						else if (blackAndWhite) {
							int gray = br.ReadByte();
							color = Color.FromArgb(gray, gray, gray).ToArgb();
						}
						else {
							color = ReadColor(br, pixelDepth);
						}
					}
					filePixels[index++] = color;
				}
			}

			bool topToBottom = (descriptor & 0x20) != 0;
			bool rightToLeft = (descriptor & 0x10) != 0;
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try {
				int[] row = new int[width];
				for (int fileRow = 0; fileRow < height; fileRow++) {
					for (int x = 0; x < width; x++) {
						row[rightToLeft ? width - 1 - x : x] = filePixels[fileRow * width + x];
					}
					int y = topToBottom ? fileRow : height - 1 - fileRow;
					Marshal.Copy(row, 0, new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride), width);
				}
			}
			finally {
				bitmap.UnlockBits(bits);
			}
			return bitmap;
		}

		/// <summary>
		/// Reads one little-endian BGR(A) value of the given bit depth as an ARGB integer.
		/// </summary>
		private static int ReadColor(BinaryReader br, int depth) {
			switch (depth) {
				case 15:
				case 16:
					// Five bits each of red, green and blue, widened to eight bits.
					int value = br.ReadUInt16();
					return Color.FromArgb(Widen5(value >> 10), Widen5(value >> 5), Widen5(value)).ToArgb();
				case 24:
					int blue = br.ReadByte();
					int green = br.ReadByte();
					int red = br.ReadByte();
					return Color.FromArgb(red, green, blue).ToArgb();
				case 32:
					// Bytes B, G, R, A read little-endian are exactly an ARGB integer.
					return br.ReadInt32();
				default:
					throw new ArgumentException("A pixel depth of " + depth + " is not supported for Targa images.", "stream");
			}
		}

		private static int Widen5(int value) {
			value &= 0x1F;
			return (value << 3) | (value >> 2);
		}
	}
}
