/*
 * Sends a project to a connected device or USB drive in two ways. SendProjectToUSBStick packs the
 * project directory and its sibling .kdf file into a zip in the local app directory, then moves
 * that zip onto the drive. SynchronizeWithDevice picks a device kind from the info file name and
 * lets a checkAndRead method copy the device's current and baseline action files into the project
 * directory. It then does a three-way merge of PC, baseline and device actions per label, asks the
 * user how to settle conflicts, and writes the result back through an update method such as
 * updateT3Micro. The merge state lives in form fields that are set before each mergeChanges call
 * and read by the update step, so these calls must run in this order: the action lists and
 * dictionaries, mergedList, and the copy and remove lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using log4net;
using Rebex.IO.Compression;
using Rebex.Net;
using Microsoft.VisualBasic.FileIO;

using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds T3DataSet.zip and puts it in driveArg. Each failure sets an exclamation message
        /// on the progress bar and returns early. Nothing is moved unless the zip holds at least
        /// one project file and enough room remains on the drive. Exceptions, including a cancelled
        /// shell move, end in the catch block.
        /// </summary>
        private void SendProjectToUSBStick(String driveArg)
        {
            SafeArchive archive = null;
            // Default abort text. The switch below replaces it per device type, and it is also
            // handed to the archive as its abort message and shown on later failures.
            String consoleErrorLine = "Fout!";
            try
            {
                String zipFileName = "T3DataSet.zip";
                String setPath = driveArg;
                String zipPath = setPath + "\\" + zipFileName;
                String progressMessage = "";
                String successMessage = "";

                // Created on demand, so this method works whether or not an earlier send already
                // made the progress window.
                if (_singleProgressBar == null)
                {
                    _singleProgressBar = new SingleProgressBarCompact("", Progressmode.None);
                }
                // ShowMode builds a DriveInfo from driveArg, so an invalid drive name throws here
                // and is handled by the catch below.
                ShowMode(driveArg);

                // Only the texts differ per device type; the zip contents and target path are the
                // same for every type. Types not listed fall to the T3 texts.
                switch (KMDCreate.Doc.docRefs.DeviceType)
                {
                    case DeviceType.T3MicroPortrait:
                    case DeviceType.T3MicroLandscape:
                        consoleErrorLine = "Verzenden set naar de T3 micro afgebroken!";
                        progressMessage = "Het project is successvol verzonden. \nSelecteer knop 'Stop verbinding met PC' op de T3 micro.";
                        successMessage = "Verzenden naar T3 Mico geslaagd";
                        break;
                    case DeviceType.T3ToGo:
                    case DeviceType.T3ToGoPortrait:
                    case DeviceType.T3ToGoWide:
                    case DeviceType.T3ToGoFullHd:
                        consoleErrorLine = "Verzenden set naar de T3 ToGo afgebroken!";
                        progressMessage = "Het project is successvol naar de USB-Stick gekopiëerd";
                        successMessage = "Verzenden naar T3 ToGo geslaagd";
                        break;
                    case DeviceType.T3:
                    default:
                        consoleErrorLine = "Verzenden set naar de T3 afgebroken!";
                        progressMessage = "Het project is successvol naar de USB-Stick gekopiëerd";
                        successMessage = "Verzenden naar T3 geslaagd";
                        break;
                }
                // Runs before anything is zipped; if it reports failure, the send stops before an
                // archive is created.
                if (!StoreTempDocToDisk())
                {
                    //document stil niet goed op schijf opslaan, onderbreken
                    _singleProgressBar.SetSubArgs("Tijdelijke opslag niet gelukt. Verzenden afgebroken.", Progressmode.Exclamation);
                    return;
                }
                //kdf project bestand toevoegen aan zip
                if (Directory.Exists(KMDCreate.ProjectDirectory))
                {
                    // The zip is built in the local app directory and only moved to the drive
                    // later, so a failure while packing leaves the drive untouched.
                    archive = new SafeArchive(KMDCreate.LocalAppDirectory + "\\" + zipFileName);
                    archive.ProgressChanged += new EventHandler<ZipProgressChangedEventArgs>(myProjectArchive_ProgressChanged);
                    archive.AbortMessage = consoleErrorLine;
                    // A result with no files affected counts as a failed zip and aborts the send.
                    ArchiveOperationResult archiveOperationAdd = archive.Add(KMDCreate.ProjectDirectory);
                    if (archiveOperationAdd.FilesAffected > 0)
                    {
                        // The .kdf document file sits next to the project directory, with the same
                        // name plus ".kdf". It is optional: the archive is closed both when it is
                        // added and when it is absent, before the zip is measured and moved.
                        if (File.Exists(KMDCreate.ProjectDirectory + ".kdf"))
                        {
                            ArchiveOperationResult archiveOperationAdd2 = archive.Add(KMDCreate.ProjectDirectory + ".kdf");
                            if (archiveOperationAdd2.FilesAffected > 0)
                            {
                                archive.Close();
                            }
                            else
                            {
                                _singleProgressBar.SetSubArgs("Fout bij het toevoegen van het KDF bestand", "Verzenden project afgebroken!", Progressmode.Exclamation);
                                return;
                            }
                        }
                        else
                        {
                            archive.Close();
                        }
                    }
                    else
                    {
                        _singleProgressBar.SetSubArgs("Fout bij het maken van het zip bestand", "Verzenden project afgebroken!", Progressmode.Exclamation);
                        return;
                    }
                }
                else
                {
                    _singleProgressBar.SetSubArgs("Het project kon niet gevonden worden", "Verzenden project afgebroken!", Progressmode.Exclamation);
                    return;
                }
                if (KMDCreate.Doc.IsDevice)
                {
                }
                _singleProgressBar.SetSubArgs("Zip bestand kopiëren naar de usb stick", Progressmode.CopyZipMoveFile);
                // Free space is reduced by the zip size to get what will remain after the copy.
                // Example: 50 MB free and a 45 MB zip leave 5 MB, which is below the 10 MB margin,
                // so the send aborts.
                double freeSpaceDestDrive = FileActions.FreeSpaceOfDrive(driveArg);
                freeSpaceDestDrive -= new FileInfo(archive.ArchivePath).Length;
                //not enough space free -> playerT3SetERR
                if (freeSpaceDestDrive < 10485760)  /*10 MB*/
                {
                    _singleProgressBar.SetSubArgs("Er is niet genoeg ruimte op disk " + driveArg + " beschikbaar", consoleErrorLine, Progressmode.Exclamation);
                    return;
                }
                //destormap bestaat misschien nog niet -> aanmaken
                if (!Directory.Exists(setPath))
                    Directory.CreateDirectory(setPath);

                //als bestand bestaat eerst verwijderen
                if (File.Exists(zipPath))
                    File.Delete(zipPath);
                // The progress window is hidden while the shell move runs with all its dialogs, so
                // the Windows progress and prompts are not covered. It is shown again afterwards,
                // and also in the catch block, because cancelling those dialogs throws and skips
                // this ShowMe.
                this._singleProgressBar.HideMe();
                FileSystem.MoveFile(archive.ArchivePath, zipPath, UIOption.AllDialogs);
                this._singleProgressBar.ShowMe();
                _singleProgressBar.SetSubArgs(progressMessage, successMessage, Progressmode.Information);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                // Logs the exception and reuses consoleErrorLine, which holds the device-specific
                // abort text once the switch has run.
                Debug.WriteLine(ex.StackTrace);
                log.Error(ex.Message, ex);
                _singleProgressBar.ShowMe();
                _singleProgressBar.SetSubArgs("Fout opgetreden tijdens maken archief" + driveArg + " beschikbaar", consoleErrorLine, Progressmode.Exclamation);
            }
        }

        /// <summary>
        /// Rebex progress callback for the project archive; it only updates the progress window.
        /// FileProcessed steps give a per-file count, DataProcessed steps drive the byte-level bar,
        /// and every other step is ignored.
        /// </summary>
        private void myProjectArchive_ProgressChanged(object sender, ZipProgressChangedEventArgs e)
        {
            switch (e.OperationStep)
            {
                case ArchiveOperationStep.FileProcessed:
                    String archiveStep = null;
                    if (e.Operation == ArchiveOperation.Compress)
                    {
                        // FilesProcessed counts finished files, so adding 1 gives the 1-based
                        // number of the current file: with 10 files and 2 done, the label shows
                        // [3/10]. Source and target paths swap places between compress and
                        // extract.
                        archiveStep = String.Format("Compressing file '{0}' to '{1}' {2}B [{3}/{4}] ...",
                            e.ExternalItemPath, e.ArchiveItemPath, e.CurrentFileLength, e.FilesProcessed + 1, e.FilesTotal);
                    }
                    else
                    {
                        archiveStep = String.Format("Extracting file '{0}' to '{1}' {2}B [{3}/{4}]...",
                            e.ArchiveItemPath, e.ExternalItemPath, e.CurrentFileLength, e.FilesProcessed + 1, e.FilesTotal);
                    }


                    _singleProgressBar.labelzipUpdate(archiveStep);
                    // The same 1-based count drives the file bar, whose maximum is FilesTotal.
                    _singleProgressBar.progressBarFileUpdate(e.FilesProcessed + 1, e.FilesTotal);
                    break;
                case ArchiveOperationStep.DataProcessed:
                    // Shows the current file name with its own percentage and the percentage of
                    // the whole operation, for example "a.wav [40% / 75%]".
                    _singleProgressBar.labelzipUpdate(String.Format("{0} [{1}% / {2}%]",
                        Path.GetFileName(e.ExternalItemPath),
                        e.CurrentFileProgressPercentage,
                        e.ProgressPercentage));
                    // The zip bar tracks only the current file, on a 0 to 100 scale.
                    _singleProgressBar.progressBarZipUpdate(e.CurrentFileProgressPercentage, 100);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Prepares a micro device's set for a merge. It returns false, after showing a message,
        /// when the device info cannot be read or the device serial differs from the document's. It
        /// also returns false after sending the project as a new set when none exists yet, so the
        /// caller ends without merging. True means the device's action files and backup are now in
        /// the project directory.
        /// </summary>
        private Boolean checkAndReadT3MicroInfo(String driveArg, String deviceFileArg)
        {
            if (!readConnectedDeviceInfo(driveArg + deviceFileArg))
            {
                _singleProgressBar.Hide();
                MessageBox.Show("Bladen set informatie aangesloten apparaat niet correct",
                    "Verzenden naar apparaat afgebroken", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else
            {
                // Compares the serial values available after readConnectedDeviceInfo has run; on a
                // mismatch the caller stops.
                if (KMDCreate.Doc.SerialNumber != KMDCreate.Doc.SerialNumberConnectedDevice)
                {
                    _singleProgressBar.Hide();
                    MessageBox.Show("Licentie aangesloten apparaat niet correct",
                        "Verzenden naar apparaat afgebroken", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else
                {
                    // Each set lives under Sheets on the drive, in a folder named after the set
                    // name the connected device reports.
                    String setPath = driveArg + "Sheets\\" + KMDCreate.Doc.SetNameConnectedDevice;
                    if (!Directory.Exists(setPath))
                    {
                        //no set exist on pc, send project to t3
                        _singleProgressBar.StartSubTask("Verzenden bladenset");
                        // The action and sound lists are written into the project directory first,
                        // so the directory copy below carries them into the new set.
                        createActions = KMDCreate.Doc.soundIRActionRefs.ConvertToT3ActionRefs();
                        createSounds = KMDCreate.Doc.soundIRActionRefs.ConvertToT3SoundFiles();
                        createActions.SaveToDisk(KMDCreate.ProjectDirectory + "\\action.xml");
                        createSounds.SaveToDisk(KMDCreate.ProjectDirectory + "\\Sound.xml");
                        FileActions.CopyDirectory(KMDCreate.ProjectDirectory, setPath);
                        //set naam van project kan wijzigen na opslaan op disk
                        foreach (WavFile wavFile in createSounds.WavFiles)
                        {
                            // Wave files listed in the sound set are copied one by one from their
                            // own full paths into the set's Sound folder.
                            FileActions.SafeCopy(wavFile.FullName, setPath + "\\Sound\\" + wavFile.Name);
                        }
                        // The Orig copies record exactly what was sent and become the baseline
                        // that the next synchronization compares against.
                        FileActions.SafeCopy(setPath + "\\Sound.xml", setPath + "\\SoundOrig.xml");
                        FileActions.SafeCopy(setPath + "\\action.xml", setPath + "\\actionOrig.xml");
                        _singleProgressBar.Hide();
                        // Returns false even on success so that SynchronizeWithDevice skips the
                        // merge; a freshly sent set needs none.
                        return false;
                    }
                    else
                    {
                        // The device's baseline files keep their names, and its current files are
                        // renamed to actionT3Device.xml and SoundT3Device.xml. actionOrig.xml and
                        // actionT3Device.xml are the files SynchronizeWithDevice reads from the
                        // project directory.
                        FileActions.SafeCopy(setPath + "\\actionOrig.xml", KMDCreate.ProjectDirectory + "\\actionOrig.xml");
                        FileActions.SafeCopy(setPath + "\\SoundOrig.xml", KMDCreate.ProjectDirectory + "\\SoundOrig.xml");
                        FileActions.SafeCopy(setPath + "\\action.xml", KMDCreate.ProjectDirectory + "\\actionT3Device.xml");
                        FileActions.SafeCopy(setPath + "\\Sound.xml", KMDCreate.ProjectDirectory + "\\SoundT3Device.xml");
                        // The local Backup is deleted before the copy so it mirrors the device
                        // backup instead of mixing with an older one. If the device has no backup,
                        // the project ends up with no Backup folder.
                        if (Directory.Exists(KMDCreate.ProjectDirectory + "\\Backup"))
                            Directory.Delete(KMDCreate.ProjectDirectory + "\\Backup", true);
                        // The device backup is at the drive root, not inside the set folder.
                        setPath = driveArg + "Backup"; //directory has another name
                        if (Directory.Exists(setPath))
                            FileActions.CopyDirectory(setPath, KMDCreate.ProjectDirectory + "\\Backup");
                        return true;
                    }
                }
            }
        }
        /// <summary>
        /// Same checks, copies and return values as checkAndReadT3MicroInfo, applied to the ToGo
        /// info file on driveArg.
        /// </summary>
        private Boolean checkAndReadT3ToGoInfo(String driveArg, String deviceFileArg)
        {
            //device info kon niet gelezen worden
            if (!readConnectedDeviceInfo(driveArg + deviceFileArg))
            {
                _singleProgressBar.Hide();
                MessageBox.Show("Bladen set informatie aangesloten apparaat niet correct",
                    "Verzenden naar apparaat afgebroken", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else
            {
                //wrong licence is stored on device
                if (KMDCreate.Doc.SerialNumber != KMDCreate.Doc.SerialNumberConnectedDevice)
                {
                    _singleProgressBar.Hide();
                    MessageBox.Show("Licentie aangesloten apparaat niet correct",
                        "Verzenden naar apparaat afgebroken", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                else
                {
                    String setPath = driveArg + "Sheets\\" + KMDCreate.Doc.SetNameConnectedDevice;
                    if (!Directory.Exists(setPath))
                    {
                        //no set exist on pc, send project to t3
                        _singleProgressBar.StartSubTask("Verzenden bladenset");
                        createActions = KMDCreate.Doc.soundIRActionRefs.ConvertToT3ActionRefs();
                        createSounds = KMDCreate.Doc.soundIRActionRefs.ConvertToT3SoundFiles();
                        createActions.SaveToDisk(KMDCreate.ProjectDirectory + "\\action.xml");
                        createSounds.SaveToDisk(KMDCreate.ProjectDirectory + "\\Sound.xml");
                        FileActions.CopyDirectory(KMDCreate.ProjectDirectory, setPath);
                        //set naam van project kan wijzigen na opslaan op disk
                        foreach (WavFile wavFile in createSounds.WavFiles)
                        {
                            FileActions.SafeCopy(wavFile.FullName, setPath + "\\Sound\\" + wavFile.Name);
                        }
                        FileActions.SafeCopy(setPath + "\\Sound.xml", setPath + "\\SoundOrig.xml");
                        FileActions.SafeCopy(setPath + "\\action.xml", setPath + "\\actionOrig.xml");
                        _singleProgressBar.Hide();
                        return false;
                    }
                    else
                    {
                        FileActions.SafeCopy(setPath + "\\actionOrig.xml", KMDCreate.ProjectDirectory + "\\actionOrig.xml");
                        FileActions.SafeCopy(setPath + "\\SoundOrig.xml", KMDCreate.ProjectDirectory + "\\SoundOrig.xml");
                        FileActions.SafeCopy(setPath + "\\action.xml", KMDCreate.ProjectDirectory + "\\actionT3Device.xml");
                        FileActions.SafeCopy(setPath + "\\Sound.xml", KMDCreate.ProjectDirectory + "\\SoundT3Device.xml");
                        if (Directory.Exists(KMDCreate.ProjectDirectory + "\\Backup"))
                            Directory.Delete(KMDCreate.ProjectDirectory + "\\Backup", true);
                        setPath = driveArg + "Backup"; //directory has another name
                        if (Directory.Exists(setPath))
                            FileActions.CopyDirectory(setPath, KMDCreate.ProjectDirectory + "\\Backup");
                        return true;
                    }
                }
            }
        }
        /// <summary>
        /// Prepares a plain T3 drive, whose data sits under T3sync_ followed by the document
        /// serial. It always returns true; missing folders or files just leave empty inputs for the
        /// merge.
        /// </summary>
        private Boolean checkAndReadT3Info(String driveArg, String deviceFileArg)
        {
            String setPath = driveArg + "T3sync_" + KMDCreate.Doc.SerialNumber + "\\SET\\";
            // Stale copies from an earlier sync are deleted first; otherwise, with no set on the
            // drive, the merge would read old device and baseline actions.
            if (File.Exists(KMDCreate.ProjectDirectory + "\\actionT3Device.xml"))
                File.Delete(KMDCreate.ProjectDirectory + "\\actionT3Device.xml");
            if (File.Exists(KMDCreate.ProjectDirectory + "\\actionOrig.xml"))
                File.Delete(KMDCreate.ProjectDirectory + "\\actionOrig.xml");
            if (Directory.Exists(setPath))
            {
                //set exist on disc --> copy action and sound to project dir
                FileActions.SafeCopy(setPath + "action.xml", KMDCreate.ProjectDirectory + "\\actionT3Device.xml");
                // On this device the baseline is the Project\action.xml entry inside the
                // previously sent T3DataSet.zip, extracted as actionOrig.xml. Without that entry
                // the baseline stays empty.
                if (File.Exists(setPath + "T3DataSet.zip"))
                {
                    //check if readOriginal function on device exist in zip
                    ZipArchive archive = new ZipArchive(setPath + "T3DataSet.zip", ArchiveOpenMode.Open,
                                                        ArchiveAccessMode.Read);
                    if (archive.FileExists("Project\\action.xml"))
                        archive.ExtractFile("Project\\action.xml", KMDCreate.ProjectDirectory + "\\actionOrig.xml");
                }
            }
            // Same backup replacement as for the other devices, except that the source is the
            // Backup folder under the T3sync_ folder.
            if (Directory.Exists(KMDCreate.ProjectDirectory + "\\Backup"))
                Directory.Delete(KMDCreate.ProjectDirectory + "\\Backup", true);
            setPath = driveArg + "T3sync_" + KMDCreate.Doc.SerialNumber + "\\Backup";
            if (Directory.Exists(setPath))
                FileActions.CopyDirectory(setPath, KMDCreate.ProjectDirectory + "\\Backup");
            return true;
        }

        /// <summary>
        /// Picks the progress text and colour mode from the drive's total size in bytes. The bands
        /// are tested in order, each including its lower bound and excluding its upper bound:
        /// [4000858112, 4100000000), then [7847825408, 7850000000), then [1000858112, 3000000000).
        /// A 2,000,000,000-byte drive misses the first two bands and gets the green mode; any size
        /// outside all three gets the black mode.
        /// </summary>
        private void ShowMode(String driveArg)
        {
            DriveInfo dinfo = new DriveInfo(driveArg);

            if (dinfo.TotalSize >= 4000858112L && dinfo.TotalSize < 4100000000L)
                _singleProgressBar.SetSubArgs("Verzenden naar QUABEZO 4 gb usb stick", Progressmode.CopyZipToUsbStickBlue);
            else
                if (dinfo.TotalSize >= 7847825408L && dinfo.TotalSize < 7850000000L)
                    _singleProgressBar.SetSubArgs("Verzenden naar QUABEZO 8 gb usb stick", Progressmode.CopyZipToUsbStickBlue);
                else
                    if (dinfo.TotalSize >= 1000858112L && dinfo.TotalSize < 3000000000L)
                        _singleProgressBar.SetSubArgs("Verzenden naar QUABEZO 2gb usb stick", Progressmode.CopyZipToUsbStickGreen);
                    else
                        _singleProgressBar.SetSubArgs("Verzenden naar usb stick", Progressmode.CopyZipToUsbStickBlack);
        }
        /// <summary>
        /// SaveToDisk reports the outcome. It is 0 from the start and stays 0 on every early return
        /// or exception; it becomes 1 only after the update and the SDF copy finish. deviceFileArg
        /// chooses the device kind: "T3Micro.info", "T3ToGo.info", or anything else for a plain T3.
        /// </summary>
        private void SynchronizeWithDevice(String driveArg, String deviceFileArg, out Int32 SaveToDisk)
        {
            SaveToDisk = 0;
            if (_singleProgressBar == null)
                _singleProgressBar = new SingleProgressBarCompact("", Progressmode.None);
            try
            {
                switch (deviceFileArg)
                {
                    case "T3Micro.info":
                        _singleProgressBar.SetSubArgs("Voortgang verzenden naar T3 micro", Progressmode.SendToT3Micro);
                        break;
                    case "T3ToGo.info":
                        _singleProgressBar.SetSubArgs("Voortgang verzenden naar T3 ToGo", Progressmode.SendToT3ToGo);
                        break;
                    default:
                        ShowMode(driveArg);
                        break;
                }
                // Cleared on every run; it is set to true only when conflicts remain that the
                // dialog choice could not settle.
                _resolvingActionConflicts = false;
                // A false result from a checkAndRead method ends the task here. For micro and ToGo
                // devices, that includes the case where a new set was just sent.
                switch (deviceFileArg)
                {
                    case "T3Micro.info":
                        if (checkAndReadT3MicroInfo(driveArg, deviceFileArg))
                        {
                            break;
                        }
                        else
                        {
                            _singleProgressBar.EndTask();
                            return;
                        }
                    case "T3ToGo.info":
                        if (checkAndReadT3ToGoInfo(driveArg, deviceFileArg))
                        {
                            break;
                        }
                        else
                        {
                            _singleProgressBar.EndTask();
                            return;
                        }
                    default:
                        if (checkAndReadT3Info(driveArg, deviceFileArg))
                        {
                            break;
                        }
                        else
                        {
                            _singleProgressBar.EndTask();
                            return;
                        }
                }
                _singleProgressBar.StartSubTask("Analyse veranderingen", Progressmode.Message);
                // createActions comes from the document. The other two start empty, so a missing
                // XML file leaves an empty action set instead of a null.
                createActions = KMDCreate.Doc.soundIRActionRefs.ConvertToT3ActionRefs();
                origActions = new IrActions();
                t3Actions = new IrActions();
                //read actions to modify on t3 device 
                if (File.Exists(KMDCreate.ProjectDirectory + "\\actionT3Device.xml"))
                    XML.Deserialize<IrActions>(KMDCreate.ProjectDirectory + "\\actionT3Device.xml", ref t3Actions);
                //read orignal actions
                if (File.Exists(KMDCreate.ProjectDirectory + "\\actionOrig.xml"))
                    XML.Deserialize<IrActions>(KMDCreate.ProjectDirectory + "\\actionOrig.xml", ref origActions);
                //convert to dictionary
                createActionDict = createActions.ConvertToActionDict();
                origActionDict = origActions.ConvertToActionDict();
                t3ActionDict = t3Actions.ConvertToActionDict();
                createRemoves = new List<String>();
                createToT3Copies = new List<String>();
                t3Removes = new List<String>();
                t3ToCreateCopies = new List<String>();
                conflicts = new List<String>();
                _conflictDictionary = new Dictionary<int, List<int>>();
                resultActionDict = new Dictionary<String, List<ActionItem>>();
                //merge actions
                foreach (String actionLabel in createActionDict.Keys)
                {
                    createList = createActionDict[actionLabel];
                    if (origActionDict.ContainsKey(actionLabel))
                        origList = origActionDict[actionLabel];
                    else
                        origList = new List<ActionItem>();
                    if (t3ActionDict.ContainsKey(actionLabel))
                        t3List = t3ActionDict[actionLabel];
                    else
                        t3List = new List<ActionItem>();
                    if (mergeChanges(ActionConflictResolution.None, ActionConflictResolution.None))
                    {
                        if (mergedList.Count > 0)
                            resultActionDict[actionLabel] = mergedList;
                    }
                    else conflicts.Add(actionLabel);
                }
                // The second pass covers labels found only on the device, using an empty PC list.
                // A label present only in the baseline is visited by neither loop, so it has no
                // entry in the result.
                foreach (String actionLabel in t3ActionDict.Keys)
                {
                    if (!createActionDict.ContainsKey(actionLabel))
                    {
                        createList = new List<ActionItem>();
                        t3List = t3ActionDict[actionLabel];
                        if (origActionDict.ContainsKey(actionLabel))
                            origList = origActionDict[actionLabel];
                        else
                            origList = new List<ActionItem>();
                        mergedList = new List<ActionItem>();
                        if (mergeChanges(ActionConflictResolution.None, ActionConflictResolution.None))
                        {
                            if (mergedList.Count > 0)
                                resultActionDict[actionLabel] = mergedList;
                        }
                        else conflicts.Add(actionLabel);
                    }
                }
                //handle concflicts
                if (conflicts.Count > 0)
                {
                    List<String> unresolvableConflicts = new List<String>();
                    _singleProgressBar.HideMe();
                    DrawTools.HandleAudioConflictForm conflictFlags = new DrawTools.HandleAudioConflictForm(conflicts.Count);
                    conflictFlags.ShowDialog();
                    if (conflictFlags.dialogResult == DialogResult.OK)
                    {
                        _audioResolution = conflictFlags.audioResolution;
                        _infraredResolution = conflictFlags.infraredResolution;
                    }
                    else
                    {
                        _singleProgressBar.EndTask();
                        return;
                    }
                    _singleProgressBar.ShowMe();
                    // Each conflicting label is merged again from fresh lists, this time with the
                    // chosen resolutions instead of None.
                    foreach (String conflictLabel in conflicts)
                    {
                        if (createActionDict.ContainsKey(conflictLabel))
                            createList = createActionDict[conflictLabel];
                        else createList = new List<ActionItem>();
                        if (origActionDict.ContainsKey(conflictLabel))
                            origList = origActionDict[conflictLabel];
                        else origList = new List<ActionItem>();
                        if (t3ActionDict.ContainsKey(conflictLabel))
                            t3List = t3ActionDict[conflictLabel];
                        else t3List = new List<ActionItem>();
                        mergedList = new List<ActionItem>();
                        if (mergeChanges(_audioResolution, _infraredResolution))
                        {
                            if (mergedList.Count > 0)
                                resultActionDict[conflictLabel] = mergedList;
                        }
                        else unresolvableConflicts.Add(conflictLabel);
                    }
                    // Any label that still fails stops the sync before anything is written to the
                    // device. The flag is set and those labels are passed to
                    // markConflictingCellsAndPages.
                    if (unresolvableConflicts.Count > 0)
                    {
                        //conflicts that cannot resolve from gui quit sync
                        _resolvingActionConflicts = true;
                        markConflictingCellsAndPages(unresolvableConflicts);
                        _singleProgressBar.EndTask();
                        return;
                    }
                }
                //merging is succceeded
                conflicts.Clear();
                _singleProgressBar.StartSubTask("Veranderingen verwerken", Progressmode.Message);
                // Writes the merged state to the device. updateT3Micro reads resultActionDict and
                // the copy and remove lists created above.
                switch (deviceFileArg)
                {
                    case "T3Micro.info":
                        updateT3Micro(driveArg, deviceFileArg);
                        break;
                    case "T3ToGo.info":
                        updateT3ToGo(driveArg, deviceFileArg);
                        break;
                    default:
                        updateT3(driveArg, deviceFileArg);
                        break;
                }
                //save and copy documentfile to usb stick
                if (File.Exists(driveArg + "IrCreate.SDF"))
                    File.Delete(driveArg + "IrCreate.SDF");
                FileActions.SafeCopy(KMDCreate.LocalAppDirectory + "\\IrCreate.SDF", driveArg + "IrCreate.SDF");
                SaveToDisk = 1;   
            }
            catch (Exception)
            {
                _singleProgressBar.SetSubArgs("Fout tijdens verzenden", "Verzenden naar apparaat niet geslaagd", Progressmode.Exclamation);
                SaveToDisk = 0;
                return;
            }
            // The success text depends on device type. Only the base T3ToGo type gets the SD-card
            // text; the other ToGo variants fall to the default text.
            switch (KMDCreate.Doc.docRefs.DeviceType)
            {
                case DeviceType.T3MicroPortrait:
                case DeviceType.T3MicroLandscape:
                    _singleProgressBar.SetSubArgs("Het project is successvol verzonden. \nSelecteer knop 'Stop verbinding met PC' op de T3 micro.",
                        "Verzenden naar T3 micro geslaagd", Progressmode.Information);
                    return;
                case DeviceType.T3ToGo:
                    _singleProgressBar.SetSubArgs("Het project is successvol naar de SD-Card gekopiëerd",
                       "Verzenden naar T3 geslaagd", Progressmode.Information);
                    return;
                case DeviceType.T3:
                default:
                    _singleProgressBar.SetSubArgs("Het project is successvol naar de USB-Stick gekopiëerd", "Verzenden naar T3 geslaagd", Progressmode.Information);
                    return;
            }
        }

        /// <summary>
        /// Applies the merged result to a micro device's set folder. Replaced or removed items are
        /// moved into a sibling folder named like the set plus "Backup", so Sheets\Demo gets
        /// Sheets\DemoBackup. The device thus keeps the state from just before this update.
        /// </summary>
        private void updateT3Micro(String driveArg, String deviceFileArg)
        {
            String setPath = driveArg + "Sheets\\" + KMDCreate.Doc.SetNameConnectedDevice;

            // The backup folder is rebuilt empty each time, with one subfolder per ContentType
            // value, so the moves below have existing targets and only the latest previous state
            // is kept.
            if (Directory.Exists(setPath + "Backup"))
                System.IO.Directory.Delete(setPath + "Backup", true);
            Array contentTypes = System.Enum.GetValues(typeof(ContentType));
            foreach (ContentType c in contentTypes)
                System.IO.Directory.CreateDirectory(setPath + "Backup\\" + c.GetSubDirectory());

            //bladen toevoegen / verwijderen / vervangen
            Dictionary<String, PageRef> deviceSheetRefDict = Document.LoadDocRefs(setPath).ValidPageRefDictionary; //device docrefs
            Dictionary<String, PageRef> createSheetRefDict = KMDCreate.Doc.docRefs.ValidPageRefDictionary; //document docrefs
            PageRef createSheetRef;
            PageRef deviceSheetRef;
            String sheetPath = setPath + "\\" + ContentType.Pages.GetSubDirectory() + "\\";
            String cachePath = setPath + "\\" + ContentType.Cache.GetSubDirectory() + "\\";
            String sheetBackupPath = setPath + "Backup\\" + ContentType.Pages.GetSubDirectory() + "\\";
            String cacheBackupPath = setPath + "Backup\\" + ContentType.Cache.GetSubDirectory() + "\\";

            _singleProgressBar.StartSubTask("Verzenden bladen");
            //add and replace device sheets           
            foreach (String key in createSheetRefDict.Keys)
            {
                createSheetRef = createSheetRefDict[key];
                if (!deviceSheetRefDict.ContainsKey(key))
                {
                    //new sheet
                    FileActions.SafeCopy(createSheetRef.SheetFileName, sheetPath + createSheetRef.UniquePageName + ".xml");
                    FileActions.SafeCopy(createSheetRef.CacheFileName, cachePath + createSheetRef.PageGUID + ".png");
                }
                else
                {
                    //modified or unmodified
                    deviceSheetRef = deviceSheetRefDict[key];
                    // A sheet counts as changed when either its CRC or its file length differs. In
                    // that case the device's xml and png are moved to backup before the PC
                    // versions are copied in; matching sheets are left untouched.
                    if (createSheetRef.FileCRC != deviceSheetRef.FileCRC ||
                        createSheetRef.FileLength != deviceSheetRef.FileLength)
                    {
                        //sheet on device an pc has different size -> deviceSheet change
                        FileActions.SafeMove(sheetPath + createSheetRef.UniquePageName + ".xml", sheetBackupPath + createSheetRef.UniquePageName + ".xml");
                        FileActions.SafeMove(cachePath + createSheetRef.PageGUID + ".png", cacheBackupPath + createSheetRef.PageGUID + ".png");
                        FileActions.SafeCopy(createSheetRef.SheetFileName, sheetPath + createSheetRef.UniquePageName + ".xml");
                        FileActions.SafeCopy(createSheetRef.CacheFileName, cachePath + createSheetRef.PageGUID + ".png");
                    }
                }
            }
            //destSheets remove
            foreach (String key in deviceSheetRefDict.Keys)
            {
                if (!createSheetRefDict.ContainsKey(key))
                {
                    deviceSheetRef = deviceSheetRefDict[key];
                    FileActions.SafeMove(sheetPath + deviceSheetRef.UniquePageName + ".xml", sheetBackupPath + deviceSheetRef.UniquePageName + ".xml");
                    FileActions.SafeMove(cachePath + deviceSheetRef.PageGUID + ".png", cacheBackupPath + deviceSheetRef.PageGUID + ".png");
                }
            }

            //backup on device oude actionOrig en action bestanden en bewaar de nieuwe bestanden
            FileActions.SafeMove(setPath + "\\action.xml", setPath + "Backup\\action.xml");
            FileActions.SafeMove(setPath + "\\actionOrig.xml", setPath + "Backup\\actionOrig.xml");
            // The new action.xml is built from the merged result and copied to actionOrig.xml, so
            // the next sync uses what was sent as its baseline. The document's own action
            // references are replaced by the merged set as well, and the Sound.xml built below
            // reads them.
            createActions = new IrActions(resultActionDict);
            createActions.SaveToDisk(setPath + "\\action.xml");
            FileActions.SafeCopy(setPath + "\\action.xml", setPath + "\\actionOrig.xml");
            KMDCreate.Doc.soundIRActionRefs = createActions.ConvertToCreateActionRefs();

            _singleProgressBar.StartSubTask("Verzenden audio");
            //audio bestanden beheren 
            foreach (String removeFile in t3Removes)
            {

                FileActions.SafeMove(setPath + "\\Sound\\" + removeFile, setPath + "Backup\\Sound\\" + removeFile);
            }

            foreach (String copyFile in createToT3Copies)
            {
                // PC-side audio files are located by name through SoundIRActionRefs.FindAudioFile.
                FileActions.SafeCopy(SoundIRActionRefs.FindAudioFile(copyFile), setPath + "\\Sound\\" + copyFile);

            }

            foreach (String copyFile in t3ToCreateCopies)
            {
                FileActions.SafeCopy(setPath + "\\Sound\\" + copyFile, KMDCreate.ProjectWaveDirectory + "\\" + copyFile);
            }
            FileActions.SafeMove(setPath + "\\Sound.xml", setPath + "Backup\\Sound.xml");
            FileActions.SafeMove(setPath + "\\SoundOrig.xml", setPath + "Backup\\SoundOrig.xml");
            // Sound.xml is rebuilt from the merged references and copied to SoundOrig.xml, which
            // becomes the new sound baseline.
            SoundFiles resultSoundFiles = KMDCreate.Doc.soundIRActionRefs.ConvertToT3SoundFiles();
            resultSoundFiles.SaveToDisk(setPath + "\\Sound.xml");
            FileActions.SafeCopy(setPath + "\\Sound.xml", setPath + "\\SoundOrig.xml");

            _singleProgressBar.StartSubTask("Opslaan set");
            // The document is saved before its .kdf file is copied to the device below.
            HandleSaveDocument(false,null);

            //backup on device old documentfile save new document file, save zip last
            if (System.IO.File.Exists(setPath + "Backup.kdf"))
                System.IO.File.Delete(setPath + "Backup.kdf");
            FileActions.SafeMove(setPath + ".kdf", setPath + "Backup.kdf");
            FileActions.SafeCopy(KMDCreate.ProjectDirectory + ".kdf", setPath + ".kdf");
        }
    }
}
