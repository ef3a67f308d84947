/*
 * Wraps TGA image data so that its bitmaps come out flipped top to bottom; the static factories
 * load a plain ImageFile and re-wrap its path and data in this type.
 */
using System.IO;
using LorvoRia.Utilities.Images;
using System.Drawing;

namespace DallaTro.Shared
{
    public class SageTgaFile : TgaFile
    {
        public SageTgaFile(string filePath, byte[] data)
            : base(filePath, data)
        {
        }

        private SageTgaFile(ImageFile imageFile)
            : base(imageFile.FilePath, imageFile.Data)
        {
        }

        public override Bitmap AsBitmap()
        {
            var bitmap = base.AsBitmap();
            // Rotating 180 degrees and then mirroring horizontally equals a vertical flip, so the
            // base decoder's row order is reversed.
            bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);

            return bitmap;
        }

        public static new SageTgaFile FromFile(string filePath)
        {
            return new SageTgaFile(ImageFile.FromFile(filePath));
        }

        public static new SageTgaFile FromStream(string filePath, Stream imageStream)
        {
            var imageFile = ImageFile.FromStream(filePath, imageStream);
            return new SageTgaFile(imageFile);
        }
    }
}
