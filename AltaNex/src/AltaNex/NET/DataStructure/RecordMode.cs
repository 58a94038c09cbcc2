/*
 * Enumerates recording modes, from None through numbered audio slots to partner actions.
 */
namespace AltaNex.NET.DataStructure
{
    public enum RecordMode
    {
        None,
        Audio,
        Audio0,
        Audio1,
        Audio2,
        Audio3,
        Audio4,
        CopyPartner,
        LinkPartner,
        SetAudio,
    }

}
