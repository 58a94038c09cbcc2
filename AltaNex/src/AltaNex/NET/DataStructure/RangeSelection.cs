/*
 * Describes rectangles of grid cells and uses one as a selection on a page. AreaDimensions holds
 * the column, row and spans and tests membership with half-open bounds. RangeSelection walks those
 * bounds in row order against its page, swapping each covered cell for its mega cell and keeping
 * each one once. Cells, FirstCell and Count are recomputed from the page on every read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A rectangle of grid cells (column, row, spans).
    /// </summary>
    public class AreaDimensions
    {
        [XmlAttribute("Column")]
        public int Column { get; set; }
        [XmlAttribute("Row")]
        public int Row { get; set; }
        [XmlAttribute("ColumnSpan")]
        public int ColumnSpan { get; set; }
        [XmlAttribute("RowSpan")]
        public int RowSpan { get; set; }

        public bool Contains(int columnArg, int rowArg)
        {
            // The end bounds are exclusive. Column 2 with ColumnSpan 3 contains columns 2, 3 and 4
            // but not 5.
            return columnArg >= Column && columnArg < Column + ColumnSpan && rowArg >= Row && rowArg < Row + RowSpan;
        }
    }

    /// <summary>
    /// A selected range of cells on a page; covered cells count as their mega cell, once.
    /// </summary>
    public class RangeSelection : ISelectable
    {
        private bool _selected = false;

        public RangeSelection()
        {
            // Starts as a single cell at column 0, row 0.
            Dimensions = new AreaDimensions() { ColumnSpan = 1, RowSpan = 1 };
        }

        public RangeSelection(Page parentArg) : this()
        {
            Parent = parentArg;
        }

        public Page Parent { get; set; }

        public AreaDimensions Dimensions { get; set; }

        public event SelectableEvents.SelectedChangedHandler SelectedChanged;

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value) return;
                _selected = value;
                if (SelectedChanged != null) SelectedChanged(this, value);
            }
        }

        public string DisplayName
        {
            // Shows the position one-based. Column 0, row 2 with a 3x1 span reads as "Bereik 1,3
            // (3x1)".
            get { return string.Format("Bereik {0},{1} ({2}x{3})", Dimensions.Column + 1, Dimensions.Row + 1, Dimensions.ColumnSpan, Dimensions.RowSpan); }
        }

        /// <summary>
        /// The cells in the range in row order; a mega cell appears once, for its first covered
        /// position.
        /// </summary>
        public List<Cell> Cells
        {
            get
            {
                // Without a page the list comes back empty, not null.
                List<Cell> cells = new List<Cell>();
                if (Parent == null) return cells;
                for (int r = Dimensions.Row; r < Dimensions.Row + Dimensions.RowSpan; r++)
                    for (int c = Dimensions.Column; c < Dimensions.Column + Dimensions.ColumnSpan; c++)
                    {
                        Cell cell = Parent.GetCellAt(c, r);
                        // A cell covered by a mega cell is replaced by that mega cell. The
                        // Contains check below then adds each mega cell only once, at the first
                        // covered position in row order.
                        if (cell != null && cell.megaCell != null) cell = cell.megaCell;
                        if (cell != null && !cells.Contains(cell))
                            cells.Add(cell);
                    }
                return cells;
            }
        }

        public Cell FirstCell
        {
            get
            {
                // Takes the cell at the top-left corner, or its mega cell if it is covered; this
                // is null when there is no page or no cell there.
                Cell cell = Parent == null ? null : Parent.GetCellAt(Dimensions.Column, Dimensions.Row);
                return (cell != null && cell.megaCell != null) ? cell.megaCell : cell;
            }
        }

        public int Count
        {
            // Rebuilds the whole Cells list on each read, so a mega cell spread over several
            // positions counts once.
            get { return Cells.Count; }
        }
    }
}
