using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using AltaNex.NET.DataStructure;
using log4net;
using Font = AltaNex.NET.DataStructure.Font;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="UITypeEditor"/> to edit and paint <see cref="Font"/>s.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.Modal"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="FontEditorControl"/>.
    /// In the <see cref="UITypeEditor.EditValue"/> the editor is first preset to the <see cref="Font"/> it shall be editing and
    /// must get an <see cref="IWindowsFormsEditorService"/> from the passed in <paramref name="provider"/>.
    /// Next the <see cref="FontEditorControl"/> gets passed to the editor service and is shown as a dialog.
    /// As soon as <see cref="IWindowsFormsEditorService.ShowDialog"/> returns, it's time to close and return the value.
    /// The <see cref="FontEditorControl"/> has been edited by the user, but the new value must be checked if the user
    /// finished the editing with an OK or cancelled it.
    /// Now the value (a <see cref="Font"/>) can be returned if OK was pressed.
    /// </remarks>
    internal class FontEditor : UITypeEditor
    {
        /// <summary>
        /// Gets the singleton of the actual <see cref="FontEditorControl"/>.
        /// </summary>
        /// <value>The singleton of <see cref="FontEditorControl"/> the editor uses.</value>
        private static FontEditorControl Control
        {
            get
            {
                // Created once and shared by every edit; the CloseRequested handler is attached
                // only here, so it is never subscribed twice.
                if (_control == null)
                {
                    _control = new FontEditorControl {BackColor = Color.FromKnownColor(KnownColor.Control)};
                    _control.CloseRequested += _control_CloseRequested;
                }
                return _control;
            }
        }

        /// <summary>
        /// The <see cref="IWindowsFormsEditorService"/> to show the <see cref="FontEditorControl"/> with.
        /// </summary>
        private static IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// Backing field of the Control property; still null until the first edit reads Control.
        /// </summary>
        private static FontEditorControl _control = null;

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
            // here creates the shared control on the first edit, so _control is non-null in the
            // lines below. The form is 100 pixels larger than the control in each direction.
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
            // The control closes the holder form itself, and keeps the incoming value for Cancel.
            _control.parentForm = _holderForm;
            _control._oldValue = value;

            // A control has a single parent, so this moves it out of the form used in the previous
            // edit.
            _holderForm.Controls.Add(Control);
            // Blocks until the holder form is closed.
            _editorService.ShowDialog(_holderForm);

            //Check for proper value first
            var font = value as Font;
            // A value that is not a Font is replaced by a new default one, so a non-null Font is
            // returned even when the dialog is cancelled.
            if (font == null)
            {
                //Assume the previous instance is not pointed to anymore
                //and so this object can be garbage collected
                font = new Font();
            }
            if (Control.Result == DialogResult.OK)
            {
                // On OK the object from Control.Font is returned in place of the incoming one, so
                // the caller receives a different reference.
                font = Control.Font;

            }
            return font;
        }
        public override bool IsDropDownResizable
        {
            get { return true; }
        }
    }
}
