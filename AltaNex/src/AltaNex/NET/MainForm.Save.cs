/*
 * Saving and loading of document sets for the main form. SaveDocument is the entry point: it
 * checks whether a save is already running, handles each SaveMethode's prompts and target folder,
 * writes a working copy through StoreTempDocToDisk and may ask for a new name. It then sets
 * saveMethode, savePage and SaveStarted and starts backgroundWorkerSave. HandleSaveDocument and
 * saveDocumentToDisk do the writing. They move any existing set folder and .kdf aside as a backup,
 * copy the working project or a single page into place, and move the backup back if an exception
 * occurs. HandleLoadDocument opens a set from its .kdf file, and FindUsbStick locates a marked USB
 * drive through WMI.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Drawing;
using System.Windows;
using log4net;
using System.Diagnostics;
using System.IO;
using Rebex.Net;
using Rebex.IO.Compression;
using System.Xml.Serialization;
using AltaNex.NET.DataStructure;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Forms.Integration;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Management;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using Button = System.Windows.Controls.Button;
using Cursors = System.Windows.Forms.Cursors;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using FontFamily = System.Windows.Media.FontFamily;
using Image = System.Windows.Controls.Image;
using ListBox = System.Windows.Controls.ListBox;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.Forms.MessageBox;
using Pen = System.Drawing.Pen;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using TabItem = System.Windows.Controls.TabItem;
using DialogResult = System.Windows.Forms.DialogResult;
using CheckBox = System.Windows.Controls.CheckBox;
using Label = System.Windows.Controls.Label;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Page = AltaNex.NET.DataStructure.Page;
using Orientation = System.Windows.Controls.Orientation;
using UserControl = System.Windows.Controls.UserControl;
using ContextMenu = System.Windows.Forms.ContextMenu;
using Timer = System.Timers.Timer;
using AltaNex.NET;

namespace AltaNex.NET
{
    public partial class MainForm : Form
    {
        #region Save Document
        #region Save document
        /// <summary>
        /// Returns SaveNoDoc when nothing is saved, -2 when the user cancels or a limit stops the
        /// save, and -1 when the temporary store fails. When the background worker is started it
        /// also returns -1, because returnValue is never changed, so this return does not report
        /// how the save itself ends.
        /// </summary>
        public int SaveDocument(SaveMethode methodeArg)
        {
            // Ends whatever operation is pending on the last clicked element first, so its state
            // is part of what gets stored.
            if (KMDCreate.LastClickedPF != null)
                KMDCreate.LastClickedPF.CloseOperations();

            int returnValue = -1;
            if (KMDCreate.Doc == null) return SaveNoDoc;

            // The progress bar is created once and reused across saves, and the empty call clears
            // any message left by a previous save.
            if (_singleProgressBar == null)
                _singleProgressBar = new SingleProgressBarCompact();
            _singleProgressBar.SetSubArgs("", Progressmode.None);

            saveMethode = methodeArg;
            log.Info("SaveDocument Arg: " + methodeArg + "Started: " + SaveStarted.ToString());
            // SaveStarted is set just before the worker starts at the end of this method. While it
            // is set, the busy message is shown, and only a close-time save of a changed document
            // goes on; every other method returns SaveNoDoc.
            if (SaveStarted)
            {
                _singleProgressBar.ShowMe();
                _singleProgressBar.SetSubArgs("Er is nog een opslaan process bezig. een moment gedult", Progressmode.Exclamation);
                switch (methodeArg)
                {
                    case SaveMethode.SaveLibraryPage:
                    case SaveMethode.SaveLibrary:
                    case SaveMethode.SaveDocument:
                        return SaveNoDoc;
                    case SaveMethode.SaveDocumentOnClose:
                        if (!KMDCreate.Doc._hasChanged)
                        {
                            return SaveNoDoc;
                        }
                        break;
                    default:
                        return SaveNoDoc;
                }
            }

            // These are captured before the switch below can point CurrentPrjPath elsewhere and
            // before the name dialog can rename the document.
            saveOldPath = KMDCreate.CurrentPrjPath;
            saveOldPrjDir = KMDCreate.PathOfSet;
            saveOldPrjName = KMDCreate.Doc.Name;
            bool saveAs = false;
            bool saveAtClient = false;
            Page pageToSaveAs = null;
            DialogResult answer;
            // Each method prepares its own case here. Device sets cannot be saved under another
            // name, a plain device save is redirected to DeviceDirectory, and library saves always
            // go through the name dialog.
            switch (methodeArg)
            {
                case SaveMethode.UserSaveButton:
                    break;
                case SaveMethode.SaveDocumentAs:
                    saveAs = true;
                    if (KMDCreate.Doc.IsDevice)
                    {
                        _singleProgressBar.ShowMe();
                        _singleProgressBar.SetSubArgs("Apparaatset mag niet opgeslagen worden onder een andere naam", Progressmode.Exclamation);
                        return SaveNoDoc;
                    }
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    break;
                case SaveMethode.SaveDocument:
                    if (KMDCreate.Doc.IsDevice)
                        KMDCreate.CurrentPrjPath = KMDCreate.DeviceDirectory;

                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    break;
                case SaveMethode.SaveDocumentOnClose:
                    if (KMDCreate.Doc._hasChanged)
                    {
                        // Yes/No/Cancel prompt: Cancel stops closing (-2), No closes without
                        // saving (SaveNoDoc), and Yes goes on to save.
                        answer = System.Windows.Forms.MessageBox.Show("Document '" + KMDCreate.Doc.Name + "' is gewijzigd. Opslaan?", "", MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question);
                        if (answer == DialogResult.Cancel)
                            return -2;
                        if (answer == DialogResult.No)
                            return SaveNoDoc;
                        if (answer == DialogResult.Yes)
                        {
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                        }
                    }
                    else
                        return SaveNoDoc;
                    break;
                case SaveMethode.SaveLibraryPage:
                    KMDCreate.CurrentPrjPath = KMDCreate.LibraryDirectory;
                    saveAs = true;
                    pageToSaveAs = KMDCreate.GetActivePage();
                    break;
                case SaveMethode.SaveLibrary:
                    // The check uses >=, so the limit itself is already refused; with a limit of
                    // 40, a library of 40 pages is stopped and one of 39 is saved.
                    if (KMDCreate.Doc.Pages.Count >= KMDCreate.MaxOpenPagesWarning)
                    {
                        System.Windows.Forms.MessageBox.Show("Bibliotheek mag niet groter zijn dan " + KMDCreate.MaxOpenPagesWarning.ToString() + " pagina's", "Opslaan afgebroken",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -2;
                    }
                    KMDCreate.CurrentPrjPath = KMDCreate.LibraryDirectory;
                    saveAs = true;
                    break;
                case SaveMethode.ExportCurrentDocument:
                    answer = MessageBox.Show("Document wordt opgeslagen en daarna geexporteerd! Doorgaan?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (answer != DialogResult.Yes)
                        return -2;

                    break;
                case SaveMethode.SendToT3:
                case SaveMethode.SendToToGo:
                    // SendToT3 fills the saveMyDeviceFile and saveMydriveToUse fields through its
                    // out parameters; a false result aborts with -2.
                    if (!SendToT3(out saveMyDeviceFile, out saveMydriveToUse))
                        return -2;
                    break;
                default:
                    break;
            }

            // The working copy under the local application directory has to be written first,
            // because saveDocumentToDisk copies the set from there. A false result also comes back
            // when another temporary store is still running.
            if (StoreTempDocToDisk() == false)
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                _singleProgressBar.ShowMe();
                _singleProgressBar.SetSubArgs("Tijdelijke opslag niet gelukt. Opslaan is afgebroken.", "Fout bij opslaan", Progressmode.Exclamation);
                return -1;
            }
            // PathOfSet is empty for a set that was never saved, and that case forces the name
            // dialog below.
            string targetPath = KMDCreate.PathOfSet;
            string saveProjectName = KMDCreate.Doc.Name;

            // The paths are joined without adding a separator, so CurrentPrjPath and
            // ClientDirectory must end with one. For example, ClientDirectory "D:\Clients\", alias
            // "A1" and name "Demo" give "D:\Clients\A1\Demo".
            if (KMDCreate.Doc.IsDevice)
            {
                if (string.IsNullOrWhiteSpace(KMDCreate.Doc.OwnerAlias))
                    targetPath = KMDCreate.CurrentPrjPath + saveProjectName;
                else
                    targetPath = KMDCreate.ClientDirectory + KMDCreate.Doc.OwnerAlias + @"\" + saveProjectName;
            }

            // The dialog title depends on where the set goes: a library set, a library page
            // (pageToSaveAs set), a device, or a document with or without a client alias.
            if (saveAs || targetPath == string.Empty)
            {
                bool createInProgressBar = false;
                var nPopup = new NameAndClientSelectorForm(createInProgressBar);

                if (pageToSaveAs == null)
                {
                    if (KMDCreate.CurrentPrjPath == KMDCreate.LibraryDirectory)
                        nPopup.Text = "Bibliotheek Set Opslaan Als";
                    else
                        if (KMDCreate.Doc.IsDevice)
                    {
                        if (saveAtClient)
                            return -2;
                        else
                            nPopup.Text = "Apparaat Opslaan Als";
                    }

                    else
                    {
                        if (!saveAtClient)
                        {
                            if (string.IsNullOrWhiteSpace(KMDCreate.Doc.OwnerAlias))
                                nPopup.Text = "Document Opslaan Als";
                            else
                                nPopup.Text = "Document van Cliënt '" + KMDCreate.Doc.OwnerAlias + "' Opslaan Als";
                        }
                    }
                }
                else
                    nPopup.Text = "Bibliotheek Blad Opslaan Als";

                nPopup.AddDocumentNames();
                if (pageToSaveAs == null)
                    nPopup.SelectedName = saveProjectName;
                else
                    nPopup.SelectedName = pageToSaveAs.Name;

                // An empty or whitespace name from the dialog counts as cancel and returns -2.
                nPopup.ShowDialog();
                saveProjectName = nPopup.SelectedName;
                if (string.IsNullOrWhiteSpace(saveProjectName))
                    return -2;

                if (string.IsNullOrWhiteSpace(KMDCreate.Doc.OwnerAlias))
                    targetPath = KMDCreate.CurrentPrjPath + saveProjectName;
                else
                    targetPath = KMDCreate.ClientDirectory + KMDCreate.Doc.OwnerAlias + @"\" + saveProjectName;

                // An existing folder at the chosen path is only overwritten after the user
                // confirms.
                if (Directory.Exists(targetPath))
                {
                    if (pageToSaveAs == null)
                        answer = MessageBox.Show("Set " + saveProjectName + " bestaat al. Overschrijven?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    else
                        answer = MessageBox.Show("Blad " + saveProjectName + " bestaat al. Overschrijven?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (answer != DialogResult.Yes)
                        return -2;
                }
                // The document is renamed now, before the background save runs, so the new name is
                // in place even though nothing has been written yet.
                KMDCreate.Doc.Name = saveProjectName;
            }

            switch (methodeArg)
            {
                case SaveMethode.SendToT3:
                case SaveMethode.SendToToGo:
                    if (!string.IsNullOrEmpty(saveMyDeviceFile) && KMDCreate.Doc.IsDevice)
                    {
                        // When a device set being sent has pages open, the project is closed and
                        // reloaded from the working copy. Its name and set path are put back
                        // afterwards, and device status is set again only if the licence file in
                        // the working copy loads.
                        if (KMDCreate.Doc.docRefs.HasOpenPages)
                        {
                            // Device cannot be open in neither library nor project windows
                            string tmpName = KMDCreate.Doc.Name;
                            string oldPath = KMDCreate.PathOfSet;
                            CloseCurrentProject();
                            LoadSet(KMDCreate.ProjectDirectory);
                            KMDCreate.Doc.Name = tmpName;
                            KMDCreate.PathOfSet = oldPath;
                            if (KMDCreate.Doc.LoadDeviceLicenseFile(KMDCreate.ProjectDirectory + "\\LicenceSettings.LIC"))
                                KMDCreate.Doc.IsDevice = true;
                            else
                            {
                                MessageBox.Show("Geen geldige licentie aanwezig. Verzenden afgebroken.");
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // The three plain document saves only show a wait cursor. Every other method shows the
            // progress bar and attaches its third-button handler.
            switch (methodeArg)
            {
                case SaveMethode.SaveDocument:
                case SaveMethode.SaveDocumentAs:
                case SaveMethode.SaveDocumentOnClose:
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    break;
                case SaveMethode.SaveDocumentToProjects:
                case SaveMethode.SaveDocumentToDevices:
                default:
                    _singleProgressBar.Show();
                    _singleProgressBar.Button3Clicked += new EventHandler<SingleProgressBarCompact.MyEventArgs>(_singleProgressBar_Button3Clicked);
                    break;
            }
            // savePage and SaveStarted are assigned before RunWorkerAsync, so they are in place
            // when the worker starts. From here on, the check at the top of this method treats a
            // save as running.
            savePage = pageToSaveAs;
            SaveStarted = true;
            backgroundWorkerSave.RunWorkerAsync();

            return returnValue;
        }

        /// <summary>
        /// Public entry for a save without a client choice; it forwards saveAtClient as false.
        /// </summary>
        public bool HandleSaveDocument(bool saveAsArg, Page pageArg)
        {
            return HandleSaveDocument(saveAsArg, false, pageArg);
        }

        /// <summary>
        /// Runs synchronously and returns whether the save succeeded, with false also meaning
        /// cancelled. Unlike SaveDocument it does not rename the document itself: the chosen name
        /// goes to saveDocumentToDisk, which updates the document on success.
        /// </summary>
        private bool HandleSaveDocument(bool saveAsArg, bool saveAtClientArg, Page pageArg)
        {
            if (KMDCreate.Doc == null)
                return false;

            string targetPath = KMDCreate.PathOfSet;
            string saveProjectName = KMDCreate.Doc.Name;
            // The working copy must be current before it is copied into the set folder.
            if (!StoreTempDocToDisk())
            {
                _singleProgressBar.SetSubArgs("Tijdelijke opslag niet gelukt. Opslaan is afgebroken.", "Opslaan", Progressmode.Exclamation);
                return false;
            }

            // The name dialog opens for save-as, for a save at a client, or when the set has never
            // been saved. A device set cannot be saved at a client and returns false here.
            if (saveAsArg || saveAtClientArg || targetPath == string.Empty)
            {
                NameAndClientSelectorForm nPopup = new NameAndClientSelectorForm(saveAtClientArg);
                if (pageArg == null)
                {
                    if (KMDCreate.CurrentPrjPath == KMDCreate.LibraryDirectory)
                        nPopup.Text = "Bibliotheek Set Opslaan Als";
                    else
                        if (KMDCreate.Doc.IsDevice)
                    {
                        if (saveAtClientArg) return false;
                        nPopup.Text = "Apparaat Opslaan Als";
                    }
                    else
                    {
                        if (!saveAtClientArg)
                        {
                            if (string.IsNullOrWhiteSpace(KMDCreate.Doc.OwnerAlias))
                                nPopup.Text = "Document Opslaan Als";
                            else
                                nPopup.Text = "Document van Cliënt '" + KMDCreate.Doc.OwnerAlias + "' Opslaan Als";
                        }
                    }
                }
                else
                    nPopup.Text = "Bibliotheek Blad Opslaan Als";

                nPopup.AddDocumentNames();
                if (pageArg == null)
                    nPopup.SelectedName = saveProjectName;
                else
                    nPopup.SelectedName = pageArg.Name;

                nPopup.ShowDialog();
                saveProjectName = nPopup.SelectedName;
                if (string.IsNullOrWhiteSpace(saveProjectName))
                    return false;
                // This targetPath only drives the overwrite question; saveDocumentToDisk builds
                // its own path, which for owned documents adds a KMDG_Projects or KMDG_Devices
                // folder.
                if (string.IsNullOrWhiteSpace(KMDCreate.Doc.OwnerAlias))
                    targetPath = KMDCreate.CurrentPrjPath + saveProjectName;
                else
                    targetPath = KMDCreate.ClientDirectory + KMDCreate.Doc.OwnerAlias + @"\" + saveProjectName;

                if (Directory.Exists(targetPath))
                {
                    DialogResult result;
                    if (pageArg == null)
                        result = MessageBox.Show("Set " + saveProjectName + " bestaat al. Overschrijven?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    else
                        result = MessageBox.Show("Blad " + saveProjectName + " bestaat al. Overschrijven?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result != DialogResult.Yes)
                        return false;
                }
            }

            _singleProgressBar.StartSubTask("Opslaan set naar disk");
            // The result of saveDocumentToDisk tells whether the save succeeded.
            return saveDocumentToDisk(saveProjectName, pageArg);
        }

        /// <summary>
        /// Writes either the whole working project or only pageArg into the set folder, and returns
        /// true on success. Any exception is shown on the progress bar, the previous set is
        /// restored from its backup where one exists, and false is returned.
        /// </summary>
        private bool saveDocumentToDisk(string projectNameArg, Page pageArg)
        {
            string setPath;
            // Library sets go straight under the library folder. Other sets go under
            // DeviceDirectory or CurrentPrjPath, or for owned documents under ClientDirectory +
            // alias + "\KMDG_Devices\" or "\KMDG_Projects\"; for example
            // "D:\Clients\A1\KMDG_Projects\Demo".
            if (KMDCreate.CurrentPrjPath == KMDCreate.LibraryDirectory)
            {
                setPath = KMDCreate.CurrentPrjPath;
            }
            else
            {
                if (!KMDCreate.Doc.IsOwned)
                {
                    if (KMDCreate.Doc.IsDevice)
                        setPath = KMDCreate.DeviceDirectory;
                    else
                        setPath = KMDCreate.CurrentPrjPath;
                }
                else
                {
                    setPath = KMDCreate.ClientDirectory;
                    setPath += KMDCreate.Doc.OwnerAlias + @"\";
                    if (KMDCreate.Doc.IsDevice)
                        setPath += "KMDG_Devices\\";
                    else
                        setPath += "KMDG_Projects\\";
                }
            }

            setPath += projectNameArg;

            try
            {
                _singleProgressBar.SetCurrentActivity("Tijdelijke backup maken");
                // An existing set folder is renamed to name + "_kmdtmp" as a backup, and a fresh
                // empty folder takes its place. A leftover backup from an earlier attempt is
                // deleted first so the rename can succeed. A folder that is not a set folder is
                // refused by throwing, which the catch below reports.
                if (Directory.Exists(setPath))
                {
                    if (FileActions.IsSetDirectory(setPath))
                    {
                        if (Directory.Exists(setPath + "_kmdtmp"))
                            Directory.Delete(setPath + "_kmdtmp", true);
                        Directory.Move(setPath, setPath + "_kmdtmp");
                        Directory.CreateDirectory(setPath);
                    }
                    else
                    {
                        throw new Exception("De map " + setPath + " is geen set map. Opslaan is afgebroken.");
                    }
                }

                // The .kdf sits next to the set folder as a sibling file. It is moved aside first
                // because File.Copy below does not overwrite and would throw if the old file were
                // still there.
                FileActions.SafeMove(setPath + ".kdf", setPath + ".kdf_tmp");

                if (pageArg == null) //tijdens library opslaan wordt er nog geen aparte blad opgeslagen op dit meoment.
                {
                    _singleProgressBar.SetCurrentActivity("Bestanden kopiëren");
                    FileActions.CopyDirectory(KMDCreate.ProjectDirectory, setPath);
                    _singleProgressBar.SetCurrentActivity("KMD design file kopiëren");
                    File.Copy(KMDCreate.ProjectDirectory + ".kdf", setPath + ".kdf");

                    #region Move wave files from tmp to waverepo
                    // Each audio action's file is taken out of the temporary wave folders. A newly
                    // recorded file goes to the new-sounds repository (inside a per-client folder
                    // for owned documents) and is then moved to the main wave repository. A file
                    // in the KMD wave folder is only moved to the main repository.
                    foreach (SoundIRActionElement soundIRActionElement in KMDCreate.Doc.soundIRActionRefs.SoundIRActionElements)
                    {
                        foreach (AltaNex.NET.DataStructure.Action ac in soundIRActionElement.Actions)
                        {
                            if (ac.IsAudioAction())
                            {
                                if (File.Exists(KMDCreate.ProjectWaveDirectory + @"\" + ac.Parameters))
                                {
                                    string clientsRepo = KMDCreate.WaveRepositoryNewSoundsDirectory;
                                    if (KMDCreate.Doc.IsOwned)
                                        clientsRepo = clientsRepo + KMDCreate.Doc.OwnerAlias + "\\";
                                    if (!Directory.Exists(clientsRepo))
                                        Directory.CreateDirectory(clientsRepo);
                                    _singleProgressBar.SetCurrentActivity("Audio bestand " + ac.Parameters + " kopiëren");
                                    FileActions.SafeCopy(KMDCreate.ProjectWaveDirectory + @"\" + ac.Parameters, clientsRepo + ac.Parameters);
                                    _singleProgressBar.SetCurrentActivity("Audio bestand " + ac.Parameters + " verplaatsen");
                                    FileActions.SafeMove(KMDCreate.ProjectWaveDirectory + @"\" + ac.Parameters, KMDCreate.WaveRepositoryDirectory + ac.Parameters);
                                }
                                else if (File.Exists(KMDCreate.ProjectKMDWaveDirectory + @"\" + ac.Parameters))
                                {
                                    _singleProgressBar.SetCurrentActivity("Audio bestand " + ac.Parameters + " verplaatsen");
                                    FileActions.SafeMove(KMDCreate.ProjectKMDWaveDirectory + @"\" + ac.Parameters, KMDCreate.WaveRepositoryDirectory + ac.Parameters);
                                }
                            }
                        }
                    }
                    #endregion Move wave

                    // Both temporary wave folders are emptied and recreated, so each save starts
                    // clean. Files not referenced by any audio action are discarded here.
                    Directory.Delete(KMDCreate.ProjectWaveDirectory, true);
                    Directory.CreateDirectory(KMDCreate.ProjectWaveDirectory);
                    Directory.Delete(KMDCreate.ProjectKMDWaveDirectory, true);
                    Directory.CreateDirectory(KMDCreate.ProjectKMDWaveDirectory);
                }
                else
                {
                    // we hebben net opgeslagen dus refs kunnen niet null zijn
                    // de page aan kmd_project kunnen toevoegen zorgt voor problemen bij een view set
                    // ook voegt deze page dan niet meer aan juiste kdf file toe
                    DocRefs newDocRefs = new DocRefs();
                    // The page gets its own DocRefs holding only this page, with the device type
                    // taken from the open document.
                    newDocRefs.DeviceType = KMDCreate.Doc.docRefs.DeviceType;
                    // The page's original ref and number are kept so the end of this branch can
                    // put them back and leave the open document unchanged.
                    PageRef tmpPageRef = pageArg.pageRef;
                    string originalName = tmpPageRef.UniquePageName;
                    int originalPageNumber = pageArg.PageNumber;

                    PageRef myPageRef = newDocRefs.AddNewPage(pageArg, false);
                    myPageRef.SoundDuration = tmpPageRef.SoundDuration;

                    FileActions.CreateSetDirectory(setPath);
                    // The sheet XML is copied from its original unique name to the unique name
                    // given by the new refs, while the cache image keeps the same GUID on both
                    // sides.
                    if (File.Exists(KMDCreate.ProjectDirectory + "\\Sheet\\" + originalName + ".xml"))
                        File.Copy(KMDCreate.ProjectDirectory + "\\Sheet\\" + originalName + ".xml", setPath + "\\Sheet\\" + myPageRef.UniquePageName + ".xml");
                    if (File.Exists(KMDCreate.ProjectDirectory + "\\Cache\\" + myPageRef.PageGUID + ".png"))
                        File.Copy(KMDCreate.ProjectDirectory + "\\Cache\\" + myPageRef.PageGUID + ".png", setPath + "\\Cache\\" + myPageRef.PageGUID + ".png");

                    // Counting references over the page's cells and background image fills
                    // ImageRefCountList, so only the pictures this page uses are copied.
                    foreach (Cell c in pageArg.Cells)
                    {
                        newDocRefs.ReconstructRefCount(c);
                    }
                    if (pageArg.BackgroundImageFileName != null && pageArg.BackgroundImageUniqueName != null)
                        newDocRefs.ReconstructRefCount(pageArg.BackgroundImageFileName, pageArg.BackgroundImageUniqueName);

                    foreach (ImageRefCount irc in newDocRefs.ImageRefCountList)
                    {
                        if (File.Exists(KMDCreate.ProjectDirectory + "\\Picture\\" + irc.ImageUniqueName))
                            File.Copy(KMDCreate.ProjectDirectory + "\\Picture\\" + irc.ImageUniqueName, setPath + "\\Picture\\" + irc.ImageUniqueName);
                    }

                    SoundIRActionRefs soundIRActionRefs = new SoundIRActionRefs();
                    foreach (SoundIRActionElement cs in KMDCreate.Doc.soundIRActionRefs.SoundIRActionElements)
                    {
                        // Matching elements are renumbered to the page's new number. They are the
                        // same objects held in the open document, so the original number is set
                        // back once they have been written.
                        if (cs.PageNumber == originalPageNumber)
                        {
                            cs.PageNumber = myPageRef.PageNr;
                            soundIRActionRefs.AddElement(cs);
                            foreach (AltaNex.NET.DataStructure.Action ac in cs.Actions)
                                if (ac.IsAudioAction())
                                {
                                    if (File.Exists(KMDCreate.ProjectWaveDirectory + @"\" + ac.Parameters))
                                    {
                                        // Unlike the whole-document branch, the new-sounds copy
                                        // here goes to the repository root without a client
                                        // folder.
                                        FileActions.SafeCopy(KMDCreate.ProjectWaveDirectory + @"\" + ac.Parameters, KMDCreate.WaveRepositoryNewSoundsDirectory + ac.Parameters);
                                        FileActions.SafeMove(KMDCreate.ProjectWaveDirectory + @"\" + ac.Parameters, KMDCreate.WaveRepositoryDirectory + ac.Parameters);
                                    }
                                    else if (File.Exists(KMDCreate.ProjectKMDWaveDirectory + @"\" + ac.Parameters))
                                    {
                                        FileActions.SafeMove(KMDCreate.ProjectKMDWaveDirectory + @"\" + ac.Parameters, KMDCreate.WaveRepositoryDirectory + ac.Parameters);
                                    }
                                }
                        }
                    }
                    soundIRActionRefs.SaveToDisk(setPath + "\\SoundIRActionRefs.xml");
                    foreach (SoundIRActionElement cs in soundIRActionRefs.SoundIRActionElements)
                        cs.PageNumber = originalPageNumber;

                    // The page-only refs are written as the set's .kdf next to the folder, in
                    // place of the one moved aside earlier.
                    AltaNex.NET.DataStructure.XML.Serialize<DocRefs>(setPath + ".kdf", newDocRefs);

                    #region save themes
                    KMDCreate.Doc.localThemes.SavePageThemesToDisk(pageArg, setPath + @"\Themes.xml");
                    #endregion save themes

                    pageArg.PageNumber = originalPageNumber;
                    pageArg.pageRef = tmpPageRef;
                }

                // Only a whole, non-library save updates the open document: it is marked
                // unchanged, takes the chosen name and path, and is added to the recent list.
                // Library and page saves leave these as they were.
                if (pageArg == null)
                {
                    if (KMDCreate.CurrentPrjPath != KMDCreate.LibraryDirectory)
                    {
                        KMDCreate.Doc._hasChanged = false;
                        KMDCreate.Doc.Name = projectNameArg;
                        KMDCreate.PathOfSet = setPath;
                        AddToRecentList(KMDCreate.PathOfSet);
                    }
                }

                // The save succeeded, so the backup folder and the set-aside .kdf are no longer
                // needed.
                if (Directory.Exists(setPath + "_kmdtmp"))
                {
                    Directory.Delete(setPath + "_kmdtmp", true);
                }
                if (File.Exists(setPath + ".kdf_tmp")) File.Delete(setPath + ".kdf_tmp");
                return true;
            }
            catch (Exception exc)
            {
                // The progress bar may be hidden on the cursor-only save paths, so it is shown
                // before the error is reported.
                if (!_singleProgressBar.Visible)
                {
                    _singleProgressBar.ShowMe();
                }
                _singleProgressBar.SetSubArgs("Er is een fout opgetreden tijdens het opslaan!\n\r" + exc.Message, Progressmode.Error);
                Debug.WriteLine(exc.StackTrace);
                //remove tmp backup, restore old backup
                if (Directory.Exists(setPath + "_kmdtmp"))
                {
                    // Whatever was partly written is deleted before the backup folder is renamed
                    // back into place. Without a backup folder there was no previous set to
                    // restore, and the method returns at once.
                    if (Directory.Exists(setPath)) Directory.Delete(setPath, true);
                    Directory.Move(setPath + "_kmdtmp", setPath);
                }
                else
                {
                    return false;
                }
                FileActions.SafeMove(setPath + ".kdf_tmp", setPath + ".kdf");
                return false;
            }
        }
        #endregion Save document

        #region Store temp file to disk
        /// <summary>
        /// Writes _document into the local "Project" folder through FileActions.SaveSet, then saves
        /// the .kdf info of the document's refs. The flag makes a nested call return false at once
        /// instead of writing twice. The result is SaveSet's result; the .kdf info step does not
        /// affect it.
        /// </summary>
        public bool StoreTempDocToDisk()
        {
            if (!_storeTempDocToDiskActive)
            {
                _storeTempDocToDiskActive = true;
                bool returnValue = FileActions.SaveSet(KMDCreate.LocalAppDirectory + "\\Project", _document);
                KMDCreate.Doc.docRefs.SaveKdfInfo();
                _storeTempDocToDiskActive = false;
                return returnValue;
            }
            return false;
        }

        #endregion Store temp file to disk

        #region Load Document
        /// <summary>
        /// Loading proceeds only when HandleCloseProject returns true. With specifyPath, the given
        /// name and folder are loaded directly; otherwise the user picks a .kdf file.
        /// </summary>
        public void HandleLoadDocument(bool specifyPath, string docNameArg, string targetPath)
        {
            if (HandleCloseProject())
            {
                if (specifyPath)
                {
                    LoadDocument(docNameArg, targetPath);
                }
                else
                {
#pragma warning disable CA1416 // Validate platform compatibility
                    OpenFileDialog theDialog = new OpenFileDialog();
#pragma warning restore CA1416 // Validate platform compatibility
                    theDialog.Reset();
                    theDialog.Filter = "KMD Document|*.kdf";
                    theDialog.InitialDirectory = KMDCreate.CurrentPrjPath;

                    theDialog.CheckFileExists = true;
                    theDialog.CheckPathExists = true;

                    // Directories in the project folder are hidden only while the dialog is open
                    // and shown again right after, so the user picks .kdf files rather than
                    // browsing into set folders.
                    FileActions.HideDirectories(KMDCreate.CurrentPrjPath, true);
                    DialogResult res = theDialog.ShowDialog();
                    FileActions.HideDirectories(KMDCreate.CurrentPrjPath, false);

                    if (res == DialogResult.OK)
                    {
                        // A .kdf is accepted only if a set folder with the same name sits beside
                        // it. For example "D:\Sets\Demo.kdf" gives filename "Demo", dirname
                        // "D:\Sets\" and set folder "D:\Sets\Demo".
                        string filename = Path.GetFileNameWithoutExtension(theDialog.FileName);
                        string dirname = System.IO.Path.GetDirectoryName(theDialog.FileName) + @"\";
                        string setname = dirname + filename;
                        if (Directory.Exists(setname) && FileActions.IsSetDirectory(setname))
                        {
                            LoadDocument(filename, dirname);
                        }
                        else
                        {
                            MessageBox.Show("Er is geen geldig project gevonden!", "Fout", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
            }
        }
        #endregion

        #endregion Save Document

        /// <summary>
        /// Walks WMI from each USB disk drive to its partitions and then to their logical disks. A
        /// disk qualifies when its root holds a kmd.id file and a Touchy3\SHEETS\set\ folder
        /// exists. The method returns that folder path, for example "E:\Touchy3\SHEETS\set\", or
        /// null when none is found. If several drives qualify, the last one found wins.
        /// </summary>
        private string FindUsbStick()
        {
            string link = null;
            foreach (var diskDrive in new ManagementObjectSearcher("select * from Win32_DiskDrive where InterfaceType='USB'").Get())
            {
                // partition
                foreach (ManagementObject partition in new ManagementObjectSearcher(
                    "ASSOCIATORS OF {Win32_DiskDrive.DeviceID='"
                    + diskDrive["DeviceID"]
                    + "'} WHERE AssocClass = Win32_DiskDriveToDiskPartition")
                    .Get())
                {
                    Console.WriteLine("Partition=" + partition["Name"]);

                    // logical disk
                    foreach (ManagementObject logicalDisk in new ManagementObjectSearcher(
                        "ASSOCIATORS OF {Win32_DiskPartition.DeviceID='"
                        + partition["DeviceID"]
                        + "'} WHERE AssocClass = Win32_LogicalDiskToPartition")
                        .Get())
                    {
                        Debug.WriteLine("Disk=" + logicalDisk["Name"]);

                        // Both the marker file and the set folder must exist; a drive with only
                        // the marker is skipped.
                        if (File.Exists(logicalDisk["Name"] + @"\kmd.id"))
                        {
                            string tmpLink = logicalDisk["Name"] + @"\Touchy3\SHEETS\set\";
                            if (Directory.Exists(tmpLink))
                            {
                                link = tmpLink;
                            }
                        }
                    }
                }
                // The serial number of each USB drive is looked up through Win32_PhysicalMedia by
                // its DeviceID, but it is only written to the debug output.
                Debug.WriteLine("Serial=" + new ManagementObject("Win32_PhysicalMedia.Tag='" + diskDrive["DeviceID"] + "'")["SerialNumber"]);
            }
            return link;
        }
    }
}
