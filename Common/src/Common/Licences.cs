using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    public enum licenceKindEnum
    {
        Test,
        Service,
        Download,
        BaseLibrariesOnly,
        DataWarehouse
    }

    /// <summary>
    /// LicenceSettings.LIC: "Key=Value" lines followed by "Signature=&lt;base64&gt;", an RSA/SHA-256
    /// signature by the maker over the UTF-8 text of all lines before it (joined with "\n").
    /// Keys: Kind, User, SymbolStix, WCMKey, Serial. A file that does not verify is refused.
    /// </summary>
    public class Licences
    {
        #region Maker's public key
        // The maker's RSA public key (XML form). Only the maker holds the private key that signs
        // licence files; while this is the placeholder no licence verifies.
        private const string PublicKeyXml = "<RSAKeyValue><Modulus>LICENCE_PUBLIC_KEY_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        private const string PublicKeyPlaceholder = "LICENCE_PUBLIC_KEY_PLACEHOLDER";
        #endregion

        public class FtpAccount
        {
            public string path = string.Empty;
        }

        #region Application licence (set by GetLicences)
        public static string LicLicencePath = string.Empty;
        public static bool licenceSymbolStix = false;
        public static string WCMKey = string.Empty;
        #endregion

        public licenceKindEnum LicenceKind = licenceKindEnum.Test;
        public FtpAccount quabezoFtp = new FtpAccount();
        public bool SymbolStix;
        public string Key = string.Empty;
        public uint SerialNumber;

        /// <summary>
        /// Reads and verifies the application licence and makes it the active one. Throws when the
        /// file is missing, malformed or not signed by the maker; the active licence is then cleared.
        /// </summary>
        public Licences GetLicences(string pathArg)
        {
            licenceSymbolStix = false;
            WCMKey = string.Empty;

            Licences lic = ReadVerified(pathArg);
            LicenceKind = lic.LicenceKind;
            quabezoFtp = lic.quabezoFtp;
            SymbolStix = lic.SymbolStix;
            Key = lic.Key;
            SerialNumber = lic.SerialNumber;

            licenceSymbolStix = SymbolStix;
            WCMKey = Key;
            return this;
        }

        /// <summary>
        /// Reads and verifies a licence file (also a device set's LicenceSettings.LIC) without
        /// changing the active application licence.
        /// </summary>
        public static Licences ReadVerified(string pathArg)
        {
            string[] lines = File.ReadAllText(pathArg, Encoding.UTF8).Replace("\r", "").Split('\n');
            StringBuilder content = new StringBuilder();
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string signature = null;

            foreach (string line in lines)
            {
                if (line.StartsWith("Signature=", StringComparison.Ordinal))
                {
                    signature = line.Substring("Signature=".Length).Trim();
                    break;
                }
                if (content.Length > 0)
                    content.Append('\n');
                content.Append(line);
                int eq = line.IndexOf('=');
                if (eq > 0)
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }

            if (string.IsNullOrEmpty(signature) || !VerifySignature(Encoding.UTF8.GetBytes(content.ToString()), signature))
                throw new InvalidDataException("Ongeldige licentie: " + pathArg);

            Licences lic = new Licences();
            string value;
            if (!values.TryGetValue("Kind", out value))
                throw new InvalidDataException("Licentie zonder soort: " + pathArg);
            lic.LicenceKind = (licenceKindEnum)Enum.Parse(typeof(licenceKindEnum), value, true);
            if (values.TryGetValue("User", out value))
                lic.quabezoFtp.path = value;
            if (values.TryGetValue("SymbolStix", out value))
                lic.SymbolStix = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (values.TryGetValue("WCMKey", out value))
                lic.Key = value;
            if (values.TryGetValue("Serial", out value))
                lic.SerialNumber = Convert.ToUInt32(value);
            return lic;
        }

        private static bool VerifySignature(byte[] dataArg, string signatureArg)
        {
            if (PublicKeyXml.Contains(PublicKeyPlaceholder))
                return false;
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.PersistKeyInCsp = false;
                    rsa.FromXmlString(PublicKeyXml);
                    return rsa.VerifyData(dataArg, CryptoConfig.MapNameToOID("SHA256"), Convert.FromBase64String(signatureArg));
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
