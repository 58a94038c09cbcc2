/*
 * Keeps a TrackBar and a NumericUpDown on the same integer. A user change in either control goes
 * through Value_Changed, which copies it to the other control via Value, marks the result OK and
 * raises ValueChanged. The Value and range setters hold _updating while they move both controls,
 * so programmatic changes reach listeners as no events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Drop-down slider with a spin box for an int between Minimum and Maximum; each change is
    /// reported at once through ValueChanged.
    /// </summary>
    public class RangeEditorControl : EditorUserControl
    {
        #region Fields

        public delegate void ValueChangedHandler(object Value);

        /// <summary>
        /// Raised on every change of <see cref="Value"/> by the user.
        /// </summary>
        public event ValueChangedHandler ValueChanged;

        private TrackBar trkValue;
        private NumericUpDown numValue;
        /// <summary>
        /// True while code, not the user, is changing the controls. Value_Changed ignores events
        /// raised during that time.
        /// </summary>
        private bool _updating = false;

        #endregion

        public RangeEditorControl()
        {
            SuspendLayout();
            trkValue = new TrackBar { Location = new Point(3, 3), Size = new Size(150, 45), TickStyle = TickStyle.BottomRight, LargeChange = 1 };
            numValue = new NumericUpDown { Location = new Point(158, 8), Size = new Size(50, 20) };
            trkValue.ValueChanged += Value_Changed;
            numValue.ValueChanged += Value_Changed;
            Controls.Add(trkValue);
            Controls.Add(numValue);
            Size = new Size(212, 48);
            ResumeLayout(false);
        }

        #region Properties

        public int Minimum
        {
            get { return trkValue.Minimum; }
            // Raising Minimum above the current Maximum pushes Maximum up with it; for example, a
            // range of 0..10 becomes 15..15 when Minimum is set to 15.
            set { SetRange(value, Math.Max(value, Maximum)); }
        }

        public int Maximum
        {
            get { return trkValue.Maximum; }
            // Lowering Maximum below Minimum pulls Minimum down; for example, a range of 5..10
            // becomes 2..2 when Maximum is set to 2.
            set { SetRange(Math.Min(value, Minimum), value); }
        }

        public int Value
        {
            get { return trkValue.Value; }
            set
            {
                _updating = true;
                trkValue.Value = Math.Max(Minimum, Math.Min(Maximum, value));
                numValue.Value = trkValue.Value;
                _updating = false;
            }
        }

        #endregion

        #region Methods

        private void SetRange(int minimumArg, int maximumArg)
        {
            _updating = true;
            // The value is clamped before the range changes. A value of 8 with a new range of 0..5
            // becomes 5.
            int value = Math.Max(minimumArg, Math.Min(maximumArg, trkValue.Value));
            trkValue.SetRange(minimumArg, maximumArg);
            trkValue.Value = value;
            // The three steps keep Minimum no greater than Maximum at each assignment, so neither
            // setter moves the other bound. From 20..30 to 0..5: Maximum becomes 20, then Minimum
            // 0, then Maximum 5.
            numValue.Maximum = Math.Max(maximumArg, numValue.Minimum);
            numValue.Minimum = minimumArg;
            numValue.Maximum = maximumArg;
            numValue.Value = value;
            // Ticks fall about every tenth of the span and at least every 1. A range of 0..100
            // gives 10 and 0..5 gives 1. The long arithmetic keeps a span as wide as the whole int
            // range from overflowing.
            trkValue.TickFrequency = (int)Math.Max(1L, Math.Min(int.MaxValue, ((long)maximumArg - minimumArg) / 10));
            _updating = false;
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            if (_updating) return;
            // The value is read from whichever control fired, and the Value setter then brings the
            // other one into line.
            Value = sender == numValue ? (int)numValue.Value : trkValue.Value;
            // Every user change counts as accepted; there is no separate confirm step.
            Result = DialogResult.OK;
            if (ValueChanged != null) ValueChanged(Value);
        }

        #endregion
    }
}
