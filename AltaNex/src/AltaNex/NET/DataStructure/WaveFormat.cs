/*
 * Lists audio file formats; Unknown is hidden from browsable property displays.
 */
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    public enum WaveFormat
    {
        [Browsable(false)]
        Unknown,

        [Extension("wav"), EnumDescription("Wave"), ImageKey("wav")]
        Wav
    }

}
