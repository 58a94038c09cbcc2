/*
 * Converts between labelled text and DomoticaCANSendRelay objects for property editing. A string
 * is read by three independent regexes for the relay, ID and relay-function labels, and each field
 * falls back to a default when its label is missing or its value is not recognised. ConvertFrom
 * hands strings to ConvertTo with DomoticaCANSendRelay as the target, so parsing lives in one
 * place, and ConvertTo to string writes the same Dutch labels the regexes look for.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET.PropertyEditors
{
    class DomoticaCANSendRelayConverter : TypeConverter
    {
        /// <summary>
        /// The value may hold letters, digits, '+', spaces and '_', so it stops at the first comma:
        /// "Relais: Relay 1, ID: 5" captures "Relay 1".
        /// </summary>
        static Regex _relayRegex = new Regex(@"(Relais|Relay)[:][ ]{0,}(?<Relay>[0-9a-z+ _]{1,})", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);
        static Regex _idRegex = new Regex(@"ID[:][ ]{0,}(?<ID>[0-9]{1,3})", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);
        static Regex _relayFunctionRegex = new Regex(@"(RelaisFunctie|RelayFunction)[:][ ]{0,}(?<RelayFunction>[0-9a-z+ _]{1,})", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);

        private DataStructure.DomoticaCANSendRelay.CANRelay GetRelay(string String)
        {
            Match match = _relayRegex.Match(String);
            // Without a match the group value is empty, so unless some enum form equals "", the
            // loop falls through to Relay1.
            if (match != null && match.Groups["Relay"] != null)
            {
                //controleer in beide omdat we ook met de xml data kunnen omzetten
                foreach (DataStructure.DomoticaCANSendRelay.CANRelay relay in Enum.GetValues(typeof(DataStructure.DomoticaCANSendRelay.CANRelay)))
                    if (match.Groups["Relay"].Value == relay.ToString() || match.Groups["Relay"].Value == relay.GetXmlEnumValue() || match.Groups["Relay"].Value == relay.GetDescription())
                        return relay;
            }
            // Default when no enum name, XmlEnum value or description equals the captured text
            // exactly (case-sensitive).
            return DataStructure.DomoticaCANSendRelay.CANRelay.Relay1;
        }

        private byte GetID(string String)
        {
            // The regex allows up to three digits, but TryParse writes 0 on overflow: "ID: 42"
            // gives 42, "ID: 300" gives 0.
            byte id = 0;
            Match match = _idRegex.Match(String);
            if (match != null && match.Groups["ID"] != null)
                Byte.TryParse(match.Groups["ID"].Value, out id);
            return id;
        }

        private DataStructure.DomoticaCANSendRelay.CANRelayFunction GetRelayFunction(string String)
        {
            Match match = _relayFunctionRegex.Match(String);
            if (match != null && match.Groups["RelayFunction"] != null)
            {
                //controleer in beide omdat we ook met de xml data kunnen omzetten
                foreach (DataStructure.DomoticaCANSendRelay.CANRelayFunction relayfunction in Enum.GetValues(typeof(DataStructure.DomoticaCANSendRelay.CANRelayFunction)))
                    if (match.Groups["RelayFunction"].Value == relayfunction.ToString() || match.Groups["RelayFunction"].Value == relayfunction.GetXmlEnumValue() || match.Groups["RelayFunction"].Value == relayfunction.GetDescription())
                        return relayfunction;
            }
            // Default when the label is absent or its text matches no CANRelayFunction form.
            return DataStructure.DomoticaCANSendRelay.CANRelayFunction.NoRelay;
        }


        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            DataStructure.DomoticaCANSendRelay canRelay = value as DataStructure.DomoticaCANSendRelay;
            // Exact type check, so a subclass instance is passed to base.ConvertFrom instead.
            if (canRelay != null && value.GetType() == typeof(DataStructure.DomoticaCANSendRelay))
                return canRelay.ToString();
            else
            {
                var strValue = value as string;
                if (strValue != null && value.GetType() == typeof(string))
                {
                    // Parsing is delegated to ConvertTo so both directions share one code path.
                    return ConvertTo(context, culture, strValue, typeof(DataStructure.DomoticaCANSendRelay));
                }
                else
                    return base.ConvertFrom(context, culture, value);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Any non-string value for this target gives null rather than reaching base.ConvertTo.
            if (destinationType == typeof(DataStructure.DomoticaCANSendRelay))
            {
                string strValue = value as String;
                if (strValue != null)
                {
                    DataStructure.DomoticaCANSendRelay sendRelay = new DataStructure.DomoticaCANSendRelay();
                    sendRelay.Relay = GetRelay(strValue);
                    sendRelay.ID = GetID(strValue);
                    sendRelay.RelayFunction = GetRelayFunction(strValue);
                    return sendRelay;
                }
                else
                    return null;
            }
            else if (destinationType == typeof(string))
            {
                DataStructure.DomoticaCANSendRelay sendRelay = value as DataStructure.DomoticaCANSendRelay;
                if (sendRelay != null)
                {
                    // Uses the descriptions and the labels the regexes read, so the text parses
                    // back through ConvertTo as long as each description uses only letters,
                    // digits, '+', space or '_'.
                    return string.Format("Relais: {0}, ID: {1}, RelaisFunctie: {2}", sendRelay.Relay.GetDescription(), sendRelay.ID, sendRelay.RelayFunction.GetDescription());
                }
                else
                    return null;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Only strings are added as a source; other types depend on the base converter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(String))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Declares DomoticaCANSendRelay as a target, which ConvertTo handles when given a
            // string.
            if (destinationType == typeof(DataStructure.DomoticaCANSendRelay))
                return true;
            return base.CanConvertTo(context, destinationType);
        }
    }
}
