/*
 * Groups actions into categories, each with a display description and marker attributes saying
 * where the group applies.
 */
namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// The ActionGroup enumeration.
    /// Lists all available action groups.
    /// </summary>
    public enum ActionGroup
    {
        /// <summary>
        /// Values step by hundreds, which leaves room between categories; Audio has no
        /// UserChoosable marker, and neither do Media or any group from Special onward.
        /// </summary>
        [EnumDescription("Geluid")]
        Audio = 0,
        /// <summary>
        /// Common is the only group marked T3, ToGo and UserChoosable together; T3 otherwise marks
        /// SMS, Agenda and Email, and ToGo marks Camera and Drawing.
        /// </summary>
        [EnumDescription("Algemeen"), T3, ToGo, UserChoosable]
        Common = 100,

        [EnumDescription("Tekst"), UserChoosable]
        Text = 200,

        [EnumDescription("Symbool"), UserChoosable]
        Symbol = 300,

        [EnumDescription("Synthesizer"), UserChoosable]
        Synthesizer = 400,

        [EnumDescription("Besturing"), UserChoosable]
        Control = 500,

        [EnumDescription("Domotica"), UserChoosable]
        Domotica = 600,

        [EnumDescription("Menu"), UserChoosable]
        Menu = 700,

        [EnumDescription("SMS"), T3, UserChoosable]
        SMS = 800,

        [EnumDescription("Agenda"), T3, UserChoosable]
        Agenda = 900,

        [EnumDescription("Email"), T3, UserChoosable]
        Email = 1000,

        [EnumDescription("Camera"), ToGo, UserChoosable]
        Camera = 1100,

        [EnumDescription("Media")]
        Media = 1200,

        [EnumDescription("Drawing"), ToGo, UserChoosable]
        Drawing = 1300,

        [EnumDescription("Special")]
        Special = 1400,

        [EnumDescription("Foto")]
        Foto = 2000,

        [EnumDescription("Printer")]
        Printer = 2100,

        [EnumDescription("Applicatie")]
        Applicatie = 2200,

        [EnumDescription("Debug")]
        Debug = 9900,

        [EnumDescription("Settings")]
        Settings = 10000,

        /// <summary>
        /// 0x7fff is 32767, the largest value a signed 16-bit field can hold.
        /// </summary>
        [EnumDescription("Unknown")]
        Unknown = 0x7fff,

    }
}
