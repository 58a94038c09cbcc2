using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Drawing helpers shared by Cell and Element: colours with a transparency percentage, rounded
    /// shapes, text that shrinks to fit its rectangle and a small cache of pictures read from disk.
    /// </summary>
    internal static class CellDrawing
    {
        #region Fields

        private class CachedImage
        {
            public DateTime WriteTime;
            public Image Image;
        }

        private static readonly Dictionary<string, CachedImage> _imageCache = new Dictionary<string, CachedImage>(StringComparer.OrdinalIgnoreCase);
        private const int MaxCachedImages = 200;

        #endregion

        #region Colours and shapes

        /// <summary>
        /// 0 % is the colour as it is, 100 % is invisible.
        /// </summary>
        public static Color WithTransparency(Color colorArg, int transparencyArg)
        {
            int t = Math.Max(0, Math.Min(100, transparencyArg));
            return Color.FromArgb(colorArg.A * (100 - t) / 100, colorArg);
        }

        /// <summary>
        /// Rectangle with elliptic corners of radius rwArg horizontally and rhArg vertically.
        /// </summary>
        public static GraphicsPath RoundedRectangle(RectangleF rectangleArg, float rwArg, float rhArg)
        {
            GraphicsPath path = new GraphicsPath();
            float dw = Math.Min(rwArg * 2, rectangleArg.Width);
            float dh = Math.Min(rhArg * 2, rectangleArg.Height);
            if (dw < 1 || dh < 1)
            {
                path.AddRectangle(rectangleArg);
                return path;
            }
            path.AddArc(rectangleArg.X, rectangleArg.Y, dw, dh, 180, 90);
            path.AddArc(rectangleArg.Right - dw, rectangleArg.Y, dw, dh, 270, 90);
            path.AddArc(rectangleArg.Right - dw, rectangleArg.Bottom - dh, dw, dh, 0, 90);
            path.AddArc(rectangleArg.X, rectangleArg.Bottom - dh, dw, dh, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// A rectangle drawn right to left or bottom to top has a negative size; this turns it
        /// into the same area with a positive size.
        /// </summary>
        public static Rectangle Normalize(Rectangle rectangleArg)
        {
            return Rectangle.FromLTRB(Math.Min(rectangleArg.Left, rectangleArg.Right), Math.Min(rectangleArg.Top, rectangleArg.Bottom),
                                      Math.Max(rectangleArg.Left, rectangleArg.Right), Math.Max(rectangleArg.Top, rectangleArg.Bottom));
        }

        /// <summary>
        /// Maps a rectangle in cell coordinates at zoom 1 onto the screen rectangle of the cell.
        /// </summary>
        public static Rectangle ToScreen(Rectangle cellRectangleArg, Rectangle cellBoundsArg, float zoomArg)
        {
            return new Rectangle(cellBoundsArg.X + (int)Math.Round(cellRectangleArg.X * zoomArg),
                                 cellBoundsArg.Y + (int)Math.Round(cellRectangleArg.Y * zoomArg),
                                 (int)Math.Round(cellRectangleArg.Width * zoomArg),
                                 (int)Math.Round(cellRectangleArg.Height * zoomArg));
        }

        #endregion

        #region Text

        /// <summary>
        /// Draws wrapped text in the font and alignment given; the font shrinks step by step (not
        /// below Common.MinFontSize) until the text fits the rectangle.
        /// </summary>
        public static void DrawText(Graphics graphicsArg, string textArg, Font fontArg, Alignment alignmentArg, Rectangle rectangleArg, float zoomArg)
        {
            if (string.IsNullOrEmpty(textArg) || fontArg == null || rectangleArg.Width <= 2 || rectangleArg.Height <= 2)
                return;
            Alignment alignment = (alignmentArg == Alignment.Manual || alignmentArg == Alignment.Stretch) ? Alignment.Center : alignmentArg;
            using (StringFormat format = alignment.ToStringFormat())
            {
                format.Trimming = StringTrimming.EllipsisCharacter;
                string name = string.IsNullOrEmpty(fontArg.FontName) ? "Arial" : fontArg.FontName;
                float size = Math.Max(Common.MinFontSize, fontArg.Size) * zoomArg;
                float minSize = Math.Max(1f, Common.MinFontSize * zoomArg);
                System.Drawing.Font font = new System.Drawing.Font(name, size, fontArg.Style, GraphicsUnit.Pixel);
                try
                {
                    SizeF measured = graphicsArg.MeasureString(textArg, font, rectangleArg.Width, format);
                    while ((measured.Height > rectangleArg.Height || measured.Width > rectangleArg.Width) && size > minSize)
                    {
                        size = Math.Max(minSize, size * 0.9f);
                        font.Dispose();
                        font = new System.Drawing.Font(name, size, fontArg.Style, GraphicsUnit.Pixel);
                        measured = graphicsArg.MeasureString(textArg, font, rectangleArg.Width, format);
                    }
                    using (SolidBrush brush = new SolidBrush(fontArg.Color.IsEmpty ? Common.DefaultFontColor : fontArg.Color))
                        graphicsArg.DrawString(textArg, font, brush, rectangleArg, format);
                }
                finally
                {
                    font.Dispose();
                }
            }
        }

        /// <summary>
        /// Height in cell pixels (zoom 1) of one line of text in fontArg, used for the caption strip
        /// of a picture.
        /// </summary>
        public static int LineHeight(Font fontArg)
        {
            int size = fontArg != null ? Math.Max(Common.MinFontSize, fontArg.Size) : 16;
            return (int)Math.Ceiling(size * 1.25f) + 4;
        }

        #endregion

        #region Pictures

        /// <summary>
        /// Reads a picture through a stream (GDI+ does not take backslash paths under Mono) and keeps
        /// it until the file changes. The returned image is shared: do not dispose it.
        /// </summary>
        public static Image GetCachedImage(string pathArg)
        {
            if (string.IsNullOrEmpty(pathArg) || !File.Exists(pathArg))
                return null;
            DateTime writeTime = File.GetLastWriteTimeUtc(pathArg);
            lock (_imageCache)
            {
                CachedImage cached;
                if (_imageCache.TryGetValue(pathArg, out cached) && cached.WriteTime == writeTime)
                    return cached.Image;
                Image image = LoadImage(pathArg);
                if (image == null)
                    return null;
                if (cached != null)
                    cached.Image.Dispose();
                else if (_imageCache.Count >= MaxCachedImages)
                {
                    foreach (CachedImage old in _imageCache.Values)
                        old.Image.Dispose();
                    _imageCache.Clear();
                }
                _imageCache[pathArg] = new CachedImage() { WriteTime = writeTime, Image = image };
                return image;
            }
        }

        /// <summary>
        /// A new bitmap with the picture of the file, or null when it cannot be read.
        /// </summary>
        public static Image LoadImage(string pathArg)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(pathArg)))
                using (Image image = Image.FromStream(stream))
                    return new Bitmap(image);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Afbeelding niet leesbaar: " + pathArg + " " + ex.Message);
                return null;
            }
        }

        #endregion
    }
}
