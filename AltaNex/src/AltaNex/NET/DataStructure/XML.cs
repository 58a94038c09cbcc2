using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Thin XmlSerializer wrapper used for every file of a set. Failures throw.
    /// </summary>
    public static class XML
    {
        public static void Serialize<T>(string pathArg, T objectArg)
        {
            string dir = Path.GetDirectoryName(pathArg);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            using (FileStream stream = new FileStream(pathArg, FileMode.Create, FileAccess.Write))
                Serialize<T>(stream, objectArg);
        }

        /// <summary>
        /// Writes to an open stream and leaves it open.
        /// </summary>
        public static void Serialize<T>(Stream streamArg, T objectArg)
        {
            new XmlSerializer(typeof(T)).Serialize(streamArg, objectArg);
            streamArg.Flush();
        }

        public static void Deserialize<T>(string pathArg, ref T objectArg)
        {
            using (FileStream stream = new FileStream(pathArg, FileMode.Open, FileAccess.Read, FileShare.Read))
                Deserialize<T>(stream, ref objectArg);
        }

        public static void Deserialize<T>(Stream streamArg, ref T objectArg)
        {
            using (XmlReader reader = XmlReader.Create(streamArg, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, CloseInput = false }))
                objectArg = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>
        /// Restores the Parent links that are not serialized: pages to the document, cells to
        /// their page, elements and actions to their cell, input areas to their page.
        /// </summary>
        public static void UpdateParentChildRelationShips(Document documentArg)
        {
            if (documentArg == null || documentArg.Pages == null)
                return;
            foreach (Page page in documentArg.Pages)
            {
                page.Parent = documentArg;
                page.UpdateParentChildRelationShips();
            }
        }
    }
}
