/*
 * Names the kinds of configuration error, from none through missing text, picture, symbol, audio,
 * synthesizer text, relay or page, using DescriptionAttribute from System.ComponentModel rather
 * than EnumDescription.
 */
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    #region Enum - ConfigurationErrorType

    public enum ConfigurationErrorType
    {
        [Description("Geen Fout")]
        NoError,
        [Description("Geen Tekst")]
        ElementText,
        [Description("Geen Afbeelding")]
        ElementPicture,
        [Description("Geen Symbool")]
        ElementSymbol,
        [Description("Geen Audio")]
        ActionWave,
        /// <summary>
        /// ActionText shares its description with ElementText, so looking a member up by
        /// description cannot tell the two apart.
        /// </summary>
        [Description("Geen Tekst")]
        ActionText,
        [Description("Geen Synthesizer Tekst")]
        ActionSynthesizerText,
        [Description("Geen Relais")]
        ActionDomoticaCanSendRelay,
        [Description("Geen Blad")]
        ActionPage
    }

    #endregion
}
