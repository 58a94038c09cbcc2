/*
 * Turns each element of the edited cell into a shape the DrawArea can hit-test, select and
 * reshape, while the cell itself paints the elements. Create picks DrawLine for lines, DrawEllipse
 * for circles and DrawRectangle for everything else. The element's boundingBox, in cell pixels at
 * zoom 1, is the only geometry: Rectangle multiplies it by the draw area's zoom on read and
 * divides it back on write. The DrawArea calls HitTest on mouse down, MoveHandleTo with the
 * rectangle saved at mouse down on each move, Normalize on mouse up, and DrawTracker to paint the
 * selected shape's frame and handles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// One element of the edited cell on the DrawArea (which paints it through the cell, with
    /// Element.Draw). The element's boundingBox (cell pixels at zoom 1) is the only stored geometry;
    /// Rectangle is that box times the draw area's zoom.
    /// </summary>
    public abstract class DrawObject
    {
        #region Fields

        protected const int HandleSize = 7;
        protected DrawArea drawArea;
        public Element KMDElement;

        #endregion

        #region Constructor

        protected DrawObject(DrawArea drawAreaArg, Element elementArg)
        {
            drawArea = drawAreaArg;
            KMDElement = elementArg;
        }

        /// <summary>
        /// The draw object that fits the element's type.
        /// </summary>
        public static DrawObject Create(DrawArea drawAreaArg, Element elementArg)
        {
            // Line and Circle get their own shapes; every other type, text and pictures included,
            // is edited as a box with eight handles.
            switch (elementArg.Type)
            {
                case ElementType.Line:
                    return new DrawLine(drawAreaArg, elementArg);
                case ElementType.Circle:
                    return new DrawEllipse(drawAreaArg, elementArg);
                default:
                    return new DrawRectangle(drawAreaArg, elementArg);
            }
        }

        #endregion

        #region Geometry

        /// <summary>
        /// Rectangle on the draw area (zoomed); its width or height is negative while the object is
        /// drawn right to left or bottom to top. Setting it writes the element's boundingBox.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                Rectangle box = KMDElement.boundingBox;
                // Example: box (4,5,10,-3) at zoom 3 gives (12,15,30,-9); negative sizes are
                // scaled as they are.
                int zoom = drawArea.cellZoomFactor;
                return new Rectangle(box.X * zoom, box.Y * zoom, box.Width * zoom, box.Height * zoom);
            }
            set
            {
                // Each value is divided by the zoom and rounded to the nearest cell pixel;
                // Math.Round rounds halves to even, so at zoom 2 an X of 5 becomes 2 and an X of 7
                // becomes 4.
                int zoom = Math.Max(1, drawArea.cellZoomFactor);
                KMDElement.boundingBox = new Rectangle(
                    (int)Math.Round((double)value.X / zoom), (int)Math.Round((double)value.Y / zoom),
                    (int)Math.Round((double)value.Width / zoom), (int)Math.Round((double)value.Height / zoom));
            }
        }

        public static Rectangle GetNormalizedRectangle(Rectangle rectangleArg)
        {
            // Swaps edges that have crossed: (10,10,-4,-6) has Left 10, Right 6, Top 10 and Bottom
            // 4, and becomes (6,4,4,6).
            return Rectangle.FromLTRB(Math.Min(rectangleArg.Left, rectangleArg.Right), Math.Min(rectangleArg.Top, rectangleArg.Bottom),
                Math.Max(rectangleArg.Left, rectangleArg.Right), Math.Max(rectangleArg.Top, rectangleArg.Bottom));
        }

        /// <summary>Makes width and height positive (lines keep their direction).</summary>
        public virtual void Normalize()
        {
            KMDElement.boundingBox = GetNormalizedRectangle(KMDElement.boundingBox);
        }

        public abstract int HandleCount { get; }

        public abstract Point GetHandle(int handleNumberArg);

        public abstract bool Contains(Point pointArg);

        /// <summary>Moves handle handleNumberArg to pointArg, starting from the rectangle startArg.</summary>
        public abstract void MoveHandleTo(Rectangle startArg, int handleNumberArg, Point pointArg);

        public abstract Cursor GetHandleCursor(int handleNumberArg);

        /// <summary>0 for no hit, a handle number (from 1) on a handle, or -1 inside the object.</summary>
        public int HitTest(Point pointArg, bool selectedArg)
        {
            if (selectedArg)
            {
                // Handles are tested only for the selected object and before the body, so a handle
                // lying over the object wins; the DrawArea starts a move on -1 and a resize on a
                // handle number.
                for (int i = 1; i <= HandleCount; i++)
                    if (GetHandleRectangle(i).Contains(pointArg))
                        return i;
            }
            return Contains(pointArg) ? -1 : 0;
        }

        protected Rectangle GetHandleRectangle(int handleNumberArg)
        {
            Point p = GetHandle(handleNumberArg);
            // HandleSize / 2 is 3 in integer division, so the 7 by 7 square starts three pixels
            // left of and above the handle point.
            return new Rectangle(p.X - HandleSize / 2, p.Y - HandleSize / 2, HandleSize, HandleSize);
        }

        #endregion

        #region Drawing

        public virtual void DrawTracker(Graphics graphicsArg)
        {
            // The dashed box uses the normalized rectangle so that it also shows while the width
            // or height is negative.
            using (Pen pen = new Pen(Color.DodgerBlue, 1) { DashStyle = DashStyle.Dash })
                graphicsArg.DrawRectangle(pen, GetNormalizedRectangle(Rectangle));
            DrawHandles(graphicsArg);
        }

        protected void DrawHandles(Graphics graphicsArg)
        {
            for (int i = 1; i <= HandleCount; i++)
            {
                Rectangle r = GetHandleRectangle(i);
                graphicsArg.FillRectangle(Brushes.White, r);
                graphicsArg.DrawRectangle(Pens.DodgerBlue, r);
            }
        }

        #endregion
    }

    /// <summary>
    /// Picture, text, rectangle and rounded rectangle elements: eight handles on the box.
    /// </summary>
    public class DrawRectangle : DrawObject
    {
        public DrawRectangle(DrawArea drawAreaArg, Element elementArg)
            : base(drawAreaArg, elementArg)
        {
        }

        public override int HandleCount
        {
            get { return 8; }
        }

        /// <summary>1 top-left, then clockwise to 8 middle-left.</summary>
        public override Point GetHandle(int handleNumberArg)
        {
            Rectangle r = Rectangle;
            // Uses the rectangle as it is, so while the width is negative handle 1 lies right of
            // handle 3; the centre uses integer division, so a width of 15 gives an xCenter of X +
            // 7.
            int xCenter = r.X + r.Width / 2, yCenter = r.Y + r.Height / 2;
            switch (handleNumberArg)
            {
                case 1: return new Point(r.Left, r.Top);
                case 2: return new Point(xCenter, r.Top);
                case 3: return new Point(r.Right, r.Top);
                case 4: return new Point(r.Right, yCenter);
                case 5: return new Point(r.Right, r.Bottom);
                case 6: return new Point(xCenter, r.Bottom);
                case 7: return new Point(r.Left, r.Bottom);
                default: return new Point(r.Left, yCenter);
            }
        }

        public override bool Contains(Point pointArg)
        {
            return GetNormalizedRectangle(Rectangle).Contains(pointArg);
        }

        public override void MoveHandleTo(Rectangle startArg, int handleNumberArg, Point pointArg)
        {
            // Every edge starts from the rectangle at mouse down, not the current one, so the
            // result depends only on the pointer position. Example: start (10,10,20,20) with
            // handle 5 dragged to (5,40) gives right 5, bottom 40 and the rectangle (10,10,-5,30);
            // the DrawArea normalizes it on mouse up.
            int left = startArg.Left, top = startArg.Top, right = startArg.Right, bottom = startArg.Bottom;
            if (handleNumberArg == 1 || handleNumberArg == 7 || handleNumberArg == 8)
                left = pointArg.X;
            if (handleNumberArg == 3 || handleNumberArg == 4 || handleNumberArg == 5)
                right = pointArg.X;
            if (handleNumberArg == 1 || handleNumberArg == 2 || handleNumberArg == 3)
                top = pointArg.Y;
            if (handleNumberArg == 5 || handleNumberArg == 6 || handleNumberArg == 7)
                bottom = pointArg.Y;
            Rectangle = new Rectangle(left, top, right - left, bottom - top);
        }

        public override Cursor GetHandleCursor(int handleNumberArg)
        {
            switch (handleNumberArg)
            {
                case 1: case 5: return Cursors.SizeNWSE;
                case 3: case 7: return Cursors.SizeNESW;
                case 2: case 6: return Cursors.SizeNS;
                // Handles 4 and 8, the middles of the sides, resize horizontally.
                default: return Cursors.SizeWE;
            }
        }
    }

    /// <summary>
    /// Ellipse (ElementType.Circle) element; hit only inside the ellipse.
    /// </summary>
    public class DrawEllipse : DrawRectangle
    {
        public DrawEllipse(DrawArea drawAreaArg, Element elementArg)
            : base(drawAreaArg, elementArg)
        {
        }

        public override bool Contains(Point pointArg)
        {
            Rectangle r = GetNormalizedRectangle(Rectangle);
            // A box narrower or lower than two pixels falls back to the box test, which avoids
            // dividing by a zero half-axis.
            if (r.Width < 2 || r.Height < 2)
                return r.Contains(pointArg);
            // Scales the point to a unit circle: in box (0,0,20,10) the point (15,5) gives dx 0.5,
            // dy 0 and a sum of 0.25, a hit; (20,10) gives 1 + 1 = 2, a miss.
            double dx = (pointArg.X - (r.X + r.Width / 2.0)) / (r.Width / 2.0);
            double dy = (pointArg.Y - (r.Y + r.Height / 2.0)) / (r.Height / 2.0);
            return dx * dx + dy * dy <= 1.0;
        }
    }

    /// <summary>
    /// Line element from the box's location (handle 1) to its opposite corner (handle 2); the box
    /// keeps negative sizes to hold the direction.
    /// </summary>
    public class DrawLine : DrawObject
    {
        public DrawLine(DrawArea drawAreaArg, Element elementArg)
            : base(drawAreaArg, elementArg)
        {
        }

        public override int HandleCount
        {
            get { return 2; }
        }

        public override Point GetHandle(int handleNumberArg)
        {
            Rectangle r = Rectangle;
            // Handle 2 is X + Width, Y + Height, so a negative width puts the end left of the
            // start.
            return handleNumberArg == 1 ? r.Location : new Point(r.Right, r.Bottom);
        }

        /// <summary>
        /// Left empty so the box keeps its signed sizes, which hold the line's direction.
        /// </summary>
        public override void Normalize()
        {
        }

        public override bool Contains(Point pointArg)
        {
            Point a = GetHandle(1), b = GetHandle(2);
            double lengthSquared = (double)(b.X - a.X) * (b.X - a.X) + (double)(b.Y - a.Y) * (b.Y - a.Y);
            // t is the projection of the point onto the segment, clamped to 0..1 so that points
            // beyond an end measure to that end; a zero-length line uses t 0, its start point.
            double t = lengthSquared == 0 ? 0 :
                Math.Max(0, Math.Min(1, ((pointArg.X - a.X) * (b.X - a.X) + (pointArg.Y - a.Y) * (b.Y - a.Y)) / lengthSquared));
            double x = a.X + t * (b.X - a.X) - pointArg.X, y = a.Y + t * (b.Y - a.Y) - pointArg.Y;
            // The hit band grows with the drawn width: PLINE_TN 2 at zoom 3 gives 2 * 3 / 2.0 + 2
            // = 5 pixels, and thin lines keep at least 4.
            double tolerance = Math.Max(4, KMDElement.PLINE_TN * drawArea.cellZoomFactor / 2.0 + 2);
            return x * x + y * y <= tolerance * tolerance;
        }

        public override void MoveHandleTo(Rectangle startArg, int handleNumberArg, Point pointArg)
        {
            Point start = startArg.Location, end = new Point(startArg.Right, startArg.Bottom);
            if (handleNumberArg == 1)
                start = pointArg;
            else
                end = pointArg;
            // Width and height are end minus start and may be negative; the DrawArea drags a new
            // line by handle 2, and Normalize leaves the result as it is.
            Rectangle = new Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y);
        }

        public override Cursor GetHandleCursor(int handleNumberArg)
        {
            return Cursors.Cross;
        }

        public override void DrawTracker(Graphics graphicsArg)
        {
            // Only the two end handles are drawn, with no dashed box around the line's bounds.
            DrawHandles(graphicsArg);
        }
    }
}
