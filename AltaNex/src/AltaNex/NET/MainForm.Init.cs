/*
 * Startup and command handling for the main editor window. Init builds the page navigator and page
 * list, loads license and user files, and wires the quick-add events. It then offers to restore a
 * project left behind by an unclean shutdown, picks a window layout from the primary screen size,
 * and opens any document requested on the command line. The Handle* methods act on the active
 * page, cell or selection through the shared KMDCreate state; they first call the UserAction hooks
 * so parameters can be recorded or replayed, then mark cells and the document as changed and
 * refresh. setEditorMode and setDeviceType size and style the form and keep ModeEditor and the
 * page navigator in step, while SendToT3 finds the target drive for the open set's device type by
 * probing for identifying files.
 */
namespace AltaNex.NET
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Management;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using Rebex.IO.Compression;
    using AltaNex.NET;
    using AltaNex.NET.DataStructure;
    using AltaNex.NET.PropertyEditors;
    using CustomExtensions;
    using log4net;
    using log4net.Appender;
    using System.Diagnostics;
    using System.Net.Mail;
    using System.Reflection;
    using System.Resources;
    using System.Xml.Serialization;
    using IRDatabaseLib;
    using dalrebex;
    using NAudio.Wave;
    using Common;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Shared logger for every MainForm instance, named after the type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(MainForm));

        /// <summary>
        /// The attribute targets the compiler-generated backing field of the event, so a serializer
        /// skips the subscribed delegates; the same holds for the two events below.
        /// </summary>
        [field: NonSerialized]
        private event PageForm.QuickAddActionHandler QuickAddAction;

        [field: NonSerialized]
        private event PageForm.QuickAddElementHandler QuickAddElement;

        [field: NonSerialized]
        private event PageForm.QuickAddInputAreaHandler QuickAddInputArea;

        /// <summary>
        /// Builds the form's runtime state in a fixed order; later steps rely on earlier ones, e.g.
        /// the page list is sized from the navigator and setEditorMode forwards to the navigator
        /// once it exists.
        /// </summary>
        public void Init()
        {
            // The IR database is opened only when its SDF file is present; otherwise
            // CreateIrDatabase keeps whatever value it had.
            if (File.Exists(KMDCreate.LocalAppDirectory + @"\IrCreate.SDF"))
                KMDCreate.CreateIrDatabase = new DatabaseIO(KMDCreate.LocalAppDirectory + @"\IrCreate.SDF");

            _singleProgressBar = new SingleProgressBarCompact();

            // Set directly rather than through setEditorMode, because _pageNavigator does not
            // exist yet; the real layout is chosen later from the screen size.
            ModeEditor = EditorMode.MiniLaptop;

            _pageNavigator = new PageNavigator(this);
            _pageNavigator.Dock = DockStyle.Right;
            Controls.Add(_pageNavigator);

            // Vertical offset at which the page list starts inside the navigator, leaving the area
            // above it free.
            int navSplitterY = 72;

            _pageList = new PageList(this);
            _pageList.TabIndex = 3;
            _pageList.Document = null;
            _pageList.Location = new Point(5, navSplitterY);
            // The list takes the navigator's full width and the height below the offset; with Dock
            // None it keeps this size rather than filling the parent.
            _pageList.Size = new Size(_pageNavigator.Width, (_pageNavigator.Height - navSplitterY));
            _pageList.Dock = DockStyle.None;
            _pageNavigator.Controls.Add(_pageList);

            // Load License file
            int licenseState = LoadLicenseFile();
            // The user file is loaded only when the license load returns a positive state; zero or
            // a negative value skips it.
            if (licenseState > 0) LoadUserFile();

            // Both type-converter helpers get a reference to this form, so they must be set before
            // any property editing begins.
            ImageContentEditor.SetMainForm(this);
            ImageContentFileTypeConverter.SetMainForm(this);

            toolInfo.Checked = false;
            menuInfo.Checked = Properties.Settings.Default.ShowInfo;

            // The three quick-add events are raised and handled by this same form, so raising them
            // routes straight into the pageForm_* handlers.
            this.QuickAddAction += new PageForm.QuickAddActionHandler(this.pageForm_QuickAddAction);
            this.QuickAddElement += new PageForm.QuickAddElementHandler(this.pageForm_QuickAddElement);
            this.QuickAddInputArea += new PageForm.QuickAddInputAreaHandler(this.pageForm_QuickAddInputArea);

            this.ResizeRedraw = false;

            // Maps each user-choosable key's XML enum value to its description; a later key with
            // the same XML value overwrites the earlier entry.
            KMDCreate.KeyBoardParameterMap = new Dictionary<string, string>();
            List<KeyboardEnum> keybs = Extensions.GetUserChoosableKeyboardKeys();
            foreach (KeyboardEnum keb in keybs)
                KMDCreate.KeyBoardParameterMap[keb.GetXmlEnumValue()] = keb.GetDescription();

            autoSaveTimer.Start();
            // An existing project directory at startup is treated as a sign that the previous
            // session did not shut down cleanly; the Dutch prompt asks whether to restore that
            // document.
            if (Directory.Exists(KMDCreate.ProjectDirectory))
            {
                DialogResult result = MessageBox.Show("Systeem niet correct afgesloten. Document herstellen?", "",
                                                      MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    if (LoadSet(KMDCreate.ProjectDirectory))
                    {
                        // The device license is read from PathOfSet before it is cleared below, so
                        // this order must stay.
                        if (KMDCreate.Doc.LoadDeviceLicenseFile(KMDCreate.PathOfSet + @"\LicenceSettings.LIC"))
                            KMDCreate.Doc.IsDevice = true;
                        // The restored set takes its stored document name, or the fallback name
                        // "Herstelde set" when that name is null or empty.
                        if (!String.IsNullOrEmpty(KMDCreate.Doc.docRefs.DocName))
                            KMDCreate.Doc.Name = KMDCreate.Doc.docRefs.DocName;
                        else KMDCreate.Doc.Name = "Herstelde set";
                        KMDCreate.PathOfSet = String.Empty;
                    }
                }
                else
                {
                    // Declining removes the temporary project and recreates both wave directories
                    // empty, the same reset done when no project was left behind.
                    deleteTempProject();
                    Directory.Delete(KMDCreate.ProjectWaveDirectory, true);
                    Directory.CreateDirectory(KMDCreate.ProjectWaveDirectory);
                    Directory.Delete(KMDCreate.ProjectKMDWaveDirectory, true);
                    Directory.CreateDirectory(KMDCreate.ProjectKMDWaveDirectory);
                }
            }
            else
            {
                Directory.Delete(KMDCreate.ProjectWaveDirectory, true);
                Directory.CreateDirectory(KMDCreate.ProjectWaveDirectory);
                Directory.Delete(KMDCreate.ProjectKMDWaveDirectory, true);
                Directory.CreateDirectory(KMDCreate.ProjectKMDWaveDirectory);
            }
            #region config from command line

            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // Both limits are strict: a 1024x600 screen gets MiniLaptop, while 1280x800 gets
            // Desktop.
            if (bounds.Width > 1024 && bounds.Height > 600)
            {
                setEditorMode(EditorMode.Desktop);
            }
            else
            {
                setEditorMode(EditorMode.MiniLaptop);
            }
            // The three direct-open flags are tested in order, so only the first set flag takes
            // effect.
            if (KMDCreate.OpenDirect)
            {
                //load kdf
                LoadDocument(KMDCreate.OpenDirectKdfName, KMDCreate.OpenDirectKdfPath + @"\");
            }
            else if (KMDCreate.OpenDirectZip)
            {
                HandelLoadToGoZip();
            }
            else if (KMDCreate.OpenDirectXml)
            {
                HandelLoadToGoXml();
            }
            #endregion
        }

        public object SelectedObject
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (SelectedObject != null && !String.IsNullOrEmpty(_currentPropertyName))
                    {
                        GridItem gi = null;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search for the first grid item with the given label and type; with a null
        /// start it climbs from the selected item to the root, so the whole grid is searched.
        /// </summary>
        public bool FindGridItemInPropertyGrid(PropertyGrid PropertyGrid, GridItem StartSearchFrom, GridItemType Type, string Label, out GridItem FoundItem)
        {
            GridItem item = StartSearchFrom; // root == null
            if (item == null)
            {
                item = PropertyGrid.SelectedGridItem;
                while (item.Parent != null)
                {
                    item = item.Parent;
                }
            }
            if (item != null)
            {
                // The start item itself is checked before its children, then each child is matched
                // and, if it has children, searched recursively before moving to the next sibling.
                if (item.Label == Label && item.GridItemType == Type)
                {
                    FoundItem = item; return true;
                }
                foreach (GridItem SearchInChildItem in item.GridItems)
                {
                    if (SearchInChildItem.Label == Label && SearchInChildItem.GridItemType == Type)
                    {
                        FoundItem = SearchInChildItem; return true;
                    }
                    if (SearchInChildItem.GridItems != null && SearchInChildItem.GridItems.Count > 0)
                        if (FindGridItemInPropertyGrid(PropertyGrid, SearchInChildItem, Type, Label, out FoundItem)) return true;
                }
            }
            // Reached only when nothing in the searched subtree matched; FoundItem is then null.
            FoundItem = null; return false;
        }

        private void HandleMainFormPropertyChanged(object sender)
        {
            if (sender == SelectedObject)
                SelectedObject = sender;
            Refresh();
        }

        public int ToolStripWidth
        {
            get { return toolStripSide.Width; }
        }

        /// <summary>
        /// True for any of the six audio record modes; every other mode counts as not recording
        /// audio.
        /// </summary>
        public bool IsRecordingAudio()
        {
            if (_recordMode == RecordMode.Audio || _recordMode == RecordMode.Audio0 || _recordMode == RecordMode.Audio1 || _recordMode == RecordMode.Audio2 || _recordMode == RecordMode.Audio3 || _recordMode == RecordMode.Audio4)
                return true;
            else return false;
        }

        /// <summary>
        /// Returns the zero-based index of the first selected page. With zero or one page it
        /// returns 0 without looking, and when no page is selected the count reaches Pages.Count,
        /// e.g. 5 for five pages.
        /// </summary>
        public int getSelectedPage()
        {
            int pageCounter = 0;

            if (Document != null && 1 < Document.Pages.Count)
            {
                foreach (Page page1 in Document.Pages)
                {
                    if (page1.Selected)
                    {
                        break;
                    }

                    pageCounter++;
                }
            }
            return pageCounter;
        }

        /// <summary>
        /// Same scheme for cells on the given page: index of the first selected cell, or
        /// Cells.Count when none is selected, and 0 for an empty page.
        /// </summary>
        public int getSelectedCell(int pageIndex)
        {
            int cellCounter = 0;

            if (0 < Document.Pages[pageIndex].Cells.Count)
            {
                foreach (Cell cell1 in Document.Pages[pageIndex].Cells)
                {
                    if (cell1.Selected)
                    {
                        break;
                    }

                    cellCounter++;
                }
            }
            return cellCounter;
        }

        /// <summary>
        /// Stores the device type globally, then sizes the window for it.
        /// </summary>
        public void setDeviceType(DeviceType typeArg)
        {
            Common.Device = typeArg;
            switch (Common.Device)
            {
                case DeviceType.T3ToGo:
                case DeviceType.T3ToGoFullHd:
                case DeviceType.PCDocument:
                case DeviceType.T4_FullHD:
                case DeviceType.T4_WXGA_WIDE:
                case DeviceType.T4_EYE_PRO4:
                case DeviceType.ToGoWUXGA:
                    // For these device types a sizable (Desktop-mode) window keeps its size; a
                    // borderless one is stretched over the primary screen's working area at the
                    // origin.
                    if (this.FormBorderStyle == FormBorderStyle.Sizable)
                    {
                        return;
                    }
                    else
                    {
                        // The primary screen's working area (WinForms: WPF's SystemParameters
                        // does not load under Mono).
                        double height = Screen.PrimaryScreen.WorkingArea.Height;
                        double width = Screen.PrimaryScreen.WorkingArea.Width;
                        this.ClientSize = new Size((int)width, (int)height);
                        this.Location = new Point(0, 0);
                    }
                    break;
                case DeviceType.T3ToGoPortrait:
                case DeviceType.T3ToGoWide:
                default:
                    // The client area is 216 pixels wider than the device resolution and at least
                    // 600 high: 800x480 gives 1016x600, while 1024x768 gives 1240x768.
                    if (Common.VerticalResolution > 600)
                        this.ClientSize = new Size((Common.HorizontalResolution + 216), Common.VerticalResolution);
                    else this.ClientSize = new Size((Common.HorizontalResolution + 216), 600);
                    break;
            }
        }

        public List<DataStructure.Document> loadedDocs
        {
            get { return _loadedDocs; }
            set { _loadedDocs = value; }
        }

        public bool navThruPages
        {
            get { return _navThruPages; }
        }

        /// <summary>
        /// Applies the border style, size and toolbar set for a mode. The desktop-style modes show
        /// the side toolbar and the touch modes show the touch toolbar. Any other enum value
        /// changes no layout but is still stored in ModeEditor.
        /// </summary>
        public void setEditorMode(EditorMode modeArg)
        {
            switch (modeArg)
            {
                case EditorMode.Desktop:
                    FormBorderStyle = FormBorderStyle.Sizable;
                    // Only Desktop mode has a title bar, so only it writes the version into the
                    // title.
                    ShowVersion();
                    toolStripSide.Visible = true;
                    toolStripSide.Enabled = true;
                    toolStripTouch.Visible = false;
                    toolStripTouch.Enabled = false;
                    break;
                case EditorMode.MiniLaptop:
                    FormBorderStyle = FormBorderStyle.None;
                    WindowState = FormWindowState.Normal;
                    this.Width = 1024;
                    this.Height = 600;
                    toolStripSide.Visible = true;
                    toolStripSide.Enabled = true;
                    toolStripTouch.Visible = false;
                    toolStripTouch.Enabled = false;
                    break;
                case EditorMode.ToGo8Touch:
                    FormBorderStyle = FormBorderStyle.None;
                    WindowState = FormWindowState.Normal;
                    toolStripSide.Visible = false;
                    toolStripSide.Enabled = false;
                    toolStripTouch.Visible = true;
                    toolStripTouch.Enabled = true;
                    this.Width = 1280;
                    this.Height = 800;
                    DesktopLocation = new Point(0, 0);
                    break;
                case EditorMode.ToGo11Touch:
                    FormBorderStyle = FormBorderStyle.None;
                    WindowState = FormWindowState.Normal;
                    toolStripSide.Visible = false;
                    toolStripSide.Enabled = false;
                    toolStripTouch.Visible = true;
                    toolStripTouch.Enabled = true;
                    this.Width = 1920;
                    this.Height = 1080;
                    DesktopLocation = new Point(0, 0);
                    break;

            }
            // ModeEditor is updated after the layout, and the navigator is told only when it has
            // been created.
            ModeEditor = modeArg;
            if (_pageNavigator != null)
                _pageNavigator.setEditorMode(modeArg);
        }

        private void ShowVersion()
        {
            Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            Assembly exeAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo file = FileVersionInfo.GetVersionInfo(exeAssembly.Location);
            string fileVersion = file.FileVersion;
            string productVersion = file.ProductVersion;
            string version = String.Format("V{0}.{1} (build {2}.{3})", file.FileMajorPart, file.FileMinorPart, file.FileBuildPart, file.FilePrivatePart);
            Debug.WriteLine(version);
            string text;
            text = text = $"KMDCreate Versie: {file.FileMajorPart}.{file.FileMinorPart}";
            if (file.FileBuildPart > 0) text += " BETA " + file.FileBuildPart;
            if (file.FilePrivatePart > 0) text += " Fix " + file.FilePrivatePart;
            // The build time is derived from the assembly version: Build counts days after the
            // base date and Revision counts two-second steps. Build 10, Revision 1800 therefore
            // means ten days plus 3600 seconds, one hour after midnight.
            DateTime buildDateTime =
                new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * currentVersion.Build +
                TimeSpan.TicksPerSecond * 2 * currentVersion.Revision));
            // daylight check
            if (TimeZone.IsDaylightSavingTime(buildDateTime, TimeZone.CurrentTimeZone.GetDaylightChanges(buildDateTime.Year)))
                buildDateTime = buildDateTime.AddHours(1);
            text = text + " Build Date " + buildDateTime.ToString();
            this.Text = text;
        }

        /// <summary>
        /// Clears whatever is selected on the active page. The type test is exact, so a subclass of
        /// these types matches no branch and nothing is erased, though the document is still marked
        /// changed.
        /// </summary>
        public void HandleErase()
        {
            UserAction.HandleActivePage();
            UserAction.HandleSelection();

            Page page = KMDCreate.GetActivePage();
            Type selectionType = page.Selection.GetType();
            if (selectionType == typeof(InputArea))
            {
                // An input area is removed through the last clicked page form, and is left alone
                // when no page form has been clicked.
                if (KMDCreate.LastClickedPF != null)
                    KMDCreate.LastClickedPF.removeIA((InputArea)page.Selection);
            }
            else if (selectionType == typeof(Cell))
                CellErase((Cell)page.Selection);
            else if (selectionType == typeof(RangeSelection))
            {
                RangeSelection rangeSelection = (RangeSelection)page.Selection;
                foreach (Cell cell1 in rangeSelection.Cells)
                    CellErase(cell1);
            }
            KMDCreate.Doc._hasChanged = true;
            Refresh();
        }

        /// <summary>
        /// Merges the active range into one mega cell, starting at its first cell and keeping its
        /// column and row span. Nothing changes or refreshes when the page rejects that shape.
        /// </summary>
        public void HandleCombineCells()
        {
            UserAction.HandleActivePage();
            Page page = KMDCreate.GetActivePage();
            UserAction.HandleSelection();
            RangeSelection rangeSelection = KMDCreate.GetActiveRange();
            Cell firstCell = rangeSelection.FirstCell;
            int columnSpan = rangeSelection.Dimensions.ColumnSpan;
            int rowSpan = rangeSelection.Dimensions.RowSpan;
            if (page.MegaCellPossible(firstCell, columnSpan, rowSpan))
            {
                firstCell = page.CreateMegaCell(firstCell, columnSpan, rowSpan);
                // The subject is moved to the new mega cell's index, since the returned cell
                // replaces the first cell of the range.
                KMDCreate.AppFrm.setSubject(page, firstCell.CellIndex);
                Refresh();
            }
        }

        /// <summary>
        /// Splits the active cell back into single cells; only the page form is repainted, not the
        /// whole main form.
        /// </summary>
        public void HandleSplitMegaCell()
        {
            UserAction.HandleActivePage();
            Page page = KMDCreate.GetActivePage();
            UserAction.HandleActiveCell();
            page.SplitMegaCell(KMDCreate.GetActiveCell());
            page.pageForm.Refresh();
        }

        /// <summary>
        /// During playback the recorded theme name replaces the argument, and the name in use is
        /// recorded either way so a replay applies the same theme.
        /// </summary>
        public void HandleApplyThemeToRange(string themeNameArg)
        {
            UserAction.HandleActivePage();

            string themeName = themeNameArg;

            if (UserAction.Playing)
                themeName = UserAction.PlayParameter();
            UserAction.RecordParameter(themeName);

            UserAction.HandleSelection();
            RangeSelection rangeSelection = KMDCreate.GetActiveRange();
            if (rangeSelection != null)
            {
                // A cell counts as manually adjusted when any element has a non-null text
                // alignment, picture mode, picture size mode or picture alignment.
                bool found = false;
                foreach (Cell cell in rangeSelection.Cells)
                {
                    foreach (Element element in cell.Elements)
                    {
                        if (element.TextAlignment != null)
                            found = true;
                        if (element.pictureMode != null)
                            found = true;
                        if (element.pictureSizeMode != null)
                            found = true;
                        if (element.PictureAlignment != null)
                            found = true;
                    }
                }
                if (found)
                {
                    DialogResult dialogResult = MessageBox.Show("Thema worden toegepast op handmatige aangepaste cellen Doorgaan?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    // Declining leaves the whole range untouched and returns without a refresh;
                    // accepting resets every element's manual settings before the theme is added.
                    if (dialogResult != DialogResult.Yes)
                        return;

                    foreach (Cell cell in rangeSelection.Cells)
                    {
                        foreach (Element element in cell.Elements)
                        {
                            element.ResetForThema();
                        }
                        cell.AddLibTheme(themeName);
                        cell._hasChanged = true;
                    }
                }
                else
                {
                    foreach (Cell cell in rangeSelection.Cells)
                    {
                        cell.AddLibTheme(themeName);
                        cell._hasChanged = true;
                    }
                }
                KMDCreate.Doc._hasChanged = true;
            }
            else
            {
                // Without a range the theme goes to the active cell alone, using the same
                // manual-adjustment check; nothing happens when there is no active cell.
                Cell actCell = KMDCreate.GetActiveCell();
                if (actCell != null)
                {
                    bool found = false;
                    foreach (Element element in actCell.Elements)
                    {
                        if (element.TextAlignment != null)
                            found = true;
                        if (element.pictureMode != null)
                            found = true;
                        if (element.pictureSizeMode != null)
                            found = true;
                        if (element.PictureAlignment != null)
                            found = true;
                    }
                    if (found)
                    {
                        DialogResult dialogResult = MessageBox.Show("Thema worden toegepast op handmatige aangepaste cell Doorgaan?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (dialogResult != DialogResult.Yes)
                            return;
                        foreach (Element element in actCell.Elements)
                        {
                            element.ResetForThema();
                        }
                    }
                    actCell.AddLibTheme(themeName);
                    actCell._hasChanged = true;
                    KMDCreate.Doc._hasChanged = true;
                }
            }
            Refresh();
        }

        /// <summary>
        /// Opens the property editor that fits the selection. An input area edits the cell under
        /// it, a non-empty range edits from its first cell when range selection is on, and
        /// everything else edits the active cell.
        /// </summary>
        public void HandleQuickProperties()
        {
            UserAction.HandleActivePage();
            Page page = KMDCreate.GetActivePage();
            UserAction.HandleSelection();
            Type selectionType = page.Selection.GetType();
            if (selectionType == typeof(InputArea))
            {
                InputArea ia = page.Selection as InputArea;
                Cell cell = ia.Parent.GetCellAt(ia.Column, ia.Row);
                page.pageForm.BringUpEditor(cell, EditMode.InputAreaPropertyEdit);
            }
            else
            {
                RangeSelection rs = page.Selection as RangeSelection;
                if ((KMDCreate.SelectRange) && (rs != null) && (rs.Count > 0))
                    page.pageForm.BringUpEditor(rs.FirstCell, EditMode.CellRangePropertyEdit);
                else page.pageForm.BringUpEditor(KMDCreate.GetActiveCell(), EditMode.CellPropertyEdit);
            }
        }

        /// <summary>
        /// The scan index comes from the dialog, or from the recorded parameter during playback; it
        /// is recorded afterwards so a replay sets the same value.
        /// </summary>
        public void HandleQuickScanIndex()
        {
            UserAction.HandleActivePage();
            Page page = KMDCreate.GetActivePage();
            UserAction.HandleActiveCell();
            Cell cell = KMDCreate.GetActiveCell();
            ScanIndexEditorForm scanIndexEditor;

            if (!UserAction.Playing)
            {
                scanIndexEditor = new ScanIndexEditorForm(cell, page._scanCount);
                scanIndexEditor.ShowDialog();
            }

            else cell.ScanIndex = Convert.ToInt32(UserAction.PlayParameter());

            UserAction.RecordParameter(cell.ScanIndex.ToString());

            // Choosing the page's next free index advances it: with _scanCount 4, choosing 4 makes
            // it 5, while choosing 2 leaves it at 4.
            if (cell.ScanIndex == page._scanCount)
                page._scanCount++;
            page.pageForm.Refresh();
        }

        public void HandleQuickAttributes()
        {
            UserAction.HandleActivePage();
            UserAction.HandleActiveCell();
            Cell cell = KMDCreate.GetActiveCell();

            // Interactive runs edit the cell in a dialog; playback copies attributes from the
            // recorded cell, and the result is saved for recording in both cases.
            if (!UserAction.Playing)
            {
                AttributesEditorForm attributesEditor = new AttributesEditorForm(cell);
                attributesEditor.ShowDialog();
            } else cell.CopyAttributes(UserAction.RestoreCell());

            UserAction.SaveCell(cell);
        }

        public void HandleQuickEdit()
        {
            UserAction.HandleActivePage();
            Page page = KMDCreate.GetActivePage();
            UserAction.HandleActiveCell();
            Cell cell = KMDCreate.GetActiveCell();
            // Editing is skipped while a real range is active. Desktop and MiniLaptop use the
            // standard cell editor, and the touch modes use the touch editor.
            if (!KMDCreate.RealRangeActive())
            {
                if ((KMDCreate.AppFrm.ModeEditor == EditorMode.Desktop) || (KMDCreate.AppFrm.ModeEditor == EditorMode.MiniLaptop))
                    page.pageForm.BringUpEditor(cell, EditMode.CellEdit);
                else page.pageForm.BringUpEditor(cell, EditMode.CellEditTouch);
                page.pageForm.Refresh();
            }
        }

        private void CellErase(Cell cellArg)
        {
            // Reference counts are updated from the cell while it still holds its content, before
            // Clear empties it.
            KMDCreate.Doc.docRefs.UpdateRefCount(cellArg, false);
            cellArg.Clear();
            cellArg._hasChanged = true;
        }

        /// <summary>
        /// Runs only when the open project has been closed. It unpacks the T3 backup from a QUABEZO
        /// USB stick into the local app directory, then loads its action references and the set.
        /// </summary>
        private void HandleLoadT3Document()
        {
            if (HandleCloseProject())
            {
                Cursor.Current = Cursors.WaitCursor;
                string driveUsb = DetectQUABEZOUsbDrive();
                if (driveUsb == string.Empty)
                {
                    MessageBox.Show("Er werd geen QUABEZO USB-Stick gevonden", "Laden T3 document afgebroken",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // The path is joined without a separator, so the detected drive string must
                    // end with one, e.g. "E:\" gives "E:\Backup\T3DataSet.zip".
                    string srcPath = driveUsb + @"Backup\T3DataSet.zip";
                    SafeArchive.SafeUnpack(srcPath, KMDCreate.LocalAppDirectory, "Importeren T3 document afgebroken");
                    Document.LoadT3ActionRefs(KMDCreate.ProjectDirectory);
                    LoadSet(KMDCreate.ProjectDirectory);
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void HandleSendToT3()
        {
            SaveDocument(SaveMethode.SendToT3);
        }

        /// <summary>
        /// Finds the drive to send the open set to and returns whether sending may go on.
        /// myDeviceFile is set only when a device-specific info file was matched, and it is left
        /// empty for generic fallbacks.
        /// </summary>
        private bool SendToT3(out string myDeviceFile, out string driveToUse)
        {
            myDeviceFile = string.Empty;
            driveToUse = string.Empty;
            if (KMDCreate.Doc != null)
            {
                switch (KMDCreate.Doc.docRefs.DeviceType)
                {
                    case DeviceType.T3:
                    default:
                        // A progress window is created on first use and restarted with a new task
                        // title afterwards; each device branch does the same.
                        if (_singleProgressBar == null)
                            _singleProgressBar = new SingleProgressBarCompact("Verzenden naar T3", Progressmode.None);
                        else
                            _singleProgressBar.StartTask("Verzenden naar T3", Progressmode.Message);
                        _singleProgressBar.Show();
                        // A T3 is first looked for by an info file carrying the set's serial
                        // number; any QUABEZO USB drive is used as a fallback, and then
                        // myDeviceFile stays empty.
                        string deviceFile = "T3_" + KMDCreate.Doc.SerialNumber + ".info";
                        driveToUse = DetectDriveWithIdFile(deviceFile);
                        if (driveToUse != string.Empty)
                            myDeviceFile = deviceFile;
                        else driveToUse = DetectQUABEZOUsbDrive();
                        if (driveToUse == string.Empty)
                        {
                            _singleProgressBar.SetSubArgs("Er werd geen QUABEZO USB-Stick gevonden", "Verzenden naar T3 afgebroken", Progressmode.Exclamation);
                            return false;
                        }
                        break;
                    case DeviceType.T3ToGo:
                    case DeviceType.T3ToGoPortrait:
                    case DeviceType.T3ToGoWide:
                    case DeviceType.PCDocument:
                    case DeviceType.T4_FullHD:
                    case DeviceType.T4_WXGA_WIDE:
                    case DeviceType.T4_EYE_PRO4:
                    case DeviceType.ToGoWUXGA:
                        if (_singleProgressBar == null)
                            _singleProgressBar = new SingleProgressBarCompact("Verzenden naar T3 ToGo", Progressmode.None);
                        else
                            _singleProgressBar.StartTask("Verzenden naar T3 ToGo", Progressmode.Message);
                        _singleProgressBar.Show();
                        // ToGo-type devices are probed in order: the generic T3ToGo.info, then the
                        // serial-specific info file, then T3ToGo.id. Only the two info files set
                        // myDeviceFile.
                        driveToUse = DetectDriveWithIdFile("T3ToGo.info");
                        if (driveToUse == string.Empty)
                        {
                            string deviceInfoFile = "T3ToGo_" + KMDCreate.Doc.SerialNumber + ".info";
                            driveToUse = DetectDriveWithIdFile(deviceInfoFile);
                            if (driveToUse == string.Empty)
                            {
                                driveToUse = DetectDriveWithIdFile("T3ToGo.id");
                                if (driveToUse == string.Empty)
                                {
                                    _singleProgressBar.SetSubArgs("T3 ToGo SD Card of\r\nUSB Stick\n\rniet gevonden",
                                        Progressmode.Error);
                                    return false;
                                }
                            }
                            else myDeviceFile = deviceInfoFile;
                        }
                        else myDeviceFile = "T3ToGo.info";
                        break;
                    case DeviceType.T3MicroLandscape:
                    case DeviceType.T3MicroPortrait:
                        if (_singleProgressBar == null)
                            _singleProgressBar = new SingleProgressBarCompact("Verzenden naar T3 Micro", Progressmode.None);
                        else
                            _singleProgressBar.StartTask("Verzenden naar T3 Micro", Progressmode.Message);
                        _singleProgressBar.Show();
                        // A micro is found by T3Micro.info first and t3micro.id second; only the
                        // info file sets myDeviceFile.
                        driveToUse = DetectDriveWithIdFile("T3Micro.info");
                        if (driveToUse != string.Empty)
                            myDeviceFile = "T3Micro.info";
                        else driveToUse = DetectDriveWithIdFile("t3micro.id");
                        if(driveToUse == string.Empty)
                        {
                            DialogResult dialogResult = MessageBox.Show("T3 micro niet verbonden. Sluit micro aan op de PC. \nSelecteer vervolgens de 'Verbinden met PC' optie in het micro menu.",
                                "Verbindingsprobleem T3 micro", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                            return false;
                        }
                        break;
                }
                // A device-specific info file accepts only a set marked as a device set, while a
                // drive found by a generic id file or USB detection accepts any set; e.g. a drive
                // with only T3ToGo.id returns true whatever IsDevice is.
                if (!String.IsNullOrEmpty(myDeviceFile))
                {
                    if (KMDCreate.Doc.IsDevice)
                    {
                        return true;
                    }
                    else
                    {
                        if (myDeviceFile == "T3Micro.info")
                            _singleProgressBar.SetSubArgs("Geopende set is geen T3 micro apparaat set", "Verzenden naar T3 micro afgebroken", Progressmode.Exclamation);
                        else
                            _singleProgressBar.SetSubArgs("Geopende set is geen T3 apparaat set", "Verzenden naar T3 afgebroken", Progressmode.Exclamation);
                        return false;
                    }
                }
                else
                    return true;
            }
            else
                return false;
        }
    }
}
