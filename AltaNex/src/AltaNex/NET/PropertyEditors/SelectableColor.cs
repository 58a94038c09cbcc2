/*
 * A palette control that starts with the 36 standard colours, each wrapped as a SelectableColor,
 * and shows Colors as square cells in rows of Columns sized to fit the client area.
 * GetSwatchRectangle is the single source of cell geometry, and painting and hit testing both use
 * it, so they agree after a resize or a change to Colors. Moving the mouse tracks the swatch under
 * the pointer, which gets a black border. A left click on a swatch raises ColorPicked and then
 * ColorPickedTransparent with the same swatch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// One swatch of the <see cref="ColorPicker"/> palette.
    /// </summary>
    public class SelectableColor
    {
        public SelectableColor(Color colorArg)
        {
            Color = colorArg;
        }

        /// <summary>
        /// Private set, so a swatch's colour is fixed once constructed.
        /// </summary>
        public Color Color { get; private set; }

        /// <summary>
        /// A swatch with alpha 0 stands for "transparent".
        /// </summary>
        public bool Transparent
        {
            get { return Color.A == 0; }
        }

        public override string ToString()
        {
            // This text is what lists show. A transparent swatch gets a fixed word, and any other
            // colour is formatted by Common.ColorAsString.
            return Transparent ? "Transparant" : DataStructure.Common.ColorAsString(Color);
        }
    }

    /// <summary>
    /// A palette of <see cref="SelectableColor"/> swatches; a click picks one.
    /// </summary>
    public class ColorPicker : Control
    {
        #region Fields

        public delegate void ColorPickedHandler(SelectableColor selectableColorArg);
        public delegate void ColorPickedTransparentHandler(SelectableColor selectableColorArg, bool transparentArg);

        /// <summary>
        /// Raised when the user clicks a swatch.
        /// </summary>
        public event ColorPickedHandler ColorPicked;

        /// <summary>
        /// Raised right after ColorPicked, with the transparency of the swatch.
        /// </summary>
        public event ColorPickedTransparentHandler ColorPickedTransparent;

        /// <summary>
        /// There are 36 colours, which fill three rows of twelve.
        /// </summary>
        private static readonly Color[] _standardColors =
        {
            Color.Black, Color.DimGray, Color.Gray, Color.DarkGray, Color.LightGray, Color.White,
            Color.DarkRed, Color.Red, Color.OrangeRed, Color.Orange, Color.Gold, Color.Yellow,
            Color.DarkGreen, Color.Green, Color.LimeGreen, Color.Lime, Color.Olive, Color.Teal,
            Color.Navy, Color.Blue, Color.DodgerBlue, Color.SkyBlue, Color.Cyan, Color.Aquamarine,
            Color.Indigo, Color.Purple, Color.Magenta, Color.HotPink, Color.Pink, Color.Beige,
            Color.SaddleBrown, Color.Chocolate, Color.Tan, Color.Khaki, Color.Salmon, Color.Lavender
        };

        private const int Columns = 12;
        /// <summary>
        /// -1 means no swatch is under the pointer.
        /// </summary>
        private int _hoverIndex = -1;

        #endregion

        public ColorPicker()
        {
            Colors = new List<SelectableColor>();
            foreach (Color color in _standardColors) Colors.Add(new SelectableColor(color));
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #region Properties

        /// <summary>
        /// The swatches, in the order they are shown (rows of twelve).
        /// </summary>
        public List<SelectableColor> Colors { get; private set; }

        private int CellSize
        {
            get
            {
                // Rows round up, so 36 swatches give 3 rows and 37 give 4. The minimum of 1 keeps
                // an empty list from dividing by zero.
                int rows = Math.Max(1, (Colors.Count + Columns - 1) / Columns);
                // A cell is the largest square that fits both the width divided by 12 and the
                // height divided by rows, and never less than 4 px. For example, 240x60 with 36
                // swatches gives min(20, 20) = 20.
                return Math.Max(4, Math.Min(ClientSize.Width / Columns, ClientSize.Height / rows));
            }
        }

        #endregion

        #region Methods

        private Rectangle GetSwatchRectangle(int indexArg)
        {
            int size = CellSize;
            // The index is split into a column and a row. Index 13 at size 20 is column 1, row 1,
            // which puts the cell at (20, 20).
            return new Rectangle((indexArg % Columns) * size, (indexArg / Columns) * size, size, size);
        }

        private int GetSwatchIndex(Point pointArg)
        {
            // Cells never overlap, so the first hit is the only one. Points beyond the grid return
            // -1.
            for (int i = 0; i < Colors.Count; i++)
                if (GetSwatchRectangle(i).Contains(pointArg)) return i;
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            for (int i = 0; i < Colors.Count; i++)
            {
                Rectangle r = GetSwatchRectangle(i);
                // Shrinking the cell leaves a 2 px gap around each swatch. Clicks in the gap still
                // hit the cell, because hit testing uses the full rectangle.
                r.Inflate(-2, -2);
                if (Colors[i].Transparent)
                    e.Graphics.FillRectangle(DataStructure.Common.BackgroundTransparencyBrush, r);
                else
                    using (SolidBrush brush = new SolidBrush(Colors[i].Color)) e.Graphics.FillRectangle(brush, r);
                // The border is drawn one pixel narrower because DrawRectangle covers width + 1
                // pixels.
                e.Graphics.DrawRectangle(i == _hoverIndex ? Pens.Black : SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = GetSwatchIndex(e.Location);
            // The control is repainted only when the hovered swatch changes, not on every mouse
            // move.
            if (index == _hoverIndex) return;
            _hoverIndex = index;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hoverIndex = -1;
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = GetSwatchIndex(e.Location);
            // Right clicks and clicks outside any swatch are ignored.
            if (e.Button != MouseButtons.Left || index < 0) return;
            SelectableColor picked = Colors[index];
            if (ColorPicked != null) ColorPicked(picked);
            if (ColorPickedTransparent != null) ColorPickedTransparent(picked, picked.Transparent);
        }

        #endregion
    }
}
