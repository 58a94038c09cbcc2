/*
 * Pairs a QuabezoName with an Alias as two XML attributes; both start empty, and the parameterless
 * constructor serves XmlSerializer.
 */
using System.Xml.Serialization;

namespace AltaNex.NET
{
    public class UserNamePair
    {
        [XmlAttribute("QuabezoName")]
        public string QuabezoName = string.Empty;

        [XmlAttribute("Alias")]
        public string Alias = string.Empty;

        public UserNamePair()
        {
            
        }

        public UserNamePair(string quabezoNameArg, string aliasArg)
        {
            QuabezoName = quabezoNameArg;
            Alias = aliasArg;
        }
    }
}
