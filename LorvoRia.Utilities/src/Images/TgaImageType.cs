using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace LorvoRia.Utilities.Images
{
	/// <summary>
	/// Tga Image Type.
	/// </summary>
	public enum TgaImageType : byte
	{
		/// <summary>
		/// No image data
		/// </summary>
		NoData = 0,
		/// <summary>
		/// Uncompressed, color mapped image
		/// </summary>
		UncompressedColorMapped = 1,
		/// <summary>
		/// Uncompressed, true color image
		/// </summary>
		UncompressedTrueColor = 2,
		/// <summary>
		/// Uncompressed, black and white image
		/// </summary>
		UncompressedBlackAndWhite = 3,
		/// <summary>
		/// Run length encoded, color mapped image
		/// </summary>
		RLEColorMapped = 9,
		/// <summary>
		/// Run length encoded, true color image
		/// </summary>
		RLETrueColor = 10,
		/// <summary>
		/// Run length encoded, black and white image
		/// </summary>
		RLEBlackAndWhite = 11
	}
}
