/*
 * Provides three MainForm operations: tearing down the in-memory document, running a save on a
 * BackgroundWorker, and adding speech and text actions to cells from their text. ExplicitCleanUp
 * walks Document page by page. It disposes and detaches each cell, action, element and input area,
 * then disposes the document and clears the field. The save path is split across two handlers.
 * DoWork picks a route from saveMethode and writes to disk only when that route sets a positive
 * result. RunWorkerCompleted shows the outcome, puts back the path and name values held in the
 * saveOld* fields, and clears SaveStarted. HandleConvertCellSynthetische needs a Yes answer first,
 * then processes pages already in memory and afterwards pages that must be loaded from their
 * PageRef.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using AltaNex.NET;

using System.Security.Permissions;

using System.ComponentModel;

namespace AltaNex.NET
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region private variables

        #endregion private variables


        #region public variables


        #endregion public variables


        #region delegates


        #endregion delegates


        #region event handlers

        /// <summary>
        /// Verwijderen van een pagina herallocatie van alle geheugen
        /// </summary>
        public void ExplicitCleanUp()
        {
            // Any exception stops the teardown at whatever object it reached. Objects handled
            // before that point are already disposed and nulled, and Document stays non-null in a
            // half-disposed state.
            try
            {
                // Pending window messages are processed before disposal begins, so queued handlers
                // run while the pages still hold their images and fonts.
                Application.DoEvents();
                // A thread joining itself can never see itself finish, so this always waits out
                // the full 10 ms timeout and returns false.
                System.Threading.Thread.CurrentThread.Join(10);
                if (Document != null)
                {
                    if (Document.Pages != null)
                    {
                        // Pages are visited by index and each slot is set to null rather than
                        // removed. Count therefore stays the same for the whole loop, and every
                        // original index is visited exactly once.
                        for (int i = 0; i < Document.Pages.Count; i++)
                        {
                            if (Document.Pages[i] != null)
                            {
                                // Page-level graphics are disposed before the references are
                                // cleared, so a later access finds null rather than a disposed
                                // object.
                                if (Document.Pages[i].Background != null) Document.Pages[i].Background.Dispose();
                                if (Document.Pages[i].cutCell != null) Document.Pages[i].cutCell.Dispose();
                                if (Document.Pages[i].Image != null) Document.Pages[i].Image.Dispose();
                                Document.Pages[i].Background = null;
                                Document.Pages[i].Image = null;

                                // Each cell's own resources, actions and elements are released
                                // before the cell itself is disposed at the end of this block. The
                                // slot is then nulled even when it was already null.
                                for (int b = 0; b < Document.Pages[i].Cells.Count; b++)
                                {
                                    if (Document.Pages[i].Cells[b] != null)
                                    {
                                        // Every disposable resource is released only when present,
                                        // and then all five references are cleared in one batch.
                                        // WaveContentFile is only dropped, not disposed.
                                        if (Document.Pages[i].Cells[b].Background != null) Document.Pages[i].Cells[b].Background.Dispose();
                                        if (Document.Pages[i].Cells[b].Border != null) Document.Pages[i].Cells[b].Border.Dispose();
                                        if (Document.Pages[i].Cells[b].Font != null) Document.Pages[i].Cells[b].Font.Dispose();
                                        if (Document.Pages[i].Cells[b].PictureFont != null) Document.Pages[i].Cells[b].PictureFont.Dispose();
                                        if (Document.Pages[i].Cells[b].SymbolFont != null) Document.Pages[i].Cells[b].SymbolFont.Dispose();
                                        Document.Pages[i].Cells[b].Background = null;
                                        Document.Pages[i].Cells[b].Border = null;
                                        Document.Pages[i].Cells[b].Font = null;
                                        Document.Pages[i].Cells[b].PictureFont = null;
                                        Document.Pages[i].Cells[b].SymbolFont = null;
                                        Document.Pages[i].Cells[b].WaveContentFile = null;

                                        // Parent and Wave are cleared before Dispose, so a
                                        // disposed action no longer points back to its cell or to
                                        // a wave object. The action collection is disposed only
                                        // after every slot has been emptied.
                                        if (Document.Pages[i].Cells[b].Actions != null)
                                        {
                                            for (int d = 0; d < Document.Pages[i].Cells[b].Actions.Count; d++)
                                            {
                                                if (Document.Pages[i].Cells[b].Actions[d] != null)
                                                {

                                                    Document.Pages[i].Cells[b].Actions[d].Parent = null;
                                                    Document.Pages[i].Cells[b].Actions[d].Wave = null;
                                                    Document.Pages[i].Cells[b].Actions[d].Dispose();

                                                }
                                                Document.Pages[i].Cells[b].Actions[d] = null;
                                            }
                                            Document.Pages[i].Cells[b].Actions.Dispose();

                                        }
                                        Document.Pages[i].Cells[b].Actions = null;

                                        // Elements follow the same order as actions: the image is
                                        // disposed, the parent link is cut, and the slot is
                                        // nulled. The collection is disposed last.
                                        if (Document.Pages[i].Cells[b].Elements != null)
                                        {
                                            for (int n = 0; n < Document.Pages[i].Cells[b].Elements.Count; n++)
                                            {
                                                if (Document.Pages[i].Cells[b].Elements != null)
                                                {
                                                    if (Document.Pages[i].Cells[b].Elements[n].Image != null) Document.Pages[i].Cells[b].Elements[n].Image.Dispose();
                                                    Document.Pages[i].Cells[b].Elements[n].Image = null;
                                                    Document.Pages[i].Cells[b].Elements[n].Parent = null;
                                                }
                                                Document.Pages[i].Cells[b].Elements[n] = null;
                                            }
                                            Document.Pages[i].Cells[b].Elements.Dispose();
                                        }
                                        Document.Pages[i].Cells[b].Elements = null;
                                        // Clearing masterOf and Parent removes the cell's
                                        // remaining links to other objects before its Dispose
                                        // call.
                                        Document.Pages[i].Cells[b].masterOf = null;
                                        Document.Pages[i].Cells[b].Parent = null;
                                        Document.Pages[i].Cells[b].Dispose();
                                    }
                                    Document.Pages[i].Cells[b] = null;
                                }

                                // Input areas get the same treatment as cells, minus the action
                                // and element lists. Each one has its background, border and font
                                // disposed and nulled, is detached from the page, and then its
                                // slot is emptied.
                                if (Document.Pages[i].InputAreas != null)
                                {
                                    for (int s = 0; s < Document.Pages[i].InputAreas.Count; s++)
                                    {
                                        if (Document.Pages[i].InputAreas[s] != null)
                                        {

                                            if (Document.Pages[i].InputAreas[s].Background != null) Document.Pages[i].InputAreas[s].Background.Dispose();
                                            if (Document.Pages[i].InputAreas[s].Border != null) Document.Pages[i].InputAreas[s].Border.Dispose();
                                            if (Document.Pages[i].InputAreas[s].Font != null) Document.Pages[i].InputAreas[s].Font.Dispose();
                                            Document.Pages[i].InputAreas[s].Background = null;
                                            Document.Pages[i].InputAreas[s].Border = null;
                                            Document.Pages[i].InputAreas[s].Font = null;
                                            Document.Pages[i].InputAreas[s].Parent = null;
                                            Document.Pages[i].InputAreas[s].Dispose();
                                        }
                                        Document.Pages[i].InputAreas[s] = null;
                                    }
                                }

                                // The page is detached and disposed only after its cells and input
                                // areas. Its slot in Pages is then set to null.
                                Document.Pages[i].Parent = null;
                                Document.Pages[i].Dispose();

                            }
                            Document.Pages[i] = null;
                        }


                    }
                    // The document is disposed after all of its pages. The field is then cleared,
                    // so a second call finds Document null and does nothing.
                    Document.Dispose();
                    Document = null;
                }
            }
            catch (Exception exc)
            {
                // Only the stack trace reaches debug output, and the caller gets no sign that the
                // cleanup stopped early.
                System.Diagnostics.Debug.WriteLine(exc.StackTrace);
            }

        }

        #endregion event handlers

        #region custom event

        #endregion custom eventhandlers

        #region constructor/destructor

        /// <summary>
        /// bestand kan opgeslagen worden op disk/toegangsbestand, servers, devices
        /// </summary>
        public void backgroundWorkerSave_Init()
        {
            // create a new instance of the background worker
            this.backgroundWorkerSave = new BackgroundWorker();
            // With cancellation enabled, CancelAsync in _singleProgressBar_Button3Clicked is
            // allowed. The handlers hooked up below split the save: DoWork does the writing, and
            // RunWorkerCompleted reports the result and restores the saved path state.
            this.backgroundWorkerSave.WorkerSupportsCancellation = true;

            // hook up the event handler for the work itself
            this.backgroundWorkerSave.DoWork +=
                new DoWorkEventHandler(this.backgroundWorkerSave_DoWork);

            // this event handler will be called when we report progress
            this.backgroundWorkerSave.ProgressChanged +=
                new ProgressChangedEventHandler(
                this.backgroundWorkerSave_ProgressChanged);

            // this event handler is for when the background operation finishes
            // either on its own or by cancelling
            this.backgroundWorkerSave.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(
                this.backgroundWorkerSave_RunWorkerCompleted);


        }


        /// <summary>
        /// Runs on a thread-pool thread. The result protocol is that e.Result null means success
        /// and -1 means the disk write failed. RunWorkerCompleted reads it at its Result checks.
        /// </summary>
        private void backgroundWorkerSave_DoWork(object sender, DoWorkEventArgs e)
        {
            // Returning here leaves e.Result null, which the completion handler treats the same
            // way as a successful save.
            if (KMDCreate.Doc == null) return;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string ProjectDir = KMDCreate.PathOfSet;
            string ProjectName = KMDCreate.Doc.Name;
            // This value gates the disk write below. It stays 0 unless SynchronizeWithDevice sets
            // it through its out parameter, or the default branch sets it to 1.
            int myFileResult = 0;

            switch (saveMethode)
            {
                // For SendToT3, a named device file on a device document means a device sync.
                // Otherwise the set is copied to a USB stick, which leaves myFileResult at 0 and
                // so skips the disk save.
                case SaveMethode.SendToT3:
                    if (!string.IsNullOrEmpty(saveMyDeviceFile) && KMDCreate.Doc.IsDevice == true)
                        SynchronizeWithDevice(saveMydriveToUse, saveMyDeviceFile, out myFileResult);
                    else
                        SendProjectToUSBStick(saveMydriveToUse);
                    break;
                // For SendToToGo, there is no fallback. Without a device file, or for a non-device
                // document, nothing runs and myFileResult stays 0.
                case SaveMethode.SendToToGo:
                    if (!string.IsNullOrEmpty(saveMyDeviceFile) && KMDCreate.Doc.IsDevice == true)
                        SynchronizeWithDevice(saveMydriveToUse, saveMyDeviceFile, out myFileResult);
                    break;
                // Every other method, such as SaveDocument, SaveLibrary or ExportCurrentDocument,
                // goes straight to the disk write with myFileResult set to 1.
                default:
                    myFileResult = 1;
                    break;

            }
            // only continue  if myFileResult >0
            if (myFileResult > 0)
            {
                // The progress bar switches into its save-to-disk sub-task before the write
                // starts. The completion handler closes it with EndTask only on success.
                _singleProgressBar.StartSubTask(@"Opslaan set naar disk", Progressmode.SaveToDisk);
                // opslaan zet eerst de document naar disk.
                if (saveDocumentToDisk(ProjectName, this.savePage))
                {
                    // A null result marks success. The completion handler then shows "Opgeslagen"
                    // and calls EndTask.
                    e.Result = null;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                }
                else
                {
                    // A non-null result skips both the success message and EndTask in the
                    // completion handler, so the progress bar keeps its last state.
                    e.Result = -1;
                }
            }

        }
        private void backgroundWorkerSave_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is string)
            {
            }
        }
        /// <summary>
        /// annuleer het opslaan
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _singleProgressBar_Button3Clicked(object sender, SingleProgressBarCompact.MyEventArgs e)
        {
            // CancelAsync only sets CancellationPending on the worker. e.Cancelled in the
            // completion handler becomes true only if DoWork sets e.Cancel.
            backgroundWorkerSave.CancelAsync();
        }

        /// <summary>
        /// Raised through the synchronization context captured when RunWorkerAsync was called. The
        /// message shown and the state restored depend on e.Cancelled, e.Error, e.Result and
        /// saveMethode.
        /// </summary>
        private void backgroundWorkerSave_RunWorkerCompleted(object sender,
        RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // next, handle the case where the user canceled 
                // the operation.
                // Note that due to a race condition in 
                // the DoWork event handler, the Cancelled
                // flag may not have been set, even though
                // CancelAsync was called.
                _singleProgressBar.SetSubArgs("Operation cancelled by the user!", Progressmode.Exclamation);
                // Blocks the thread this handler runs on for five seconds so the cancellation
                // message stays visible.
                System.Threading.Thread.Sleep(5000);


            }
            else
            {
                // Finally, handle the case where the operation
                // succeeded.



                if (e.Error != null)
                {

                }
                else
                {
                    // A non-null Result here is the -1 from DoWork, meaning the disk write failed.
                    if (e.Result != null)
                    {

                    }
                    else
                    {
                        // Shows the saved message for two seconds, blocking the thread while it
                        // waits.
                        _singleProgressBar.SetSubArgs("Opgeslagen", Progressmode.InfoMessage);
                        System.Threading.Thread.Sleep(2000);

                    }
                }



            }

            // This restore step runs for every outcome: success, failure, error or cancellation.
            switch (saveMethode)
            {
                case SaveMethode.SaveDocument:
                case SaveMethode.UserSaveAsButton:
                    // For a plain save or save-as, the project path is put back only for device
                    // documents.
                    if (KMDCreate.Doc.IsDevice) KMDCreate.CurrentPrjPath = saveOldPath;
                    break;
                case SaveMethode.SaveLibraryPage:
                    // A single library page save changes only the project path, so only that value
                    // is restored.
                    KMDCreate.CurrentPrjPath = saveOldPath;
                    break;
                // A library save is undone across three values: the project path, the set
                // directory and the document name all go back to their saveOld* values.
                case SaveMethode.SaveLibrary:
                    KMDCreate.CurrentPrjPath = saveOldPath;
                    KMDCreate.PathOfSet = saveOldPrjDir;
                    KMDCreate.Doc.Name = saveOldPrjName;
                    break;
                case SaveMethode.ExportCurrentDocument:
                    // The export runs after the save attempt using the current document name. It
                    // runs whatever the outcome of the save.
                    HandleExportDocument(KMDCreate.Doc.Name);
                    break;
                case SaveMethode.UserSaveButton:
                default:
                    break;
            }
            // EndTask runs only when the save was not cancelled, raised no error and returned a
            // null result. Otherwise the progress bar is left as it was.
            if (e.Cancelled || e.Error != null || e.Result != null)
            {

            }
            else
            {
                _singleProgressBar.EndTask();
            }
            // Cleared on every path, so a new save can start even after a failure or cancellation.
            SaveStarted = false;
        }


        /// <summary>
        /// Zet de tekst van de cellen om naar spraak- en tekstacties
        /// </summary>
        /// <param name="SpeakTextArg"></param>
        /// <param name="TextAddArg"></param>
        private void HandleConvertCellSynthetische(bool SpeakTextArg, bool TextAddArg)
        {
            // Adds a SynthesizerSpeakText and/or TextAdd action holding the text of each suitable
            // element, in every cell of every page. SpeakTextArg and TextAddArg switch the two
            // kinds on independently.
            string message = "bladenset omzetten";
            DialogResult result = MessageBox.Show("Wilt u deze bladenset omzetten", "", MessageBoxButtons.YesNo,
            MessageBoxIcon.Exclamation);

            // Any answer other than Yes leaves the document untouched and shows no progress bar.
            if (result != DialogResult.Yes)
                return;

            // The progress bar is created on demand. The second SetSubArgs call leaves it in
            // ConvertDeviceType mode before it is shown.
            if (_singleProgressBar == null) _singleProgressBar = new SingleProgressBarCompact();
            _singleProgressBar.SetSubArgs(message, Progressmode.None);
            _singleProgressBar.SetSubArgs(message, Progressmode.ConvertDeviceType);
            _singleProgressBar.Show();

            AltaNex.NET.DataStructure.Page myMemoryPage = null;

            string myPath = KMDCreate.ProjectDirectory + "\\Sheet";
            // HandleNewSheet runs only when a DefaultPage.xml exists in the project directory.
            if (File.Exists(KMDCreate.ProjectDirectory + "\\DefaultPage.xml"))
            {
                myMemoryPage = HandleNewSheet();
            }

            // The maximum is the count of all page refs. Only pages already in memory advance the
            // counter in this pass, so the bar may not reach its end here.
            int progressbarMaxItem = KMDCreate.Doc.docRefs.AllPageRefs.Count;
            int progressbarItem = 0;

            // First pass: only pages already loaded in memory (pr.page set). The second loop below
            // handles pages that still need loading.
            foreach (PageRef pr in KMDCreate.Doc.docRefs.AllPageRefs)
            {
                if (pr.page != null)
                {
                    string memString = string.Format("Bezig met Verwerken met Memory Blad:{0}" + pr.page.Name, pr.page.PageNumber);
                    _singleProgressBar.labelzipUpdate(memString);

                    // The post-increment passes the value before counting. With 5 page refs, the
                    // first page reports 0 of 5 and the fifth reports 4 of 5.
                    _singleProgressBar.progressBarFileUpdate(progressbarItem++, progressbarMaxItem);
                    // An exception stops the work on the current page only. It is written to debug
                    // output, and the loop moves on to the next page ref.
                    try
                    {
                        foreach (AltaNex.NET.DataStructure.Cell cell in pr.page.Cells)
                        {
                            foreach (AltaNex.NET.DataStructure.Element element in cell.Elements)
                            {
                                switch (element.Type)
                                {
                                    case AltaNex.NET.DataStructure.ElementType.PictureFromFile:
                                    case AltaNex.NET.DataStructure.ElementType.PictureFromDatabase:
                                    case AltaNex.NET.DataStructure.ElementType.Text:
                                    case AltaNex.NET.DataStructure.ElementType.BlissFromFile:
                                    case AltaNex.NET.DataStructure.ElementType.PictureFromDatabaseN2Y:
                                        // The five text-bearing element types share this block.
                                        // Other element types fall through the switch and get no
                                        // actions.
                                        bool addTextToSpeak = false;
                                        bool addTextToText = false;
                                        // A cell with no actions gets both kinds. Otherwise the
                                        // flags come from the last action in the list, because
                                        // each iteration overwrites both. For example, [TextAdd,
                                        // CommonNavigateToPage] ends with both flags false, and
                                        // [SynthesizerSpeakText] gives only a TextAdd.
                                        if (cell.Actions.Count == 0)
                                        {
                                            addTextToSpeak = true;
                                            addTextToText = true;
                                        }
                                        else
                                        {
                                            // The flags are recomputed for each element from the
                                            // current action list, which earlier elements may
                                            // already have extended. Take a cell with no actions
                                            // and two Text elements, with both arguments true. The
                                            // first element adds SpeakText and then TextAdd. The
                                            // second then sees TextAdd last and adds one more
                                            // SpeakText.
                                            foreach (AltaNex.NET.DataStructure.Action action in cell.Actions)
                                            {
                                                switch (action.Type)
                                                {
                                                    // Navigation and conjugation actions, like any type
                                                    // not listed, turn both flags off. Such cells get no
                                                    // new actions unless a later action in the list
                                                    // turns a flag back on.
                                                    case AltaNex.NET.DataStructure.ActionType.CommonNavigateToPage:
                                                    case AltaNex.NET.DataStructure.ActionType.CommonNavigateBack:
                                                        addTextToSpeak = false;
                                                        addTextToText = false;
                                                        break;
                                                    case AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakText:
                                                        addTextToSpeak = false;
                                                        addTextToText = true;
                                                        break;
                                                    case AltaNex.NET.DataStructure.ActionType.TextAdd:
                                                        addTextToSpeak = true;
                                                        addTextToText = false;
                                                        break;
                                                    case AltaNex.NET.DataStructure.ActionType.CommonConjugation:
                                                        addTextToSpeak = false;
                                                        addTextToText = false;
                                                        break;
                                                    default:
                                                        addTextToSpeak = false;
                                                        addTextToText = false;
                                                        break;
                                                }
                                            }
                                        }
                                        // The text stays empty unless the element type below
                                        // supplies one, and empty text adds nothing.
                                        string myTextToUse = string.Empty;

                                        switch (element.Type)
                                        {
                                            case AltaNex.NET.DataStructure.ElementType.PictureFromFile:
                                                // A picture from file contributes its text only when
                                                // the picture mode shows text above or below the
                                                // picture. Any other mode leaves the text empty.
                                                if (element.pictureMode != null)
                                                    switch (element.pictureMode)
                                                    {
                                                        case AltaNex.NET.DataStructure.PictureMode.TextAbovePicture:
                                                        case AltaNex.NET.DataStructure.PictureMode.TextBelowPicture:
                                                            myTextToUse = element.Text;
                                                            break;
                                                    }
                                                break;
                                            case AltaNex.NET.DataStructure.ElementType.Text:
                                                myTextToUse = element.Text;
                                                break;
                                            // Bliss elements take part only in this first pass.
                                            // The second pass below does not list BlissFromFile.
                                            case AltaNex.NET.DataStructure.ElementType.BlissFromFile:
                                                myTextToUse = element.Text;
                                                break;
                                            case AltaNex.NET.DataStructure.ElementType.PictureFromDatabase:
                                            case AltaNex.NET.DataStructure.ElementType.PictureFromDatabaseN2Y:
                                                myTextToUse = element.Text;
                                                break;

                                        }
                                        if (!string.IsNullOrEmpty(myTextToUse))
                                        {
                                            // A flag and its matching argument must both be true.
                                            // For example, addTextToSpeak true with SpeakTextArg
                                            // false adds nothing.
                                            if (addTextToSpeak && SpeakTextArg)
                                            {
                                                if (cell.Actions != null)
                                                {
                                                    // The new action is built with its owning cell and
                                                    // appended after the existing actions. Appending it
                                                    // changes which action is last for the next element
                                                    // of the same cell.
                                                    AltaNex.NET.DataStructure.Action action = new AltaNex.NET.DataStructure.Action(cell)
                                                    {
                                                        Type = AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakText,
                                                        Parameters = myTextToUse,

                                                    };
                                                    cell.Actions.Add(action);
                                                }
                                            }
                                            if (addTextToText && TextAddArg)
                                            {
                                                if (cell.Actions != null)
                                                {
                                                    AltaNex.NET.DataStructure.Action action = new AltaNex.NET.DataStructure.Action(cell)
                                                    {
                                                        Type = AltaNex.NET.DataStructure.ActionType.TextAdd,
                                                        Parameters = myTextToUse,

                                                    };
                                                    cell.Actions.Add(action);
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);

                    }
                }
            }

            // The counter restarts for the second pass, measured against the full page ref count
            // again.
            progressbarMaxItem = KMDCreate.Doc.docRefs.AllPageRefs.Count;
            progressbarItem = 0;
            foreach (PageRef pr in KMDCreate.Doc.docRefs.AllPageRefs)
            {
                // Second pass: pages not in memory and not marked deleted are loaded from their
                // PageRef. Pages handled in the first pass have pr.page set and are skipped here.
                if (pr.page == null && !pr.pageDeleted)
                {
                    // Processes pending window messages between page loads and keeps the wait
                    // cursor shown while loading.
                    Application.DoEvents();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    // A loaded page is attached to the current document before its cells are
                    // processed.
                    myMemoryPage = pr.LoadPage();
                    if (myMemoryPage != null) myMemoryPage.Parent = KMDCreate.Doc;
                    // A page that fails to load hides the progress bar and shows a message naming
                    // the page. The loop then continues with the next page ref.
                    if (myMemoryPage == null)
                    {
                        _singleProgressBar.Hide();
                        MessageBox.Show("Fout tijdens inlezen pagina " + pr.PageShowName, "Pagina niet ingelezen",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                    else
                    {
                        // Progress for this pass counts loaded pages only. The text is also
                        // written to debug output.
                        string disString = string.Format("Bezig met Verwerken met Blad:{0}" + myMemoryPage.Name, myMemoryPage.PageNumber);
                        _singleProgressBar.labelzipUpdate(disString);

                        _singleProgressBar.progressBarFileUpdate(progressbarItem++, progressbarMaxItem);
                        System.Diagnostics.Debug.WriteLine(disString);

                        // Any exception here is discarded without a trace, and the rest of that
                        // page's cells are skipped.
                        try
                        {
                            // inhoud van de cellen
                            foreach (AltaNex.NET.DataStructure.Cell cell in pr.page.Cells)
                            {
                                foreach (AltaNex.NET.DataStructure.Element element in cell.Elements)
                                {
                                    switch (element.Type)
                                    {
                                        case AltaNex.NET.DataStructure.ElementType.PictureFromFile:
                                        case AltaNex.NET.DataStructure.ElementType.PictureFromDatabase:
                                        case AltaNex.NET.DataStructure.ElementType.Text:
                                        // The same flag and text rules as the first pass apply
                                        // here, except that BlissFromFile elements are not
                                        // included in this list.
                                        case AltaNex.NET.DataStructure.ElementType.PictureFromDatabaseN2Y:
                                            bool addTextToSpeak = false;
                                            bool addTextToText = false;
                                            if (cell.Actions.Count == 0)
                                            {
                                                addTextToSpeak = true;
                                                addTextToText = true;
                                            }
                                            else
                                            {
                                                foreach (AltaNex.NET.DataStructure.Action action in cell.Actions)
                                                {
                                                    switch (action.Type)
                                                    {
                                                        case AltaNex.NET.DataStructure.ActionType.CommonNavigateToPage:
                                                        case AltaNex.NET.DataStructure.ActionType.CommonNavigateBack:
                                                            addTextToSpeak = false;
                                                            addTextToText = false;
                                                            break;
                                                        case AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakText:
                                                            addTextToSpeak = false;
                                                            addTextToText = true;
                                                            break;
                                                        case AltaNex.NET.DataStructure.ActionType.TextAdd:
                                                            addTextToSpeak = true;
                                                            addTextToText = false;
                                                            break;
                                                        case AltaNex.NET.DataStructure.ActionType.CommonConjugation:
                                                            addTextToSpeak = false;
                                                            addTextToText = false;
                                                            break;
                                                        default:
                                                            addTextToSpeak = false;
                                                            addTextToText = false;
                                                            break;
                                                    }
                                                }
                                            }
                                            string myTextToUse = string.Empty;

                                            switch (element.Type)
                                            {
                                                case AltaNex.NET.DataStructure.ElementType.PictureFromFile:
                                                    if (element.pictureMode != null)
                                                        switch (element.pictureMode)
                                                        {
                                                            case AltaNex.NET.DataStructure.PictureMode.TextAbovePicture:
                                                            case AltaNex.NET.DataStructure.PictureMode.TextBelowPicture:
                                                                myTextToUse = element.Text;
                                                                break;
                                                        }
                                                    break;
                                                case AltaNex.NET.DataStructure.ElementType.Text:
                                                    myTextToUse = element.Text;
                                                    break;
                                                case AltaNex.NET.DataStructure.ElementType.PictureFromDatabase:
                                                case AltaNex.NET.DataStructure.ElementType.PictureFromDatabaseN2Y:
                                                    myTextToUse = element.Text;
                                                    break;

                                            }
                                            if (!string.IsNullOrEmpty(myTextToUse))
                                            {
                                                if (addTextToSpeak && SpeakTextArg)
                                                {
                                                    if (cell.Actions != null)
                                                    {
                                                        AltaNex.NET.DataStructure.Action action = new AltaNex.NET.DataStructure.Action(cell)
                                                        {
                                                            Type = AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakText,
                                                            Parameters = myTextToUse,

                                                        };
                                                        cell.Actions.Add(action);
                                                    }
                                                }
                                                // Unlike the first pass, the TextAdd parameter gets
                                                // a trailing space. Text "ja" becomes "ja ", so
                                                // successive added texts stay separated.
                                                if (addTextToText && TextAddArg)
                                                {
                                                    if (cell.Actions != null)
                                                    {
                                                        AltaNex.NET.DataStructure.Action action = new AltaNex.NET.DataStructure.Action(cell)
                                                        {
                                                            Type = AltaNex.NET.DataStructure.ActionType.TextAdd,
                                                            Parameters = myTextToUse + " ",

                                                        };
                                                        cell.Actions.Add(action);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }

            // The progress bar is hidden at the end of both passes, but not disposed, so the next
            // call to this method reuses it.
            _singleProgressBar.Hide();




        }




        #endregion custom event handlers
    }
}
