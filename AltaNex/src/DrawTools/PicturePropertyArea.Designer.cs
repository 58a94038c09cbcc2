namespace DrawTools
{
    internal partial class PicturePropertyArea
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.pictureAlignmentCmb = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureSizeCmb = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureModeCmb = new System.Windows.Forms.ComboBox();
            this.selectTextPropsPB = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.selectTextPropsPB)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(142, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Positie";
            // 
            // pictureAlignmentCmb
            // 
            this.pictureAlignmentCmb.FormattingEnabled = true;
            this.pictureAlignmentCmb.Location = new System.Drawing.Point(180, 15);
            this.pictureAlignmentCmb.MaxDropDownItems = 12;
            this.pictureAlignmentCmb.Name = "pictureAlignmentCmb";
            this.pictureAlignmentCmb.Size = new System.Drawing.Size(100, 21);
            this.pictureAlignmentCmb.TabIndex = 3;
            this.pictureAlignmentCmb.SelectedIndexChanged += new System.EventHandler(this.pictureAlignmentCmb_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Grootte";
            // 
            // pictureSizeCmb
            // 
            this.pictureSizeCmb.FormattingEnabled = true;
            this.pictureSizeCmb.Location = new System.Drawing.Point(55, 15);
            this.pictureSizeCmb.Name = "pictureSizeCmb";
            this.pictureSizeCmb.Size = new System.Drawing.Size(81, 21);
            this.pictureSizeCmb.TabIndex = 5;
            this.pictureSizeCmb.SelectedIndexChanged += new System.EventHandler(this.pictureSizeCmb_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(286, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Tekst";
            // 
            // pictureModeCmb
            // 
            this.pictureModeCmb.FormattingEnabled = true;
            this.pictureModeCmb.Location = new System.Drawing.Point(323, 15);
            this.pictureModeCmb.Name = "pictureModeCmb";
            this.pictureModeCmb.Size = new System.Drawing.Size(140, 21);
            this.pictureModeCmb.TabIndex = 7;
            this.pictureModeCmb.SelectedIndexChanged += new System.EventHandler(this.pictureModeCmb_SelectedIndexChanged);
            // 
            // selectTextPropsPB
            // 
            this.selectTextPropsPB.Image = global::KMD_Create.Properties.Resources.Text1;
            this.selectTextPropsPB.Location = new System.Drawing.Point(478, 13);
            this.selectTextPropsPB.Name = "selectTextPropsPB";
            this.selectTextPropsPB.Size = new System.Drawing.Size(28, 28);
            this.selectTextPropsPB.TabIndex = 8;
            this.selectTextPropsPB.TabStop = false;
            this.selectTextPropsPB.Click += new System.EventHandler(this.selectTextPropsPB_Click);
            // 
            // PicturePropertyArea
            // 
            this.Controls.Add(this.selectTextPropsPB);
            this.Controls.Add(this.pictureModeCmb);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureSizeCmb);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureAlignmentCmb);
            this.Controls.Add(this.label2);
            this.Name = "PicturePropertyArea";
            this.Size = new System.Drawing.Size(518, 75);
            this.MouseEnter += new System.EventHandler(this.TextPropertyArea_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.selectTextPropsPB)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox pictureAlignmentCmb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox pictureSizeCmb;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox pictureModeCmb;
        private System.Windows.Forms.PictureBox selectTextPropsPB;
    }
}
