/*
 * Edits a border's color, transparency, width and radius on top of the base color editor. Setting
 * Border copies its values into the base color state and a working copy. The sliders, number
 * boxes, color picker and transparency events then change the working copy and repaint the
 * preview. Reading Border after OK writes the width and radius from the working copy, and the
 * color and transparency from the base, into the bound border. Cancel puts back the border held in
 * _oldValue, and both buttons close parentForm, which test must set first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    public class BorderEditorControl : BackgroundEditorControl
    {
        private Label lblWidth;
        private TrackBar trkWidth;
        private TrackBar trkRadius;
        private NumericUpDown numWidth;
        private NumericUpDown numRadius;
        private Label lblRadius;

        /// <summary>
        /// The bound border. Setting Border or pressing Cancel replaces it, and reading Border
        /// after OK updates it in place, or creates it if it is null.
        /// </summary>
        private Border _border;
        /// <summary>
        /// Working copy edited by the controls; the bound border only changes when OK is read back.
        /// </summary>
        private Border _temporaryBorder = new Border();

        private void InitializeComponent()
        {
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblRadius = new System.Windows.Forms.Label();
            this.trkWidth = new System.Windows.Forms.TrackBar();
            this.trkRadius = new System.Windows.Forms.TrackBar();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.numRadius = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.trkRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).BeginInit();
            this.SuspendLayout();
            // 
            // chkTransparent
            // 
            this.chkTransparent.Location = new System.Drawing.Point(12, 215);
            // 
            // pnlPreview
            // 
            this.pnlPreview.Location = new System.Drawing.Point(15, 93);
            this.pnlPreview.Size = new System.Drawing.Size(129, 116);
            // 
            // trkRed
            // 
            this.trkRed.Location = new System.Drawing.Point(153, 93);
            this.trkRed.Size = new System.Drawing.Size(45, 116);
            // 
            // trkGreen
            // 
            this.trkGreen.Location = new System.Drawing.Point(209, 93);
            this.trkGreen.Size = new System.Drawing.Size(45, 116);
            // 
            // trkBlue
            // 
            this.trkBlue.Location = new System.Drawing.Point(270, 93);
            this.trkBlue.Size = new System.Drawing.Size(45, 116);
            // 
            // numRed
            // 
            this.numRed.Location = new System.Drawing.Point(154, 215);
            // 
            // numGreen
            // 
            this.numGreen.Location = new System.Drawing.Point(210, 215);
            // 
            // numBlue
            // 
            this.numBlue.Location = new System.Drawing.Point(270, 215);
            // 
            // lblRed
            // 
            this.lblRed.Location = new System.Drawing.Point(154, 77);
            // 
            // lblGreen
            // 
            this.lblGreen.Location = new System.Drawing.Point(209, 77);
            // 
            // lblBlue
            // 
            this.lblBlue.Location = new System.Drawing.Point(270, 77);
            // 
            // btnOK2
            // 
            this.btnOK2.Location = new System.Drawing.Point(252, 334);
            this.btnOK2.Click += new System.EventHandler(this.btnOK2_Click);
            // 
            // btnCancel2
            // 
            this.btnCancel2.Location = new System.Drawing.Point(168, 334);
            this.btnCancel2.Click += new System.EventHandler(this.btnCancel2_Click);
            // 
            // colorPicker
            // 
            this.colorPicker.Location = new System.Drawing.Point(9, 241);
            this.colorPicker.Size = new System.Drawing.Size(314, 87);
            // 
            // lblPreview
            // 
            this.lblPreview.Location = new System.Drawing.Point(12, 77);
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(6, 5);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(44, 13);
            this.lblWidth.TabIndex = 15;
            this.lblWidth.Text = "Breedte";
            // 
            // lblRadius
            // 
            this.lblRadius.AutoSize = true;
            this.lblRadius.Location = new System.Drawing.Point(6, 45);
            this.lblRadius.Name = "lblRadius";
            this.lblRadius.Size = new System.Drawing.Size(40, 13);
            this.lblRadius.TabIndex = 16;
            this.lblRadius.Text = "Radius";
            // 
            // trkWidth
            // 
            this.trkWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trkWidth.Location = new System.Drawing.Point(47, 0);
            this.trkWidth.Maximum = 30;
            this.trkWidth.Name = "trkWidth";
            this.trkWidth.Size = new System.Drawing.Size(216, 45);
            this.trkWidth.TabIndex = 17;
            this.trkWidth.ValueChanged += new System.EventHandler(this.Width_ValueChanged);
            // 
            // trkRadius
            // 
            this.trkRadius.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trkRadius.Location = new System.Drawing.Point(47, 40);
            this.trkRadius.Maximum = 30;
            this.trkRadius.Name = "trkRadius";
            this.trkRadius.Size = new System.Drawing.Size(216, 45);
            this.trkRadius.TabIndex = 18;
            this.trkRadius.ValueChanged += new System.EventHandler(this.Radius_ValueChanged);
            // 
            // numWidth
            // 
            this.numWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numWidth.Location = new System.Drawing.Point(270, 3);
            this.numWidth.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numWidth.Name = "numWidth";
            this.numWidth.Size = new System.Drawing.Size(55, 20);
            this.numWidth.TabIndex = 19;
            this.numWidth.ValueChanged += new System.EventHandler(this.Width_ValueChanged);
            // 
            // numRadius
            // 
            this.numRadius.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numRadius.Location = new System.Drawing.Point(270, 43);
            this.numRadius.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numRadius.Name = "numRadius";
            this.numRadius.Size = new System.Drawing.Size(53, 20);
            this.numRadius.TabIndex = 20;
            this.numRadius.ValueChanged += new System.EventHandler(this.Radius_ValueChanged);
            // 
            // BorderEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.trkWidth);
            this.Controls.Add(this.numRadius);
            this.Controls.Add(this.numWidth);
            this.Controls.Add(this.trkRadius);
            this.Controls.Add(this.lblRadius);
            this.Controls.Add(this.lblWidth);
            this.Name = "BorderEditorControl";
            this.Size = new System.Drawing.Size(330, 360);
            this.Controls.SetChildIndex(this.btnOK2, 0);
            this.Controls.SetChildIndex(this.numGreen, 0);
            this.Controls.SetChildIndex(this.numRed, 0);
            this.Controls.SetChildIndex(this.lblWidth, 0);
            this.Controls.SetChildIndex(this.numBlue, 0);
            this.Controls.SetChildIndex(this.btnCancel2, 0);
            this.Controls.SetChildIndex(this.lblRadius, 0);
            this.Controls.SetChildIndex(this.chkTransparent, 0);
            this.Controls.SetChildIndex(this.trkRadius, 0);
            this.Controls.SetChildIndex(this.numWidth, 0);
            this.Controls.SetChildIndex(this.numRadius, 0);
            this.Controls.SetChildIndex(this.trkWidth, 0);
            this.Controls.SetChildIndex(this.pnlPreview, 0);
            this.Controls.SetChildIndex(this.trkRed, 0);
            this.Controls.SetChildIndex(this.trkGreen, 0);
            this.Controls.SetChildIndex(this.trkBlue, 0);
            this.Controls.SetChildIndex(this.lblRed, 0);
            this.Controls.SetChildIndex(this.lblGreen, 0);
            this.Controls.SetChildIndex(this.lblBlue, 0);
            this.Controls.SetChildIndex(this.colorPicker, 0);
            this.Controls.SetChildIndex(this.lblPreview, 0);
            ((System.ComponentModel.ISupportInitialize)(this.trkRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public BorderEditorControl()
        {
            InitializeComponent();
            // The base-class events pass color picks and transparency toggles into the working
            // copy.
            this.ColorPicked += this.BorderEditorControl_ColorPicked;
            this.TransparencyChanged += this.BorderEditorControl_TransparencyChanged;
        }

        private void BorderEditorControl_TransparencyChanged(bool Transparent)
        {
            this._temporaryBorder.Transparent = Transparent;
            this.Refresh();
        }

        private void BorderEditorControl_ColorPicked(Color Color)
        {
            this._temporaryBorder.Color = Color;
            this.RefreshControlValues();
        }

        /// <summary>
        /// Stores the form that the OK and Cancel buttons close. Call it before either button is
        /// clicked, since both handlers call parentForm.Close.
        /// </summary>
        public void test(Form pf)
        {
            parentForm = pf;
        }

        public Border Border
        {
            get
            {
                // Only after OK are the edits copied into the returned border; otherwise the last
                // assigned or restored border is returned unchanged.
                if (Result == DialogResult.OK)
                {
                    if (this._border == null)
                        this._border = new Border();
                    // Color and transparency come from the base state rather than the working
                    // copy. The setter and the event handlers keep the two in step.
                    this._border.Color = this.Color;
                    this._border.Width = this._temporaryBorder.Width;
                    this._border.Radius = this._temporaryBorder.Radius;
                    this._border.Transparent = this.Transparent;
                }
                return this._border;
            }
            set
            {
                // A null border leaves the working copy as it was, so the sliders keep their
                // previous width and radius.
                if (value != null)
                {
                    // The base color and the working copy both take the new color, so the preview
                    // and the OK read-back start from the same value.
                    this.Color = value.Color;
                    this._temporaryBorder.Color = value.Color;
                    this._temporaryBorder.Width = value.Width;
                    this._temporaryBorder.Radius = value.Radius;
                    this._temporaryBorder.Transparent = value.Transparent;
                    this.Transparent = value.Transparent;
                }
                this._border = value;
                this.RefreshControlValues();
            }
        }

        public override void BeforeRefresh()
        {
            // Pushes the working copy's width and radius onto the trackbars. Where a value
            // differs, the trackbar's ValueChanged handler also brings its number box into line.
            base.BeforeRefresh();
            // TrackBar.Value throws if the stored width or radius lies outside 0..30.
            this.trkWidth.Value = this._temporaryBorder.Width;
            this.trkRadius.Value = this._temporaryBorder.Radius;
        }

        protected override void PaintPreview(Rectangle Rectangle, Graphics Graphics)
        {
            // Nothing is drawn for an empty area or a null Graphics.
            if (Rectangle != Rectangle.Empty && Graphics != null)
            {
                Graphics.FillRectangle(DataStructure.Common.BackgroundTransparencyBrush, Rectangle);
                if (this._temporaryBorder != null && !this._temporaryBorder.Transparent)
                {
                    var pos = 4;
                    // Shrinks the drawn frame by 4 pixels per side, e.g. a 129x116 area becomes
                    // 121x108, so the pen stays inside the preview.
                    Rectangle.Inflate(-pos, -pos);
                    Graphics.DrawRectangle(this._temporaryBorder.Pen, Rectangle);
                }
            }
        }

        private void Radius_ValueChanged(object sender, EventArgs e)
        {
            // The trackbar and number box each trigger this handler when set; the echo stops
            // because setting an unchanged Value raises no further event. Both share Maximum 30,
            // so either side's value fits the other.
            if (sender == this.trkRadius)
                this.numRadius.Value = this.trkRadius.Value;
            else
                this.trkRadius.Value = (int) this.numRadius.Value;
            // Read from the trackbar after syncing, so both senders store the same value in the
            // working copy.
            this._temporaryBorder.Radius = this.trkRadius.Value;
            this.Refresh();
        }

        /// <summary>
        /// Works like Radius_ValueChanged, for the width.
        /// </summary>
        private void Width_ValueChanged(object sender, EventArgs e)
        {
            if (sender == this.trkWidth)
                this.numWidth.Value = this.trkWidth.Value;
            else
                this.trkWidth.Value = (int)this.numWidth.Value;
            this._temporaryBorder.Width = this.trkWidth.Value;
            this.Refresh();
        }

        private void btnOK2_Click(object sender, EventArgs e)
        {
            // Only closes the form. The edits reach the bound border when Border is next read with
            // Result equal to OK.
            this.parentForm.Close();
        }

        private void btnCancel2_Click(object sender, EventArgs e)
        {
            // Assumes the old value is a Border or null; another type fails here before the form
            // closes.
            this._border = (Border) this._oldValue;
            // A null old value leaves the base color and transparency as edited, though Border
            // will return null.
            if (this._border != null)
            {
                this.Color = this._border.Color;
                this.Transparent = this._border.Transparent;
            }

            this.parentForm.Close();
        }
    }
}
