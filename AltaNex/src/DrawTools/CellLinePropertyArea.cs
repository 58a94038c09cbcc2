/*
 * Edits one DrawLine's element through WinForms controls. SetObject stores the line and its
 * KMDElement, then copies thickness and transparency into the controls. Each control's event
 * handler writes its value back to that same KMDElement and refreshes drawArea, so the drawing
 * shows the change at once. Colour reaches the element by two routes: a ColorDialog behind the
 * button and a colour combo box, both writing lineColor.
 */
using System;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;
using static AltaNex.NET.KMDCreate;

namespace DrawTools
{
    /// <summary>
    /// Panel that edits the thickness, colour and transparency of one line element and redraws the
    /// drawing area after each change.
    /// </summary>
    public class CellLinePropertyArea : PropertyArea
    {
        private GroupBox linePropertyGroupBox;
        private System.Windows.Forms.NumericUpDown lineThicknessNumericUpDown;
        private System.Windows.Forms.Label label1; 
        private System.Windows.Forms.Button lineColorButton;
        private Label lineTransparencyLbl;
        private HScrollBar lineTransparencyHSB;
        private ColorDialog rectangleColorDialog;
        private AltaNex.ColorComboBox linecolorComboBox;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The line being edited; KMDElement always holds this line's element after SetObject.
        /// </summary>
        private DrawLine drawRectangle = null;

        #region Constructoren
        public CellLinePropertyArea(DrawArea drawAreaArg, DrawLine drawRectArg)
        {
            // Must run first, since ConvertObjectToView writes into these controls and they are
            // null until created.
            InitializeComponent();

            drawArea = drawAreaArg;
            // drawArea must be set before SetObject, because ConvertObjectToView refreshes it.
            SetObject(drawRectArg);
            // Set after SetObject so that KMDElement already belongs to the passed line.
            linecolorComboBox.Color = this.KMDElement.lineColor;
        }

        /// <summary>
        /// Setting the NumericUpDown to a new value raises ValueChanged, which writes the value
        /// back to the element and refreshes; setting the scroll bar's Value in code does not raise
        /// Scroll.
        /// </summary>
        private void ConvertObjectToView()
        {

            // The control's Minimum is 1, so a stored thickness below 1 makes this assignment
            // throw.
            lineThicknessNumericUpDown.Value = (decimal)KMDElement.PLINE_TN;
            // For a transparency of 30 the label reads "Transparantie 30%".
            lineTransparencyLbl.Text = "Transparantie " + KMDElement.lineColorTransparency + "%";
            // The bar's Maximum is 109, so a stored transparency above 109 makes this assignment
            // throw.
            lineTransparencyHSB.Value = KMDElement.lineColorTransparency;
            drawArea.Refresh();
        }

        #endregion
        #region PropertyArea methodes

        public override object GetObject()
        {
            return drawRectangle;
        }

