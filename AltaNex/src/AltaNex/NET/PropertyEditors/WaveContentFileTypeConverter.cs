using System;
using System.ComponentModel;

using AltaNex.NET.DataStructure;
using log4net;
using Action = AltaNex.NET.DataStructure.Action;


namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="TypeConverter"/> to convert <see cref="WaveContentFile"/>s to (from) <see langword="string"/>s.
    /// </summary>
    /// <remarks>
    /// This can be useful to display the contents of a <see cref="WaveContentFile"/> in a <see cref="PropertyGrid"/>.
    /// </remarks>
    class WaveContentFileTypeConverter : System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Static initialization.
        /// </summary>
        static WaveContentFileTypeConverter()
        {
            //Register this converter
            Converter.RegisterTypeConverter<WaveContentFile, WaveContentFileTypeConverter>();
        }

        /// <summary>
        /// Converts an object into another type. (This implementation can convert from a <see cref="WaveContentFile"/> to a
        /// <see langword="string"/>.)
        /// </summary>
        /// <param name="context">
        /// An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context. You can use this
        /// object to get additional information about the environment this converter is being invoked from. This may be a null
        /// reference.
        /// </param>
        /// <param name="culture">
        /// The <see cref="T:System.Globalization.CultureInfo" /> to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The <see cref="T:System.Object" /> to convert.
        /// </param>
        /// <param name="destinationType">
        /// The <see cref="T:System.Type" /> to convert the <paramref name="value" /> parameter to.
        /// </param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.Exception">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                         object value, Type destinationType)
        {
            // Only string output is handled here; every other target type goes to the base
            // converter.
            if (destinationType == typeof(String))
            {
                var wave = value as WaveContentFile;
                // A null value or a value of another type shows as an empty string, so an unset
                // clip leaves the grid cell blank instead of throwing.
                return wave != null ? wave.ListText : "";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts the given value object to the type of this converter.
        /// </summary>
        /// <param name="context">
        /// An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context. You can use this
        /// object to get additional information about the environment this converter is being invoked from. This may be a null
        /// reference.
        /// </param>
        /// <param name="culture">
        /// The <see cref="T:System.Globalization.CultureInfo" /> to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The <see cref="T:System.Object" /> to convert.
        /// </param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                           object value)
        {
            // Only typed text is matched to a wave; every other source type goes to the base
            // converter, matching what CanConvertFrom reports.
            if (value is String)
            {
                // Without a grid context there is no instance to attach the clip to, so the typed
                // text converts to null.
                if ((context != null) && (context.Instance != null))
                {
                    // The instance is either an Action itself or a Cell whose actions are
                    // searched; for anything else action stays null and is passed on as null.
                    var action = context.Instance as Action;
                    var cell = context.Instance as Cell;
                    if (cell != null)
                    {
                        if (cell.Actions != null)
                        {
                            // The loop never breaks, so when a cell has several AudioPlayWAVFile
                            // actions the last one in the list is used.
                            foreach (Action a in cell.Actions)
                                if (a.Type == ActionType.AudioPlayWAVFile) action = a;
                            // An action is created only when the cell's action list exists but
                            // holds no AudioPlayWAVFile action.
                            if (action == null)
                            {
                                action = new Action(cell) {Type = ActionType.AudioPlayWAVFile};
                            }
                        }
                    }

                    return GetWave(action, value.ToString());
                }
                return null;
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Looks up a wave of the current document by its list text. Returns null when there is no
        /// document, the document has no waves, or nothing matches.
        /// </summary>
        public static WaveContentFile GetWave(Action Action, string Parameters)
        {
            WaveContentFile ret = null;
            var doc = KMDCreate.Doc;
            if ((doc != null) && (doc.Waves != null) && (doc.Waves.Count > 0))
            {
                var s = Parameters;
                // Parameters must be non-null; text shorter than four characters matches nothing.
                // The last four characters are cut off before comparing, e.g. "Doorbell.wav" (12
                // characters) becomes "Doorbell" (8).
                int len = s.Length - 4;
                if (len < 0) return ret;
                s = s.Substring(0, len);
                WaveContentFile wave = null;
                foreach (WaveContentFile w in doc.Waves)
                {
                    // The comparison ignores case and stops at the first match, so a later wave
                    // with the same list text is never returned.
                    if (String.Compare(w.ListText, s, true) == 0)
                    {
                        wave = w;
                        break;
                    }
                }

                return wave;
            }
            return ret;
        }

        /// <summary>
        /// Returns whether the converter can convert (from) an object to the <see cref="WaveContentFile"/> type of this
        /// converter. This converter can convert from a <see langword="string"/>.
        /// </summary>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <param name="context">
        /// An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context. You can use this
        /// object to get additional information about the environment this converter is being invoked from. This may be a null
        /// reference.
        /// </param>
        /// <param name="sourceType">
        /// A <see cref="T:System.Type" /> that represents the type you want to convert from.
        /// </param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }
    }
}
