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
    /// A <see cref="UITypeEditor"/> to edit and paint <see cref="Background"/>s.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.Modal"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="BackgroundEditorControl"/>.
    /// In the <see cref="UITypeEditor.EditValue"/> the editor is first preset to the <see cref="Background"/> it shall be editing and
    /// must get an <see cref="IWindowsFormsEditorService"/> from the passed in <paramref name="provider"/>.
    /// Next the <see cref="BackgroundEditorControl"/> gets passed to the editor service and is shown as a dialog.
    /// As soon as <see cref="IWindowsFormsEditorService.ShowDialog"/> returns, it's time to close and return the value.
    /// The <see cref="BackgroundEditorControl"/> has been edited by the user, but the new value must be checked if the user
    /// finished the editing with an OK or cancelled it.
    /// Now the value (a <see cref="Background"/>) can be returned if OK was pressed.
    /// </remarks>
    internal class BackgroundEditor : UITypeEditor
    {
        /// <summary>
        /// The <see cref="IWindowsFormsEditorService"/> to show the <see cref="BackgroundEditorControl"/> with.
        /// </summary>
        private static IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// Gets the singleton of the actual <see cref="BackgroundEditorControl"/>.
        /// </summary>
        /// <value>The singleton of <see cref="BackgroundEditorControl"/> the editor uses.</value>
        private static BackgroundEditorControl Control
        {
            // Created once and shared by every edit; the CloseRequested handler is attached only
            // here, so it is never subscribed twice.
            get
            {
                if (_control == null)
                {
                    _control = new BackgroundEditorControl {BackColor = Color.FromKnownColor(KnownColor.Control)};
                    _control.CloseRequested += _control_CloseRequested;
                }
                return _control;
            }
        }

        private static BackgroundEditorControl _control = null;

        /// <summary>
        /// Replaced by a new form on every EditValue call.
        /// </summary>
        private static Form _holderForm = null;

        public override bool IsDropDownResizable
        {
            get { return true; }
        }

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

            // The editor service comes from this edit's provider. Reading
            // Control.Width here creates the shared control on the first edit, so _control is
            // non-null in the lines below. The holder form is 100 pixels larger than the control
            // in each direction.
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
            // The control needs the holder form so its OK and Cancel buttons can close it, and the
            // incoming value so Cancel can restore the previous colour.
            _control.parentForm = _holderForm;
            _control._oldValue = value;
            
            // A control has a single parent, so adding it to the new form moves it out of the form
            // used in the previous edit.
            _holderForm.Controls.Add(Control);
            if (value is Background) { Control.Color = ((Background)value).Color; Control.Transparent = ((Background)value).Transparent; }
            // Blocks until the holder form is closed.
            _editorService.ShowDialog(_holderForm);
            
            //Check for proper value first
            var background = value as Background;
            // A value that is not a Background is replaced by a new default one, so a non-null
            // Background is always returned.
            if (background == null)
            {
                //Assume the previous instance is not pointed to anymore
                //and so this object can be garbage collected
                background = new Background();
            }
            // On any result other than OK the incoming object is returned unchanged; on OK that
            // same instance is modified in place.
            if (Control.Result == DialogResult.OK)
            {
                background.Color = Control.Color;
                // Reading Transparent after OK commits the choice that was pending in the control.
                background.Transparent = Control.Transparent;

            }
            return background;
        }
    }
}
