/*
 * Holds an image's file path and raw encoded bytes, loads them from a file or any stream, writes
 * them back to disk, and re-encodes them into another GDI+ format. FromFile opens the file and
 * hands the stream to FromStream, which reads the whole stream into a byte array of exactly the
 * right size. ConvertTo re-encodes the bytes through ConvertImage and returns a new instance whose
 * path carries the new format's extension. AsBitmap goes through ConvertTo to BMP and builds a
 * Bitmap from the result. Subclasses override ConvertTo and AsBitmap for formats that need another
 * decoder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ComponentModel;

namespace LorvoRia.Utilities.Images {
	/// <summary>
	/// Represents a graphic image file.
	/// </summary>
	[ImmutableObject(true)]
	public class ImageFile {
		#region Fields

		/// <summary>
		/// Set once at construction; WriteToFile uses it as the default target and ConvertTo
		/// derives the converted path from it.
		/// </summary>
		private readonly string filePath;
		/// <summary>
		/// The encoded image bytes are shared with the caller: the constructor stores the array
		/// reference it receives, and Data returns that same array.
		/// </summary>
		private byte[] data;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="LorvoRia.Utilities.Images.ImageFile"/> class.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="data">The binary data of the image file.</param>
		public ImageFile(string filePath, byte[] data) {
			this.filePath = filePath;
			this.data = data;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the file path.
		/// </summary>
		/// <value>The file path.</value>
		public string FilePath {
			get { return filePath; }
		}

		/// <summary>
		/// Gets the binary data of the image file.
		/// </summary>
		/// <value>The binary data of the image file.</value>
		public byte[] Data {
			get { return data; }
		}

		#endregion

		#region Write Method Overloads

		/// <summary>
		/// Writes the image data to a file at the path specified by the current file path.
		/// </summary>
		/// <exception cref="IOException">A file already exists at <see cref="P:ImageFile.FilePath"/>.</exception>
		public void WriteToFile() {
			// The default mode CreateNew makes the write fail with an IOException instead of
			// overwriting an existing file.
			WriteToFile(filePath, FileMode.CreateNew);
		}

		/// <summary>
		/// Writes the image data to a file at the path specified by the current file path using the specified write mode.
		/// </summary>
		/// <param name="writeMode">
		/// One of the <see cref="FileMode"/> enumeration values that specifies how the operating
		/// system should open the file, if it already exists.
		/// </param>
		public void WriteToFile(FileMode writeMode) {
			WriteToFile(filePath, writeMode);
		}

		/// <summary>
		/// Writes the image data to the specified file, failing if it already exists.
		/// </summary>
		public void WriteToFile(string filePath) {
			WriteToFile(filePath, FileMode.CreateNew);
		}

		/// <summary>
		/// Writes the image data to the specified file, using the specified write mode.
		/// </summary>
		/// <param name="writeMode">
		/// One of the <see cref="FileMode"/> enumeration values that specifies how the operating
		/// system should open the file, if it already exists.
		/// </param>
		public void WriteToFile(string filePath, FileMode writeMode) {
			// FileShare.None locks out other readers and writers while the bytes are written. The
			// mode decides whether an existing file is replaced, appended to or causes a failure.
			using (FileStream fs = new FileStream(filePath, writeMode, FileAccess.Write, FileShare.None)) {
				BinaryWriter bw = new BinaryWriter(fs);
				try {
					bw.Write(data);
					// Flush pushes any buffered bytes to the file before Close releases the writer
					// and, with it, the file stream.
					bw.Flush();
				}
				finally {
					bw.Close();
				}
			}
		}

		#endregion

		#region Convert Methods

		/// <summary>
		/// Re-encodes through ConvertImage and builds the new path by swapping the current
		/// extension for the one ImageTools returns for toFormat.
		/// </summary>
		public virtual ImageFile ConvertTo(ImageFormat toFormat) {
			byte[] convertedData = null;
			ConvertImage(data, out convertedData, toFormat);
			string strConvertedFilePath = Path.ChangeExtension(FilePath, ImageTools.GetImageFormatExtension(toFormat));
			return new ImageFile(strConvertedFilePath, convertedData);
		}

		/// <summary>
		/// Decodes the bytes into a GDI+ Image and saves it in the requested format into a second
		/// memory stream. It then copies that stream's whole length into a new array returned
		/// through outImage. Bytes that GDI+ cannot decode make Image.FromStream throw
		/// ArgumentException.
		/// </summary>
		private void ConvertImage(byte[] inImage, out byte[] outImage, ImageFormat imageFormat) {
			using (MemoryStream inMs = new MemoryStream(inImage))
			using (Image img = Image.FromStream(inMs))
			using (MemoryStream outMs = new MemoryStream()) {
				img.Save(outMs, imageFormat);
				outImage = new byte[Convert.ToInt32(outMs.Length)];
				// After Save the stream sits at its end, so it must be rewound before Read can copy
				// anything.
				outMs.Seek(0, System.IO.SeekOrigin.Begin);
				outMs.Read(outImage, 0, Convert.ToInt32(outMs.Length));
			}
		}

		#endregion

		#region AsBitmap
		/// <summary>
		/// Converts to BMP bytes via ConvertTo and loads them into a new Bitmap. ConvertTo is
		/// virtual, so a subclass that implements ConvertTo in terms of AsBitmap must also override
		/// AsBitmap, or the two calls recurse forever.
		/// </summary>
		public virtual Bitmap AsBitmap() {
			MemoryStream memStream = new MemoryStream();

			ImageFile bmpData = ConvertTo(ImageFormat.Bmp);
			memStream.Write(bmpData.data, 0, bmpData.data.Length);
			// Rewinds after Write so the Bitmap reads from the first byte.
			memStream.Seek(0, System.IO.SeekOrigin.Begin);

			return new Bitmap(memStream);
		}
		#endregion

		#region File I/O

		/// <summary>
		/// Loads an image file from a file on the disk.
		/// </summary>
		/// <param name="filePath">The path to the image file to be loaded.</param>
		/// <exception cref="ArgumentNullException">Thrown when the value of <paramref name="filePath"/> is null.</exception>
		/// <exception cref="FileNotFoundException">Thrown when the file at <paramref name="filePath"/> is not found.</exception>
		/// <exception cref="ArgumentException">Thrown when the file is not a valid image.</exception>
		public static ImageFile FromFile(string filePath) {
			if (filePath == null) {
				throw new ArgumentNullException("filePath");
			}
			FileInfo fi = new FileInfo(filePath);
			if (!fi.Exists) {
				throw new FileNotFoundException("The file specified was not found.", filePath);
			}
			// Using FileAccess.Read to enable working with write-protected files
			using (FileStream fs = fi.OpenRead()) {
				// FromStream reads the file to its end; the using block closes the stream
				// afterwards even if reading fails.
				ImageFile file = FromStream(filePath, fs);
				fs.Close();
				return file;
			}
		}

		/// <summary>
		/// Loads an image from a stream.
		/// </summary>
		/// <param name="filePath">File path to use (not used to find the image), information is used to determine the type of file.</param>
		/// <param name="imageStream">The stream to load the image from.</param>
		/// <exception cref="ArgumentException">Thrown when there is an attempt to dispose an object that does not support seeking.</exception>
		/// <exception cref="NotSupportedException">The canSeek property is reported as true, but the Stream object does not support seeking.</exception>
		public static ImageFile FromStream(string filePath, Stream imageStream) {
			// It's OK to leave this high; we'll trim it down at the end:
			long initialSize = 32768;

			// Length gives an exact buffer for seekable streams. A stream that cannot report its
			// length throws NotSupportedException and keeps the 32768-byte starting guess, and so
			// does a stream that reports zero length.
			try {
				if (imageStream.Length > 0) {
					initialSize = imageStream.Length;
				}
			}
			catch (NotSupportedException) { }

			byte[] data = new byte[initialSize];
			int filled = 0;

			int chunkSize;
			// Each Read fills from the first unfilled index up to the end of the buffer; a return
			// of 0 means the stream is exhausted.
			while ((chunkSize = imageStream.Read(data, filled, data.Length - filled)) > 0) {
				filled += chunkSize;

				// A full buffer may be exactly the size of the stream, so one probe byte decides
				// between stopping and growing. Example: a 100-byte file gets a 100-byte buffer;
				// after 100 bytes ReadByte returns -1 and the loop ends without resizing.
				if (filled == data.Length) {
					// Workaround for filters and other streams that don't support seeking by
					// reading it manually byte by byte when we get to the end of the stream:
					int next = imageStream.ReadByte();

					if (next == -1) { // we are at the end of the stream.
						break;
					}

					// Doubling keeps the number of copies small. Example: an unseekable 40000-byte
					// stream fills 32768 bytes and probes one more. The buffer grows to 65536 with
					// filled at 32769, and the next Read takes the remaining 7231 bytes.
					byte[] resizedData = new byte[data.Length * 2];

					Array.Copy(data, resizedData, data.Length);

					resizedData[filled] = (byte)next;
					data = resizedData;
					filled++;
				}
			}

			// We might not have needed the last bit.
			byte[] imageData = new byte[filled];
			// Trimming to filled makes Data hold exactly the bytes read, with no zero padding left
			// over from the larger buffer.
			Array.Copy(data, imageData, filled);

			return new ImageFile(filePath, imageData);
		}

		#endregion
	}
}
