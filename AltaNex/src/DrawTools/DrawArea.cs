using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Tools of the cell editor's canvas.
    /// </summary>
    public enum DrawToolType
    {
        Pointer,
        Text,
        Rectangle,
        RoundedRectangle,
        Ellipse,
        Line
    }

    /// <summary>
    /// Canvas of the cell editor: shows the edited cell zoomed by cellZoomFactor with one draw object
    /// per element, and lets the user select, add, move, resize and delete elements.
    /// </summary>
    public class DrawArea : UserControl
    {
        #region Fields

        /// <summary>The editor window this canvas belongs to.</summary>
        public DrawToolsForm Owner = null;
        public int cellZoomFactor = 1;
        /// <summary>False in the property modes: elements can be selected but not added, moved or removed.</summary>
        public bool AllowLayoutEdit = true;
        public DrawToolType ActiveTool = DrawToolType.Pointer;

        private Cell cell = null;
        private Size cellSize = Size.Empty;
        private readonly List<DrawObject> drawObjects = new List<DrawObject>();
        private DrawObject selected = null;

        // Mouse operation in progress: the handle (-1 = move) and the rectangle at mouse down.
        private bool dragging = false;
        private int dragHandle = 0;
        private Point dragStart;
        private Rectangle dragStartRectangle;
        private bool dragChanged = false;

        /// <summary>Raised when another object (or none: the cell itself) is selected.</summary>
        public event EventHandler SelectionChanged;
        /// <summary>Raised after an element was added, moved, resized or removed.</summary>
        public event EventHandler Modified;

        #endregion

        #region Constructor

        public DrawArea()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.Selectable, true);
            BackColor = Color.White;
        }

        #endregion

        #region Properties

        public Cell KMDCell
        {
            get { return cell; }
        }

        /// <summary>The cell's rectangle on the canvas (screen pixels).</summary>
        public Rectangle CellBounds
        {
            get { return new Rectangle(0, 0, cellSize.Width * cellZoomFactor, cellSize.Height * cellZoomFactor); }
        }

        public List<DrawObject> DrawObjects
        {
            get { return drawObjects; }
        }

        public DrawObject Selected
        {
            get { return selected; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows cellArg, of cellSizeArg pixels at zoom 1, at zoomArg; builds one draw object per element.
        /// </summary>
        public void SetCell(Cell cellArg, Size cellSizeArg, int zoomArg)
        {
            cell = cellArg;
            cellSize = cellSizeArg;
            cellZoomFactor = Math.Max(1, zoomArg);
            Size = CellBounds.Size;
            drawObjects.Clear();
            selected = null;
            if (cell != null)
                foreach (Element element in cell.Elements)
                    drawObjects.Add(DrawObject.Create(this, element));
            Refresh();
        }

        public DrawObject FindDrawObject(Element elementArg)
        {
            return drawObjects.Find(o => o.KMDElement == elementArg);
        }

        /// <summary>Adds elementArg to the cell (if not there yet) with its draw object.</summary>
        public DrawObject AddElement(Element elementArg)
        {
            if (!cell.Elements.Contains(elementArg))
                cell.AddElement(elementArg);
            DrawObject drawObject = DrawObject.Create(this, elementArg);
            drawObjects.Add(drawObject);
            return drawObject;
        }

        public void Select(DrawObject drawObjectArg)
        {
            if (selected == drawObjectArg)
                return;
            selected = drawObjectArg;
            Refresh();
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>Removes the selected element from the cell.</summary>
        public void DeleteSelected()
        {
            if (selected == null || !AllowLayoutEdit)
                return;
            DrawObject removed = selected;
            Select(null);
            drawObjects.Remove(removed);
            cell.Elements.Remove(removed.KMDElement);
            RaiseModified();
            Refresh();
        }

        private void RaiseModified()
        {
            if (Modified != null)
                Modified(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new element of the tool's kind with the drawing defaults, at pointArg (one pixel big).
        /// </summary>
        private Element CreateElement(DrawToolType toolArg, Point pointArg)
        {
            Element element = new Element(cell);
            switch (toolArg)
            {
                case DrawToolType.Text:
                    element.Type = ElementType.Text;
                    element.Text = "Tekst";
                    break;
                case DrawToolType.Line:
                    element.Type = ElementType.Line;
                    break;
                case DrawToolType.Ellipse:
                    element.Type = ElementType.Circle;
                    break;
                case DrawToolType.RoundedRectangle:
                    element.Type = ElementType.RoundedRectangle;
                    element.RW = 10;
                    element.RH = 10;
                    break;
                default:
                    element.Type = ElementType.Rectangle;
                    break;
            }
            if (toolArg != DrawToolType.Text)
            {
                element.lineColor = Color.Black;
                element.PLINE_TN = 2;
                element.lineColorTransparency = 0;
                element.fillColor = Color.White;
                element.fillColorTransparency = 100;
            }
            element.boundingBox = new Rectangle(pointArg.X / cellZoomFactor, pointArg.Y / cellZoomFactor, 1, 1);
            return element;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (cell == null)
                return;
            Graphics g = e.Graphics;
            Rectangle bounds = CellBounds;
            // The cell paints itself as on the page: background, then each element through
            // Element.Draw in the order of the draw objects (the cell's element order), then the border.
            cell.Draw(g, bounds, cellZoomFactor);
            if (selected != null)
                selected.DrawTracker(g);
        }

        #endregion

        #region Mouse and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (cell == null || e.Button != MouseButtons.Left)
                return;
            dragStart = e.Location;
            dragChanged = false;
            if (ActiveTool != DrawToolType.Pointer && AllowLayoutEdit)
            {
                // A new object is drawn by dragging its far corner (or line end).
                DrawObject created = AddElement(CreateElement(ActiveTool, e.Location));
                Select(created);
                dragHandle = created is DrawLine ? 2 : 5;
                dragStartRectangle = created.Rectangle;
                dragging = true;
                dragChanged = true;
                return;
            }
            int hit = selected != null ? selected.HitTest(e.Location, true) : 0;
            if (hit == 0)
            {
                DrawObject found = null;
                for (int i = drawObjects.Count - 1; i >= 0 && found == null; i--)
                    if (drawObjects[i].HitTest(e.Location, false) != 0)
                        found = drawObjects[i];
                Select(found);
                hit = found != null ? -1 : 0;
            }
            dragging = hit != 0 && AllowLayoutEdit;
            dragHandle = hit;
            if (selected != null)
                dragStartRectangle = selected.Rectangle;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging || selected == null)
            {
                int hit = selected != null && AllowLayoutEdit ? selected.HitTest(e.Location, true) : 0;
                Cursor = ActiveTool != DrawToolType.Pointer ? Cursors.Cross :
                    hit > 0 ? selected.GetHandleCursor(hit) : hit < 0 ? Cursors.SizeAll : Cursors.Default;
                return;
            }
            Point p = new Point(Math.Max(0, Math.Min(Width, e.X)), Math.Max(0, Math.Min(Height, e.Y)));
            if (dragHandle < 0)
            {
                Rectangle r = dragStartRectangle;
                r.Offset(p.X - dragStart.X, p.Y - dragStart.Y);
                selected.Rectangle = r;
            }
            else
                selected.MoveHandleTo(dragStartRectangle, dragHandle, p);
            dragChanged = dragChanged || p != dragStart;
            Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!dragging || selected == null)
            {
                dragging = false;
                return;
            }
            dragging = false;
            if (ActiveTool != DrawToolType.Pointer)
            {
                // A click without dragging gives the new object a third of the cell.
                Rectangle box = selected.KMDElement.boundingBox;
                if (Math.Abs(box.Width) < 3 && Math.Abs(box.Height) < 3)
                    selected.KMDElement.boundingBox = new Rectangle(box.X, box.Y,
                        Math.Max(3, Math.Min(cellSize.Width / 3, cellSize.Width - box.X)),
                        selected is DrawLine ? 0 : Math.Max(3, Math.Min(cellSize.Height / 3, cellSize.Height - box.Y)));
                ActiveTool = DrawToolType.Pointer;
            }
            selected.Normalize();
            if (dragChanged)
            {
                if (selected.KMDElement.IsPicture)
                {
                    // A picture placed by hand keeps its place and size.
                    selected.KMDElement.PictureAlignment = Alignment.Manual;
                    selected.KMDElement.pictureSizeMode = PictureSizeMode.Manual;
                }
                RaiseModified();
                // The property panel follows the new geometry.
                if (SelectionChanged != null)
                    SelectionChanged(this, EventArgs.Empty);
            }
            Refresh();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            DrawRectangle drawRectangle = selected as DrawRectangle;
            if (Owner != null && drawRectangle != null &&
                (drawRectangle.KMDElement.IsText || drawRectangle.KMDElement.IsPicture))
                Owner.EditTextProperties(drawRectangle, Owner.editMode);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (selected == null || !AllowLayoutEdit)
                return;
            int dx = 0, dy = 0;
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    DeleteSelected();
                    return;
                case Keys.Left: dx = -1; break;
                case Keys.Right: dx = 1; break;
                case Keys.Up: dy = -1; break;
                case Keys.Down: dy = 1; break;
                default: return;
            }
            Rectangle box = selected.KMDElement.boundingBox;
            box.Offset(dx, dy);
            selected.KMDElement.boundingBox = box;
            RaiseModified();
            Refresh();
            e.Handled = true;
        }

        #endregion
    }
}
