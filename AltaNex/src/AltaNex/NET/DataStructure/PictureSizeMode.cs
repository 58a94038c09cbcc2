/*
 * Lists picture size and placement options. The first six carry UserChoosable with a Dutch display
 * text, while Stretch, TextBelowPicture, TextAbovePicture and Normal carry only an
 * EnumDescription.
 */
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Size and placement modes for displaying a picture.
    /// </summary>
    [DefaultValue(PictureSizeMode.Maximal)]
    public enum PictureSizeMode
    {
        [UserChoosable]
        [EnumDescription("Vullen")]
        Fill,
        /// <summary>
        /// Maximal, value 1, is the value named by the type's DefaultValue attribute, but an
        /// unassigned PictureSizeMode field still holds 0, which is Fill.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Maximaal")]
        Maximal,
        [UserChoosable]
        [EnumDescription("Groot")]
        Large,
        [UserChoosable]
        [EnumDescription("Medium")]
        Medium,
        [UserChoosable]
        [EnumDescription("Klein")]
        Small,
        [UserChoosable]
        [EnumDescription("Handmatig")]
        Manual,
        [EnumDescription("uit spreiden")]
        Stretch,
        [EnumDescription("Tekst onder plaatje")]
        TextBelowPicture,
        [EnumDescription("Tekst boven plaatje")]
        TextAbovePicture,
        [EnumDescription("Normaal")]
        Normal
    }
}
