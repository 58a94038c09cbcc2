using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Converter class for the <see cref="Color"/> structure
    /// </summary>
    public class ColorTypeConverter : TypeConverter
    {
        /// <summary>Holds the <see cref="Regex"/> for determining the color from a <see cref="String"/></summary>
        static Regex _colorRegex = new Regex(@"Kleur[ ]{0,}[:]{0,1}[ ]{0,}(?<Color>[0-9a-fA-F]{8})", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Reads the colour from the first "Kleur" label that is followed by exactly eight hex
        /// digits. The colon and spaces are optional, and any text after the eighth digit is
        /// ignored.
        /// </summary>
        private Color GetColor(string String)
        {
            Color color = Color.Empty;
            // Regex.Match never returns null. A failed match comes back with Success set to false.
            Match match = _colorRegex.Match(String);
            if (match != null && match.Groups["Color"] != null)
                color = DataStructure.Common.ColorFromString(match.Groups["Color"].Value);
            return color;
        }

        #region TypeConverter implementation

        /// <summary>
        /// Converts the value of a <typeparamref name="string"/> to a <see cref="Color"/>
        /// </summary>
        /// <param name="context">Provides a <see cref="ITypeDescriptorContext"/> that maintains the context information</param>
        /// <param name="culture">A <see cref="CultureInfo"/>with the culture information</param>
        /// <param name="value">The <typeparamref name="object"/> to convert</param>
        /// <returns><see cref="Color"/> corresponding to the Object value or the value of destinationType when destinationType is not a <typeparamref name="object"/></returns>
        /// <exception cref="NullReferenceException">value is null</exception>
        /// <exception cref="ArgumentException">The value is not a recognized format.</exception>
        /// <exception cref="NotSupportedException">The direct conversion between value's type and destinationType is not supported.</exception>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A Color given here is turned into labelled text, not parsed. A string takes the
            // opposite route below.
            if (value is Color)
            {
                Color color = (Color)value;
                // _colorRegex looks for this "Kleur: " label when the text is read back, so the
                // label and the pattern must stay in step.
                return "Kleur: " + DataStructure.Common.ColorAsString(color);
            }
            else if (value is String)
            {
                String strValue = value as String;
                // ConvertTo parses any string into a Color whatever destination type it is given.
                // So this returns a Color, not a Background.
                if (strValue != null && value.GetType() == typeof(string))
                    return ConvertTo(context, culture, strValue, typeof(DataStructure.Background));
            }
            // A Background yields only its Color.
            if (value is DataStructure.Background)
                return (value as DataStructure.Background).Color;
            return base.ConvertFrom(context, culture, value);
        }
        /// <summary>
        /// Converts the value of a <see cref="Color"/> to string representation.
        /// </summary>
        /// <param name="context">Provides a <see cref="ITypeDescriptorContext"/> that maintains the context information</param>
        /// <param name="culture">A <see cref="CultureInfo"/>with the culture information</param>
        /// <param name="value">The <typeparamref name="Object"/> to convert</param>
        /// <param name="destinationType">The <typeparamref name="Type"/> value is converted to</param>
        /// <returns>The representation of value in destinationType  corresponding to the Object value or the value of destinationType when destinationType is not a <typeparamref name="Int32"/></returns>
        /// <exception cref="NullReferenceException">value is null -or- The destinationType is null</exception>
        /// <exception cref="ArgumentException">The destinationType is not a valid <typeparamref name="Object"/> or the conversion is failed</exception>
        /// <exception cref="NotSupportedException">The direct conversion between value's type and destinationType is not supported.</exception>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Text is produced only for an exact Color value with a string destination. String
            // input is parsed into a Color below regardless of destinationType.
            if (destinationType == typeof(string) && value != null && value.GetType() == typeof(Color))
                return "Kleur: " + DataStructure.Common.ColorAsString((Color)value);
            else if (value is String)
            {
                String strValue = value as String;
                if (strValue != null)
                    return GetColor(strValue);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// Determines whether an object value from a specified type can be converted to a <see cref="Color"/>
        /// </summary>
        /// <param name="context">Provides an <see cref="ITypeDescriptorContext"/> that maintains the context information</param>
        /// <param name="sourceType">The <see cref="Type"/> to check</param>
        /// <returns>true if convertion is possible, else false</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are declared as a source, yet ConvertFrom also accepts Color and
            // Background values.
            if (sourceType == typeof(String))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// Determines whether a <see cref="Color"/> from a specified type can be converted by this converter
        /// </summary>
        /// <param name="context">Provides a <see cref="ITypeDescriptorContext"/> that maintains the context information</param>
        /// <param name="destinationType">The <see cref="Type"/> to check</param>
        /// <returns>true if convertion is possible, else false</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Background is declared as a target, though ConvertTo turns a string into a Color.
            if (destinationType == typeof(DataStructure.Background))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorTypeConverter"/> class.
        /// </summary>
        public ColorTypeConverter()
            : base()
        {

        }

        #endregion
    }
}
