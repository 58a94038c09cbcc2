/*
 * Lets the user pick from Images, which the caller sets, showing a zoomed preview and the
 * picture's size. SelectImageContentFile maps the requested image onto an entry of Images, first
 * by reference and then by file path or hash, and rebuilds the list. OnEditStarted rebuilds it
 * again, so the list matches Images as it is when the edit opens. Every selection change reloads
 * the preview through ShowPreview, which releases the previous bitmap. Callers read the choice
 * from SelectedImage, and double-clicking an entry finishes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Picks one of the document's images, with a preview of the selected one.
    /// </summary>
    public class ImageContentEditorControl : EditorUserControl
    {
        #region Fields

        private ListBox lstImages;
        private PictureBox picPreview;
        private Label lblInfo;
        /// <summary>
        /// The image FillList selects. It can be an object outside Images, which FillList then puts
        /// at the top of the list.
        /// </summary>
        private ImageContentFile _selected = null;

        #endregion

        public ImageContentEditorControl()
        {
            SuspendLayout();
            lstImages = new ListBox { Location = new Point(8, 8), Size = new Size(200, 264), IntegralHeight = false };
            picPreview = new PictureBox { Location = new Point(216, 8), Size = new Size(200, 200), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle, BackColor = Color.White };
            lblInfo = new Label { Location = new Point(216, 214), Size = new Size(200, 54) };
            lstImages.SelectedIndexChanged += lstImages_SelectedIndexChanged;
            // A double-click with nothing selected does nothing, so only a real choice can finish
            // the edit.
            lstImages.DoubleClick += (sender, e) => { if (lstImages.SelectedItem != null) Finish(DialogResult.OK); };
            Controls.AddRange(new Control[] { lstImages, picPreview, lblInfo });
            CreateFinishButton(DialogResult.Cancel, 260, 280);
            CreateFinishButton(DialogResult.OK, 341, 280);
            Name = "ImageContentEditorControl";
            Size = new Size(424, 311);
            ResumeLayout(false);
        }

        #region Properties

        /// <summary>
        /// The images to choose from (the document's images).
        /// </summary>
        public IEnumerable<ImageContentFile> Images { get; set; }

        /// <summary>
        /// The image selected in the list, or null.
        /// </summary>
        public ImageContentFile SelectedImage
        {
            get { return lstImages.SelectedItem as ImageContentFile; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Selects the given image: the same object, else the image with the same file or content.
        /// </summary>
        public void SelectImageContentFile(ImageContentFile imageArg)
        {
            // With no match the given object itself is kept. For example, an image with a path and
            // hash unknown to Images still shows, as the first list entry.
            _selected = FindImage(imageArg) ?? imageArg;
            FillList();
        }

        private ImageContentFile FindImage(ImageContentFile imageArg)
        {
            if (imageArg == null || Images == null) return null;
            // The reference pass runs first, so the exact object wins over another entry that
            // merely shares its path or hash.
            foreach (ImageContentFile image in Images)
                if (image == imageArg) return image;
            // Paths compare case-insensitively. An entry with an empty path or hash never matches
            // on that field, so two images that both lack a hash are not treated as equal.
            foreach (ImageContentFile image in Images)
                if (image != null && ((!string.IsNullOrEmpty(image.FilePath) && string.Equals(image.FilePath, imageArg.FilePath, StringComparison.OrdinalIgnoreCase))
                    || (!string.IsNullOrEmpty(image.Hash) && image.Hash == imageArg.Hash)))
                    return image;
            return null;
        }

        private void FillList()
        {
            lstImages.BeginUpdate();
            lstImages.Items.Clear();
            if (Images != null)
                foreach (ImageContentFile image in Images)
                    if (image != null) lstImages.Items.Add(image);
            // Inserting at index 0 keeps an outside image visible at the top rather than mixed in
            // among the document's images.
            if (_selected != null && !lstImages.Items.Contains(_selected)) lstImages.Items.Insert(0, _selected);
            lstImages.EndUpdate();
            // After Clear nothing is selected, so selecting null leaves the index unchanged and
            // raises no event. ShowPreview is therefore called directly to refresh the label.
            lstImages.SelectedItem = _selected;
            ShowPreview();
        }

        protected override void OnEditStarted()
        {
            FillList();
        }

        private void lstImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowPreview();
        }

        private void ShowPreview()
        {
            // The old bitmap is disposed only after the PictureBox holds the new one, so the box
            // never paints a disposed image.
            Image old = picPreview.Image;
            ImageContentFile image = SelectedImage;
            picPreview.Image = image != null ? image.GetImage() : null;
            if (old != null) old.Dispose();
            // There are three cases: nothing selected, a selection whose GetImage returned null,
            // or the list text followed by the width and height of the loaded picture.
            lblInfo.Text = image == null ? "Geen afbeelding gekozen" : picPreview.Image == null ? image.ListText + "\n(bestand niet gevonden)"
                : string.Format("{0}\n{1} x {2}", image.ListText, picPreview.Image.Width, picPreview.Image.Height);
        }

        #endregion
    }
}
