/*
 * Part of the main window that manages page windows, page commands and a batch conversion that
 * adds conjugation actions to the cells of every page. Open page forms live in _pageForms:
 * AddPageForm wires their events, ClosePageForm unwires them, and HandlePageFormClosed keeps the
 * list and the page-list thumbnails in step when a form closes. ShowPageForms and ClosePageForms
 * match that list against thumbnail selection. Navigation actions push the active page onto
 * navPageRefs and back-navigation pops it. Quick-add events from a page form create elements or
 * input areas, and EditProperty opens the property editor for the newest element of the active
 * cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using log4net;
using AltaNex.NET.DataStructure;
using Common;


namespace AltaNex.NET
{
    using PictureMode = AltaNex.NET.DataStructure.PictureMode;
    using Vervoeg = WordDatabase.Vervoeg;

	public partial class MainForm : Form
	{
        /// <summary>
        /// Walks every page twice: first the pages already in memory, then the page references that
        /// are not yet loaded and not deleted. For each text-bearing element whose cell qualifies,
        /// it looks the text up in the word database and appends a CommonConjugation action to the
        /// cell. It does nothing unless the local database copy exists, and it converts only after
        /// the user answers Yes.
        /// </summary>
        private void HandleConvertVervoeg(bool SpeakTextArg, bool TextAddArg)  
        {
            // The copy shipped in the program's DB folder is the source; the copy in the local
            // application directory is the one that is opened.
            string fullPath1 = KMDCreate.ProgramDirectory + "\\DB" + "\\TekstDb.sdf";
            string fullPath2 = KMDCreate.LocalAppDirectory + "\\TekstDb.sdf";

            // Copies the database only when no local copy exists yet, so an existing local
            // database is never overwritten.
            if(!File.Exists(fullPath2))
            {
                if(File.Exists(fullPath1))
                {
                    System.IO.File.Copy(fullPath1, fullPath2);
                }
            }

            // Neither copy exists, so the method returns before prompting and before opening
            // anything.
            if (!File.Exists(fullPath2)) return;

            WordDatabase.TXTDatabase word_database = new WordDatabase.TXTDatabase(fullPath2);

            word_database.Open();

            String msg = "bladenset omzetten Vervoeg";
            // Only Yes runs the conversion; No leaves every page unchanged.
            DialogResult result = MessageBox.Show("Wilt u deze bladenset omzetten", "", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            switch (result)
            {
                case DialogResult.Yes:
                    // The progress window is created once and reused on later calls. The second
                    // SetSubArgs call sets the mode that stays in effect.
                    if (_singleProgressBar == null) _singleProgressBar = new SingleProgressBarCompact();
                    _singleProgressBar.SetSubArgs(msg, Progressmode.None);
                    _singleProgressBar.SetSubArgs(msg, Progressmode.ConvertDeviceType);
                    _singleProgressBar.Show();
                    Page newPage = null;
                    String fileName = KMDCreate.ProjectDirectory + "\\Sheet";
                    // A new sheet is created only when a DefaultPage.xml template exists in the
                    // project directory.
                    if (File.Exists(KMDCreate.ProjectDirectory + "\\DefaultPage.xml"))
                    {
                        newPage = HandleNewSheet();
                    }

                    // The denominator counts every page reference, but ii1 advances only for pages
                    // already loaded. The bar can therefore finish this pass short of 100%.
                    int count1 = KMDCreate.Doc.docRefs.AllPageRefs.Count;
                    int ii1 = 0;

                    // First pass: only references whose page is already in memory; unloaded ones
                    // are handled by the second loop.
                    foreach (PageRef pageRef in KMDCreate.Doc.docRefs.AllPageRefs)
                    {
                        if (pageRef.page != null)
                        {
                            String labelFileText1 = String.Format("Bezig met Verwerken met Memory Blad:{0}", pageRef.page.Name);
                            _singleProgressBar.labelzipUpdate(labelFileText1);
                            _singleProgressBar.progressBarFileUpdate(ii1++, count1);
                            try
                            {
                                foreach (AltaNex.NET.DataStructure.Cell cell1 in pageRef.page.Cells)
                                {
                                    
                                    foreach (AltaNex.NET.DataStructure.Element element1 in cell1.Elements)
                                    {
                                        // Only these five element types carry text that can be
                                        // conjugated; every other type falls through untouched.
                                        switch (element1.Type)
                                        {                    
                                            case ElementType.PictureFromFile:
                                            case ElementType.PictureFromDatabase:
                                            case ElementType.Text:
                                            case ElementType.BlissFromFile:
                                            case ElementType.PictureFromDatabaseN2Y:
                                                bool match_speaker = false;
                                                bool match_text = false;
                                                bool match = false;
                                                // A cell with no actions qualifies outright.
                                                // Otherwise the flags are overwritten by each action
                                                // in turn, so the last action that is not navigation
                                                // or conjugation decides. For example, [TextAdd,
                                                // NavigateToPage] gives match = true, [TextAdd,
                                                // SynthesizerSpeakText] gives false, and a lone
                                                // NavigateToPage keeps the initial false.
                                                if (cell1.Actions.Count == 0)
                                                {
                                                    match_speaker = true;
                                                    match_text = true;
                                                    match = true;
                                                }
                                                else
                                                {
                                                    foreach (AltaNex.NET.DataStructure.Action action in cell1.Actions)
                                                    {
                                                        switch (action.Type)
                                                        {
                                                            case DataStructure.ActionType.CommonNavigateToPage:
                                                            case DataStructure.ActionType.CommonNavigateBack:
                                                                break;


                                                            case DataStructure.ActionType.SynthesizerSpeakText: match_speaker = false; match_text = true; match = false; break;
                                                            case DataStructure.ActionType.TextAdd: match_speaker = true; match_text = false; match = true; break;                                                              

                                                            // A conjugation action already on the cell leaves
                                                            // the flags alone. A cell converted before therefore
                                                            // still matches on a later run and receives another
                                                            // conjugation action.
                                                            case DataStructure.ActionType.CommonConjugation: break;

                                                            default: match_speaker = false; match_text = false; match = false; break;
                                                        }

                                                    }
                                                }

                                                // A PictureFromFile element contributes text only
                                                // when its mode shows text above or below the
                                                // picture; any other mode leaves cellText empty and
                                                // the element is skipped.
                                                String cellText = String.Empty;
                                                switch (element1.Type)
                                                {                          
                                                    case ElementType.PictureFromFile:
                                                        if (element1.pictureMode== null) break;
                                                        PictureMode pictureMode1 = (PictureMode)element1.pictureMode;
                                                        switch (pictureMode1)
                                                        {
                                                            case PictureMode.TextAbovePicture:
                                                            case PictureMode.TextBelowPicture:
                                                                cellText = element1.Text;
                                                                break;
                                                        }
                                                        break;

                                                    case ElementType.Text:
                                                        cellText = element1.Text;
                                                        break;

                                                    case ElementType.BlissFromFile:
                                                        cellText = element1.Text ;
                                                        break;

                                                    case ElementType.PictureFromDatabase:
                                                    case ElementType.PictureFromDatabaseN2Y:
                                                        cellText = element1.Text;

                                                        break;

                                                }

                                                if (!String.IsNullOrEmpty(cellText))
                                                {
                                                    // Conversion also requires the caller to pass
                                                    // TextAddArg as true; otherwise matching cells are
                                                    // left as they are.
                                                    if (match == true && TextAddArg == true)
                                                    {
                                                        
                                                        // This break, like the one below, leaves the
                                                        // element's switch and moves on to the next element
                                                        // of the cell.
                                                        if (cell1.Actions == null) break;

                                                        String ParameterValue = String.Format(
                                                           "$$${0}|O|||||||", cellText
                                                            );

                                                        Vervoeg vervoeg;
                                                        // A negative index means the word is not in the
                                                        // database. The page and cell are then logged as a
                                                        // warning and no action is added.
                                                        int index = word_database.GetVervoeg(cellText,out vervoeg);
                                                        // A zero HELP value is replaced by the character
                                                        // '0', so the last field prints as "0" instead of a
                                                        // null character.
                                                        if (vervoeg.HELP==0) vervoeg.HELP='0';
                                                        if (index < 0)
                                                        {
                                                            log.Warn(String.Format("page{0}={1}-cell{2}={3}", pageRef.page.PageNumber,pageRef.page.Name,cell1.CellNumber, cellText));

                                                            break;
                                                        }
                                                        else
                                                        {
                                                            // The result is the word followed by eight
                                                            // pipe-separated fields. For example, Woord "w",
                                                            // Type 't', tense fields "a".."f" and HELP 0 give
                                                            // "$$$w|t|a|b|c|d|e|f|0".
                                                            char type = (char)vervoeg.Type;
                                                            ParameterValue = String.Format(
                                                            "$$${0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}", vervoeg.Woord, type, vervoeg.OTT1, vervoeg.OTT2, vervoeg.OTT3, vervoeg.OVT, vervoeg.OTTT, vervoeg.VTT,vervoeg.HELP
                                                        );
                                                        }

                                                        // The new action is appended after the cell's
                                                        // existing actions, so the existing actions keep
                                                        // their order.
                                                        DataStructure.Action action3 = new DataStructure.Action(cell1) { Type = DataStructure.ActionType.CommonConjugation, Parameters = ParameterValue };                                                  

                                                        cell1.Actions.Add(action3);
                                                    }
                                                }
                                                break;
                                        }  
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception only writes its message to the debug output; the
                                // rest of that page's cells are skipped and the loop goes on to
                                // the next page reference.
                                Debug.WriteLine(ex.Message);
                            }
                        }                
                    }

                    // The counters are reset so the second pass reports its own progress over all
                    // references.
                    count1 = KMDCreate.Doc.docRefs.AllPageRefs.Count;
                    ii1 = 0;
                    foreach (PageRef pageRef in KMDCreate.Doc.docRefs.AllPageRefs)
                    {
                        // Second pass: deleted references are skipped, and so are references whose
                        // page was already handled in memory by the first pass.
                        if (pageRef.page == null && !pageRef.pageDeleted)
                        {

                            // DoEvents lets the window repaint and the progress bar update while
                            // pages load one after another on the UI thread.
                            Application.DoEvents();
                            Cursor.Current = Cursors.WaitCursor;
                            

                            newPage = pageRef.LoadPage();

                            // A page that fails to load hides the progress bar and shows a
                            // warning, then the loop continues with the next reference.
                            if (newPage == null)
                            {
                                _singleProgressBar.Hide();
                                MessageBox.Show("Fout tijdens inlezen pagina " + pageRef.PageShowName, "Pagina niet ingelezen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // The loaded page is attached to the current document before its
                                // cells are processed.
                                newPage.Parent = KMDCreate.Doc;

                                String labelFileText = String.Format("Bezig met Verwerken met Blad:{0}", newPage.Name);
                                _singleProgressBar.labelzipUpdate(labelFileText);
                                _singleProgressBar.progressBarFileUpdate(ii1++, count1);
                                Debug.WriteLine(labelFileText);

                                try
                                {
                                    // The cells are read from pageRef.page, not from the newPage
                                    // local.
                                    foreach (AltaNex.NET.DataStructure.Cell cell in pageRef.page.Cells)
                                    {
                                        foreach (AltaNex.NET.DataStructure.Element element in cell.Elements)
                                        {                                          
                                            switch (element.Type)
                                            {
                                                // The same element types as in the first pass are
                                                // handled here.
                                                case ElementType.PictureFromFile:
                                                case ElementType.PictureFromDatabase:
                                                case ElementType.Text:
                                                case ElementType.BlissFromFile:
                                                case ElementType.PictureFromDatabaseN2Y:                                                    

                                                    bool match_speaker = false;
                                                    bool match_text = false;
                                                    bool match = false;
                                                    // Same action scan as the first pass: an empty
                                                    // action list qualifies, and otherwise the last
                                                    // action that is not navigation or conjugation
                                                    // decides.
                                                    if (cell.Actions.Count == 0)
                                                    {
                                                        match_speaker = true;
                                                        match_text = true;
                                                        match = true;
                                                    }
                                                    else
                                                    {
                                                        foreach (AltaNex.NET.DataStructure.Action action in cell.Actions)
                                                        {
                                                            switch (action.Type)
																 {
                                                                case DataStructure.ActionType.CommonNavigateToPage:
                                                                case DataStructure.ActionType.CommonNavigateBack:
                                                                case DataStructure.ActionType.CommonConjugation:
                                                                    break;

                                                                case DataStructure.ActionType.SynthesizerSpeakText: match_speaker = false; match_text = true; match = false; break;
                                                                case DataStructure.ActionType.TextAdd: match_speaker = true; match_text = false; match = true; break;

                                                                default: match_speaker = false; match_text = false; match = false; break;
                                                            }

                                                        }
                                                    }

                                                    // Same text rules as the first pass; PictureFromFile
                                                    // counts only with text above or below the picture.
                                                    String cellText = String.Empty;

                                                    switch (element.Type)
                                                    {                                                       
                                                        case ElementType.PictureFromFile:
                                                            if (element.pictureMode == null) break;
                                                            PictureMode pictureMode = (PictureMode)element.pictureMode;
                                                            switch (pictureMode)
                                                            {
                                                                case PictureMode.TextAbovePicture:
                                                                case PictureMode.TextBelowPicture:
                                                                    cellText = element.Text;
                                                                    break;
                                                            }
                                                            break;

                                                        case ElementType.Text:
                                                            cellText = element.Text;
                                                            break;

                                                        case ElementType.BlissFromFile:
                                                            cellText = element.Text;
                                                            break;

                                                        case ElementType.PictureFromDatabase:
                                                        case ElementType.PictureFromDatabaseN2Y:
                                                            cellText = element.Text;
                                                            break;

                                                    }


                                                    if (!String.IsNullOrEmpty(cellText))
                                                    {
                                                        
                                                        if (match == true && TextAddArg == true)
                                                        {
                                                           
                                                            if (cell.Actions == null) break; 

                                                            
                                                            String ParameterValue = String.Format(
                                                               "$$${0}|O|||||||", cellText
                                                                );

                                                            Vervoeg vervoeg;
                                                           

                                                            // As in the first pass, a negative index logs a
                                                            // warning and leaves the cell without a new action.
                                                            int index1 = word_database.GetVervoeg(cellText,out vervoeg);

                                                            if (vervoeg.HELP==0) vervoeg.HELP='0';

                                                            if (index1 < 0)
                                                            {
                                                                log.Warn(String.Format("page{0}={1}-cell{2}={3}", pageRef.page.PageNumber, pageRef.page.Name, cell.CellNumber, cellText));

                                                                break;
                                                            }
                                                            else
                                                            {
                                                                char type = (char)vervoeg.Type;
                                                                ParameterValue = String.Format(
                                                                    "$$${0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}",
                                                                    vervoeg.Woord,
                                                                    type,
                                                                    vervoeg.OTT1,
                                                                    vervoeg.OTT2,
                                                                    vervoeg.OTT3,
                                                                    vervoeg.OVT,
                                                                    vervoeg.OTTT,
                                                                    vervoeg.VTT,
                                                                    vervoeg.HELP
                                                                   );

                                                                // Here the action is built and added only inside the
                                                                // found branch, directly after the parameter string
                                                                // is formatted.
                                                                DataStructure.Action action3 = new DataStructure.Action(cell) { Type = DataStructure.ActionType.CommonConjugation, Parameters = ParameterValue };

                                                                cell.Actions.Add(action3);
                                                            }                                                            

                                                        }
                                                    }
                                                    break;

                                            }

                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                            }


                        }
                    }


                    // The progress bar is hidden once both passes have run.
                    _singleProgressBar.Hide();



                    // The database is closed here at the end of the Yes branch, after both passes
                    // have finished.
                    word_database.close();

                    break;


                case DialogResult.No:
                    break;

            }

        }

        /// <summary>
        /// Returns the live backing list, not a copy. Adding to it directly skips the event wiring
        /// done by AddPageForm.
        /// </summary>
        public List<PageForm> pageForms
        {
            get { return _pageForms; }
        }


        /// <summary>
        /// Resolves the argument through UserAction.HandleParameter, looks up the matching page
        /// reference and lets its thumbnail perform the copy.
        /// </summary>
        public void CopyPage(String pageUniqueNameArg)
        {
            String name = pageUniqueNameArg;
            name = UserAction.HandleParameter(name);

            PageRef pageRef = KMDCreate.Doc.docRefs.GetPageRef(name);

            pageRef.thumbNail.CopyPage();
        }


        /// <summary>
        /// Same lookup as CopyPage; the thumbnail carries out the removal.
        /// </summary>
        public void RemovePage(String pageUniqueNameArg)
        {
            String name = pageUniqueNameArg;
            name = UserAction.HandleParameter(name);

            PageRef pageRef = KMDCreate.Doc.docRefs.GetPageRef(name);

            pageRef.thumbNail.RemovePage();
        }

        /// <summary>
        /// Same lookup as CopyPage; the thumbnail marks its page as the standard page.
        /// </summary>
        public void SetAsStandardPage(String pageUniqueNameArg)
        {
            String name = pageUniqueNameArg;
            name = UserAction.HandleParameter(name);

            PageRef pageRef = KMDCreate.Doc.docRefs.GetPageRef(name);

            pageRef.thumbNail.SetAsStandardPage();
        }

        public void SetBackgroundColor()
        {

        }




        #region PageList


        /// <summary>
        /// Tears a page down in order: its open form, then its thumbnail in the list and panel,
        /// then the page in the document and references. Finally the reference is flagged as
        /// deleted and the temporary document is written to disk. The deleted flag makes
        /// PerformNavigation and the conversion's second pass skip the reference.
        /// </summary>
        public void removePage(PageRef pageRefArg)
        {
            PageForm pageForm = pageRefArg.pageForm;
            if (pageForm != null) ClosePageForm(pageForm);

            PageThumbnail thumbNail = pageRefArg.thumbNail;
            if (thumbNail != null)
            {
                _pageList._pageThumbnails.Remove(thumbNail);
                _pageList.RemoveFromPanel(thumbNail);
            }

            Page page = pageRefArg.page;
            if (page != null)
            {
                KMDCreate.Doc.Pages.Remove(page);
                KMDCreate.Doc.docRefs.RemovePage(page);
            }

            pageRefArg.pageDeleted = true;

            StoreTempDocToDisk();
        }

        #endregion PageList




        #region PageForms

        /// <summary>
        /// Adds the form to _pageForms, makes it an MDI child of this window and subscribes the six
        /// handlers that ClosePageForm later removes. It always returns true.
        /// </summary>
        public bool AddPageForm(PageForm pageForm)
        {
            bool success = false;
            _pageForms.Add(pageForm);
            pageForm.MdiParent = this;
            pageForm.FormClosed += new FormClosedEventHandler(pageForm_FormClosed);
            pageForm.SelectedChanged += new AltaNex.NET.DataStructure.SelectableEvents.SelectedChangedHandler(pageForm_SelectedChanged);
            pageForm.PropertyChanged += new PropertyChangedEventHandler(pageForm_PropertyChanged);
            pageForm.QuickAddAction += new PageForm.QuickAddActionHandler(pageForm_QuickAddAction);
            pageForm.QuickAddElement += new PageForm.QuickAddElementHandler(pageForm_QuickAddElement);
            pageForm.QuickAddInputArea += new PageForm.QuickAddInputAreaHandler(pageForm_QuickAddInputArea);
            success = true;

            return success;
        }

        /// <summary>
        /// Creates a form only when both the reference and its loaded page exist. The form is
        /// stored back on the reference so removePage can close it later; otherwise null is
        /// returned.
        /// </summary>
        public PageForm CreatePageForm(PageRef pageRefArg)
        {
            if (pageRefArg != null && pageRefArg.page != null)
            {
                PageForm pageForm = new PageForm(pageRefArg.page);
                AddPageForm(pageForm);
                pageRefArg.pageForm = pageForm;
                return pageForm;
            }

            return null;
        }

        private void pageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            HandlePageFormClosed(sender);
        }
        #endregion PageForms


        #region Others

        /// <summary>
        /// Parses, compiles and evaluates the expression in that order, with the cell and the
        /// active page registered under the names "cell" and "page". The cell is flagged as changed
        /// after every evaluation, whatever the result.
        /// </summary>
        private Object EvaluateExpression(String expressionArg, Cell cellArg)
        {
            Cell cell = cellArg;
            Page page = KMDCreate.GetActivePage();
            ExpressionEvaluator.CompiledExpression compiled = new ExpressionEvaluator.CompiledExpression(expressionArg);
            compiled.RegisterDefaultTypes();
            compiled.RegisterType("cell", cell);
            compiled.RegisterType("page", page);
            compiled.Parse();
            compiled.Compile();
            Object result = compiled.Eval();
            cell._hasChanged = true;
            return result;
        }

        /// <summary>
        /// Only the four arrow keys count as supported; every other key returns false.
        /// </summary>
        private Boolean IsSupportedExecKey(Keys keysArg)
        {
            switch (keysArg)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Handles a wait action at the head of the execution queue. It blocks the calling thread
        /// for the number of milliseconds in the action's parameters (for example "500" waits half
        /// a second), then removes the action and clears both flags. A parameter that is not an
        /// integer makes Convert.ToInt32 throw before the action is removed.
        /// </summary>
        private void Waiting()
        {
            if (_actionExecutionToDo.Count > 0)
            {
                _actionExecutionWaiting = true;
                DataStructure.Action waitingAction = _actionExecutionToDo[0];
                System.Threading.Thread.Sleep(Convert.ToInt32(waitingAction.Parameters));
                _actionExecutionToDo.RemoveAt(0);
                _actionExecutionWaiting = false;
                _actionExecutionInProgress = false;
            }
        }

        /// <summary>
        /// Runs every action of the cell in list order; actions that are not navigation types have
        /// no effect here.
        /// </summary>
        public void PerformNavigation(Cell cellArg)
        {
            foreach (DataStructure.Action action in cellArg.Actions)
            {
                PerformNavigation(action);
            }
        }

        public void PerformNavigation(DataStructure.Action actionArg)
        {
            PageRef pageRef = null;
            // Forward navigation pushes the active page onto the history only when the target was
            // found. An unknown page name therefore changes neither the history nor the display.
            if (actionArg.Type == AltaNex.NET.DataStructure.ActionType.CommonNavigateToPage ||
                actionArg.Type == AltaNex.NET.DataStructure.ActionType.MoveToPage)
            {
                // naar de gewenste pagina
                pageRef = KMDCreate.Doc.docRefs.GetPageRef(actionArg.PageName);
                if (pageRef != null)
                {
                    // bewaar bronpagina
                    navPageRefs.Add(KMDCreate.GetActivePage().pageRef);
                }
            }
            else if (actionArg.Type == AltaNex.NET.DataStructure.ActionType.CommonNavigateBack)
            {
                // naar laatst opgeslagen pagina
                int lastItem = navPageRefs.Count - 1;
                // On an empty history, back-navigation does nothing.
                if (lastItem >= 0)
                {
                    pageRef = navPageRefs[lastItem];
                    navPageRefs.RemoveAt(lastItem);
                }
            }
            if (pageRef != null)
            {
                // A popped entry whose page has since been deleted is consumed but not shown. For
                // example, history [A, B] with B deleted pops B and stays on the current page, and
                // a second back then goes to A.
                if (!pageRef.pageDeleted)
                    KMDCreate.AppFrm._pageNavigator.ShowPage(pageRef);
            }
        }
        #endregion Others

        #region Events

        /// <summary>
        /// First closes forms whose thumbnails are no longer selected, then opens a maximized form
        /// for each selected page that has none yet.
        /// </summary>
        public void ShowPageForms(List<PageThumbnail> PageThumbnails)
        {
            // close unselected pageForms
            ClosePageForms(PageThumbnails);

            // open selected pageForms that are not already opened
            List<DataStructure.Page> selectedPages = PageThumbnails.Where(t => t.Selected).Select(t => t.Page).ToList();
            // Except drops pages that already have an open form, so a page is never opened twice.
            selectedPages = selectedPages.Except(_pageForms.Select(p => p.Page)).ToList();

            foreach (DataStructure.Page page in selectedPages)
            {

                PageForm pageForm = new PageForm(page);
                pageForm.WindowState = FormWindowState.Maximized;

                bool success = AddPageForm(pageForm);

                if (success)
                {


                    if (pageForm.Page != null)
                    {
                        foreach (InputArea inputArea in pageForm.Page.InputAreas)
                        {
                            // Marks every cell covered by each input area; the end bounds are
                            // exclusive. For example, Column 2 with ColumnSpan 3 visits columns 2,
                            // 3 and 4. Only the top-left cell receives masterOf, while all covered
                            // cells get the area's GUID and the covered flag.
                            for (int c = inputArea.Column; c != inputArea.Column + inputArea.ColumnSpan; c++)
                            {
                                for (int r = inputArea.Row; r != inputArea.Row + inputArea.RowSpan; r++)
                                {
                                    Cell cell = pageForm.Page.GetCellAt(c, r);
                                    if (c == inputArea.Column &&
                                        r == inputArea.Row)
                                    {
                                        cell.masterOf = inputArea;
                                    }
                                    cell._inputAreaGUID = inputArea.strGUID;
                                    cell._underInputArea = true;
                                }
                            }
                        }
                    }


                    pageForm.Show();

                    // When several pages open in one call, the last form shown ends up as
                    // LastClickedPF.
                    KMDCreate.LastClickedPF = pageForm;

                }
                else
                {
                    pageForm.Dispose();
                    pageForm = null;
                }

            }
        }

        private void ClosePageForms(List<PageThumbnail> PageThumbnails)
        {
            // Pairs each open form with the thumbnail of the same page and keeps the forms whose
            // thumbnail is not selected.
            List<PageForm> closingPageForms = _pageForms.Join(PageThumbnails, p => p.Page, t => t.Page, (p, t) => new { p, t })
                .Where(a => !a.t.Selected)
                .Select(a => a.p).ToList();

            for (int j = 0; j < closingPageForms.Count; j++)
            {
                ClosePageForm(closingPageForms[j]);
                // The form may already have left the list through the FormClosed handler;
                // List.Remove then returns false and nothing changes.
                _pageForms.Remove(closingPageForms[j]);
                closingPageForms[j].Dispose();
            }
        }

        /// <summary>
        /// Iterates from the end because closing a form can remove it from _pageForms through the
        /// FormClosed handler, which would shift later indexes. Clear then empties whatever
        /// remains.
        /// </summary>
        public void CloseAllPageForms()
        {
            if (_pageForms != null)
            {
                int formCount = _pageForms.Count;
                if (formCount > 0)
                {
                    for (int i = formCount - 1; i >= 0; i--) ClosePageForm(_pageForms[i]);
                }
                _pageForms.Clear();
            }
        }

        /// <summary>
        /// Close runs before the handlers are removed, so the FormClosed handler still fires and
        /// updates the list and the thumbnails. Removing a newly created delegate works because
        /// delegates that target the same method on the same instance compare equal.
        /// </summary>
        public void ClosePageForm(PageForm pageForm)
        {
            pageForm.Page.Selected = false;
            pageForm.Close();
            pageForm.FormClosed -= new FormClosedEventHandler(pageForm_FormClosed);
            pageForm.SelectedChanged -= new AltaNex.NET.DataStructure.SelectableEvents.SelectedChangedHandler(pageForm_SelectedChanged);
            pageForm.PropertyChanged -= new PropertyChangedEventHandler(pageForm_PropertyChanged);
            pageForm.QuickAddAction -= new PageForm.QuickAddActionHandler(pageForm_QuickAddAction);
            pageForm.QuickAddElement -= new PageForm.QuickAddElementHandler(pageForm_QuickAddElement);
            pageForm.QuickAddInputArea -= new PageForm.QuickAddInputAreaHandler(pageForm_QuickAddInputArea);
        }

        private void pageForm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HandlePageFormPropChanged(sender, e);
        }


        /// <summary>
        /// Removes the form from the list, deselects its page and deselects the first thumbnail
        /// with the same page GUID, then refreshes the page list to show the change.
        /// </summary>
        private void HandlePageFormClosed(object sender)
        {
            if (sender != null &&
                sender is PageForm)
            {
                _pageForms.Remove(sender as PageForm);
                (sender as PageForm).Page.Selected = false;
                foreach (PageThumbnail pageThumbnail in _pageList._pageThumbnails)
                {
                    if (pageThumbnail.Page != null &&
                        pageThumbnail.Page.strGUID == (sender as PageForm).Page.strGUID)
                    {
                        pageThumbnail.Selected = false;
                        break;
                    }
                }
                _pageList.Refresh();
            }
        }


        private void MainForm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HandleMainFormPropertyChanged(sender);
        }

        /// <summary>
        /// Detaches the property-change handler from the previous selection before anything else. A
        /// range selection keeps the previous SelectedObject; any other item replaces it. The
        /// handler is attached again afterwards, so the current object holds a single subscription.
        /// </summary>
        private void pageForm_SelectedChanged(AltaNex.NET.DataStructure.ISelectable SelectableItem, bool Selected)
        {

            if (SelectedObject != null && SelectedObject is INotifyPropertyChanged)
            {
                (SelectedObject as INotifyPropertyChanged).PropertyChanged -= new PropertyChangedEventHandler(MainForm_PropertyChanged);
            }
            if (SelectableItem != null)
            {
            }
            if (SelectableItem is RangeSelection)
            {
                CategoryAttribute CategoryAppearance = new CategoryAttribute("Uiterlijk");

                Cell[] selectedCells = (SelectableItem as RangeSelection).Cells.ToArray();
            }
            else
            {
                SelectedObject = SelectableItem;
            }
            if (SelectedObject != null && SelectedObject is INotifyPropertyChanged)
            {
                (SelectedObject as INotifyPropertyChanged).PropertyChanged += new PropertyChangedEventHandler(MainForm_PropertyChanged);
            }
        }

        /// <summary>
        /// Ignored while a real range selection is active. Unless embedded regression is disabled,
        /// the menu action is wrapped in a recording that starts before it and is saved after it.
        /// </summary>
        private void pageForm_QuickAddAction(AltaNex.NET.DataStructure.QuickAddActionData Data)
        {
            if (KMDCreate.RealRangeActive()) return;

            if (!UserAction.EmbeddedRegressionDisabled) UserAction.RecordInit();

            HandleAddMenuAction(Data.ValueType.ToString());

            if (!UserAction.EmbeddedRegressionDisabled) UserAction.RecordSave("pageForm_QuickAddAction");
        }

        /// <summary>
        /// The new element is appended last in the cell, which is the element EditProperty selects,
        /// so the editor opens on it.
        /// </summary>
        private void pageForm_QuickAddElement(AltaNex.NET.DataStructure.QuickAddElementData Data)
        {
            if (Data != null && Data.Cell != null)
            {
                Element elm = new Element(Data.Cell) { Type = (ElementType)Data.ValueType };
                Data.Cell.Elements.Add(elm);
                EditElement(elm);
            }
        }
        /// <summary>
        /// Works only when a page form was clicked last; the active page is saved into the
        /// recording before the input area is added.
        /// </summary>
        private void pageForm_QuickAddInputArea(AltaNex.NET.DataStructure.QuickAddInputAreaData Data)
        {
            if (KMDCreate.LastClickedPF != null)
            {
                UserAction.RecordInit();
                UserAction.SaveActivePage();
                bool result = KMDCreate.LastClickedPF.AddInputArea(Data);
                UserAction.RecordSave("pageForm_QuickAddInputArea");
            }
        }

        /// <summary>
        /// Text elements use the multi editor; every other element type uses the single editor.
        /// </summary>
        public void EditElement(Element elementArg)
        {
            bool ml = false;
            if (elementArg.Type == ElementType.Text) ml = true;
            EditProperty(elementArg.GetPropGridLabel(),elementArg, ml); 
        }

        /// <summary>
        /// Finds the grid row whose label matches propLabelArg on the last element of the active
        /// cell, then runs that row's UI editor against the grid view as service provider. Nothing
        /// is edited when no row or editor is found, or when the editor's style is None.
        /// </summary>
        public object EditProperty(String propLabelArg, object oldPropValueArg, bool isMultiEditorArg)
        {
            Object propValue = null;

            this.Refresh();

            GridItem gridItem=null;
            GridItemType gridType = GridItemType.Property;
            String propertyName = propLabelArg;

            PropertyGrid propertyGrid = new PropertyGrid();
            object activeObject = new object();
            int pageIndex = 0;
            int cellIndex = 0;
            int elementIndex = 0;

            // getSubject supplies the active page as an object together with the index of the
            // current cell on it.
            getSubject(out activeObject, out cellIndex);

            Page page = (Page)activeObject;
            pageIndex = Document.Pages.IndexOf(page);
            // The last element of the cell is chosen, which is the element QuickAddElement has
            // just appended.
            elementIndex = Document.Pages[pageIndex].Cells[cellIndex].Elements.Count - 1;

            propertyGrid.SelectedObject = KMDCreate.Doc.Pages[pageIndex].Cells[cellIndex].Elements[elementIndex];
            FindGridItemInPropertyGrid(propertyGrid, null, gridType, propertyName, out gridItem);
            if (gridItem != null)
            {
                propertyGrid.SelectedGridItem = gridItem;
                
                UITypeEditor uiTypeEditor = (UITypeEditor)propertyGrid.SelectedGridItem.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                // The editor must be a UITypeMultiEditor whenever ml is true.
                if (isMultiEditorArg && uiTypeEditor != null) ((PropertyEditors.UITypeMultiEditor)uiTypeEditor).mainForm = this;
                // A missing editor counts as style None, so the edit below is skipped.
                UITypeEditorEditStyle editStyle = uiTypeEditor != null ? uiTypeEditor.GetEditStyle() : UITypeEditorEditStyle.None;
                if (uiTypeEditor != null && UITypeEditorEditStyle.None != editStyle)
                {
                    object gridView = ThirdParty.PropertyGridTools.GetPropertyGridView(propertyGrid);
                    if (gridView != null)
                    {
                        IServiceProvider serviceProvider = (IServiceProvider)gridView;
                        ITypeDescriptorContext context = (ITypeDescriptorContext)gridItem;
                        // This returns the edited value, or null when no editor or grid item was
                        // found.
                        // The editors edit the property's own value (a Color, an ImageContentFile), not the element.
                        propValue = uiTypeEditor.EditValue(context, serviceProvider, oldPropValueArg is Element ? gridItem.Value : oldPropValueArg);
                        // When editing an element, the returned value is written back to the
                        // element's property; otherwise it is only returned to the caller.
                        if (propValue != null && oldPropValueArg is Element) gridItem.PropertyDescriptor.SetValue(propertyGrid.SelectedObject, propValue);
                        this.Refresh();
                    }
                }
            }

            return propValue;
        }

        /// <summary>
        /// Accepts only senders that implement ISelectable; others are ignored.
        /// </summary>
        private void HandlePageFormPropChanged(object sender, PropertyChangedEventArgs e)
        {
            ISelectable selectableItem = sender as ISelectable;
            if (selectableItem != null)
            {
            }
        }




        #endregion Events




    }



}
