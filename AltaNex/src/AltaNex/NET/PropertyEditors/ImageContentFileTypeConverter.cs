/*
 * Converts between an ImageContentFile and text for property editing: an image is shown as its
 * ListText, and typed text is looked up among the images of the main form's document. The lookup
 * needs SetMainForm to have run first. Until then, every string converts to null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Shows an <see cref="ImageContentFile"/> by its list text and finds a typed name among the
    /// images of the main form's document.
    /// </summary>
    class ImageContentFileTypeConverter : TypeConverter
    {
        /// <summary>
        /// Shared by every converter instance and set only through SetMainForm.
        /// </summary>
        [NonSerialized] private static MainForm _form;

        static ImageContentFileTypeConverter()
        {
            //Register this converter
            Converter.RegisterTypeConverter<ImageContentFile, ImageContentFileTypeConverter>();
        }

        public static void SetMainForm(MainForm formArg)
        {
            _form = formArg;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var image = value as ImageContentFile;
                // A null value, or one that is not an ImageContentFile, shows as an empty string.
                return image != null ? image.ListText : "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text that matches no image converts to null rather than throwing.
            if (value is string)
                return GetImage((string)value);
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The document image whose list text or file name matches textArg (ignoring case), or null.
        /// </summary>
        public static ImageContentFile GetImage(string textArg)
        {
            if (string.IsNullOrEmpty(textArg) || _form == null || _form.Document == null || _form.Document.Images == null)
                return null;
            // For example, " Logo.png " is trimmed. "Logo" is then compared with each ListText and
            // "Logo.png" with each FileName, ignoring case. The first image in list order that
            // matches either one wins.
            string name = Path.GetFileNameWithoutExtension(textArg.Trim());
            foreach (ImageContentFile image in _form.Document.Images)
                if (image != null && (string.Compare(image.ListText, name, true) == 0 || string.Compare(image.FileName, textArg.Trim(), true) == 0))
                    return image;
            return null;
        }
    }
}
