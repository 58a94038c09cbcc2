/*
 * Owner-drawn colour drop-down: colour items are drawn as swatches, and one non-colour item opens
 * a ColorDialog. A colour picked in the dialog is found or inserted in the list through FindColor.
 * The flag _settingColor is shared by the Color setter and the dialog path, so that selection
 * changes made in code raise no dialog and no SelectedColorChanged. _lastIndex holds the last
 * accepted selection, so the list can return to it and repeated selections can be ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AltaNex
{
    /// <summary>
    /// Owner-drawn colour drop-down: a list of colour swatches and, as last entry, "Andere kleur…",
    /// which opens a ColorDialog with <see cref="CustomColors"/>.
    /// </summary>
    public class ColorComboBox : ComboBox
    {
        #region Fields

        /// <summary>
        /// Loaded into Items in this order by the constructor, ahead of the dialog entry that
        /// OnCreateControl appends.
        /// </summary>
        private static readonly Color[] _standardColors =
        {
            Color.Black, Color.White, Color.Gray, Color.LightGray, Color.Red, Color.DarkRed, Color.Orange,
            Color.Yellow, Color.Lime, Color.Green, Color.Cyan, Color.Blue, Color.Navy, Color.Purple,
            Color.Magenta, Color.Pink, Color.Brown
        };

        /// <summary>
        /// Raised when the user picks another colour (not when <see cref="Color"/> is set in code).
        /// </summary>
        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// True while code sets SelectedIndex, so OnSelectedIndexChanged returns right after the
        /// base call.
        /// </summary>
        private bool _settingColor = false;
        /// <summary>
        /// Index of the last accepted colour; -1 when nothing is selected.
        /// </summary>
        private int _lastIndex = -1;

        #endregion

        #region Constructors

        public ColorComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
            // Only colours are added here; the dialog entry comes later, once the control is
            // created.
            foreach (Color color in _standardColors) Items.Add(color);
        }

        public ColorComboBox(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The selected colour; Color.Empty when none is selected.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Color
        {
            // When the dialog entry or nothing is selected, Empty is returned rather than the
            // item.
            get { return SelectedItem is Color ? (Color)SelectedItem : Color.Empty; }
            set
            {
                _settingColor = true;
                try
                {
                    // An unknown colour is added to the list rather than rejected, so any
                    // non-empty value ends up selected.
                    SelectedIndex = value.IsEmpty ? -1 : FindColor(value, true);
                    _lastIndex = SelectedIndex;
                }
                finally
                {
                    _settingColor = false;
                }
            }
        }

        /// <summary>
        /// Custom colours of the colour dialog, as in <see cref="ColorDialog.CustomColors"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int[] CustomColors { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Index of the colour (same ARGB); if absent and addArg, it is inserted before "Andere kleur…".
        /// </summary>
        private int FindColor(Color colorArg, bool addArg)
        {
            int firstOther = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                // Matching is by ARGB, so a named Color.Red and Color.FromArgb(255, 0, 0) find the
                // same item.
                if (Items[i] is Color && ((Color)Items[i]).ToArgb() == colorArg.ToArgb()) return i;
                // Remembers the first non-colour item, so an inserted colour goes before the
                // dialog entry and existing colour indexes do not shift.
                if (!(Items[i] is Color) && firstOther < 0) firstOther = i;
            }
            if (!addArg) return -1;
            // Before OnCreateControl there is no dialog entry yet, so the colour is appended at
            // the end.
            if (firstOther < 0)
            {
                Items.Add(colorArg);
                return Items.Count - 1;
            }
            Items.Insert(firstOther, colorArg);
            return firstOther;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The entry that opens the colour dialog; a designer may already have added one.
            bool hasOther = false;
            // Any non-colour item counts as the dialog entry, whatever its text.
            foreach (object item in Items) hasOther |= !(item is Color);
            if (!hasOther) Items.Add("Color");
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object item = Items[e.Index];
                // The swatch is twice as wide as it is high; with a 16-pixel item it is 28 by 12
                // pixels, starting 2 pixels in.
                Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, Math.Max(4, e.Bounds.Height * 2 - 4), e.Bounds.Height - 4);
                if (item is Color)
                {
                    using (SolidBrush brush = new SolidBrush((Color)item)) e.Graphics.FillRectangle(brush, swatch);
                    e.Graphics.DrawRectangle(Pens.Black, swatch);
                }
                else
                {
                    // The font height is 60% of the inner height, with a minimum of 6 px; a
                    // 16-pixel item gives 7.2 px.
                    using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    using (System.Drawing.Font font = new System.Drawing.Font(SystemFonts.DefaultFont.FontFamily, Math.Max(6f, (e.Bounds.Height - 4) * 0.6f), GraphicsUnit.Pixel))
                    using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center })
                        e.Graphics.DrawString("Andere kleur...", font, brush, e.Bounds, format);
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Subscribers to SelectedIndexChanged also see the brief selection of the dialog
            // entry.
            base.OnSelectedIndexChanged(e);
            if (_settingColor) return;
            if (SelectedIndex >= 0 && !(SelectedItem is Color))
            {
                // "Andere kleur…": choose any colour; cancelling goes back to the previous one.
                using (ColorDialog dialog = new ColorDialog { FullOpen = true, CustomColors = CustomColors ?? new int[0] })
                {
                    // The dialog starts at the previous colour only when that index still holds a
                    // colour.
                    if (_lastIndex >= 0 && _lastIndex < Items.Count && Items[_lastIndex] is Color) dialog.Color = (Color)Items[_lastIndex];
                    bool ok = dialog.ShowDialog(this) == DialogResult.OK;
                    // Custom colours edited in the dialog are kept even when it is cancelled.
                    CustomColors = dialog.CustomColors;
                    _settingColor = true;
                    // With no earlier selection, cancelling sets the index to -1 and clears the
                    // box.
                    SelectedIndex = ok ? FindColor(dialog.Color, true) : _lastIndex;
                    _settingColor = false;
                    if (!ok) return;
                }
            }
            // Picking the already-selected colour, or choosing it again in the dialog, raises no
            // event.
            if (SelectedIndex == _lastIndex) return;
            _lastIndex = SelectedIndex;
            if (SelectedColorChanged != null) SelectedColorChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
