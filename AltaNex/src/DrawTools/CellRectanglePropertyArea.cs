/*
 * A WinForms panel that edits the line thickness, line and fill colours, transparencies and corner
 * rounding of one DrawRectangle. SetObject stores the rectangle, takes its KMDElement and calls
 * ConvertObjectToView, which pushes the stored values into the controls. Each control handler
 * writes its value straight back into KMDElement and refreshes drawArea. The rounding and balance
 * controls are coupled: both feed updateRoundings, which clamps the balance and derives RH, RW and
 * the element type. The rounding handler also shrinks the rounding until the zoomed corner fits
 * within half the rectangle's width.
 */
using System;
using System.Windows.Forms;

using static AltaNex.NET.KMDCreate;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    public class CellRectanglePropertyArea : PropertyArea
    {
        private System.Windows.Forms.GroupBox picturePropertyGroupBox;
        private System.Windows.Forms.NumericUpDown lineThicknessNumericUpDown;
        private System.Windows.Forms.Button fillColorButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button lineColorButton;
        private System.Windows.Forms.NumericUpDown roundingNumericUpDown;
        private System.Windows.Forms.NumericUpDown roundingDiffNumericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lineTransparencyLbl;
        private System.Windows.Forms.HScrollBar lineTransparencyHSB;
        private System.Windows.Forms.Label fillTransparencyLbl;
        private System.Windows.Forms.HScrollBar fillTransparencyHSB;
        private System.Windows.Forms.ColorDialog rectangleColorDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        /// <summary>
        /// The rectangle being edited. Its KMDElement receives every change, and the width of its
        /// Rectangle limits how large the rounding may grow.
        /// </summary>
        private DrawRectangle drawRectangle;

        /// <summary>
        /// drawArea is assigned before SetObject because ConvertObjectToView, and the change
        /// handlers its Value sets raise, call drawArea.Refresh.
        /// </summary>
        public CellRectanglePropertyArea(DrawArea drawAreaArg, DrawRectangle drawRectArg)
        {
            InitializeComponent();
            drawArea = drawAreaArg;
            SetObject(drawRectArg);
        }

        /// <summary>
        /// Setting each Value raises the control's change handler, which writes the value straight
        /// back into KMDElement. Values outside a control's Minimum or Maximum throw.
        /// </summary>
        private void ConvertObjectToView()
        {
            lineThicknessNumericUpDown.Value = KMDElement.PLINE_TN;
            lineTransparencyLbl.Text = "Transparantie " + KMDElement.lineColorTransparency.ToString() + "%";
            // With Maximum 109 and the default LargeChange of 10, the scrollbar can reach at most
            // 100 by scrolling.
            lineTransparencyHSB.Value = KMDElement.lineColorTransparency;

            fillTransparencyLbl.Text = "Transparantie " + KMDElement.fillColorTransparency.ToString() + "%";
            fillTransparencyHSB.Value = KMDElement.fillColorTransparency;

            // The radii are read first, because each Value set below writes RH and RW back. The
            // rounding is set before the balance, since the balance handler resets it to 0 while
            // the rounding is still 0.
            if (KMDElement.Type == ElementType.RoundedRectangle)
            {
                int rh = KMDElement.RH;
                int rw = KMDElement.RW;
                roundingDiffNumericUpDown.Value = 0;
                // For example, RH 9 and RW 1 give rounding 5 and balance 4. updateRoundings then
                // rebuilds RH as 5 + 4 = 9 and RW as 5 - 4 = 1.
                roundingNumericUpDown.Value = (rh + rw) / 2;
                roundingDiffNumericUpDown.Value = (rh - rw) / 2;
            }
            else
            {
                roundingDiffNumericUpDown.Value = 0;
                roundingNumericUpDown.Value = 0;
            }

            drawArea.Refresh();
        }

        /// <summary>
        /// Returns the rectangle last passed to SetObject, which the constructor always calls.
        /// </summary>
        public override object GetObject()
        {
            return drawRectangle;
        }

        /// <summary>
        /// The argument must be a DrawRectangle. The panel edits that rectangle's KMDElement in
        /// place.
        /// </summary>
        public override void SetObject(object drawRectangleArg)
        {
            drawRectangle = (DrawRectangle)drawRectangleArg;
            KMDElement = drawRectangle.KMDElement;
            ConvertObjectToView();
        }

        /// <summary>
        /// Sets the value ranges the rest of the class relies on. The transparency scrollbars run
        /// from 0 to 109, and thickness has Minimum 1 and the default Maximum 100. Rounding runs
        /// from the default 0 to 100, and balance from -100 to 100, since the decimal parts 100, 0,
        /// 0 with the sign bit set mean -100.
        /// </summary>
        private void InitializeComponent()
        {
            this.picturePropertyGroupBox = new System.Windows.Forms.GroupBox();
            this.lineTransparencyLbl = new System.Windows.Forms.Label();
            this.lineTransparencyHSB = new System.Windows.Forms.HScrollBar();
            this.fillTransparencyLbl = new System.Windows.Forms.Label();
            this.fillTransparencyHSB = new System.Windows.Forms.HScrollBar();
            this.roundingNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.roundingDiffNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lineThicknessNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fillColorButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lineColorButton = new System.Windows.Forms.Button();
            this.rectangleColorDialog = new System.Windows.Forms.ColorDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.picturePropertyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.roundingNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.roundingDiffNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineThicknessNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // picturePropertyGroupBox
            // 
            this.picturePropertyGroupBox.Controls.Add(this.lineTransparencyLbl);
            this.picturePropertyGroupBox.Controls.Add(this.lineTransparencyHSB);
            this.picturePropertyGroupBox.Controls.Add(this.fillTransparencyLbl);
            this.picturePropertyGroupBox.Controls.Add(this.fillTransparencyHSB);
            this.picturePropertyGroupBox.Controls.Add(this.roundingNumericUpDown);
            this.picturePropertyGroupBox.Controls.Add(this.roundingDiffNumericUpDown);
            this.picturePropertyGroupBox.Controls.Add(this.label3);
            this.picturePropertyGroupBox.Controls.Add(this.label2);
            this.picturePropertyGroupBox.Controls.Add(this.lineThicknessNumericUpDown);
            this.picturePropertyGroupBox.Controls.Add(this.fillColorButton);
            this.picturePropertyGroupBox.Controls.Add(this.label1);
            this.picturePropertyGroupBox.Controls.Add(this.lineColorButton);
            this.picturePropertyGroupBox.Location = new System.Drawing.Point(18, 12);
            this.picturePropertyGroupBox.Name = "picturePropertyGroupBox";
            this.picturePropertyGroupBox.Size = new System.Drawing.Size(525, 116);
            this.picturePropertyGroupBox.TabIndex = 17;
            this.picturePropertyGroupBox.TabStop = false;
            this.picturePropertyGroupBox.Text = "Rechthoek eigenschappen";
            // 
            // lineTransparencyLbl
            // 
            this.lineTransparencyLbl.AutoSize = true;
            this.lineTransparencyLbl.Location = new System.Drawing.Point(207, 16);
            this.lineTransparencyLbl.Name = "lineTransparencyLbl";
            this.lineTransparencyLbl.Size = new System.Drawing.Size(72, 13);
            this.lineTransparencyLbl.TabIndex = 29;
            this.lineTransparencyLbl.Text = "Transparantie";
            // 
            // lineTransparencyHSB
            // 
            this.lineTransparencyHSB.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this.lineTransparencyHSB.Location = new System.Drawing.Point(210, 34);
            this.lineTransparencyHSB.Maximum = 109;
            this.lineTransparencyHSB.Name = "lineTransparencyHSB";
            this.lineTransparencyHSB.Size = new System.Drawing.Size(154, 17);
            this.lineTransparencyHSB.TabIndex = 28;
            this.lineTransparencyHSB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lineTransparencyHSB_Scroll);
            // 
            // fillTransparencyLbl
            // 
            this.fillTransparencyLbl.AutoSize = true;
            this.fillTransparencyLbl.Location = new System.Drawing.Point(205, 59);
            this.fillTransparencyLbl.Name = "fillTransparencyLbl";
            this.fillTransparencyLbl.Size = new System.Drawing.Size(72, 13);
            this.fillTransparencyLbl.TabIndex = 27;
            this.fillTransparencyLbl.Text = "Transparantie";
            // 
            // fillTransparencyHSB
            // 
            this.fillTransparencyHSB.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this.fillTransparencyHSB.Location = new System.Drawing.Point(209, 77);
            this.fillTransparencyHSB.Maximum = 109;
            this.fillTransparencyHSB.Name = "fillTransparencyHSB";
            this.fillTransparencyHSB.Size = new System.Drawing.Size(154, 17);
            this.fillTransparencyHSB.TabIndex = 26;
            this.fillTransparencyHSB.Scroll += new System.Windows.Forms.ScrollEventHandler(this.fillTransparencyHSB_Scroll);
            // 
            // roundingNumericUpDown
            // 
            this.roundingNumericUpDown.Location = new System.Drawing.Point(459, 31);
            this.roundingNumericUpDown.Name = "roundingNumericUpDown";
            this.roundingNumericUpDown.Size = new System.Drawing.Size(44, 20);
            this.roundingNumericUpDown.TabIndex = 25;
            this.roundingNumericUpDown.ValueChanged += new System.EventHandler(this.roundingNumericUpDown_ValueChanged);
            // 
            // roundingDiffNumericUpDown
            // 
            this.roundingDiffNumericUpDown.Location = new System.Drawing.Point(459, 74);
            this.roundingDiffNumericUpDown.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.roundingDiffNumericUpDown.Name = "roundingDiffNumericUpDown";
            this.roundingDiffNumericUpDown.Size = new System.Drawing.Size(44, 20);
            this.roundingDiffNumericUpDown.TabIndex = 24;
            this.roundingDiffNumericUpDown.ValueChanged += new System.EventHandler(this.roundingDiffNumericUpDown_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(386, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Hoek ronding";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(386, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Hoek balans";
            // 
            // lineThicknessNumericUpDown
            // 
            this.lineThicknessNumericUpDown.Location = new System.Drawing.Point(62, 32);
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
            this.fillColorButton.Location = new System.Drawing.Point(123, 73);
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
            this.label1.Location = new System.Drawing.Point(11, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Lijn dikte";
            // 
            // lineColorButton
            // 
            this.lineColorButton.Location = new System.Drawing.Point(124, 29);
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
            // CellRectanglePropertyArea
            // 
            this.Controls.Add(this.picturePropertyGroupBox);
            this.Name = "CellRectanglePropertyArea";
            this.Size = new System.Drawing.Size(569, 131);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lineTransparencyHSB_Scroll);
            this.picturePropertyGroupBox.ResumeLayout(false);
            this.picturePropertyGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.roundingNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.roundingDiffNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lineThicknessNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        private void lineColorButton_Click(object sender, System.EventArgs e)
        {
            rectangleColorDialog.Color = KMDElement.lineColor;
            // The custom palette is shared through KmdConfig and copied back after the dialog, so
            // edits persist across both colour buttons.
            rectangleColorDialog.CustomColors = KmdConfig.CustomColors;
            // The dialog result is ignored. On cancel, Color keeps the value assigned above, so
            // the element colour stays the same.
            rectangleColorDialog.ShowDialog();
            KmdConfig.CustomColors = rectangleColorDialog.CustomColors;
            KMDElement.lineColor = rectangleColorDialog.Color;

            drawArea.Refresh();
        }

        /// <summary>
        /// Mirrors lineColorButton_Click for the fill colour. It uses the same dialog and the same
        /// shared custom palette, and a cancelled dialog likewise leaves the colour unchanged.
        /// </summary>
        private void fillColorButton_Click(object sender, System.EventArgs e)
        {
            rectangleColorDialog.Color = KMDElement.fillColor;
            rectangleColorDialog.CustomColors = KmdConfig.CustomColors;
            rectangleColorDialog.ShowDialog();
            KmdConfig.CustomColors = rectangleColorDialog.CustomColors;
            KMDElement.fillColor = rectangleColorDialog.Color;

            drawArea.Refresh();
        }

        /// <summary>
        /// Changing the thickness redraws at once, so the outline updates while the user steps the
        /// value.
        /// </summary>
        private void lineThicknessNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // The control's Minimum of 1 keeps the thickness at least 1.
            KMDElement.PLINE_TN = (int)lineThicknessNumericUpDown.Value;
            drawArea.Refresh();
        }

        private void lineColorButton_MouseHover(object sender, System.EventArgs e)
        {
            lineColorButton.Focus();
        }

        private void fillColorButton_MouseHover(object sender, System.EventArgs e)
        {
            fillColorButton.Focus();
        }

        /// <summary>
        /// Scroll is raised by user actions on the bar, not by the Value assignment in
        /// ConvertObjectToView, so loading an element does not pass through this handler.
        /// </summary>
        private void lineTransparencyHSB_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            KMDElement.lineColorTransparency = lineTransparencyHSB.Value;
            lineTransparencyLbl.Text = "Transparantie " + KMDElement.lineColorTransparency.ToString() + "%";
            drawArea.Refresh();
        }

        /// <summary>
        /// Same steps as the line transparency handler, applied to the fill transparency and its
        /// label.
        /// </summary>
        private void fillTransparencyHSB_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            KMDElement.fillColorTransparency = fillTransparencyHSB.Value;
            fillTransparencyLbl.Text = "Transparantie " + KMDElement.fillColorTransparency.ToString() + "%";
            drawArea.Refresh();
        }


        /// <summary>
        /// Keeps the balance strictly between minus and plus the rounding, then splits it into RH =
        /// rounding + balance and RW = rounding - balance, each floored at 0. For example, rounding
        /// 5 with balance 7 becomes balance 4, giving RH 9 and RW 1. With rounding 0 the balance is
        /// forced to 0.
        /// </summary>
        private void updateRoundings()
        {
            // A balance of 0 needs no clamping and goes straight to the radius calculation.
            if (roundingDiffNumericUpDown.Value != 0)
            {
                // Setting Value here raises ValueChanged again and re-enters this method. The
                // recursion stops once the balance is inside the range.
                if (roundingNumericUpDown.Value == 0)
                    roundingDiffNumericUpDown.Value = 0;
                else
                {
                    // For example, with rounding 3, a balance of 3 becomes 2 and a balance of -5
                    // becomes -2. The allowed range is therefore -2 to 2, so neither radius
                    // reaches 0 from the balance alone.
                    if (roundingDiffNumericUpDown.Value >= roundingNumericUpDown.Value)
                        roundingDiffNumericUpDown.Value = roundingNumericUpDown.Value - 1;
                    if (roundingDiffNumericUpDown.Value <= -roundingNumericUpDown.Value)
                        roundingDiffNumericUpDown.Value = -roundingNumericUpDown.Value + 1;
                }
            }

            // Both radii use the values after clamping, so the clamped balance, not the one the
            // user typed, decides RH and RW.
            int height = (int)(roundingNumericUpDown.Value + roundingDiffNumericUpDown.Value);
            if (height > 0)
                KMDElement.RH = height;
            else
                KMDElement.RH = 0;

            int width = (int)(roundingNumericUpDown.Value - roundingDiffNumericUpDown.Value);
            if (width > 0)
                KMDElement.RW = width;
            else
                KMDElement.RW = 0;


            // The element type follows the radii. Any non-zero radius makes it a rounded
            // rectangle, and both at zero turn it back into a plain one.
            if (KMDElement.RW > 0 || KMDElement.RH > 0)
                KMDElement.Type = ElementType.RoundedRectangle;
            else
                KMDElement.Type = ElementType.Rectangle;

            drawArea.Refresh();
        }

        /// <summary>
        /// Parent must be a DrawToolsForm or the cast throws.
        /// </summary>
        private void roundingNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // update roundings
            updateRoundings();

            // keep the rounding visble in the drawArea
            if (Parent == null)
                return;
            // For example, with a width of 40 and zoom 2 the limit is 20. An RW of 11 gives 22, so
            // the rounding steps down until RW times zoom is at most 20.
            int zoom = ((DrawToolsForm)Parent).cellZoomFactor;
            // Rectangle.Width may be negative for a rectangle drawn right to left, so both signs
            // are checked. The zoomed RW must not exceed half the width.
            if ((drawRectangle.Rectangle.Width > 0 && (KMDElement.RW * zoom) > (drawRectangle.Rectangle.Width / 2)) ||
                (drawRectangle.Rectangle.Width < 0 && (KMDElement.RW * zoom) > (-drawRectangle.Rectangle.Width / 2)))
            {
                // This raises ValueChanged again, so the handler repeats until the rounding fits
                // or reaches the control's minimum.
                roundingNumericUpDown.Value--;
            }
        }

        /// <summary>
        /// The balance handler relies on updateRoundings for clamping against a non-zero rounding
        /// and handles only the zero-rounding case itself.
        /// </summary>
        private void roundingDiffNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // A balance is meaningless without rounding. Resetting it re-raises this handler,
            // which then runs updateRoundings with 0.
            if (roundingNumericUpDown.Value == 0 &&
                roundingDiffNumericUpDown.Value != 0)
            {
                roundingDiffNumericUpDown.Value = 0;
            }
            else
                updateRoundings();
        }
    }
}
