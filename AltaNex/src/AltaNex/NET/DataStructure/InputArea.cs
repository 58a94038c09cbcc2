/*
 * Places a box on a page's cell grid, given by a top-left column and row plus spans, and tags the
 * page's cells with the box's GUID so they know they lie under it, with the top-left cell as
 * master. Pointer handling first calls UpdateTransformationMode to choose a move or resize mode
 * from a zoom-1 location. Move or Resize then turns a location into a grid cell, and both finish
 * in SetArea. SetArea unmarks the old cells, stores the new rectangle, marks the new cells and
 * flags the page as changed. Draw paints the background, the border and the type's description at
 * a given zoom.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A rectangle of grid cells that the device uses as one box (text input, camera view, …).
    /// Column/Row/spans are in grid cells.
    /// </summary>
    [XmlType("InputArea")]
    public class InputArea : ISelectable, ITransFormable, IDisposable
    {
        /// <summary>
        /// How far, in zoom-1 pixels, a pointer may be from an edge and still grab it for resizing.
        /// </summary>
        private const int C_GRIP = 8;
        /// <summary>
        /// A shared fallback for Draw when Font is null. Being static, its cached drawing font is
        /// reused by every area that falls back to it.
        /// </summary>
        private static readonly Font _defaultFont = new Font();
        private bool _selected = false;
        private Guid _id = Guid.NewGuid();
        private TransformationMode _transformationMode = TransformationMode.None;

        public InputArea()
        {
            Type = InputAreaType.TextBox;
            SubType = InputAreaSubType.Speech;
            ColumnSpan = 1;
            RowSpan = 1;
            Background = new Background() { Color = Color.White };
            Border = new Border();
            Font = new Font();
        }

        public InputArea(Page parentArg, InputAreaType typeArg, int columnArg, int rowArg, int columnSpanArg, int rowSpanArg) : this()
        {
            Parent = parentArg;
            Type = typeArg;
            Column = columnArg;
            Row = rowArg;
            ColumnSpan = columnSpanArg;
            RowSpan = rowSpanArg;
        }

        #region Serialized
        [XmlAttribute("ID"), Browsable(false)]
        public string strGUID
        {
            get { return _id.ToString(); }
            // An empty value gets a fresh GUID. A string that is not a valid GUID makes the Guid
            // constructor throw.
            set { _id = string.IsNullOrEmpty(value) ? Guid.NewGuid() : new Guid(value); }
        }

        [XmlAttribute("Type"), DisplayName("Soort"), Category("Invoervak")]
        public InputAreaType Type { get; set; }

        [XmlAttribute("SubType"), DisplayName("Uitvoering"), Category("Invoervak")]
        public InputAreaSubType SubType { get; set; }

        [XmlAttribute("Column"), DisplayName("Kolom"), Category("Positie")]
        public int Column { get; set; }

        [XmlAttribute("Row"), DisplayName("Rij"), Category("Positie")]
        public int Row { get; set; }

        [XmlAttribute("ColumnSpan"), DisplayName("Breedte (vakken)"), Category("Positie")]
        public int ColumnSpan { get; set; }

        [XmlAttribute("RowSpan"), DisplayName("Hoogte (vakken)"), Category("Positie")]
        public int RowSpan { get; set; }

        [XmlElement("Background"), DisplayName("Achtergrond"), Category("Uiterlijk")]
        [Editor(typeof(BackgroundEditor), typeof(UITypeEditor))]
        public Background Background { get; set; }

        [XmlElement("Border"), DisplayName("Rand"), Category("Uiterlijk")]
        [Editor(typeof(BorderEditor), typeof(UITypeEditor))]
        public Border Border { get; set; }

        [XmlElement("Font"), DisplayName("Lettertype"), Category("Uiterlijk")]
        [Editor(typeof(FontEditor), typeof(UITypeEditor))]
        public Font Font { get; set; }
        #endregion

        #region Runtime
        [XmlIgnore, Browsable(false)]
        public Page Parent { get; set; }

        public event SelectableEvents.SelectedChangedHandler SelectedChanged;

        [XmlIgnore, Browsable(false)]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Setting the same value again raises no event.
                if (_selected == value) return;
                _selected = value;
                if (SelectedChanged != null) SelectedChanged(this, value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public string DisplayName
        {
            get { return Type.GetDescription(); }
        }

        [XmlIgnore, Browsable(false)]
        public TransformationMode TransformationMode
        {
            get { return _transformationMode; }
        }

        [XmlIgnore, Browsable(false)]
        public AreaDimensions Dimensions
        {
            // Builds a new snapshot on each read, so changing the returned object does not move
            // the area.
            get { return new AreaDimensions() { Column = Column, Row = Row, ColumnSpan = ColumnSpan, RowSpan = RowSpan }; }
        }
        #endregion

        #region Cells
        /// <summary>
        /// The top-left cell of the area (the one the editors open).
        /// </summary>
        public Cell ToCell()
        {
            // Returns null when the area has no page.
            return Parent == null ? null : Parent.GetCellAt(Column, Row);
        }

        /// <summary>
        /// Tags every cell under the area with its GUID; the top-left cell becomes its master.
        /// </summary>
        public void MarkCellsAsUnderArea()
        {
            if (Parent == null) return;
            // Walks every grid position the rectangle covers and skips positions for which the
            // page returns no cell.
            for (int c = Column; c < Column + ColumnSpan; c++)
                for (int r = Row; r < Row + RowSpan; r++)
                {
                    Cell cell = Parent.GetCellAt(c, r);
                    if (cell == null) continue;
                    // UnmarkCells later finds these cells by this same GUID string.
                    cell._inputAreaGUID = strGUID;
                    cell._underInputArea = true;
                    if (c == Column && r == Row) cell.masterOf = this;
                }
        }

        /// <summary>
        /// Removes the tags of this area from the page's cells.
        /// </summary>
        public void UnmarkCells()
        {
            if (Parent == null) return;
            // Scans all of the page's cells rather than the current rectangle, so it clears every
            // tag carrying this GUID.
            foreach (Cell cell in Parent.Cells)
            {
                if (cell._inputAreaGUID != strGUID) continue;
                cell._inputAreaGUID = null;
                cell._underInputArea = false;
                if (cell.masterOf == this) cell.masterOf = null;
            }
        }

        /// <summary>
        /// Pixel rectangle of the area on its page at zoom 1.
        /// </summary>
        public Rectangle GetRectangle()
        {
            if (Parent == null) return Rectangle.Empty;
            return Parent.GetAreaRectangle(Column, Row, ColumnSpan, RowSpan);
        }

        public void Draw(Graphics graphicsArg, float zoomArg)
        {
            // Drawing stops when the scaled rectangle is empty.
            Rectangle r = Page.ScaleRectangle(GetRectangle(), zoomArg);
            if (r.IsEmpty) return;
            if (Background != null) Background.Fill(graphicsArg, r);
            if (Border != null) Border.Draw(graphicsArg, r, zoomArg);
            // The drawing font from ToFont is owned and cached by the Font object, so it is not
            // put in a using block here.
            Font font = Font ?? _defaultFont;
            using (StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (SolidBrush brush = new SolidBrush(font.Color))
                graphicsArg.DrawString(DisplayName, font.ToFont(zoomArg), brush, r, format);
        }
        #endregion

        #region ITransFormable
        /// <summary>
        /// Mode for a pointer at a page location (zoom 1): near an edge or corner resizes, inside
        /// moves.
        /// </summary>
        public TransformationMode UpdateTransformationMode(Point Location)
        {
            // Works in zoom-1 page pixels. The rectangle is widened by C_GRIP on every side, so a
            // pointer just outside an edge can still grab it.
            Rectangle r = GetRectangle();
            TransformationMode mode = TransformationMode.None;
            Rectangle outer = Rectangle.Inflate(r, C_GRIP, C_GRIP);
            if (outer.Contains(Location))
            {
                bool left = Math.Abs(Location.X - r.Left) <= C_GRIP, right = Math.Abs(Location.X - r.Right) <= C_GRIP;
                bool top = Math.Abs(Location.Y - r.Top) <= C_GRIP, bottom = Math.Abs(Location.Y - r.Bottom) <= C_GRIP;
                // Corners are tested before single edges. For example, with r at (100,100) sized
                // 200x50, Right is 300 and Bottom is 150. The point (305,148) is within 8 of both,
                // so it gives ResizeBottomRight, while (200,125) is near no edge and lies inside,
                // so it gives Move.
                if (top && left) mode = TransformationMode.ResizeTopLeft;
                else if (top && right) mode = TransformationMode.ResizeTopRight;
                else if (bottom && right) mode = TransformationMode.ResizeBottomRight;
                else if (bottom && left) mode = TransformationMode.ResizeBottomLeft;
                else if (top) mode = TransformationMode.ResizeTop;
                else if (bottom) mode = TransformationMode.ResizeBottom;
                else if (left) mode = TransformationMode.ResizeLeft;
                else if (right) mode = TransformationMode.ResizeRight;
                else if (r.Contains(Location)) mode = TransformationMode.Move;
            }
            // Kept so the TransformationMode property reports the last hit test.
            _transformationMode = mode;
            return mode;
        }

        /// <summary>
        /// Moves the area so its top-left cell is the cell at the location; it stays on the grid.
        /// </summary>
        public bool Move(Point ToLocation)
        {
            Point cell;
            if (Parent == null || !Parent.GetGridPosition(ToLocation, out cell)) return false;
            // Clamps so the whole span stays on the grid. With 10 columns and ColumnSpan 3, a
            // target column of 9 becomes min(9, 7) = 7. If the span is wider than the grid, the
            // negative limit is lifted to 0.
            int column = Math.Max(0, Math.Min(cell.X, Parent.Columns - ColumnSpan));
            int row = Math.Max(0, Math.Min(cell.Y, Parent.Rows - RowSpan));
            return SetArea(column, row, ColumnSpan, RowSpan);
        }

        /// <summary>
        /// Moves the edges named by the mode to the grid cell at the location.
        /// </summary>
        public bool Resize(TransformationMode TransformationMode, Point ToLocation)
        {
            Point cell;
            if (Parent == null || !Parent.GetGridPosition(ToLocation, out cell)) return false;
            // Edges are inclusive cell indices: Column 2 with ColumnSpan 3 has right = 4.
            int left = Column, top = Row, right = Column + ColumnSpan - 1, bottom = Row + RowSpan - 1;
            // Edges are chosen by the mode's name, so ResizeTopLeft moves both top and left. Move
            // and None match no edge and leave the rectangle unchanged, so SetArea returns false.
            string mode = TransformationMode.ToString();
            // Each moved edge is clamped against the opposite one, so at least one cell remains.
            // Dragging the left edge of columns 2–4 to column 6 gives left = min(6, 4) = 4, a span
            // of 1.
            if (mode.Contains("Left")) left = Math.Min(cell.X, right);
            if (mode.Contains("Right")) right = Math.Max(cell.X, left);
            if (mode.Contains("Top")) top = Math.Min(cell.Y, bottom);
            if (mode.Contains("Bottom")) bottom = Math.Max(cell.Y, top);
            return SetArea(left, top, right - left + 1, bottom - top + 1);
        }

        private bool SetArea(int columnArg, int rowArg, int columnSpanArg, int rowSpanArg)
        {
            // An unchanged rectangle returns false without touching the cells or the page's change
            // flag.
            if (columnArg == Column && rowArg == Row && columnSpanArg == ColumnSpan && rowSpanArg == RowSpan)
                return false;
            // Unmarking has to come before marking, or it would also clear the tags just written
            // for the new rectangle.
            UnmarkCells();
            Column = columnArg;
            Row = rowArg;
            ColumnSpan = columnSpanArg;
            RowSpan = rowSpanArg;
            MarkCellsAsUnderArea();
            // Marks the page as modified after the new cells have been tagged.
            if (Parent != null) Parent._hasChanged = true;
            return true;
        }
        #endregion

        public void Dispose()
        {
            // Background, border and font are disposed here together with the area.
            if (Background != null) Background.Dispose();
            if (Border != null) Border.Dispose();
            if (Font != null) Font.Dispose();
            Parent = null;
        }
    }
}
