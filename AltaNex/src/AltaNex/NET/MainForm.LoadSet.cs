/*
 * Opens, closes and converts a set, which is a directory of page sheets plus a document index, for
 * the main form. A set on disk is first copied into the working directory
 * KMDCreate.ProjectDirectory by CopyProjectFilesToTempProject and CopyAll. LoadSet then loads the
 * Document from that copy, selects the device type, adds page thumbnails and swaps in a local copy
 * of the set's ir.sdf database. LoadDocument and LoadSetDirect wrap this with device licence
 * checks, and LoadDocument also sets the owner alias and the recent list. Imported archives go
 * through HandelLoadToGoXml, HandelLoadToGoZip, LoadToGoActionRefs and LoadSetToGo, while
 * HandleConvertDeviceType rescales every page and then reloads the set. State is shared through
 * the static KMDCreate fields (Doc, ProjectDirectory, PathOfSet, SetLoaded, DocumentIrDatabase)
 * and the form's _singleProgressBar.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;
using System.ComponentModel;
using log4net;
using Microsoft.Win32;
using IRDatabaseLib;
using Rebex.IO.Compression;
using System.Collections.Generic;
using System.Windows.Forms.Integration;
using dalrebex;

namespace AltaNex.NET
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Methods

        /// <summary>
        /// Rescales every page of the open document from the current device type's screen size to
        /// the target type's size. Each axis uses the factor TargetWidth / WADIWidth and
        /// TargetHeight / WADIHeight, so T3 (800x600) to T3ToGo (1280x800) scales by 1.6
        /// horizontally and about 1.333 vertically. It does nothing when no document is open.
        /// </summary>
        private void HandleConvertDeviceType(DeviceType targetDeviceTypeArg)
        {
            if (KMDCreate.Doc != null)
            {
                DeviceType currentDeviceTypeLcl = KMDCreate.Doc.docRefs.DeviceType.Value;
                string testString = string.Empty;
                DialogResult yesnoresult = DialogResult.No;
                const float DEFAULTWIDTH = 800f;
                const float DEFAULTHEIGHT = 600f;
                // The 800x600 defaults stay in place for any device type that neither switch
                // lists, which gives a factor of 1 when that happens on both sides.
                float WADIWidth = DEFAULTWIDTH, WADIHeight = DEFAULTHEIGHT;
                float TargetWidth = DEFAULTWIDTH, TargetHeight = DEFAULTHEIGHT;

                if (currentDeviceTypeLcl == targetDeviceTypeArg)
                {
                    MessageBox.Show("Type is hetzelfde!");
                }
                else
                {
                    // Builds the first half of the confirmation question and picks the source
                    // size. Device types that share a case label, such as T3ToGoFullHd and
                    // T4_FullHD, use the same size.
                    switch (currentDeviceTypeLcl)
                    {
                        case DeviceType.T3:
                            testString = "T3 bladenset omzetten naar een";
                            WADIWidth = 800f;
                            WADIHeight = 600f;
                            break;
                        case DeviceType.T3MicroLandscape:
                            testString = "T3 micro bladenset omzetten naar een";
                            WADIWidth = 800f;
                            WADIHeight = 480f;
                            break;
                        case DeviceType.T3ToGo:
                            testString = "T3 ToGo 8\" bladenset omzetten naar een";
                            WADIWidth = 1280f;
                            WADIHeight = 800f;
                            break;
                        case DeviceType.T3ToGoFullHd:
                        case DeviceType.T4_FullHD:
                            testString = "T3 ToGo 11\" bladenset omzetten naar een";
                            WADIWidth = 1920f;
                            WADIHeight = 1080f;
                            break;
                        case DeviceType.PCDocument:
                        case DeviceType.T4_WXGA_WIDE:
                            testString = "PC bladenset omzetten naar een";
                            WADIWidth = 1366f;
                            WADIHeight = 786f;
                            break;
                        case DeviceType.T3ToGoPortrait:
                            testString = "T3 ToGo 8\" in portrait bladenset omzetten naar een";
                            WADIWidth = 800f;
                            WADIHeight = 1280f;
                            break;

                        case DeviceType.T4_EYE_PRO4:
                            testString = "T3 ToGo 12.3\" bladenset omzetten naar een";
                            WADIWidth = 2736f;
                            WADIHeight = 1824f;
                            break;
                        case DeviceType.ToGoWUXGA:
                            testString = "T3 ToGo 12.3\" WUXGA bladenset omzetten naar een";
                            WADIWidth = 1920f;
                            WADIHeight = 1200f;
                            break;
                    }
                    // Appends the target half of the question and picks the target size, using the
                    // same size table as the first switch.
                    switch (targetDeviceTypeArg)
                    {
                        case DeviceType.T3:
                            testString += " T3 bladenset?";
                            TargetWidth = 800f;
                            TargetHeight = 600f;
                            break;
                        case DeviceType.T3MicroLandscape:
                            testString += " T3 micro bladenset?";
                            TargetWidth = 800f;
                            TargetHeight = 480f;
                            break;
                        case DeviceType.T3ToGo:
                            testString += " T3 ToGo 8\" bladenset?";
                            TargetWidth = 1280f;
                            TargetHeight = 800f;
                            break;
                        case DeviceType.T3ToGoFullHd:
                        case DeviceType.T4_FullHD:
                            testString += " T3 ToGo 11\" bladenset?";
                            TargetWidth = 1920f;
                            TargetHeight = 1080f;
                            break;
                        case DeviceType.PCDocument:
                        case DeviceType.T4_WXGA_WIDE:
                            testString += " PC bladenset?";
                            TargetWidth = 1366f;
                            TargetHeight = 786f;
                            break;
                        case DeviceType.T3ToGoPortrait:
                            testString += " T3 ToGo 8\" in portrait?";
                            TargetWidth = 800f;
                            TargetHeight = 1280f;
                            break;

                        case DeviceType.T4_EYE_PRO4:
                            testString += " T3 ToGo 12.3\" bladenset";
                            TargetWidth = 2736f;
                            TargetHeight = 1824f;
                            break;
                        case DeviceType.ToGoWUXGA:
                            testString += " T3 ToGo 12.3\" WUXGA bladenset";
                            TargetWidth = 1920f;
                            TargetHeight = 1200f;
                            break;
                    }


                    // Any answer other than Yes returns here, before the device type or any page
                    // is changed.
                    yesnoresult = MessageBox.Show(testString, "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (yesnoresult != DialogResult.Yes) return;

                    if (_singleProgressBar == null)
                        _singleProgressBar = new SingleProgressBarCompact();
                    _singleProgressBar.SetSubArgs(testString, Progressmode.None);
                    _singleProgressBar.SetSubArgs(testString, Progressmode.ConvertDeviceType);
                    _singleProgressBar.Show();
                    // The device type is switched on the form and in docRefs before scaling, so
                    // the temporary stores and the reload below already see the target type.
                    setDeviceType(targetDeviceTypeArg);
                    KMDCreate.Doc.docRefs.DeviceType = targetDeviceTypeArg;
                    //Realy convert
                    Page newDefaultPage = null;
                    string docPrefixConvertDir = KMDCreate.ProjectDirectory + "\\Sheet";
                    //check on defaultpage
                    if (File.Exists(KMDCreate.ProjectDirectory + "\\DefaultPage.xml"))
                        newDefaultPage = HandleNewSheet();
                    // First pass: only pages that are already in memory are scaled here, in place.
                    // They are then left for the StoreTempDocToDisk call that follows.
                    int aantalPaginas = KMDCreate.Doc.docRefs.AllPageRefs.Count;
                    int bladTeller = 0;
                    foreach (PageRef pageRef in KMDCreate.Doc.docRefs.AllPageRefs)
                    {
                        //Hier de paginas inladen en verwerken;
                        if (pageRef.page != null)
                        {
                            // {0} is filled with the page number, and the page name is appended
                            // after it.
                            string pageName = String.Format("Bezig met Verwerken met Memory Blad:{0}" + pageRef.page.Name, pageRef.page.PageNumber);
                            _singleProgressBar.labelzipUpdate(pageName);
                            // bladTeller is post-incremented, so the first report is 0 of
                            // aantalPaginas, and pages without a loaded copy are not counted.
                            _singleProgressBar.progressBarFileUpdate(bladTeller++, aantalPaginas);
                            pageRef.page.ScalePage(TargetWidth / WADIWidth, TargetHeight / WADIHeight);
                        }
                    }

                    // If the temporary store fails, the progress bar is hidden and the conversion
                    // stops, with the device type already switched.
                    if (!KMDCreate.AppFrm.StoreTempDocToDisk())
                    {
                        _singleProgressBar.Hide();
                        MessageBox.Show("Tijdelijke opslag niet gelukt. Opslaan is afgebroken.");
                        return;
                    }

                    // The file of the new default page overwrites DefaultPage.xml, and the page is
                    // then removed from the page list so that it is not scaled or kept as a normal
                    // sheet.
                    if (newDefaultPage != null)
                    {
                        //Voeg de nieuwe pagina toe
                        //Verwijder eerst de huidige DefaulPage
                        //in temp bestand beheren
                        string spath = KMDCreate.ProjectDirectory + "\\DefaultPage.xml";
                        if (File.Exists(spath))
                            File.Delete(spath);
                        File.Copy(newDefaultPage.pageRef.SheetFileName, spath);
                        //Verwijder uit de lijst
                        removePage(newDefaultPage.pageRef);
                    }

                    // Stored again so that the removal above is on disk before the sheets are read
                    // back.
                    if (!KMDCreate.AppFrm.StoreTempDocToDisk())
                    {
                        _singleProgressBar.Hide();
                        MessageBox.Show("Tijdelijke opslag niet gelukt. Opslaan is afgebroken.");
                        return;
                    }
                  
                    //bewerk nu alle bladen op disk  
                    aantalPaginas = KMDCreate.Doc.docRefs.AllPageRefs.Count;
                    bladTeller = 0;
                    // Second pass: each page that is not in memory and not deleted is loaded from
                    // disk, scaled, renumbered from pageRef.PageNr, saved, cached and disposed.
                    // Clearing pageRef.page keeps at most one of these pages loaded at a time.
                    foreach (PageRef pageRef in KMDCreate.Doc.docRefs.AllPageRefs)
                    {
                        if (pageRef.page == null && !pageRef.pageDeleted)
                        {
                            // DoEvents lets the progress bar repaint during this long loop on the
                            // UI thread.
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            Page loadedPage = pageRef.LoadPage();
                            // A page that fails to load is reported and skipped, and the loop goes
                            // on with the next page, which leaves that sheet unscaled.
                            if (loadedPage == null)
                            {
                                _singleProgressBar.Hide();
                                MessageBox.Show("Fout tijdens inlezen pagina " + pageRef.PageShowName, "Pagina niet ingelezen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                // Attaches the loaded page to the open document before it is
                                // scaled, saved and cached.
                                loadedPage.Parent = KMDCreate.Doc;
                                string pageName = String.Format("Bezig met Verwerken met Blad:{0}" + loadedPage.Name, loadedPage.PageNumber);
                                _singleProgressBar.labelzipUpdate(pageName);
                                _singleProgressBar.progressBarFileUpdate(bladTeller++, aantalPaginas);

                                Debug.WriteLine(pageName);
                                loadedPage.ScalePage(TargetWidth / WADIWidth, TargetHeight / WADIHeight);
                                loadedPage.PageNumber = pageRef.PageNr;

                                FileActions.SavePage(loadedPage, docPrefixConvertDir + "\\" + pageRef.UniquePageName + ".xml");
                                loadedPage.GenerateCache(KMDCreate.ProjectDirectory);
                                pageRef.page = null;
                                loadedPage.Dispose();
                            }
                        }
                    }

                    //herlaad set
                    string backupProjectPath = KMDCreate.PathOfSet;
                    string backupProjectName = KMDCreate.Doc.Name;
                    KMDCreate.AppFrm.CloseCurrentProject();
                    KMDCreate.AppFrm.LoadSet(KMDCreate.ProjectDirectory);
                    KMDCreate.PathOfSet = string.Empty;
                    KMDCreate.Doc.Name = backupProjectName;
                    _singleProgressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Lets the user pick a library folder, saves it in the configuration and derives the
        /// library path as &lt;chosen&gt;\Library\, creating that folder if it is missing.
        /// Cancelling the dialog changes nothing.
        /// </summary>
        private void HandleSelectLibraryDirectory()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = "Kies bibliotheek map";

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                KMDCreate.KmdConfig.LibraryDirectory = folderBrowserDialog.SelectedPath;
                KMDCreate.KmdConfig.SaveConfig();
                KMDCreate.LibraryDirectory = KMDCreate.KmdConfig.LibraryDirectory + "\\Library\\";
                if (!Directory.Exists(KMDCreate.LibraryDirectory))
                    Directory.CreateDirectory(KMDCreate.LibraryDirectory);
            }
        }

        /// <summary>
        /// Returns false only when the user picks Cancel on a changed document. Yes saves before
        /// closing, No discards the changes, and an unchanged document closes without a prompt.
        /// After closing, the working copy is deleted through deleteTempProject.
        /// </summary>
        public bool HandleCloseProject()
        {
            bool retVal = true;
            if (KMDCreate.Doc != null && KMDCreate.Doc._hasChanged)
            {
                DialogResult confirmSaveD = MessageBox.Show("Document '" + KMDCreate.Doc.Name + "' is gewijzigd. Opslaan?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (confirmSaveD == DialogResult.Yes)
                {
                    HandleSaveDocument(false, null);
                }
                else if (confirmSaveD == DialogResult.Cancel)
                {
                    retVal = false;
                }
            }

            if (retVal)
            {
                CloseCurrentProject();

                deleteTempProject();
            }
            return retVal;
        }

        /// <summary>
        /// Resets the editor to an empty state. It closes page forms, unloads the document, clears
        /// Doc, PathOfSet, loadedDocs and the thumbnails, and restarts the Page._pageNo counter at
        /// 1. It does not delete the working directory, which HandleConvertDeviceType relies on
        /// when it reloads from it.
        /// </summary>
        public void CloseCurrentProject()
        {
            KMDCreate.AppFrm._recordMode = RecordMode.None;
            KMDCreate.AppFrm.CloseAllPageForms();
            if (KMDCreate.LastClickedPF != null)
            {
                KMDCreate.LastClickedPF.Close();
            }
            if (KMDCreate.Doc != null)
            {
                KMDCreate.Doc.Unload();
            }
            KMDCreate.Doc = null;
            KMDCreate.AppFrm.Document = null;
            KMDCreate.AppFrm.loadedDocs.Clear();
            KMDCreate.PathOfSet = string.Empty;
            Page._pageNo = 1;
            KMDCreate.AppFrm._pageList.ClearPanel();
            KMDCreate.AppFrm._pageList._pageThumbnails.Clear();
            KMDCreate.AppFrm._pageList.Refresh();
        }

        /// <summary>
        /// Records a set in the current user's registry key, using a display label as the value
        /// name and the full path as the value data. For the path C:\Sets\Demo the label is "Demo".
        /// A device set gives "Apparaat\Demo", and with owner alias "abc" it gives
        /// "abc\Apparaat\Demo". KMDCreate.Doc must be set, because its flags are read.
        /// </summary>
        public void AddToRecentList(string path)
        {
            string directortyStr = Path.GetDirectoryName(path);
            // Adding a backslash to the parent directory gives the length of the prefix to cut,
            // which leaves only the last path segment as fileName.
            string lastDirectory = string.Format("{0}\\", directortyStr);
            int devideStrLenght = lastDirectory.Length;
            string fileName = path.Substring(devideStrLenght);
            if (KMDCreate.Doc.IsDevice)
                fileName = "Apparaat\\" + fileName;
            if (!string.IsNullOrWhiteSpace(KMDCreate.Doc.OwnerAlias))
                fileName = KMDCreate.Doc.OwnerAlias + "\\" + fileName;

            string keyStr = BRASAREL.C_STR_RECENTLY_OPENED_KEY;

            // The key is opened writable and created when it does not exist yet.
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(keyStr, true);
            if (subKey == null)
                subKey = Registry.CurrentUser.CreateSubKey(keyStr);

            int nrValuesInSubKey = 0;
            //Add to Top
            if (subKey != null)
            {
                // The count is taken before the new value is added. Adding a label that already
                // exists overwrites that value, so the count does not grow.
                nrValuesInSubKey = subKey.ValueCount;
                subKey.SetValue(fileName, path);
            }

            //delete values greater then 8 (loop)


            for (int i = 0; i != nrValuesInSubKey; i++)
            {
                // Trims the key back to 8 values by deleting the first name that GetValueNames
                // returns. The loop runs as many times as the count before adding, so with 9
                // values before adding, 10 after, two of its passes delete and the rest find 8 and
                // skip.
                if (subKey.ValueCount > 8)
                {
                    string[] fileNames = subKey.GetValueNames();
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        fileName = fileNames[0];
                        object V = subKey.GetValue(fileName);
                        string dd = V.ToString();

                        subKey.DeleteValue(fileName);
                    }
                }
            }
            // Releases the registry handle opened or created above.
            subKey.Close();
        }

        /// <summary>
        /// Finds the archive for a chosen XML file: T3DataSet.zip is looked for in the parent of
        /// the XML's directory. For D:\X\Sheet\a.xml that is D:\X\T3DataSet.zip. When the archive
        /// exists, its path is stored in OpenDirectZipPath and the load is passed to
        /// HandelLoadToGoZip.
        /// </summary>
        private void HandelLoadToGoXml()
        {
            if (KMDCreate.OpenDirectXmlPath != null)
            {
                if (File.Exists(KMDCreate.OpenDirectXmlPath))
                {
                    DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(KMDCreate.OpenDirectXmlPath));
                    string sheetPath = di.Parent.FullName;
                    KMDCreate.OpenDirectZipPath = sheetPath + "\\T3DataSet.zip";
                    if (File.Exists(KMDCreate.OpenDirectZipPath))
                    {
                        HandelLoadToGoZip();
                    }
                }
            }
        }

        /// <summary>
        /// Imports a set from the archive in OpenDirectZipPath. Being async void, it returns to its
        /// caller at the first await and gives no completion signal. The unpack runs on a
        /// thread-pool thread, while the steps after the await resume on the form's UI context.
        /// </summary>
        private async void HandelLoadToGoZip()
        {
            if (KMDCreate.OpenDirectZipPath != null)
            {
                if (File.Exists(KMDCreate.OpenDirectZipPath))
                {
                    if (_singleProgressBar == null)
                        _singleProgressBar = new SingleProgressBarCompact();
                    _singleProgressBar.StartTask("Bladen Set van ToGo open", Progressmode.Message);
                    _singleProgressBar.Show();
                    // The document name is read from the archive before the full unpack, and is
                    // stored in OpenDirectKdfName.
                    QuickDocRefs Info = SafeArchive.QuikZipReadKDF(KMDCreate.OpenDirectZipPath);
                    // SheetDir is the archive's own directory, which is where LoadToGoActionRefs
                    // later looks for action.xml.
                    DirectoryInfo SheetDir = new DirectoryInfo(Path.GetDirectoryName(KMDCreate.OpenDirectZipPath));
                    KMDCreate.OpenDirectKdfName = Info.DocName;

                    SafeArchive myProjectArchive = new SafeArchive("Importeren ToGo Zip bestand afgebroken", true);
                    myProjectArchive.ProgressChanged += new EventHandler<ZipProgressChangedEventArgs>(myProjectArchive_ProgressChanged);
                    myProjectArchive.AbortMessage = "Importeren ToGo Zip bestand afgebroken";
                    // Unpacks into LocalAppDirectory off the UI thread, and progress is reported
                    // through myProjectArchive_ProgressChanged.
                    bool safeUnpack = await System.Threading.Tasks.Task.Run(() => myProjectArchive.SafeUnpack(KMDCreate.OpenDirectZipPath, KMDCreate.LocalAppDirectory) );

                    if (safeUnpack)
                    {     
                        // Action refs are converted first, and the set is then loaded straight
                        // from ProjectDirectory without a copy step.
                        LoadToGoActionRefs(SheetDir.FullName);
                        LoadSetToGo(KMDCreate.ProjectDirectory);
                    }
                    // The progress bar is hidden whether or not the unpack succeeded.
                    _singleProgressBar.HideMe();
                }
            }
        }

        /// <summary>
        /// Converts action.xml from the given directory into SoundIRActionRefs.xml in the working
        /// directory. A missing file does nothing. Any exception is logged and swallowed, so the
        /// import goes on without action refs.
        /// </summary>
        private void LoadToGoActionRefs(string setPathArg)
        {
            try
            {
                IrActions conversionIRActions = new IrActions();
                SoundIRActionRefs IRActionRefs;
                string filePath = setPathArg + "\\action.xml";
                if (File.Exists(filePath))
                {
                    XML.Deserialize(filePath, ref conversionIRActions);
                    IRActionRefs = conversionIRActions.ConvertToCreateActionRefs();
                    IRActionRefs.SaveToDisk(KMDCreate.ProjectDirectory + "\\SoundIRActionRefs.xml");
                }
            }
            catch (Exception e)
            {
                log.Error("LoadToGoActionRefs", e);
            }
        }

        //Special Loadset to go when CopyProjectFilesToTempProject is already excecuted
        public bool LoadSetToGo(string projPathArg)
        {
            // Does the same steps as LoadSet, so a change to one of the two usually belongs in the
            // other as well.
            if (FileActions.IsSetDirectory(projPathArg))
            {
                KMDCreate.SetLoaded = false;
                if (Document != null)
                {
                    Document.Dispose();
                    Document = null;
                }
                KMDCreate.LastClickedPF = null;
                CloseAllPageForms();
                DocumentUnload();
                Document = Document.EmptyDocument;
                Document = Document.Load(projPathArg);
                if (Document != null)
                {
                    if (Document.docRefs.DeviceType.HasValue)
                        setDeviceType((DeviceType)Document.docRefs.DeviceType);
                    else
                        setDeviceType(DeviceType.T3);
                    KMDCreate.PathOfSet = projPathArg;
                    foreach (PageRef pageRef in Document.docRefs.PageRefList)
                    {
                        KMDCreate.AppFrm._pageList.AddPageThumbnail(pageRef);
                    }
                }
                else
                    Document = Document.EmptyDocument;
                KMDCreate.Doc = Document;
                KMDCreate.SetLoaded = true;
                if (KMDCreate.DocumentIrDatabase != null)
                {
                    KMDCreate.DocumentIrDatabase.closeIrDb();
                    KMDCreate.DocumentIrDatabase = null;
                }
                if (File.Exists(KMDCreate.LocalAppDirectory + "\\ir.sdf"))
                    File.Delete(KMDCreate.LocalAppDirectory + "\\ir.sdf");

                if (File.Exists(projPathArg + "\\Backup\\ir.sdf"))
                {
                    File.Copy((projPathArg + "\\Backup\\ir.sdf"), KMDCreate.LocalAppDirectory + "\\ir.sdf");
                    KMDCreate.DocumentIrDatabase = new DatabaseIO(KMDCreate.LocalAppDirectory + "\\ir.sdf");
                }
                this.Refresh();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Opens the set at pathArg + docNameArg, so pathArg must end with a separator. A set is
        /// treated as a device set when pathArg equals DeviceDirectory, or when it lies under
        /// ClientDirectory and contains KMDG_Devices. Device sets need a LicenceSettings.LIC file.
        /// Problems are shown through the progress bar rather than message boxes.
        /// </summary>
        private void LoadDocument(string docNameArg, string pathArg)
        {
            Progressmode docWadiMode = Progressmode.ReadFromHdDevice;
            if (_singleProgressBar == null)
                _singleProgressBar = new SingleProgressBarCompact();
            _singleProgressBar.StartTask("Bladen Set: \"" + docNameArg + "\" openen", Progressmode.Message);
            _singleProgressBar.Show();
            Document = Document.EmptyDocument;
            string docPath = pathArg + docNameArg;
            bool checkOnDevice = false;
            if ((pathArg == KMDCreate.DeviceDirectory) || (pathArg.Contains(KMDCreate.ClientDirectory) && pathArg.Contains("KMDG_Devices")))
            {
                if (!File.Exists(docPath + "\\LicenceSettings.LIC"))
                {
                    _singleProgressBar.SetSubArgs("Licentie niet aanwezig voor apparaat " + docNameArg + ". Openen afgebroken!", "Licentie niet aanwezig", Progressmode.Exclamation);
                    return;
                }
                else
                    checkOnDevice = true;
            }

            // Only a valid set directory is copied, loaded and added to the recent list. Any other
            // path skips straight to setting CurrentPrjPath.
            if (FileActions.IsSetDirectory(docPath))
            {
                KMDCreate.PathOfSet = docPath;
                // A false result means the old working copy could not be deleted, so nothing was
                // copied.
                if (!CopyProjectFilesToTempProject(docPath, docWadiMode))
                {
                    _singleProgressBar.SetSubArgs("Oude werkkopie kon niet verwijderd worden. Openen van " + docNameArg + " afgebroken!", "Werkkopie in gebruik", Progressmode.Exclamation);
                    return;
                }
                LoadSet(KMDCreate.ProjectDirectory);
                Cursor.Current = Cursors.Default;
                // LoadSet stored the working directory in PathOfSet. It is set back here to the
                // original set so that PathOfSet points at the source rather than at the copy.
                KMDCreate.PathOfSet = docPath; // does not reset in load;
                KMDCreate.Doc.Name = docNameArg;
                KMDCreate.Doc.IsDevice = false;
                _singleProgressBar.StartSubTask("Lees plaatjes gebruik:\n" + docNameArg, docWadiMode);

                if (checkOnDevice)
                {
                    _singleProgressBar.StartSubTask("Lees Apparaat set:\n" + docNameArg, docWadiMode);                   
                    if (KMDCreate.Doc.LoadDeviceLicenseFile(docPath + "\\LicenceSettings.LIC"))
                    {
                        KMDCreate.Doc.IsDevice = true;
                        docWadiMode = Progressmode.ReadFromHdDevice;
                    }
                    else
                    {
                        _singleProgressBar.StartSubTask("Ongeldige licentie voor apparaat " + docNameArg + ". Openen afgebroken!", Progressmode.Exclamation);
                        // An invalid licence closes the copy that was just loaded, through the
                        // normal close path.
                        HandleCloseProject();
                        return;
                    }
                }
                if (pathArg.Contains(KMDCreate.ClientDirectory))
                {
                    // Derives the owner alias from the path. With ClientDirectory "C:\Clients\"
                    // and pathArg "C:\Clients\abc\KMDG_Projects\", the remainder
                    // "abc\KMDG_Projects\" has 18 characters. Cutting 13 + 2 leaves "abc", where
                    // the 2 covers the two separators. Device paths cut the 12-character
                    // "KMDG_Devices" instead.
                    KMDCreate.Doc.OwnerAlias = pathArg.Substring(KMDCreate.ClientDirectory.Length);
                    if (KMDCreate.Doc.IsDevice)
                        KMDCreate.Doc.OwnerAlias = KMDCreate.Doc.OwnerAlias.Substring(0, KMDCreate.Doc.OwnerAlias.Length - "KMDG_Devices".Length - 2);
                    else
                        KMDCreate.Doc.OwnerAlias = KMDCreate.Doc.OwnerAlias.Substring(0, KMDCreate.Doc.OwnerAlias.Length - "KMDG_Projects".Length - 2);
                    KMDCreate.Doc.OwnerKmdName = KMDCreate.AppFrm.userRefs.GetClientQuabezoName(KMDCreate.Doc.OwnerAlias);
                    KMDCreate.Doc.IsOwned = true;

                }

                // This must come after IsDevice and OwnerAlias are set, because AddToRecentList
                // builds its label from them.
                AddToRecentList(docPath);
            }
          
            // CurrentPrjPath is set even when docPath was not a set directory.
            KMDCreate.CurrentPrjPath = pathArg;

            _singleProgressBar.Hide();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Does the same load as LoadDocument without the progress messages, reporting through
        /// message boxes instead and returning false on any failure. It sets no owner alias and
        /// does not touch the recent list.
        /// </summary>
        public bool LoadSetDirect(string docNameArg, string pathArg)
        {
            Cursor.Current = Cursors.WaitCursor;
            Document = Document.EmptyDocument;
            string docPath = pathArg + docNameArg;
            bool checkOnDevice = false;
            if ((pathArg == KMDCreate.DeviceDirectory) || (pathArg.Contains(KMDCreate.ClientDirectory) && pathArg.Contains("KMDG_Devices")))
            {
                if (!File.Exists(docPath + "\\LicenceSettings.LIC"))
                {
                    MessageBox.Show("Licentie niet aanwezig voor apparaat " + docNameArg + ". Openen afgebroken!");
                    return false;
                }
                else
                    checkOnDevice = true;
            }

            if (FileActions.IsSetDirectory(docPath))
            {
                KMDCreate.PathOfSet = docPath;
                // SetLoaded stays false from the copy until LoadSet finishes and sets it back to
                // true.
                KMDCreate.SetLoaded = false;
                Progressmode docWadiMode = Progressmode.ReadFromHdDevice;
               

                if (!CopyProjectFilesToTempProject(docPath, docWadiMode))
                {
                    MessageBox.Show("Oude werkkopie kon niet verwijderd worden. Openen van " + docNameArg + " afgebroken!");
                    return false;
                }
                LoadSet(KMDCreate.ProjectDirectory);
                Cursor.Current = Cursors.Default;
                KMDCreate.PathOfSet = docPath; // does not reset in load;
                KMDCreate.Doc.Name = docNameArg;
                KMDCreate.Doc.IsDevice = false;
                if (checkOnDevice)
                {
                    if (KMDCreate.Doc.LoadDeviceLicenseFile(docPath + "\\LicenceSettings.LIC"))
                        KMDCreate.Doc.IsDevice = true;
                    else
                    {
                        MessageBox.Show("Ongeldige licentie voor apparaat " + docNameArg + ". Openen afgebroken!");
                        HandleCloseProject();
                        return false;
                    }
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Loads the set in projPathArg into the form. It returns false, with nothing changed, when
        /// the path is not a set directory. Otherwise it disposes the previous document, closes
        /// page forms and unloads the old state before loading.
        /// </summary>
        public bool LoadSet(string projPathArg)
        {
            if (FileActions.IsSetDirectory(projPathArg))
            {
                KMDCreate.SetLoaded = false;
                if (Document != null)
                {
                    Document.Dispose();
                    Document = null;
                }
                KMDCreate.LastClickedPF = null;
                CloseAllPageForms();
                DocumentUnload();
                Document = Document.EmptyDocument;
                Document = Document.Load(projPathArg);
                // A null load result falls back to EmptyDocument, so KMDCreate.Doc is given that
                // document rather than null.
                if (Document != null)
                {
                    // A set without a stored device type is treated as T3.
                    if (Document.docRefs.DeviceType.HasValue)
                        setDeviceType((DeviceType)Document.docRefs.DeviceType);
                    else
                        setDeviceType(DeviceType.T3);
                    KMDCreate.PathOfSet = projPathArg;
                    foreach (PageRef pageRef in Document.docRefs.PageRefList)
                    {
                        KMDCreate.AppFrm._pageList.AddPageThumbnail(pageRef);
                    }
                }
                else
                    Document = Document.EmptyDocument;
                KMDCreate.Doc = Document;
                KMDCreate.SetLoaded = true;
                // Any open IR database is closed and the local ir.sdf deleted. Then Backup\ir.sdf
                // from the set is copied in and opened. Without a backup file, DocumentIrDatabase
                // stays null.
                if (KMDCreate.DocumentIrDatabase != null)
                {
                    KMDCreate.DocumentIrDatabase.closeIrDb();
                    KMDCreate.DocumentIrDatabase = null;
                }
                if (File.Exists(KMDCreate.LocalAppDirectory + "\\ir.sdf"))
                    File.Delete(KMDCreate.LocalAppDirectory + "\\ir.sdf");
                if (File.Exists(projPathArg + "\\Backup\\ir.sdf"))
                {
                    File.Copy((projPathArg + "\\Backup\\ir.sdf"), KMDCreate.LocalAppDirectory + "\\ir.sdf");
                    KMDCreate.DocumentIrDatabase = new DatabaseIO(KMDCreate.LocalAppDirectory + "\\ir.sdf");
                }
                this.Refresh();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Recursively copies a directory tree, creating the target and overwriting files that
        /// already exist. Each directory starts its own progress subtask sized to its file count,
        /// so _singleProgressBar must already exist. The method returns true whenever it finishes,
        /// and copy errors are thrown rather than returned.
        /// </summary>
        private bool CopyAll(DirectoryInfo source, DirectoryInfo target, Progressmode modeArg)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into that directory.
            FileInfo[] actualFiles = source.GetFiles();
            string linkStr = "Kopieer bestanden van bestand van: \"" + target.Name + "\"";
            _singleProgressBar.StartSubTask(linkStr, modeArg, actualFiles.Length);
            int x = 0;
            foreach (FileInfo fi in actualFiles)
            {
                // The read-only flag is cleared on the source file itself before it is copied.
                fi.IsReadOnly = false;
                FileInfo newFile = fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                _singleProgressBar.SetSubArgs(fi.Name, x++);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir, modeArg);
            }
            return true;
        }

        /// <summary>
        /// Replaces the working copy with the set at projPathArg. It returns false, copying
        /// nothing, when the old working directory cannot be deleted. After the tree, the sibling
        /// .kdf file is copied if present, so C:\Sets\Demo.kdf goes to
        /// &lt;ProjectDirectory&gt;.kdf.
        /// </summary>
        public bool CopyProjectFilesToTempProject(string projPathArg, Progressmode modeArg)
        {
            if (deleteDocument(KMDCreate.ProjectDirectory))
            {
                DirectoryInfo source = new DirectoryInfo(projPathArg);
                DirectoryInfo target = new DirectoryInfo(KMDCreate.ProjectDirectory);
                CopyAll(source, target, modeArg);
                //copy kdf
                if (File.Exists(projPathArg + ".kdf"))
                    File.Copy(projPathArg + ".kdf", KMDCreate.ProjectDirectory + ".kdf");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the working copy in ProjectDirectory and passes on deleteDocument's result.
        /// </summary>
        private bool deleteTempProject()
        {
            return deleteDocument(KMDCreate.ProjectDirectory);
        }

        #endregion //Methods

        #region Unload Methods

        /// <summary>
        /// Runs ExplicitCleanUp and then disposes each loaded document. The list itself is not
        /// cleared here, which CloseCurrentProject does.
        /// </summary>
        public void DocumentUnload()
        {
            ExplicitCleanUp();

            if (loadedDocs != null)
                if (loadedDocs.Count > 0)
                    for (int i = 0; i < loadedDocs.Count; i++)
                        loadedDocs[i].Dispose();
        }
        #endregion
    }
}
