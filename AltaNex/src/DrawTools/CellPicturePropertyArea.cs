/*
 * Shows picture properties for a table cell inside a captioned group box on a property panel. The
 * constructor builds a nested PicturePropertyArea for the given drawing rectangle and hands it the
 * same cell. GetObject and SetObject expose that cell through the PropertyArea base contract.
 */
using System;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    public class CellPicturePropertyArea : PropertyArea
    {
        private GroupBox picturePropertyGroupBox;

        private AltaNex.NET.DataStructure.Cell KMDCell;

        private PicturePropertyArea picturePropertyArea = null;

        #region Constructoren
        public CellPicturePropertyArea(AltaNex.NET.DataStructure.Cell cellArg, DrawArea drawAreaArg, DrawRectangle drawRectArg, ElementType elementTypeArg, EditMode editModeArg)
        {
            // Must run before the nested area is added, since it creates picturePropertyGroupBox.
            InitializeComponent();

            drawArea = drawAreaArg;
            KMDElement = drawRectArg.KMDElement;
            KMDCell = cellArg;
            picturePropertyArea = new PicturePropertyArea(drawRectArg, drawAreaArg, editModeArg, elementTypeArg);
            picturePropertyArea.KMDCell = this.KMDCell;
            // Coordinates are relative to the group box, which becomes the parent in the next
            // line.
            picturePropertyArea.Location = new System.Drawing.Point(5,15);
            picturePropertyGroupBox.Controls.Add(picturePropertyArea);
        }

        private void ConvertObjectToView()
        {

        }

        #endregion

        #region PropertyArea methodes

        public override object GetObject()
        {
            return KMDCell;
        }

        public override void SetObject(object cellArg)
        {
            // A non-null argument that is not a Cell throws InvalidCastException, while null is
            // stored as is.
            KMDCell = (AltaNex.NET.DataStructure.Cell)cellArg;
            ConvertObjectToView();
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.picturePropertyGroupBox = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // picturePropertyGroupBox
            // 
            this.picturePropertyGroupBox.Location = new System.Drawing.Point(19, 12);
            this.picturePropertyGroupBox.Name = "picturePropertyGroupBox";
            this.picturePropertyGroupBox.Size = new System.Drawing.Size(525, 75);
            this.picturePropertyGroupBox.TabIndex = 17;
            this.picturePropertyGroupBox.TabStop = false;
            this.picturePropertyGroupBox.Text = "Afbeelding eigenschappen";
            // 
            // CellPicturePropertyArea
            // 
            this.Controls.Add(this.picturePropertyGroupBox);
            this.Name = "CellPicturePropertyArea";
            this.Size = new System.Drawing.Size(569, 100);
            this.Load += new System.EventHandler(this.CellPicturePropertyArea_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void CellPicturePropertyArea_Load(object sender, EventArgs e)
        {

        }
    }
}
