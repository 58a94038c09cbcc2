/*
 * Two WinForms property panels edit drawing objects in place and redraw after each change.
 * BackgroundPropertyArea changes a Background's colour and transparency. It then either refreshes
 * a draw area or copies the background back into a page cell, flags the cell as changed and
 * refreshes the page form. CellEllipsPropertyArea edits the KMDElement taken from a DrawRectangle:
 * line colour, fill colour, line thickness and two transparencies. Both panels set the target
 * object before filling their controls, and both share the colour dialog's custom colours through
 * KmdConfig.CustomColors.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;

using static AltaNex.NET.KMDCreate;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Edits a Background. Changes apply to a draw area or to a page cell, depending on which
    /// constructor was used.
    /// </summary>
    class BackgroundPropertyArea : PropertyArea
    {
        /// <summary>
        /// Reused for every colour pick, so its Color and CustomColors are preset from the model
        /// and config each time it opens.
        /// </summary>
        ColorDialog backgroundColorDialog;
        GroupBox backgroundGroupBox;
        CheckBox transparencyCheckBox;

        /// <summary>
        /// Edited in place by every handler, so the instance passed to SetObject sees each change
        /// immediately.
        /// </summary>
        Background background;
        private Button fillColorButton;
        private HScrollBar transparencyHSB;
        private Label transparencyLbl;

        /// <summary>
        /// Set only by the cell constructor, together with pageForm; both must be non-null for the
        /// cell branch of the handlers to run.
        /// </summary>
        Cell ownerCell;
        AltaNex.NET.PageForm pageForm;
        /// <summary>
        /// Used for draw-area backgrounds: ownerCell and pageForm stay null, so the handlers only
        /// refresh drawArea.
        /// </summary>
        public BackgroundPropertyArea(Background backgroundArg, DrawArea drawAreaArg)
        {
            InitializeComponent();

            drawArea = drawAreaArg;

            SetObject(backgroundArg);
        }
        /// <summary>
        /// Leaves drawArea unassigned, so the handlers reach the cell branch only while the
        /// inherited drawArea is null.
        /// </summary>
        public BackgroundPropertyArea(Background backgroundArg, Cell cellArg, AltaNex.NET.PageForm pageFormArg)
        {
            InitializeComponent();
            ownerCell = cellArg;
            pageForm = pageFormArg;
            SetObject(backgroundArg);
        }

        private void ConvertObjectToView()
        {

            transparencyLbl.Text = "Transparantie " +
                background.Transparency.ToString() + " %";
            // Setting Value outside the bar's Minimum..Maximum (0..109) throws
            // ArgumentOutOfRangeException, so Transparency must already be in range. Assigning
            // Value in code does not raise Scroll, so this does not loop back into the handler.
            transparencyHSB.Value = background.Transparency;


        }


        /// <summary>
        /// Returns the same Background reference the handlers have been modifying, not a copy.
        /// </summary>
        public override Object GetObject()
        {
            return background;
        }


        /// <summary>
        /// A non-Background argument fails the cast with InvalidCastException; a null one passes
        /// the cast but fails in ConvertObjectToView.
        /// </summary>
        public override void SetObject(Object backgroundArg)
        {
            background = (Background)backgroundArg;
            ConvertObjectToView();
        }

        /// <summary>
        /// Each transparency bar has Maximum 109 and the default LargeChange of 10, so dragging
        /// reaches at most 109 - 10 + 1 = 100, which gives the 0..100 % range.
        /// </summary>
        private void InitializeComponent()
        {
            this.backgroundColorDialog = new System.Windows.Forms.ColorDialog();
            this.backgroundGroupBox = new System.Windows.Forms.GroupBox();
            this.transparencyLbl = new System.Windows.Forms.Label();
            this.transparencyHSB = new System.Windows.Forms.HScrollBar();
            this.transparencyCheckBox = new System.Windows.Forms.CheckBox();
            this.fillColorButton = new System.Windows.Forms.Button();
            this.backgroundGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundGroupBox
            // 
            this.backgroundGroupBox.Controls.Add(this.transparencyLbl);
            this.backgroundGroupBox.Controls.Add(this.transparencyHSB);
            this.backgroundGroupBox.Controls.Add(this.transparencyCheckBox);
            this.backgroundGroupBox.Controls.Add(this.fillColorButton);
            this.backgroundGroupBox.Location = new System.Drawing.Point(19, 12);
            this.backgroundGroupBox.Name = "backgroundGroupBox";
            this.backgroundGroupBox.Size = new System.Drawing.Size(525, 82);
            this.backgroundGroupBox.TabIndex = 17;
            this.backgroundGroupBox.TabStop = false;
            this.backgroundGroupBox.Text = "Achterground eigenschappen";
            // 
            // transparencyLbl
            // 
            this.transparencyLbl.AutoSize = true;
            this.transparencyLbl.Location = new System.Drawing.Point(115, 39);
            this.transparencyLbl.Name = "transparencyLbl";
            this.transparencyLbl.Size = new System.Drawing.Size(72, 13);
            this.transparencyLbl.TabIndex = 20;
            this.transparencyLbl.Text = "Transperantie";
            // 
            // transparencyHSB
            // 
            this.transparencyHSB.Location = new System.Drawing.Point(223, 35);
            this.transparencyHSB.Maximum = 109;
            this.transparencyHSB.Name = "transparencyHSB";
            this.transparencyHSB.Size = new System.Drawing.Size(154, 17);
            this.transparencyHSB.TabIndex = 18;
            this.transparencyHSB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.transparencyHSB_Scroll);
            // 
            // transparencyCheckBox
            // 
            this.transparencyCheckBox.AutoSize = true;
            this.transparencyCheckBox.Location = new System.Drawing.Point(424, 34);
            this.transparencyCheckBox.Name = "transparencyCheckBox";
            this.transparencyCheckBox.Size = new System.Drawing.Size(78, 17);
            this.transparencyCheckBox.TabIndex = 17;
            this.transparencyCheckBox.Text = "Tranparant";
            this.transparencyCheckBox.UseVisualStyleBackColor = true;
            this.transparencyCheckBox.Visible = false;
            this.transparencyCheckBox.CheckedChanged += new System.EventHandler(this.transparencyCheckBox_CheckedChanged);
            // 
            // fillColorButton
            // 
            this.fillColorButton.Location = new System.Drawing.Point(16, 34);
            this.fillColorButton.Name = "fillColorButton";
            this.fillColorButton.Size = new System.Drawing.Size(75, 23);
            this.fillColorButton.TabIndex = 5;
            this.fillColorButton.Text = "Vul kleur";
            this.fillColorButton.UseVisualStyleBackColor = true;
            this.fillColorButton.Click += new System.EventHandler(this.fillColorButton_Click);
            this.fillColorButton.MouseHover += new System.EventHandler(this.fillColorButton_MouseHover);
            // 
            // BackgroundPropertyArea
            // 
            this.Controls.Add(this.backgroundGroupBox);
            this.Name = "BackgroundPropertyArea";
            this.Size = new System.Drawing.Size(568, 98);
            this.backgroundGroupBox.ResumeLayout(false);
            this.backgroundGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The dialog is modal, so the following lines run only after it closes.
        /// </summary>
        private void fillColorButton_Click(object sender, EventArgs e)
        {
            backgroundColorDialog.Color = background.Color;
            backgroundColorDialog.CustomColors = KmdConfig.CustomColors;
            backgroundColorDialog.ShowDialog();

            KmdConfig.CustomColors = backgroundColorDialog.CustomColors;
            // Cancelling the dialog leaves its Color at the value preset above, so nothing changes
            // and nothing redraws. The custom colours are still stored whatever the dialog result.
            if (background.Color != backgroundColorDialog.Color)
            {
                // A changed colour with transparency at 100 gives colour set, transparency 0, bar
                // 0 and label "Transparantie 0%".
                background.Color = backgroundColorDialog.Color;
                // A fully transparent background would hide the newly chosen colour, so
                // transparency is reset to 0 and the bar and label follow.
                if (background.Transparency == 100)
                {
                    background.Transparency = 0;
                    transparencyHSB.Value = 0;
                    transparencyLbl.Text = "Transparantie " +
                        background.Transparency.ToString() + "%";
                }
                madeModification = true;
                // The first constructor sets drawArea; the second sets the cell and page form. The
                // cell is written back and flagged as changed before the page redraws.
                if (drawArea != null)
                    drawArea.Refresh();
                else
                    if (ownerCell != null && pageForm != null)
                {
                    // Assigns the edited instance back to the cell so the cell refers to it before
                    // the page form repaints.
                    ownerCell.Background = background;
                    ownerCell._hasChanged = true;
                    pageForm.Refresh();
                }
            }
        }

        /// <summary>
        /// Transparent is a flag kept apart from the Transparency percentage. The comparison skips
        /// the modification flag and the redraw when the box already matches the model.
        /// </summary>
        private void transparencyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (background.Transparent != transparencyCheckBox.Checked)
            {
                background.Transparent = transparencyCheckBox.Checked;
                madeModification = true;
                if (drawArea != null)
                    drawArea.Refresh();
                else
                    if (ownerCell != null && pageForm != null)
                {
                    ownerCell.Background = background;
                    ownerCell._hasChanged = true;
                    pageForm.Refresh();
                }
            }
        }

        private void fillColorButton_MouseHover(object sender, EventArgs e)
        {
            fillColorButton.Focus();
        }

        /// <summary>
        /// Unlike the colour handler, this one does not compare old and new values. Every Scroll
        /// event, including the end-of-scroll one, marks the panel modified and redraws.
        /// </summary>
        private void transparencyHSB_Scroll(object sender, ScrollEventArgs e)
        {

            background.Transparency = transparencyHSB.Value;

            transparencyLbl.Text = "Transparantie " +
                background.Transparency.ToString() + "%";
            // Set before the redraw so that both targets see the same modified state.
            madeModification = true;
            if (drawArea != null)
                drawArea.Refresh();
            else
                if (ownerCell != null && pageForm != null)
            {
                ownerCell.Background = background;
                ownerCell._hasChanged = true;
                pageForm.Refresh();
            }

        }


    }
    /// <summary>
    /// Edits the element of a DrawRectangle. Each control writes its value straight into KMDElement
    /// and redraws the draw area.
    /// </summary>
    public class CellEllipsPropertyArea : PropertyArea
    {
        /// <summary>
        /// Holds the thickness, colour and transparency controls; every handler writes into
        /// KMDElement and then redraws drawArea.
        /// </summary>
        private GroupBox ellipsPropertyGroupBox;
        private NumericUpDown lineThicknessNumericUpDown;
        private Button fillColorButton;
        private Label label1;
        private Button lineColorButton;
        ColorDialog rectangleColorDialog;


        /// <summary>
        /// Kept only so GetObject can return it; the controls read and write its KMDElement, not
        /// the rectangle itself.
        /// </summary>
        DrawRectangle drawRectangle;
        private OpenFileDialog openFileDialog1;
        private Label lineTransparencyLbl;
        private HScrollBar lineTransparencyHSB;
        private Label fillTransparencyLbl;
        private HScrollBar fillTransparencyHSB;

        public CellEllipsPropertyArea(DrawArea drawAreaArg, DrawRectangle drawRectArg)
        {
            InitializeComponent();
            // This must come before SetObject, because ConvertObjectToView calls drawArea.Refresh.
            drawArea = drawAreaArg;
            SetObject(drawRectArg);
        }

        /// <summary>
        /// Both transparency bars share the 0..109 range of the background panel, so each
        /// KMDElement transparency must lie in it or assigning Value throws.
        /// </summary>
        private void ConvertObjectToView()
        {
            // With Minimum 1 and the default Maximum 100, a PLINE_TN outside 1..100 throws here. A
            // changed Value raises ValueChanged, which writes the same thickness back and redraws.
            lineThicknessNumericUpDown.Value = KMDElement.PLINE_TN;

            lineTransparencyLbl.Text = "Transparantie " +
                KMDElement.lineColorTransparency.ToString() + "%";
            lineTransparencyHSB.Value = KMDElement.lineColorTransparency;


            fillTransparencyLbl.Text = "Transparantie " +
                KMDElement.fillColorTransparency.ToString() + "%";
            fillTransparencyHSB.Value = KMDElement.fillColorTransparency;

            drawArea.Refresh();
        }

        public override Object GetObject()
        {
            return drawRectangle;
        }

        /// <summary>
        /// A null or non-DrawRectangle argument throws here, before KMDElement is replaced.
        /// </summary>
        public override void SetObject(Object drawRectangleArg)
        {
            drawRectangle = (DrawRectangle)drawRectangleArg;

            // This must be set before ConvertObjectToView, which reads every value from
            // KMDElement.
            KMDElement = drawRectangle.KMDElement;

            ConvertObjectToView();
        }

        private void InitializeComponent()
        {
            this.ellipsPropertyGroupBox = new System.Windows.Forms.GroupBox();
            this.lineTransparencyLbl = new System.Windows.Forms.Label();
            this.lineTransparencyHSB = new System.Windows.Forms.HScrollBar();
            this.fillTransparencyLbl = new System.Windows.Forms.Label();
            this.fillTransparencyHSB = new System.Windows.Forms.HScrollBar();
            this.lineThicknessNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fillColorButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lineColorButton = new System.Windows.Forms.Button();
            this.rectangleColorDialog = new System.Windows.Forms.ColorDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.ellipsPropertyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lineThicknessNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // ellipsPropertyGroupBox
            // 
            this.ellipsPropertyGroupBox.Controls.Add(this.lineTransparencyLbl);
            this.ellipsPropertyGroupBox.Controls.Add(this.lineTransparencyHSB);
            this.ellipsPropertyGroupBox.Controls.Add(this.fillTransparencyLbl);
            this.ellipsPropertyGroupBox.Controls.Add(this.fillTransparencyHSB);
            this.ellipsPropertyGroupBox.Controls.Add(this.lineThicknessNumericUpDown);
            this.ellipsPropertyGroupBox.Controls.Add(this.fillColorButton);
            this.ellipsPropertyGroupBox.Controls.Add(this.label1);
            this.ellipsPropertyGroupBox.Controls.Add(this.lineColorButton);
            this.ellipsPropertyGroupBox.Location = new System.Drawing.Point(18, 12);
            this.ellipsPropertyGroupBox.Name = "ellipsPropertyGroupBox";
            this.ellipsPropertyGroupBox.Size = new System.Drawing.Size(525, 103);
            this.ellipsPropertyGroupBox.TabIndex = 17;
            this.ellipsPropertyGroupBox.TabStop = false;
            this.ellipsPropertyGroupBox.Text = "Ellips eigenschappen";
            // 
            // lineTransparencyLbl
            // 
            this.lineTransparencyLbl.AutoSize = true;
            this.lineTransparencyLbl.Location = new System.Drawing.Point(203, 33);
            this.lineTransparencyLbl.Name = "lineTransparencyLbl";
            this.lineTransparencyLbl.Size = new System.Drawing.Size(72, 13);
            this.lineTransparencyLbl.TabIndex = 29;
            this.lineTransparencyLbl.Text = "Transparantie";
            // 
            // lineTransparencyHSB
            // 
            this.lineTransparencyHSB.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this.lineTransparencyHSB.Location = new System.Drawing.Point(310, 33);
            this.lineTransparencyHSB.Maximum = 109;
            this.lineTransparencyHSB.Name = "lineTransparencyHSB";
            this.lineTransparencyHSB.Size = new System.Drawing.Size(154, 17);
            this.lineTransparencyHSB.TabIndex = 28;
            this.lineTransparencyHSB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lineTransparencyHSB_Scroll);
            // 
            // fillTransparencyLbl
            // 
            this.fillTransparencyLbl.AutoSize = true;
            this.fillTransparencyLbl.Location = new System.Drawing.Point(203, 71);
            this.fillTransparencyLbl.Name = "fillTransparencyLbl";
            this.fillTransparencyLbl.Size = new System.Drawing.Size(72, 13);
            this.fillTransparencyLbl.TabIndex = 27;
            this.fillTransparencyLbl.Text = "Transparantie";
            // 
            // fillTransparencyHSB
            // 
            this.fillTransparencyHSB.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this.fillTransparencyHSB.Location = new System.Drawing.Point(310, 69);
            this.fillTransparencyHSB.Maximum = 109;
            this.fillTransparencyHSB.Name = "fillTransparencyHSB";
            this.fillTransparencyHSB.Size = new System.Drawing.Size(154, 17);
            this.fillTransparencyHSB.TabIndex = 26;
            this.fillTransparencyHSB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.fillTransparencyHSB_Scroll);
            // 
            // lineThicknessNumericUpDown
            // 
            this.lineThicknessNumericUpDown.Location = new System.Drawing.Point(62, 31);
            this.lineThicknessNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.lineThicknessNumericUpDown.Name = "lineThicknessNumericUpDown";
            this.lineThicknessNumericUpDown.Size = new System.Drawing.Size(44, 20);
            this.lineThicknessNumericUpDown.TabIndex = 20;
            this.lineThicknessNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.lineThicknessNumericUpDown.ValueChanged += new System.EventHandler(this.lineThicknessNumericUpDown_ValueChanged);
            // 
            // fillColorButton
            // 
            this.fillColorButton.Location = new System.Drawing.Point(119, 66);
            this.fillColorButton.Name = "fillColorButton";
            this.fillColorButton.Size = new System.Drawing.Size(75, 23);
            this.fillColorButton.TabIndex = 19;
            this.fillColorButton.Text = "Opvul kleur";
            this.fillColorButton.UseVisualStyleBackColor = true;
            this.fillColorButton.Click += new System.EventHandler(this.fillColorButton_Click);
            this.fillColorButton.MouseHover += new System.EventHandler(this.fillColorButton_MouseHover);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Lijn dikte";
            // 
            // lineColorButton
            // 
            this.lineColorButton.Location = new System.Drawing.Point(120, 29);
            this.lineColorButton.Name = "lineColorButton";
            this.lineColorButton.Size = new System.Drawing.Size(75, 23);
            this.lineColorButton.TabIndex = 16;
            this.lineColorButton.Text = "Lijn kleur";
            this.lineColorButton.UseVisualStyleBackColor = true;
            this.lineColorButton.Click += new System.EventHandler(this.lineColorButton_Click);
            this.lineColorButton.MouseHover += new System.EventHandler(this.lineColorButton_MouseHover);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // CellEllipsPropertyArea
            // 
            this.Controls.Add(this.ellipsPropertyGroupBox);
            this.Name = "CellEllipsPropertyArea";
            this.Size = new System.Drawing.Size(569, 119);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lineTransparencyHSB_Scroll);
            this.ellipsPropertyGroupBox.ResumeLayout(false);
            this.ellipsPropertyGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lineThicknessNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// No comparison is made with the old colour. A cancelled dialog writes the preset colour
        /// back unchanged, and the draw area still redraws.
        /// </summary>
        private void lineColorButton_Click(object sender, EventArgs e)
        {
            rectangleColorDialog.Color = KMDElement.lineColor;
            rectangleColorDialog.CustomColors = KmdConfig.CustomColors;
            rectangleColorDialog.ShowDialog();
            KmdConfig.CustomColors = rectangleColorDialog.CustomColors;
            KMDElement.lineColor = rectangleColorDialog.Color;
            drawArea.Refresh();
        }

        /// <summary>
        /// Same flow as the line colour button, applied to fillColor; the two buttons share one
        /// dialog, and the Color preset keeps their choices apart.
        /// </summary>
        private void fillColorButton_Click(object sender, EventArgs e)
        {
            rectangleColorDialog.Color = KMDElement.fillColor;
            rectangleColorDialog.CustomColors = KmdConfig.CustomColors;
            rectangleColorDialog.ShowDialog();
            KmdConfig.CustomColors = rectangleColorDialog.CustomColors;
            KMDElement.fillColor = rectangleColorDialog.Color;
            drawArea.Refresh();
        }

        /// <summary>
        /// Runs both on user edits and when ConvertObjectToView assigns Value, so loading an
        /// element can redraw twice.
        /// </summary>
        private void lineThicknessNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The cast is exact because the control has no decimal places, so its values are whole
            // numbers.
            KMDElement.PLINE_TN = (int)lineThicknessNumericUpDown.Value;
            drawArea.Refresh();
        }


        /// <summary>
        /// Focus follows the pointer, so the button under the mouse becomes the focused control
        /// without a click.
        /// </summary>
        private void lineColorButton_MouseHover(object sender, EventArgs e)
        {
            lineColorButton.Focus();
        }

        private void fillColorButton_MouseHover(object sender, EventArgs e)
        {
            fillColorButton.Focus();
        }

        /// <summary>
        /// Copies the bar's Value into lineColorTransparency and updates the label in the same
        /// "Transparantie N%" format used when the element is loaded.
        /// </summary>
        private void lineTransparencyHSB_Scroll(object sender, ScrollEventArgs e)
        {

            KMDElement.lineColorTransparency = lineTransparencyHSB.Value;

            lineTransparencyLbl.Text = "Transparantie " +
                KMDElement.lineColorTransparency.ToString() + "%";

            drawArea.Refresh();
        }

        /// <summary>
        /// Mirrors the line handler for fillColorTransparency; neither handler clamps the value, so
        /// the bar's range alone bounds it.
        /// </summary>
        private void fillTransparencyHSB_Scroll(object sender, ScrollEventArgs e)
        {

            KMDElement.fillColorTransparency = fillTransparencyHSB.Value;
            fillTransparencyLbl.Text = "Transparantie " +
                KMDElement.fillColorTransparency.ToString() + "%";

            drawArea.Refresh();
        }

    }
}
