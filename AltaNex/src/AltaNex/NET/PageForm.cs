/*
 * Draws one page of the set scaled to fit the window and turns mouse, key, drop and menu input
 * into selection changes and calls on the main form. Most of these calls are recorded through
 * UserAction so they can be replayed. ComputeLayout sets the zoom and offset that ToScreen and
 * CellAt use to map between page units and window pixels; painting, hit testing and the editors
 * recompute it first. The selection is kept on the Page (Selection, DragRange) and in KMDCreate's
 * active and target cell, and SelectCell keeps these in step. When running on PC, clicks and keys
 * run cell actions; otherwise they edit. The recording methods read their parameters back in the
 * same order when UserAction.Playing is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// MDI child window showing one page: draws the page scaled to the window, handles selection,
    /// range dragging, cell swapping, file drops, keys and the quick menu of a page.
    /// </summary>
    public class PageForm : Form, INotifyPropertyChanged
    {
        /// <summary>
        /// Logger for failures that are caught here rather than thrown: page drawing, dropped
        /// pictures and picture import.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Delegates and events

        /// <summary>
        /// Signatures of the three quick-add events. Each handler gets a data object holding the
        /// target cell and the chosen element, action or input-area type.
        /// </summary>
        public delegate void QuickAddActionHandler(QuickAddActionData dataArg);
        public delegate void QuickAddElementHandler(QuickAddElementData dataArg);
        public delegate void QuickAddInputAreaHandler(QuickAddInputAreaData dataArg);

        /// <summary>
        /// Raised through OnSelectedChanged; every call in this class passes the new selection with
        /// true.
        /// </summary>
        public event SelectableEvents.SelectedChangedHandler SelectedChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The quick-add events are raised only when a handler is attached. Without one the Raise
        /// methods return and nothing is added.
        /// </summary>
        public event QuickAddActionHandler QuickAddAction;
        public event QuickAddElementHandler QuickAddElement;
        public event QuickAddInputAreaHandler QuickAddInputArea;

        #endregion

        #region Members

        /// <summary>
        /// Pixels left free on each side of the page when it is fitted to the window.
        /// </summary>
        private const int C_MARGIN = 4;
        /// <summary>
        /// After a left press the pointer must move more than this many pixels horizontally or
        /// vertically before a drag begins, so a click with slight hand movement stays a click.
        /// </summary>
        private const int C_DRAG_START = 5;

        /// <summary>
        /// Range stretches a block of cells from the pressed cell; Swap exchanges the already
        /// selected cell with the cell it is dropped on.
        /// </summary>
        private enum DragKind { None, Range, Swap }

        private readonly Page _page;
        private readonly CellSelector _cellSelector = new CellSelector();
        /// <summary>
        /// Set by ComputeLayout. A page coordinate p appears at offset + p × zoom in client pixels.
        /// </summary>
        private float _zoom = 1f;
        private Point _offset = Point.Empty;

        /// <summary>
        /// The cell under a left press while editing. It is cleared on every mouse up, and mouse
        /// moves are ignored while it is null.
        /// </summary>
        private Cell _mouseDownCell = null;
        private Point _mouseDownPoint;
        private Point _lastMousePoint;
        private DragKind _dragKind = DragKind.None;
        /// <summary>
        /// Becomes true only once the press has moved past C_DRAG_START. Until then a release
        /// counts as a plain click.
        /// </summary>
        private bool _dragging = false;
        /// <summary>
        /// Owner of the cell under the pointer during a swap drag. It is null while the pointer is
        /// over the pressed cell itself.
        /// </summary>
        private Cell _swapTarget = null;

        /// <summary>
        /// _textEditor and _textCell are non-null together while a cell's text is edited in place.
        /// Refresh keeps the box over the cell, and ProcessCmdKey leaves keys to the box while it
        /// has focus.
        /// </summary>
        private TextBox _textEditor = null;
        private Cell _textCell = null;

        /// <summary>
        /// Its items are rebuilt on every opening, so enabled states match the current selection
        /// and copy buffer.
        /// </summary>
        private readonly ContextMenuStrip _quickMenu = new ContextMenuStrip();

        #endregion

        #region Construction

        public PageForm(Page pageArg)
        {
            _page = pageArg;
            Text = pageArg != null ? pageArg.Name : string.Empty;
            BackColor = Color.DimGray;
            // Double buffering avoids flicker, since the page repaints on every mouse move during
            // a drag. ResizeRedraw repaints on resize so the page is fitted again.
            DoubleBuffered = true;
            ResizeRedraw = true;
            AllowDrop = true;
            KeyPreview = true;
            ShowIcon = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            _quickMenu.Opening += quickMenu_Opening;
            if (_page != null)
            {
                // Back link to this window. OnFormClosed clears it only while it still points
                // here.
                _page.pageForm = this;
                _page.Selected = true;
            }
        }

        public Page Page
        {
            get { return _page; }
        }

        #endregion

        #region Geometry

        /// <summary>
        /// Fits the whole page inside the client area minus the margins, keeping its aspect ratio,
        /// and centres it. Example: a 408 × 608 client and an 800 × 600 page give zoomX 0.5 and
        /// zoomY 1, so zoom 0.5 and offset (4, 154). The lower bound 0.05 keeps the zoom positive
        /// when the window is smaller than its margins. A page without a size is laid out at the
        /// common resolution. The offset is also stored in KMDCreate.LastPageOffset.
        /// </summary>
        private void ComputeLayout()
        {
            if (_page == null) return;
            Size pageSize = _page.PageSize;
            if (pageSize.Width <= 0 || pageSize.Height <= 0) pageSize = DataStructure.Common.Resolution;
            float zoomX = (float)(ClientSize.Width - 2 * C_MARGIN) / pageSize.Width;
            float zoomY = (float)(ClientSize.Height - 2 * C_MARGIN) / pageSize.Height;
            _zoom = Math.Max(0.05f, Math.Min(zoomX, zoomY));
            _offset = new Point((ClientSize.Width - (int)(pageSize.Width * _zoom)) / 2,
                                (ClientSize.Height - (int)(pageSize.Height * _zoom)) / 2);
            KMDCreate.LastPageOffset = _offset;
        }

        /// <summary>
        /// Rounds each edge separately rather than the width. Two cells that share an edge in page
        /// units therefore share it on screen too, with no gap or overlap.
        /// </summary>
        private Rectangle ToScreen(Rectangle pageRectArg)
        {
            int left = _offset.X + (int)Math.Round(pageRectArg.Left * _zoom);
            int top = _offset.Y + (int)Math.Round(pageRectArg.Top * _zoom);
            int right = _offset.X + (int)Math.Round(pageRectArg.Right * _zoom);
            int bottom = _offset.Y + (int)Math.Round(pageRectArg.Bottom * _zoom);
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// Inverse of ToScreen, truncated to whole page units. The layout is recomputed first
        /// because mouse and drop events can arrive before any paint at the current window size.
        /// Points that map outside the page give null.
        /// </summary>
        private Cell CellAt(Point clientPointArg)
        {
            if (_page == null) return null;
            ComputeLayout();
            Point pagePoint = new Point((int)((clientPointArg.X - _offset.X) / _zoom), (int)((clientPointArg.Y - _offset.Y) / _zoom));
            Size pageSize = _page.PageSize;
            if (pagePoint.X < 0 || pagePoint.Y < 0 || pagePoint.X >= pageSize.Width || pagePoint.Y >= pageSize.Height)
                return null;
            return _page.GetCellAtPoint(pagePoint);
        }

        /// <summary>
        /// Screen rectangle of a block of grid cells, spans included.
        /// </summary>
        private Rectangle AreaRectangle(int columnArg, int rowArg, int columnSpanArg, int rowSpanArg)
        {
            // Spans are taken as at least 1 and clipped to the grid. Example on a 5-column grid:
            // column 3 with span 0 ends at column 3, and column 3 with span 4 ends at column 4.
            // The union of the first and last cell rectangles covers the whole block.
            Cell first = _page.GetCellAt(columnArg, rowArg);
            Cell last = _page.GetCellAt(Math.Min(_page.Columns - 1, columnArg + Math.Max(1, columnSpanArg) - 1),
                                        Math.Min(_page.Rows - 1, rowArg + Math.Max(1, rowSpanArg) - 1));
            if (first == null || last == null) return Rectangle.Empty;
            return ToScreen(Rectangle.Union(_page.GetCellRectangle(first), _page.GetCellRectangle(last)));
        }

        /// <summary>
        /// Returns the mega cell for a cell covered by one; other cells, and null, come back
        /// unchanged. Selection and hit handling in this class go through it so that a merged block
        /// acts as one cell.
        /// </summary>
        private static Cell Owner(Cell cellArg)
        {
            return (cellArg != null && cellArg.megaCell != null) ? cellArg.megaCell : cellArg;
        }

        #endregion

        #region Painting

        /// <summary>
        /// The page draws itself in page units scaled by _zoom under a translation to the offset. A
        /// drawing error is logged instead of thrown, so the overlays still appear.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_page == null) return;
            Graphics g = e.Graphics;
            ComputeLayout();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsState state = g.Save();
            try
            {
                g.TranslateTransform(_offset.X, _offset.Y);
                _page.Draw(g, _zoom, false);
            }
            catch (Exception ex)
            {
                log.Error("Tekenen blad " + _page.Name + " mislukt", ex);
            }
            // The transform is restored before the overlays because they use ToScreen, which adds
            // the offset itself.
            g.Restore(state);
            DrawSelection(g);
            // The info overlay appears only while editing with KMDCreate.ShowInfo set.
            if (KMDCreate.ShowInfo && !IsRunningOnPC) DrawInfo(g);
        }

        /// <summary>
        /// False while no main form exists, so the window then behaves as an editor.
        /// </summary>
        private static bool IsRunningOnPC
        {
            get { return KMDCreate.AppFrm != null && KMDCreate.AppFrm._runningOnPC; }
        }

        private void DrawSelection(Graphics graphicsArg)
        {
            // When running on PC only the active cell is outlined, and only when this is the
            // active page; the edit selection is not drawn.
            if (IsRunningOnPC)
            {
                Cell active = KMDCreate.GetActivePage() == _page ? Owner(KMDCreate.GetActiveCell()) : null;
                if (active != null) graphicsArg.DrawRectangle(DataStructure.Common.SelectionBorderSingel, ToScreen(_page.GetCellRectangle(active)));
                return;
            }
            ISelectable selection = _page.Selection;
            Rectangle rect = Rectangle.Empty;
            // A single cell or an input area gets an outline; a range is also filled with the
            // translucent drag brush.
            if (selection is Cell)
                rect = ToScreen(_page.GetCellRectangle((Cell)selection));
            else if (selection is InputArea)
            {
                InputArea area = (InputArea)selection;
                rect = AreaRectangle(area.Column, area.Row, area.ColumnSpan, area.RowSpan);
            }
            else if (selection is RangeSelection && ((RangeSelection)selection).Dimensions != null)
            {
                AreaDimensions dim = ((RangeSelection)selection).Dimensions;
                rect = AreaRectangle(dim.Column, dim.Row, dim.ColumnSpan, dim.RowSpan);
                graphicsArg.FillRectangle(DataStructure.Common.DragSelectionBrush, rect);
            }
            if (!rect.IsEmpty) graphicsArg.DrawRectangle(DataStructure.Common.SelectionBorder, rect);

            // The range being dragged and the target of a swap are drawn on top.
            if (_dragging && _dragKind == DragKind.Range && _page.DragRange != null && _page.DragRange.Dimensions != null)
            {
                AreaDimensions dim = _page.DragRange.Dimensions;
                Rectangle dragRect = AreaRectangle(dim.Column, dim.Row, dim.ColumnSpan, dim.RowSpan);
                graphicsArg.FillRectangle(DataStructure.Common.DragSelectionBrush, dragRect);
                graphicsArg.DrawRectangle(DataStructure.Common.DragSelectionBorder, dragRect);
            }
            if (_dragging && _dragKind == DragKind.Swap && _swapTarget != null)
                graphicsArg.DrawRectangle(DataStructure.Common.DragSelectionBorder, ToScreen(_page.GetCellRectangle(_swapTarget)));
        }

        /// <summary>
        /// Grid information: the number (and scan index) of every visible cell, and a status line.
        /// </summary>
        private void DrawInfo(Graphics graphicsArg)
        {
            // The number size follows the zoom: 9 × min(1, 1.5 × zoom) points, at least 6.
            // Example: zoom 0.4 gives 5.4, raised to 6; zoom 0.5 gives 6.75; from zoom 2/3 upward
            // it stays 9.
            using (System.Drawing.Font numberFont = new System.Drawing.Font("Tahoma", Math.Max(6f, 9f * Math.Min(1f, _zoom * 1.5f)), FontStyle.Bold))
            using (System.Drawing.Font lineFont = new System.Drawing.Font("Tahoma", 9f))
            using (Brush numberBrush = new SolidBrush(Color.DarkOliveGreen))
            using (Brush backBrush = new SolidBrush(Color.FromArgb(180, Color.White)))
            {
                for (int row = 0; row < _page.Rows; row++)
                {
                    for (int column = 0; column < _page.Columns; column++)
                    {
                        Cell cell = _page.GetCellAt(column, row);
                        // Cells covered by another mega cell are skipped, so each merged block is
                        // numbered once, at its top-left corner.
                        if (cell == null || (cell.megaCell != null && cell.megaCell != cell)) continue;
                        Rectangle rect = ToScreen(_page.GetCellRectangle(cell));
                        string text = cell.CellNumber.ToString();
                        // The scan index is appended only when it is above zero.
                        if (cell.ScanIndex > 0) text += " S" + cell.ScanIndex;
                        graphicsArg.DrawString(text, numberFont, numberBrush, rect.Left + 2, rect.Top + 1);
                    }
                }
                string info = "Blad: " + (_page.pageRef != null ? _page.pageRef.PageShowName : _page.Name)
                    + "   Raster: " + _page.Columns + " x " + _page.Rows;
                Cell activeCell = KMDCreate.GetActivePage() == _page ? KMDCreate.GetActiveCell() : null;
                // A range shows its size in cells. Otherwise the active cell of this page shows
                // its number, its 1-based column and row, and its element and action counts.
                if (_page.Selection is RangeSelection && ((RangeSelection)_page.Selection).Dimensions != null)
                {
                    AreaDimensions dim = ((RangeSelection)_page.Selection).Dimensions;
                    info += "   Selectie: " + dim.ColumnSpan + " x " + dim.RowSpan;
                }
                else if (activeCell != null)
                    info += "   Vak: " + activeCell.CellNumber + " (kolom " + (activeCell.Column + 1) + ", rij " + (activeCell.Row + 1) + ")"
                        + "   Elementen: " + activeCell.Elements.Count + "   Acties: " + activeCell.Actions.Count;
                SizeF size = graphicsArg.MeasureString(info, lineFont);
                // The status line sits at the bottom left, on a translucent white strip sized to
                // the measured text.
                RectangleF line = new RectangleF(2, ClientSize.Height - size.Height - 2, size.Width + 4, size.Height);
                graphicsArg.FillRectangle(backBrush, line);
                graphicsArg.DrawString(info, lineFont, Brushes.Black, line.X + 2, line.Y);
            }
        }

        /// <summary>
        /// Repaints the page and schedules a new picture for its thumbnail.
        /// </summary>
        public override void Refresh()
        {
            // The in-place text box is moved first, since the zoom may have changed since it was
            // placed.
            if (_textEditor != null && _textCell != null)
                _textEditor.Bounds = ToScreen(_page.GetCellRectangle(_textCell));
            base.Refresh();
            if (_page != null && _page.pageRef != null && _page.pageRef.thumbNail != null)
                _page.pageRef.thumbNail.MarkChanged();
        }

        #endregion

        #region Selection

        private void OnSelectedChanged(ISelectable itemArg, bool selectedArg)
        {
            // SelectedChanged handlers run before the Selection property change is announced.
            if (SelectedChanged != null) SelectedChanged(itemArg, selectedArg);
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("Selection"));
        }

        private void ClearSelectionFlags()
        {
            // Only cells and input areas carry a Selected flag; a range is simply replaced.
            // Callers run this before assigning a new selection so the old item is not left
            // marked.
            ISelectable old = _page.Selection;
            if (old is Cell) ((Cell)old).Selected = false;
            else if (old is InputArea) ((InputArea)old).Selected = false;
        }

        /// <summary>
        /// Makes this page the active page, keeping its selected cell as the active cell.
        /// </summary>
        public void ActivatePage()
        {
            // Nothing happens before the main form exists. The selection is checked against the
            // grid first, so a selection left outside a smaller grid is not made active.
            if (_page == null || KMDCreate.AppFrm == null) return;
            KMDCreate.LastClickedPF = this;
            ValidateSelection();
            Cell selected = _page.Selection as Cell;
            // The active cell comes from the selection: the cell itself, a range's first cell, or
            // the cell an input area reports.
            if (selected == null && _page.Selection is RangeSelection) selected = ((RangeSelection)_page.Selection).FirstCell;
            if (selected == null && _page.Selection is InputArea) selected = ((InputArea)_page.Selection).ToCell();
            if (selected != null)
                KMDCreate.SetActiveCell(selected);
            else
            {
                // With no usable selection the page alone becomes active and, when editing, cell 0
                // is selected.
                KMDCreate.SetActivePage(_page);
                Cell first = _page.GetCellAt(0);
                if (first != null && !IsRunningOnPC) SelectCell(first);
            }
        }

        /// <summary>
        /// Drops a selection that lies (partly) outside the grid, e.g. after the grid got smaller.
        /// </summary>
        private void ValidateSelection()
        {
            // Builds the selected block's dimensions from whichever kind of selection exists.
            // Example: a cell at column 4 spanning 2 columns, on a grid now 5 columns wide, ends
            // at 6 > 5, so the selection is dropped.
            ISelectable selection = _page.Selection;
            AreaDimensions dim = selection is Cell ? new AreaDimensions() { Column = ((Cell)selection).Column, Row = ((Cell)selection).Row, ColumnSpan = ((Cell)selection).NumberOfColumns, RowSpan = ((Cell)selection).NumberOfRows }
                : selection is InputArea ? ((InputArea)selection).Dimensions
                : selection is RangeSelection ? ((RangeSelection)selection).Dimensions : null;
            if (dim != null && (dim.Column + dim.ColumnSpan > _page.Columns || dim.Row + dim.RowSpan > _page.Rows))
            {
                _page.Selection = null;
                // If this is the active page it is made active again, now without a selection.
                if (KMDCreate.GetActivePage() == _page) KMDCreate.SetActivePage(_page);
            }
        }

        /// <summary>
        /// Selects a single cell (a covered cell selects its mega cell, a cell under an input area
        /// selects the input area) and makes it the active cell.
        /// </summary>
        public void SelectCell(Cell cellArg)
        {
            // A covered cell resolves to its mega cell; null does nothing.
            Cell cell = Owner(cellArg);
            if (cell == null) return;
            KMDCreate.LastClickedPF = this;
            ClearSelectionFlags();
            // A cell under an input area selects the area found by its GUID. If no area has that
            // GUID, the cell is selected as an ordinary cell.
            if (cell._underInputArea)
            {
                InputArea area = _page.InputAreas.FirstOrDefault(a => a.strGUID == cell._inputAreaGUID);
                if (area != null)
                {
                    // The active and target cell are set before the selection changes, so
                    // SelectedChanged handlers already see the new active cell.
                    KMDCreate.SetActiveCell(cell);
                    KMDCreate.TargetCell = cell;
                    area.Selected = true;
                    _page.Selection = area;
                    OnSelectedChanged(area, true);
                    Invalidate();
                    return;
                }
            }
            KMDCreate.SetActiveCell(cell);
            KMDCreate.TargetCell = cell;
            // The range for the cell's full span is made first; then the cell itself becomes the
            // selection.
            _page.MakeSelection(cell, cell.Column, cell.Row, cell.NumberOfColumns, cell.NumberOfRows);
            _page.Selection = cell;
            cell.Selected = true;
            OnSelectedChanged(cell, true);
            Invalidate();
        }

        /// <summary>
        /// A range of one (mega) cell, as the cell selector and combining leave it, becomes the
        /// selection of that cell itself.
        /// </summary>
        private bool NormalizeSelection()
        {
            // Returns true only when a one-cell range was turned into a cell selection. ExecuteKey
            // raises SelectedChanged itself when this returns false.
            RangeSelection range = _page.Selection as RangeSelection;
            if (range == null || range.Count != 1) return false;
            SelectCell(range.FirstCell);
            return true;
        }

        private void UpdateDragRange(Cell toCellArg)
        {
            // Both ends are taken as their owners, so a mega cell is never cut in half, and the
            // range is the bounding box of both cells with their spans. Example: from a 1 × 1 cell
            // at column 1, row 2 to a 2 × 2 mega cell at column 3, row 0, the result starts at
            // column 1, row 0 and ends at column max(2, 5) = 5 and row max(3, 2) = 3, which is 4
            // columns by 3 rows.
            Cell from = Owner(_mouseDownCell);
            Cell to = Owner(toCellArg);
            if (from == null || to == null) return;
            int column = Math.Min(from.Column, to.Column);
            int row = Math.Min(from.Row, to.Row);
            int columnEnd = Math.Max(from.Column + from.NumberOfColumns, to.Column + to.NumberOfColumns);
            int rowEnd = Math.Max(from.Row + from.NumberOfRows, to.Row + to.NumberOfRows);
            _page.MakeSelection(_page.GetCellAt(column, row), column, row, columnEnd - column, rowEnd - row);
        }

        #endregion

        #region Mouse

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // The page is reactivated only when another page was active, so returning to this
            // window keeps its active cell.
            if (KMDCreate.GetActivePage() != _page) ActivatePage();
            KMDCreate.LastClickedPF = this;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _lastMousePoint = e.Location;
            // An open text edit is stored and recorded before the press can change the selection.
            if (_textEditor != null) FinishEditText("DifferentCellMouseUp");
            // Focus makes the following keys reach this page's ProcessCmdKey.
            Focus();
            KMDCreate.LastClickedPF = this;
            Cell cell = CellAt(e.Location);
            if (cell == null) return;

            // When running on PC, a left click runs the cell; no selection or dragging happens.
            if (IsRunningOnPC)
            {
                if (e.Button == MouseButtons.Left) RunCell(cell);
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                Cell owner = Owner(cell);
                bool alreadySelected = _page.Selection == owner;
                _mouseDownCell = cell;
                _mouseDownPoint = e.Location;
                // Dragging the selected cell swaps it; Shift always drags a range.
                _dragKind = alreadySelected && !owner._underInputArea && (ModifierKeys & Keys.Shift) == 0 ? DragKind.Swap : DragKind.Range;
                _dragging = false;
                _swapTarget = null;
                // Pressing an unselected cell selects it at once, so a range drag starts from a
                // selected cell and a plain click needs nothing more on release.
                if (!alreadySelected) SelectCell(cell);
                // While the main form records audio, pressing a cell that has no actions asks the
                // quick-add handler for an audio play action.
                if (KMDCreate.AppFrm.IsRecordingAudio() && owner.Actions.Count == 0)
                    RaiseQuickAddAction(owner, ActionType.AudioPlayWAVFile);
            }
            else if (e.Button == MouseButtons.Right)
            {
                RangeSelection range = _page.Selection as RangeSelection;
                // A right click inside the current range keeps the range, so the menu acts on all
                // of its cells. A right click anywhere else selects the clicked cell first.
                bool insideRange = range != null && range.Cells.Contains(Owner(cell));
                if (!insideRange && _page.Selection != Owner(cell)) SelectCell(cell);
                _quickMenu.Show(this, e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _lastMousePoint = e.Location;
            // Only left-button moves that began with a press on a cell are handled.
            if (_mouseDownCell == null || e.Button != MouseButtons.Left) return;
            if (!_dragging && (Math.Abs(e.X - _mouseDownPoint.X) > C_DRAG_START || Math.Abs(e.Y - _mouseDownPoint.Y) > C_DRAG_START))
                _dragging = true;
            if (!_dragging) return;
            Cell cell = CellAt(e.Location);
            if (cell == null) return;
            if (_dragKind == DragKind.Range)
                UpdateDragRange(cell);
            else
            {
                // The target is cleared while the pointer is back over the pressed cell or its
                // mega cell. The hand cursor shows that a release will swap.
                _swapTarget = Owner(cell) != Owner(_mouseDownCell) ? Owner(cell) : null;
                Cursor = _swapTarget != null ? Cursors.Hand : Cursors.Default;
            }
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Cursor = Cursors.Default;
            // Releasing another button, or releasing without an earlier press on a cell, only
            // clears the press.
            if (_mouseDownCell == null || e.Button != MouseButtons.Left)
            {
                _mouseDownCell = null;
                return;
            }
            Cell downCell = Owner(_mouseDownCell);
            _mouseDownCell = null;
            if (_dragging && _dragKind == DragKind.Range && _page.DragRange != null)
            {
                AreaDimensions dim = _page.DragRange.Dimensions;
                // A dragged block becomes the selection only when it is more than one cell wide or
                // tall and range selection is switched on; otherwise the pressed cell is selected.
                // With a range selected the target cell is cleared, and the range's top-left cell
                // becomes the active cell.
                if (dim != null && (dim.ColumnSpan > 1 || dim.RowSpan > 1) && KMDCreate.SelectRange)
                {
                    ClearSelectionFlags();
                    _page.Selection = _page.DragRange;
                    KMDCreate.SetActiveCell(_page.GetCellAt(dim.Column, dim.Row));
                    KMDCreate.TargetCell = null;
                    OnSelectedChanged(_page.DragRange, true);
                }
                else SelectCell(downCell);
            }
            else if (_dragging && _dragKind == DragKind.Swap && _swapTarget != null)
            {
                Cell target = _swapTarget;
                // The swap is recorded as one step named mouseCellSwap, and the cell it moved to
                // becomes selected.
                UserAction.RecordInit();
                KMDCreate.AppFrm.CellSwap(downCell, target);
                UserAction.RecordSave("mouseCellSwap");
                KMDCreate.Doc._hasChanged = true;
                SelectCell(target);
            }
            // A plain click reaches this point with only a refresh left to do, since the press
            // already selected the cell.
            _dragging = false;
            _swapTarget = null;
            Refresh();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Double clicks do nothing while running on PC or with other buttons.
            if (IsRunningOnPC || e.Button != MouseButtons.Left) return;
            Cell cell = Owner(CellAt(e.Location));
            if (cell == null) return;
            if (_textEditor != null) FinishEditText("DoubleClick");
            // With page navigation switched on, double-clicking a cell that has a navigate or back
            // action follows it instead of opening the editor.
            if (KMDCreate.AppFrm.navThruPages && cell.Actions.Any(a => a.Type == ActionType.CommonNavigateToPage || a.Type == ActionType.CommonNavigateBack))
            {
                KMDCreate.AppFrm.PerformNavigation(cell);
                return;
            }
            SelectCell(cell);
            // Otherwise the cell is selected and the quick editor opens, recorded as editCell.
            RunRecorded("editCell", () => KMDCreate.AppFrm.HandleQuickEdit());
        }

        /// <summary>
        /// Run on PC: a click makes the cell active and runs its actions.
        /// </summary>
        private void RunCell(Cell cellArg)
        {
            // The cell is made active and repainted before its actions run, so the outline shows
            // the cell being run.
            Cell cell = Owner(cellArg);
            KMDCreate.SetActiveCell(cell);
            KMDCreate.TargetCell = cell;
            Refresh();
            if (cell.Actions.Count > 0) KMDCreate.AppFrm.ExecuteActions(cell.Actions);
        }

        #endregion

        #region Drag and drop of picture files

        private static string DroppedImageFile(DragEventArgs e)
        {
            // Only the first dropped file counts. It is accepted when its extension, lowercased,
            // is one of the listed picture types; Photo.JPG, for example, passes.
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) return null;
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0) return null;
            string extension = Path.GetExtension(files[0]).ToLowerInvariant();
            return new[] { ".bmp", ".jpg", ".jpeg", ".gif", ".png", ".tif", ".tiff" }.Contains(extension) ? files[0] : null;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            // Copy is offered only while editing and only for a picture file; None refuses the
            // drop.
            e.Effect = (!IsRunningOnPC && DroppedImageFile(e) != null) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            string fileName = DroppedImageFile(e);
            // The drop position arrives in screen coordinates and is converted before hit testing.
            Cell cell = CellAt(PointToClient(new Point(e.X, e.Y)));
            if (fileName == null || cell == null) return;
            // The cell is selected first so HandleDrop works on it.
            SelectCell(cell);
            try
            {
                KMDCreate.DragDropImage = LoadImage(fileName);
                KMDCreate.AppFrm.HandleDrop(DragDropMode.DropPictureFromFile);
            }
            catch (Exception ex)
            {
                log.Error("Slepen van afbeelding mislukt", ex);
                MessageBox.Show("De afbeelding kon niet worden geplaatst.", "Afbeelding slepen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // The image is disposed and cleared in every case. HandleDrop must therefore copy
                // whatever it keeps from KMDCreate.DragDropImage.
                if (KMDCreate.DragDropImage != null) KMDCreate.DragDropImage.Dispose();
                KMDCreate.DragDropImage = null;
            }
            Refresh();
        }

        /// <summary>
        /// Loads a picture through a stream copy, so the file is not kept open (GDI+ under Mono
        /// does not take backslash paths either).
        /// </summary>
        private static Image LoadImage(string fileNameArg)
        {
            // The Bitmap copy is made while the stream is still open, because an image from
            // Image.FromStream needs its stream. Both are disposed afterwards, and only the copy
            // is returned.
            using (FileStream stream = new FileStream(fileNameArg, FileMode.Open, FileAccess.Read))
            using (Image image = Image.FromStream(stream))
                return new Bitmap(image);
        }

        #endregion

        #region Keys

        /// <summary>
        /// Wraps one command between RecordInit and RecordSave under the given name, so it is
        /// recorded as a single step.
        /// </summary>
        private static void RunRecorded(string nameArg, System.Action actionArg)
        {
            UserAction.RecordInit();
            actionArg();
            UserAction.RecordSave(nameArg);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // While the in-place text box has focus, every key goes to it, including Enter, which
            // its KeyDown handler processes.
            if (_textEditor != null && _textEditor.Focused)
                return base.ProcessCmdKey(ref msg, keyData);
            if (_page == null || KMDCreate.AppFrm == null)
                return base.ProcessCmdKey(ref msg, keyData);

            // keyCode drops the modifier bits; that is the value stored in LastKeyPressed.
            Keys keyCode = keyData & Keys.KeyCode;
            if (IsRunningOnPC)
            {
                // Escape asks the main form to stop running on PC and turns a one-cell range back
                // into a cell selection.
                if (keyData == Keys.Escape)
                {
                    KMDCreate.AppFrm.HandleStopRunOnPC();
                    NormalizeSelection();
                    Refresh();
                    return true;
                }
                KMDCreate.LastKeyPressed = keyCode;
                KMDCreate.LastExecKeyPressed = keyCode;
                // Arrows are matched on keyCode here, so modifiers are ignored while running.
                // Enter and Space run the active cell only when it belongs to this page.
                if (keyCode == Keys.Left || keyCode == Keys.Right || keyCode == Keys.Up || keyCode == Keys.Down)
                {
                    ExecuteKey(keyCode);
                    return true;
                }
                if (keyCode == Keys.Enter || keyCode == Keys.Space)
                {
                    Cell cell = KMDCreate.GetActiveCell();
                    if (cell != null && cell.Parent == _page) RunCell(cell);
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            KMDCreate.LastKeyPressed = keyCode;
            // While editing, the full keyData is matched, so modifiers must match exactly:
            // Shift+Left or Control+Delete fall to the default case. Cases that break are followed
            // by NormalizeSelection and Refresh; cases that return true skip both. Returning true
            // marks the key as handled.
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    ExecuteKey(keyData);
                    return true;
                case Keys.Control | Keys.A:
                    RunRecorded("pressedKeyCtrlA", () => KMDCreate.AppFrm.HandleSelectAll());
                    break;
                case Keys.Control | Keys.C:
                    RunRecorded("pressedKeyCtrlC", () => KMDCreate.AppFrm.HandleCopy());
                    break;
                case Keys.Control | Keys.X:
                    RunRecorded("pressedKeyCtrlX", () => KMDCreate.AppFrm.HandleCut());
                    break;
                case Keys.Control | Keys.V:
                    // Control+V pastes with ReplaceAll; the other paste modes are offered in the
                    // quick menu.
                    RunRecorded("pressedKeyCtrlV", () => KMDCreate.AppFrm.HandlePaste(PasteMode.ReplaceAll));
                    break;
                case Keys.Control | Keys.N:
                    RunRecorded("pressedKeyCtrlN", () => KMDCreate.AppFrm.HandleNewSheet());
                    return true;
                case Keys.Control | Keys.E:
                    RunRecorded("pressedKeyCtrlE", () => KMDCreate.AppFrm.HandleSetStandardCell());
                    break;
                case Keys.Control | Keys.Shift | Keys.E:
                    RunRecorded("pressedKeyCtrlShiftE", () => KMDCreate.AppFrm.HandleResetStandardCell());
                    break;
                case Keys.Delete:
                    RunRecorded("pressedKeyDelete", () => KMDCreate.AppFrm.HandleErase());
                    break;
                case Keys.Enter:
                    // Enter opens the in-place text editor on the active cell.
                    EditTextInCell();
                    return true;
                case Keys.Alt | Keys.Enter:
                    RunRecorded("addAction_AltEnterDown", () => KMDCreate.AppFrm.HandleAddAction());
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
            NormalizeSelection();
            Refresh();
            return true;
        }

        /// <summary>
        /// Moves the selection (or, running on PC, the active cell) with an arrow key.
        /// </summary>
        public void ExecuteKey(Keys keyArg)
        {
            // The selector needs the page's index in the document; a page that is not in the
            // document does nothing.
            if (_page == null || KMDCreate.Doc == null) return;
            int pageIndex = KMDCreate.Doc.Pages.IndexOf(_page);
            if (pageIndex < 0) return;
            KMDCreate.LastClickedPF = this;
            // The page is activated first, so the active cell refers to this page where possible.
            if (KMDCreate.GetActivePage() != _page) ActivatePage();
            // The selector starts from the target cell; it must belong to this page.
            Cell current = Owner(KMDCreate.GetActiveCell());
            KMDCreate.TargetCell = (current != null && current.Parent == _page && !(_page.Selection is RangeSelection)) ? current : null;
            ClearSelectionFlags();
            Cell cell = _cellSelector.SelectCell(1, keyArg, pageIndex, _page.Selection, KMDCreate.Doc);
            if (cell == null) return;
            // When running on PC only the active and target cell move. While editing, a one-cell
            // result becomes a cell selection; otherwise SelectedChanged reports the page's
            // selection as it now stands.
            if (IsRunningOnPC)
            {
                KMDCreate.SetActiveCell(cell);
                KMDCreate.TargetCell = cell;
            }
            else
            {
                if (!NormalizeSelection()) OnSelectedChanged(_page.Selection, true);
            }
            Refresh();
        }

        #endregion

        #region Quick menu

        /// <summary>
        /// Each item built here runs its command as one recorded step, then normalizes the
        /// selection and repaints, as the key commands do. Disabled items are still listed.
        /// </summary>
        private ToolStripMenuItem MenuItem(string textArg, string recordNameArg, System.Action actionArg, bool enabledArg = true)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(textArg);
            item.Enabled = enabledArg;
            item.Click += (s, e) =>
            {
                RunRecorded(recordNameArg, actionArg);
                NormalizeSelection();
                Refresh();
            };
            return item;
        }

        /// <summary>
        /// Record name of each paste mode. quickMenu_Opening looks up every PasteMode value here,
        /// so a paste mode with no entry makes opening the menu throw.
        /// </summary>
        private static readonly Dictionary<PasteMode, string> PasteRecordNames = new Dictionary<PasteMode, string>
        {
            { PasteMode.ReplaceAll, "pasteToolStripMenuItem_Click" },
            { PasteMode.ReplaceElements, "copyElements_Click" },
            { PasteMode.ReplaceActions, "copyActions_Click" },
            { PasteMode.ReplaceProperties, "copyProperties_Click" },
            { PasteMode.AddElements, "addElements_Click" },
            { PasteMode.AddActions, "addActions_Click" },
            { PasteMode.AddElementPicture, "addElementClip_Click" },
            { PasteMode.AddElementText, "addElementClipText_Click" },
        };

        private void quickMenu_Opening(object sender, CancelEventArgs e)
        {
            // The menu is rebuilt from scratch on every opening. It is cancelled when there is no
            // page or no active cell, or while running on PC.
            _quickMenu.Items.Clear();
            Cell cell = KMDCreate.GetActiveCell();
            if (_page == null || cell == null || IsRunningOnPC)
            {
                e.Cancel = true;
                return;
            }
            MainForm mainForm = KMDCreate.AppFrm;
            // realRange disables the commands that need a single cell and enables combining;
            // hasBuffer enables pasting.
            bool realRange = KMDCreate.RealRangeActive();
            bool hasBuffer = KMDCreate.CopyCell != null;

            _quickMenu.Items.Add(MenuItem("Knippen", "cutToolStripMenuItem_Click", () => mainForm.HandleCut(), !realRange));
            _quickMenu.Items.Add(MenuItem("Kopiëren", "copyToolStripMenuItem_Click", () => mainForm.HandleCopy(), !realRange));
            ToolStripMenuItem paste = new ToolStripMenuItem("Plakken");
            foreach (PasteMode mode in Enum.GetValues(typeof(PasteMode)))
            {
                // The loop value is copied into a local that each lambda captures.
                PasteMode pasteMode = mode;
                // Pasting needs a copied cell, except that adding a picture also works from an
                // image on the clipboard.
                bool enabled = hasBuffer || (mode == PasteMode.AddElementPicture && Clipboard.ContainsImage());
                paste.DropDownItems.Add(MenuItem(mode.GetDescription(), PasteRecordNames[mode], () => mainForm.HandlePaste(pasteMode), enabled));
            }
            _quickMenu.Items.Add(paste);
            _quickMenu.Items.Add(MenuItem("Wissen", "clearToolStripMenuItem_Click", () => mainForm.HandleErase()));
            _quickMenu.Items.Add(new ToolStripSeparator());

            _quickMenu.Items.Add(MenuItem("Vakken samenvoegen", "combineCellsTSMI_Click", () => mainForm.HandleCombineCells(), realRange));
            _quickMenu.Items.Add(MenuItem("Megavak splitsen", "splitToCellsTSMI_Click", () => mainForm.HandleSplitMegaCell(), !realRange && cell.IsMegaCell()));
            _quickMenu.Items.Add(MenuItem("Standaard vak maken", "pressedKeyCtrlE", () => mainForm.HandleSetStandardCell(), !realRange));
            _quickMenu.Items.Add(MenuItem("Standaard vak herstellen", "pressedKeyCtrlShiftE", () => mainForm.HandleResetStandardCell(), KMDCreate.StandardCell != null));
            ToolStripMenuItem themes = new ToolStripMenuItem("Thema toepassen op bereik");
            if (KMDCreate.LibThemes != null)
            {
                foreach (string themeName in KMDCreate.LibThemes.ThemeNames())
                {
                    string name = themeName;
                    themes.DropDownItems.Add(MenuItem(name, "themeItem_Click", () => mainForm.HandleApplyThemeToRange(name)));
                }
            }
            // The theme submenu is disabled when no library themes are loaded.
            themes.Enabled = themes.DropDownItems.Count > 0;
            _quickMenu.Items.Add(themes);
            _quickMenu.Items.Add(new ToolStripSeparator());

            _quickMenu.Items.Add(MenuItem("Snelle eigenschappen", "_quickProperties_Click", () => mainForm.HandleQuickProperties()));
            _quickMenu.Items.Add(MenuItem("Scan index", "_quickScanIndex_Click", () => mainForm.HandleQuickScanIndex(), !realRange));
            _quickMenu.Items.Add(MenuItem("Attributen", "_quickAttributes_Click", () => mainForm.HandleQuickAttributes(), !realRange));
            _quickMenu.Items.Add(MenuItem("Bewerken", "_quickEdit_Click", () => mainForm.HandleQuickEdit(), !realRange));
            _quickMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem elements = new ToolStripMenuItem("Element toevoegen");
            elements.Enabled = !realRange;
            // Pictures and text go through AddElement, recorded as addElement_Click after
            // UserAction.SaveActivePage. The shapes below raise QuickAddElement directly, without
            // a recording bracket here.
            foreach (ElementType type in new[] { ElementType.PictureFromFile, ElementType.PictureFromDatabase, ElementType.PictureFromDatabaseN2Y, ElementType.Text })
            {
                ElementType elementType = type;
                elements.DropDownItems.Add(MenuItem(type.GetDescription(), "addElement_Click", () =>
                {
                    UserAction.SaveActivePage();
                    AddElement(elementType, KMDCreate.GetActiveCell());
                }));
            }
            foreach (ElementType type in new[] { ElementType.Rectangle, ElementType.RoundedRectangle, ElementType.Circle, ElementType.Line })
            {
                ElementType elementType = type;
                ToolStripMenuItem shape = new ToolStripMenuItem(type.GetDescription());
                shape.Click += (s, a) => RaiseQuickAddElement(KMDCreate.GetActiveCell(), elementType);
                elements.DropDownItems.Add(shape);
            }
            _quickMenu.Items.Add(elements);
            _quickMenu.Items.Add(MenuItem("Actie toevoegen", "addAction_PageForm_MouseUp", () => mainForm.HandleAddAction(), !realRange));
            // Managing actions needs at least one action on the active cell.
            _quickMenu.Items.Add(MenuItem("Acties beheren", "_quickActionManagement_Click", () => mainForm.HandleManageActions(), !realRange && cell.Actions.Count > 0));
            ToolStripMenuItem areas = new ToolStripMenuItem("Venster toevoegen");
            // Each input-area item raises QuickAddInputArea for the cell that is active when it is
            // clicked.
            foreach (InputAreaType type in Extensions.GetUserChoosableInputAreaTypes())
            {
                InputAreaType areaType = type;
                ToolStripMenuItem areaItem = new ToolStripMenuItem(type.GetDescription());
                areaItem.Click += (s, a) => RaiseQuickAddInputArea(KMDCreate.GetActiveCell(), areaType);
                areas.DropDownItems.Add(areaItem);
            }
            _quickMenu.Items.Add(areas);
            // Cancel is reset explicitly so the menu shows.
            e.Cancel = false;
        }

        #endregion

        #region Quick add

        private void RaiseQuickAddAction(Cell cellArg, ActionType typeArg)
        {
            // Nothing happens without a cell or a handler. ActionType carries the kind of item to
            // add and ValueType the chosen type.
            if (cellArg == null || QuickAddAction == null) return;
            QuickAddAction(new QuickAddActionData() { ActionType = typeof(DataStructure.Action), Cell = cellArg, ValueType = typeArg });
            Refresh();
        }

        private void RaiseQuickAddElement(Cell cellArg, ElementType typeArg)
        {
            if (cellArg == null || QuickAddElement == null) return;
            // Of the three quick adds, only element adding marks the document changed here.
            QuickAddElement(new QuickAddElementData() { ActionType = typeof(Element), Cell = cellArg, ValueType = typeArg });
            KMDCreate.Doc._hasChanged = true;
            Refresh();
        }

        private void RaiseQuickAddInputArea(Cell cellArg, InputAreaType typeArg)
        {
            if (cellArg == null || QuickAddInputArea == null) return;
            QuickAddInputArea(new QuickAddInputAreaData() { ActionType = typeof(InputArea), Cell = cellArg, ValueType = typeArg });
            Refresh();
        }

        /// <summary>
        /// Shows the action types by group at the active cell; the choice is added through the
        /// QuickAddAction event, which records it. During replay nothing is shown: the recorded
        /// quick-add line adds the action.
        /// </summary>
        public void AddAction()
        {
            Cell cell = KMDCreate.GetActiveCell();
            // Nothing is shown while replaying, or when the active cell is missing or lies on
            // another page.
            if (cell == null || cell.Parent != _page || UserAction.Playing) return;
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (string groupName in Extensions.GetUserChoosableValues(typeof(ActionGroup)))
            {
                ActionGroup group = (ActionGroup)Enum.Parse(typeof(ActionGroup), groupName);
                ToolStripMenuItem groupItem = new ToolStripMenuItem(group.GetDescription());
                foreach (ActionType type in Extensions.GetUserChoosableActionTypes(groupName))
                {
                    ActionType actionType = type;
                    ToolStripMenuItem typeItem = new ToolStripMenuItem(type.GetDescription());
                    // A type is disabled once the cell holds its maximum number of that type. With
                    // a maximum of 1 and one such action present, the item is greyed out.
                    typeItem.Enabled = cell.Actions.Count(a => a.Type == type) < type.MaximumAllowedActions();
                    typeItem.Click += (s, e) => RaiseQuickAddAction(cell, actionType);
                    groupItem.DropDownItems.Add(typeItem);
                }
                // Groups without any choosable type are left out.
                if (groupItem.DropDownItems.Count > 0) menu.Items.Add(groupItem);
            }
            // The layout is recomputed because this runs outside painting. The menu opens at the
            // centre of the cell's screen rectangle.
            ComputeLayout();
            Rectangle rect = ToScreen(_page.GetCellRectangle(Owner(cell)));
            menu.Show(this, new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2));
        }

        /// <summary>
        /// The actions of the active cell in a dialog: remove and reorder. The new order is
        /// recorded as the list of old positions ("Cancel" when nothing changed).
        /// </summary>
        public void ManageActions()
        {
            // The cell comes from UserAction.HandleActiveCell and is resolved to its mega cell.
            Cell cell = Owner(UserAction.HandleActiveCell());
            if (cell == null) return;
            string order;
            // Replay reads the recorded order instead of showing the dialog.
            if (UserAction.Playing)
                order = UserAction.PlayParameter();
            else
            {
                using (PageActionsForm form = new PageActionsForm(cell))
                    order = form.ShowDialog(this) == DialogResult.OK ? form.Order : "Cancel";
            }
            // The order is recorded in every case, Cancel included, so replay reads exactly one
            // parameter. OK with an unchanged list records the identity order, such as 0,1,2, and
            // rebuilds the same list.
            UserAction.RecordParameter(order);
            if (order == "Cancel") return;
            // Recorded positions index the cell's action list as it is now. Example: actions A, B,
            // C with order 2,0 become C, A, and B is removed. An empty order, left when every
            // action was removed, clears the list.
            List<DataStructure.Action> old = cell.Actions.ToList();
            List<DataStructure.Action> kept = order.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(i => old[Convert.ToInt32(i)]).ToList();
            cell.Actions.Clear();
            foreach (DataStructure.Action action in kept) cell.Actions.Add(action);
            cell._hasChanged = true;
            KMDCreate.Doc._hasChanged = true;
            Refresh();
        }

        #endregion

        #region Input areas

        /// <summary>
        /// Places an input area of the chosen type over the selected cell or range. The area is
        /// recorded (type, column, row, spans); replay passes null and reads them back.
        /// </summary>
        public bool AddInputArea(QuickAddInputAreaData dataArg)
        {
            if (_page == null) return false;
            InputAreaType type;
            int column, row, columnSpan, rowSpan;
            // Replay reads the five values in the order they are recorded below.
            if (UserAction.Playing)
            {
                type = (InputAreaType)Enum.Parse(typeof(InputAreaType), UserAction.PlayParameter());
                column = Convert.ToInt32(UserAction.PlayParameter());
                row = Convert.ToInt32(UserAction.PlayParameter());
                columnSpan = Convert.ToInt32(UserAction.PlayParameter());
                rowSpan = Convert.ToInt32(UserAction.PlayParameter());
            }
            else
            {
                if (dataArg == null || !(dataArg.ValueType is InputAreaType)) return false;
                type = (InputAreaType)dataArg.ValueType;
                // A range selection wins over the cell: the area takes the range's block, or else
                // the cell's own block with its spans.
                RangeSelection range = _page.Selection as RangeSelection;
                Cell cell = Owner(dataArg.Cell ?? KMDCreate.GetActiveCell());
                if (range != null && range.Dimensions != null)
                {
                    column = range.Dimensions.Column; row = range.Dimensions.Row;
                    columnSpan = range.Dimensions.ColumnSpan; rowSpan = range.Dimensions.RowSpan;
                }
                else if (cell != null)
                {
                    column = cell.Column; row = cell.Row;
                    columnSpan = cell.NumberOfColumns; rowSpan = cell.NumberOfRows;
                }
                else return false;
            }
            // The values are recorded before the checks, so a refused placement is recorded as
            // well.
            UserAction.RecordParameter(type.ToString());
            UserAction.RecordParameter(column.ToString());
            UserAction.RecordParameter(row.ToString());
            UserAction.RecordParameter(columnSpan.ToString());
            UserAction.RecordParameter(rowSpan.ToString());

            // Every covered grid position must hold a free plain cell. A missing cell, one already
            // under an area, a mega cell or a covered cell refuses the whole area. Example: column
            // 2, row 1 with spans 3 × 2 checks the six positions in columns 2–4 and rows 1–2.
            for (int c = column; c < column + columnSpan; c++)
            {
                for (int r = row; r < row + rowSpan; r++)
                {
                    Cell covered = _page.GetCellAt(c, r);
                    if (covered == null || covered._underInputArea || covered.IsMegaCell() || covered.megaCell != null)
                    {
                        if (!UserAction.Playing)
                            MessageBox.Show("Het venster kan hier niet geplaatst worden: de vakken zijn al in gebruik.", "Venster toevoegen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }
            }
            InputArea area = new InputArea(_page, type, column, row, columnSpan, rowSpan);
            _page.InputAreas.Add(area);
            // Marks the covered cells; SelectCell checks _underInputArea to select the area when
            // one of them is clicked.
            area.MarkCellsAsUnderArea();
            ClearSelectionFlags();
            area.Selected = true;
            _page.Selection = area;
            _page._hasChanged = true;
            KMDCreate.Doc._hasChanged = true;
            OnSelectedChanged(area, true);
            Refresh();
            return true;
        }

        public void removeIA(InputArea inputAreaArg)
        {
            if (_page == null || inputAreaArg == null) return;
            // The cells are unmarked before the area leaves the list.
            inputAreaArg.UnmarkCells();
            _page.InputAreas.Remove(inputAreaArg);
            // The top-left cell is looked up before Dispose and then selected, so the selection no
            // longer refers to the removed area.
            Cell first = _page.GetCellAt(inputAreaArg.Column, inputAreaArg.Row);
            inputAreaArg.Dispose();
            _page._hasChanged = true;
            KMDCreate.Doc._hasChanged = true;
            if (first != null) SelectCell(first);
            Refresh();
        }

        #endregion

        #region Elements

        /// <summary>
        /// Adds an element of the given type to the cell. Records the cell number and the type
        /// (what MainForm.HandleAddElement replays), then for pictures the file and its name in the
        /// set's Picture folder (what UserAction.RestoreImageFile reads).
        /// </summary>
        public void AddElement(ElementType elementTypeArg, Cell cellArg)
        {
            // A covered cell resolves to its mega cell, and an open text edit is stored first.
            Cell cell = Owner(cellArg);
            if (cell == null) return;
            if (_textEditor != null) FinishEditText("AddElement");
            // Cell number and type are recorded first, in the order replay reads them.
            UserAction.RecordParameter(cell.CellNumber.ToString());
            UserAction.RecordParameter(elementTypeArg.ToString());
            switch (elementTypeArg)
            {
                case ElementType.PictureFromFile:
                    AddPicture(cell, UserAction.Playing ? RestorePictureFile() : AskPictureFile("Afbeelding invoegen", KMDCreate.CurrentImageDirectory), ElementType.PictureFromFile, null);
                    break;
                case ElementType.PictureFromCamera:
                    // The camera choice is a file dialog opened in the user's Pictures folder, and
                    // the element is stored as PictureFromFile.
                    AddPicture(cell, UserAction.Playing ? RestorePictureFile() : AskPictureFile("Foto van camera kiezen", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)), ElementType.PictureFromFile, null);
                    break;
                case ElementType.PictureFromDatabase:
                    {
                        string name = null;
                        string file = UserAction.Playing ? RestorePictureFile() : PickHandicomSymbol(out name);
                        // A database symbol is stored as SymbolFromFile, with the symbol's name as
                        // the element text.
                        AddPicture(cell, file, ElementType.SymbolFromFile, name);
                    }
                    break;
                case ElementType.PictureFromDatabaseN2Y:
                    {
                        string name = null;
                        string file = null;
                        if (UserAction.Playing)
                            file = RestorePictureFile();
                        else if (KMDCreate.AllowSymbolStix == 0)
                            MessageBox.Show("SymbolStix is niet opgenomen in uw licentie.", "SymbolStix niet gelicentieerd", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            file = PickSymbolStix(out name);
                        // AddPicture runs even when no file was chosen, so its two parameters are
                        // always recorded and replay stays in step.
                        AddPicture(cell, file, ElementType.SymbolFromFile, name);
                    }
                    break;
                case ElementType.Text:
                    // Text is edited in place and recorded as its own step when the edit ends, so
                    // replay does nothing here.
                    if (!UserAction.Playing) EditTextInCell(cell);
                    break;
                default:
                    // Other types, such as shapes, go to the QuickAddElement handler outside
                    // replay.
                    if (!UserAction.Playing) RaiseQuickAddElement(cell, elementTypeArg);
                    break;
            }
            // Keys go to the page again after the dialogs.
            if (!UserAction.Playing && _textEditor == null) Focus();
        }

        /// <summary>
        /// Replay: the recorded file, with its recorded name in the Picture folder passed on to
        /// DocRefs (which reuses it while playing).
        /// </summary>
        private static string RestorePictureFile()
        {
            // The file is restored first. Its name in the Picture folder is then taken from the
            // last parameter read.
            string file = UserAction.RestoreImageFile();
            UserAction.UniqueImageName = UserAction.LastPlayParameter;
            return file;
        }

        private string AskPictureFile(string titleArg, string directoryArg)
        {
            // Returns null when the dialog is cancelled; the start folder is used only if it
            // exists.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = titleArg;
                dialog.Filter = "Afbeeldingen (*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif)|*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif|Alle bestanden (*.*)|*.*";
                dialog.CheckFileExists = true;
                if (!string.IsNullOrEmpty(directoryArg) && Directory.Exists(directoryArg)) dialog.InitialDirectory = directoryArg;
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Writes a picture chosen from a symbol database to a temporary PNG, which then enters the
        /// set like any picture file.
        /// </summary>
        private static string SaveTempPicture(Image imageArg, string nameArg)
        {
            // No image gives no file, and AddPicture then records empty parameters.
            if (imageArg == null) return null;
            string directory = Path.Combine(Path.GetTempPath(), "KMDSymbols");
            Directory.CreateDirectory(directory);
            // Characters that are invalid in file names are cut out, so a/b becomes ab, and an
            // empty name is replaced by a fixed default. Eight hex digits of a new GUID keep
            // repeated picks of one symbol apart.
            string safeName = string.IsNullOrEmpty(nameArg) ? "Symbool" : string.Concat(nameArg.Split(Path.GetInvalidFileNameChars()));
            string file = Path.Combine(directory, safeName + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".png");
            imageArg.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        private string PickHandicomSymbol(out string nameArg)
        {
            string file;
            // The picker is created once and kept for later picks. Null is returned unless a
            // symbol was picked.
            if (KMDCreate.SymbolPicker == null) KMDCreate.SymbolPicker = new SymbolPicker.SymbolPickerV2();
            return KMDCreate.SymbolPicker.PickSymbol(out file, out nameArg) ? file : null;
        }

        private string PickSymbolStix(out string nameArg)
        {
            // nameArg is null on every early return.
            nameArg = null;
            // The database object is created once and kept. When its Nederlands set is null, the
            // warning is shown and nothing can be picked.
            if (KMDCreate.SymbolStixDb == null) KMDCreate.SymbolStixDb = new dalrebex.N2YCore(N2YKeyCode);
            if (KMDCreate.SymbolStixDb.Nederlands == null)
            {
                MessageBox.Show("De SymbolStix database is niet gevonden.", "SymbolStix", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            dalrebex.N2YWindow window = new dalrebex.N2YWindow(KMDCreate.SymbolStixDb);
            window.Launch();
            // A missing selection, or an image that cannot be read, gives null.
            if (window.SelectedItem == null) return null;
            System.Drawing.Bitmap bitmap;
            if (!KMDCreate.SymbolStixDb.GetImage(window.SelectedItem.id, out bitmap, out nameArg)) return null;
            return SaveTempPicture(bitmap, nameArg);
        }

        // The program's key for the SymbolStix archive (kept as the placeholder it ships with).
        private const string N2YKeyCode = "KEY_CODE_PLACEHOLDER";

        /// <summary>
        /// Copies the picture into the set's Picture folder (reference counted by DocRefs) and adds
        /// a picture element filling the cell's picture area.
        /// </summary>
        private void AddPicture(Cell cellArg, string fileNameArg, ElementType typeArg, string textArg)
        {
            // unique stays empty when the file is missing or cannot be imported.
            string unique = string.Empty;
            if (!string.IsNullOrEmpty(fileNameArg) && File.Exists(fileNameArg))
            {
                FileInfo fileInfo = new FileInfo(fileNameArg);
                // The folder is remembered for the next file dialog only for plain picture files,
                // not for symbols that arrive with a name.
                if (typeArg == ElementType.PictureFromFile && string.IsNullOrEmpty(textArg))
                    KMDCreate.CurrentImageDirectory = fileInfo.DirectoryName;
                try
                {
                    // IncrImageRefCount returns the name under which the picture is kept in the
                    // Picture folder. An exception is logged and handled like an empty name.
                    unique = KMDCreate.Doc.docRefs.IncrImageRefCount(fileInfo.FullName, true);
                }
                catch (Exception ex)
                {
                    log.Error("Inlezen van afbeelding mislukt", ex);
                }
                if (string.IsNullOrEmpty(unique))
                    MessageBox.Show("De afbeelding kon niet worden ingelezen.", "Afbeelding invoegen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                {
                    Element element = cellArg.CreateNewElement();
                    element.Type = typeArg;
                    // The element fills the cell's first draw area. Its text is the symbol name
                    // or, failing that, the file name without extension.
                    element.boundingBox = cellArg.GetDrawAreaBox(0);
                    element._ImageFileName = fileInfo.FullName;
                    element._ImageUniqueName = unique;
                    element.Text = textArg ?? Path.GetFileNameWithoutExtension(fileInfo.Name);
                    KMDCreate.LastAddedElementType = typeArg;
                    cellArg._hasChanged = true;
                    KMDCreate.Doc._hasChanged = true;
                }
            }
            // The file path is recorded only when the import worked, but both parameters are
            // always written.
            UserAction.RecordParameter(string.IsNullOrEmpty(unique) ? string.Empty : fileNameArg);
            UserAction.RecordParameter(unique);
            Refresh();
        }

        #endregion

        #region Text editing in a cell

        public void EditTextInCell()
        {
            // The active cell is used when it belongs to this page; otherwise the page's selection
            // is used if it is a cell.
            Cell cell = KMDCreate.GetActiveCell();
            if (cell == null || cell.Parent != _page) cell = _page.Selection as Cell;
            EditTextInCell(cell);
        }

        private void EditTextInCell(Cell cellArg)
        {
            Cell cell = Owner(cellArg);
            // No in-place editing during replay or while running on PC.
            if (cell == null || UserAction.Playing || IsRunningOnPC) return;
            // An editor that is already open is stored and recorded before the new one opens.
            if (_textEditor != null) FinishEditText("AddElement");
            ComputeLayout();
            Element textElement = cell.Elements.FirstOrDefault(el => el.Type == ElementType.Text);
            _textCell = cell;
            _textEditor = new TextBox();
            _textEditor.Multiline = true;
            _textEditor.WordWrap = true;
            // AcceptsReturn is off because Enter is handled in textEditor_KeyDown.
            _textEditor.AcceptsReturn = false;
            _textEditor.BorderStyle = BorderStyle.FixedSingle;
            // The font size follows the zoom at 20 × zoom, at least 8: zoom 0.3 gives 8, and zoom
            // 1 gives 20.
            _textEditor.Font = new System.Drawing.Font("Arial", Math.Max(8f, 20f * _zoom));
            _textEditor.Bounds = ToScreen(_page.GetCellRectangle(cell));
            // The box starts with the text of the cell's first text element.
            _textEditor.Text = textElement != null ? textElement.Text : string.Empty;
            _textEditor.KeyDown += textEditor_KeyDown;
            Controls.Add(_textEditor);
            _textEditor.Focus();
            _textEditor.SelectAll();
        }

        private void textEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter stores the text, Shift+Enter inserts a line break, and Escape discards the
            // edit without recording anything.
            if (e.KeyCode == Keys.Enter && !e.Shift)
            {
                e.SuppressKeyPress = true;
                FinishEditText("FinishKeyUp");
            }
            else if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                _textEditor.SelectedText = Environment.NewLine;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                RemoveTextEditor();
            }
        }

        private void RemoveTextEditor()
        {
            if (_textEditor == null) return;
            // The fields are cleared before the control is removed, so anything triggered by the
            // removal or the focus change sees no open editor.
            TextBox editor = _textEditor;
            _textEditor = null;
            _textCell = null;
            Controls.Remove(editor);
            editor.Dispose();
            Focus();
            Refresh();
        }

        /// <summary>
        /// Records the text edit as its own step (kept apart from the step that may be recording
        /// around it), named after what ended the edit.
        /// </summary>
        private void FinishEditText(string triggerArg)
        {
            // Without an open editor nothing is recorded.
            if (_textEditor == null) return;
            UserAction.RecordOnStack();
            UserAction.SaveActivePage();
            FinishEditTextInCell();
            UserAction.RecordSave("FinishEditTextInCell_" + triggerArg);
            UserAction.RecordFromStack();
        }

        /// <summary>
        /// Stores the edited text in the cell's text element (made when missing, removed when the
        /// text is empty). Records the cell number and the text; replay reads them back.
        /// </summary>
        public void FinishEditTextInCell()
        {
            Cell cell;
            string text;
            if (UserAction.Playing)
            {
                // Replay reads the 1-based cell number and then the text; a recorded 5 selects the
                // cell at index 4.
                cell = _page.GetCellAt(Convert.ToInt32(UserAction.PlayParameter()) - 1);
                text = UserAction.PlayParameter();
            }
            else
            {
                if (_textEditor == null) return;
                cell = _textCell;
                text = _textEditor.Text.Replace("¸", ",").Replace("~", "-");
                // The editor is closed before the text is stored.
                RemoveTextEditor();
            }
            if (cell == null) return;
            UserAction.RecordParameter(cell.CellNumber.ToString());
            UserAction.RecordParameter(text);

            Element textElement = cell.Elements.FirstOrDefault(el => el.Type == ElementType.Text);
            // Empty text removes the text element. Otherwise the existing element is updated, or a
            // new one is made.
            if (string.IsNullOrEmpty(text))
            {
                if (textElement != null) cell.Elements.Remove(textElement);
            }
            else if (textElement != null)
                textElement.Text = text;
            else
            {
                textElement = cell.CreateNewElement();
                textElement.Type = ElementType.Text;
                // A new text element's box is computed from the cell's font, size and content
                // inset.
                textElement.boundingBox = Cell.GetDrawAreaBox(0, PictureMode.NoMode, cell.GetFont(), cell.GetCellSize(), cell.GetContentInset());
                textElement.Text = text;
                KMDCreate.LastAddedElementType = ElementType.Text;
            }
            cell._hasChanged = true;
            KMDCreate.Doc._hasChanged = true;
            Refresh();
        }

        /// <summary>
        /// Ends whatever is still open in the window (the in-place text edit), e.g. before saving.
        /// </summary>
        public void CloseOperations()
        {
            // The in-place text edit is the only open state this window keeps.
            if (_textEditor != null) FinishEditText("CloseOperations");
        }

        #endregion

        #region Cell editor

        public void BringUpEditor(Cell cellArg, EditMode editModeArg)
        {
            // Any text edit is stored first, so the editor dialog shows the current text.
            CloseOperations();
            Cell cell = Owner(cellArg);
            if (cell == null) return;
            // The editor is modal; after it closes, the page repaints and takes focus again.
            using (DrawTools.DrawToolsForm editor = new DrawTools.DrawToolsForm(cell, this, editModeArg))
                editor.ShowDialog();
            Refresh();
            Focus();
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            CloseOperations();
            // The back links are cleared only while they still point to this window, so a newer
            // window for the same page keeps them.
            if (_page != null && _page.pageForm == this) _page.pageForm = null;
            if (KMDCreate.LastClickedPF == this) KMDCreate.LastClickedPF = null;
            base.OnFormClosed(e);
        }
    }
}
