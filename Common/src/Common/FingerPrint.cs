/*
 * Computes once per process a machine fingerprint from the OS machine id, the upper-cased machine
 * name and the processor count, and caches it. Only the first 16 of the 32 SHA-256 bytes are
 * shown.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Common
{
    /// <summary>
    /// This machine's fingerprint: SHA-256 over stable machine data (the OS installation id,
    /// machine name and processor count), shown as 8 groups of 4 hex digits.
    /// </summary>
    public static class FingerPrint
    {
        private static string _value;

        public static string Value()
        {
            if (_value == null)
            {
                // Gives data such as "<id>|PC01|8". An unreadable machine id leaves only the name
                // and count to separate machines.
                string data = MachineId() + "|" + Environment.MachineName.ToUpperInvariant() + "|" + Environment.ProcessorCount;
                byte[] hash;
                using (SHA256 sha = SHA256.Create())
                    hash = sha.ComputeHash(Encoding.UTF8.GetBytes(data));

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < 16; i++)
                {
                    // Adds a dash before every even byte after the first: before byte 2, byte 4,
                    // and so on, giving 8 groups of 4 hex digits.
                    if (i > 0 && i % 2 == 0)
                        sb.Append('-');
                    sb.Append(hash[i].ToString("X2"));
                }
                _value = sb.ToString();
            }
            return _value;
        }

        private static string MachineId()
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // Opens the 64-bit registry view, so a 32-bit process reads the same key as a
                    // 64-bit one.
                    using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                        return key?.GetValue("MachineGuid") as string ?? string.Empty;
                }
                // On other systems the first of these files that exists wins, trimmed of its
                // trailing newline.
                foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                    if (File.Exists(file))
                        return File.ReadAllText(file).Trim();
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }
    }
}
