/*
 * Part of the main editor window: it connects menu and toolbar clicks to handler methods, loads
 * the licence and user files, clears temporary state on close, builds the recent-files drop-down
 * from the registry, and runs a cell's actions when the document is played on the PC. Playing
 * actions works as a queue. ExecuteActions fills _actionExecutionToDo and starts
 * actionExecutionTimer, whose ticks call ContinueActionExecution, which passes the head action to
 * ExecuteAction and removes it when that returns true. These methods share the flags
 * _actionExecutionInProgress, _actionExecutionWaiting and _actionExecutionJumping and the jump and
 * repeat counters, which carry state from one tick to the next. Many click handlers wrap their
 * work in UserAction.RecordInit and RecordSave so the step is recorded under a name.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using System.Windows.Forms;
using System.Collections.Generic;
using System.Management;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using Microsoft.Win32;
using Action = AltaNex.NET.DataStructure.Action;

namespace AltaNex.NET
{
    /// <summary>
    /// Main editor window
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        Page savePage = null;

        /// <summary>
        /// Per-user references. LoadUserFile replaces this with a new instance and then, when a
        /// licence is loaded and the user's .kuf file exists, fills it from that XML file.
        /// </summary>
        [NonSerialized]
        public UserRefs userRefs = new UserRefs();

        /// <summary>
        /// Cleared by autoSaveTimer_Tick after a tick that either has no document or stores the
        /// temporary copy successfully. A failed store leaves it as it was.
        /// </summary>
        bool _storeTempDocToDiskActive = false;

        int pageRefsIndex = 0;

        [NonSerialized]
        public List<PageRef> navPageRefs = new List<PageRef>();

        public EditorMode ModeEditor = EditorMode.Desktop;

        /// <summary>
        /// Construct main window
        /// </summary>
        public MainForm()
        {
            // The designer-created controls must exist before the save-worker setup and the
            // handler wiring below can touch them.
            InitializeComponent();

            // Prepares the background save worker that MainForm_FormClosing later waits for.
            backgroundWorkerSave_Init();

            // Hidden-menu items and the device drop-down whose handlers the designer does not attach.
            knippenToolStripMenuItem.Click += knippenToolStripMenuItem_Click;
            kopierenToolStripMenuItem.Click += kopierenToolStripMenuItem_Click;
            plakkenToolStripMenuItem.Click += plakkenToolStripMenuItem_Click;
            instellingenToolStripMenuItem.Click += instellingenToolStripMenuItem_Click;
            themasToolStripMenuItem.Click += themasToolStripMenuItem_Click;
            afsluitenToolStripMenuItem.Click += afsluitenToolStripMenuItem_Click;
            bibliotheekToolStripMenuItem1.Click += bibliotheekToolStripMenuItem1_Click;
            doorBladenNavigerenToolStripMenuItem.Click += navigationToggleTSB_Click;
            // Each Add creates a drop-down item with the given text, no image and the given click
            // handler. Together they give the device button its send, load and run-on-PC choices.
            deviceCommunicationTSB.DropDownItems.Add("Verzenden naar T3", null, sendDocToT3TSMI_Click);
            deviceCommunicationTSB.DropDownItems.Add("Laden van T3", null, loadT3DocTSMI_Click);
            deviceCommunicationTSB.DropDownItems.Add("Uitvoeren op PC", null, runOnPCTSMI_Click);
        }

        /// <summary>
        /// Standard designer disposal. The components container is disposed only on explicit
        /// disposal, not from a finalizer, and the base disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void pageList_ThumbnailPageFocussed(object sender, EventArgs e)
        {
            HandlePageListThumbPageFocused(sender);
        }

        /// <summary>
        /// A focused thumbnail shows its page in the navigator.
        /// </summary>
        public void HandlePageListThumbPageFocused(object thumbNailArg)
        {
            // The as cast yields null for any sender that is not a PageThumbnail, so such events
            // do nothing.
            PageThumbnail thumbNail = thumbNailArg as PageThumbnail;
            if (thumbNail != null)
                thumbNail.GotoPage();
        }

        private void addLibrary_Click(object sender, EventArgs e)
        {
            UserAction.RecordInit();
            // The menu item's Tag carries the string passed to HandleLoadLibrary. The cast throws
            // if the sender is not a ToolStripMenuItem or the Tag is not a string; a null Tag
            // passes through as null.
            HandleLoadLibrary(true, (string) ((ToolStripMenuItem) sender).Tag);
            UserAction.RecordSave("addLibrary_Click");
        }

        private void deleteDocument_Click(object sender, EventArgs e)
        {
            // ToString on a ToolStripItem returns its Text, so the handler receives the displayed
            // caption together with the Tag string.
            HandleDeleteDocument(sender.ToString(), (string) ((ToolStripMenuItem) sender).Tag);
        }

        private void loadDocument_Click(object sender, EventArgs e)
        {
            HandleLoadDocument(sender.ToString(), (string) ((ToolStripMenuItem) sender).Tag);
        }

        private void regressDocument_Click(object sender, EventArgs e)
        {
            HandleRegressDocument(sender.ToString(), (string) ((ToolStripMenuItem) sender).Tag);
        }

        private void loadBackupDocument_Click(object sender, EventArgs e)
        {
            // Both backup loaders share one handler and differ only in the extension: ".zip" for
            // the latest backup and ".backup_zip" for the previous one.
            HandleLoadBackupDocument(sender.ToString(), (string) ((ToolStripMenuItem) sender).Tag, ".zip");
        }

        private void loadPreviousBackupDocument_Click(object sender, EventArgs e)
        {
            HandleLoadBackupDocument(sender.ToString(), (string) ((ToolStripMenuItem) sender).Tag, ".backup_zip");
        }

        private void exportCurrentDocument_Click(object sender, EventArgs e)
        {
            // Exporting the current document goes through SaveDocument with its own save method,
            // unlike the other exports, which call a Handle method directly.
            SaveDocument(SaveMethode.ExportCurrentDocument);
        }

        private void exportDocument_Click(object sender, EventArgs e)
        {
            HandleExportDocument(sender.ToString());
        }

        private void exportLibraryTSMI_Click(object sender, EventArgs e)
        {
            HandleExportLibrary();
        }

        private void exportLibrarySet_Click(object sender, EventArgs e)
        {
            HandleExportLibrarySet(sender.ToString());
        }

        private void exportEnvironment_Click(object sender, EventArgs e)
        {
            HandleExportEnvironment();
        }

        private void backupSystem_Click(object sender, EventArgs e)
        {
            HandleBackup();
        }

        private void restoreSystem_Click(object sender, EventArgs e)
        {
            HandleImportBackup();
        }


        private void importDocument_Click(object sender, EventArgs e)
        {
            HandleImportDocument(sender.ToString());
        }

        private void importLibraryTSMI_Click(object sender, EventArgs e)
        {
            HandleImportLibrary();
        }

        private void importLibrarySet_Click(object sender, EventArgs e)
        {
            HandleImportLibrarySet(sender.ToString());
        }

        private void importEnvironment_Click(object sender, EventArgs e)
        {
            HandleImportEnvironment();
        }

        private void deleteLibrary_Click(object sender, EventArgs e)
        {
            HandleDeleteLibrary(sender.ToString(), (string) ((ToolStripMenuItem) sender).Tag);
        }

        private void importKMDg1Doc_Click(object sender, EventArgs e)
        {
            DrawTools.ImportParameterForm impParamForm = new DrawTools.ImportParameterForm();
            impParamForm.ShowDialog();
            if (impParamForm.dialogResult == DialogResult.OK)
            {
                // Maps the dialog's choices to a number: 0 for the default, 1 for no text on
                // images, 2 for transparent text. If both boxes are set, noTextForImages wins and
                // gives 1.
                int settingCase = 0;
                if (impParamForm.noTextForImages)
                    settingCase = 1;
                else if (impParamForm.transparentTextForImages)
                    settingCase = 2;
                HandleLoadDocumentFromStickKmdg1(settingCase, impParamForm.noDrawOfPageRefCorner);
            }
        }

        private void saveLibrary_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SaveLibrary);
        }

        private void saveLibraryPage_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SaveLibraryPage);
        }

        private void printDocument_Click(object sender, EventArgs e)
        {
            HandlePrintDocument();
        }

        private void selectDocDirectory_Click(object sender, EventArgs e)
        {
            HandleSelectDocDirectory();
        }

        private void defaultDocDirectory_Click(object sender, EventArgs e)
        {
            HandleDefaultDocDirectory();
        }

        private void convertT3ToT3MicroDocument_Click(object sender, EventArgs e)
        {
            // Each conversion handler only passes its target device type to
            // HandleConvertDeviceType. Converting a T3 to a T3 Micro targets the landscape
            // variant.
            HandleConvertDeviceType(DeviceType.T3MicroLandscape);
        }

        private void convertT3MicroToT3Document_Click(object sender, EventArgs e)
        {
            HandleConvertDeviceType(DeviceType.T3);
        }

        private void selectLibraryDirectory_Click(object sender, EventArgs e)
        {
            HandleSelectLibraryDirectory();
        }

        private void convertT3ToT4FullHdDocument_Click(object sender, EventArgs e)
        {
            HandleConvertDeviceType(DeviceType.T4_FullHD);
        }

        private void convertT3ToT4WXGAWIDEDocument_Click(object sender, EventArgs e)
        {
            HandleConvertDeviceType(DeviceType.T4_WXGA_WIDE);
        }

        private void convertT3ToEyePro_Click(object sender, EventArgs e)
        {
            HandleConvertDeviceType(DeviceType.T4_EYE_PRO4);
        }

        private void convertToGoWUXGA_Click(object sender, EventArgs e)
        {
            HandleConvertDeviceType(DeviceType.ToGoWUXGA);
        }


        private void convertT3ToT3Togo_Click(object sender, EventArgs e)
        {
            HandleConvertDeviceType(DeviceType.T3ToGo);
        }

        private void defaultLibraryDirectory_Click(object sender, EventArgs e)
        {
            // The default library directory is set through static KMDCreate, whereas selecting one
            // goes through a method on this form.
            KMDCreate.HandleDefaultLibraryDirectory();
        }

        [NonSerialized]
        private List<DataStructure.Document> _loadedDocs = new List<DataStructure.Document>();

        private string _currentPropertyName = string.Empty;

        [NonSerialized]
        public List<PageForm> _pageForms = new List<PageForm>();

        /// <summary>
        /// Cleared by HandleStopRunOnPC when running on the PC ends.
        /// </summary>
        public bool _soundOn = false;

        public bool _resolvingActionConflicts = false;

        public ActionConflictResolution _audioResolution = ActionConflictResolution.None;

        public ActionConflictResolution _infraredResolution = ActionConflictResolution.None;

        /// <summary>
        /// Flipped by HandleNavThruPages. The related menu item shows the inverse of this value as
        /// its check mark.
        /// </summary>
        public bool _navThruPages = true;


        /// <summary>
        /// Load a licence file from the given path.
        /// </summary>
        /// <param name="pathArg"></param>
        /// <returns>int : 1 on success, -1 on exception, -2 on empty path</returns>
        public int LoadLicenseFile(string pathArg)
        {
            if (!String.IsNullOrEmpty(pathArg))
            {
                try
                {
                    // The static LicLicencePath is set first and GetLicences then reads from that
                    // same path. Any exception while reading clears userLicences, so later checks
                    // such as LoadUserFile behave as if no licence exists.
                    Common.Licences.LicLicencePath = pathArg;
                    userLicences = new Common.Licences();
                    userLicences.GetLicences(Common.Licences.LicLicencePath);
                    return 1;
                }
                catch (Exception)
                {
                    userLicences = null;
                    return -1;
                }
            }
            else
            {
                // A null or empty path also discards any licence loaded earlier.
                userLicences = null;
                return -2;
            }
        }



        private int LoadLicenseFile()
        {
            // Looks for LicenceSettings.LIC first in the local application directory and then in
            // the working directory. The first one found is used, and the return codes match the
            // public overload.
            string licPath = String.Empty;

            if (File.Exists(KMDCreate.LocalAppDirectory + "\\" + "LicenceSettings.LIC"))
                licPath = KMDCreate.LocalAppDirectory + "\\" + "LicenceSettings.LIC";
            else if (File.Exists( ".\\" + "LicenceSettings.LIC"))
                licPath = ".\\" + "LicenceSettings.LIC";

            if (!String.IsNullOrEmpty(licPath))
            {
                try
                {
                    Common.Licences.LicLicencePath = licPath;
                    userLicences = new Common.Licences();
                    userLicences.GetLicences(Common.Licences.LicLicencePath);

                    // The user name comes from the licence. LoadUserFile uses it to build the name
                    // of the .kuf file, so that file is only found after this method has
                    // succeeded.
                    KMDCreate.UserKmdName = userLicences.quabezoFtp.path;


                    // Applies the licence kind to global settings. Test allows SymbolStix on the
                    // licence flag alone. Service turns on ServiceMode. Download and
                    // BaseLibrariesOnly allow SymbolStix only when WCMKey equals this machine's
                    // fingerprint value. DataWarehouse sets IsSetManager whatever the fingerprint,
                    // then applies the same fingerprint check. Any other kind changes nothing, and
                    // none of the branches resets a setting to false or 0.
                    switch ((Common.licenceKindEnum)userLicences.LicenceKind)
                    {
                        case Common.licenceKindEnum.Test:

                            if (Common.Licences.licenceSymbolStix)
                                KMDCreate.AllowSymbolStix = 1;

                            break;


                        case Common.licenceKindEnum.Service:

                            KMDCreate.ServiceMode = true;
                            break;


                        case Common.licenceKindEnum.Download:
                        case Common.licenceKindEnum.BaseLibrariesOnly:

                            if (Common.Licences.WCMKey == Common.FingerPrint.Value())
                            {
                                if (Common.Licences.licenceSymbolStix)
                                    KMDCreate.AllowSymbolStix = 1;
                            }
                            break;

                        case Common.licenceKindEnum.DataWarehouse:
                            KMDCreate.IsSetManager = true;
                            if (Common.Licences.WCMKey == Common.FingerPrint.Value())
                            {
                                if (Common.Licences.licenceSymbolStix)
                                    KMDCreate.AllowSymbolStix = 1;
                            }
                            break;
                    }


                    return 1;
                }
                catch (Exception)
                {
                    userLicences = null;
                    return -1;
                }
            }
            else
            {
                userLicences = null;
                return -2;
            }


        }


        private void LoadUserFile()
        {
            // Starts from a fresh instance, so with no licence or no file the references hold
            // defaults and not a previous user's data.
            userRefs = new UserRefs();

            if (userLicences != null)
            {
                // Built from LocalAppDirectory, the licence's user name and ".kuf". For example, a
                // user name of abc looks for abc.kuf in that directory.
                string userPath = KMDCreate.LocalAppDirectory + "\\" + KMDCreate.UserKmdName + ".kuf";
                if (File.Exists(userPath))
                    XML.Deserialize<UserRefs>(userPath, ref userRefs);
            }
        }


        void HandleNavThruPages()
        {
            _navThruPages = !_navThruPages;
            // The check mark means navigation through pages is off. Starting from true, the first
            // click sets the flag to false and checks the item.
            doorBladenNavigerenToolStripMenuItem.Checked = !_navThruPages;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The wait loop after this save calls Application.DoEvents because the
            // BackgroundWorker completion is delivered through the UI message queue. A loop that
            // only slept would never see IsBusy turn false.
            int saveResult = SaveDocument(SaveMethode.SaveDocumentOnClose);
            // A result of -2 from the on-close save cancels closing and keeps the window open. Any
            // other result goes on to the cleanup below.
            if (saveResult == -2)
            {
                e.Cancel = true;
                return;
            }
            // The background save copies the working copy deleted below, so it must finish first.
            while (backgroundWorkerSave.IsBusy) { Application.DoEvents(); Thread.Sleep(50); }

            // The shared SymbolStix database is closed and its reference cleared, so no later code
            // reaches a closed connection through it.
            if (KMDCreate.SymbolStixDb != null)
            {
                KMDCreate.SymbolStixDb.Close();
                KMDCreate.SymbolStixDb = null;
            }

            // After the temporary project is removed, both wave directories are deleted with their
            // contents and created again. The next session therefore starts with empty folders
            // that exist.
            deleteTempProject();
            Directory.Delete(KMDCreate.ProjectWaveDirectory, true);
            Directory.CreateDirectory(KMDCreate.ProjectWaveDirectory);

            Directory.Delete(KMDCreate.ProjectKMDWaveDirectory, true);
            Directory.CreateDirectory(KMDCreate.ProjectKMDWaveDirectory);
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // The page list keeps a width of 137 and follows the client height minus 70. For
            // example, a client height of 800 gives a list height of 730. Nothing happens while
            // _pageList is null.
            if (_pageList != null)
                _pageList.Size = new System.Drawing.Size(137, ClientRectangle.Height - 70);
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Both timers are stopped so no auto-save or action tick runs after the window has
            // closed. User settings are then saved to disk.
            autoSaveTimer.Stop();
            actionExecutionTimer.Stop();
            Properties.Settings.Default.Save();
            log.Info("KMDCreate afgesloten");
        }

        private void MainForm_ResizeBegin(object sender, EventArgs e)
        {
            // Layout is suspended for the whole drag, so the controls are laid out once in
            // MainForm_ResizeEnd and not on every size step.
            SuspendLayout();
        }

        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            // Passing true runs the layout that was held back, and Refresh then redraws the window
            // once.
            ResumeLayout(true);
            Refresh();
        }

        /// <summary>
        /// The progress window is a separate form: it stays centred on the main window.
        /// </summary>
        private void MainForm_Move(object sender, EventArgs e)
        {
            // Example: with the main window at Left 100 and Width 1000 and a bar 400 wide, the
            // bar's x is 100 + (1000 - 400) / 2 = 400. The vertical position works the same way.
            if (_singleProgressBar != null && _singleProgressBar.Visible)
                _singleProgressBar.Location = new System.Drawing.Point(Left + (Width - _singleProgressBar.Width) / 2, Top + (Height - _singleProgressBar.Height) / 2);
        }

        private void splitter2_MouseEnter(object sender, EventArgs e)
        {
            splitter2.Cursor = Cursors.VSplit;
        }

        void recentFilesTSB_DropDownOpening(object sender, EventArgs e)
        {
            List<String> recentFilesAvailable = new List<string>();
            List<String> recentFilesNotAvailable = new List<string>();

            // The drop-down is rebuilt from the registry each time it opens. The click handler is
            // removed before it is added, so it stays attached once however often the menu opens.
            recentFilesTSB.DropDownItems.Clear();
            recentFilesTSB.DropDownItemClicked -= recentGeopendToolStripMenuItem_DropDownItemClicked;
            recentFilesTSB.DropDownItemClicked += recentGeopendToolStripMenuItem_DropDownItemClicked;


            string subKey = BRASAREL.C_STR_RECENTLY_OPENED_KEY;
            // The recent-files key is under the current user and is opened writable because stale
            // values are deleted below. It is created if missing.
            RegistryKey k = Registry.CurrentUser.OpenSubKey(subKey, true);
            if (k == null)
                k = Registry.CurrentUser.CreateSubKey(subKey);
            try
            {
                string[] valueNames = k.GetValueNames();

                if (valueNames != null && valueNames.Length > 0)
                {
                    // Walks the value names in reverse of the order GetValueNames returns them.
                    // For names a, b, c the loop visits c, b, a.
                    for (int i = valueNames.Length; i > 0; i--)
                    {
                        string valueName = valueNames[i - 1];
                        string dir = k.GetValue(valueName).ToString();
                        // Each value's data is a directory. A value whose directory no longer
                        // exists is removed from the registry and not listed.
                        if (Directory.Exists(dir))
                        {
                            // An entry counts as available only if its directory is exactly
                            // DeviceDirectory followed by the value name. Any other existing
                            // directory goes to the second group.
                            if (dir == KMDCreate.DeviceDirectory + valueName)
                                recentFilesAvailable.Add(valueName);
                            else
                                recentFilesNotAvailable.Add(valueName);
                        }
                        else
                            k.DeleteValue(valueName);
                    }

                    foreach (string name in recentFilesAvailable)
                    {
                        recentFilesTSB.DropDownItems.Add(name);
                        // The item's Tag keeps the registry data, the directory, for the shared
                        // DropDownItemClicked handler.
                        recentFilesTSB.DropDownItems[recentFilesTSB.DropDownItems.Count - 1].Tag = k.GetValue(name);
                    }

                    // The separator is added only when the first group has items, so it never
                    // leads the list.
                    if (recentFilesAvailable.Count > 0)
                        recentFilesTSB.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());



                    foreach (string name in recentFilesNotAvailable)
                    {
                        // Second-group items are built by add_kdf from the directory plus ".kdf".
                        // If add_kdf returns null, that entry is left out.
                        string fileName = k.GetValue(name) + ".kdf";
                        string dirName = k.GetValue(name).ToString();
                        System.Diagnostics.Debug.WriteLine("recent" + name);
                        System.Windows.Forms.ToolStripItem item = add_kdf(fileName, dirName);
                        if (item != null)
                            recentFilesTSB.DropDownItems.Add(item);
                    }

                }
            }
            catch (Exception)
            {
            }
            // Exceptions while reading are swallowed, so a failing entry ends the listing early.
            // The key is closed in either case.
            k.Close();
        }

        private void editThemeTSB_Click(object sender, EventArgs e)
        {
            DrawTools.DrawToolsForm f = new DrawTools.DrawToolsForm(null, null, EditMode.ThemeEdit);
            f.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            f.Dispose();
        }

        private void loadT3DocTSMI_Click(object sender, EventArgs e)
        {
            HandleLoadT3Document();
        }

        private void sendDocToT3TSMI_Click(object sender, EventArgs e)
        {
            // Sending to the device goes through SaveDocument with the SendToT3 method. The same
            // happens in deviceCommunicationTOP_Click.
            SaveDocument(SaveMethode.SendToT3);
        }

        private void deviceCommunicationTSB_Click(object sender, EventArgs e)
        {
            // A click on the button itself opens its drop-down with the send, load and run items
            // added in the constructor.
            deviceCommunicationTSB.ShowDropDown();
        }

        private void deviceCommunicationTOP_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SendToT3);
        }

        private void dataStructureTestTSB_Click(object sender, EventArgs e)
        {
        }

        private void newDocumentTSB_Click(object sender, EventArgs e)
        {
            string sel = sender.ToString();
            DeviceType deviceType = DeviceType.T3;

            // Nothing happens unless HandleCloseProject returns true. The caption of the clicked
            // item then picks the device type, and a caption that matches no case keeps T3.
            if (HandleCloseProject())
            {
                switch (sel)
                {
                case NewDocumentT3MicroPortrait:
                    deviceType = DeviceType.T3MicroPortrait;
                    break;
                case NewDocumentT3MicroLandscape:
                    deviceType = DeviceType.T3MicroLandscape;
                    break;
                case NewDocumentToGo:
                    deviceType = DeviceType.T3ToGo;
                    break;
                case NewDocumentToGoPortrait:
                    deviceType = DeviceType.T3ToGoPortrait;
                    break;
                case NewDocumentToGoWide:
                    deviceType = DeviceType.T3ToGoWide;
                    break;
                case NewDocumentToGoFullHd:
                    deviceType = DeviceType.T3ToGoFullHd;
                    break;
                case NewDocumentT3:
                    deviceType = DeviceType.T3;
                    break;
                }
                
                UserAction.RecordInit();
                HandleNewDocument(deviceType);
                UserAction.RecordSave("newDocumentTSB_Click");
            }
        }

        /// <summary>
        /// A new set of the device type with its first page; records the device type (replay
        /// passes the recorded one).
        /// </summary>
        public void HandleNewDocument(DeviceType deviceTypeArg)
        {
            // The device type is recorded as a parameter for replay before anything else.
            UserAction.RecordParameter(deviceTypeArg.ToString());
            // Order matters: the device type is set before the first sheet is created, and
            // KMDCreate.Doc must exist after HandleNewSheet because its references receive the
            // type afterwards.
            setDeviceType(deviceTypeArg);
            HandleNewSheet();

            KMDCreate.Doc.docRefs.DeviceType = deviceTypeArg;
        }

        private void newPageTSB_Click(object sender, EventArgs e)
        {
            UserAction.RecordInit();
            HandleNewSheet();
            UserAction.RecordSave("newPageTSB_Click");
        }

        private void saveDocumentAsTSB_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SaveDocumentAs);
        }

        private void toolInfo_CheckedChanged(object sender, EventArgs e)
        {
            // ShowInfo is the inverse of the button's check state. The whole application window is
            // redrawn so the change shows at once.
            KMDCreate.ShowInfo = !toolInfo.Checked;
            KMDCreate.AppFrm.Refresh();

        }

        private void navigationToggleTSB_Click(object sender, EventArgs e)
        {
            HandleNavThruPages();
        }

        private void autoSaveTimer_Tick(object sender, EventArgs e)
        {
            // With no document loaded, the tick only clears the flag. A failed store shows a
            // message and returns without clearing the flag.
            if (KMDCreate.Doc != null)
            {
                if (!StoreTempDocToDisk())
                {
                    MessageBox.Show("Automatische opslag niet gelukt.");
                    return;
                }
            }
            _storeTempDocToDiskActive = false;
        }

        private void saveDocumentTSB_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SaveDocument);
        }

        private void addImageTSB_Click(object sender, EventArgs e)
        {
            // Returns before anything is recorded when there is no active page or no last-clicked
            // page form.
            if ((KMDCreate.GetActivePage() == null) || (KMDCreate.LastClickedPF == null))
                return;

            UserAction.RecordInit();
            UserAction.HandleActivePage();
            // An active cell is also required. Without one the recording is still saved but no
            // image is added.
            if ((KMDCreate.LastClickedPF != null) && (KMDCreate.GetActiveCell() != null))
            {
                KMDCreate.LastClickedPF.AddElement(ElementType.PictureFromFile, KMDCreate.GetActiveCell());
                this.Refresh();
            }
            UserAction.RecordSave("addImageTSB_Click");
        }

        #region Opnemen geluid
        /// <summary>    
        /// Set audio recording on
        /// </summary>    
        public bool _recordAudioOn = false;

        public Cell _recordCell = null;

        public RecordMode _recordMode = RecordMode.None;

        /// <summary>
        /// Voice recording under the active cell: an audio action whose dialog holds the recorder.
        /// </summary>
        private void recordAudioTSB_Click(object sender, EventArgs e)
        {
            // Needs both a last-clicked page form and an active cell. The audio action type is
            // passed by name to HandleAddMenuAction, and the step is recorded under the quick-add
            // name.
            if (KMDCreate.LastClickedPF == null || KMDCreate.GetActiveCell() == null) return;
            UserAction.RecordInit();
            HandleAddMenuAction(ActionType.AudioPlayWAVFile.ToString());
            UserAction.RecordSave("pageForm_QuickAddAction");
        }

        #endregion

        List<string> createRemoves = new List<string>();
        List<string> createToT3Copies = new List<string>();

        List<string> t3Removes = new List<string>();
        List<string> t3ToCreateCopies = new List<string>();
        List<string> conflicts = new List<string>();



        /// <summary>
        /// ContinueActionExecution does nothing while this is false, and HandleStopRunOnPC clears
        /// it. When false, ExecuteAction clears the queue at the first action not handled by an
        /// earlier branch.
        /// </summary>
        public bool _runningOnPC = false;


        /// <summary>    
        /// Theme currently being edited.    
        /// </summary>    
        [NonSerialized]
        public Theme _themeEdited = null;

        /// <summary>
        /// Brings back the editor's side panels and sets a borderless, normal-sized window for both
        /// the main form and the active page's form. It needs an active page, then turns sound off
        /// and clears the running flag.
        /// </summary>
        public void HandleStopRunOnPC()
        {
            toolStripSide.Show();
            _pageNavigator.Show();
            _pageList.Show();
            splitter2.Show();
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Normal;

            PageForm pageForm = KMDCreate.GetActivePage().pageForm;
            pageForm.FormBorderStyle = FormBorderStyle.None;
            
            _soundOn = false;
            _runningOnPC = false;
        }

        private void actionExecutionTimer_Tick(object sender, EventArgs e)
        {
            // Each tick retries the queue. ContinueActionExecution returns at once while a run is
            // in progress or a wait is pending.
            ContinueActionExecution();
        }


        public void ExecuteActions(ActiveList<Action> actionsArg)
        {
            // Requires an active cell, whose selection is cleared before the actions run.
            KMDCreate.GetActiveCell().Selected = false;
            
            // The queue is cleared and refilled with the given actions. The timer is then started
            // and the first pass runs at once, without waiting for a tick.
            _actionExecutionToDo.Clear();
            foreach (Action action in actionsArg)
                _actionExecutionToDo.Add(action);
            
            actionExecutionTimer.Start();
            ContinueActionExecution();
        }

        public void ContinueActionExecution()
        {
            // Runs only when playing on the PC and when no other pass is running or waiting. The
            // in-progress flag stops a tick from starting a second pass inside this one.
            if (_runningOnPC && !_actionExecutionInProgress && !_actionExecutionWaiting)
            {
                _actionExecutionInProgress = true;
                while (_actionExecutionToDo.Count > 0)
                {
                    // The head action is read through the field on every turn, because
                    // ExecuteAction may replace or refill _actionExecutionToDo, as Repeat,
                    // RepeatEnd and the cell moves do.
                    Action action = _actionExecutionToDo[0];
                    if (ExecuteAction(action))
                        _actionExecutionToDo.RemoveAt(0); 
                    else
                    {
                        // On false with a pending wait, the method returns and leaves the head
                        // action queued, the timer running and _actionExecutionInProgress set. On
                        // any other false, the loop stops.
                        if (_actionExecutionWaiting)
                            return;
                        else
                            break;
                    }
                }
                // Reached when the queue is empty or execution stopped. The timer is stopped and
                // the in-progress flag is cleared.
                actionExecutionTimer.Stop();
                _actionExecutionInProgress = false;
            }
        }

        bool _actionExecutionInProgress = false;
        /// <summary>
        /// While set, ExecuteAction skips actions and counts JumpLocation markers until the count
        /// reaches _actionExecutionJumpTarget.
        /// </summary>
        bool _actionExecutionJumping = false;
        bool _actionExecutionWaiting = false;
 
        public bool _actionExecutionExecutingKey = false;

        int _actionExecutionJumpCount = 0;
        int _actionExecutionJumpTarget = 0;
        /// <summary>
        /// Remaining passes of the current repeat block. RepeatEnd decrements it and clears the
        /// block at zero.
        /// </summary>
        int _actionExecutionRepeatCount = 0;
        List<Action> _actionExecutionToDo = new List<Action>();
        /// <summary>
        /// The actions between a Repeat and its RepeatEnd, copied in so RepeatEnd can put them back
        /// at the front of the queue.
        /// </summary>
        List<Action> _actionExecutionRepeatActions = new List<Action>();

        private bool ExecuteAction(Action actionArg)
        {
            // True means the action is finished and may be removed from the head of the queue.
            // False keeps it queued: a Wait leaves it waiting, while stopping also clears the
            // queue.
            bool result = true;

            Page page = KMDCreate.GetActivePage();
            Cell cell = actionArg.Parent;
            Cell cell1 = null;

            // While jumping, other actions are skipped and still count as done. Example: with
            // target 2, execution resumes right after the second JumpLocation, which is itself
            // consumed. A RepeatEnd met while jumping drops the pending repeat. With a target of 0
            // the count starts at 1 and never matches, so the rest of the queue is skipped.
            if (_actionExecutionJumping)
            {
                if (actionArg.Type == ActionType.JumpLocation)
                {
                    ++_actionExecutionJumpCount;
                    if (_actionExecutionJumpCount == _actionExecutionJumpTarget)
                    {
                        _actionExecutionJumping = false;
                        _actionExecutionJumpCount = 0;
                        _actionExecutionJumpTarget = 0;
                    }
                }
                else if (actionArg.Type == ActionType.RepeatEnd)
                {
                    _actionExecutionRepeatActions.Clear();
                    _actionExecutionRepeatCount = 0;
                }
            }
            else
            {
                // Navigation actions move first and then read the active page again. The else-if
                // chain below still runs for them: when playing on the PC they reach the cell-move
                // branch with the newly shown page.
                if ((actionArg.Type == ActionType.CommonNavigateToPage) ||
                    (actionArg.Type == ActionType.CommonNavigateBack) ||
                    (actionArg.Type == ActionType.MoveToPage))
                {
                    PerformNavigation(actionArg);
                    page = KMDCreate.GetActivePage();
                }
                if ((actionArg.IsAudioAction()))
                    actionArg.PlayAudio();

                else if (actionArg.Type == ActionType.DomoticaDelay)
                    System.Threading.Thread.Sleep(Convert.ToInt32(actionArg.Parameters) * 1000);

                else if (actionArg.Type == ActionType.ExecuteKey)
                {

                    // Needs an active page. The key is either the last key pressed or a name
                    // parsed by KeysConverter from the parameter, and only supported keys are
                    // passed on. _actionExecutionExecutingKey is true only while the page form
                    // handles the key.
                    PageForm pageForm = KMDCreate.GetActivePage().pageForm;
                    Cell origCell = KMDCreate.GetActiveCell();
                    if (pageForm != null)
                    {
                        Keys keyData;
                        if (actionArg.Parameters == "LastPressed")
                            keyData = KMDCreate.LastKeyPressed;
                        else
                        {
                            KeysConverter kc = new KeysConverter();
                            keyData = (Keys)kc.ConvertFromString( actionArg.Parameters );
                        }

                        if (IsSupportedExecKey(keyData))
                        {
                            _actionExecutionExecutingKey = true;
                            pageForm.ExecuteKey(keyData);
                            _actionExecutionExecutingKey = false;
                        }

                        // If the key moved the active cell, the queue becomes this action followed
                        // by the new cell's actions. The loop then removes this action as done, so
                        // the new cell's actions run next.
                        if (KMDCreate.GetActiveCell() != origCell)
                        {
                            _actionExecutionToDo.Clear();
                            _actionExecutionToDo.Add(actionArg);
                            foreach (Action action in KMDCreate.GetActiveCell().Actions)
                                _actionExecutionToDo.Add(action);

                            KMDCreate.LastExecKeyPressed = Keys.None;
                        }
                    }
                }
                else if (actionArg.Type == ActionType.JumpOnKey)
                {
                    KeysConverter kc = new KeysConverter();
                    // Parameters are "key;target". For example, "Enter;2" jumps past the second
                    // following JumpLocation if Enter was the last executed key. Clearing
                    // LastExecKeyPressed stops the same key press from triggering again.
                    Keys keyData = (Keys)kc.ConvertFromString( actionArg.Parameters.Split(';')[0] );
 
                    if (KMDCreate.LastExecKeyPressed == keyData)
                    {
                        _actionExecutionJumpCount = 0;
                        _actionExecutionJumpTarget = Convert.ToInt32(actionArg.Parameters.Split(';')[1]);
                        _actionExecutionJumping = true;
                        KMDCreate.LastExecKeyPressed = Keys.None;
                    }
                }
                else if (actionArg.Type == ActionType.JumpIfTrue)
                {
                    // Here the order is "target;expression", the reverse of JumpOnKey. The
                    // expression result is cast to bool and the cast throws for any other type.
                    if ((bool)EvaluateExpression(actionArg.Parameters.Split(';')[1], cell) )
                    {
                        _actionExecutionJumpCount = 0;
                        _actionExecutionJumpTarget = Convert.ToInt32(actionArg.Parameters.Split(';')[0]);
                        _actionExecutionJumping = true;
                    }
                }
                else if (actionArg.Type == ActionType.EvalExpression)
                {
                    // With a ';', the first part is a refresh flag and the second the expression.
                    // For example, "True;expr" evaluates expr and then redraws. Without a ';', the
                    // whole parameter string is the expression.
                    var values = actionArg.Parameters.Split(';');
                    if (values.Count() >= 2)
                    {
                        object ret = EvaluateExpression(values[1], cell);
                        if (values[0] == "True")
                        {
                            Refresh();
                        }

                    }
                    else
                        EvaluateExpression(actionArg.Parameters, cell);
                }

                else if (!_runningOnPC || actionArg.Type == ActionType.StopExecution)
                {
                    _actionExecutionToDo.Clear();
                    result = false;
                }

                else if ((actionArg.Type == ActionType.MoveToCell) ||
                    (actionArg.Type == ActionType.MoveToPage) ||
                    (actionArg.Type == ActionType.CommonNavigateToPage)
                    || (actionArg.Type == ActionType.CommonNavigateBack))
                {
                    if (page != null)
                    {
                        // Picks a zero-based cell index. Navigation to a page selects cell 0.
                        // MoveToCell evaluates its expression as a 1-based number, so 3 gives
                        // index 2. MoveToPage takes the second ';' part as a 1-based cell number.
                        int idx = 1;
                        if ((actionArg.Type == ActionType.CommonNavigateToPage) || (actionArg.Type == ActionType.CommonNavigateBack))
                            idx = 0;
                        else if (actionArg.Type == ActionType.MoveToCell)
                        {
                            idx = Convert.ToInt32( EvaluateExpression(actionArg.Parameters, cell) ) - 1;
                        }
                        else
                            idx = Convert.ToInt32(actionArg.Parameters.Split(';')[1]) - 1;


                        // The target cell is selected, and the queue becomes this action followed
                        // by that cell's actions. Once the loop removes this action, the new
                        // cell's actions run. The window is redrawn even when there is no page.
                        cell1 = page.GetCellAt( idx );
                        page.MakeSelection(cell1, cell1.Column, cell1.Row, 1, 1);
                        _actionExecutionToDo.Clear();
                        _actionExecutionToDo.Add(actionArg);
                        foreach (Action action in cell1.Actions)
                            _actionExecutionToDo.Add(action);
                        KMDCreate.LastExecKeyPressed = Keys.None;
                    }
                    Refresh();
                }
                else if (actionArg.Type == ActionType.Repeat)
                {
                    // The parameter is the pass count. The body is copied from the queue starting
                    // at index 1, since index 0 is this Repeat, up to but not including the first
                    // RepeatEnd. For example, [Repeat 3, A, B, RepeatEnd, C] gives the body [A,
                    // B]. Without a RepeatEnd, the rest of the queue is copied.
                    _actionExecutionRepeatCount = Convert.ToInt32(actionArg.Parameters);
                    _actionExecutionRepeatActions.Clear();
                    int i = 1;
                    if (_actionExecutionToDo.Count > 1)
                    {
                        Action a = null;
                        do
                        {
                            a = _actionExecutionToDo[i];
                            if (a.Type != ActionType.RepeatEnd)
                                _actionExecutionRepeatActions.Add(a);
                            ++i;
                        } while ((i < _actionExecutionToDo.Count) && (a.Type != ActionType.RepeatEnd));
                    }
                }
                else if (actionArg.Type == ActionType.RepeatEnd)
                {
                    // Trace for Repeat 3 with body A, B: after the first pass, the count goes 3→2,
                    // the queue becomes [RepeatEnd, A, B, RepeatEnd, C] and its head is removed.
                    // After the second pass it goes 2→1 and requeues. After the third it goes 1→0
                    // and C follows, so the body runs three times. Repeat 1 or 0 runs it once.
                    if (_actionExecutionRepeatCount > 0)
                        --_actionExecutionRepeatCount;

                    if (_actionExecutionRepeatCount == 0)
                        _actionExecutionRepeatActions.Clear();
                    else
                    {
                        List<Action> _actionExecutionToDo1 = new List<Action>();
                        _actionExecutionToDo1.Add(actionArg);
                        foreach (Action a in _actionExecutionRepeatActions)
                            _actionExecutionToDo1.Add(a);
                        foreach (Action a in _actionExecutionToDo)
                            _actionExecutionToDo1.Add(a);
                        _actionExecutionToDo = _actionExecutionToDo1;
                    }
                }
                else if (actionArg.Type == ActionType.SelectRow)
                {
                    // Selects the whole row of the action's own cell, from column 0 across
                    // page.Columns columns.
                    if (page != null)
                    {
                        page.MakeSelection(cell, 0, cell.Row, page.Columns, 1);
                        Refresh();
                    }
                }
                else if (actionArg.Type == ActionType.SelectCell)
                {
                    if (page != null)
                    {
                        page.MakeSelection(cell, cell.Column, cell.Row, 1, 1);
                        Refresh();
                    }
                }
                else if (actionArg.Type == ActionType.Wait)
                {
                    // Marks the queue as waiting and starts Waiting on its own thread. Returning
                    // false keeps this action at the head and makes ContinueActionExecution return
                    // at once.
                    _actionExecutionWaiting = true;
                    Thread t = new Thread(Waiting);
                    t.Start();
                    result = false;
                }
                // This is a separate if and not part of the chain above, so it is checked after
                // whichever branch ran. The expression gives a name that FindAudioFile turns into
                // a path, and SoundPlayer.Play plays an existing file without blocking.
                if (actionArg.Type == ActionType.PlayAudioExpression)
                {
                    string soundFile = SoundIRActionRefs.FindAudioFile((string)EvaluateExpression(actionArg.Parameters, cell));
                    if (File.Exists(soundFile))
                    {
                        System.Media.SoundPlayer mySound = new System.Media.SoundPlayer(soundFile);
                        mySound.Play();
                    }
                }

            }
            return result;
        }

        public void OpenHelpFile()
        {
            // The help file is looked for under the process's current working directory and not
            // under the executable's folder. Process.Start opens it with the program associated
            // with .html files.
            string path = Directory.GetCurrentDirectory();
            path = string.Format("{0}{1}", path, @"\Help\index.html");
            if (File.Exists( path ))
            {
                System.Diagnostics.Process.Start( path );
            }
            else
            {
                MessageBox.Show( "Het helpbestand bestaat niet!" );
            }
        }

        static private string OpenFolder()
        {
            // Returns an empty string when the dialog is cancelled.
            string path = string.Empty;
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            DialogResult res = dialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                path = dialog.SelectedPath;
            }

            return path;
        }

        /// <summary>
        /// Returns the first "Documents\quabezo_bladen\Set_NN\" path that is not already a set
        /// directory, numbering from 1. Numbers below 10 get a leading zero, so the names run
        /// Set_01 … Set_09, Set_10. The loop always yields at least Set_01.
        /// </summary>
        static string FindDirectoryForSet()
        {
            string result = string.Empty;
            int nr = 1;

            // Personal is the user's Documents folder. Every candidate ends with a backslash and
            // is checked as-is with IsSetDirectory.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            do
            {
                string id = string.Empty;
                if (nr < 10)
                {
                    id = "0";
                }
                result = string.Format("{0}\\{1}\\{2}{3}{4}\\", path, "quabezo_bladen", "Set_", id, nr);
                // nr is raised only after the name is built, so when the loop ends the result
                // holds the last number tried. For example, if Set_01 and Set_02 are set
                // directories, Set_03 is returned. From 100 on the name has three digits, as in
                // Set_100.
                ++nr;
            } while (FileActions.IsSetDirectory(result));
            return result;
        }
    }


}
