/*
 * Menu, toolbar and context-menu handlers of the main window, together with the thin event methods
 * that forward clicks to them. Import handlers locate a drive by a marker file and unpack zip
 * archives from it into the library or application folders. Page and cell editors change the
 * active page or cell held in KMDCreate, set the matching _hasChanged flag, then repaint and
 * redraw the page thumbnail. Most editors follow one record/playback protocol with UserAction:
 * interactively they show a dialog and record "Ok" or "Cancel" followed by the chosen values, and
 * during playback they read those same values back through PlayParameter in exactly the same
 * order, so the record and play sequences of each handler must be changed together.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    public partial class MainForm : Form
    {
        #region toolStrip menu handling

        /// <summary>
        /// Import the library
        /// </summary>
        private void HandleImportLibrary()
        {
            // Turns false as soon as any single archive fails to unpack, and stays false; the
            // success message further down appears only when every attempted set unpacked.
            bool unpackEverythingOk = true;
            string oneSet;
            // Cursor.Current only changes the cursor until the next message processing, so it
            // covers the synchronous work below.
            Cursor.Current = Cursors.WaitCursor;            

            // The detector returns the drive root with a trailing separator, for example "E:\", or
            // an empty string when no drive holds the marker file, so folder names are appended
            // directly without a separator.
            String usbQUABEZODrive = DetectQUABEZOUsbDrive();
            if (usbQUABEZODrive == string.Empty)
            {
                MessageBox.Show("Er werd geen QUABEZO USB-Stick gevonden", "Importeren bibliotheek set afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // When the stick has no Library folder, nothing is imported and no message is
                // shown.
                if (Directory.Exists(usbQUABEZODrive + "KMDgII\\Library"))
                {
                    // Each zip archive in the Library folder is treated as one library set.
                    string[] files = Directory.GetFiles(usbQUABEZODrive + "KMDgII\\Library", "*.zip");
                    foreach(string oneFile in files)
                    {
                        FileInfo fileInfo = new FileInfo(oneFile);
                        oneSet = fileInfo.Name;
                        // Strips the four characters of ".zip" to get the set name, e.g.
                        // "Basis.zip" gives "Basis".
                        oneSet = oneSet.Substring(0, oneSet.Length - 4);   // remove ".zip"
                        // localPath is only used to detect an existing set; the archive itself is
                        // unpacked into LibraryDirectory, not into localPath.
                        String localPath = KMDCreate.LibraryDirectory + oneSet;
                        bool unpack = true;
                        if (Directory.Exists(localPath))
                        {
                            // Yes overwrites this set, No skips just this set and goes on with the
                            // next archive, and Cancel leaves the whole import at once without the
                            // final success message.
                            DialogResult resultMsg = MessageBox.Show("Bibliotheek set '" + oneSet + "' bestaat al. Overschrijven?",
                                "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (resultMsg == DialogResult.No) unpack = false;
                            else if (resultMsg == DialogResult.Cancel) return;
                        }
                        if (unpack)
                        {
                            // Rebuilds the same path as oneFile from the stick root and the set
                            // name.
                            String sourcePath = usbQUABEZODrive + "KMDgII\\Library\\" + oneSet + ".zip";
                            // SafeUnpack's boolean result is what marks this set as failed; the
                            // caption string is passed along to it.
                            if (!SafeArchive.SafeUnpack(sourcePath, KMDCreate.LibraryDirectory, "Importeren bibilotheek set afgebroken"))
                                unpackEverythingOk = false;
                        }
                    }  // foreach (string oneFile in files)
                    // Shown only when no unpack in the loop returned false; skipped sets do not
                    // count as failures.
                    if (unpackEverythingOk)
                        MessageBox.Show("De bibliotheek is successvol van de USB-Stick geladen", "Importeren bibliotheek geslaagd",
                                                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // The default cursor is restored only on this branch, after the loop has
                    // finished.
                    Cursor.Current = Cursors.Default;

                }  // if (Directory.Exists(usbQUABEZODrive + "KMDgII\\Library"))
            }  // else of : if (usbQUABEZODrive == string.Empty)
        }  // private void HandleImportLibrary()

        /// <summary>
        /// Import a library set
        /// </summary>
        /// <param name="documentName"></param>
        private void HandleImportLibrarySet(String documentName)
        {
            // Only used to find out whether the set already exists locally, which decides whether
            // to ask before overwriting.
            String localPath = KMDCreate.LibraryDirectory + documentName;
            String unzipPath = KMDCreate.LocalAppDirectory + "\\saveUnpack\\" + documentName;

            Cursor.Current = Cursors.WaitCursor;

            //
            // Check if there's a drive available with the file "quabezo.id"
            //
            String usbQUABEZODrive = DetectQUABEZOUsbDrive();
            // No marker drive found: warn and stop without touching the library.
            if (usbQUABEZODrive == string.Empty)
            {
                MessageBox.Show("Er werd geen QUABEZO USB-Stick gevonden", "Importeren bibliotheek set afgebroken",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {

                // check if document already exists
                if (Directory.Exists(localPath))
                {
                    // Here only Yes or No is offered; No stops the import before anything is
                    // unpacked.
                    DialogResult resultMsg = MessageBox.Show("Set '" + documentName + "' bestaat al. Overschrijven?",
                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (resultMsg == DialogResult.No) return;
                }

                // unpack from usb
                String sourcePath = usbQUABEZODrive + "KMDgII\\Libraries\\" + documentName + ".zip";
                // Reads documentName.zip from the stick's Libraries folder and unpacks it into
                // LibraryDirectory; the success message appears only when SafeUnpack returns true.
                if (SafeArchive.SafeUnpack(sourcePath, KMDCreate.LibraryDirectory, "Importeren bibilotheek set afgebroken"))
                    MessageBox.Show("De set is successvol van de USB-Stick geladen", "Importeren bibliotheek set geslaagd",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Restored after the unpack, on the branch where a drive was found.
                Cursor.Current = Cursors.Default;
            }   // else of - if (usbQUABEZODrive == string.Empty)
            
        }   //  private void HandleImportLibrarySet(String documentName)

        /// <summary>
        /// Import a complete environment, one of the items in the toolstrip
        /// </summary>
        private void HandleImportEnvironment()
        {
            // Set before the drive scan, which can take a while when many drives are present.
            Cursor.Current = Cursors.WaitCursor;
            string usbQUABEZODrive = DetectQUABEZOUsbDrive();
            string sourcePath = usbQUABEZODrive + "KMDgII";
            // The empty-string test is the detector's signal that no drive carries the marker
            // file.
            if (usbQUABEZODrive == string.Empty)
            {
                MessageBox.Show("Er werd geen QUABEZO USB-Stick gevonden", "Importeren omgeving afgebroken",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The user must confirm first because the environment archive replaces the current
                // themes and library sheets; No returns before unpacking.
                DialogResult resultMsg = MessageBox.Show("Importeren omgeving overschrijft huidige thema's en bibliotheek bladen. Doorgaan?",
                    "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (resultMsg == DialogResult.No) return;
                // The environment is a single Environment.zip at the root of the stick's KMDgII
                // folder and is unpacked into LocalAppDirectory.
                string sourceFile = usbQUABEZODrive + "KMDgII\\Environment.zip";
                if (SafeArchive.SafeUnpack(sourceFile, KMDCreate.LocalAppDirectory, "Importeren omgeving afgebroken"))
                    MessageBox.Show("De peroonlijke omgeving is successvol geïmporteerd", "Importeren omgeving geslaagd",
                                                             MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Cursor.Current = Cursors.Default;
            }
        }   // private void HandleImportEnvironment()

        /// <summary>
        /// The information properties dialog button has been pressed
        /// </summary>
        private void HandleMenuInfoCheckedChanged()
        {
            // Mirrors the toolbar toggle into the ShowInfo user setting each time its checked
            // state changes.
            AltaNex.NET.Properties.Settings.Default.ShowInfo = toolInfo.Checked;
        }
        #endregion

        #region right menu stuff

        /// <summary>
        /// Add a right menu action, like speel(audiofile) or zetlamp(endlampje, rood, aan)
        /// </summary>
        /// <param name="actionTypeArg"></param>
        public void HandleAddMenuAction(string actionTypeArg)
        {
            // The active page and then the active cell are settled through UserAction before
            // GetActiveCell is read, the same order the other cell handlers in this file use.
            UserAction.HandleActivePage();
            UserAction.HandleActiveCell();

            Cell activeCell = KMDCreate.GetActiveCell();

            // The action type name passes through UserAction.HandleParameter and is then mapped to
            // an ActionType by NameToType.
            string actionTypeStr = UserAction.HandleParameter(actionTypeArg);

            ActionType actionType = AltaNex.NET.DataStructure.Action.NameToType(actionTypeStr);

            AltaNex.NET.DataStructure.Action action = new AltaNex.NET.DataStructure.Action(activeCell);

            action.Type = actionType;

            // The action is added to the cell before the dialog opens, because the parameter area
            // addresses it by its index in the list; it is removed again if the user backs out.
            activeCell.Actions.Add(action);
            SelectedObject = action;
            int index = -1;
            index = activeCell.Actions.IndexOf(action);

            // Actions without parameters are kept straight away and only mark the document
            // changed; only those with parameters go through the dialog or playback step.
            if (index >= 0 && AltaNex.NET.DataStructure.Action.HasParameters(actionType))
            {
                DrawTools.ActionParametersPropertyArea actionParamsArea = new DrawTools.ActionParametersPropertyArea(index, activeCell);
                DrawTools.ActionParameterForm dialog = new DrawTools.ActionParameterForm(actionParamsArea);
                bool AddAction = true;

                // Interactively a modal dialog collects the parameters; during playback the next
                // recorded value must be "Ok" or the action is dropped.
                if (!UserAction.Playing)
                {
                    dialog.ShowDialog();
                    // A modal dialog is not disposed by closing it.
                    dialog.Dispose();

                    // Remove the action if the user has cancelled the dialog.
                    if (dialog.dialogResult == DialogResult.Cancel ||
                        (action.IsAudioAction() && string.IsNullOrEmpty(action.Parameters)))
                        AddAction = false;
                }
                else if (UserAction.PlayParameter() != "Ok")
                    AddAction = false;

                // On a drop the action is removed by the index found earlier and "Cancel" is
                // recorded, which playback will read back as a value other than "Ok".
                if (!AddAction)
                {
                    activeCell.Actions.RemoveAt(index);
                    UserAction.RecordParameter("Cancel");
                }
                else
                {
                    // On keep the record order is "Ok" then the parameter string, which matches
                    // playback reading "Ok" first and the parameters next.
                    KMDCreate.Doc._hasChanged = true;
                    if (UserAction.Playing)
                        action.Parameters = UserAction.PlayParameter();
                    UserAction.RecordParameter("Ok");
                    UserAction.RecordParameter(action.Parameters);
                }
            }
            else
            {
                KMDCreate.Doc._hasChanged = true;
            }
            // Repaints the main window so the new or removed action becomes visible.
            this.Refresh();
        }  // void HandleAddMenuAction(string actionTypeArg)

        /// <summary>
        /// Add a new element to the current active cell
        /// </summary>
        public void HandleAddElement()
        {            
            UserAction.HandleActivePage(); 
            // Unlike the other cell handlers, this one uses RestoreActiveCell rather than
            // HandleActiveCell.
            UserAction.RestoreActiveCell(); 

            // Nothing is added when there is no clicked page form or no active cell.
            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
            {
                // The element type is always read with PlayParameter and parsed
                // case-insensitively; Enum.Parse throws ArgumentException when the text matches no
                // ElementType name.
                ElementType addType = (ElementType)Enum.Parse(typeof(ElementType), UserAction.PlayParameter(), true);                
                KMDCreate.LastClickedPF.AddElement(addType, KMDCreate.GetActiveCell());
            }
        }

        /// <summary>
        /// Add a text to the current cell
        /// </summary>
        public void HandleAddText()
        {
            // Only acts when a page form was clicked and a cell is active; the text editing itself
            // happens in the page form.
            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
                KMDCreate.LastClickedPF.EditTextInCell();
        }

        /// <summary>
        /// Bring up the property editor with the property form
        /// </summary>
        public void HandleEditPageProperties()
        {
            // The active page is settled through UserAction before it is read; without an active
            // page nothing opens.
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
                activePage.pageRef.thumbNail.EditPageProperties();
        }   // public void HandleEditPageProperties()
                
        /// <summary>
        /// Opens the page form's editor for the first cell of the active page (Cells[0]) in the
        /// mode that edits all cell properties.
        /// </summary>
        public void HandleCellProperties()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
                activePage.pageRef.pageForm.BringUpEditor(activePage.Cells[0], EditMode.CellAllPropertyEdit);
        }
              
        /// <summary>
        /// Switches the active page and every one of its cells to a library theme, using a
        /// per-document copy of that theme.
        /// </summary>
        public void HandleSelectTheme(string themeNameArg)
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            String themeName = UserAction.HandleParameter(themeNameArg);            

            if (activePage != null)
            {
                // An unknown theme name is ignored without a message.
                if (KMDCreate.LibThemes.IsValidTheme(themeName))
                {
                    activePage.ThemeName = themeName;
                    Theme newTheme = KMDCreate.LibThemes.GetTheme(themeName);
                    // The document keeps its own themes keyed by FullName; the first time a
                    // library theme is used it is cloned and added there, later calls reuse the
                    // existing local entry.
                    Theme localTheme = KMDCreate.Doc.localThemes.GetTheme(newTheme.FullName());
                    if (localTheme == null)
                    {
                        localTheme = newTheme.Clone() as Theme;
                        // The clone's themeName is set to the full name so the local entry and its
                        // key match.
                        localTheme.themeName = localTheme.FullName();
                        KMDCreate.Doc.localThemes.AddTheme(localTheme.FullName(), localTheme);
                    }
                    // Every cell of the page is pointed at the local theme by its full name, not
                    // at the library theme.
                    foreach (Cell oneCell in activePage.Cells)
                        oneCell.SetTheme(localTheme.FullName());
                    activePage._hasChanged = true;
                    KMDCreate.AppFrm.Refresh();
                    UpdateThumbnail(activePage);
                }
            }
        }  // void HandleSelectTheme(string themeNameArg)

        /// <summary>
        /// Draws the page's thumbnail anew after a change of the page's look (the page window
        /// repaints with the main window).
        /// </summary>
        private static void UpdateThumbnail(Page pageArg)
        {
            // Both the page reference and its thumbnail can be absent, so each is checked before
            // the image is redrawn.
            if (pageArg.pageRef != null && pageArg.pageRef.thumbNail != null) pageArg.pageRef.thumbNail.UpdateImage(true);
        }

        /// <summary>
        /// Set the background color of the page
        /// </summary>
        public void HandleSetPageBackground()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
            {
                // The dialog opens on the page's current color and the shared custom colors, and
                // edited custom colors are written back to the configuration.
                ColorDialog colorDlg = new ColorDialog();

                colorDlg.Color = activePage.Color;
                colorDlg.CustomColors = KMDCreate.KmdConfig.CustomColors;
                // The dialog result is not checked, so Cancel leaves Color at the preset page
                // color; the page color then stays the same but the steps below still run.
                if (!UserAction.Playing)
                {
                    colorDlg.ShowDialog();
                    KMDCreate.KmdConfig.CustomColors = colorDlg.CustomColors;
                    activePage.Color = colorDlg.Color;
                }
                else
                {
                    // Playback takes the color as the XmlColor string recorded below.
                    activePage.XmlColor = UserAction.PlayParameter();
                }
                // Recorded in both modes, giving playback the exact value it reads back above.
                UserAction.RecordParameter(activePage.XmlColor);
                // A color background replaces any background image on the page.
                activePage.ClearBackgroundImage();
                activePage._hasChanged = true;
                KMDCreate.AppFrm.Refresh();
                UpdateThumbnail(activePage);
            }
        }  //   public void HandleSetPageBackground()

        /// <summary>
        /// Set the background image of the page
        /// </summary>
        public void HandleSetImageBackground()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();

            if (activePage != null)
            {
                String fileName;
                if (!UserAction.Playing)
                {
                    // The WPF OpenFileDialog leaves FileName empty when the user cancels, which
                    // the check below treats as a cancel.
                    Microsoft.Win32.OpenFileDialog fileDlg = new Microsoft.Win32.OpenFileDialog();

                    fileDlg.CheckFileExists = true;
                    fileDlg.CheckPathExists = true;
                    // Set default file extension 
                    fileDlg.DefaultExt = "jpg";
                    // Set filter for file extension and default file extension 
                    fileDlg.Filter = "Afbeeldingen(*.bmp;*.jpg;*.gif)|*.bmp;*.jpg;*.gif";
                    fileDlg.InitialDirectory = KMDCreate.CurrentImageDirectory;
                    fileDlg.Title = "Achtergrondafbeelding selecteren";
                    fileDlg.ShowDialog();
                    fileName = fileDlg.FileName;
                }
                else
                {
                    // Playback expects "Ok", then the file name, then the unique image name, the
                    // same order as the values recorded below; any other first value counts as a
                    // cancel.
                    if (UserAction.PlayParameter() == "Ok")
                    {
                        fileName = UserAction.PlayParameter();
                        // The recorded unique name is handed to UserAction before
                        // SetBackgroundImage runs.
                        UserAction.UniqueImageName = UserAction.PlayParameter();
                    }
                    else fileName = null;
                }
                // An empty name or a file that no longer exists records "Cancel" and leaves the
                // page unchanged.
                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    UserAction.RecordParameter("Ok");
                else
                {
                    UserAction.RecordParameter("Cancel");
                    return;
                }
                // The record order is "Ok", the file name, then the page's unique image name after
                // setting it, matching the three values playback reads.
                UserAction.RecordParameter(fileName);
                activePage.SetBackgroundImage(fileName);
                UserAction.RecordParameter(activePage.BackgroundImageUniqueName);
                activePage._hasChanged = true;
                KMDCreate.AppFrm.Refresh();
                UpdateThumbnail(activePage);
            }
        }  // void HandleSetImageBackground()

        /// <summary>
        /// Clear both the page background image and color
        /// </summary>
        public void HandleClearBackground()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
            {
                activePage.ClearBackgroundImage();
                // Resets the color to opaque white (alpha 255) after removing the image.
                activePage.Color = System.Drawing.Color.FromArgb(255, Color.White);
                activePage._hasChanged = true;
                KMDCreate.AppFrm.Refresh();
                UpdateThumbnail(activePage);
            }
        }  // void HandleClearBackground()

        /// <summary>
        /// Set the current active page as a standard page
        /// </summary>
        public void HandleSetStandardPage()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
            {
                // DefaultPage.xml in the project folder is the template HandleNewSheet looks for
                // first.
                String defaultPage = KMDCreate.ProjectDirectory + "\\DefaultPage.xml";
                // The document is stored to disk first, so the page's sheet file copied below
                // holds its current state.
                KMDCreate.AppFrm.StoreTempDocToDisk();
                // File.Copy without an overwrite flag throws when the target exists, so an
                // existing template is deleted first.
                if (File.Exists(defaultPage)) File.Delete(defaultPage);
                File.Copy(activePage.pageRef.SheetFileName, defaultPage);
            }
        }

        public void HandleClearStandardPage()
        {
            // Records an empty parameter; after deletion HandleNewSheet falls back to
            // DefaultPage.xml in the working folder or to an empty page.
            UserAction.RecordParameter(string.Empty);
            String defaultPage = KMDCreate.ProjectDirectory + "\\DefaultPage.xml";
            KMDCreate.AppFrm.StoreTempDocToDisk();
            if (File.Exists(defaultPage)) File.Delete(defaultPage);
        }

        public void HandleCopyPage()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
            {
                // Stores the document first so the sheet file copied next holds the page's current
                // contents.
                KMDCreate.AppFrm.StoreTempDocToDisk();
                // Duplicates the page by copying its sheet file to PageCopy.xml and loading that
                // copy as a new Page.
                File.Copy(activePage.pageRef.SheetFileName, KMDCreate.ProjectDirectory + "\\PageCopy.xml");
                PageRef pageRef = new PageRef();
                Page newPage = pageRef.LoadPage(KMDCreate.ProjectDirectory + "\\PageCopy.xml");
                // The loaded copy is detached from any reference and parent and gets a new Guid
                // and an empty name, so it is added as a separate page, the same steps
                // HandleNewSheet takes with a template.
                newPage.pageRef = null;
                newPage.Parent = null;
                newPage.ID = Guid.NewGuid();
                newPage.Name = String.Empty;
                KMDCreate.AppFrm.AddPage(newPage);
                // Stored again with the new page before the temporary copy is deleted.
                KMDCreate.AppFrm.StoreTempDocToDisk();
                File.Delete(KMDCreate.ProjectDirectory + "\\PageCopy.xml");
            }
        }

        public void HandleDeletePage()
        {
            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();
            if (activePage != null)
            {
                PageThumbnail thumbNail = activePage.pageRef.thumbNail;
                // The thumbnail's index and top are taken before removal; afterwards the
                // thumbnails that were below the deleted one start at currentIndex.
                int currentIndex = KMDCreate.AppFrm._pageList._pageThumbnails.IndexOf(thumbNail);
                int topOfDeletedPage = thumbNail.Top;
                KMDCreate.AppFrm.removePage(activePage.pageRef);
                // The active page is cleared and the navigator shows nothing, because the deleted
                // page was the active one.
                KMDCreate.SetActivePage(null);
                _pageNavigator.ShowPage(null);
                int count = KMDCreate.AppFrm._pageList._pageThumbnails.Count;
                int height = thumbNail.Height;
                int distance = thumbNail.Height / 2;
                int j = 0;
                // Moves each following thumbnail to topOfDeletedPage plus j times (57 + Height /
                // 2); e.g. top 100 and height 60 place them at 100, 187 and 274.
                for (int i = currentIndex; i < count; i++, j++)
                {
                    int oldPos = topOfDeletedPage + j * 57;
                    int newPos = oldPos + j * distance;
                    KMDCreate.AppFrm._pageList._pageThumbnails[i].Top = newPos;
                }
            }
        }
        #endregion

        #region property menu stuff
        /// <summary>
        /// For editing and applying borders to cells
        /// </summary>
        public void HandleEditBorder()
        {            
            UserAction.HandleActivePage();   
            UserAction.HandleActiveCell();   
            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
            {
                Cell cell = KMDCreate.GetActiveCell();
                // A clone of the current border, or null when the cell has none, is kept so a
                // cancel can restore it exactly.
                Border oldBorder = null;
                if (cell.Border != null)
                    oldBorder = (Border)cell.Border.Clone();
                // The dialog works on a clone of GetBorder() together with the cell and the
                // clicked page form.
                DrawTools.BorderPropertyArea borderArea = new DrawTools.BorderPropertyArea(
                    (Border)cell.GetBorder().Clone(), cell, KMDCreate.LastClickedPF);
                DrawTools.DialogUCContainerForm borderDlg =
                    new DrawTools.DialogUCContainerForm(borderArea, 10, 5, cell);
                borderDlg.Text = string.Empty;
                Border newBorder;
                if (!UserAction.Playing)
                {
                    borderDlg.ShowDialog();
                    borderDlg.Dispose();
                    // A cancel, or closing with no modification, puts the saved border back, marks
                    // the cell changed, repaints and records "Cancel".
                    if (borderDlg.dialogResult != DialogResult.OK || !borderArea.madeModification)
                    {
                        cell.Border = oldBorder;
                        cell._hasChanged = true;
                        KMDCreate.LastClickedPF.Refresh();
                        UserAction.RecordParameter("Cancel");
                        return;
                    }                    
                }
                else
                {
                    // In playback any first value other than "Cancel" is taken as "Ok", and the
                    // next four values are color, radius, transparency and width; Convert.ToInt32
                    // throws FormatException on non-numeric text.
                    if (UserAction.PlayParameter() == "Cancel")
                    {
                        cell.Border = oldBorder;
                        UserAction.RecordParameter("Cancel");
                        return;
                    }
                    Border tmpBorder = (Border)cell.GetBorder().Clone();
                    tmpBorder.XmlColor = UserAction.PlayParameter();
                    tmpBorder.Radius = Convert.ToInt32(UserAction.PlayParameter());
                    tmpBorder.Transparency = Convert.ToInt32(UserAction.PlayParameter());
                    tmpBorder.Width = Convert.ToInt32(UserAction.PlayParameter());
                    cell.Border = tmpBorder;
                }
                // Read from the cell in both modes and recorded as "Ok", color, radius,
                // transparency and width, the order playback reads them.
                newBorder = cell.Border;
                UserAction.RecordParameter("Ok");
                UserAction.RecordParameter(newBorder.XmlColor);
                UserAction.RecordParameter(newBorder.Radius.ToString());
                UserAction.RecordParameter(newBorder.Transparency.ToString());
                UserAction.RecordParameter(newBorder.Width.ToString());
                // The active cell is marked changed and the page form repainted only when the
                // border was kept.
                KMDCreate.GetActiveCell()._hasChanged = true;
                KMDCreate.LastClickedPF.Refresh();
            }
        }        

        /// <summary>
        /// Same flow as the border editor, but for the cell background with two recorded values,
        /// color then transparency.
        /// </summary>
        public void HandleEditBackground()
        {
            UserAction.HandleActivePage();
            UserAction.HandleActiveCell();            

            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
            {
                Cell cell = KMDCreate.GetActiveCell();
                Background oldBackground = null;

                // A clone of the current background, or null, is kept so a cancel can restore it.
                if (cell.Background != null)
                    oldBackground = (Background)cell.Background.Clone();

                DrawTools.BackgroundPropertyArea backgroundArea = new DrawTools.BackgroundPropertyArea(
                    (Background)cell.GetBackground().Clone(), cell, KMDCreate.LastClickedPF);
                DrawTools.DialogUCContainerForm backgroundDlg =
                    new DrawTools.DialogUCContainerForm(backgroundArea, 10, 5, cell);
                backgroundDlg.Text = string.Empty;
                Background newBackground;
                if (!UserAction.Playing)
                {
                    backgroundDlg.ShowDialog();
                    backgroundDlg.Dispose();
                    // Cancel or no modification restores the saved background, repaints and
                    // records "Cancel".
                    if (backgroundDlg.dialogResult != DialogResult.OK || !backgroundArea.madeModification)
                    {
                        cell.Background = oldBackground;
                        cell._hasChanged = true;
                        KMDCreate.LastClickedPF.Refresh();
                        UserAction.RecordParameter("Cancel");
                        return;
                    }
                }
                else
                {
                    // Playback reads "Cancel" or else expects color then transparency; a
                    // non-numeric transparency makes Convert.ToInt32 throw.
                    if (UserAction.PlayParameter() == "Cancel")
                    {
                        cell.Background = oldBackground;
                        UserAction.RecordParameter("Cancel");
                        return;
                    }
                    Background tmpBackground = (Background)cell.GetBackground().Clone();
                    tmpBackground.XmlColor = UserAction.PlayParameter();
                    tmpBackground.Transparency = Convert.ToInt32(UserAction.PlayParameter());
                    cell.Background = tmpBackground;
                }
                // Recorded as "Ok", color, transparency, the same order playback reads them.
                newBackground = cell.Background;
                UserAction.RecordParameter("Ok");
                UserAction.RecordParameter(newBackground.XmlColor);
                UserAction.RecordParameter(newBackground.Transparency.ToString());
                KMDCreate.GetActiveCell()._hasChanged = true;
                KMDCreate.LastClickedPF.Refresh();
            }
        }
        #endregion

        /// <summary>
        /// Creates a new sheet
        /// </summary>
        /// <returns>The new page if successful otherwise null</returns>
        public Page HandleNewSheet()
        {
            Page activePage;

            string pageFileName = string.Empty;
            // A document is created first when none is open, so the checks below always have one.
            if (KMDCreate.Doc == null)
                NewDocument();

            // Device documents are capped at MaximumNumberOfPages counted over the page
            // references; reaching the cap refuses the new page and returns null.
            if(KMDCreate.Doc.IsDevice)
                if (KMDCreate.Doc.docRefs.NumberOfPages >= (long)KMDCreate.Doc.MaximumNumberOfPages)
                {
                    MessageBox.Show("Pagina kan niet toegevoegd worden.", "Maximaal aantal pagina's bereikt.",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            // Reaching MaxOpenPages refuses the new page and returns null.
            if (KMDCreate.Doc.Pages.Count >= KMDCreate.MaxOpenPages)
            {
                MessageBox.Show("Sla document op en herstart programma.", "Maximaal aantal open pagina's bereikt.",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }            
            // Reaching MaxOpenPagesWarning only informs the user; the page is still created.
            if (KMDCreate.Doc.Pages.Count >= KMDCreate.MaxOpenPagesWarning)
                MessageBox.Show("Sla document op en herstart programma voor verbeterde prestaties.", "Er is een groot aantal pagina's open.",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Template lookup: the project's DefaultPage.xml first, then DefaultPage.xml relative
            // to the current working folder, otherwise Page.EmptyPage.
            if (File.Exists(KMDCreate.ProjectDirectory + "\\DefaultPage.xml"))
                pageFileName = KMDCreate.ProjectDirectory + "\\DefaultPage.xml";
            else if (File.Exists("DefaultPage.xml"))
                pageFileName = "DefaultPage.xml";
            if (pageFileName != string.Empty)
            {
                PageRef pageRef = new PageRef();
                activePage = pageRef.LoadPage(pageFileName);
                // The loaded template is detached and given a new Guid and an empty name so it
                // becomes a new page.
                activePage.pageRef = null;
                activePage.Parent = null;
                activePage.ID = System.Guid.NewGuid();
                activePage.Name = String.Empty;
            }
            else
            {
                activePage = Page.EmptyPage;
            }
            // During playback the recorded GUID string replaces the page's own, and the value is
            // recorded in both modes.
            if (UserAction.Playing) activePage.strGUID = UserAction.PlayParameter();
            UserAction.RecordParameter(activePage.strGUID);

            // Added to the document and shown, then stored to disk.
            AddPage(activePage);
            StoreTempDocToDisk();

            return activePage;
        }  // Page HandleNewSheet()
            
        public void AddPage(Page pageArg)
        {
            PageRef documentPage = null;

            PageForm oldActivePageForm = KMDCreate.LastClickedPF;
            KMDCreate.Doc._hasChanged = true;
            // The page is registered in docRefs, which returns its PageRef, then added to Pages,
            // given a thumbnail that is selected, and shown in the navigator.
            documentPage = KMDCreate.Doc.docRefs.AddNewPage(pageArg);
            KMDCreate.Doc.Pages.Add(pageArg);
            _pageList.AddPageThumbnail(documentPage);
            documentPage.thumbNail.Selected = true;
            _pageNavigator.ShowPage(documentPage);
        }  // void AddPage(Page pageArg)

        #region import/export related
        private String DetectDriveWithIdFile(String idFileArg)
        {
            // Drive roots come back like "C:\"; drives are tried in that order and the first one
            // holding the file wins.
            string[] allDrives = Environment.GetLogicalDrives();
            String curDrive = String.Empty;            
            foreach (string drive in allDrives)
            {
                // Gives e.g. "E:\\quabezo.id"; Windows accepts the doubled separator, and
                // File.Exists returns false for drives that are not ready.
                string idFile = string.Format(@"{0}\{1}", drive, idFileArg);
                if (File.Exists(idFile))
                {
                    // Normalises the root to exactly one trailing separator, e.g. "E:\" stays
                    // "E:\"; an empty string is returned when no drive matches.
                    curDrive = drive.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                    break;
                }
            }
            return curDrive;
        }

        private String DetectQUABEZOUsbDrive()
        {
            return DetectDriveWithIdFile("quabezo.id");
        }
        #endregion

        /// <summary>
        /// Rebuilds the recently opened drop-down on each call; removing the click handler before
        /// adding it keeps exactly one subscription however often this runs.
        /// </summary>
        private void HandleFileMenuClick()
        {
            // Create list of recently opened documents
            recentGeopendToolStripMenuItem.DropDownItems.Clear();

            // Remove event handler
            recentGeopendToolStripMenuItem.DropDownItemClicked -=
                new ToolStripItemClickedEventHandler(recentGeopendToolStripMenuItem_DropDownItemClicked);

            // Add event handler
            recentGeopendToolStripMenuItem.DropDownItemClicked +=
                new ToolStripItemClickedEventHandler(recentGeopendToolStripMenuItem_DropDownItemClicked);

            //
            // Use registry to get the recently opened items
            //
            string registryPath = BRASAREL.C_STR_RECENTLY_OPENED_KEY;
            // Opened read-only; when the key does not exist it is created, so key is not null
            // afterwards.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryPath, false);
            if (key == null)
            {
                // de registry sleutel bestaat nog niet; maak het aan
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryPath);
            }
            string[] valueNames = key.GetValueNames();
            if (valueNames != null && valueNames.Length > 0)
            {
                //
                // First list the the new path projects
                // 
                for (int i = valueNames.Length; i > 0; i--)
                {
                    // Names are walked from the last one GetValueNames returns to the first.
                    string itemStr = valueNames[i-1];                    
                    object registryItemValue = key.GetValue(itemStr);

                    string testStr = registryItemValue.ToString();
                    // The first group holds entries whose stored path equals DeviceDirectory plus
                    // the value name, e.g. name "Doc1" with value DeviceDirectory + "Doc1".
                    if(testStr == KMDCreate.DeviceDirectory + itemStr)
                       recentGeopendToolStripMenuItem.DropDownItems.Add(testStr);
                }
                
                // The separator is added whenever any values exist, even if one group is empty.
                recentGeopendToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());

                //
                // Then list the old KMDg1 path names
                // 
                for (int i = valueNames.Length; i > 0; i--)
                {
                    string itemStr = valueNames[i - 1];
                    object registryItemValue = key.GetValue(itemStr);
                    String testStr = registryItemValue.ToString();
                    // The second group holds every remaining entry, so each value appears in
                    // exactly one group.
                    if (testStr != KMDCreate.DeviceDirectory + itemStr)
                        recentGeopendToolStripMenuItem.DropDownItems.Add(testStr);
                }
            }

            // Closes the key in both the opened and the created case.
            key.Close();
        }  // private void HandleFileMenuClick()

        private void HandleSettings()
        {
        }  // private void HandleSettings()

        /// <summary>
        /// Afsluiten: closing the main window runs the save prompt and the clean-up of FormClosing.
        /// </summary>
        private void HandleShutdown()
        {
            Close();
        }

        private void HandleLoadDocument(ToolStripItemClickedEventArgs e)
        {
            // HandleCloseProject returns whether the current project was closed; only then is the
            // chosen document loaded.
            if (HandleCloseProject())
            {
                String documentPath = KMDCreate.DefaultPrjPath;
                // The item text is taken as a folder name under DefaultPrjPath; a missing folder
                // does nothing.
                String toSelectFolder = e.ClickedItem.ToString();
                if (Directory.Exists(documentPath + toSelectFolder))
                {
                    this.Refresh();
                    // The document is reset to an empty one before the folder is loaded.
                    Document = AltaNex.NET.DataStructure.Document.EmptyDocument;
                    HandleLoadDocument(true, toSelectFolder, documentPath);
                }
            }
        }

        private void HandleDeleteDocument(ToolStripItemClickedEventArgs e)
        {
            String docNameStr = e.ClickedItem.ToString();
            // The "Huidig document" item closes the current project instead of deleting a folder.
            if (docNameStr == "Huidig document")
                HandleCloseProject();
            else
            {
                String selectedDoc = KMDCreate.DefaultPrjPath + docNameStr;
                DialogResult resultMsg = MessageBox.Show("Document '" + docNameStr + "' wordt verwijderd. Doorgaan?",
                                                           "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Deletion happens only after the user confirms with Yes.
                if (resultMsg == DialogResult.Yes)
                    deleteDocument(selectedDoc);
            }
        }   // private void HandleDeleteDocument(ToolStripItemClickedEventArgs e)


        private void HandleLibraryManagement(ToolStripItemClickedEventArgs e)
        {
            String docNameStr = e.ClickedItem.ToString();

            // Dispatches on the clicked item's text; any other text is ignored.
            if (docNameStr == "Importeer bibliotheek set")
                HandleLoadLibrary(false, String.Empty);
            else if (docNameStr == "Opslaan als bibliotheek set")
            {
                SaveDocument(SaveMethode.SaveLibrary);
            }
        }   // private void HandleLibraryManagement(ToolStripItemClickedEventArgs e)

        public void HandleRecentlyOpenedItems(ToolStripItemClickedEventArgs e)
        {
            if (HandleCloseProject())
            {
                String recentItem = e.ClickedItem.ToString();
                // Splits the full path on backslashes and keeps the last segment, e.g.
                // "D:\Docs\Project1" gives "Project1".
                String[] recentItemSplit = recentItem.Split(new char[] { '\\' });
                recentItem = recentItemSplit[recentItemSplit.Length - 1];
                // The Tag is used when set, otherwise the text; the name is cut off the end,
                // leaving the parent path "D:\Docs\" from the example.
                String documentPath = (e.ClickedItem.Tag ?? e.ClickedItem.Text).ToString();
                documentPath = documentPath.Substring(0, documentPath.Length - recentItem.Length);
                // Only an existing folder is loaded; the document is reset to an empty one first.
                if (Directory.Exists(documentPath + recentItem))
                {
                    this.Refresh();
                    Document= AltaNex.NET.DataStructure.Document.EmptyDocument;
                    HandleLoadDocument(true, recentItem, documentPath);
                }
            }
        }

        /// <summary>
        /// Both the menu strip and the file menu rebuild the recently opened list when clicked.
        /// </summary>
        private void menuStrip1_Click(object sender, EventArgs e)
        {
            HandleFileMenuClick();
        }  // private void menuStrip1_Click(object sender, EventArgs e)

        private void bestandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleFileMenuClick();
        }  // private void bestandToolStripMenuItem_Click(object sender, EventArgs e)       

        private void nieuwProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewDocument();
        }  // private void nieuwProjectToolStripMenuItem_Click(object sender, EventArgs e)

        private void nieuwBladToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleNewSheet();
        }  // private void nieuwBladToolStripMenuItem_Click(object sender, EventArgs e)

        private void openToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            HandleLoadDocument(false, String.Empty, String.Empty);
        }  // private void openToolStripMenuItem1_Click(object sender, EventArgs e)

        private void sluitenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleCloseProject();
        }  // private void sluitenToolStripMenuItem_Click(object sender, EventArgs e)

        private void Click_SaveProject(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.UserSaveButton);
        }

        private void opslaanAlsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SaveDocumentAs);
        }  // private void opslaanAlsToolStripMenuItem_Click(object sender, EventArgs e)

        private void verzendenNaarT3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveDocument(SaveMethode.SendToT3);
        }  // private void verzendenNaarT3ToolStripMenuItem_Click(object sender, EventArgs e)

        private void loadDocumentToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HandleLoadDocument(e);
        }  // private void loadDocumentToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)

        private void deleteDocumentToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HandleDeleteDocument(e);
        } // private void deleteDocumentToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)

        private void libraryManagerToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HandleLibraryManagement(e);
        }  // private void libraryManagerToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)

        private void recentGeopendToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            HandleRecentlyOpenedItems(e);
        }  // private void recentGeopendToolStripMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)

        private void bladToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }  // private void bladToolStripMenuItem_Click(object sender, EventArgs e)

        private void vakToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }  // private void vakToolStripMenuItem_Click(object sender, EventArgs e)
                
        private void bibliotheekToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }      

        private void kMDG1BladenToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }     

        private void bibliotheekToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            HandleExportLibrary();
        }  // private void bibliotheekToolStripMenuItem1_Click(object sender, EventArgs e)

        private void afsluitenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleShutdown();
        }  // private void afsluitenToolStripMenuItem_Click(object sender, EventArgs e)

        #region editmenu 

        private void knippenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleCut();
        }  // private void knippenToolStripMenuItem_Click(object sender, EventArgs e)

        private void kopierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleCopy();
        }  // private void kopierenToolStripMenuItem_Click(object sender, EventArgs e)

        private void plakkenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandlePaste(PasteMode.ReplaceAll);
        }      // private void plakkenToolStripMenuItem_Click(object sender, EventArgs e)

        private void instellingenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HandleSettings();
        }  // private void instellingenToolStripMenuItem_Click(object sender, EventArgs e)

        /// <summary>
        /// Opens the theme editor modally with no page or cell, in theme-edit mode.
        /// </summary>
        private void themasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DrawTools.DrawToolsForm themeEdit = new DrawTools.DrawToolsForm(null, null, EditMode.ThemeEdit);
            themeEdit.ShowDialog();
        }  // private void themasToolStripMenuItem_Click(object sender, EventArgs e)
        #endregion


        #region viewmenu 
        private void menuInfo_CheckedChanged(object sender, EventArgs e)
        {
            HandleMenuInfoCheckedChanged();
        }  // private void menuInfo_CheckedChanged(object sender, EventArgs e)
        #endregion

        private void bladToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            HandleNewSheet();
        }  // private void bladToolStripMenuItem1_Click(object sender, EventArgs e)


        #region helpmenu

        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenHelpFile();
        }

        #endregion      

        private void runOnPCTSMI_Click(object sender, EventArgs e)
        {
            HandleRunOnPC();
        }

        private void ShowFirstPage()
        {
            // Shows the first valid page reference, if there is one.
            if (KMDCreate.Doc.docRefs.ValidPageRefs.Count > 0)
                _pageNavigator.ShowPage(KMDCreate.Doc.docRefs.ValidPageRefs[0]);
        }

        /// <summary>
        /// Make the windows versie of the program fullscreen
        /// </summary>
        private void HandleRunOnPC()
        {
            // Needs an open document with at least one valid page; when none is active the first
            // page is shown first.
            if (KMDCreate.Doc != null && KMDCreate.Doc.docRefs.ValidPageRefs.Count > 0)
            {
                if (KMDCreate.GetActivePage() == null)
                    ShowFirstPage();
                if (KMDCreate.GetActivePage().pageForm != null)   // should be there otherwise no pages
                {
                    // Audio recording is switched off and record mode cleared before going to full
                    // screen.
                    _recordAudioOn = false;
                    _recordMode = RecordMode.None;
                    recordAudioTSB.Checked = true;

                    // The main window and the active page form are made borderless and maximised,
                    // the page form is activated and focused, and the side toolbar, navigator,
                    // page list and splitter are hidden.
                    _runningOnPC = true;
                    this.WindowState = FormWindowState.Maximized;
                    this.FormBorderStyle = FormBorderStyle.None;
                    PageForm pageForm = KMDCreate.GetActivePage().pageForm;
                    pageForm.FormBorderStyle = FormBorderStyle.None;
                    KMDCreate.GetActivePage().pageForm.WindowState = FormWindowState.Maximized;
                    pageForm.Activate();
                    pageForm.Focus();
                    toolStripSide.Hide();
                    _pageNavigator.Hide();
                    _pageList.Hide();
                    splitter2.Hide();
                    _soundOn = true;

                    //
                    // Bepaal schermafmetingen
                    //
                    int screenWidth = Screen.PrimaryScreen.Bounds.Width;
                    int screenHeight = Screen.PrimaryScreen.Bounds.Height;
                }
            }  
        }                
    }
}
