/*
 * Moves a set's pages, actions and audio between the local project and a connected device, and
 * packs sets, library and environment into archives on a USB stick or unpacks them back. A sync
 * runs in two phases that share form fields. First, mergeChanges splits the project, baseline and
 * device action lists and merges each part, filling mergedList and the lists of audio files to
 * copy or remove. Then updateT3ToGo or updateT3 writes the result and carries out those file
 * lists. updateT3ToGo builds its device path from the set name that readConnectedDeviceInfo
 * stores, so that read has to succeed first. Each export or import handler locates the stick,
 * calls one archive helper and reports the outcome in a message box.
 */
namespace AltaNex.NET
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using System.Windows.Forms;
    using System.IO;
    using System.Windows.Threading;
    using System.Xml;
    using AltaNex.NET.CustomExtensions;
    using AltaNex.NET.DataStructure;
    public partial class MainForm : Form
    {
        /// <summary>
        /// Writes the project's pages, actions, audio and document file into the set folder on a
        /// device, first moving every file it replaces or drops into a sibling Backup folder. For
        /// drive "E:\\" and set "Home" the live folder is "E:\\Sheets\\Home" and the backup folder
        /// is "E:\\Sheets\\HomeBackup". It relies on resultActionDict, createToT3Copies,
        /// t3ToCreateCopies and t3Removes having been filled by an earlier merge.
        /// </summary>
        private void updateT3ToGo(string driveArg, string deviceFileArg)
        {
            string toGoDirPath = driveArg + "Sheets\\" + KMDCreate.Doc.SetNameConnectedDevice;
            // The backup folder only holds files replaced by this run, so any earlier content is
            // removed before it is refilled.
            if (Directory.Exists(toGoDirPath + "Backup"))
                Directory.Delete(toGoDirPath + "Backup", true);

            // A sub-folder for every content type is created up front, so each later SafeMove into
            // the backup has an existing target directory.
            Array contenttypes = Enum.GetValues(typeof(ContentType));
            foreach (ContentType ct in contenttypes)
                Directory.CreateDirectory(toGoDirPath + "Backup\\" + ct.GetSubDirectory());

            // Update Sheets & Caches
            Dictionary<string, PageRef> t3PageRefDict = DataStructure.Document.LoadDocRefs(toGoDirPath).ValidPageRefDictionary;
            // Both dictionaries use the same keys, so a key found in both refers to the same page.
            // The device side was read from the set folder on the drive; this side comes from the
            // open document.
            Dictionary<string, PageRef> prjPageRefDict = KMDCreate.Doc.docRefs.ValidPageRefDictionary;
            // toGoDirPath has no trailing separator, so "\\" is added here. The backup paths
            // instead append "Backup\\" directly to the set name.
            string t3SheetsPath = toGoDirPath + "\\" + ContentType.Pages.GetSubDirectory() + "\\";
            string t3CachesPath = toGoDirPath + "\\" + ContentType.Cache.GetSubDirectory() + "\\";
            string t3BackupSheetsPath = toGoDirPath + "Backup\\" + ContentType.Pages.GetSubDirectory() + "\\";
            string t3BackupCachesPath = toGoDirPath + "Backup\\" + ContentType.Cache.GetSubDirectory() + "\\";
            _singleProgressBar.StartSubTask("Verzenden bladen");
            // Each project page falls into one of three cases. A page missing on the device is
            // copied. A page that is present but differs in CRC or length has its old files moved
            // to backup and the new ones copied. A page that matches is left alone.
            foreach (string key in prjPageRefDict.Keys)
            {
                PageRef prjPageRef = prjPageRefDict[key];

                // If page doesn't exist on device
                if (!t3PageRefDict.ContainsKey(key))
                {
                    // Copy new sheet and cache to device
                    FileActions.SafeCopy(prjPageRef.SheetFileName, t3SheetsPath + prjPageRef.UniquePageName + ".xml");
                    // Sheets are named by UniquePageName with ".xml" and caches by PageGUID with
                    // ".png". Every copy and move must use the same pair of names.
                    FileActions.SafeCopy(prjPageRef.CacheFileName, t3CachesPath + prjPageRef.PageGUID + ".png");
                }
                else // if page exists on device
                {
                    PageRef t3PageRef = t3PageRefDict[key];
                    // A differing CRC or a differing length is enough to count the page as
                    // changed. When both values match, nothing is copied.
                    if (prjPageRef.FileCRC != t3PageRef.FileCRC || prjPageRef.FileLength != t3PageRef.FileLength)
                    // Move sheet and cache on device to backup
                    {
                        // Moving before copying keeps the device's previous version recoverable in
                        // the backup folder.
                        FileActions.SafeMove(t3SheetsPath + prjPageRef.UniquePageName + ".xml", t3BackupSheetsPath + prjPageRef.UniquePageName + ".xml");
                        FileActions.SafeMove(t3CachesPath + prjPageRef.PageGUID + ".png", t3BackupCachesPath + prjPageRef.PageGUID + ".png");
                        // Copy new page and cache to device
                        FileActions.SafeCopy(prjPageRef.SheetFileName, t3SheetsPath + prjPageRef.UniquePageName + ".xml");
                        FileActions.SafeCopy(prjPageRef.CacheFileName, t3CachesPath + prjPageRef.PageGUID + ".png");
                    }
                    // Stay else (no copy)
                }
            }
            // Delete pages on device that no longer exists
            foreach (string key in t3PageRefDict.Keys)
            {
                // A page that exists only on the device is not deleted outright. Like a replaced
                // page, its sheet and cache are moved into the backup.
                if (!prjPageRefDict.ContainsKey(key))
                {
                    PageRef t3PageRef = t3PageRefDict[key];
                    FileActions.SafeMove(t3SheetsPath + t3PageRef.UniquePageName + ".xml", t3BackupSheetsPath + t3PageRef.UniquePageName + ".xml");
                    FileActions.SafeMove(t3CachesPath + t3PageRef.PageGUID + ".png", t3BackupCachesPath + t3PageRef.PageGUID + ".png");
                }
            }

            // Update IR actions
            FileActions.SafeMove(toGoDirPath + "\\action.xml", toGoDirPath + "Backup\\action.xml");
            // Both the live and the Orig action files are backed up before the new one is written.
            FileActions.SafeMove(toGoDirPath + "\\actionOrig.xml", toGoDirPath + "Backup\\actionOrig.xml");
            // The new action file is built from the merged result. The Orig copy made a few lines
            // below is identical to action.xml when the sync ends.
            createActions = new IrActions(resultActionDict);
            createActions.SaveToDisk(toGoDirPath + "\\action.xml");
            FileActions.SafeCopy(toGoDirPath + "\\action.xml", toGoDirPath + "\\actionOrig.xml");
            // soundIRActionRefs must be rebuilt here, because Sound.xml is generated from it
            // further down.
            KMDCreate.Doc.soundIRActionRefs = createActions.ConvertToCreateActionRefs();

            _singleProgressBar.StartSubTask("Verzenden audio");
            // Move t3removes to backup
            foreach (string path in t3Removes)
            {
                // t3Removes holds names relative to the Sound folder. mergeAudioChanges adds to it
                // when the device's audio was replaced or dropped.
                FileActions.SafeMove(toGoDirPath + "\\Sound\\" + path, toGoDirPath + "Backup\\Sound\\" + path);
            }

            // Copy createToT3's to sound
            foreach (string path in createToT3Copies)
            {
                // FindAudioFile resolves a name to a local file. createToT3Copies holds the names
                // whose project version won the merge.
                FileActions.SafeCopy(SoundIRActionRefs.FindAudioFile(path), toGoDirPath + "\\Sound\\" + path);
            }

            // Copy t3ToCreate's to local project wave directory
            foreach (string path in t3ToCreateCopies)
            {
                // Audio that won on the device side is copied into the project's wave folder, so
                // the project has the same files.
                FileActions.SafeCopy(toGoDirPath + "\\Sound\\" + path, KMDCreate.ProjectWaveDirectory + "\\" + path);
            }

            // Update Sound.xml
            FileActions.SafeMove(toGoDirPath + "\\Sound.xml", toGoDirPath + "Backup\\Sound.xml");
            FileActions.SafeMove(toGoDirPath + "\\SoundOrig.xml", toGoDirPath + "Backup\\SoundOrig.xml");
            // These refs were set right after the action file was written, so Sound.xml lists the
            // audio used by the new actions.
            SoundFiles soundFiles = KMDCreate.Doc.soundIRActionRefs.ConvertToT3SoundFiles();
            soundFiles.SaveToDisk(toGoDirPath + "\\Sound.xml");
            FileActions.SafeCopy(toGoDirPath + "\\Sound.xml", toGoDirPath + "\\SoundOrig.xml");

            // Update the document xml
            if (File.Exists(toGoDirPath + "Backup.kdf")) File.Delete(toGoDirPath + "Backup.kdf");
            // The line above removes any older Backup.kdf so the current document file can take
            // that name. The project's document file then replaces the live one.
            FileActions.SafeMove(toGoDirPath + ".kdf", toGoDirPath + "Backup.kdf");
            FileActions.SafeCopy(KMDCreate.ProjectDirectory + ".kdf", toGoDirPath + ".kdf");
        }

        /// <summary>
        /// Builds a dataset for a device and ships it as a zip. It writes action.xml and Sound.xml
        /// into the project folder and syncs audio between a T3sync_&lt;serial&gt;\\SET\\Sound
        /// folder on the drive and the project. It then archives the project with its .kdf, moves
        /// the zip to the drive root, and deletes the two generated files from the project again.
        /// </summary>
        private void updateT3(string driveArg, string deviceFileArg)
        {
            _singleProgressBar.StartSubTask("Verzenden audio", Progressmode.Message);
            // Example: drive "E:\\" and serial 1234 give "E:\\T3sync_1234\\SET\\".
            string toDirPath = driveArg + "T3sync_" + KMDCreate.Doc.SerialNumber + "\\SET\\";
            if (!Directory.Exists(toDirPath + "Sound"))
                Directory.CreateDirectory(toDirPath + "Sound");

            // Update action.xml
            createActions = new IrActions(resultActionDict);
            // The device's revision is copied onto the new actions, and further down onto docRefs.
            // The written files therefore carry the revision they were merged against.
            createActions.T3Revision = t3Actions.T3Revision;
            createActions.SaveToDisk(KMDCreate.ProjectDirectory + "\\action.xml");

            // Update Sound.xml and (new) wav's
            KMDCreate.Doc.soundIRActionRefs = createActions.ConvertToCreateActionRefs();

            string tempPath;
            // Any existing copy on the drive is deleted first. A name that FindAudioFile cannot
            // resolve to a non-empty path is skipped rather than copied.
            foreach (string path in createToT3Copies)
            {
                if (File.Exists(toDirPath + "Sound\\" + path))
                    File.Delete(toDirPath + "Sound\\" + path);
                tempPath = SoundIRActionRefs.FindAudioFile(path);
                if (!string.IsNullOrEmpty(tempPath))
                    FileActions.SafeCopy(tempPath, toDirPath + "Sound\\" + path);
            }

            // Project copies of device-won audio are deleted as well, then replaced by the drive's
            // version.
            foreach (string path in t3ToCreateCopies)
            {
                if (File.Exists(KMDCreate.ProjectWaveDirectory + "\\" + path))
                    File.Delete(KMDCreate.ProjectWaveDirectory + "\\" + path);
                FileActions.SafeCopy(toDirPath + "Sound\\" + path, KMDCreate.ProjectWaveDirectory + "\\" + path);
            }

            // Sound.xml is written into the project folder so that it ends up inside the archive
            // built below.
            SoundFiles soundFiles = KMDCreate.Doc.soundIRActionRefs.ConvertToT3SoundFiles();
            soundFiles.SaveToDisk(KMDCreate.ProjectDirectory + "\\Sound.xml");

            // Update document.xml
            if (File.Exists(KMDCreate.ProjectDirectory + "\\actionOrig.xml"))
                File.Delete(KMDCreate.ProjectDirectory + "\\actionOrig.xml");
            // Both baseline action files are deleted before the archive is built, which keeps them
            // out of the zip.
            if (File.Exists(KMDCreate.ProjectDirectory + "\\actionT3Device.xml"))
                File.Delete(KMDCreate.ProjectDirectory + "\\actionT3Device.xml");
            // The .kdf saved here records the device's revision and serial number, and it is
            // packed into the archive below.
            KMDCreate.Doc.docRefs.T3Revision = t3Actions.T3Revision;
            KMDCreate.Doc.docRefs.serialNumber = KMDCreate.Doc.SerialNumber;
            KMDCreate.Doc.docRefs.SaveKdfInfo();

            //Copy dataset
            DriveInfo driveInfo = new DriveInfo(driveArg);
            // The drive's total size only picks the progress text and animation. From
            // 4,000,858,112 to below 4,100,000,000 bytes selects blue, and from 1,000,858,112 to
            // below 3,000,000,000 selects green. Anything else selects black. A stick reporting
            // 4,004,511,744 bytes gets blue, and an 8 GB stick gets black.
            if (driveInfo.TotalSize >= 4000858112 && driveInfo.TotalSize < 4100000000) // for kmd usb stick
                _singleProgressBar.SetSubArgs("Verzenden naar KMD T3 Device usb stick", Progressmode.CopyZipToUsbStickBlue);
            else if (driveInfo.TotalSize >= 1000858112 && driveInfo.TotalSize < 3000000000) // for kmd usb stick
                _singleProgressBar.SetSubArgs("Verzenden naar KMD T3 Device usb stick", Progressmode.CopyZipToUsbStickGreen);
            else  // for any other usb stick
                _singleProgressBar.SetSubArgs("Verzenden naar usb T3 Device stick", Progressmode.CopyZipToUsbStickBlack);

            SafeArchive archive;
            // The archive is only built when the project folder exists. Otherwise the user sees a
            // message and the method returns before anything is moved.
            if (Directory.Exists(KMDCreate.ProjectDirectory))
            {
                // The zip is assembled in the local app folder first; SafeMove below then
                // transfers it to the drive.
                archive = new SafeArchive(KMDCreate.LocalAppDirectory + "\\T3DataSet.zip");
                archive.Add(KMDCreate.ProjectDirectory);
                if (File.Exists(KMDCreate.ProjectDirectory + ".kdf"))
                    archive.Add(KMDCreate.ProjectDirectory + ".kdf");
            }
            else
            {
                _singleProgressBar.SetSubArgs("Het project kon niet gevonden worden", "Verzenden project afgebroken!", Progressmode.Exclamation);
                return;
            }

            archive.AbortMessage = "Verzenden set naar de T3 afgebroken!";
            // The empty path argument puts the archive, named "T3DataSet", directly on the drive
            // root.
            archive.SafeMove(driveArg, string.Empty, "T3DataSet");

            // Restore document.xml (for ip-main if you connect to a t3)
            File.Delete(KMDCreate.ProjectDirectory + "\\action.xml");
            // action.xml and Sound.xml were only needed inside the archive. They are deleted
            // whatever SafeMove returned.
            File.Delete(KMDCreate.ProjectDirectory + "\\Sound.xml");
        }

        /// <summary>
        /// Reads the set folder name and board serial from a device description XML. Both values
        /// are stored on the document only when both were read and parsed. Any failure returns
        /// false and leaves the stored values unchanged.
        /// </summary>
        private bool readConnectedDeviceInfo(string deviceFilePathArg)
        {
            string folderInnerText = string.Empty;
            string serialInnerText = string.Empty;
            uint serialNumber = 0;
            try
            {
                using (XmlReader reader = XmlReader.Create(deviceFilePathArg))
                {
                    // The reader only moves forward, so Folder must come before BoardSerial in the
                    // file. If an element is not found, the content read that follows throws and
                    // the catch returns false.
                    reader.ReadToFollowing("Folder");
                    folderInnerText = reader.ReadElementContentAsString();
                    reader.ReadToFollowing("BoardSerial");
                    serialInnerText = reader.ReadElementContentAsString();
                    reader.Close();
                }
                if (!string.IsNullOrEmpty(folderInnerText) && !string.IsNullOrEmpty(serialInnerText))
                {
                    // Surrounding backslashes are stripped, so "\\Home\\" becomes "Home". That
                    // form is what updateT3ToGo appends after "Sheets\\".
                    folderInnerText = folderInnerText.Trim(new char[] { '\\' });
                    // Convert.ToUInt32 throws on text that is not a whole number or lies outside 0
                    // to 4,294,967,295. Such a value ends in the catch.
                    serialNumber = Convert.ToUInt32(serialInnerText);
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            KMDCreate.Doc.SetNameConnectedDevice = folderInnerText;
            KMDCreate.Doc.SerialNumberConnectedDevice = serialNumber;
            return true;
        }

        /// <summary>
        /// Two lists are equal only if they have the same length and equal items at each index. So
        /// [A, B] and [B, A] count as different.
        /// </summary>
        private bool areEqualActionItemLists(List<ActionItem> a_list1, List<ActionItem> a_list2, Dictionary<string, WavFile> a_soundDict1, Dictionary<string, WavFile> a_soundDict2)
        {
            if (a_list1.Count != a_list2.Count) return false;
            for (int i = 0; i < a_list1.Count; ++i)
            {
                if (!areEqualActionItems(a_list1[i], a_list2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same index-by-index comparison; the infrared merge relies on it.
        /// </summary>
        private bool areEqualIrActionItemLists(List<ActionItem> a_list1, List<ActionItem> a_list2)
        {
            if (a_list1.Count != a_list2.Count) return false;
            for (int i = 0; i < a_list1.Count; ++i)
            {
                if (!areEqualActionItems(a_list1[i], a_list2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Two nulls count as equal, so an action absent on both sides compares as unchanged.
        /// Otherwise only Type and Parameters are compared, and ActionOrder plays no part.
        /// </summary>
        private bool areEqualActionItems(ActionItem a_item1, ActionItem a_item2)
        {
            if (a_item1 == null && a_item2 == null)
                return true;
            if (a_item1 == null) return false;
            if (a_item2 == null) return false;
            if (a_item1.Type != a_item2.Type) return false;
            if (a_item1.Parameters != a_item2.Parameters) return false;
            return true;
        }

        /// <summary>
        /// Three-way merge of createList (project), origList (baseline) and t3List (device) into
        /// mergedList. Each list is split into its plain, cell and row sound actions plus the
        /// remaining infrared actions. If one list holds two sound actions of the same kind, the
        /// later one wins. The three sound slots are merged first, then the infrared list. On the
        /// first unresolved conflict the merge stops and returns false, and mergedList holds only
        /// what was added so far. The copy and remove lists are only appended to here, never
        /// cleared.
        /// </summary>
        private bool mergeChanges(ActionConflictResolution a_audioResolution, ActionConflictResolution a_infraredResolution)
        {
            ActionItem createSound = null, origSound = null, t3Sound = null, createCellSound = null, origCellSound = null, t3CellSound = null, createRowSound = null, origRowSound = null, t3RowSound = null;
            List<ActionItem> createIrItems = new List<ActionItem>();
            List<ActionItem> origIrItems = new List<ActionItem>();
            List<ActionItem> t3IrItems = new List<ActionItem>();
            foreach (ActionItem action in createList)
            {
                switch (action.Type)
                {
                    case ActionType.AudioPlayWAVFile:
                        createSound = action;
                        break;
                    case ActionType.AudioPlayWAVFileCell:
                        createCellSound = action;
                        break;
                    case ActionType.AudioPlayWAVFileRow:
                        createRowSound = action;
                        break;
                    default:
                        createIrItems.Add(action);
                        break;
                }
            }
            foreach (ActionItem action in origList)
            {
                switch (action.Type)
                {
                    case ActionType.AudioPlayWAVFile:
                        origSound = action;
                        break;
                    case ActionType.AudioPlayWAVFileCell:
                        origCellSound = action;
                        break;
                    case ActionType.AudioPlayWAVFileRow:
                        origRowSound = action;
                        break;
                    default:
                        origIrItems.Add(action);
                        break;
                }
            }
            foreach (ActionItem action in t3List)
            {
                switch (action.Type)
                {
                    case ActionType.AudioPlayWAVFile:
                        t3Sound = action;
                        break;
                    case ActionType.AudioPlayWAVFileCell:
                        t3CellSound = action;
                        break;
                    case ActionType.AudioPlayWAVFileRow:
                        t3RowSound = action;
                        break;
                    default:
                        t3IrItems.Add(action);
                        break;
                }
            }
            // A fresh list is created on each call, so results from an earlier merge never mix
            // into this one.
            mergedList = new List<ActionItem>();

            if (!mergeAudioChanges(createSound, origSound, t3Sound, a_audioResolution)) return false;
            if (!mergeAudioChanges(createCellSound, origCellSound, t3CellSound, a_audioResolution)) return false;
            if (!mergeAudioChanges(createRowSound, origRowSound, t3RowSound, a_audioResolution)) return false;
            if (!mergeIrActionLists(createIrItems, origIrItems, t3IrItems, a_infraredResolution)) return false;
            return true;
        }

        /// <summary>
        /// Decides one sound slot from its project, baseline and device versions and records which
        /// audio files must be copied or removed. Example: baseline "a.wav", project "b.wav",
        /// device "a.wav". Project differs from device and from baseline, but device equals
        /// baseline. So b.wav goes on createToT3Copies, a.wav goes on t3Removes, and the project
        /// action is kept.
        /// </summary>
        private bool mergeAudioChanges(ActionItem a_createAudio, ActionItem a_origAudio, ActionItem a_t3Audio,
            ActionConflictResolution a_audioResolution)
        {
            // The two sides match, including both being absent. Nothing needs copying, and the
            // project action is kept if there is one.
            if (areEqualActionItems(a_createAudio, a_t3Audio))
            {
                if (a_createAudio != null)
                {
                    mergedList.Add(a_createAudio);
                }
                return true;
            }
            else if (areEqualActionItems(a_createAudio, a_origAudio))
            {
                // Only the device changed since the baseline. Its action is taken and its audio
                // copied into the project, and the project's old file is listed for removal.
                if (a_t3Audio != null)
                {
                    t3ToCreateCopies.Add(a_t3Audio.Parameters);
                    if (a_createAudio != null)
                    {
                        // The taken device action gets the project action's ActionOrder value.
                        a_t3Audio.ActionOrder = a_createAudio.ActionOrder;
                    }
                    mergedList.Add(a_t3Audio);
                }
                if (a_createAudio != null)
                    createRemoves.Add(a_createAudio.Parameters);
                return true;
            }
            else if (areEqualActionItems(a_t3Audio, a_origAudio))
            {
                // Only the project changed. Its audio goes to the device, and the device's old
                // file is listed for removal.
                if (a_createAudio != null)
                {
                    createToT3Copies.Add(a_createAudio.Parameters);
                    mergedList.Add(a_createAudio);
                }
                if (a_t3Audio != null)
                    t3Removes.Add(a_t3Audio.Parameters);
                return true;
            }
            else if (a_createAudio == null)
            {
                // Reached only when all three versions differ. A missing project action means the
                // device's version is taken.
                t3ToCreateCopies.Add(a_t3Audio.Parameters);
                mergedList.Add(a_t3Audio);
                return true;
            }
            else if (a_t3Audio == null)
            {
                // Likewise, a missing device action means the project's version is kept.
                createToT3Copies.Add(a_createAudio.Parameters);
                mergedList.Add(a_createAudio);
                return true;
            }
            else if (a_audioResolution == ActionConflictResolution.SelectCreateAudio)
            {
                // A real conflict: both sides hold different audio. The resolution picks a side,
                // and with neither SelectCreateAudio nor SelectT3Audio the merge fails.
                t3Removes.Add(a_t3Audio.Parameters);
                createToT3Copies.Add(a_createAudio.Parameters);
                mergedList.Add(a_createAudio);
                return true;
            }
            else if (a_audioResolution == ActionConflictResolution.SelectT3Audio)
            {
                createRemoves.Add(a_createAudio.Parameters);
                t3ToCreateCopies.Add(a_t3Audio.Parameters);
                mergedList.Add(a_t3Audio);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows the same decision order as the sound merge but takes the whole infrared list
        /// from one side and keeps no file lists. If one side still equals the baseline, the other
        /// side's list is taken. An empty list on one side yields the other side's list, and a real
        /// conflict is settled by the resolution or fails. Because lists are compared by index,
        /// reordering alone counts as a change.
        /// </summary>
        private bool mergeIrActionLists(List<ActionItem> a_createIrItems, List<ActionItem> a_origIrItems, List<ActionItem> a_t3IrItems,
            ActionConflictResolution a_infraredResolution)
        {
            if (areEqualIrActionItemLists(a_createIrItems, a_t3IrItems))
            {
                mergedList.AddRange(a_createIrItems);
                return true;
            }
            else if (areEqualIrActionItemLists(a_createIrItems, a_origIrItems))
            {
                mergedList.AddRange(a_t3IrItems);
                return true;
            }
            else if (areEqualIrActionItemLists(a_t3IrItems, a_origIrItems))
            {
                mergedList.AddRange(a_createIrItems);
                return true;
            }
            else if (a_createIrItems.Count == 0)
            {
                // Reached only when all three lists differ, so an empty project list means the
                // device's list is used.
                mergedList.AddRange(a_t3IrItems);
                return true;
            }
            else if (a_t3IrItems.Count == 0)
            {
                mergedList.AddRange(a_createIrItems);
                return true;
            }
            else if (a_infraredResolution == ActionConflictResolution.SelectT3Infrared)
            {
                mergedList.AddRange(a_t3IrItems);
                return true;
            }
            else if (a_infraredResolution == ActionConflictResolution.SelectCreateInfrared)
            {
                mergedList.AddRange(a_createIrItems);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each entry has the form "page_cell", so "12_3" adds cell 3 under page 12. A repeated
        /// entry is added again. An entry without an underscore or with non-numeric parts throws.
        /// </summary>
        private void markConflictingCellsAndPages(List<string> a_conflictList)
        {
            foreach (string s in a_conflictList)
            {
                int pageID = Convert.ToInt32(s.Split('_')[0]);
                int cellID = Convert.ToInt32(s.Split('_')[1]);
                if (!_conflictDictionary.ContainsKey(pageID))
                    _conflictDictionary[pageID] = new List<int>();
                _conflictDictionary[pageID].Add(cellID);
            }
        }

        /// <summary>
        /// Keys each WavFile by its Name. A later file with the same name replaces the earlier one.
        /// </summary>
        private Dictionary<string, WavFile> ConvertSoundFilesToDictionary(SoundFiles a_soundFile)
        {
            Dictionary<string, WavFile> dict = new Dictionary<string, WavFile>();
            foreach (WavFile wavFile in a_soundFile.WavFiles)
                dict[wavFile.Name] = wavFile;
            return dict;
        }

        #region export
        /// <summary>
        /// Zips one set's project folder and, when present, its .kdf file, then hands the zip to
        /// SafeMove under the set's name. The returned bool is SafeMove's result.
        /// </summary>
        private bool ExportDocument(string driveArg, string pathArg, string documentNameArg)
        {
            string documentPath = KMDCreate.CurrentPrjPath + documentNameArg;
            var archive = new SafeArchive();
            archive.Add(documentPath);
            if (File.Exists(documentPath + ".kdf"))
                archive.Add(documentPath + ".kdf");
            archive.AbortMessage = "Exporteren set afgebroken!";
            return archive.SafeMove(driveArg, pathArg, documentNameArg);
        }

        /// <summary>
        /// Works like ExportDocument, but takes the set from the library folder.
        /// </summary>
        private bool ExportLibrarySet(string driveArg, string pathArg, string documentNameArg)
        {
            string documentPath = KMDCreate.LibraryDirectory + documentNameArg;
            var archive = new SafeArchive();
            archive.Add(documentPath);
            if (File.Exists(documentPath + ".kdf"))
                archive.Add(documentPath + ".kdf");
            archive.AbortMessage = "Exporteren bibliotheek set afgebroken!";
            return archive.SafeMove(driveArg, pathArg, documentNameArg);
        }

        /// <summary>
        /// Packs the whole project folder into a single archive named "Sets".
        /// </summary>
        private bool ExportDocuments(string driveArg, string pathArg)
        {
            var archive = new SafeArchive();
            archive.Add(KMDCreate.CurrentPrjPath);
            archive.AbortMessage = "Maken backup afgebroken!";
            return archive.SafeMove(driveArg, pathArg, "Sets");
        }

        /// <summary>
        /// Packs the library, the themes file and the optional config as "Environment". The flag
        /// only picks the abort text, so a failed backup is reported as a backup.
        /// </summary>
        private bool ExportEnvironment(string driveArg, string pathArg, bool isBackupArg)
        {
            var archive = new SafeArchive();
            archive.Add(KMDCreate.LocalAppDirectory + "\\Library");
            archive.Add(KMDCreate.LocalAppDirectory + "\\Themes.xml");
            // KMDConfig.xml is written only once a folder setting is changed; Add throws on a missing file.
            if (File.Exists(KMDCreate.LocalAppDirectory + "\\KMDConfig.xml"))
                archive.Add(KMDCreate.LocalAppDirectory + "\\KMDConfig.xml");
            if (isBackupArg)
                archive.AbortMessage = "Maken backup afgebroken!";
            else
                archive.AbortMessage = "Exporteren omgeving afgebroken!";
            return archive.SafeMove(driveArg, pathArg, "Environment");
        }

        /// <summary>
        /// Adds the size of the Library folder to the length of Themes.xml. FileInfo.Length throws
        /// FileNotFoundException if Themes.xml is missing.
        /// </summary>
        private double GetEnvironmentSize(string sourceDirArg)
        {
            double size = FileActions.GetFullDirectorySize(sourceDirArg + "\\Library");
            size += new FileInfo(sourceDirArg + "\\Themes.xml").Length;
            return size;
        }

        /// <summary>
        /// Estimates room for a full backup. It starts from the stick's free space, adds the
        /// existing Environment.zip and Sets.zip as reclaimable, and subtracts the uncompressed
        /// local sizes. Less than 10,485,760 bytes (10 MiB) left means false. Example: 50 MB free
        /// plus 20 MB of old zips, minus 30 MB of environment and 35 MB of projects, leaves 5 MB,
        /// so the check fails.
        /// </summary>
        private bool CheckBackupRoom(string usbDriveArg)
        {
            bool roomEnough = true;
            string environmentLocal = KMDCreate.LocalAppDirectory;
            string backupDir = usbDriveArg + "KMDgII\\Backup";
            double freeSpaceUsb = FileActions.FreeSpaceOfDrive(usbDriveArg);
            if (Directory.Exists(backupDir))
            {
                if (File.Exists(backupDir + "\\Environment.zip"))
                    freeSpaceUsb += new FileInfo(backupDir + "\\Environment.zip").Length;
                if (File.Exists(backupDir + "\\Sets.zip"))
                    freeSpaceUsb += new FileInfo(backupDir + "\\Sets.zip").Length;
            }
            freeSpaceUsb -= GetEnvironmentSize(environmentLocal);
            freeSpaceUsb -= FileActions.GetFullDirectorySize(KMDCreate.DefaultPrjPath);
            if (freeSpaceUsb < 10485760) roomEnough = false;

            return roomEnough;
        }

        /// <summary>
        /// Makes the same estimate for the environment, counting an existing Environment folder on
        /// the stick as reclaimable.
        /// </summary>
        private bool CheckEnvironmentRoom(string usbDriveArg)
        {
            bool roomEnough = true;
            string environmentLocal = KMDCreate.LocalAppDirectory;
            string environmentUsb = usbDriveArg + "KMDgII\\Environment";
            double freeSpaceUsb = FileActions.FreeSpaceOfDrive(usbDriveArg);
            if (Directory.Exists(environmentUsb))
                freeSpaceUsb += GetEnvironmentSize(environmentUsb);
            freeSpaceUsb -= GetEnvironmentSize(environmentLocal);
            if (freeSpaceUsb < 10485760) roomEnough = false;

            return roomEnough;
        }

        /// <summary>
        /// Makes the same estimate for one set, counting its existing folder under KMDgII\\Projects
        /// on the stick as reclaimable.
        /// </summary>
        private bool CheckDocumentRoom(string usbDriveArg, string documentNameArg)
        {
            bool roomEnough = true;
            string documentPath = KMDCreate.DefaultPrjPath + documentNameArg;
            string documentUsbPath = usbDriveArg + "KMDgII\\Projects\\" + documentNameArg;
            double freeSpaceUsb = FileActions.FreeSpaceOfDrive(usbDriveArg);
            if (Directory.Exists(documentUsbPath))
                freeSpaceUsb += FileActions.GetFullDirectorySize(documentUsbPath);
            freeSpaceUsb -= FileActions.GetFullDirectorySize(documentPath);
            if (freeSpaceUsb < 10485760) roomEnough = false;

            return roomEnough;
        }
        #endregion

        #region handlers
        /// <summary>
        /// Exports the environment first, and the sets only if that succeeded. The success message
        /// appears only when both steps succeed.
        /// </summary>
        private void HandleBackup()
        {
            Cursor.Current = Cursors.WaitCursor;
            string usbDrive = DetectQUABEZOUsbDrive();
            string pathDestination = "KMDgII\\Backup";
            // DetectQUABEZOUsbDrive signals "no stick" with an empty string, and every handler checks
            // that before building paths.
            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Maken backup afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (ExportEnvironment(usbDrive, pathDestination, true))
                    if (ExportDocuments(usbDrive, pathDestination))
                        MessageBox.Show("Backup naar de USB-Stick succesvol uitgevoerd", "Backup geslaagd",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The open set is exported through SaveDocument in its export mode.
        /// </summary>
        private void HandleExportCurrentDocument()
        {
            SaveDocument(SaveMethode.ExportCurrentDocument);
        }

        /// <summary>
        /// Exports one project set into KMDgII\\Sets on the stick and reports success in a message
        /// box.
        /// </summary>
        private void HandleExportDocument(string documentNameArg)
        {
            Cursor.Current = Cursors.WaitCursor;
            string usbDrive = DetectQUABEZOUsbDrive();
            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Exporteren set afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (ExportDocument(usbDrive, "KMDgII\\Sets", documentNameArg))
                    MessageBox.Show("De set is successvol naar de USB-Stick gekopiëerd", "Exporteren set geslaagd",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Empties KMDgII\\Library on the stick, then exports the set for each .kdf file in the
        /// local library. A failed set does not stop the loop, but it suppresses the success
        /// message. With no local library the success message still appears.
        /// </summary>
        private void HandleExportLibrary()
        {
            string documentName;
            string[] files = null;
            bool success = true;

            Cursor.Current = Cursors.WaitCursor;
            string usbDrive = DetectQUABEZOUsbDrive();
            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Exporteren bibliotheek afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // If a library exists
                if (Directory.Exists(KMDCreate.LibraryDirectory))
                {
                    string dirPathUsb = usbDrive + "KMDgII\\Library";
                    if (Directory.Exists(dirPathUsb)) Directory.Delete(dirPathUsb, true);
                    Directory.CreateDirectory(dirPathUsb);

                    files = Directory.GetFiles(KMDCreate.LibraryDirectory, "*.kdf");
                    foreach (string fileName in files)
                    {
                        // Document name part
                        documentName = new FileInfo(fileName).Name;
                        // Strips the ".kdf" extension, so "Kitchen.kdf" becomes "Kitchen".
                        documentName = documentName.Substring(0, documentName.Length - 4);
                        // Export kit to the usb-stick.
                        if (!ExportLibrarySet(usbDrive, "KMDgII\\Library", documentName)) success = false;
                    }
                }
                if (success)
                    MessageBox.Show("De bibliotheek is successvol naar de USB-Stick gekopiëerd", "Exporteren bibliotheek geslaagd",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Exports a single library set into KMDgII\\Libraries on the stick.
        /// </summary>
        private void HandleExportLibrarySet(string documentNameArg)
        {
            Cursor.Current = Cursors.WaitCursor;
            string usbDrive = DetectQUABEZOUsbDrive();
            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Exporteren bibliotheek set afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (ExportLibrarySet(usbDrive, "KMDgII\\Libraries", documentNameArg))
                    MessageBox.Show("De set is successvol naar de USB-Stick gekopiëerd", "Exporteren bibliotheek set geslaagd",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Exports the environment directly under KMDgII rather than into the Backup folder.
        /// </summary>
        private void HandleExportEnvironment()
        {
            Cursor.Current = Cursors.WaitCursor;
            string usbDrive = DetectQUABEZOUsbDrive();
            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Exporteren persoonlijke omgeving afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (ExportEnvironment(usbDrive, "KMDgII", false))
                    MessageBox.Show("Uw omgeving is successvol naar de USB-Stick gekopiëerd", "Exporteren omgeving geslaagd",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// After the user confirms, restores the environment into the local app folder. Only if
        /// that succeeds is Sets.zip unpacked into the user's Documents folder.
        /// </summary>
        private void HandleImportBackup()
        {
            Cursor.Current = Cursors.WaitCursor;
            string usbDrive = DetectQUABEZOUsbDrive();
            string pathDestination = usbDrive + "KMDgII";
            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Backup terugzetten afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                DialogResult ask = MessageBox.Show("Backup terugzetten overschrijft huidige thema's, bibliotheek bladen en bladen sets. Doorgaan?",
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ask == DialogResult.No)
                    return;

                string zipPath = usbDrive + "KMDgII\\Backup\\Environment.zip";
                if (!SafeArchive.SafeUnpack(zipPath, KMDCreate.LocalAppDirectory, "Backup terugzetten afgebroken")) return;
                zipPath = usbDrive + "KMDgII\\Backup\\Sets.zip";
                if (SafeArchive.SafeUnpack(zipPath, Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Backup terugzetten afgebroken"))
                    MessageBox.Show("Backup terugzetten succesvol uitgevoerd", "Backup terugzetten geslaagd",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks before overwriting an existing set of the same name, then unpacks that set's zip
        /// from KMDgII\\Sets into the current project path.
        /// </summary>
        private void HandleImportDocument(string documentName)
        {
            string documentPath = KMDCreate.CurrentPrjPath + documentName;
            string zipUnpackPath = KMDCreate.LocalAppDirectory + "\\saveUnpack\\" + documentName;
            Cursor.Current = Cursors.WaitCursor;

            string usbDrive = DetectQUABEZOUsbDrive();

            if (usbDrive == string.Empty)
            {
                MessageBox.Show("Er werd geen KMD USB-Stick gevonden", "Importeren set afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                if (Directory.Exists(documentPath))
                {
                    DialogResult ask = MessageBox.Show("Set '" + documentName
                        + "' bestaat al. Overschrijven?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (ask == DialogResult.No)
                        return;
                }

                string zipPath = usbDrive + "KMDgII\\Sets\\" + documentName + ".zip";
                if (SafeArchive.SafeUnpack(zipPath, KMDCreate.CurrentPrjPath, "Importeren set afgebroken"))
                    MessageBox.Show("De set is successvol van de USB-Stick geladen", "Importeren set geslaagd",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
