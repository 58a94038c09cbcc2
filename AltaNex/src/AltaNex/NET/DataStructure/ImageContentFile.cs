using System;
using System.Drawing;
using System.IO;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A picture of a set's Picture folder.
    /// </summary>
    [Serializable]
    public class ImageContentFile : ContentFile, IDisposable
    {
        public ImageContentFile() : base(ContentType.Pictures, string.Empty) { }

        public ImageContentFile(string nameArg) : base(ContentType.Pictures, nameArg) { }

        /// <summary>
        /// Loads the picture through a stream (GDI+ under Mono takes no backslash paths); null when
        /// it cannot be read. The caller owns the image.
        /// </summary>
        public Image GetImage()
        {
            byte[] bytes = _bytes ?? (File.Exists(FilePath) ? File.ReadAllBytes(FilePath) : null);
            if (bytes == null) return null;
            try
            {
                using (MemoryStream stream = new MemoryStream(bytes))
                using (Image image = Image.FromStream(stream))
                    return new Bitmap(image);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        protected override bool Check(string FilePath)
        {
            try
            {
                using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Image image = Image.FromStream(stream, false, false))
                    return image.Width > 0 && image.Height > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static ImageContentFile FromFile(string pathArg)
        {
            ImageContentFile image = new ImageContentFile(Path.GetFileName(pathArg));
            return image.CheckFile(pathArg) ? image : null;
        }

        /// <summary>
        /// Releases the picture bytes held in memory; the file itself stays.
        /// </summary>
        public void Dispose()
        {
            _bytes = null;
        }

        public override string ToString()
        {
            return ListText;
        }
    }
}
