/*
 * Stores action lists per grid cell in a dictionary keyed by a "page_cell" text name, and saves or
 * loads them as XML through DataStructure.XML. SoundIRActionElement is the serialized form of one
 * entry and parses the page and cell numbers back out of the name. SoundIRActionRefs exposes its
 * dictionary to XmlSerializer only through the SoundIRActionElements array. Besides editing
 * entries by Cell, SoundIRActionRefs merges another set with page renumbering and converts its
 * entries into IrActions and SoundFiles objects; for SoundFiles it first finds each audio file on
 * disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using AltaNex.NET.DataStructure;
using Action = AltaNex.NET.DataStructure.Action;

namespace AltaNex.NET
{
    /// <summary>
    /// One cell's action list under its name; for example, page 3 and cell 12 give the CellName
    /// "3_12".
    /// </summary>
    public class SoundIRActionElement
    {
        [XmlAttribute("CellName")]
        public string CellName;

        public SoundIRActionElement()
        {
        }

        public SoundIRActionElement(string nameArg, ActiveList<Action> actionsArg)
        {
            CellName = nameArg;
            Actions = actionsArg;
        }

        /// <summary>
        /// The three helpers below build the same "page_cell" key from different sources, so an
        /// entry added through one of them is found through another.
        /// </summary>
        public static string ActionsToCellName(Actions actionsArg)
        {
            return actionsArg.Page + "_" + actionsArg.Cell;
        }

        public static string CellToCellName(Cell cellArg)
        {
            return cellArg.Parent.PageNumber + "_" + cellArg.CellIndex;
        }

        public static string PageAndCellNumberToCellName(int pageNumberArg, int cellIndexArg)
        {
            return pageNumberArg + "_" + cellIndexArg;
        }

        [XmlElement("Action")]
        public ActiveList<Action> Actions
        {
            get;
            set;
        }

        /// <summary>
        /// Parsed from the text before the underscore on every read; CellName must be set and both
        /// parts must fit Convert.ToInt16, or the read throws.
        /// </summary>
        [XmlIgnore]
        public int PageNumber
        {
            get
            {
                string[] strings = CellName.Split('_');
                return Convert.ToInt16(strings[0]);
            }
            // Rebuilds the name and keeps the current cell index: setting 5 on "3_12" gives
            // "5_12". The setter reads CellIndex, so CellName must already hold both parts.
            set
            {
                CellName = PageAndCellNumberToCellName(value, CellIndex);
            }
        }

        [XmlIgnore]
        public int CellIndex 
        {
            get
            {
                string[] strings = CellName.Split('_');
                return Convert.ToInt16(strings[1]);
            }
            set 
            {
                CellName = PageAndCellNumberToCellName(PageNumber, value);
            }
        }
    }

    [XmlRoot]
    public class SoundIRActionRefs
    {
        /// <summary>
        /// Maps a cell name to that cell's action list; the lists are stored by reference, not
        /// copied.
        /// </summary>
        private Dictionary<string, ActiveList<Action>> _actionRefDict = null;

        public SoundIRActionRefs()
        {
            _actionRefDict = new Dictionary<string, ActiveList<Action>>();
        }

        /// <summary>
        /// Takes the project directory and reads SoundIRActionRefs.xml in it. A missing file gives
        /// an empty set, but a read error gives null, so callers must check for null.
        /// </summary>
        public static SoundIRActionRefs LoadFromDisk(string projectPathArg)
        {
            SoundIRActionRefs actionRefs = new SoundIRActionRefs();
            string path = projectPathArg + "\\SoundIRActionRefs.xml";
            if (File.Exists(path))
            {
                try
                {
                    DataStructure.XML.Deserialize<SoundIRActionRefs>(path, ref actionRefs);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return actionRefs;
        }

        /// <summary>
        /// Checks three places in order and returns the first path that exists: the project wave
        /// directory, then its QUABEZO location, then the wave repository. Returns an empty string
        /// if none of them holds the file.
        /// </summary>
        public static string FindAudioFile(string fileNameArg)
        {
            if (File.Exists(KMDCreate.ProjectWaveDirectory + "\\" + fileNameArg))
                return KMDCreate.ProjectWaveDirectory + "\\" + fileNameArg;

            if (File.Exists(KMDCreate.ProjectWaveDirectory + "QUABEZO\\" + fileNameArg))
                return KMDCreate.ProjectWaveDirectory + "QUABEZO\\" + fileNameArg;

            if (File.Exists(KMDCreate.WaveRepositoryDirectory + fileNameArg))
                return KMDCreate.WaveRepositoryDirectory + fileNameArg;

            return string.Empty;
        }
        #region ExportToXml
        [XmlElement("SoundIRActionElement")]
        public SoundIRActionElement[] SoundIRActionElements
        {
            // Builds new elements on every read; they share the dictionary's action lists, and
            // their order follows dictionary enumeration.
            get
            {
                SoundIRActionElement[] masterActionRef = new SoundIRActionElement[this._actionRefDict.Count];
                int index = 0;
                foreach (string name in this._actionRefDict.Keys)
                {
                    masterActionRef[index] = new SoundIRActionElement(name, _actionRefDict[name]);
                    index++;
                }
                return masterActionRef;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                // Merges into the dictionary without clearing it; an element whose CellName is
                // already present replaces that entry, so the last duplicate wins.
                foreach (SoundIRActionElement element in value)
                {
                    this._actionRefDict[element.CellName] = element.Actions;
                }
            }
        }
        #endregion

        public void AddActionRef(Cell cellArg, ActiveList<Action> actionsArg)
        {
            AddActionRef(SoundIRActionElement.CellToCellName(cellArg), actionsArg);
        }

        public void AddActionRef(Actions actionsArg, ActiveList<Action> actionListArg)
        {
            AddActionRef(SoundIRActionElement.ActionsToCellName(actionsArg), actionListArg);    
        }

        /// <summary>
        /// Copies each entry of the other set into this one and moves it to a new page when its
        /// page number is a key in pageMapArg. With the map {2: 7}, "2_4" becomes "7_4" and "3_1"
        /// stays as it is. Existing entries under the resulting name are overwritten, and the
        /// action lists are shared.
        /// </summary>
        public void AppendSoundIrActionRefs(SoundIRActionRefs appendRefsArg, Dictionary<int, int> pageMapArg)
        {
            SoundIRActionElement soundIrActionElement;
            int newPageNr;
            foreach (SoundIRActionElement element in appendRefsArg.SoundIRActionElements)
            {
                newPageNr = element.PageNumber;
                if (pageMapArg.ContainsKey(newPageNr))
                    newPageNr = pageMapArg[newPageNr];

                soundIrActionElement = new SoundIRActionElement(SoundIRActionElement.PageAndCellNumberToCellName(newPageNr, element.CellIndex), element.Actions);

                AddElement(soundIrActionElement);
            }
        }

        private void AddActionRef( string cellNameArg, ActiveList<Action> actionsArg)
        {
            // A non-empty list adds or replaces the entry, and an empty list removes it, so this
            // path never stores an empty list.
            if ( actionsArg.Count > 0 )
                _actionRefDict[cellNameArg] = actionsArg;
            else if (_actionRefDict.ContainsKey(cellNameArg))
                _actionRefDict.Remove(cellNameArg);
        }

        public void DeleteActionRef(Cell cellArg)
        {
            DeleteActionRef(SoundIRActionElement.CellToCellName(cellArg));
        }

        private void DeleteActionRef(string cellNameArg)
        {
            if (_actionRefDict.ContainsKey(cellNameArg))
                _actionRefDict.Remove(cellNameArg);
        }

        /// <summary>
        /// Unlike AddActionRef, this stores the list even when it is empty.
        /// </summary>
        public void AddElement(SoundIRActionElement elementArg)
        {
            _actionRefDict[elementArg.CellName] = elementArg.Actions;
        }

        public ActiveList<Action> GetActionRef(Cell cellArg)
        {
            return GetActionRef(SoundIRActionElement.CellToCellName(cellArg));
        }

        private ActiveList<Action> GetActionRef(string cellNameArg)
        {
            if (_actionRefDict.ContainsKey(cellNameArg))
                return _actionRefDict[cellNameArg];

            // An unknown cell gets a fresh empty list that is not stored; changes to it are kept
            // only if it is passed back to AddActionRef.
            return new ActiveList<Action>();
        }

        /// <summary>
        /// Produces one Actions entry per cell, with the page and cell parsed from the name, and
        /// one ActionItem per action, copying its order, type and parameters.
        /// </summary>
        public IrActions ConvertToT3ActionRefs()
        {
            Actions actions;
            ActionItem item;
            IrActions irActions = new IrActions();
            
            foreach (SoundIRActionElement element in SoundIRActionElements)
            {
                actions = new Actions();
                irActions.Actions.Add(actions);
                actions.Page = element.PageNumber;
                actions.Cell = element.CellIndex;

                foreach (Action metaAction in element.Actions)
                {
                    item = new ActionItem();
                    item.ActionOrder = metaAction.ActionOrder;
                    item.Type = metaAction.Type;
                    item.Parameters = metaAction.Parameters;
                    actions.ActionItem.Add(item);
                }
            }
            return irActions;
        }

        public SoundFiles ConvertToT3SoundFiles()
        {
            FileInfo info;
            string path;

            SoundFiles soundFiles = new SoundFiles();
            WavFile t3SoundFile;

            // Reads the elements of KMDCreate.Doc.soundIRActionRefs, not the elements of this
            // instance.
            foreach (SoundIRActionElement soundIRActionElement in KMDCreate.Doc.soundIRActionRefs.SoundIRActionElements)
            {
                foreach (Action metaAction in soundIRActionElement.Actions)
                {
                    if (metaAction.IsAudioAction())
                    {
                        t3SoundFile = new WavFile();
                        // For an audio action, Parameters serves as the file name; if no location
                        // holds the file, the action is skipped and the new WavFile is dropped.
                        path = FindAudioFile(metaAction.Parameters);
                        if ( ! String.IsNullOrEmpty(path) )
                        {
                            info = new FileInfo(path);
                            
                            t3SoundFile.Name = metaAction.Parameters;
                            t3SoundFile.FullName = info.FullName;
                            t3SoundFile.Length = info.Length;
                            // Rebex returns the CRC32 as a hex string, which is parsed into an
                            // unsigned 32-bit value.
                            t3SoundFile.CRC32 = UInt32.Parse(Rebex.Net.Ftp.CalculateLocalChecksum(Rebex.Net.FtpChecksumType.CRC32, info.FullName),
                                                             System.Globalization.NumberStyles.HexNumber);
                            t3SoundFile.Type = (int)WavFile.SoundFileType.T3;
                            t3SoundFile.Page = soundIRActionElement.PageNumber;
                            t3SoundFile.Cell = soundIRActionElement.CellIndex;

                            soundFiles.WavFiles.Add(t3SoundFile);
                            // Adds Duration once per audio action, so a sound used in two cells
                            // counts twice.
                            soundFiles.TotalLength += t3SoundFile.Duration;
                        }
                    }
                }
            }
            return soundFiles;
        }

        /// <summary>
        /// Takes a full file path, unlike LoadFromDisk, which takes the project directory.
        /// </summary>
        public void SaveToDisk(string fileNameArg)
        {
            DataStructure.XML.Serialize<SoundIRActionRefs>(fileNameArg, this);
        }
    }
}
