using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// The panel on the right of the main window: the name of the set, a progress line and
    /// (placed by MainForm below them) the page list. Opens pages in their windows.
    /// </summary>
    public class PageNavigator : Panel
    {
        private readonly MainForm _mainForm;
        private readonly Label _docNameLabel = new Label();
        private readonly Label _progressLabel = new Label();
        private EditorMode _editorMode = EditorMode.Desktop;

        public PageNavigator(MainForm mainFormArg)
        {
            _mainForm = mainFormArg;
            Width = 150;
            BackColor = SystemColors.Control;
            _docNameLabel.SetBounds(5, 4, Width - 10, 36);
            _docNameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _docNameLabel.Font = new System.Drawing.Font(SystemFonts.DefaultFont, FontStyle.Bold);
            _docNameLabel.AutoEllipsis = true;
            _progressLabel.SetBounds(5, 42, Width - 10, 26);
            _progressLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _progressLabel.ForeColor = Color.DimGray;
            _progressLabel.AutoEllipsis = true;
            Controls.Add(_docNameLabel);
            Controls.Add(_progressLabel);
        }

        public EditorMode EditorMode
        {
            get { return _editorMode; }
        }

        public void ShowDocName(string docNameArg)
        {
            _docNameLabel.Text = docNameArg ?? string.Empty;
            _progressLabel.Text = string.Empty;
        }

        public void ShowProgress(string progressArg)
        {
            _progressLabel.Text = progressArg ?? string.Empty;
            _progressLabel.Refresh();
        }

        /// <summary>
        /// Touch modes get larger text, as the navigator is used with a finger there.
        /// </summary>
        public void setEditorMode(EditorMode editorModeArg)
        {
            _editorMode = editorModeArg;
            bool touch = editorModeArg == EditorMode.ToGo8Touch || editorModeArg == EditorMode.ToGo11Touch;
            float size = touch ? 12f : SystemFonts.DefaultFont.Size;
            _docNameLabel.Font = new System.Drawing.Font(SystemFonts.DefaultFont.FontFamily, size, FontStyle.Bold);
            _progressLabel.Font = new System.Drawing.Font(SystemFonts.DefaultFont.FontFamily, size);
        }

        /// <summary>
        /// Loads a page that is known by reference only and adds it to the set.
        /// </summary>
        public static Page EnsureLoaded(PageRef pageRefArg)
        {
            if (pageRefArg == null || pageRefArg.pageDeleted) return null;
            if (pageRefArg.page == null)
            {
                Page page = pageRefArg.LoadPage();
                if (page == null) return null;
                if (KMDCreate.Doc != null && !KMDCreate.Doc.Pages.Contains(page))
                {
                    page.Parent = KMDCreate.Doc;
                    KMDCreate.Doc.Pages.Add(page);
                }
            }
            return pageRefArg.page;
        }

        /// <summary>
        /// Shows the page in its window as the only open page (running on PC the others stay) and
        /// makes it the active page; null clears the progress line.
        /// </summary>
        public void ShowPage(PageRef pageRefArg)
        {
            if (pageRefArg == null)
            {
                _progressLabel.Text = string.Empty;
                return;
            }
            Page page = EnsureLoaded(pageRefArg);
            if (page == null) return;

            PageList pageList = _mainForm._pageList;
            bool onPC = _mainForm._runningOnPC;
            if (pageList != null)
            {
                if (pageRefArg.thumbNail == null) pageList.AddPageThumbnail(pageRefArg);
                foreach (PageThumbnail thumbnail in pageList._pageThumbnails)
                    thumbnail.Selected = thumbnail.PageRef == pageRefArg || (onPC && thumbnail.Selected);
            }
            PageForm pageForm = _mainForm.pageForms.FirstOrDefault(p => p.Page == page);
            if (pageForm == null)
            {
                pageForm = _mainForm.CreatePageForm(pageRefArg);
                if (pageForm == null) return;
                pageForm.WindowState = FormWindowState.Maximized;
                pageForm.Show();
            }
            if (pageForm.WindowState != FormWindowState.Maximized) pageForm.WindowState = FormWindowState.Maximized;
            pageForm.Activate();
            pageForm.BringToFront();
            pageForm.ActivatePage();
            pageForm.Focus();
            // The other page windows close once the current event is over (it may come from one
            // of them); running on PC they stay open.
            if (pageList != null && !onPC && _mainForm.IsHandleCreated)
                _mainForm.BeginInvoke((MethodInvoker)pageList.ShowSelectedPages);
            if (pageList != null)
            {
                PageThumbnail selected = pageRefArg.thumbNail;
                if (selected != null) pageList.ScrollControlIntoView(selected);
                pageList.Refresh();
            }
            pageForm.Refresh();
        }
    }
}
