/*
 * Edits a Border's colour, transparency, width and corner radius through a group of controls, and
 * shows each change either in a draw area or on a page cell. Both constructors build the controls
 * first, then SetObject stores the border and ConvertObjectToView copies its values into the
 * controls while the loading flag is set. Each control handler writes one border field and then
 * calls ApplyChange. ApplyChange sets madeModification and refreshes the draw area if there is
 * one. Otherwise it assigns the border to the owner cell, flags the cell as changed and refreshes
 * the page form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using static AltaNex.NET.KMDCreate;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Edits a Border: colour, transparency, width and corner radius. Like BackgroundPropertyArea,
    /// changes go to a draw area or straight to a page cell, depending on the constructor used.
    /// </summary>
    public class BorderPropertyArea : PropertyArea
    {
        #region Fields

        private Border border;
        private Cell ownerCell;
        private AltaNex.NET.PageForm pageForm;
        /// <summary>
        /// True while ConvertObjectToView copies the border into the controls, so the ValueChanged
        /// handlers ignore the events that this copying raises.
        /// </summary>
        private bool loading = false;

        private GroupBox borderGroupBox;
        private ColorDialog borderColorDialog;
        private Button lineColorButton;
        private Label transparencyLbl;
        private HScrollBar transparencyHSB;
        private NumericUpDown widthNUD;
        private NumericUpDown radiusNUD;

        #endregion

        #region Constructors

        public BorderPropertyArea(Border borderArg, DrawArea drawAreaArg)
        {
            // The controls must exist before SetObject, because ConvertObjectToView writes
            // straight into them.
            InitializeComponent();
            drawArea = drawAreaArg;
            SetObject(borderArg);
        }

        public BorderPropertyArea(Border borderArg, Cell cellArg, AltaNex.NET.PageForm pageFormArg)
        {
            InitializeComponent();
            ownerCell = cellArg;
            KMDCell = cellArg;
            pageForm = pageFormArg;
            SetObject(borderArg);
        }

        #endregion

        #region PropertyArea methods

        public override object GetObject()
        {
            return border;
        }

        public override void SetObject(object borderArg)
        {
            border = (Border)borderArg;
            ConvertObjectToView();
        }

        private void ConvertObjectToView()
        {
            loading = true;
            // Setting a scroll bar or NumericUpDown value outside its Minimum..Maximum throws, so
            // stored values are clamped first: a transparency of 150 shows as 100, and a width of
            // 45 shows as 30.
            transparencyHSB.Value = Math.Max(0, Math.Min(100, border.Transparency));
            transparencyLbl.Text = "Transparantie " + border.Transparency + "%";
            widthNUD.Value = Math.Max(widthNUD.Minimum, Math.Min(widthNUD.Maximum, border.Width));
            radiusNUD.Value = Math.Max(radiusNUD.Minimum, Math.Min(radiusNUD.Maximum, border.Radius));
            loading = false;
        }

        /// <summary>
        /// Marks the change and shows it: in the draw area, or on the page cell the border belongs to.
        /// </summary>
        private void ApplyChange()
        {
            madeModification = true;
            if (drawArea != null)
                drawArea.Refresh();
            else if (ownerCell != null && pageForm != null)
            {
                ownerCell.Border = border;
                ownerCell._hasChanged = true;
                pageForm.Refresh();
            }
        }

        #endregion

        #region Component initialisation

        private void InitializeComponent()
        {
            borderColorDialog = new ColorDialog();
            borderGroupBox = new GroupBox { Location = new Point(19, 12), Size = new Size(525, 82), Text = "Rand eigenschappen" };
            lineColorButton = new Button { Location = new Point(16, 20), Size = new Size(75, 23), Text = "Rand kleur", UseVisualStyleBackColor = true };
            transparencyLbl = new Label { Location = new Point(115, 24), AutoSize = true, Text = "Transparantie" };
            transparencyHSB = new HScrollBar { Location = new Point(223, 22), Size = new Size(154, 17), Maximum = 109 };
            Label widthLbl = new Label { Location = new Point(13, 53), AutoSize = true, Text = "Rand dikte" };
            widthNUD = new NumericUpDown { Location = new Point(115, 51), Size = new Size(50, 20), Minimum = 0, Maximum = 30 };
            Label radiusLbl = new Label { Location = new Point(223, 53), AutoSize = true, Text = "Afronding" };
            radiusNUD = new NumericUpDown { Location = new Point(300, 51), Size = new Size(50, 20), Minimum = 0, Maximum = 30 };

            lineColorButton.Click += lineColorButton_Click;
            lineColorButton.MouseHover += (s, e) => lineColorButton.Focus();
            transparencyHSB.Scroll += transparencyHSB_Scroll;
            widthNUD.ValueChanged += widthNUD_ValueChanged;
            radiusNUD.ValueChanged += radiusNUD_ValueChanged;

            borderGroupBox.Controls.AddRange(new Control[] { lineColorButton, transparencyLbl, transparencyHSB, widthLbl, widthNUD, radiusLbl, radiusNUD });
            Controls.Add(borderGroupBox);
            Name = "BorderPropertyArea";
            Size = new Size(568, 98);
        }

        #endregion

        #region Event handlers

        private void lineColorButton_Click(object sender, EventArgs e)
        {
            borderColorDialog.Color = border.Color;
            borderColorDialog.CustomColors = KmdConfig.CustomColors;
            borderColorDialog.ShowDialog();
            // The custom colours are saved back whatever the dialog returned, so colours added in
            // it are offered again by the next dialog.
            KmdConfig.CustomColors = borderColorDialog.CustomColors;
            if (border.Color != borderColorDialog.Color)
            {
                border.Color = borderColorDialog.Color;
                // A fully transparent border would hide the chosen colour.
                if (border.Transparency == 100)
                {
                    border.Transparency = 0;
                    // Reloads the controls so the scroll bar and label show the reset 0%.
                    ConvertObjectToView();
                }
                ApplyChange();
            }
        }

        private void transparencyHSB_Scroll(object sender, ScrollEventArgs e)
        {
            // Scroll is raised only by the user, not when ConvertObjectToView sets Value, so this
            // handler needs no loading check. With Maximum 109 and the default LargeChange of 10,
            // the highest value the user can reach is 100.
            border.Transparency = transparencyHSB.Value;
            transparencyLbl.Text = "Transparantie " + border.Transparency + "%";
            ApplyChange();
        }

        private void widthNUD_ValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            border.Width = (int)widthNUD.Value;
            ApplyChange();
        }

        private void radiusNUD_ValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            border.Radius = (int)radiusNUD.Value;
            ApplyChange();
        }

        #endregion
    }
}
