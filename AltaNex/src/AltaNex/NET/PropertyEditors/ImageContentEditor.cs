using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


using AltaNex.NET.DataStructure;
using log4net;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="System.Drawing.Design.UITypeEditor"/> to edit and paint <see cref="ImageContentFile"/>s.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.Modal"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="ImageContentEditorControl"/>.
    /// In the <see cref="UITypeEditor.EditValue"/> the editor must get an <see cref="IWindowsFormsEditorService"/>
    /// from the passed in <paramref name="provider"/>.
    /// Next the <see cref="ImageContentEditorControl"/> gets passed to the editor service and is shown as a dialog.
    /// As soon as <see cref="IWindowsFormsEditorService.ShowDialog"/> returns, it's time to close and return the value.
    /// The <see cref="ImageContentEditorControl"/> has been edited by the user, but the new value must be checked if the user
    /// finished the editing with an OK or cancelled it.
    /// Now the value (a <see cref="Image"/> file) can be returned if OK was pressed.
    /// </remarks>
    internal class ImageContentEditor : UITypeEditor
    {
        [NonSerialized] private static MainForm _form;

        /// <summary>
        /// Must be called before the control is first created: the document's images are handed to
        /// the control only at creation, so a later call does not reach an existing control.
        /// </summary>
        public static void SetMainForm(MainForm Form)
        {
            _form = Form;
        }

        /// <summary>
        /// Shared by every edit and created on first use through the Control property.
        /// </summary>
        [NonSerialized] private static ImageContentEditorControl _control;

        private static ImageContentEditorControl Control
        {
            get
            {
                if (_control == null)
                {
                    // The image list is taken from the main form's document once, here; switching
                    // documents later leaves the control with the first list.
                    _control = new ImageContentEditorControl();
                    // Each link is checked, so a missing form, document or image list leaves
                    // Images unset instead of throwing.
                    if (_form != null) if (_form.Document != null) if (_form.Document.Images != null) _control.Images = _form.Document.Images;
                    _control.BackColor = Color.FromKnownColor(KnownColor.Control);
                    // The CloseRequested handler is attached only on creation, so it is never
                    // subscribed twice.
                    _control.CloseRequested += _control_CloseRequested;
                }
                return _control;
            }
        }

        /// <summary>
        /// The <see cref="IWindowsFormsEditorService"/> to show the <see cref="ImageContentEditorControl"/> with.
        /// </summary>
        private static IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// Replaced by a new form on every EditValue call.
        /// </summary>
        private static Form _holderForm = null;

        /// <summary>
        /// Acts only while the control is shown and a service has been obtained; before the first
        /// edit the service is still null.
        /// </summary>
        private static void _control_CloseRequested()
        {
            if (_control.Visible && _editorService != null) _editorService.CloseDropDown();
        }

        /// <summary>
        /// Gets the <see cref="UITypeEditorEditStyle"/> to be used when the type editor will edit a value.
        /// </summary>
        /// <returns>
        /// As an example this returns the <see cref="UITypeEditorEditStyle.Modal"/> enumeration value to indicate the type of editing
        /// interface offered by this editor. In this case a modal directory of color will be shown.
        /// </returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain
        /// additional context information.</param>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// edits the specified <paramref name="value"/> using the mechanism this editor provides.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services may be obtained.</param>
        /// <param name="value">The object to be edited.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            //Get the service
            _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // The editor service comes from this edit's provider. Reading Control.Width
            // here creates the shared control on the first edit. The form is 100 pixels larger
            // than the control in each direction.
            _holderForm = new Form()
            {
                ShowInTaskbar = false,
                Width = Control.Width + 100,
                Height = Control.Height + 100,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                MinimizeBox = false,
                MaximizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                Parent = null,
                TopLevel = true
            };
            // A value of another type becomes null here.
            var imageContentFile = value as ImageContentFile;

            // The current document's images, with the current value preselected.
            if (_form != null && _form.Document != null && _form.Document.Images != null) Control.Images = _form.Document.Images;
            Control.SelectImageContentFile(imageContentFile);

            // A control has a single parent, so this moves it out of the form used in the previous
            // edit.
            _holderForm.Controls.Add(Control);
            // Blocks until the holder form is closed.
            _editorService.ShowDialog(_holderForm);

            if (Control.Result == DialogResult.OK)
            {
                //Update the Element here
                var element = context != null ? context.Instance as Element : null;

                if (element != null) element.Image = Control.SelectedImage;
                imageContentFile = Control.SelectedImage;
            }
            // Without OK the incoming value is returned.
            return imageContentFile;
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }
    }
}
