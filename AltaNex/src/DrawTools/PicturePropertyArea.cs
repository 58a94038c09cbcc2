/*
 * Shows and edits how a picture or symbol element on a DrawRectangle is sized, aligned and
 * combined with text. SetObject binds the rectangle, takes its KMDElement, puts the current values
 * into the three combo boxes and subscribes to the element's UpdatePictureAlignment and
 * UpdatePictureSize events; Close removes those subscriptions. Each combo handler casts the
 * selected index to its enum and writes it to KMDElement, and in cell edit mode also to KMDCell.
 * It then flags the enclosing PropertyArea as modified and refreshes the drawing. Changes made
 * elsewhere come back through UpdatePictureAlignment and UpdatePictureSize.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    internal partial class PicturePropertyArea : PropertyArea
    {
        /// <summary>
        /// The edited shape; GetObject returns it and SetObject replaces it.
        /// </summary>
        private DrawRectangle drawRectangle;
        private ElementType activeElementType;
        /// <summary>
        /// Only EditMode.CellPropertyEdit makes the handlers also copy choices into KMDCell.
        /// </summary>
        private EditMode editMode;

        /// <summary>
        /// Builds the controls only; the menus stay empty and no object is bound.
        /// </summary>
        public PicturePropertyArea()
        {
            InitializeComponent();
        }

        public PicturePropertyArea(DrawRectangle drawRectangleArg, DrawArea drawAreaArg, EditMode editModeArg, ElementType elementTypeArg)
        {
            InitializeComponent();
            // Layout 0 keeps the designer positions and only cuts the height to 40.
            PositionElements(0);
            InitPictureSizeMenu();
            InitPictureAlignmentMenu();
            InitPictureModeMenu(); 
            // drawArea must be set before SetObject, because ConvertObjectToView ends in
            // UpdatePictureRectangle, which calls drawArea.Refresh.
            drawArea = drawAreaArg;
            editMode = editModeArg;

            SetObject(drawRectangleArg);
        }


        /// <summary>
        /// Detaches the handlers added in ConvertObjectToView, so the element's events no longer
        /// call into this closed panel.
        /// </summary>
        public override void Close()
        {
            KMDElement.UpdatePictureAlignment -= UpdatePictureAlignment;
            KMDElement.UpdatePictureSize -= UpdatePictureSize;
            base.Close();
        }

        /// <summary>
        /// Setting Text to a description that matches an item selects that item. This can raise
        /// SelectedIndexChanged, so the menus must already be filled and KMDElement already set.
        /// </summary>
        private void ConvertObjectToView()
        {
            pictureAlignmentCmb.Text = KMDElement.GetPictureAlignment().GetDescription();
            pictureSizeCmb.Text = KMDElement.GetPictureSizeMode().GetDescription();
            pictureModeCmb.Text = KMDElement.GetPictureMode().GetDescription();
            KMDElement.UpdatePictureAlignment += UpdatePictureAlignment;
            KMDElement.UpdatePictureSize += UpdatePictureSize;
            UpdatePictureRectangle();
        }

        public override object GetObject()
        {
            return drawRectangle;
        }

        public override void SetObject(object drawRectangleArg)
        {
            // Throws InvalidCastException if the argument is not a DrawRectangle.
            drawRectangle = (DrawRectangle) drawRectangleArg;
            KMDElement = drawRectangle.KMDElement;
            ConvertObjectToView();
        }

        private void UpdatePictureRectangle()
        {
            // The rectangle is recomputed unless both alignment and size mode are Manual. For
            // example, Manual alignment with a non-Manual size is still recomputed. The redraw
            // happens in every case.
            if (KMDElement.GetPictureAlignment() != Alignment.Manual ||
                KMDElement.GetPictureSizeMode() != PictureSizeMode.Manual)
                drawRectangle.Rectangle =
                    KMDElement.DeterminePictureRectangle(drawArea.cellZoomFactor, drawRectangle.Rectangle);                
            drawArea.Refresh();
        }

        
        /// <summary>
        /// Layout 1 moves the mode row to a second line and uses a 343x75 panel; other numbers
        /// change nothing.
        /// </summary>
        private void PositionElements(int layoutNrArg)
        {
            if (layoutNrArg == 0)
            {
                Size = new Size(518, 40);
            }
            else if (layoutNrArg == 1)
            {
                label1.Location = new Point(18, 18);
                pictureSizeCmb.Location = new Point(64, 15);
                label2.Location = new Point(171, 18);
                pictureAlignmentCmb.Location = new Point(213, 15);
                label3.Location = new Point(17, 54);
                pictureModeCmb.Location = new Point(64, 51);             
                Size = new Size(343, 75);
            }
        }

       

        

        private void InitPictureAlignmentMenu()
        {
            pictureAlignmentCmb.Items.Clear();
            // The handlers cast SelectedIndex straight to the enum, so the position of each item
            // here decides which enum value it stands for.
            var array = typeof (Alignment).GetUserChoosableValues();    
            foreach (string str in array)
            {
                var d = typeof(Alignment).GetEnumDescription(str);
                pictureAlignmentCmb.Items.Add(d);
            }
        }
        private void InitPictureSizeMenu()
        {
            pictureSizeCmb.Items.Clear();
            // Same index-to-enum mapping as the alignment menu, used by
            // pictureSizeCmb_SelectedIndexChanged.
            var array = typeof(PictureSizeMode).GetUserChoosableValues();
            foreach (string str in array)
            {
                var d = typeof(PictureSizeMode).GetEnumDescription(str);
                pictureSizeCmb.Items.Add(d);
            }
        }

        private void InitPictureModeMenu()
        {
            pictureModeCmb.Items.Clear();
            // Same index-to-enum mapping, used by pictureModeCmb_SelectedIndexChanged.
            var array = typeof(PictureMode).GetUserChoosableValues();
            foreach (string str in array)
            {
                var d = typeof(PictureMode).GetEnumDescription(str);
                pictureModeCmb.Items.Add(d);
            }
        }

        private void TextPropertyArea_MouseEnter(object sender, EventArgs e)
        {

        }


        private void pictureAlignmentCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            KMDElement.PictureAlignment = (Alignment?) pictureAlignmentCmb.SelectedIndex;
            // In cell edit mode the choice is also stored on the cell, in its picture or symbol
            // field by element type; other element types update only the element.
            if (editMode == EditMode.CellPropertyEdit && KMDCell != null)
            {
                if (KMDElement.Type == ElementType.PictureFromFile)
                    KMDCell.PictureAlignment = (Alignment?) pictureAlignmentCmb.SelectedIndex;
                else if (KMDElement.Type == ElementType.SymbolFromFile)
                    KMDCell.SymbolAlignment = (Alignment?) pictureAlignmentCmb.SelectedIndex;
            }
            // The control two levels up is cast to PropertyArea and marked modified; the cast
            // throws if it is some other type.
            if (this.Parent != null)
            {
                if (Parent.Parent != null)
                    ((PropertyArea)Parent.Parent).madeModification = true;
            }
            UpdatePictureRectangle();
        }

        public void UpdatePictureAlignment(object sender, EventArgs e)
        {
            // The handler is detached while Text is set, so an update coming from the element is
            // not written back or counted as a user change.
            pictureAlignmentCmb.SelectedIndexChanged -= pictureAlignmentCmb_SelectedIndexChanged;
            pictureAlignmentCmb.Text = KMDElement.GetPictureAlignment().GetDescription();
            pictureAlignmentCmb.SelectedIndexChanged += pictureAlignmentCmb_SelectedIndexChanged;
        }
        public void UpdatePictureSize(object sender, EventArgs e)
        {
            pictureSizeCmb.SelectedIndexChanged -= pictureSizeCmb_SelectedIndexChanged;
            pictureSizeCmb.Text = KMDElement.GetPictureSizeMode().GetDescription();
            pictureSizeCmb.SelectedIndexChanged += pictureSizeCmb_SelectedIndexChanged;
        }


        /// <summary>
        /// Unlike size and alignment, a mode change only redraws and does not recompute the
        /// rectangle.
        /// </summary>
        private void pictureModeCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            KMDElement.pictureMode = (PictureMode)pictureModeCmb.SelectedIndex;            
            if (editMode == EditMode.CellPropertyEdit && KMDCell != null)
            {
                if (KMDElement.Type == ElementType.PictureFromFile)
                    KMDCell.PictureMode = (PictureMode)pictureModeCmb.SelectedIndex;
                else if (KMDElement.Type == ElementType.SymbolFromFile)
                    KMDCell.SymbolMode = (PictureMode)pictureModeCmb.SelectedIndex; 
            }
            // Indexes 1 and 2 show the button that opens the text properties; any other mode hides
            // it.
            if (pictureModeCmb.SelectedIndex == 1 || pictureModeCmb.SelectedIndex == 2)
                selectTextPropsPB.Visible = true;
            else
                selectTextPropsPB.Visible = false;
            
            if (this.Parent != null)
            {
                if (Parent.Parent != null)
                    ((PropertyArea)Parent.Parent).madeModification = true;
            }
            drawArea.Refresh();
        }

        public void UpdatePictureTextPropertyArea()
        {
            // Assumes drawArea sits two levels inside a DrawToolsForm; the cast throws otherwise.
            var d = (DrawToolsForm)drawArea.Parent.Parent;
            // Does nothing when a cell is bound; otherwise it tells the form whether text goes
            // above or below the picture.
            if (KMDCell == null)
            {
                if (KMDElement.pictureMode == PictureMode.TextAbovePicture ||
                    KMDElement.pictureMode == PictureMode.TextBelowPicture)
                    d.UpdatePictureTextPropertyArea(true, this.drawRectangle);
                else
                    d.UpdatePictureTextPropertyArea(false, this.drawRectangle);
            }
        }

        private void pictureSizeCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            KMDElement.pictureSizeMode = (PictureSizeMode)pictureSizeCmb.SelectedIndex;
            if (editMode == EditMode.CellPropertyEdit && KMDCell != null)
            {
                if (KMDElement.Type == ElementType.PictureFromFile)
                    KMDCell.PictureSizeMode = (PictureSizeMode)pictureSizeCmb.SelectedIndex;
                else if (KMDElement.Type == ElementType.SymbolFromFile)
                    KMDCell.SymbolSizeMode = (PictureSizeMode)pictureSizeCmb.SelectedIndex; 
                
            }
            if (this.Parent != null)
            {
                if (Parent.Parent != null)
                    ((PropertyArea)Parent.Parent).madeModification = true;
            }
            UpdatePictureRectangle();
        }

        /// <summary>
        /// Opens the text property editor for this rectangle, using the same edit mode.
        /// </summary>
        private void selectTextPropsPB_Click(object sender, EventArgs e)
        {
            drawArea.Owner.EditTextProperties(drawRectangle, editMode);
        }
    }
}
