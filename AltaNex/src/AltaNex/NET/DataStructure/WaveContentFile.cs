using System;
using System.IO;
using System.Text;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A .wav file of a set's Sound folder.
    /// </summary>
    [Serializable]
    public class WaveContentFile : ContentFile
    {
        public WaveContentFile() : base(ContentType.Audio, string.Empty) { }

        public WaveContentFile(string nameArg) : base(ContentType.Audio, nameArg) { }

        public override string Extension
        {
            get { return "." + WaveFormat.Wav.GetExtension(); }
        }

        /// <summary>
        /// A wave file starts with "RIFF", the size and "WAVE".
        /// </summary>
        protected override bool Check(string FilePath)
        {
            try
            {
                byte[] header = new byte[12];
                using (FileStream stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    if (stream.Read(header, 0, 12) < 12) return false;
                return Encoding.ASCII.GetString(header, 0, 4) == "RIFF" && Encoding.ASCII.GetString(header, 8, 4) == "WAVE";
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Registers the wave at the given path (checked, not read) under its file name.
        /// </summary>
        public static WaveContentFile FromFile(string pathArg)
        {
            WaveContentFile wave = new WaveContentFile(Path.GetFileName(pathArg));
            return wave.CheckFile(pathArg) ? wave : null;
        }
    }
}
