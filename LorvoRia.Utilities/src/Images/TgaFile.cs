/*
 * Treats the stored bytes as a Targa image. AsBitmap builds a Bitmap from them with
 * TgaConverter.LoadTGA, and ConvertTo saves that Bitmap in the requested format, so Targa bytes
 * never go through the base class's Image.FromStream path. FromFile and FromStream reuse the base
 * loaders and wrap the result in a TgaFile through the private copy constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ComponentModel;


namespace LorvoRia.Utilities.Images {
	/// <summary>
	/// Handles conversions of Targa (TGA) images to other graphic formats.
	/// </summary>
	[ImmutableObject(true)]
	public class TgaFile : ImageFile {
		/// <summary>
		/// Initializes a new instance of the <see cref="LorvoRia.Utilities.Images.TgaFile"/> class.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="data">The data.</param>
		public TgaFile(string filePath, byte[] data) : base(filePath, data) { }

		/// <summary>
		/// Takes the path and the data array reference from an already loaded ImageFile, so the
		/// static loaders can return the subtype.
		/// </summary>
		private TgaFile(ImageFile imageFile) : base(imageFile.FilePath, imageFile.Data) { }

		/// <summary>
		/// Works from the Bitmap rather than the raw bytes. The returned object is a plain
		/// ImageFile because its bytes are no longer Targa.
		/// </summary>
		public override ImageFile ConvertTo(ImageFormat toFormat) {
			byte[] convertedData;

			using (Bitmap bitmap = AsBitmap())
			using (MemoryStream outMs = new MemoryStream()) {
				bitmap.Save(outMs, toFormat);
				convertedData = new byte[Convert.ToInt32(outMs.Length)];
				// Rewinds after Save so Read copies from the first byte.
				outMs.Seek(0, System.IO.SeekOrigin.Begin);
				outMs.Read(convertedData, 0, Convert.ToInt32(outMs.Length));
			}
			string strConvertedFilePath =
				Path.ChangeExtension(FilePath, ImageTools.GetImageFormatExtension(toFormat));
			return new ImageFile(strConvertedFilePath, convertedData);
		}

		/// <summary>
		/// This override is what lets ConvertTo call AsBitmap without coming back into ConvertTo
		/// through the base AsBitmap.
		/// </summary>
		public override Bitmap AsBitmap() {
			return TgaConverter.LoadTGA(new MemoryStream(this.Data));
		}

		/// <summary>
		/// Creates a TgaFile object loaded from a file on disk.
		/// </summary>
		/// <param name="filePath">The path to the TGA file.</param>
		/// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="filePath"/> is null.</exception>
		/// <exception cref="FileNotFoundException">Thrown when the file at <paramref name="filePath"/> is not found.</exception>
		/// <exception cref="ArgumentException">Thrown when the file is not a valid image.</exception>
		public new static TgaFile FromFile(string filePath) {
			// The static loaders are hidden with new, so calling them through TgaFile yields a
			// TgaFile, while ImageFile.FromFile still yields a plain ImageFile.
			return new TgaFile(ImageFile.FromFile(filePath));
		}

		/// <summary>
		/// Creates a TgaFile object loaded from a stream.
		/// </summary>
		/// <param name="filePath">File path to use (not used to find the image), information is used to determine the type of file.</param>
		/// <param name="imageStream">The stream to load the image from.</param>
		/// <exception cref="ArgumentException">Thrown when there is an attempt to dispose an object that does not support seeking.</exception>
		/// <exception cref="NotSupportedException">The canSeek property is reported as true, but the Stream object does not support seeking.</exception>
		public new static TgaFile FromStream(string filePath, Stream imageStream) {
			ImageFile baseImageFile = ImageFile.FromStream(filePath, imageStream);
			return new TgaFile(baseImageFile);
		}

	}

}
