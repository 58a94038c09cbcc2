/*
 * Holds one page of a set as a fixed, index-ordered list of cells, of which the first Columns x
 * Rows positions form the visible grid, plus input areas, a background and the current selection.
 * GetCellSizeF derives the cell size from the device resolution, grid size and spacing, and
 * GetAreaRectangle, GetGridPosition and Draw all build on it, so hit testing and drawing share one
 * geometry. Mega cells are stored only as spans on their owning cell; after a page is read,
 * SetBackgroundImageCells orders the cells with EnsureCells and then rebuilds the covered-cell
 * links and input area marks. Background pictures are counted in the DocRefs of the Parent
 * document, else of KMDCreate.Doc, and are loaded lazily. SetGrid and ScalePage convert the layout
 * and mark the page changed, and GenerateCache renders it to a PNG.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A page of a set: a fixed list of 16x16 cells (index row * 16 + column, see CellSelector) of
    /// which Columns x Rows form the visible grid, plus input areas, background and selection.
    /// Cells outside the grid keep their content, so shrinking and growing the grid loses nothing.
    /// </summary>
    [XmlRoot("Page")]
    [XmlType("Page")]
    public class Page : IRefreshable, IDisposable
    {
        #region Fields
        /// <summary>
        /// Next page number handed out by EmptyPage; reset to 1 when a set is closed.
        /// </summary>
        public static int _pageNo = 1;

        /// <summary>
        /// Each page starts with its own GUID, which becomes part of UniquePageName and of the
        /// cache file name; Document.LoadLibraryPages replaces it so that copied pages get new
        /// names.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Grid size and spacing only reach these fields through the clamping setters below, so
        /// they stay within the Common limits.
        /// </summary>
        private int _columns = Common.DefaultGridColumns;
        private int _rows = Common.DefaultGridRows;
        private int _cellSpacing = Common.DefaultCellSpacing;
        private Background _background = null;
        private ActiveList<Cell> _cells = null;
        private ActiveList<InputArea> _inputAreas = null;
        /// <summary>
        /// The selected cell, input area or range; only the Selection setter should change it,
        /// because it keeps the Selected flags of the old and new object in step.
        /// </summary>
        private ISelectable _selection = null;
        private RangeSelection _dragRange = null;
        private PageForm _pageForm = null;
        /// <summary>
        /// Cached background picture; it is owned by the page and disposed whenever it is replaced
        /// or the geometry changes.
        /// </summary>
        private Image _image = null;

        [XmlAttribute("ScanCount")]
        public int _scanCount = 0;

        [XmlIgnore]
        public bool _hasChanged = false;

        [XmlIgnore]
        public string _fileName = string.Empty;

        [XmlIgnore]
        public PageRef pageRef = null;

        /// <summary>
        /// A cut cell held until it is pasted; Dispose releases it together with the page.
        /// </summary>
        [XmlIgnore]
        public Cell cutCell = null;
        #endregion

        public Page()
        {
            // A new page has an opaque white background, the same colour the Color getter reports
            // when there is no Background.
            Background = new Background() { Color = Color.White };
            // Assigning through the setters hooks ItemAdded, so cells and areas added later get
            // this page as Parent.
            Cells = new ActiveList<Cell>();
            InputAreas = new ActiveList<InputArea>();
        }

        /// <summary>
        /// A new page of the default grid with all 16x16 cells.
        /// </summary>
        public static Page EmptyPage
        {
            get
            {
                Page page = new Page();
                // The number is shared by all pages through the static counter.
                // Document.EmptyDocument resets it to 1, and Document.Load sets it to
                // NumberLastPage + 1 so that new pages follow the last saved one.
                page.PageNumber = _pageNo++;
                // Without this the list would be empty and GetCellAt would return null for every
                // position.
                page.EnsureCells();
                return page;
            }
        }

        #region Serialized properties
        [XmlAttribute("ID"), Browsable(false)]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute("Name"), DisplayName("Naam"), Category("Blad")]
        public string Name { get; set; }

        [XmlAttribute("PageNumber"), Browsable(false)]
        public int PageNumber { get; set; }

        [XmlAttribute("Columns"), DisplayName("Kolommen"), Category("Raster")]
        [Editor(typeof(PageSizeEditor), typeof(UITypeEditor))]
        public int Columns
        {
            get { return _columns; }
            // The value is clamped to the range from MinGridSize to TheoreticalMaximumColumns, so
            // an out-of-range value read from XML or typed into the property grid is silently
            // corrected. Changing only this property does not split mega cells; SetGrid does that.
            set { _columns = Math.Max(Common.MinGridSize, Math.Min(Common.TheoreticalMaximumColumns, value)); }
        }

        [XmlAttribute("Rows"), DisplayName("Rijen"), Category("Raster")]
        [Editor(typeof(PageSizeEditor), typeof(UITypeEditor))]
        public int Rows
        {
            get { return _rows; }
            set { _rows = Math.Max(Common.MinGridSize, Math.Min(Common.TheoreticalMaximumRows, value)); }
        }

        [XmlAttribute("CellSpacing"), DisplayName("Vakafstand"), Category("Raster")]
        [Editor(typeof(CellSpacingEditor), typeof(UITypeEditor))]
        public int CellSpacing
        {
            get { return _cellSpacing; }
            // Spacing is clamped to the range from 0 to MaxCellSpacing, so negative values become
            // 0.
            set { _cellSpacing = Math.Max(0, Math.Min(Common.MaxCellSpacing, value)); }
        }

        [XmlAttribute("Theme"), Browsable(false)]
        public string ThemeName { get; set; }

        [XmlAttribute("BackgroundImageFileName"), Browsable(false)]
        public string BackgroundImageFileName { get; set; }

        [XmlAttribute("BackgroundImageUniqueName"), Browsable(false)]
        public string BackgroundImageUniqueName { get; set; }

        [XmlElement("Background"), DisplayName("Achtergrond"), Category("Uiterlijk")]
        [Editor(typeof(BackgroundEditor), typeof(UITypeEditor))]
        public Background Background
        {
            get { return _background; }
            set { _background = value; }
        }

        [XmlArray("Cells"), XmlArrayItem("Cell"), Browsable(false)]
        public ActiveList<Cell> Cells
        {
            get { return _cells; }
            // A null list read from XML is replaced by an empty one, so _cells is never null after
            // construction. The ItemAdded handler only covers later additions, so the existing
            // cells get their Parent here.
            set
            {
                _cells = value ?? new ActiveList<Cell>();
                _cells.ItemAdded += OnCellAdded;
                foreach (Cell cell in _cells) cell.Parent = this;
            }
        }

        [XmlArray("InputAreas"), XmlArrayItem("InputArea"), Browsable(false)]
        public ActiveList<InputArea> InputAreas
        {
            get { return _inputAreas; }
            set
            {
                _inputAreas = value ?? new ActiveList<InputArea>();
                _inputAreas.ItemAdded += OnInputAreaAdded;
                foreach (InputArea area in _inputAreas) area.Parent = this;
            }
        }
        #endregion

        #region Runtime properties
        [XmlIgnore, Browsable(false)]
        public string strGUID
        {
            get { return _id.ToString(); }
            // An empty value makes a fresh GUID. A non-empty string that is not a GUID makes the
            // Guid constructor throw.
            set { _id = string.IsNullOrEmpty(value) ? Guid.NewGuid() : new Guid(value); }
        }

        /// <summary>
        /// Same format as PageRef.UniquePageName: "Blad &lt;n&gt;_&lt;guid&gt;".
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public string UniquePageName
        {
            // The name depends on PageNumber and ID, so changing either gives the page a different
            // sheet file name.
            get { return "Blad " + PageNumber.ToString() + "_" + strGUID; }
        }

        [XmlIgnore, Browsable(false)]
        public Document Parent { get; set; }

        [XmlIgnore, Browsable(false)]
        public PageForm pageForm
        {
            get
            {
                // The form registered on the PageRef wins, so a page that was reloaded into a new
                // object still finds its open window.
                if (pageRef != null && pageRef.pageForm != null) return pageRef.pageForm;
                // Its own form is only returned while it is not disposed, so callers never get a
                // closed window.
                return (_pageForm != null && !_pageForm.IsDisposed) ? _pageForm : null;
            }
            set
            {
                // The form is stored on the PageRef as well, so the link survives when the PageRef
                // drops this Page object.
                _pageForm = value;
                if (pageRef != null) pageRef.pageForm = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool Selected { get; set; }

        [XmlIgnore, DisplayName("Achtergrondkleur"), Category("Uiterlijk")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(ColorTypeConverter))]
        public Color Color
        {
            get { return _background != null ? _background.Color : Color.White; }
            set
            {
                // The Background is created on demand, and transparency is cleared so that the
                // chosen colour shows fully.
                if (_background == null) _background = new Background();
                _background.Color = value;
                _background.Transparent = false;
                _background.Transparency = 0;
            }
        }

        [XmlIgnore, Browsable(false)]
        public string XmlColor
        {
            get { return Common.ColorAsString(Color); }
            set { Color = Common.ColorFromString(value); }
        }

        /// <summary>
        /// The background picture, loaded from the set's Picture folder on first use.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Image Image
        {
            get
            {
                // The picture is read only when a unique name is set and no copy is cached. A
                // failed read leaves _image null, so the next access tries again. The path is
                // built by plain concatenation, so ProjectImageDirectory must end with a
                // separator.
                if (_image == null && !string.IsNullOrEmpty(BackgroundImageUniqueName) && !string.IsNullOrEmpty(KMDCreate.ProjectImageDirectory))
                    _image = LoadImage(KMDCreate.ProjectImageDirectory + BackgroundImageUniqueName);
                return _image;
            }
            set { _image = value; }
        }

        [XmlIgnore, Browsable(false)]
        public ISelectable Selection
        {
            get { return _selection; }
            set
            {
                // The old object is deselected before the new one is selected. Setting the same
                // object again keeps it selected.
                if (_selection != null && _selection != value) _selection.Selected = false;
                _selection = value;
                RangeSelection range = value as RangeSelection;
                // A range made without a parent is attached to this page so that it can resolve
                // its cells.
                if (range != null && range.Parent == null) range.Parent = this;
                if (_selection != null) _selection.Selected = true;
            }
        }

        [XmlIgnore, Browsable(false)]
        public RangeSelection DragRange
        {
            get { return _dragRange; }
            set
            {
                _dragRange = value;
                if (_dragRange != null && _dragRange.Parent == null) _dragRange.Parent = this;
            }
        }

        /// <summary>
        /// Pixel size of the page at zoom 1: the device resolution without its status bar.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Size PageSize
        {
            // The page never includes the device status bar; for example, with a resolution of
            // 800x480 and a 30-pixel bar it is 800x450.
            get { return new Size(Common.HorizontalResolution, Common.VerticalResolution - Common.StatusBarHeight); }
        }
        #endregion

        #region Cells and grid
        private void OnCellAdded(Cell cellArg)
        {
            if (cellArg != null) cellArg.Parent = this;
        }

        private void OnInputAreaAdded(InputArea areaArg)
        {
            if (areaArg != null) areaArg.Parent = this;
        }

        /// <summary>
        /// Makes Cells hold exactly one cell per grid position in index order (row * 16 + column),
        /// adding empty cells for missing positions.
        /// </summary>
        public void EnsureCells()
        {
            // The list length is the full TheoreticalMaximumColumns x TheoreticalMaximumRows,
            // whatever the visible grid is.
            int max = Common.TheoreticalMaximumColumns * Common.TheoreticalMaximumRows;
            // Fast path: when the count is right and every slot holds the cell of its own index,
            // the list is left untouched.
            bool ordered = _cells.Count == max;
            for (int i = 0; ordered && i < max; i++)
                ordered = _cells[i] != null && _cells[i].CellIndex == i;
            if (ordered) return;

            Cell[] cells = new Cell[max];
            // When two cells claim the same index, the first one wins. Null cells and cells with
            // an index outside the list are dropped.
            foreach (Cell cell in _cells)
                if (cell != null && cell.CellIndex >= 0 && cell.CellIndex < max && cells[cell.CellIndex] == null)
                    cells[cell.CellIndex] = cell;
            // Refilling the list through Add raises ItemAdded again, so every kept or new cell
            // gets this page as Parent.
            _cells.Clear();
            for (int i = 0; i < max; i++)
            {
                Cell cell = cells[i];
                if (cell == null)
                {
                    cell = new Cell();
                    // A new cell gets its position from the index; for example, with 16 columns
                    // index 35 becomes column 3, row 2.
                    cell.Column = i % Common.TheoreticalMaximumColumns;
                    cell.Row = i / Common.TheoreticalMaximumColumns;
                }
                _cells.Add(cell);
            }
        }

        public Cell GetCellAt(int indexArg)
        {
            // Any index outside the list gives null instead of throwing.
            return (indexArg >= 0 && indexArg < _cells.Count) ? _cells[indexArg] : null;
        }

        public Cell GetCellAt(int columnArg, int rowArg)
        {
            // The bounds are those of the full cell list, not of the visible grid, so hidden cells
            // can be reached as well.
            if (columnArg < 0 || rowArg < 0 || columnArg >= Common.TheoreticalMaximumColumns || rowArg >= Common.TheoreticalMaximumRows)
                return null;
            return GetCellAt(rowArg * Common.TheoreticalMaximumColumns + columnArg);
        }

        /// <summary>
        /// The cell that shows at a grid position: the mega cell when the position is covered.
        /// </summary>
        public Cell findMasterCell(int columnArg, int rowArg)
        {
            Cell cell = GetCellAt(columnArg, rowArg);
            // A covered cell answers with its owner; any other cell, the owner included, answers
            // with itself.
            return (cell != null && cell.megaCell != null) ? cell.megaCell : cell;
        }

        /// <summary>
        /// Width and height of one grid cell at zoom 1, without spacing. A span of n cells is
        /// n * size + (n - 1) * CellSpacing.
        /// </summary>
        public Size GetPageCellSize()
        {
            SizeF size = GetCellSizeF();
            // The sizes are cut to whole pixels here; the layout methods use the unrounded values
            // so that rounding errors do not add up across a row.
            return new Size((int)size.Width, (int)size.Height);
        }

        private SizeF GetCellSizeF()
        {
            Size page = PageSize;
            // There are Columns + 1 gaps: one before each column and one after the last. For
            // example, width 800, spacing 4 and 4 columns give (800 - 4 * 5) / 4 = 195. A cell is
            // never smaller than 1 pixel.
            return new SizeF(Math.Max(1f, (page.Width - _cellSpacing * (_columns + 1f)) / _columns),
                             Math.Max(1f, (page.Height - _cellSpacing * (_rows + 1f)) / _rows));
        }

        /// <summary>
        /// Pixel rectangle (zoom 1) of a block of grid cells, spacing between them included.
        /// </summary>
        public Rectangle GetAreaRectangle(int columnArg, int rowArg, int columnSpanArg, int rowSpanArg)
        {
            SizeF cell = GetCellSizeF();
            // One step is a cell plus the gap after it.
            float stepX = cell.Width + _cellSpacing, stepY = cell.Height + _cellSpacing;
            int left = (int)Math.Round(_cellSpacing + columnArg * stepX);
            int top = (int)Math.Round(_cellSpacing + rowArg * stepY);
            // The edges are computed from the start of the grid and rounded separately, so
            // neighbouring blocks share edges. Example: cell width 195 and spacing 4 give a step
            // of 199; column 1 with span 2 gives left 203 and right 4 + 3 * 199 - 4 = 597, a width
            // of 394 = 2 * 195 + 4. A span below 1 counts as 1.
            int right = (int)Math.Round(_cellSpacing + (columnArg + Math.Max(1, columnSpanArg)) * stepX - _cellSpacing);
            int bottom = (int)Math.Round(_cellSpacing + (rowArg + Math.Max(1, rowSpanArg)) * stepY - _cellSpacing);
            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Pixel rectangle of the cell at zoom 1, its mega cell span included.
        /// </summary>
        public Rectangle GetCellRectangle(Cell cellArg)
        {
            if (cellArg == null) return Rectangle.Empty;
            return GetAreaRectangle(cellArg.Column, cellArg.Row, cellArg.NumberOfColumns, cellArg.NumberOfRows);
        }

        /// <summary>
        /// Grid column (X) and row (Y) under a page point at zoom 1; false outside the grid.
        /// </summary>
        public bool GetGridPosition(Point pointArg, out Point cellArg)
        {
            SizeF cell = GetCellSizeF();
            // Shifting by half the spacing splits each gap between the two cells around it.
            // Example: step 199 and spacing 4 put x = 210 at (210 - 2) / 199 = 1.04, which is
            // column 1.
            int column = (int)Math.Floor((pointArg.X - _cellSpacing / 2f) / (cell.Width + _cellSpacing));
            int row = (int)Math.Floor((pointArg.Y - _cellSpacing / 2f) / (cell.Height + _cellSpacing));
            // Points on margins or beyond the last column are clamped to the nearest grid cell.
            cellArg = new Point(Math.Max(0, Math.Min(_columns - 1, column)), Math.Max(0, Math.Min(_rows - 1, row)));
            Size page = PageSize;
            // The result is false only when the point is outside the page; a point inside the page
            // always yields a clamped grid position.
            return pointArg.X >= 0 && pointArg.Y >= 0 && pointArg.X < page.Width && pointArg.Y < page.Height;
        }

        /// <summary>
        /// The visible cell at a page point (zoom 1); a covered cell gives its mega cell.
        /// </summary>
        public Cell GetCellAtPoint(Point pointArg)
        {
            Point position;
            if (!GetGridPosition(pointArg, out position)) return null;
            return findMasterCell(position.X, position.Y);
        }

        /// <summary>
        /// Sets DragRange to the given block; a single mega cell selects its whole span.
        /// </summary>
        public void MakeSelection(Cell cellArg, int columnArg, int rowArg, int columnSpanArg, int rowSpanArg)
        {
            // A click on a covered cell is treated as a click on its owner.
            Cell cell = (cellArg != null && cellArg.megaCell != null) ? cellArg.megaCell : cellArg;
            // Only a single-cell request is widened to the whole mega cell; a dragged block keeps
            // the span it was given.
            if (cell != null && columnSpanArg == 1 && rowSpanArg == 1 && cell.IsMegaCell())
            {
                columnArg = cell.Column;
                rowArg = cell.Row;
                columnSpanArg = cell.NumberOfColumns;
                rowSpanArg = cell.NumberOfRows;
            }
            // DragRange is replaced, not changed in place; its setter attaches the new range to
            // this page.
            DragRange = new RangeSelection(this) { Dimensions = new AreaDimensions() { Column = columnArg, Row = rowArg, ColumnSpan = columnSpanArg, RowSpan = rowSpanArg } };
        }
        #endregion

        #region Mega cells
        /// <summary>
        /// A mega cell fits when it stays inside the grid and every cell it covers is free or
        /// belongs to a mega cell that lies wholly inside the new one.
        /// </summary>
        public bool MegaCellPossible(Cell cellArg, int columnsArg, int rowsArg)
        {
            if (cellArg == null || columnsArg < 1 || rowsArg < 1) return false;
            // The fit is measured against the visible grid. For example, a cell at column 2 can
            // span at most 2 columns on a 4-column grid.
            if (cellArg.Column + columnsArg > _columns || cellArg.Row + rowsArg > _rows) return false;
            AreaDimensions area = new AreaDimensions() { Column = cellArg.Column, Row = cellArg.Row, ColumnSpan = columnsArg, RowSpan = rowsArg };
            for (int c = area.Column; c < area.Column + columnsArg; c++)
                for (int r = area.Row; r < area.Row + rowsArg; r++)
                {
                    // Because covered positions are resolved to their owner, an existing mega cell
                    // is accepted only when the new block holds both its top-left and its
                    // bottom-right corner.
                    Cell owner = findMasterCell(c, r);
                    if (owner == null) return false;
                    if (!area.Contains(owner.Column, owner.Row) || !area.Contains(owner.Column + owner.NumberOfColumns - 1, owner.Row + owner.NumberOfRows - 1))
                        return false;
                }
            return true;
        }

        /// <summary>
        /// Makes the cell the owner of a block of cells; mega cells inside the block are split
        /// first. The covered cells keep their content, hidden until the mega cell is split.
        /// </summary>
        public Cell CreateMegaCell(Cell cellArg, int columnsArg, int rowsArg)
        {
            if (cellArg == null) return null;
            // A covered cell is redirected to its owner, so the block starts at the owner's
            // position.
            Cell master = cellArg.megaCell ?? cellArg;
            // This method does not check the fit itself; MegaCellPossible is that check. Other
            // mega cells inside the block are split first so that their covered cells are freed
            // before they are marked again.
            for (int c = master.Column; c < master.Column + columnsArg; c++)
                for (int r = master.Row; r < master.Row + rowsArg; r++)
                {
                    Cell cell = GetCellAt(c, r);
                    if (cell != null && cell != master && cell.IsMegaCell()) SplitMegaCell(cell);
                }
            // Spans below 1 are raised to 1.
            master.NumberOfColumns = Math.Max(1, columnsArg);
            master.NumberOfRows = Math.Max(1, rowsArg);
            MarkMegaCell(master);
            master._hasChanged = true;
            _hasChanged = true;
            return master;
        }

        public void SplitMegaCell(Cell cellArg)
        {
            if (cellArg == null) return;
            Cell master = cellArg.megaCell ?? cellArg;
            // All links to the owner are cleared by a full scan, so the content of the covered
            // cells becomes visible again.
            foreach (Cell cell in _cells)
                if (cell.megaCell == master)
                {
                    cell.megaCell = null;
                    cell._hasChanged = true;
                }
            master.NumberOfColumns = 1;
            master.NumberOfRows = 1;
            master._hasChanged = true;
            _hasChanged = true;
        }

        private void MarkMegaCell(Cell masterArg)
        {
            for (int c = masterArg.Column; c < masterArg.Column + masterArg.NumberOfColumns; c++)
                for (int r = masterArg.Row; r < masterArg.Row + masterArg.NumberOfRows; r++)
                {
                    Cell cell = GetCellAt(c, r);
                    // Positions outside the full cell list give null and are skipped. The owner
                    // itself is never marked as covered.
                    if (cell != null && cell != masterArg) cell.megaCell = masterArg;
                }
        }

        /// <summary>
        /// Rebuilds the covered-cell links from the spans of the mega cells (they are not stored).
        /// </summary>
        public void UpdateMegaCells()
        {
            // All links are cleared first, so links left from a former layout cannot survive.
            foreach (Cell cell in _cells) cell.megaCell = null;
            // Cells are handled in index order. A cell already covered by an earlier mega cell is
            // not marked as an owner itself, even when it has a span.
            foreach (Cell cell in _cells)
                if (cell.megaCell == null && cell.IsMegaCell()) MarkMegaCell(cell);
        }
        #endregion

        #region Background
        /// <summary>
        /// Uses a picture as page background; it is copied into the set (counted in the DocRefs).
        /// </summary>
        public void SetBackgroundImage(string fileNameArg)
        {
            // Clearing first releases the reference count of the previous picture, even when no
            // new picture follows.
            ClearBackgroundImage();
            if (string.IsNullOrEmpty(fileNameArg)) return;
            DocRefs docRefs = (Parent ?? KMDCreate.Doc) != null ? (Parent ?? KMDCreate.Doc).docRefs : null;
            // The DocRefs return the unique name of the counted copy. When there is no document or
            // the name comes back empty, the page is left without a picture.
            string uniqueName = docRefs != null ? docRefs.IncrImageRefCount(fileNameArg, true) : string.Empty;
            if (string.IsNullOrEmpty(uniqueName)) return;
            BackgroundImageFileName = fileNameArg;
            BackgroundImageUniqueName = uniqueName;
            _hasChanged = true;
        }

        public void ClearBackgroundImage()
        {
            // Only a page that records a file name decrements the count, so clearing a page
            // without a picture changes no reference count.
            if (!string.IsNullOrEmpty(BackgroundImageFileName))
            {
                Document doc = Parent ?? KMDCreate.Doc;
                if (doc != null && doc.docRefs != null) doc.docRefs.DecrImageRefCount(BackgroundImageFileName);
            }
            if (_image != null) _image.Dispose();
            _image = null;
            BackgroundImageFileName = null;
            BackgroundImageUniqueName = null;
            _hasChanged = true;
        }

        /// <summary>
        /// Completes a page after it is read: parent links of cells, elements, actions and input
        /// areas, the 16x16 cell list, the mega cell and input area marks of the cells, and the
        /// background picture.
        /// </summary>
        public void SetBackgroundImageCells()
        {
            // The cells must be in index order before the mega cell and input area marks look them
            // up by position.
            EnsureCells();
            UpdateParentChildRelationShips();
            // The cached picture is dropped and then read again through the Image getter, so it
            // matches the BackgroundImageUniqueName that was just read.
            if (_image != null) _image.Dispose();
            _image = null;
            Image image = Image;
        }

        /// <summary>
        /// Restores the Parent links that XML does not store, and the derived cell marks.
        /// </summary>
        public void UpdateParentChildRelationShips()
        {
            foreach (Cell cell in _cells)
            {
                cell.Parent = this;
                if (cell.Elements != null)
                    foreach (Element element in cell.Elements) element.Parent = cell;
                if (cell.Actions != null)
                    foreach (Action action in cell.Actions) action.Parent = cell;
            }
            // Mega cell links are rebuilt before the input areas mark their cells, with all cells
            // already parented.
            UpdateMegaCells();
            foreach (InputArea area in _inputAreas)
            {
                area.Parent = this;
                area.MarkCellsAsUnderArea();
            }
        }

        /// <summary>
        /// Reads a picture through a stream (GDI+ under Mono takes no backslash paths); null when
        /// missing or unreadable.
        /// </summary>
        public static Image LoadImage(string pathArg)
        {
            if (string.IsNullOrEmpty(pathArg) || !File.Exists(pathArg)) return null;
            try
            {
                // The bytes are read into memory and copied into a new Bitmap, because a GDI+
                // image needs its stream for its whole lifetime. Both can then be closed, and the
                // file is not kept locked.
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(pathArg)))
                using (Image image = Image.FromStream(stream))
                    return new Bitmap(image);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Drawing
        public static Rectangle ScaleRectangle(Rectangle rectangleArg, float zoomArg)
        {
            // The edges are scaled rather than the size, so touching rectangles still touch after
            // rounding. Example: left 10 and right 25 at zoom 1.5 give 15 and 38.
            return Rectangle.FromLTRB((int)Math.Round(rectangleArg.Left * zoomArg), (int)Math.Round(rectangleArg.Top * zoomArg),
                                      (int)Math.Round(rectangleArg.Right * zoomArg), (int)Math.Round(rectangleArg.Bottom * zoomArg));
        }

        /// <summary>
        /// Draws background, visible cells, input areas and the selection at the zoom.
        /// </summary>
        public void Draw(Graphics graphicsArg, float zoomArg)
        {
            Draw(graphicsArg, zoomArg, true);
        }

        public void Draw(Graphics graphicsArg, float zoomArg, bool withSelectionArg)
        {
            Rectangle pageRect = ScaleRectangle(new Rectangle(Point.Empty, PageSize), zoomArg);
            // The white fill lies under the Background, so a transparent background still shows
            // white.
            graphicsArg.FillRectangle(Brushes.White, pageRect);
            if (_background != null) _background.Fill(graphicsArg, pageRect);
            Image image = Image;
            if (image != null) graphicsArg.DrawImage(image, pageRect);

            GraphicsState state = graphicsArg.Save();
            // Clipping keeps cells and areas from drawing past the page; the saved state is
            // restored at the end so the caller's clip is unchanged.
            graphicsArg.IntersectClip(pageRect);
            for (int r = 0; r < _rows; r++)
                for (int c = 0; c < _columns; c++)
                {
                    Cell cell = GetCellAt(c, r);
                    // Covered cells are skipped, because their owner draws over the whole span.
                    // Cells outside Columns x Rows are never visited.
                    if (cell == null || cell.megaCell != null) continue;
                    cell.Draw(graphicsArg, ScaleRectangle(GetCellRectangle(cell), zoomArg), zoomArg);
                }
            foreach (InputArea area in _inputAreas)
                area.Draw(graphicsArg, zoomArg);
            if (withSelectionArg) DrawSelection(graphicsArg, zoomArg);
            graphicsArg.Restore(state);
        }

        private void DrawSelection(Graphics graphicsArg, float zoomArg)
        {
            Cell cell = _selection as Cell;
            RangeSelection range = _selection as RangeSelection;
            InputArea area = _selection as InputArea;
            // When the selection could match more than one case, an input area comes first, then a
            // cell, then a range.
            if (area != null)
                graphicsArg.DrawRectangle(Common.SelectionBorder, ScaleRectangle(area.GetRectangle(), zoomArg));
            else if (cell != null)
                graphicsArg.DrawRectangle(Common.SelectionBorderSingel, ScaleRectangle(GetCellRectangle(cell), zoomArg));
            else if (range != null && range.Dimensions != null)
            {
                AreaDimensions d = range.Dimensions;
                Rectangle r = ScaleRectangle(GetAreaRectangle(d.Column, d.Row, d.ColumnSpan, d.RowSpan), zoomArg);
                graphicsArg.FillRectangle(Common.DragSelectionBrush, r);
                graphicsArg.DrawRectangle(Common.DragSelectionBorder, r);
            }
        }

        /// <summary>
        /// Renders the page (zoom 1, no selection) to Cache\&lt;PageGUID&gt;.png of the set folder;
        /// thumbnails and printing use it.
        /// </summary>
        public void GenerateCache(string projectDirArg)
        {
            if (string.IsNullOrEmpty(projectDirArg)) return;
            string dir = Path.Combine(projectDirArg, ContentType.Cache.GetSubDirectory());
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            Size size = PageSize;
            // The bitmap has the page size at zoom 1, and the selection is left out so it does not
            // appear in thumbnails.
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    Draw(graphics, 1f, false);
                }
                // FileMode.Create overwrites the previous cache picture of the page.
                using (FileStream stream = new FileStream(Path.Combine(dir, strGUID + ".png"), FileMode.Create, FileAccess.Write))
                    bitmap.Save(stream, ImageFormat.Png);
            }
        }
        #endregion

        #region Device conversion and refresh
        /// <summary>
        /// Converts the page to another device resolution: the grid stays, the pixel geometry of
        /// the elements is scaled by fx/fy and font sizes by the smaller factor.
        /// </summary>
        public void ScalePage(float fxArg, float fyArg)
        {
            // Fonts use the smaller factor so that text fits in both directions. For example, fx 2
            // and fy 1.5 give 1.5, so a size of 10 becomes 15. Sizes never go below MinFontSize.
            float f = Math.Min(fxArg, fyArg);
            foreach (Cell cell in _cells)
            {
                if (cell.Elements != null)
                    foreach (Element element in cell.Elements)
                    {
                        Rectangle box = element.boundingBox;
                        element.boundingBox = Rectangle.FromLTRB((int)Math.Round(box.Left * fxArg), (int)Math.Round(box.Top * fyArg),
                                                                 (int)Math.Round(box.Right * fxArg), (int)Math.Round(box.Bottom * fyArg));
                        ScaleFont(element.Font, f);
                    }
                ScaleFont(cell.Font, f);
                ScaleFont(cell.PictureFont, f);
                ScaleFont(cell.SymbolFont, f);
                cell._hasChanged = true;
            }
            foreach (InputArea area in _inputAreas)
                ScaleFont(area.Font, f);
            // The cached background picture is dropped, so the next access reloads it.
            if (_image != null) _image.Dispose();
            _image = null;
            _hasChanged = true;
        }

        /// <summary>
        /// Lays the page out on another grid: mega cells that no longer fit are split, input
        /// areas are cut to the grid (or removed when they fall outside it).
        /// </summary>
        public void SetGrid(int columnsArg, int rowsArg, int cellSpacingArg)
        {
            // The old size must be measured before the grid properties change.
            SizeF oldCell = GetCellSizeF();
            // The setters clamp the values, so the new cell size comes from the clamped grid.
            Columns = columnsArg;
            Rows = rowsArg;
            CellSpacing = cellSpacingArg;
            SizeF newCell = GetCellSizeF();
            // Elements are scaled by the change of cell size. For example, going from 4 to 8
            // columns with no spacing makes fx 0.5.
            if (newCell != oldCell && oldCell.Width > 0 && oldCell.Height > 0)
                ScalePage(newCell.Width / oldCell.Width, newCell.Height / oldCell.Height);
            // Mega cells are split when they reach past the new grid; those that still fit keep
            // their span.
            foreach (Cell cell in _cells)
                if (cell.IsMegaCell() && (cell.Column + cell.NumberOfColumns > _columns || cell.Row + cell.NumberOfRows > _rows))
                    SplitMegaCell(cell);
            // The loop works on a copy because areas may be removed from the list.
            foreach (InputArea area in _inputAreas.ToArray())
            {
                // The old marks are removed before the area is cut down, so no cell outside the
                // new span stays marked.
                area.UnmarkCells();
                if (area.Column >= _columns || area.Row >= _rows)
                {
                    _inputAreas.Remove(area);
                    area.Dispose();
                    continue;
                }
                // An area that starts inside the grid is cut to its edge. For example, column 3
                // with span 4 on a 5-column grid becomes span 2.
                area.ColumnSpan = Math.Min(area.ColumnSpan, _columns - area.Column);
                area.RowSpan = Math.Min(area.RowSpan, _rows - area.Row);
                area.MarkCellsAsUnderArea();
            }
            if (_image != null) _image.Dispose();
            _image = null;
            _hasChanged = true;
        }

        private static void ScaleFont(Font fontArg, float factorArg)
        {
            if (fontArg != null)
                fontArg.Size = Math.Max(Common.MinFontSize, (int)Math.Round(fontArg.Size * factorArg));
        }

        /// <summary>
        /// IRefreshable: applies a grid value edited in the property grid (Columns, Rows,
        /// CellSpacing) and repaints; an empty name only repaints.
        /// </summary>
        public void Refresh(string PropertyName, object Value)
        {
            // Only int values change the grid. For names other than the four below the page is
            // still marked as changed, and in every case it is repainted.
            if (!string.IsNullOrEmpty(PropertyName) && Value is int)
            {
                int value = (int)Value;
                switch (PropertyName)
                {
                    case "Columns": SetGrid(value, _rows, _cellSpacing); break;
                    case "Rows": SetGrid(_columns, value, _cellSpacing); break;
                    // GridSize sets columns and rows to the same value.
                    case "GridSize": SetGrid(value, value, _cellSpacing); break;
                    case "CellSpacing": SetGrid(_columns, _rows, value); break;
                }
                _hasChanged = true;
            }
            PageForm form = pageForm;
            // Passing true to Invalidate also repaints the child controls of the form.
            if (form != null && !form.IsDisposed) form.Invalidate(true);
        }
        #endregion

        public override string ToString()
        {
            // A page without a name is shown by its number, such as "Blad 3".
            return string.IsNullOrEmpty(Name) ? "Blad " + PageNumber : Name;
        }

        public void Dispose()
        {
            if (_cells != null) _cells.Dispose();
            if (_inputAreas != null) _inputAreas.Dispose();
            if (_background != null) _background.Dispose();
            if (_image != null) _image.Dispose();
            if (cutCell != null) cutCell.Dispose();
            _image = null;
            cutCell = null;
            // The selection and drag range are only dropped here, not disposed.
            _selection = null;
            _dragRange = null;
        }
    }
}
