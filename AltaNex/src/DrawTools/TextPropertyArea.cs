/*
 * Provides a panel that edits the text, font and alignment of one text element or picture caption.
 * SetObject loads the element into the controls while the loading flag holds back the change
 * handlers. The handlers write each edit immediately, to the element itself or, at cell level, to
 * the cell's text, symbol or picture settings, chosen by element kind. Changed then marks the
 * modification and redraws drawArea.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Edits the text of a text element or picture caption: the text itself, the font and the
    /// alignment. At cell level (property and theme editing) font and alignment are the cell's
    /// (Font / PictureFont / SymbolFont and the matching text alignment), else the element's own.
    /// </summary>
    public class TextPropertyArea : PropertyArea
    {
        #region Fields

        private DrawRectangle drawRectangle;
        /// <summary>
        /// True while cell properties or a theme are being edited. The text box is then read-only,
        /// and font and alignment go to KMDCell instead of the element.
        /// </summary>
        private bool cellLevel;
        /// <summary>
        /// True while SetObject fills the controls, so the TextChanged and SelectedIndexChanged
        /// events it triggers do not count as user edits.
        /// </summary>
        private bool loading = false;
        private GroupBox textGroupBox;
        private TextBox textTB;
        private Button fontButton;
        private ComboBox alignmentCmb;
        private FontDialog fontDialog;

        #endregion

        #region Constructor

        public TextPropertyArea(DrawArea drawAreaArg, DrawRectangle drawRectangleArg, Cell cellArg, bool cellLevelArg)
        {
            InitializeComponent();
            drawArea = drawAreaArg;
            KMDCell = cellArg;
            cellLevel = cellLevelArg;
            textTB.ReadOnly = cellLevel;
            // Has to run after InitializeComponent, because it fills the controls created there.
            SetObject(drawRectangleArg);
        }

        #endregion

        #region PropertyArea methods

        public override object GetObject()
        {
            return drawRectangle;
        }

        public override void SetObject(object drawRectangleArg)
        {
            // The cast throws if anything other than a DrawRectangle is passed.
            drawRectangle = (DrawRectangle)drawRectangleArg;
            KMDElement = drawRectangle.KMDElement;
            loading = true;
            textGroupBox.Text = KMDElement.IsText ? "Tekst eigenschappen" : "Onderschrift eigenschappen";
            // A null text is shown as an empty box.
            textTB.Text = KMDElement.Text ?? string.Empty;
            // Clamps to the last entry. For example, with 5 listed alignments a stored value of 7
            // selects index 4.
            alignmentCmb.SelectedIndex = Math.Min(alignmentCmb.Items.Count - 1, (int)KMDElement.GetTextAlignment());
            loading = false;
        }

        private AltaNex.NET.DataStructure.Font GetTextFont()
        {
            if (!cellLevel)
                return KMDElement.GetFont();
            // The element kind is tested in the order text, symbol, then picture, the same order
            // SetTextFont and SetTextAlignment use.
            return KMDElement.IsText ? KMDCell.GetFont() : KMDElement.IsSymbol ? KMDCell.GetSymbolFont() : KMDCell.GetPictureFont();
        }

        private void SetTextFont(AltaNex.NET.DataStructure.Font fontArg)
        {
            if (!cellLevel)
                KMDElement.Font = fontArg;
            else if (KMDElement.IsText)
                KMDCell.Font = fontArg;
            else if (KMDElement.IsSymbol)
                KMDCell.SymbolFont = fontArg;
            else
                KMDCell.PictureFont = fontArg;
        }

        private void SetTextAlignment(Alignment alignmentArg)
        {
            if (!cellLevel)
                KMDElement.TextAlignment = alignmentArg;
            else if (KMDElement.IsText)
                KMDCell.TextAlignment = alignmentArg;
            else if (KMDElement.IsSymbol)
                KMDCell.SymbolTextAlignment = alignmentArg;
            else
                KMDCell.PictureTextAlignment = alignmentArg;
        }

        private void Changed()
        {
            madeModification = true;
            // The edit is already stored, so only the canvas needs repainting.
            drawArea.Refresh();
        }

        #endregion

        #region Component initialisation

        private void InitializeComponent()
        {
            fontDialog = new FontDialog { ShowColor = true };
            textGroupBox = new GroupBox { Location = new Point(18, 6), Size = new Size(525, 92), Text = "Tekst eigenschappen" };
            textTB = new TextBox { Location = new Point(12, 20), Size = new Size(300, 62), Multiline = true, AcceptsReturn = true };
            fontButton = new Button { Location = new Point(325, 19), Size = new Size(90, 23), Text = "Lettertype" };
            Label alignmentLbl = new Label { Location = new Point(323, 55), AutoSize = true, Text = "Positie" };
            alignmentCmb = new ComboBox { Location = new Point(370, 52), Size = new Size(140, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (string name in typeof(Alignment).GetUserChoosableValues())
                alignmentCmb.Items.Add(typeof(Alignment).GetEnumDescription(name));
            textTB.TextChanged += textTB_TextChanged;
            fontButton.Click += fontButton_Click;
            alignmentCmb.SelectedIndexChanged += alignmentCmb_SelectedIndexChanged;
            textGroupBox.Controls.AddRange(new Control[] { textTB, fontButton, alignmentLbl, alignmentCmb });
            Controls.Add(textGroupBox);
            Name = "TextPropertyArea";
            Size = new Size(569, 102);
        }

        #endregion

        #region Event handlers

        private void textTB_TextChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            KMDElement.Text = textTB.Text;
            Changed();
        }

        private void fontButton_Click(object sender, EventArgs e)
        {
            // Works on a copy, so a cancelled dialog leaves the stored font untouched and
            // SetTextFont receives a new object.
            AltaNex.NET.DataStructure.Font font = (AltaNex.NET.DataStructure.Font)GetTextFont().Clone();
            // The dialog shows the stored size number as is.
            fontDialog.Font = new System.Drawing.Font(font.FontName, Math.Max(1, font.Size), font.Style);
            fontDialog.Color = font.Color;
            if (fontDialog.ShowDialog() != DialogResult.OK)
                return;
            font.FontName = fontDialog.Font.Name;
            // Math.Round rounds halves to even, so 10.5 becomes 10 and 11.5 becomes 12.
            font.Size = (int)Math.Round(fontDialog.Font.Size);
            font.Bold = fontDialog.Font.Bold;
            font.Italic = fontDialog.Font.Italic;
            font.Underline = fontDialog.Font.Underline;
            font.Color = fontDialog.Color;
            SetTextFont(font);
            Changed();
        }

        private void alignmentCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so there is nothing to store.
            if (loading || alignmentCmb.SelectedIndex < 0)
                return;
            // The user-choosable alignments are the first members of the enum, in order.
            SetTextAlignment((Alignment)alignmentCmb.SelectedIndex);
            Changed();
        }

        #endregion
    }
}
