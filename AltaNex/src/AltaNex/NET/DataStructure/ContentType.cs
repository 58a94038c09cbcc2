/*
 * Names content kinds with English descriptions that differ from some member names, Audio being
 * described as Sound and Pages as Sheet.
 */
namespace AltaNex.NET.DataStructure
{
    #region Enum - ContentType

    public enum ContentType
    {
        [EnumDescription("Sound")]
        Audio,
        [EnumDescription("Cache")]
        Cache,
        [EnumDescription("Sheet")]
        Pages,
        [EnumDescription("Picture")]
        Pictures,
        [EnumDescription("Text")]
        Text,
        [EnumDescription("")]
        Styles
    }

    #endregion
}
