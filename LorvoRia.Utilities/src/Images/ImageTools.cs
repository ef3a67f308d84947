using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace LorvoRia.Utilities.Images
{
	/// <summary>
	/// Class for manipulating images.
	/// </summary>
	public static class ImageTools
	{
		/// <summary>
		/// Converts the image files to a different file format.
		/// </summary>
		/// <typeparam name="E">Type of image file being converted.</typeparam>
		/// <param name="images">Images to convert.</param>
		/// <param name="convertToFormat">Format to convert images to.</param>
		/// <returns>Collection of converted images.</returns>
		public static List<ImageFile> ConvertImageFiles<E>(List<E> images, ImageFormat convertToFormat) where E : ImageFile
		{
			List<ImageFile> convertedImages = new List<ImageFile>(images.Count);
			foreach (E imageFile in images)
			{
				convertedImages.Add(imageFile.ConvertTo(convertToFormat));
			}
			return convertedImages;
		}

		/// <summary>
		/// Gets the default file extension for the provided image format.
		/// </summary>
		/// <param name="format">Image format to get default extension.</param>
		/// <returns>Default file extension for provided image format.</returns>
		public static string GetImageFormatExtension(ImageFormat format)
		{
			if (format == ImageFormat.Bmp) return ".bmp";
			if (format == ImageFormat.Emf) return ".emf";
			if (format == ImageFormat.Exif) return ".exif";
			if (format == ImageFormat.Gif) return ".gif";
			if (format == ImageFormat.Icon) return ".ico";
			if (format == ImageFormat.Jpeg) return ".jpg";
			if (format == ImageFormat.MemoryBmp) return ".bmp";
			if (format == ImageFormat.Png) return ".png";
			if (format == ImageFormat.Tiff) return ".tiff";
			if (format == ImageFormat.Wmf) return ".wmf";
			throw new ArgumentException("The extension for the ImageFormat provided is unknown.", "format");
		}
	}
}
