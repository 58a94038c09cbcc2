/*
 * Holds a document's sound file list for XML serialization: a version number, a total length and
 * the WavFile entries. FindIndex looks up an entry by page, cell and type, passing the keys
 * through static fields because the List.FindIndex predicate receives only the element.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET
{
    [XmlRoot(Namespace = "")]
    public class SoundFiles
    {
        /// <summary>
        /// New instances start at version 2 with an empty list, so Add can be called at once.
        /// </summary>
        public SoundFiles()
        {
            Version = 2;
            TotalLength = 0;
            WavFiles = new List<WavFile>();
        }
        private static int myPageFind;
        private static int myCellFind;
        private static int myTypeFind;

        private static bool findPageAndCell(WavFile wavfileArg)
        {
            if (wavfileArg.Cell == myCellFind && wavfileArg.Page == myPageFind && wavfileArg.Type == myTypeFind)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the index of the first entry with matching page, cell and type, or -1. The
        /// static keys are shared by all instances, so lookups must not overlap.
        /// </summary>
        public int FindIndex(int pageArg, int cellArg, int typeArg)
        {
            int index = -1;
            if (WavFiles != null)
            {
                myPageFind = pageArg;
                myCellFind = cellArg;
                myTypeFind = typeArg;
                index = WavFiles.FindIndex(0, findPageAndCell);
            }
            return index;
        }

        public int Version
        { get; set; }

        public long TotalLength
        { get; set; }

        [XmlElement("wavFiles")]
        public List<WavFile> WavFiles     // A list with all sound files
        { get; set; }

        //==========================
        // Maintenance of Sound List
        //==========================
        public void Add(WavFile a_wavFile)
        {
            WavFiles.Add(a_wavFile);
        }

        public void SaveToDisk(string fileNameArg)
        {
            // Write XML file
            if (File.Exists(fileNameArg))
                File.Delete(fileNameArg);
            XML.Serialize<SoundFiles>(fileNameArg, this);
        }
    }
}
