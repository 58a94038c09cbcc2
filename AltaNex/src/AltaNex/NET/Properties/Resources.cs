/*
 * Supplies the editor's named images as generated placeholders. Resources exposes typed Icon and
 * Bitmap properties, and each one goes through a single lazily created PlaceholderResourceManager.
 * That manager builds its name sets once, from the Icon and Bitmap properties of Resources, from
 * the ElementType and ActionType enum values, and from ImageKey attributes on enum fields in the
 * assembly. Each lookup draws a new image coloured by a hash of the name, and returns null for
 * names outside the sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using AltaNex.NET.DataStructure;

namespace KMD_Create.Properties
{
    /// <summary>
    /// The editor's images. They are blank placeholder art, drawn in code: a plain colour (derived
    /// from the name) with a border. <see cref="ResourceManager"/> gives the same for every name the
    /// code looks up by string (Icon{Enum}_{Value}, Icon{Enum}Default, IconDefault, ImageKey values).
    /// </summary>
    internal class Resources
    {
        #region Fields

        /// <summary>
        /// Created on first use of ResourceManager, so the reflection in its constructor runs only
        /// when the first image is asked for.
        /// </summary>
        private static PlaceholderResourceManager _resourceManager;

        #endregion

        #region Properties

        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null) _resourceManager = new PlaceholderResourceManager();
                return _resourceManager;
            }
        }

        /// <summary>
        /// Passed to GetObject, where the placeholder manager ignores it.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static Icon ButtonError { get { return GetIcon("ButtonError"); } }
        public static Bitmap DeleteSet32 { get { return GetBitmap("DeleteSet32"); } }
        public static Bitmap Error2 { get { return GetBitmap("Error2"); } }
        public static Bitmap Exclamation { get { return GetBitmap("Exclamation"); } }
        public static Bitmap HardDisk { get { return GetBitmap("HardDisk"); } }
        public static Icon Headset { get { return GetIcon("Headset"); } }
        public static Bitmap IconActionType_AudioRecordingWAVFile { get { return GetBitmap("IconActionType_AudioRecordingWAVFile"); } }
        public static Icon IconElementType_PictureFromDatabaseN2Y { get { return GetIcon("IconElementType_PictureFromDatabaseN2Y"); } }
        public static Bitmap Information { get { return GetBitmap("Information"); } }
        public static Icon LICENTIE { get { return GetIcon("LICENTIE"); } }
        public static Icon Microfone { get { return GetIcon("Microfone"); } }
        public static Bitmap newSet32 { get { return GetBitmap("newSet32"); } }
        public static Bitmap printDocument { get { return GetBitmap("printDocument"); } }
        public static Bitmap ProgresRound { get { return GetBitmap("ProgresRound"); } }
        public static Bitmap ProgressGetFrom { get { return GetBitmap("ProgressGetFrom"); } }
        public static Bitmap ProgressSendTo { get { return GetBitmap("ProgressSendTo"); } }
        public static Bitmap QUABEZO { get { return GetBitmap("QUABEZO"); } }
        public static Bitmap QuabezoCloud128 { get { return GetBitmap("QuabezoCloud128"); } }
        public static Bitmap Save1 { get { return GetBitmap("Save1"); } }
        public static Bitmap saveAs { get { return GetBitmap("saveAs"); } }
        public static Icon Speaker { get { return GetIcon("Speaker"); } }
        public static Icon T3MicroSet { get { return GetIcon("T3MicroSet"); } }
        public static Bitmap T3MicroSetNew32 { get { return GetBitmap("T3MicroSetNew32"); } }
        public static Icon T3Set { get { return GetIcon("T3Set"); } }
        public static Bitmap T3SetNew32 { get { return GetBitmap("T3SetNew32"); } }
        public static Icon T3ToGoHDSet { get { return GetIcon("T3ToGoHDSet"); } }
        public static Icon T3ToGoHdSetNew { get { return GetIcon("T3ToGoHdSetNew"); } }
        public static Icon T3ToGoSet { get { return GetIcon("T3ToGoSet"); } }
        public static Bitmap T3ToGoSetNew32 { get { return GetBitmap("T3ToGoSetNew32"); } }
        public static Bitmap Text1 { get { return GetBitmap("Text1"); } }
        public static Bitmap USB_BLUE { get { return GetBitmap("USB_BLUE"); } }
        public static Bitmap USB_GREEN { get { return GetBitmap("USB_GREEN"); } }

        #endregion

        #region Methods

        private static Bitmap GetBitmap(string nameArg)
        {
            // The cast holds because only names of Bitmap properties and the generated enum names
            // are in the bitmap set. Each call returns a newly drawn bitmap.
            return (Bitmap)ResourceManager.GetObject(nameArg, Culture);
        }

        private static Icon GetIcon(string nameArg)
        {
            return (Icon)ResourceManager.GetObject(nameArg, Culture);
        }

        #endregion
    }

    /// <summary>
    /// Hands out placeholder images for the known names, null for any other name.
    /// </summary>
    internal class PlaceholderResourceManager : ResourceManager
    {
        #region Fields

        /// <summary>
        /// Names answered with a bitmap. A name is put in only one of the two sets, and GetObject
        /// checks icons first.
        /// </summary>
        private readonly HashSet<string> _bitmapNames = new HashSet<string>();
        private readonly HashSet<string> _iconNames = new HashSet<string>();

        #endregion

        public PlaceholderResourceManager()
        {
            // Only properties typed Icon or Bitmap are taken, so ResourceManager and Culture are
            // skipped. For example, Headset goes to the icon set and Save1 goes to the bitmap set.
            foreach (PropertyInfo property in typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                if (property.PropertyType == typeof(Icon)) _iconNames.Add(property.Name);
                else if (property.PropertyType == typeof(Bitmap)) _bitmapNames.Add(property.Name);
            }
            // Fallback names are added as bitmaps, for example "IconElementTypeDefault" and
            // "IconActionTypeDefault".
            _bitmapNames.Add("IconDefault");
            foreach (Type enumType in new[] { typeof(ElementType), typeof(ActionType) })
            {
                _bitmapNames.Add(string.Format("Icon{0}Default", enumType.Name));
                foreach (object value in Enum.GetValues(enumType))
                {
                    string name = string.Format("Icon{0}_{1}", enumType.Name, value);
                    // A value that already has an Icon property stays an icon, as
                    // IconElementType_PictureFromDatabaseN2Y does. GetIcon can then cast it, and
                    // the name is never handed out as a bitmap.
                    if (!_iconNames.Contains(name)) _bitmapNames.Add(name);
                }
            }
            // Enum members that name an image through [ImageKey] (PictureFormat, WaveFormat, ...).
            Type[] types;
            // GetTypes throws if any type cannot load. The exception's Types array still lists the
            // loaded types, with null in place of the failed ones, hence the null check below.
            try
            {
                types = typeof(Resources).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Under Mono the WPF types cannot load; the others are still listed.
                types = ex.Types;
            }
            // Only public static fields of enums are checked, so only enum members carrying
            // [ImageKey] add names.
            foreach (Type type in types)
                if (type != null && type.IsEnum)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                        foreach (ImageKeyAttribute key in field.GetCustomAttributes(typeof(ImageKeyAttribute), false))
                            _bitmapNames.Add(key.ImageKey);
        }

        #region Methods

        public override object GetObject(string name)
        {
            return GetObject(name, null);
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            // A null name returns null instead of reaching HashSet.Contains.
            if (name == null) return null;
            if (_iconNames.Contains(name)) return CreateIcon(name);
            // Nothing is cached: each call draws a new image, whose size is chosen by the name.
            if (_bitmapNames.Contains(name)) return CreateBitmap(name, GetSize(name));
            return null;
        }

        public override string GetString(string name, CultureInfo culture)
        {
            // No strings are provided, so every string lookup gives null.
            return null;
        }

        /// <summary>
        /// 128 for names ending in 128, else 32.
        /// </summary>
        private static int GetSize(string nameArg)
        {
            // For example, "QuabezoCloud128" gives 128 and "Save1" gives 32.
            return nameArg.EndsWith("128") ? 128 : 32;
        }

        /// <summary>
        /// A light colour that differs per name, so placeholders can be told apart.
        /// </summary>
        private static Color GetColor(string nameArg)
        {
            int hash = 17;
            // unchecked lets the running hash wrap on overflow instead of throwing, whatever the
            // project's overflow setting is.
            foreach (char c in nameArg) hash = unchecked(hash * 31 + c);
            // Masking with 0x5F keeps each channel in 160..255, so placeholders stay light. For
            // example, "A" hashes to 592, which gives R = 160 + 80 = 240, G = 160 + 2 = 162 and B
            // = 160.
            return Color.FromArgb(160 + (hash & 0x5F), 160 + ((hash >> 8) & 0x5F), 160 + ((hash >> 16) & 0x5F));
        }

        private static Bitmap CreateBitmap(string nameArg, int sizeArg)
        {
            Bitmap bitmap = new Bitmap(sizeArg, sizeArg);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(GetColor(nameArg));
                // Width and height are size - 1 because the pen covers the far edge pixel, so the
                // frame fits within 0..31 on a 32-pixel image.
                graphics.DrawRectangle(Pens.DimGray, 0, 0, sizeArg - 1, sizeArg - 1);
            }
            return bitmap;
        }

        /// <summary>
        /// A 32x32 icon (32 bits per pixel) in .ico format, read back as an Icon.
        /// </summary>
        private static Icon CreateIcon(string nameArg)
        {
            const int size = 32;
            Color color = GetColor(nameArg);
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // Size of the image data in the .ico file: a 40-byte bitmap info header, 4 bytes
                // per pixel, and a 1-bit AND mask of 32 rows padded to 4 bytes each. For 32 pixels
                // that is 40 + 4096 + 128 = 4264.
                int imageBytes = 40 + size * size * 4 + size * 4;
                // Icon file header (reserved 0, type 1 for an icon, one image), followed by the
                // directory entry's width, height, colour count and reserved byte.
                writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
                writer.Write((byte)size); writer.Write((byte)size); writer.Write((byte)0); writer.Write((byte)0);
                // Planes, bits per pixel, image byte count and the image's offset. The offset is
                // 22, because the 6-byte header and the 16-byte directory entry come before the
                // image.
                writer.Write((short)1); writer.Write((short)32); writer.Write(imageBytes); writer.Write(22);
                // In the bitmap info header the height is doubled (64), as .ico images count the
                // colour rows and the mask rows together.
                writer.Write(40); writer.Write(size); writer.Write(size * 2); writer.Write((short)1); writer.Write((short)32);
                writer.Write(0); writer.Write(size * size * 4); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
                // Bitmap rows are stored bottom-up, but the image is symmetric, so the row order
                // does not change the result.
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                    {
                        bool border = x == 0 || y == 0 || x == size - 1 || y == size - 1;
                        Color pixel = border ? Color.DimGray : color;
                        // Pixels are written in BGRA order with alpha 255, so the icon is fully
                        // opaque.
                        writer.Write(pixel.B); writer.Write(pixel.G); writer.Write(pixel.R); writer.Write((byte)255);
                    }
                // An all-zero AND mask, so no pixel is masked out.
                writer.Write(new byte[size * 4]);
                writer.Flush();
                // The stream is rewound so the Icon constructor reads from the header.
                stream.Position = 0;
                return new Icon(stream);
            }
        }

        #endregion
    }
}
