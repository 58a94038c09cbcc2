/*
 * A dropdown editor for a document font. FontEditor sets _oldValue, and when editing starts
 * OnEditStarted copies it into _font through the Font setter, which also fills the controls. Each
 * later change to face, size, bold or colour goes through Value_Changed, which copies all four
 * controls back into the private copy and repaints the preview from it. The _loading flag
 * separates these two directions, so the events that LoadControls itself raises do not write
 * half-loaded values back. Callers read the result through the Font getter, which hands out a
 * further clone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Font = AltaNex.NET.DataStructure.Font;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Edits a document <see cref="Font"/>: face, size, bold and colour, with a preview.
    /// </summary>
    public class FontEditorControl : EditorUserControl
    {
        #region Fields

        /// <summary>
        /// Set by FontEditor: the holder form this control is shown in.
        /// </summary>
        public Form parentForm = null;

        /// <summary>
        /// Set by FontEditor: the Font being edited; the edit starts from it.
        /// </summary>
        public object _oldValue = null;

        private Font _font = new Font();
        /// <summary>
        /// True only while LoadControls is setting the controls. Setting cmbName first raises
        /// Value_Changed, and without this guard that call would copy the still-stale size, bold
        /// and colour controls over the values just loaded into _font.
        /// </summary>
        private bool _loading = false;

        private ComboBox cmbName;
        private NumericUpDown numSize;
        private CheckBox chkBold;
        private AltaNex.ColorComboBox cmbColor;
        private Panel pnlPreview;

        #endregion

        public FontEditorControl()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The edited font (a copy; the font given is not changed).
        /// </summary>
        public new Font Font
        {
            get { return (Font)_font.Clone(); }
            set
            {
                _font = value != null ? (Font)value.Clone() : new Font();
                LoadControls();
            }
        }

        #endregion

        #region Methods

        protected override void OnEditStarted()
        {
            // A null or non-Font _oldValue reaches the setter as null, so editing starts from a
            // new default Font.
            Font = _oldValue as Font;
        }

        private void LoadControls()
        {
            _loading = true;
            // The installed families are read once, on the first load, and later loads reuse the
            // list.
            if (cmbName.Items.Count == 0)
                foreach (FontFamily family in FontFamily.Families) cmbName.Items.Add(family.Name);
            string name = string.IsNullOrEmpty(_font.FontName) ? "Arial" : _font.FontName;
            // A face that is not installed is added to the sorted list so the document's own name
            // can still be selected and kept.
            if (!cmbName.Items.Contains(name)) cmbName.Items.Add(name);
            cmbName.SelectedItem = name;
            // NumericUpDown rejects values outside 1..200, so the size is clamped for display
            // only: 0 shows as 1 and 350 as 200, while _font.Size stays unchanged until the user
            // edits a control.
            numSize.Value = Math.Max(numSize.Minimum, Math.Min(numSize.Maximum, _font.Size));
            chkBold.Checked = _font.Bold;
            cmbColor.Color = _font.Color;
            _loading = false;
            pnlPreview.Invalidate();
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            if (_loading) return;
            _font.FontName = cmbName.SelectedItem as string;
            // The box has no decimal places, so the cast drops nothing.
            _font.Size = (int)numSize.Value;
            _font.Bold = chkBold.Checked;
            _font.Color = cmbColor.Color;
            pnlPreview.Invalidate();
        }

        private void pnlPreview_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            using (SolidBrush brush = new SolidBrush(_font.Color))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString("AaBbCc 123", _font.ToFont(1f), brush, pnlPreview.ClientRectangle, format);
        }

        private static Label CreateLabel(string textArg, int yArg)
        {
            return new Label { Text = textArg, AutoSize = true, Location = new Point(8, yArg + 3) };
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            cmbName = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 7), Size = new Size(220, 21), Sorted = true };
            numSize = new NumericUpDown { Minimum = 1, Maximum = 200, Location = new Point(90, 38), Size = new Size(60, 20) };
            chkBold = new CheckBox { Text = "Vet", AutoSize = true, Location = new Point(170, 39) };
            cmbColor = new AltaNex.ColorComboBox { DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 67), Size = new Size(120, 21) };
            pnlPreview = new Panel { BorderStyle = BorderStyle.FixedSingle, Location = new Point(8, 100), Size = new Size(302, 90) };
            cmbName.SelectedIndexChanged += Value_Changed;
            numSize.ValueChanged += Value_Changed;
            chkBold.CheckedChanged += Value_Changed;
            cmbColor.SelectedColorChanged += Value_Changed;
            pnlPreview.Paint += pnlPreview_Paint;
            Controls.AddRange(new Control[] { CreateLabel("Lettertype", 7), cmbName, CreateLabel("Grootte", 38), numSize, chkBold,
                CreateLabel("Kleur", 67), cmbColor, pnlPreview });
            CreateFinishButton(DialogResult.Cancel, 154, 198);
            CreateFinishButton(DialogResult.OK, 235, 198);
            Name = "FontEditorControl";
            Size = new Size(320, 230);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
