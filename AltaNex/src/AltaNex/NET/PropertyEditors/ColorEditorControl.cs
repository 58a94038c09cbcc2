/*
 * Edits one opaque RGB colour held in _color. Changing any track bar or spin box, or choosing a
 * palette entry, sets the Color property. That raises ColorPicked when the ARGB value really
 * changes, then pushes the value back into all six controls and repaints the preview. The
 * _refreshing flag stops the control updates made during that push from feeding back into
 * Channel_ValueChanged. The OK and Annuleren buttons end the edit through the base class Finish.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Colour editor: red, green and blue sliders with spin boxes, a preview and a palette.
    /// Base of <see cref="BackgroundEditorControl"/> and <see cref="BorderEditorControl"/>.
    /// </summary>
    public class ColorEditorControl : EditorUserControl
    {
        #region Fields

        protected TrackBar trkRed;
        protected TrackBar trkGreen;
        protected TrackBar trkBlue;
        protected NumericUpDown numRed;
        protected NumericUpDown numGreen;
        protected NumericUpDown numBlue;
        protected Label lblRed;
        protected Label lblGreen;
        protected Label lblBlue;
        protected Label lblPreview;
        protected Panel pnlPreview;
        protected Button btnOK1;
        protected Button btnCancel1;
        protected Button btnOK2;
        protected Button btnCancel2;
        protected ColorPicker colorPicker;

        /// <summary>
        /// Signature of ColorPicked; it receives the new colour.
        /// </summary>
        public delegate void ColorPickedHandler(Color colorArg);

        /// <summary>
        /// Raised whenever the edited colour changes.
        /// </summary>
        public event ColorPickedHandler ColorPicked;

        /// <summary>
        /// Starts as black; RefreshControlValues shows it when an edit starts.
        /// </summary>
        private Color _color = Color.Black;
        /// <summary>
        /// True while RefreshControlValues writes the controls. Channel_ValueChanged then ignores
        /// the ValueChanged events this causes, and nested refreshes return at once.
        /// </summary>
        private bool _refreshing = false;

        #endregion

        public ColorEditorControl()
        {
            InitializeComponent();
        }

        #region Properties

        public Color Color
        {
            get { return _color; }
            set
            {
                // Compared by ARGB value, so setting an equal colour raises no event but still
                // refreshes the controls.
                bool changed = _color.ToArgb() != value.ToArgb();
                _color = value;
                // Subscribers are notified before the controls show the new value.
                if (changed && ColorPicked != null) ColorPicked(_color);
                RefreshControlValues();
            }
        }

        /// <summary>
        /// While the dialog is open the edit counts as accepted (the transparency of the
        /// subclasses is committed on read); Annuleren or closing the window makes it Cancel.
        /// </summary>
        protected override DialogResult InitialResult
        {
            get { return DialogResult.OK; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the current colour in the sliders, spin boxes and preview.
        /// </summary>
        public void RefreshControlValues()
        {
            if (_refreshing) return;
            _refreshing = true;
            try
            {
                // Runs inside the guard, so a subclass's control changes cannot start a second
                // refresh or a colour change.
                BeforeRefresh();
                trkRed.Value = _color.R;
                numRed.Value = _color.R;
                trkGreen.Value = _color.G;
                numGreen.Value = _color.G;
                trkBlue.Value = _color.B;
                numBlue.Value = _color.B;
            }
            finally
            {
                _refreshing = false;
            }
            // Repainting happens after the flag is cleared and calls PaintPreview through the
            // panel's Paint handler.
            pnlPreview.Invalidate();
        }

        /// <summary>
        /// Lets a subclass update its own controls before the colour controls are refreshed.
        /// </summary>
        public virtual void BeforeRefresh()
        {
        }

        /// <summary>
        /// Paints the preview area; the base fills it with the colour.
        /// </summary>
        protected virtual void PaintPreview(Rectangle Rectangle, Graphics Graphics)
        {
            if (Rectangle == Rectangle.Empty || Graphics == null) return;
            // The Common brush is painted under the colour and shows through only where the colour
            // is not fully opaque.
            Graphics.FillRectangle(DataStructure.Common.BackgroundTransparencyBrush, Rectangle);
            using (SolidBrush brush = new SolidBrush(_color)) Graphics.FillRectangle(brush, Rectangle);
        }

        /// <summary>
        /// Of the two button pairs, the pair a subclass brought in front is the one shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A lower child index is nearer the front. AddRange leaves btnOK1 at index 0 and
            // btnOK2 at index 15, so the first pair is shown unless a subclass brings btnOK2
            // forward.
            bool second = Controls.GetChildIndex(btnOK2) < Controls.GetChildIndex(btnOK1);
            btnOK1.Visible = btnCancel1.Visible = !second;
            btnOK2.Visible = btnCancel2.Visible = second;
        }

        protected override void OnEditStarted()
        {
            // Invoked by the base class when the control enters a new host form, after Result has
            // been reset.
            RefreshControlValues();
        }

        private void Channel_ValueChanged(object sender, EventArgs e)
        {
            if (_refreshing) return;
            // The control that fired supplies its own channel, and the other channels are read
            // from the track bars. For example, typing 200 in numRed gives (200, trkGreen,
            // trkBlue). The Color setter then moves trkRed to 200, and that event returns at the
            // guard.
            int red = sender == numRed ? (int)numRed.Value : trkRed.Value;
            int green = sender == numGreen ? (int)numGreen.Value : trkGreen.Value;
            int blue = sender == numBlue ? (int)numBlue.Value : trkBlue.Value;
            Color = Color.FromArgb(red, green, blue);
        }

        private void colorPicker_ColorPicked(SelectableColor selectableColorArg)
        {
            // Transparent palette entries are ignored because this editor holds only an RGB
            // colour.
            if (!selectableColorArg.Transparent) Color = selectableColorArg.Color;
        }

        private void pnlPreview_Paint(object sender, PaintEventArgs e)
        {
            PaintPreview(pnlPreview.ClientRectangle, e.Graphics);
        }

        private TrackBar CreateTrackBar(string nameArg, int xArg)
        {
            TrackBar trackBar = new TrackBar
            {
                Name = nameArg, Orientation = Orientation.Vertical, Maximum = 255, TickFrequency = 32,
                LargeChange = 16, Location = new Point(xArg, 31), Size = new Size(45, 116)
            };
            // Each track bar and spin box goes through the one handler; sender tells them apart.
            trackBar.ValueChanged += Channel_ValueChanged;
            return trackBar;
        }

        private NumericUpDown CreateNumeric(string nameArg, int xArg)
        {
            NumericUpDown numeric = new NumericUpDown { Name = nameArg, Maximum = 255, Location = new Point(xArg, 153), Size = new Size(50, 20) };
            numeric.ValueChanged += Channel_ValueChanged;
            return numeric;
        }

        private static Label CreateLabel(string nameArg, string textArg, int xArg)
        {
            return new Label { Name = nameArg, Text = textArg, AutoSize = true, Location = new Point(xArg, 15) };
        }

        private Button CreateButton(string nameArg, DialogResult resultArg, int xArg)
        {
            Button button = new Button
            {
                Name = nameArg, Text = resultArg == DialogResult.OK ? "OK" : "Annuleren",
                Location = new Point(xArg, 272), Size = new Size(75, 23), UseVisualStyleBackColor = true
            };
            // The lambda captures resultArg. Anything other than OK makes the base class abort the
            // edit.
            button.Click += (sender, e) => Finish(resultArg);
            return button;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            lblPreview = CreateLabel("lblPreview", "Voorbeeld", 12);
            lblRed = CreateLabel("lblRed", "Rood", 154);
            lblGreen = CreateLabel("lblGreen", "Groen", 209);
            lblBlue = CreateLabel("lblBlue", "Blauw", 270);
            pnlPreview = new Panel { Name = "pnlPreview", BorderStyle = BorderStyle.FixedSingle, Location = new Point(15, 31), Size = new Size(129, 116) };
            pnlPreview.Paint += pnlPreview_Paint;
            trkRed = CreateTrackBar("trkRed", 153);
            trkGreen = CreateTrackBar("trkGreen", 209);
            trkBlue = CreateTrackBar("trkBlue", 270);
            numRed = CreateNumeric("numRed", 154);
            numGreen = CreateNumeric("numGreen", 210);
            numBlue = CreateNumeric("numBlue", 270);
            colorPicker = new ColorPicker { Name = "colorPicker", Location = new Point(9, 179), Size = new Size(314, 87) };
            colorPicker.ColorPicked += colorPicker_ColorPicked;
            btnOK1 = CreateButton("btnOK1", DialogResult.OK, 252);
            btnCancel1 = CreateButton("btnCancel1", DialogResult.Cancel, 168);
            btnOK2 = CreateButton("btnOK2", DialogResult.OK, 252);
            btnCancel2 = CreateButton("btnCancel2", DialogResult.Cancel, 168);
            Controls.AddRange(new Control[] { btnOK1, btnCancel1, colorPicker, numRed, numGreen, numBlue, trkRed, trkGreen, trkBlue,
                pnlPreview, lblPreview, lblRed, lblGreen, lblBlue, btnOK2, btnCancel2 });
            Name = "ColorEditorControl";
            Size = new Size(330, 298);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
