/*
 * Draws one page of the page list as a small picture with its name, and turns mouse input and its
 * context menu into page commands. The picture comes from the page's cache file or from drawing
 * the loaded page, and it is redrawn 400 ms after the last MarkChanged call. A left click goes to
 * PageList.ThumbnailClicked. A double click and most menu items run inside Recorded, so they are
 * stored as a user action for replay. EditPageProperties drives PageProperties and
 * PagePropertiesForm and records the dialog's outcome before the values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using log4net;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// One page in the page list: a small picture of the page (drawn from the page, or its cache
    /// picture when the page is not loaded) with its name, and the page commands.
    /// </summary>
    public class PageThumbnail : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The control is 54 pixels high and placed every 57 pixels, which leaves a 3 pixel gap.
        /// The 48 pixel picture at y 3 fills 3 + 48 + 3 = 54.
        /// </summary>
        public const int C_HEIGHT = 54;
        public const int C_PITCH = 57;
        private static readonly Rectangle ImageBounds = new Rectangle(3, 3, 64, 48);

        private readonly PageList _pageList;
        private readonly PageRef _pageRef;
        private Bitmap _image = null;
        private bool _selected = false;
        /// <summary>
        /// Each MarkChanged call restarts this timer, so it ticks and redraws only after a 400 ms
        /// pause in the changes.
        /// </summary>
        private readonly Timer _imageTimer = new Timer() { Interval = 400 };
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();

        public PageThumbnail(PageRef pageRefArg, PageList pageListArg)
        {
            _pageRef = pageRefArg;
            _pageList = pageListArg;
            DoubleBuffered = true;
            Size = new Size(130, C_HEIGHT);
            Cursor = Cursors.Hand;
            // Stopping first makes each tick a single redraw, which then draws from the loaded
            // page rather than the cache file.
            _imageTimer.Tick += (s, e) => { _imageTimer.Stop(); UpdateImage(true); };
            // Every command except printing goes through Recorded. The properties and print items
            // first open this page, so the main form's handler acts on it.
            _menu.Items.Add("Blad instellen", null, (s, e) => Recorded("pagePropertiesTSMI_Click", () => { GotoPage(); KMDCreate.AppFrm.HandleEditPageProperties(); }));
            _menu.Items.Add("Kopieer blad", null, (s, e) => Recorded("copyPageTSMI_Click", () => KMDCreate.AppFrm.CopyPage(_pageRef.UniquePageName)));
            _menu.Items.Add("Maak standaard blad", null, (s, e) => Recorded("setAsStandardPageTSMI_Click", () => KMDCreate.AppFrm.SetAsStandardPage(_pageRef.UniquePageName)));
            _menu.Items.Add("Verwijder blad", null, (s, e) =>
            {
                // The question is asked before recording starts, so answering No records nothing.
                if (MessageBox.Show("Blad \"" + _pageRef.PageShowName + "\" verwijderen?", "Verwijder blad", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Recorded("pageRemoveTSMI_Click", () => KMDCreate.AppFrm.RemovePage(_pageRef.UniquePageName));
            });
            _menu.Items.Add("Print blad", null, (s, e) => { GotoPage(); KMDCreate.AppFrm.HandlePrintPage(); });
            ContextMenuStrip = _menu;
            // At creation the cache file is used when it exists, and the loaded page is drawn only
            // when there is no cache file.
            UpdateImage(false);
        }

        #region Properties

        public PageRef PageRef
        {
            get { return _pageRef; }
        }

        public Page Page
        {
            get { return _pageRef.page; }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Repaints only on a real change, because PageList sets Selected on every
                // thumbnail for each click.
                if (_selected == value) return;
                _selected = value;
                Invalidate();
            }
        }

        #endregion

        #region Picture

        /// <summary>
        /// Asks for a new picture a moment later, so a series of edits draws it once.
        /// </summary>
        public void MarkChanged()
        {
            _imageTimer.Stop();
            _imageTimer.Start();
        }

        /// <summary>
        /// Draws the page at thumbnail size; when the page is not loaded (or when the cache
        /// picture may be used) the cache picture is read instead.
        /// </summary>
        public void UpdateImage(bool fromPageArg)
        {
            Bitmap image = null;
            try
            {
                string cacheFile = _pageRef.CacheFileName;
                // The cache file is read when the caller allows it or the page is not loaded. A
                // requested page drawing falls back to the cache only when the page is unloaded.
                if ((!fromPageArg || Page == null) && !string.IsNullOrEmpty(cacheFile) && File.Exists(cacheFile))
                {
                    // The cache picture is copied into a new bitmap so that the stream and the
                    // image can both be disposed here. Image.FromStream needs its stream to stay
                    // open for as long as the image is used.
                    using (FileStream stream = new FileStream(cacheFile, FileMode.Open, FileAccess.Read))
                    using (Image cache = Image.FromStream(stream))
                    {
                        image = new Bitmap(ImageBounds.Width, ImageBounds.Height);
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            g.DrawImage(cache, 0, 0, ImageBounds.Width, ImageBounds.Height);
                        }
                    }
                }
                else if (Page != null)
                {
                    Size pageSize = Page.PageSize;
                    if (pageSize.Width > 0 && pageSize.Height > 0)
                    {
                        // The smaller scale keeps the whole page inside 64 by 48. An 800 by 600
                        // page gives min(0.08, 0.08) = 0.08 and fills the picture; a 1024 by 600
                        // page gives min(0.0625, 0.08) = 0.0625 and leaves white below a drawing
                        // 37.5 pixels high.
                        float zoom = Math.Min((float)ImageBounds.Width / pageSize.Width, (float)ImageBounds.Height / pageSize.Height);
                        image = new Bitmap(ImageBounds.Width, ImageBounds.Height);
                        using (Graphics g = Graphics.FromImage(image))
                        {
                            g.Clear(Color.White);
                            Page.Draw(g, zoom, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the image stays null, so the old picture is dropped and OnPaint shows
                // a white box.
                log.Warn("Miniatuur van " + _pageRef.PageShowName + " niet gemaakt", ex);
            }
            if (_image != null) _image.Dispose();
            _image = image;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(_selected ? Color.LightSteelBlue : BackColor);
            if (_image != null)
                g.DrawImage(_image, ImageBounds);
            else
                g.FillRectangle(Brushes.White, ImageBounds);
            g.DrawRectangle(_selected ? Pens.RoyalBlue : Pens.Gray, ImageBounds);
            // The name fills the area right of the picture. Its left edge is at 67 + 4 = 71, and
            // at a width of 130 the text area is 130 - 67 - 6 = 57 pixels wide, cut off with an
            // ellipsis.
            Rectangle textRect = new Rectangle(ImageBounds.Right + 4, 2, Width - ImageBounds.Right - 6, Height - 4);
            using (StringFormat format = new StringFormat() { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                g.DrawString(_pageRef.PageShowName, Font, Brushes.Black, textRect, format);
            if (_selected) g.DrawRectangle(Pens.RoyalBlue, 0, 0, Width - 1, Height - 1);
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                _pageList.ThumbnailClicked(this, (ModifierKeys & Keys.Control) == Keys.Control);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // The mouse-down of each click has already gone to ThumbnailClicked before this runs.
            if (e.Button == MouseButtons.Left) Recorded("pagePropertiesTSMI_Click", () => { GotoPage(); KMDCreate.AppFrm.HandleEditPageProperties(); });
        }

        private static void Recorded(string nameArg, System.Action actionArg)
        {
            // Without an open set the action is not run at all. RecordInit comes before the action
            // and RecordSave after it, so any parameters recorded while it runs are saved under
            // the given name.
            if (KMDCreate.Doc == null) return;
            UserAction.RecordInit();
            actionArg();
            UserAction.RecordSave(nameArg);
        }

        #endregion

        #region Page commands

        /// <summary>
        /// Opens the page (only this one) and makes it the active page.
        /// </summary>
        public void GotoPage()
        {
            // ShowPage loads the page if needed, selects its thumbnail, and maximises and
            // activates its window.
            KMDCreate.AppFrm._pageNavigator.ShowPage(_pageRef);
        }

        public void CopyPage()
        {
            // Opening the page first makes it the active page before the main form's handler runs.
            GotoPage();
            KMDCreate.AppFrm.HandleCopyPage();
        }

        public void RemovePage()
        {
            GotoPage();
            KMDCreate.AppFrm.HandleDeletePage();
        }

        public void SetAsStandardPage()
        {
            GotoPage();
            KMDCreate.AppFrm.HandleSetStandardPage();
        }

        /// <summary>
        /// The page properties dialog. Records "Ok" and the values, or "Cancel"; replay applies the
        /// recorded values without a dialog.
        /// </summary>
        public void EditPageProperties()
        {
            Page page = Page;
            if (page == null) return;
            PageProperties properties = new PageProperties(page);
            bool ok;
            if (UserAction.Playing)
            {
                // In replay the first parameter is the dialog outcome. Only for Ok do five values
                // follow, in Restore's order.
                ok = UserAction.PlayParameter() == "Ok";
                if (ok) properties.Restore();
            }
            else
            {
                using (PagePropertiesForm form = new PagePropertiesForm(properties))
                    ok = form.ShowDialog(KMDCreate.AppFrm) == DialogResult.OK;
            }
            // The outcome is recorded during replay as well, so a replayed action records the same
            // sequence: the outcome, then the five values only on Ok.
            UserAction.RecordParameter(ok ? "Ok" : "Cancel");
            if (!ok) return;
            properties.Record();
            properties.ApplyTo(page);
            // The reference takes the new name, so the thumbnail text follows the page.
            _pageRef.PageName = page.Name;
            if (page.pageForm != null)
            {
                page.pageForm.Text = page.Name;
                page.pageForm.ActivatePage();
                page.pageForm.Refresh();
            }
            // Passing true draws from the loaded page, which now holds the applied values.
            UpdateImage(true);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer, menu and picture belong to this control and are released with it.
                // PageList calls Dispose when it removes the thumbnail.
                _imageTimer.Dispose();
                _menu.Dispose();
                if (_image != null) _image.Dispose();
                _image = null;
            }
            base.Dispose(disposing);
        }
    }
}
