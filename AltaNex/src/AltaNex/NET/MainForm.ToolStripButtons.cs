/*
 * Toolbar handlers for the main form. The add and edit buttons act on KMDCreate.LastClickedPF and
 * its active page or cell, and most of them wrap the change between UserAction.RecordInit and
 * UserAction.RecordSave, passing their own handler name as the label. The library and document
 * drop-downs are rebuilt each time they open. They scan fixed folders and a drive found by
 * DetectQUABEZOUsbDrive, and turn each .kdf or .zip file into a menu item whose Tag holds an
 * extensionless path for the click handler. add_kdf builds such items for .kdf files, choosing an
 * icon from the device type.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using System.Diagnostics;
using System.Drawing;

using log4net;
using log4net.Repository.Hierarchy;
using log4net.Config;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using System.Resources;

namespace AltaNex.NET
{
    public partial class MainForm : Form
    {
        #region TSB/TSMI

        #region TSB
        /// <summary>
        /// Adds a camera picture element to the active cell of KMDCreate.LastClickedPF. Nothing is
        /// recorded through UserAction here, and Refresh repaints the form so the new element shows
        /// at once.
        /// </summary>
        private void addImageTSBPhoto_Click(object sender, EventArgs e)
        {
            // AddElement takes the active cell as its position, so both it and LastClickedPF must
            // exist; otherwise the click does nothing.
            if (KMDCreate.LastClickedPF == null || KMDCreate.GetActiveCell()==null) return;
            KMDCreate.LastClickedPF.AddElement(ElementType.PictureFromCamera, KMDCreate.GetActiveCell());
            this.Refresh();
        }

        private void addSymbolTSB_Click(object sender, EventArgs e)
        {
            // This guard checks only the page and LastClickedPF, so the record is opened even when
            // no cell is active. In that case nothing is added, but RecordSave still closes the
            // record.
            if (KMDCreate.GetActivePage() == null || KMDCreate.LastClickedPF == null) return;
            UserAction.RecordInit();
            // HandleActivePage runs after RecordInit and before the element is added, so its work
            // on the active page falls inside the same record.
            UserAction.HandleActivePage();
            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
            {
                KMDCreate.LastClickedPF.AddElement(ElementType.PictureFromDatabase, KMDCreate.GetActiveCell());
                this.Refresh();
            }
            // The label passed to RecordSave is the handler's own name, which ties the saved
            // record to this button.
            UserAction.RecordSave("addSymbolTSB_Click");
        }

        /// <summary>
        /// Follows the same sequence as addSymbolTSB_Click, but adds
        /// ElementType.PictureFromDatabaseN2Y. That is the same type addSymbolN2YTSB_Click adds;
        /// only the RecordSave label differs between the two.
        /// </summary>
        private void addSymbolStixTSB_Click(object sender, EventArgs e)
        {
            if (KMDCreate.GetActivePage() == null || KMDCreate.LastClickedPF == null) return;
            UserAction.RecordInit();
            UserAction.HandleActivePage();
            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
            {
                KMDCreate.LastClickedPF.AddElement(ElementType.PictureFromDatabaseN2Y, KMDCreate.GetActiveCell());
                this.Refresh();
            }
            UserAction.RecordSave("addSymbolStixTSB_Click");
        }

        private void addSymbolN2YTSB_Click(object sender, EventArgs e)
        {
            // Checks the same two conditions as the other symbol buttons, in reverse order; both
            // must hold before the record opens.
            if (KMDCreate.LastClickedPF == null || KMDCreate.GetActivePage() == null) return;
            UserAction.RecordInit();
            UserAction.HandleActivePage();
            if (KMDCreate.LastClickedPF != null && KMDCreate.GetActiveCell() != null)
            {
                KMDCreate.LastClickedPF.AddElement(ElementType.PictureFromDatabaseN2Y, KMDCreate.GetActiveCell());
                this.Refresh();
            }
            UserAction.RecordSave("addSymbolN2YTSB_Click");
        }

        /// <summary>
        /// Unlike the neighbouring handlers, this one opens no UserAction record itself; only
        /// LastClickedPF is checked before HandleAddText is called.
        /// </summary>
        private void addTextTSB_Click(object sender, EventArgs e)
        {
            if (KMDCreate.LastClickedPF == null) return;
            HandleAddText();
        }

        private void libraryManagerTSB_DropDownOpening(object sender, EventArgs e)
        {
            // The drop-down is emptied and rebuilt on every opening, so its sub-menus list the
            // .kdf files present at that moment. Without Clear, each opening would append another
            // copy of every item.
            libraryManagerTSB.DropDownItems.Clear();
            ToolStripMenuItem invoegenKmdBibliotheekSetTSMI = new ToolStripMenuItem("Invoegen KMD bibliotheek set");

            #region tagValue
            string fileName;
            String[] files = null;
            // The expanded path ends in a backslash so a file name can be appended directly; for
            // example, the name "Home" gives the Tag "...\KMDLibrary\Home".
            string kdfDirectory = Environment.ExpandEnvironmentVariables("%ALLUSERSPROFILE%\\Documents\\KMDCreate\\KMDLibrary\\");
            #endregion

            if (Directory.Exists(kdfDirectory))
            {
                files = Directory.GetFiles(kdfDirectory, "*.kdf");
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    fileName = fi.Name;
                    // Removes the four-character ".kdf" extension, so "Home.kdf" becomes "Home",
                    // which is both the display text and the end of the Tag.
                    fileName = fileName.Substring(0, fileName.Length - 4);
                    string kdfTagBase = kdfDirectory + fileName;
                    // Debug.WriteLine produces output only in builds where DEBUG is defined.
                    System.Diagnostics.Debug.WriteLine("\\KMD Library\\ ::: " + file);

                    // add_kdf returns an item that already has its text, Tag and icon set; only
                    // the click handler is attached here.
                    ToolStripMenuItem ss = add_kdf(file, kdfTagBase);
                    if(ss != null)
                    {
                        ss.Click += new EventHandler(addLibrary_Click);
                        invoegenKmdBibliotheekSetTSMI.DropDownItems.Add(ss);
                    }
                    else
                    {
                        ToolStripMenuItem kdfTSMI = new ToolStripMenuItem(fileName);
                        kdfTSMI.Tag = kdfTagBase;
                        kdfTSMI.Click += new EventHandler(addLibrary_Click);
                        invoegenKmdBibliotheekSetTSMI.DropDownItems.Add(kdfTSMI);
                    }
                }
            }
            // The shared-library menu is added even when its folder is missing, in which case it
            // shows no sub-items.
            libraryManagerTSB.DropDownItems.Add(invoegenKmdBibliotheekSetTSMI);

            ToolStripMenuItem invoegenLokaleBibliotheekTSMI = new ToolStripMenuItem("Invoegen lokale bibliotheek set");
            ToolStripMenuItem verwijderenLokaleSetTSMI = new ToolStripMenuItem("Verwijder lokale bibliotheek set");
            ToolStripMenuItem exporteerBibliotheekSetTSMI = new ToolStripMenuItem("Exporteer bibliotheek set");
            
            // The local library feeds three menus at once (insert, delete and export), each
            // listing the same sets.
            if (Directory.Exists(KMDCreate.LibraryDirectory))
            {
                files = Directory.GetFiles(KMDCreate.LibraryDirectory, "*.kdf");
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    fileName = fi.Name;
                    fileName = fileName.Substring(0, fileName.Length - 4);
                    string kdfTagBase = KMDCreate.LibraryDirectory + fileName;
                    System.Diagnostics.Debug.WriteLine("\\USER Library\\ ::: " + file);

                    // Three separate items are built per file because a ToolStripItem can belong
                    // to only one item collection, and adding the same object to a second
                    // DropDownItems would move it out of the first. Each call re-reads the file
                    // through add_kdf.
                    ToolStripMenuItem ss = add_kdf(file, kdfTagBase);
                    ToolStripMenuItem s1 = add_kdf(file, kdfTagBase);
                    ToolStripMenuItem s2 = add_kdf(file, kdfTagBase);

                    if(ss != null && s1 !=null)
                    {
                        ss.Click += new EventHandler(addLibrary_Click);
                        invoegenLokaleBibliotheekTSMI.DropDownItems.Add(ss);

                        s1.Click += new EventHandler(deleteLibrary_Click);
                        verwijderenLokaleSetTSMI.DropDownItems.Add(s1);

                        s2.Click += new EventHandler(exportLibrarySet_Click);
                        exporteerBibliotheekSetTSMI.DropDownItems.Add(s2);
                    }
                    else
                    {
                        ToolStripMenuItem kdfTSMI = new ToolStripMenuItem(fileName);
                        kdfTSMI.Tag = kdfTagBase;
                        kdfTSMI.Click += new EventHandler(addLibrary_Click);
                        invoegenLokaleBibliotheekTSMI.DropDownItems.Add(kdfTSMI);

                        ToolStripMenuItem sn_kdfTSMI = new ToolStripMenuItem(fileName);
                        sn_kdfTSMI.Tag = kdfTagBase;
                        sn_kdfTSMI.Click += new EventHandler(deleteLibrary_Click);
                        verwijderenLokaleSetTSMI.DropDownItems.Add(sn_kdfTSMI);

                        ToolStripMenuItem export_kdfTSMI = new ToolStripMenuItem(fileName);
                        export_kdfTSMI.Tag = KMDCreate.LibraryDirectory + fileName;
                        export_kdfTSMI.Click += new EventHandler(exportLibrarySet_Click);
                        exporteerBibliotheekSetTSMI.DropDownItems.Add(export_kdfTSMI);
                    }
                }
            }
           
            // The resulting menu order is: shared inserts, local inserts, save entries, local
            // delete list, import entries, export entries, then the directory choices, with a
            // separator between each group.
            libraryManagerTSB.DropDownItems.Add(invoegenLokaleBibliotheekTSMI);
           
            libraryManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem saveTileSetTSMI = new ToolStripMenuItem("Opslaan als bibliotheek blad");
            saveTileSetTSMI.Click += new EventHandler(saveLibraryPage_Click);
            libraryManagerTSB.DropDownItems.Add(saveTileSetTSMI);

            ToolStripMenuItem saveTileSetsTSMI = new ToolStripMenuItem("Opslaan als lokale bibliotheek set");
            saveTileSetsTSMI.Click += new EventHandler(saveLibrary_Click);
            libraryManagerTSB.DropDownItems.Add(saveTileSetsTSMI);

            libraryManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            libraryManagerTSB.DropDownItems.Add(verwijderenLokaleSetTSMI);

            
            libraryManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem importeerTileSetTSMI = new ToolStripMenuItem("Importeer bibliotheek");
            importeerTileSetTSMI.Click += new EventHandler(importLibraryTSMI_Click);
            libraryManagerTSB.DropDownItems.Add(importeerTileSetTSMI);

            ToolStripMenuItem importeerTileSetsTSMI = new ToolStripMenuItem("Importeer bibliotheek set");

            // DetectQUABEZOUsbDrive returns String.Empty when no drive is present. Otherwise its
            // result is used as a prefix that is directly followed by "KMDgII\...".
            string driveName = DetectQUABEZOUsbDrive();
            if (driveName != String.Empty)
            {
                if (Directory.Exists(driveName + "KMDgII\\Libraries"))
                {
                    files = Directory.GetFiles(driveName + "KMDgII\\Libraries", "*.zip");
                    foreach (string file in files)
                    {
                        FileInfo fi = new FileInfo(file);
                        fileName = fi.Name;
                        fileName = fileName.Substring(0, fileName.Length - 4);
                        ToolStripMenuItem importeer_kdfTSMI = new ToolStripMenuItem(fileName);
                        // The Tag combines KMDCreate.LibraryDirectory with the zip's base name
                        // rather than the zip's location on the drive, so importLibrarySet_Click
                        // receives the local target path; for example, "Set1.zip" gives
                        // LibraryDirectory + "Set1".
                        importeer_kdfTSMI.Tag = KMDCreate.LibraryDirectory + fileName;
                        importeer_kdfTSMI.Click += new EventHandler(importLibrarySet_Click);
                        importeerTileSetsTSMI.DropDownItems.Add(importeer_kdfTSMI);
                    }
                }
            }
            // The import-set menu is added whether or not a drive was found; without one it has no
            // sub-items.
            libraryManagerTSB.DropDownItems.Add(importeerTileSetsTSMI);

            libraryManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem exporteerTileSetTSMI = new ToolStripMenuItem("Exporteer bibliotheek");
            exporteerTileSetTSMI.Click += new EventHandler(exportLibraryTSMI_Click);
            libraryManagerTSB.DropDownItems.Add(exporteerTileSetTSMI);

            libraryManagerTSB.DropDownItems.Add(exporteerBibliotheekSetTSMI);

            libraryManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem kiesBibliotheekMap = new ToolStripMenuItem("Kies bibliotheek map");
            kiesBibliotheekMap.Click += new EventHandler(selectLibraryDirectory_Click);
            libraryManagerTSB.DropDownItems.Add(kiesBibliotheekMap);

            ToolStripMenuItem standaardBibliotheekMap = new ToolStripMenuItem("Standaard bibliotheek map");
            standaardBibliotheekMap.Click += new EventHandler(defaultLibraryDirectory_Click);
            libraryManagerTSB.DropDownItems.Add(standaardBibliotheekMap);
        }

        /// <summary>
        /// Requires both an active page and a clicked target; the edit done by
        /// HandleEditPageProperties is enclosed in a single UserAction record.
        /// </summary>
        private void pagePropertiesTSB_Click(object sender, EventArgs e)
        {
            if (KMDCreate.GetActivePage() == null || KMDCreate.LastClickedPF==null) return;
            UserAction.RecordInit();
            HandleEditPageProperties();
            UserAction.RecordSave("pagePropertiesTSB_Click");
        }

        private void documentManagerTSB_DropDownOpening(object sender, EventArgs e)
        {
            #region tagValue
            String tagValue;
            String[] files = null;
            #endregion
           
            // Like the library menu, this one is cleared and rebuilt on each opening, so its
            // import and export lists follow the files present right now.
            documentManagerTSB.DropDownItems.Clear();
            ToolStripMenuItem importeerAltaNexDocumentTSMI = new ToolStripMenuItem("Importeer AltaNex document");

            importeerAltaNexDocumentTSMI.Click += new EventHandler(importKMDg1Doc_Click);
            documentManagerTSB.DropDownItems.Add(importeerAltaNexDocumentTSMI);
            documentManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem importeerSetTSMI = new ToolStripMenuItem("Importeer set");
            string driveName = DetectQUABEZOUsbDrive();

            if (driveName != String.Empty)
            {
                if (Directory.Exists(driveName + "KMDgII\\Sets"))
                {
                    // Each zip in the drive's Sets folder becomes an import entry. Its Tag joins
                    // KMDCreate.DefaultPrjPath with the zip name minus ".zip", so the handler gets
                    // the project-folder path for that set rather than the zip's path.
                    files = Directory.GetFiles(driveName + "KMDgII\\Sets", "*.zip"); 
                   
                    foreach (string file in files)
                    {
                        FileInfo fi = new FileInfo(file);
                        tagValue = fi.Name;
                        tagValue = tagValue.Substring(0, tagValue.Length - 4);
                        ToolStripMenuItem importeren_kdfTSMI = new ToolStripMenuItem(tagValue);
                        importeren_kdfTSMI.Tag = KMDCreate.DefaultPrjPath + tagValue;
                        importeren_kdfTSMI.Click += new EventHandler(importDocument_Click);
                        importeerSetTSMI.DropDownItems.Add(importeren_kdfTSMI);
                    }
                }
            }
            // This menu is added even when no drive or Sets folder exists, leaving it without
            // sub-items.
            documentManagerTSB.DropDownItems.Add(importeerSetTSMI);

            ToolStripMenuItem importeerPersoonlijkeOmgevingTSMI = new ToolStripMenuItem("Importeer persoonlijke omgeving");
            importeerPersoonlijkeOmgevingTSMI.Click += new EventHandler(importEnvironment_Click);
            documentManagerTSB.DropDownItems.Add(importeerPersoonlijkeOmgevingTSMI);

            documentManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem exporteerHuidigeSetTSMI = new ToolStripMenuItem("Exporteer huidige set");
            exporteerHuidigeSetTSMI.Click += new EventHandler(exportCurrentDocument_Click);
            documentManagerTSB.DropDownItems.Add(exporteerHuidigeSetTSMI);

            ToolStripMenuItem exporteerSetTSMI = new ToolStripMenuItem("Exporteer set");
            
            if (Directory.Exists(KMDCreate.DefaultPrjPath))
            {
                // Export lists the .kdf documents in the project folder. The Tag has the same form
                // as the import entries' Tag, so a set named "Set1" gets DefaultPrjPath + "Set1"
                // in both menus.
                files = Directory.GetFiles(KMDCreate.DefaultPrjPath, "*.kdf");
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    tagValue = fi.Name;
                    tagValue = tagValue.Substring(0, tagValue.Length - 4);
                    ToolStripMenuItem exporteer_kdfTSMI = new ToolStripMenuItem(tagValue);
                    exporteer_kdfTSMI.Tag = KMDCreate.DefaultPrjPath + tagValue;
                    exporteer_kdfTSMI.Click += new EventHandler(exportDocument_Click);
                    exporteerSetTSMI.DropDownItems.Add(exporteer_kdfTSMI);
                }
            }
            documentManagerTSB.DropDownItems.Add(exporteerSetTSMI);

            ToolStripMenuItem exporteerPersoonlijkeOgemgevingTSMI = new ToolStripMenuItem("Exporteer persoonlijke omgeving");
            exporteerPersoonlijkeOgemgevingTSMI.Click += new EventHandler(exportEnvironment_Click);
            documentManagerTSB.DropDownItems.Add(exporteerPersoonlijkeOgemgevingTSMI);

            documentManagerTSB.DropDownItems.Add(new ToolStripSeparator());

            ToolStripMenuItem maakBackupTSMI = new ToolStripMenuItem("Maak backup");
            maakBackupTSMI.Click += new EventHandler(backupSystem_Click);
            documentManagerTSB.DropDownItems.Add(maakBackupTSMI);

            ToolStripMenuItem zetBackupterugTSMI = new ToolStripMenuItem("Backup terugzetten");
            zetBackupterugTSMI.Click += new EventHandler(restoreSystem_Click);
            documentManagerTSB.DropDownItems.Add(zetBackupterugTSMI);           
        }

        private void editBorderTSB_Click(object sender, EventArgs e)
        {
            // The border edit requires an active page as well as LastClickedPF and is enclosed in
            // one UserAction record.
            if (KMDCreate.GetActivePage() == null || KMDCreate.LastClickedPF == null) return;
            UserAction.RecordInit();
            HandleEditBorder();
            UserAction.RecordSave("editBorderTSB_Click");
        }

        private void editBackgroundTSB_Click(object sender, EventArgs e)
        {
            // Only LastClickedPF is checked, so HandleEditBackground is called even when no page
            // is active, unlike the border and page-property buttons.
            if (KMDCreate.LastClickedPF == null) return;
            UserAction.RecordInit();
            HandleEditBackground();
            UserAction.RecordSave("editBackgroundTSB_Click");
        }

        private void addActionTSB_Click(object sender, EventArgs e)
        {
            // Requires only LastClickedPF; the action added by HandleAddAction is enclosed in one
            // UserAction record.
            if (KMDCreate.LastClickedPF == null) return;
            UserAction.RecordInit();
            HandleAddAction();
            UserAction.RecordSave("addActionTSB_Click");
        }

        private void navigateToPageTSB_Click(object sender, EventArgs e)
        {
            // An active cell is required here as well as LastClickedPF before the record opens.
            if (KMDCreate.LastClickedPF == null || KMDCreate.GetActiveCell() == null) return;
            // The nested quick-add recording is switched off, as the replay of this name does.
            UserAction.RecordInit();
            UserAction.EmbeddedRegressionDisabled = true;
            HandleAddActionNavigateToPage();
            // The flag is set back to false before RecordSave, so recording after this handler
            // runs with embedded recording enabled again.
            UserAction.EmbeddedRegressionDisabled = false;
            UserAction.RecordSave("navigateToPageTSB_Click");
        }

        /// <summary>
        /// Starts the Windows on-screen keyboard when the system has one.
        /// </summary>
        private void KeyBoardTop_Click(object sender, EventArgs e)
        {
            // Process.Start throws when "osk" cannot be found or started; the catch logs this at
            // Info level and the click then has no effect.
            try { Process.Start("osk"); }
            catch (Exception exc) { log.Info("Geen schermtoetsenbord: " + exc.Message); }
        }
        #endregion

        #endregion

        #region Private functions

        /// <summary>
        /// Builds the menu item for one .kdf file: the text is the file name without extension, the
        /// Tag is TagArg, and the icon and tooltip follow the device type read by
        /// QuickDocRefs.QuickReadKDF. The item is returned in every case, so a null path, a missing
        /// file or an exception still yields an entry, labelled "Onbekende SET" or with the file
        /// name, just without an icon.
        /// </summary>
        private ToolStripMenuItem add_kdf(string kdfPathArg, string TagArg)
        {
            ToolStripMenuItem kdfTSmi = new ToolStripMenuItem("Onbekende SET");

            log.Info("add_kdf: " + kdfPathArg + " Tag " + TagArg);
            Debug.WriteLine("add_kdf:" + kdfPathArg);

            if (kdfPathArg != null)
            {
                try
                {
                    FileInfo fi = new FileInfo(kdfPathArg);
                    if (fi.Exists)
                    {
                        string kdfFileName = fi.Name;
                        fi = null;
                        // Strips ".kdf" the same way the callers do, so the text here matches the
                        // fileName they computed.
                        kdfFileName = kdfFileName.Substring(0, kdfFileName.Length - 4);
                        kdfTSmi.Text = kdfFileName;
                        // A null TagArg leaves Tag unset, so the click handler would receive a
                        // null Tag.
                        if (TagArg != null) kdfTSmi.Tag = TagArg;

                        QuickDocRefs qdoc = QuickDocRefs.QuickReadKDF(kdfPathArg);
                        // A null result means the set could not be read quickly. That branch keeps
                        // the item but marks it orange with an error icon, so the broken set stays
                        // visible in the menu.
                        if (qdoc != null)
                        {
                            // Several device types share an icon: T3ToGoFullHd and T4_FullHD use
                            // the HD icon, while T3, the portrait and wide variants, PCDocument
                            // and any unlisted value fall to the default T3 icon. That default
                            // uses the same "T3 Bladenset" tooltip as T3MicroLandscape.
                            switch (qdoc.DeviceType.Value)
                            {
                                case DeviceType.T3MicroLandscape:
                                    // The Icon(icon, 32, 32) constructor picks the 32x32 image
                                    // from the icon resource, and ToBitmap converts it for
                                    // ToolStripItem.Image.
                                    kdfTSmi.Image = new Icon(KMD_Create.Properties.Resources.T3MicroSet, 32, 32).ToBitmap(); ;
                                    kdfTSmi.ToolTipText = "T3 Bladenset";
                                    break;

                                case DeviceType.T3ToGo:
                                    kdfTSmi.Image = new Icon(KMD_Create.Properties.Resources.T3ToGoSet, 32, 32).ToBitmap();
                                    kdfTSmi.ToolTipText = NewDocumentToGo;
                                    break;
                                case DeviceType.T3ToGoFullHd:
                                case DeviceType.T4_FullHD:
                                    kdfTSmi.Image = new Icon(KMD_Create.Properties.Resources.T3ToGoHDSet, 32, 32).ToBitmap();
                                    kdfTSmi.ToolTipText = NewDocumentToGoFullHd;
                                    break;

                                case DeviceType.T3:
                                case DeviceType.T3MicroPortrait:
                                case DeviceType.T3ToGoPortrait:
                                case DeviceType.T3ToGoWide:
                                case DeviceType.PCDocument:
                                default:
                                    kdfTSmi.Image = new Icon(KMD_Create.Properties.Resources.T3Set, 32, 32).ToBitmap(); ;
                                    kdfTSmi.ToolTipText = "T3 Bladenset";
                                    break;
                            }
                        }
                        else
                        {
                            log.Error("SET Fout: " + kdfPathArg);
                            kdfTSmi.Image = new Icon(KMD_Create.Properties.Resources.ButtonError, 32, 32).ToBitmap();
                            kdfTSmi.BackColor = Color.Orange;
                            kdfTSmi.ToolTipText = "Bladenset Fout";

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from FileInfo, QuickReadKDF or the switch is logged and
                    // swallowed; the item keeps whatever text and Tag were set before the failure.
                    log.Error("add_kdf Fout: ", ex);
                }
            }
            return kdfTSmi;
        }

        #endregion
    }

}
