/*
 * Describes one sound file as attributes of a "wavefile" XML element, with Duration and ID worked
 * out from Length and Name instead of being stored.
 */
using System;
using System.Xml.Serialization;

namespace AltaNex.NET {
    [XmlType("wavefile")]
    public class WavFile
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlIgnore]
        public string FullName;

        [XmlAttribute("Length")]
        public long Length { get; set; }

        [XmlAttribute("Duration")]
        public long Duration{
            // Any assigned value is discarded, so the result always comes from Length; for
            // example, a Length of 6444 gives (6444-44)/64 = 100.
            get { return (Length-44)/64;}
            set {}
        }

        [XmlAttribute("CRC32")]
        public uint CRC32 { get; set; }

        [XmlAttribute("ID")]
        public string ID {
            get { 
                // Drops the last four characters of Name, then keeps the final 36; a Name shorter
                // than 40 characters throws.
                string v = Name.Substring(0,Name.Length-4);
                return v.Substring(v.Length - 36); 
            }
        }

        [XmlAttribute("Type")]
        public int Type { get; set; }

        [XmlAttribute("Page")]
        public int Page { get; set; }

        [XmlAttribute("Cell")]
        public int Cell { get; set; }


        public WavFile() {}

        /// <summary>
        /// Origin of a sound file in Sound.xml (stored as int in Type).
        /// </summary>
        public enum SoundFileType
        {
            Create,
            T3
        }
    }
}