        /// <summary>
        /// Replaces the edited line and its element, then reloads every control from it.
        /// </summary>
        public override void SetObject(object drawRectangleArg)
        {
            // A non-DrawLine argument makes this cast throw InvalidCastException, and a null one
            // fails on the next line.
            drawRectangle = (DrawLine)drawRectangleArg;
            KMDElement = drawRectangle.KMDElement;
            ConvertObjectToView();
        }


        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.linePropertyGroupBox = new System.Windows.Forms.GroupBox();
            this.linecolorComboBox = new AltaNex.ColorComboBox(components);
            this.lineTransparencyLbl = new System.Windows.Forms.Label();
            this.lineTransparencyHSB = new System.Windows.Forms.HScrollBar();
            this.lineThicknessNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.lineColorButton = new System.Windows.Forms.Button();
            this.rectangleColorDialog = new System.Windows.Forms.ColorDialog();
            this.linePropertyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lineThicknessNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // linePropertyGroupBox
            // 
            this.linePropertyGroupBox.Controls.Add(this.linecolorComboBox);
            this.linePropertyGroupBox.Controls.Add(this.lineTransparencyLbl);
            this.linePropertyGroupBox.Controls.Add(this.lineTransparencyHSB);
            this.linePropertyGroupBox.Controls.Add(this.lineThicknessNumericUpDown);
            this.linePropertyGroupBox.Controls.Add(this.label1);
            this.linePropertyGroupBox.Controls.Add(this.lineColorButton);
            this.linePropertyGroupBox.Location = new System.Drawing.Point(3, 3);
            this.linePropertyGroupBox.Name = "linePropertyGroupBox";
            this.linePropertyGroupBox.Size = new System.Drawing.Size(563, 125);
            this.linePropertyGroupBox.TabIndex = 17;
            this.linePropertyGroupBox.TabStop = false;
            this.linePropertyGroupBox.Text = "Lijn eigenschappen";
            // 
            // linecolorComboBox
            // 
            this.linecolorComboBox.Color = System.Drawing.Color.Empty;
            this.linecolorComboBox.CustomColors = null;
            this.linecolorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.linecolorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.linecolorComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linecolorComboBox.FormattingEnabled = true;
            this.linecolorComboBox.Items.AddRange(new object[] {
            "Color"});
            this.linecolorComboBox.Location = new System.Drawing.Point(120, 58);
            this.linecolorComboBox.Name = "linecolorComboBox";
            this.linecolorComboBox.Size = new System.Drawing.Size(155, 39);
            this.linecolorComboBox.TabIndex = 30;
            this.linecolorComboBox.SelectedIndexChanged += new System.EventHandler(linecolorComboBox_SelectedIndexChanged);
            this.linecolorComboBox.SelectedColorChanged += new System.EventHandler(this.LinecolorComboBox_SelectedColorChanged);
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
            this.lineColorButton.MouseHover += new System.EventHandler(lineColorButton_MouseHover);
            // 
            // CellLinePropertyArea
            // 
            this.Controls.Add(this.linePropertyGroupBox);
            this.Name = "CellLinePropertyArea";
            this.Size = new System.Drawing.Size(569, 131);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.lineTransparencyHSB_Scroll);
            this.linePropertyGroupBox.ResumeLayout(false);
            this.linePropertyGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lineThicknessNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Opens the colour dialog on the element's current colour, saves the custom colours and
        /// applies the chosen colour.
        /// </summary>
        private void lineColorButton_Click(object sender, System.EventArgs e)
        {
            rectangleColorDialog.Color = KMDElement.lineColor;
            // The dialog reads and writes the shared custom colours, so colours added here are
            // offered again next time.
            rectangleColorDialog.CustomColors = KmdConfig.CustomColors;
            // Blocks until the user closes the dialog.
            rectangleColorDialog.ShowDialog();
            KmdConfig.CustomColors = rectangleColorDialog.CustomColors;
            // The dialog's colour is applied whatever button closed it.
            KMDElement.lineColor = rectangleColorDialog.Color;
            drawArea.Refresh();
        }

        private void lineThicknessNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Cast truncates any fraction, though with the default zero decimal places the control
            // only gives whole numbers.
            KMDElement.PLINE_TN = (int)lineThicknessNumericUpDown.Value;
            drawArea.Refresh();
        }
        
        private void lineColorButton_MouseHover(object sender, EventArgs e)
        {
            lineColorButton.Focus();
        }

        /// <summary>
        /// The panel's own Scroll event is also wired here; the handler reads the bar's Value
        /// rather than the event args, so either sender gives the same result. With the default
        /// LargeChange of 10, dragging reaches at most 109 - 10 + 1 = 100.
        /// </summary>
        private void lineTransparencyHSB_Scroll(object sender, ScrollEventArgs e)
        {
            KMDElement.lineColorTransparency = lineTransparencyHSB.Value;
            lineTransparencyLbl.Text = "Transparantie " + KMDElement.lineColorTransparency + "%";
            drawArea.Refresh();
        }

        /// <summary>
        /// Only writes a trace line; the element's colour is set by the SelectedColorChanged
        /// handler instead.
        /// </summary>
        private void linecolorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("Changed");
        }

        /// <summary>
        /// The picker writes straight to the element, next to the dialog route behind the colour
        /// button.
        /// </summary>
        private void LinecolorComboBox_SelectedColorChanged(object sender, EventArgs e)
        {
            KMDElement.lineColor = this.linecolorComboBox.Color;
            drawArea.Refresh();
        }
    }
}
