// Stand-in for Rebex.Net.Ftp (Rebex FTP, served only with a paid key): only the local checksum the
// editor calls; no FTP session is ever opened. The standard CRC-32 (as in zip) comes from SharpZipLib.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;

namespace Rebex.Net
{
    /// <summary>
    /// The callers spell the member both ways; both mean CRC-32.
    /// </summary>
    public enum FtpChecksumType
    {
        Crc32 = 1,
        CRC32 = Crc32
    }

    public class Ftp
    {
        /// <summary>
        /// Returns the checksum of a local file as 8 hex digits, e.g. "CBF43926".
        /// </summary>
        public static string CalculateLocalChecksum(FtpChecksumType typeArg, string localPathArg)
        {
            Crc32 crc = new Crc32();
            byte[] buffer = new byte[65536];
            int read;
            using (FileStream stream = File.OpenRead(Rebex.IO.Compression.ZipArchive.LocalPath(localPathArg)))
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    crc.Update(new ArraySegment<byte>(buffer, 0, read));
            return ((uint)crc.Value).ToString("X8");
        }
    }
}
