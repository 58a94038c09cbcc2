/*
 * Handles the main form's document commands: importing and converting a KMDG1 set from a USB
 * stick, opening, deleting and restoring sets and libraries, starting a regression run, printing
 * pages and choosing the document folder. Most commands work through shared state on KMDCreate,
 * such as Doc, ProjectDirectory and the configured paths, and many first call HandleCloseProject
 * and stop when it returns false. The import copies the stick into ProjectDirectory, renames and
 * indexes the sheet files, then loads each page, rewrites its cells' actions and elements, saves
 * it back and builds its cache before reloading the whole set. Printing stores the temporary
 * document first and draws cached page images through PrintPage event handlers. PrintPages reads
 * its page list and position from form fields that HandlePrintDocument fills.
 */
using AltaNex.NET.ThirdParty;
using Rebex.Net;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Imports a set from a USB stick into a freshly emptied ProjectDirectory, converts it page
        /// by page and opens it. textImportModeArg is passed unchanged to each element's
        /// ConvertKMDG1To2. noPageRefCornersArg hides the dogear on cells that hold a page
        /// navigation action. Nothing happens when HandleCloseProject returns false. The project
        /// directory is wiped before the stick is searched, so a missing stick still leaves it
        /// empty.
        /// </summary>
        public void HandleLoadDocumentFromStickKmdg1(int textImportModeArg, bool noPageRefCornersArg)
        {
            if (HandleCloseProject())
            {
                Cursor.Current = Cursors.WaitCursor;
                // The old project directory is removed recursively so that no files from the
                // previous project mix with the copied set.
                if (Directory.Exists(KMDCreate.ProjectDirectory))
                    Directory.Delete(KMDCreate.ProjectDirectory, true);

                Directory.CreateDirectory(KMDCreate.ProjectDirectory);
                // A null result is treated as no valid project and only leads to the error message
                // in the else branch at the end.
                string sourceUsbPath = FindUsbStick();
                // refs collects one page reference for each renamed sheet file; the page loop and
                // the final SaveKdfInfo both use it.
                DocRefs refs = new DocRefs();

                if (sourceUsbPath != null)
                {
                    // The whole set is copied before anything is read. Every later step works on
                    // the local copy in ProjectDirectory, not on the stick.
                    FileActions.CopySet(sourceUsbPath, KMDCreate.ProjectDirectory);

                    // localSheetDir is also where converted pages are saved, so each page file is
                    // rewritten in place. Without a Sheet folder refs stays empty, the page loop
                    // does nothing, and the empty set is still saved and loaded.
                    string localSheetDir = KMDCreate.ProjectDirectory + @"\Sheet";
                    //loading
                    if (Directory.Exists(localSheetDir))
                    {
                        // Only top-level .xml files count as pages; the string.Format call returns
                        // the pattern unchanged.
                        string[] file = Directory.GetFiles(localSheetDir, string.Format("*.xml"), SearchOption.TopDirectoryOnly);
                        int numberOfPages = file.Length;
                        string[] pageFileNames = new string[numberOfPages];

                        for (int i = 0; i < numberOfPages; i++)
                        {
                            string pageFileNameFrontOfGuid = Path.GetFileName(file[i]);
                            if (!string.IsNullOrEmpty(pageFileNameFrontOfGuid))
                            {
                                // Each name must end with a separator, a 36-character guid and
                                // ".xml", which is 41 characters. For "P_12_" plus a guid plus
                                // ".xml" (45 characters), the cut-off length is 4, the prefix is
                                // "P_12", the page number is 12 and the guid starts at index 5. A
                                // shorter name makes Substring throw, and nothing in this method
                                // catches it.
                                int pageFileNameCutOffLength = pageFileNameFrontOfGuid.Length - 41;
                                string pageFileNameCutOffSubstring = pageFileNameFrontOfGuid.Substring(0, pageFileNameCutOffLength);
                                // The page number is the text after the first underscore of the
                                // prefix. With no underscore, IndexOf gives -1 and the whole
                                // prefix is parsed. Non-digit text makes Convert.ToInt32 throw.
                                int indexOfUnderscoreCharacter = pageFileNameCutOffSubstring.IndexOf('_', 0);
                                int pageNumber = 0;
                                pageNumber = Convert.ToInt32(pageFileNameCutOffSubstring.Substring(indexOfUnderscoreCharacter + 1));
                                String guid = pageFileNameFrontOfGuid.Substring(pageFileNameCutOffLength + 1, 36);

                                // The file is renamed to "Blad <number>_<guid>.xml". The
                                // navigation parameters of the actions are rewritten further down
                                // into the same "Blad <number>_<guid>" form.
                                string completePageFilename = "Blad " + pageNumber.ToString() + "_" + guid;
                                DirectoryTools.File_rename(localSheetDir + @"\" + pageFileNameFrontOfGuid, localSheetDir + @"\" + completePageFilename + ".xml");
                                pageFileNames[i] = completePageFilename;
                                // Each page reference is keyed by number and guid with an empty
                                // third argument. NumberLastPage counts the renamed files; it does
                                // not take the highest page number.
                                refs.AddPageRef(pageNumber, guid, string.Empty);
                                refs.NumberLastPage += 1;
                            }
                        }
                    }
                    // Doc is replaced before the page loop, so the soundIRActionRefs saved after
                    // the loop are those of this new document.
                    KMDCreate.Doc = new AltaNex.NET.DataStructure.Document();
                    foreach (PageRef pageRef in refs.AllPageRefs)
                    {
                        // The progress text, refresh and DoEvents let the navigator repaint during
                        // a long import. The wait cursor is set again for every page because
                        // processing window messages can put the normal cursor back.
                        _pageNavigator.ShowProgress("Laden pagina " + pageRef.PageNr);
                        _pageNavigator.Refresh();
                        Application.DoEvents();
                        Cursor.Current = Cursors.WaitCursor;
                        AltaNex.NET.DataStructure.Page page = pageRef.LoadPage();
                        // A page that fails to load is reported and skipped. It is not saved or
                        // cached, and the import carries on with the next reference.
                        if (page == null)
                        {
                            MessageBox.Show("Fout tijdens inlezen pagina " + pageRef.PageShowName, "Pagina niet ingelezen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }

                        
                        Debug.WriteLine(string.Format("Bezig met Verwerken met Blad:{0}" + page.Name, page.PageNumber));
                        // The page background is forced transparent, and each cell without a
                        // background gets a new transparent one, so no cell keeps a null
                        // background after conversion.
                        page.Background.Transparent = true;

                        foreach (Cell cell in page.Cells)
                        {

                            //correct empty background
                            if (cell.Background == null)
                            {
                                cell.Background = new Background();
                                cell.Background.Transparent = true;
                            }

                            //correct actions
                            foreach (AltaNex.NET.DataStructure.Action action in cell.Actions)
                            {
                                // Each action is converted inside its own try block. An exception,
                                // such as a non-numeric parameter in UInt32.Parse, only reaches
                                // debug output, and the loop goes on with the next action. In the
                                // CAN, library and page cases the new values are assigned only
                                // after parsing succeeds, so a failure there leaves the action
                                // unchanged.
                                try
                                {
                                    switch (action.Type)
                                    {
                                        // Keyboard actions become the common Keyboard type. A
                                        // single space becomes "Space", "Plus" becomes "+" and
                                        // anything else is upper-cased, so "a" becomes "A".
                                        case ActionType.Kmdg1Keyboard:
                                            {
                                                string t = action.Parameters;
                                                action.Type = ActionType.Keyboard;
                                                switch (t)
                                                {
                                                    case " ":
                                                        action.Parameters = "Space";
                                                        break;
                                                    case "Plus":
                                                        action.Parameters = "+";
                                                        break;
                                                    default:
                                                        action.Parameters = t.ToUpper();
                                                        break;
                                                }
                                                Debug.WriteLine(string.Format("Keyboard: {0}", action.Parameters));
                                            }
                                            break;
                                        // These actions are left alone here; the backward loop
                                        // after this foreach removes them from the cell.
                                        case ActionType.Kmdg1DomoticaIr:
                                            break;
                                        case ActionType.CommonNavigateToPage:
                                            {
                                                string t = action.Parameters;
                                                // The parameter is parsed like a sheet file name but
                                                // without ".xml", hence 37 instead of 41. For "P_3_"
                                                // plus a guid (40 characters), indl is 3, s1 is
                                                // "P_3", the page number is 3 and the guid starts at
                                                // index 4, which gives "Blad 3_" plus the guid.
                                                int indl = t.Length - 37;
                                                string s1 = t.Substring(0, indl);
                                                int ind = s1.IndexOf('_', 0);
                                                int pgnr = 0;
                                                pgnr = Convert.ToInt32(s1.Substring(ind + 1));
                                                String guid = t.Substring(indl + 1, 36);

                                                String s2 = "Blad " + pgnr.ToString() + "_" + guid;
                                                action.Parameters = s2;

                                                // A cell loses its dogear only when it holds a page
                                                // navigation action and noPageRefCornersArg is set.
                                                if (noPageRefCornersArg)
                                                    cell.ShowDogear = false;
                                            }
                                            break;
                                        case ActionType.DomoticaCAN:
                                            // An empty parameter leaves the action as a
                                            // DomoticaCAN action with nothing changed.
                                            if (action.Parameters != "")
                                            {
                                                byte nodeID = 0;
                                                byte channelID = 0;
                                                byte relayFunction = 0;
                                                // The parameter is parsed as a decimal number. Its
                                                // top byte is the node ID, the low nibble is the
                                                // channel and bits 4 to 7 are the relay function;
                                                // bits 8 to 23 are not read. For 83886113
                                                // (0x05000021) that gives node 5, channel 1 and
                                                // function 0x20, so the text becomes "Relay:
                                                // CAN_RELAY_2, ID: 5, RelayFunction: CAN_RELAY_UIT".
                                                UInt32 conversionParameter = UInt32.Parse(action.Parameters);
                                                nodeID = (byte)((conversionParameter & 0xFF000000) >> 24);
                                                channelID = (byte)(conversionParameter & 0x0F);
                                                relayFunction = (byte)(conversionParameter & 0xF0);

                                                String conversionString = "Relay: ";
                                                // Channels 7 to 15 match no case and add nothing
                                                // after "Relay: ".
                                                switch (channelID)
                                                {
                                                    case 0x00:
                                                        conversionString += "CAN_RELAY_1";
                                                        break;
                                                    case 0x01:
                                                        conversionString += "CAN_RELAY_2";
                                                        break;
                                                    case 0x02:
                                                        conversionString += "CAN_RELAY_3";
                                                        break;
                                                    case 0x03:
                                                        conversionString += "CAN_RELAY_4";
                                                        break;
                                                    case 0x04:
                                                        conversionString += "CAN_RELAY_1_2";
                                                        break;
                                                    case 0x05:
                                                        conversionString += "CAN_RELAY_3_4";
                                                        break;
                                                    case 0x06:
                                                        conversionString += "CAN_RELAY_1_2_3_4";
                                                        break;
                                                }

                                                conversionString += String.Format(", ID: {0},", nodeID);
                                                conversionString += String.Format(" RelayFunction: ");
                                                // Function values with no case, such as 0x00 and
                                                // 0xA0 to 0xF0, fall to the default text.
                                                switch (relayFunction)
                                                {
                                                    case 0x10:
                                                        conversionString += "CAN_RELAY_AAN";
                                                        break;
                                                    case 0x20:
                                                        conversionString += "CAN_RELAY_UIT";
                                                        break;
                                                    case 0x30:
                                                        conversionString += "CAN_RELAY_TOGGLE";
                                                        break;
                                                    case 0x40:
                                                        conversionString += "CAN_RELAY_PULS";
                                                        break;
                                                    case 0x50:
                                                        conversionString += "CAN_RELAY_HOLD";
                                                        break;
                                                    case 0x60:
                                                        conversionString += "CAN_OPKLAP_1";
                                                        break;
                                                    case 0x70:
                                                        conversionString += "CAN_OPKLAP_2";
                                                        break;
                                                    case 0x80:
                                                        conversionString += "CAN_OPKLAP_3";
                                                        break;
                                                    case 0x90:
                                                        conversionString += "CAN_OPKLAP_4";
                                                        break;
                                                    default:
                                                        conversionString += "CAN_RELAY_GEEN";
                                                        break;
                                                }

                                                // The numeric parameter is replaced by the readable
                                                // text under a new type, so converting the same
                                                // action again would not enter this case.
                                                action.Type = ActionType.DomoticaCanSendRelay;
                                                action.Parameters = conversionString;
                                            }
                                            break;
                                        case ActionType.DomoticaLib:
                                            {
                                                // Only values below 512 go on to the switch, which
                                                // maps two input ranges. 0 to 13 give 16 to 29, 14
                                                // to 29 give 31 to 46, 256 to 269 give 48 to 61, and
                                                // 270 to 285 give 64 to 79. Any other value leaves
                                                // gewa at 0, and the action keeps its DomoticaLib
                                                // type and parameter.
                                                UInt32 lobnr = UInt32.Parse(action.Parameters);
                                                if ((lobnr >= 0) && (lobnr < 512))
                                                {
                                                    UInt32 gewa = 0;
                                                    switch (lobnr)
                                                    {
                                                        case 0:
                                                            gewa = 16;
                                                            break;
                                                        case 1:
                                                            gewa = 17;
                                                            break;
                                                        case 2:
                                                            gewa = 18;
                                                            break;
                                                        case 3:
                                                            gewa = 19;
                                                            break;
                                                        case 4:
                                                            gewa = 20;
                                                            break;
                                                        case 5:
                                                            gewa = 21;
                                                            break;
                                                        case 6:
                                                            gewa = 22;
                                                            break;
                                                        case 7:
                                                            gewa = 23;
                                                            break;
                                                        case 8:
                                                            gewa = 24;
                                                            break;
                                                        case 9:
                                                            gewa = 25;
                                                            break;
                                                        case 10:
                                                            gewa = 26;
                                                            break;
                                                        case 11:
                                                            gewa = 27;
                                                            break;
                                                        case 12:
                                                            gewa = 28;
                                                            break;
                                                        case 13:
                                                            gewa = 29;
                                                            break;
                                                        case 14:
                                                            gewa = 31;
                                                            break;
                                                        case 15:
                                                            gewa = 32;
                                                            break;
                                                        case 16:
                                                            gewa = 33;
                                                            break;
                                                        case 17:
                                                            gewa = 34;
                                                            break;
                                                        case 18:
                                                            gewa = 35;
                                                            break;
                                                        case 19:
                                                            gewa = 36;
                                                            break;
                                                        case 20:
                                                            gewa = 37;
                                                            break;
                                                        case 21:
                                                            gewa = 38;
                                                            break;
                                                        case 22:
                                                            gewa = 39;
                                                            break;
                                                        case 23:
                                                            gewa = 40;
                                                            break;
                                                        case 24:
                                                            gewa = 41;
                                                            break;
                                                        case 25:
                                                            gewa = 42;
                                                            break;
                                                        case 26:
                                                            gewa = 43;
                                                            break;
                                                        case 27:
                                                            gewa = 44;
                                                            break;
                                                        case 28:
                                                            gewa = 45;
                                                            break;
                                                        case 29:
                                                            gewa = 46;
                                                            break;
                                                        case 256:
                                                            gewa = 48;
                                                            break;
                                                        case 257:
                                                            gewa = 49;
                                                            break;
                                                        case 258:
                                                            gewa = 50;
                                                            break;
                                                        case 259:
                                                            gewa = 51;
                                                            break;
                                                        case 260:
                                                            gewa = 52;
                                                            break;
                                                        case 261:
                                                            gewa = 53;
                                                            break;
                                                        case 262:
                                                            gewa = 54;
                                                            break;
                                                        case 263:
                                                            gewa = 55;
                                                            break;
                                                        case 264:
                                                            gewa = 56;
                                                            break;
                                                        case 265:
                                                            gewa = 57;
                                                            break;
                                                        case 266:
                                                            gewa = 58;
                                                            break;
                                                        case 267:
                                                            gewa = 59;
                                                            break;
                                                        case 268:
                                                            gewa = 60;
                                                            break;
                                                        case 269:
                                                            gewa = 61;
                                                            break;
                                                        case 270:
                                                            gewa = 64;
                                                            break;
                                                        case 271:
                                                            gewa = 65;
                                                            break;
                                                        case 272:
                                                            gewa = 66;
                                                            break;
                                                        case 273:
                                                            gewa = 67;
                                                            break;
                                                        case 274:
                                                            gewa = 68;
                                                            break;
                                                        case 275:
                                                            gewa = 69;
                                                            break;
                                                        case 276:
                                                            gewa = 70;
                                                            break;
                                                        case 277:
                                                            gewa = 71;
                                                            break;
                                                        case 278:
                                                            gewa = 72;
                                                            break;
                                                        case 279:
                                                            gewa = 73;
                                                            break;
                                                        case 280:
                                                            gewa = 74;
                                                            break;
                                                        case 281:
                                                            gewa = 75;
                                                            break;
                                                        case 282:
                                                            gewa = 76;
                                                            break;
                                                        case 283:
                                                            gewa = 77;
                                                            break;
                                                        case 284:
                                                            gewa = 78;
                                                            break;
                                                        case 285:
                                                            gewa = 79;
                                                            break;
                                                    }
                                                    // A mapped value turns the action into an infrared
                                                    // send with the parameter "Gewa <n>". For example, 5
                                                    // becomes "Gewa 21".
                                                    if (gewa != 0)
                                                    {
                                                        action.Type = ActionType.DomoticaInfraredSend;
                                                        action.Parameters = string.Format("Gewa {0}", gewa);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Diagnostics.Debug.WriteLine("KMDG1 Action Error: ", e.Message);
                                }
                            }

                            // Removal happens after the foreach, because removing inside it would
                            // change the collection being enumerated. It runs backwards so that
                            // removing an entry does not shift the indexes still to be checked.
                            for (int i = cell.Actions.Count; i > 0; i--)
                            {
                                if (cell.Actions[i - 1].Type == ActionType.Kmdg1DomoticaIr)
                                    cell.Actions.RemoveAt(i - 1);
                            }

                            // Elements are converted after the cell's actions, against the same
                            // refs and the local Picture folder.
                            foreach (AltaNex.NET.DataStructure.Element element in cell.Elements)
                            {
                                //correct elementen
                                element.ConvertKMDG1To2(refs, KMDCreate.ProjectDirectory + @"\Picture\", textImportModeArg);
                            }
                        }
                        //save page
                        page.PageNumber = pageRef.PageNr;
                        // The sheet leaves sound and infrared actions out: they are kept in the refs.
                        pageRef.UpdateSoundIRInfo();
                        // The converted page overwrites its file under pageRef.UniquePageName. Its
                        // cache is then generated, and the page is disposed before the next
                        // reference loads.
                        FileActions.SavePage(page, localSheetDir + @"\" + pageRef.UniquePageName + ".xml");

                        page.GenerateCache(KMDCreate.ProjectDirectory);
                        page.Dispose();
                    }

                    // Page references and the sound and infrared references are written only after
                    // every page is done, and the set is loaded after that, so the reload reads
                    // the converted pages.
                    refs.SaveKdfInfo();
                    KMDCreate.Doc.soundIRActionRefs.SaveToDisk(KMDCreate.ProjectDirectory + @"\SoundIRActionRefs.xml");

                    // KMDCreate.Doc is read again after LoadSet returns, so the name and the
                    // cleared PathOfSet go to whichever document is current once the reload is
                    // finished.
                    KMDCreate.AppFrm.LoadSet(KMDCreate.ProjectDirectory);
                    KMDCreate.Doc.Name = "AltaNex set";
                    KMDCreate.PathOfSet = string.Empty;
                }
                else
                    MessageBox.Show("Er is geen geldig project gevonden!", "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // The cursor is reset only on this path; when HandleCloseProject declines, the
                // cursor is never changed.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks for confirmation with the document name and deletes pathArg only on Yes. The result
        /// of deleteDocument is not used here, so a failed delete is not reported to the user.
        /// </summary>
        public void HandleDeleteDocument(String docNameArg, String pathArg)
        {
            DialogResult response = MessageBox.Show("Document '" + docNameArg + "' wordt verwijderd. Doorgaan?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (response == DialogResult.Yes)
            {
                deleteDocument(pathArg);
            }
        }

        /// <summary>
        /// pathArg and docNameArg are joined without a separator, so pathArg must end with one.
        /// When the folder is missing nothing happens. Otherwise the form repaints and the other
        /// HandleLoadDocument overload runs with true as its first argument.
        /// </summary>
        public void HandleLoadDocument(String docNameArg, String pathArg)
        {
            if (Directory.Exists(pathArg + docNameArg))
            {
                Refresh();
                HandleLoadDocument(true, docNameArg, pathArg);
            }
        }

        /// <summary>
        /// Handle Regress run
        /// </summary>
        public void HandleRegressDocument(String docNameArg, String pathArg)
        {
            // regressionFile starts empty, so the log call in the catch block still has a value
            // when an exception comes before the path is built.
            string regressionFile = "";

            try
            {
                // RegressionSet is assigned before the log file check and stays set even when the
                // set has no log file.
                UserAction.RegressionSet = pathArg + docNameArg;
                // A regression run needs the log file inside the set folder. Without it, or when
                // the user cancels closing the current project, nothing happens.
                regressionFile = UserAction.RegressionSet + @"\" + UserAction.LogFile;

                if (File.Exists(regressionFile))
                {
                    //close        
                    if (!HandleCloseProject()) return;

                    //perform action
                    UserAction.Run(regressionFile);

                    //store regression doc
                    if (StoreTempDocToDisk())
                        UserAction.CheckRegression();
                    else
                        MessageBox.Show("Tijdelijke opslag regressie document mislukt", "Kan regressie niet uitvoeren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (Exception ex)
            {
                // Any exception from the run, the temporary store or the check is logged with the
                // log path and not shown to the user.
                log.Error("HandleRegressDocument: " + regressionFile, ex);
            }

        }
        /// <summary>
        /// Restores a set from the archive pathArg + docNameArg + extensionArg after closing the
        /// current project. Sets from the device backup folder, or from a client-folder path
        /// containing "KMDG_Devices_Backup", open only with a valid LicenceSettings.LIC and are
        /// then marked as devices. Sets under the client folder also get an owner alias and owner
        /// name.
        /// </summary>
        public void HandleLoadBackupDocument(String docNameArg, String pathArg, String extensionArg)
        {
            Cursor.Current = Cursors.WaitCursor;

            string currentDocPath = pathArg + docNameArg;
            if(HandleCloseProject())
            {
                Cursor.Current = Cursors.WaitCursor;                                                      
                // SafeUnpack extracts into LocalAppDirectory, and the set is then read from
                // ProjectDirectory. A false result skips everything else and only resets the
                // cursor.
                if (SafeArchive.SafeUnpack(pathArg + docNameArg + extensionArg, KMDCreate.LocalAppDirectory, "Backup terugzetten afgebroken"))
                {
                    KMDCreate.AppFrm.LoadSet(KMDCreate.ProjectDirectory);

                    KMDCreate.Doc.Name = docNameArg;
                    KMDCreate.PathOfSet = string.Empty;
                    // IsDevice starts false and becomes true only after the licence file loads
                    // successfully.
                    KMDCreate.Doc.IsDevice = false;
                    if ( pathArg == KMDCreate.DeviceBackupDirectory || ( pathArg.Contains(KMDCreate.ClientDirectory) && pathArg.Contains("KMDG_Devices_Backup") ) )
                    {
                        // A missing licence returns without closing the project, so the unpacked
                        // set stays loaded. An invalid licence closes the project again before
                        // returning. Both paths reset the cursor themselves because the return
                        // skips the reset at the end.
                        if (!File.Exists(KMDCreate.ProjectDirectory  + @"\LicenceSettings.LIC"))
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show("Licentie niet aanwezig voor apparaat " + docNameArg + ". Openen afgebroken!");
                            return;
                        }
                        if (KMDCreate.Doc.LoadDeviceLicenseFile(KMDCreate.ProjectDirectory + @"\LicenceSettings.LIC"))
                            KMDCreate.Doc.IsDevice = true;
                        else
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show("Ongeldige licentie voor apparaat " + docNameArg + ". Openen afgebroken!");
                            HandleCloseProject();
                            return;
                        }
                    }

                    if (pathArg.Contains(KMDCreate.ClientDirectory))
                    {
                        // The alias is the rest of pathArg after the ClientDirectory prefix, minus
                        // a trailing part whose length is the folder name plus 9. For a rest of 25
                        // characters under "KMDG_Projects" (13 characters), 25 - 13 - 9 = 3
                        // characters are kept. Substring starts at the length of ClientDirectory,
                        // so pathArg is read as beginning with it.
                        KMDCreate.Doc.OwnerAlias = pathArg.Substring(KMDCreate.ClientDirectory.Length);
                        if (KMDCreate.Doc.IsDevice)
                            KMDCreate.Doc.OwnerAlias = KMDCreate.Doc.OwnerAlias.Substring(0, KMDCreate.Doc.OwnerAlias.Length - "KMDG_Devices".Length - 9);
                        else
                            KMDCreate.Doc.OwnerAlias = KMDCreate.Doc.OwnerAlias.Substring(0, KMDCreate.Doc.OwnerAlias.Length - "KMDG_Projects".Length - 9);

                        
                        // The owner name is looked up from the alias in userRefs. IsOwned is set
                        // only on this client-folder path.
                        KMDCreate.Doc.OwnerKmdName = KMDCreate.AppFrm.userRefs.GetClientQuabezoName(KMDCreate.Doc.OwnerAlias);
                        KMDCreate.Doc.IsOwned = true;
                    }
                }
            }            
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same confirm-and-delete flow as HandleDeleteDocument, worded for a library set. The same
        /// deleteDocument removes the folder and its .kdf file.
        /// </summary>
        public void HandleDeleteLibrary(String libNameArg, String pathArg)
        {
            DialogResult response = MessageBox.Show("Bibliotheek set '" + libNameArg + "' wordt verwijderd. Doorgaan?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (response == DialogResult.Yes)
            {
                deleteDocument(pathArg);
            }
        }

        /// <summary>
        /// Deletes the set folder recursively and the file named pathArg + ".kdf". Returns true
        /// when neither step throws, including when neither exists. Any exception only reaches
        /// debug output and gives false. A folder deleted before a failing file delete stays
        /// deleted.
        /// </summary>
        private Boolean deleteDocument(String pathArg)
        {
            Boolean success = false;
            try
            {
                if (Directory.Exists(pathArg)) Directory.Delete(pathArg, true);
                if (File.Exists(pathArg + ".kdf")) File.Delete(pathArg + ".kdf");
                success = true;
            }
            catch (IOException e)
            {
                Debug.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
            return success;
        }

        /// <summary>
        /// Adds the pages of a library set to the current document, creating and storing a new
        /// document first when none is open. With specifyPath the parameterised targetPath is used
        /// directly. Otherwise the user picks a .kdf file in LibraryDirectory, and the folder of
        /// the same name next to it is loaded.
        /// </summary>
        public void HandleLoadLibrary(Boolean specifyPath, string targetPath)
        {
            //Parameterize dir
            string childPath = UserAction.HandleParameter(targetPath);

            //begin:loading           
            Cursor.Current = Cursors.WaitCursor;

            //create new doc if not yet created
            if (KMDCreate.Doc == null)
            {
                // The new document is written to temporary storage before any library pages are
                // added to it.
                NewDocument();
                StoreTempDocToDisk();
            }

            if (specifyPath)
            {
                // Unlike the dialog path, a folder that is not a set is ignored here without any
                // message.
                if (FileActions.IsSetDirectory(childPath))
                {
                    Document.LoadLibraryPages(childPath);
                    Refresh();
                }
            }
            else
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Reset();
                ofd.Filter = "KMD Bibliotheek|*.kdf";
                ofd.InitialDirectory = KMDCreate.LibraryDirectory;
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                // The library folder's directories are hidden just before the dialog opens and
                // shown again right after it closes, whatever the user chose.
                FileActions.HideDirectories(KMDCreate.LibraryDirectory, true);
                DialogResult dr = ofd.ShowDialog();
                FileActions.HideDirectories(KMDCreate.LibraryDirectory, false);
                if (dr == DialogResult.OK)
                {
                    // The chosen .kdf path minus its extension names the set folder, so
                    // "Lib\Farm.kdf" becomes "Lib\Farm". The folder must exist and be a set, or an
                    // error is shown.
                    String selectedPath = System.IO.Path.GetDirectoryName(ofd.FileName) + @"\" + System.IO.Path.GetFileNameWithoutExtension(ofd.FileName);

                    if (Directory.Exists(selectedPath) && FileActions.IsSetDirectory(selectedPath))
                    {
                        Document.LoadLibraryPages(selectedPath);
                        Refresh();
                    }
                    else
                    {
                        MessageBox.Show("Er is geen geldige bibliotheek gevonden!", "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
            }
            //end:loading
            Cursor.Current = Cursors.Default;
        }

        #region actions

        /// <summary>
        /// Add action
        /// </summary>
        public void HandleAddAction()
        {
            // HandleActivePage runs before LastClickedPF is read. When LastClickedPF is null,
            // nothing is added.
            UserAction.HandleActivePage();

            if (KMDCreate.LastClickedPF != null)
                KMDCreate.LastClickedPF.AddAction();
        }

        public void HandleAddActionNavigateToPage()
        {
            // Without an open document nothing happens. Otherwise the active page and cell are
            // resolved first. The quick-add handler then gets the active cell with
            // CommonNavigateToPage as the value type, and the form repaints afterwards.
            if (KMDCreate.Doc != null)
            {
                UserAction.HandleActivePage();
                UserAction.HandleActiveCell();

                QuickAddActionData tooltipDataArg = new QuickAddActionData()
                {
                    ActionType = typeof(AltaNex.NET.DataStructure.Action)
                                ,
                    Cell = KMDCreate.GetActiveCell()
                                ,
                    ValueType = ActionType.CommonNavigateToPage
                };

                pageForm_QuickAddAction(tooltipDataArg);

                Refresh();

            }
        }

        /// <summary>
        /// Opens actions management window
        /// </summary>
        public void HandleManageActions()
        {
            // Same order as HandleAddAction: the active page is handled before the actions window
            // opens on LastClickedPF, and a null LastClickedPF does nothing.
            UserAction.HandleActivePage();

            if (KMDCreate.LastClickedPF != null)
                KMDCreate.LastClickedPF.ManageActions();
        }
        #endregion

        /// <summary>
        /// Prints every valid page as its cached image, one per sheet, in landscape. The page list
        /// and index are stored in form fields because PrintPages runs once per sheet and reads
        /// them there. The index is reset to 0 for each job. Cancelling the dialog returns before
        /// the handler is attached, but the temporary store at the start has already been done.
        /// </summary>
        public void HandlePrintDocument()
        {
            StoreTempDocToDisk();
            this.pageRefs = KMDCreate.Doc.docRefs.ValidPageRefs;
            this.pageRefsIndex = 0;
            PrintDocument documentToBePrinted = new PrintDocument();
            // Landscape is set on the default page settings before the dialog opens, so the dialog
            // starts from that orientation.
            documentToBePrinted.DefaultPageSettings.Landscape = true;

            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = documentToBePrinted;
            if (printDialog.ShowDialog() != DialogResult.OK)
                return;

            documentToBePrinted.PrintPage += new PrintPageEventHandler(PrintPages);
            // With no valid pages, the first PrintPages call finds no entry at index 0 and throws.
            documentToBePrinted.Print();
        }

        /// <summary>
        /// Prints only the active page. The cache file name reaches PrintPage through DocumentName,
        /// so it is set before Print. With no active page nothing is printed, but the document has
        /// still been stored.
        /// </summary>
        public void HandlePrintPage()
        {
            StoreTempDocToDisk();
            AltaNex.NET.DataStructure.Page page = KMDCreate.GetActivePage();
            if (page != null)
            {
                PrintDocument documentToBePrinted = new PrintDocument();
                documentToBePrinted.DefaultPageSettings.Landscape = true;

                PrintDialog printDialog = new PrintDialog();
                printDialog.Document = documentToBePrinted;
                if (printDialog.ShowDialog() != DialogResult.OK)
                    return;

                documentToBePrinted.DocumentName = page.pageRef.CacheFileName;
                documentToBePrinted.PrintPage += new PrintPageEventHandler(PrintPage);
                documentToBePrinted.Print();
            }
        }

        /// <summary>
        /// Loads the image named by the print document's DocumentName and draws it at 100,100 at
        /// its own size, with no scaling to fit the page. HasMorePages is never set here, so one
        /// call prints one sheet.
        /// </summary>
        void PrintPage(object o, PrintPageEventArgs e)
        {
            Image i = Image.FromFile(FileActions.RealPath(((PrintDocument)o).DocumentName));
            Point p = new Point(100, 100);

            e.Graphics.DrawImage(i, p);
        }

        /// <summary>
        /// Draws the cached image of pageRefs[pageRefsIndex], advances the index and asks for
        /// another sheet while entries remain. With three pages the calls use indexes 0, 1 and 2.
        /// After the third call the index is 3, equal to Count, so printing stops.
        /// </summary>
        void PrintPages(object o, PrintPageEventArgs e)
        {
            Image i = Image.FromFile(FileActions.RealPath(pageRefs[pageRefsIndex].CacheFileName));
            Point p = new Point(100, 100);

            e.Graphics.DrawImage(i, p);
            pageRefsIndex++;
            if (pageRefsIndex < pageRefs.Count)
                e.HasMorePages = true;
            else
                e.HasMorePages = false;
        }

        /// <summary>
        /// Lets the user choose the document folder and saves it in the configuration.
        /// DefaultPrjPath and CurrentPrjPath then both point at its KMDG_Projects subfolder, which
        /// is created if missing. Cancelling the dialog changes nothing.
        /// </summary>
        public void HandleSelectDocDirectory()
        {
            FolderBrowserDialog fBD = new FolderBrowserDialog();
            fBD.Description = "Kies document map";
            if (fBD.ShowDialog(this) == DialogResult.OK)
            {
                KMDCreate.KmdConfig.DocumentDirectory = fBD.SelectedPath;
                KMDCreate.KmdConfig.SaveConfig();
                KMDCreate.DefaultPrjPath = KMDCreate.KmdConfig.DocumentDirectory + @"\KMDG_Projects\";
                if (!Directory.Exists(KMDCreate.DefaultPrjPath)) Directory.CreateDirectory(KMDCreate.DefaultPrjPath);
                KMDCreate.CurrentPrjPath = KMDCreate.DefaultPrjPath;
            }
        }

        /// <summary>
        /// Does the same as HandleSelectDocDirectory without a dialog, using the user's Personal
        /// folder as the document folder.
        /// </summary>
        private void HandleDefaultDocDirectory()
        {
            KMDCreate.KmdConfig.DocumentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            KMDCreate.KmdConfig.SaveConfig();

            KMDCreate.DefaultPrjPath = KMDCreate.KmdConfig.DocumentDirectory + @"\KMDG_Projects\";
            if (!Directory.Exists(KMDCreate.DefaultPrjPath)) Directory.CreateDirectory(KMDCreate.DefaultPrjPath);

            KMDCreate.CurrentPrjPath = KMDCreate.DefaultPrjPath;
        }
    }
}
