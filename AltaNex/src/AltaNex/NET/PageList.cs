using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// The scrolling column of page thumbnails inside the page navigator. Selecting thumbnails
    /// opens their pages (Ctrl adds or removes one), unselected pages are closed.
    /// </summary>
    public class PageList : UserControl
    {
        private readonly MainForm _mainForm;
        private Document _document = null;

        public List<PageThumbnail> _pageThumbnails = new List<PageThumbnail>();

        /// <summary>
        /// Raised with the thumbnail as sender when the user picks a page.
        /// </summary>
        public event EventHandler ThumbnailPageFocussed;

        public PageList(MainForm mainFormArg)
        {
            _mainForm = mainFormArg;
            AutoScroll = true;
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The set whose pages are listed. Setting a set shows a thumbnail for each of its pages
        /// that has none yet (pages not yet known to the set's references are registered) and
        /// opens the first page.
        /// </summary>
        public Document Document
        {
            get { return _document; }
            set
            {
                _document = value;
                if (_document == null || _document.docRefs == null) return;
                PageRef first = null;
                foreach (Page page in _document.Pages.ToList())
                {
                    PageRef pageRef = page.pageRef;
                    if (pageRef == null || _document.docRefs.GetPageRef(pageRef.UniquePageName) != pageRef)
                        pageRef = _document.docRefs.AddNewPage(page);
                    if (pageRef.thumbNail == null) AddPageThumbnail(pageRef);
                    if (first == null) first = pageRef;
                }
                if (first != null && _mainForm._pageNavigator != null) _mainForm._pageNavigator.ShowPage(first);
            }
        }

        public void AddPageThumbnail(PageRef pageRefArg)
        {
            if (pageRefArg == null || pageRefArg.pageDeleted) return;
            PageThumbnail thumbnail = new PageThumbnail(pageRefArg, this);
            thumbnail.Left = 2;
            thumbnail.Top = _pageThumbnails.Count * PageThumbnail.C_PITCH + AutoScrollPosition.Y;
            thumbnail.Width = Math.Max(60, ClientSize.Width - 4);
            _pageThumbnails.Add(thumbnail);
            Controls.Add(thumbnail);
            pageRefArg.thumbNail = thumbnail;
        }

        public void RemoveFromPanel(PageThumbnail thumbnailArg)
        {
            if (thumbnailArg == null) return;
            Controls.Remove(thumbnailArg);
            if (thumbnailArg.PageRef.thumbNail == thumbnailArg) thumbnailArg.PageRef.thumbNail = null;
            thumbnailArg.Dispose();
            PerformLayout();
        }

        public void ClearPanel()
        {
            foreach (PageThumbnail thumbnail in _pageThumbnails.ToList())
            {
                Controls.Remove(thumbnail);
                if (thumbnail.PageRef.thumbNail == thumbnail) thumbnail.PageRef.thumbNail = null;
                thumbnail.Dispose();
            }
            AutoScrollPosition = Point.Empty;
        }

        /// <summary>
        /// Keeps the thumbnails at a fixed pitch in list order, whatever positions were set.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int width = Math.Max(60, ClientSize.Width - 4);
            for (int i = 0; i < _pageThumbnails.Count; i++)
            {
                PageThumbnail thumbnail = _pageThumbnails[i];
                if (thumbnail.IsDisposed || !Controls.Contains(thumbnail)) continue;
                Rectangle bounds = new Rectangle(2, i * PageThumbnail.C_PITCH + AutoScrollPosition.Y, width, PageThumbnail.C_HEIGHT);
                if (thumbnail.Bounds != bounds) thumbnail.Bounds = bounds;
            }
        }

        public override void Refresh()
        {
            PerformLayout();
            base.Refresh();
        }

        /// <summary>
        /// A click on a thumbnail: without Ctrl only that page is open, with Ctrl it is added or
        /// removed. Pages are loaded when needed; MainForm.ShowPageForms opens and closes the
        /// page windows.
        /// </summary>
        public void ThumbnailClicked(PageThumbnail thumbnailArg, bool addArg)
        {
            if (_mainForm._runningOnPC) return;
            if (addArg)
                thumbnailArg.Selected = !thumbnailArg.Selected || _pageThumbnails.Count(t => t.Selected) == 1;
            else
                foreach (PageThumbnail thumbnail in _pageThumbnails) thumbnail.Selected = thumbnail == thumbnailArg;
            if (thumbnailArg.Selected && PageNavigator.EnsureLoaded(thumbnailArg.PageRef) == null)
            {
                thumbnailArg.Selected = false;
                MessageBox.Show("Blad " + thumbnailArg.PageRef.PageShowName + " kon niet worden ingelezen.", "Blad openen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ShowSelectedPages();
            if (thumbnailArg.Selected)
            {
                PageForm pageForm = _mainForm.pageForms.FirstOrDefault(p => p.Page == thumbnailArg.Page);
                if (pageForm != null)
                {
                    pageForm.Activate();
                    pageForm.ActivatePage();
                }
                if (ThumbnailPageFocussed != null) ThumbnailPageFocussed(thumbnailArg, EventArgs.Empty);
            }
            Refresh();
        }

        /// <summary>
        /// Opens the windows of the selected (loaded) pages and closes the others.
        /// </summary>
        public void ShowSelectedPages()
        {
            _mainForm.ShowPageForms(_pageThumbnails.Where(t => t.Page != null).ToList());
        }
    }
}
