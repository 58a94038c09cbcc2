using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using log4net;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="System.Drawing.Design.UITypeEditor"/> to edit and paint <see cref="Color"/>s.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.Modal"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="ColorEditorControl"/>.
    /// In the <see cref="UITypeEditor.EditValue"/> the editor must get an <see cref="IWindowsFormsEditorService"/>
    /// from the passed in <paramref name="provider"/>.
    /// Next the <see cref="ColorEditorControl"/> gets passed to the editor service and is shown as a dialog.
    /// As soon as <see cref="IWindowsFormsEditorService.ShowDialog"/> returns, it's time to close and return the value.
    /// The <see cref="ColorEditorControl"/> has been edited by the user, but the new value must be checked if the user
    /// finished the editing with an OK or cancelled it.
    /// Now the new value (a <see cref="Color"/>) can be returned if OK was pressed.
    /// </remarks>
    internal class ColorEditor : UITypeEditor
    {
        /// <summary>
        /// Shared by every edit and created on first use through the Control property.
        /// </summary>
        [NonSerialized] private static ColorEditorControl _control;

        private static ColorEditorControl Control
        {
            get
            {
                // The CloseRequested handler is attached only on creation, so it is never
                // subscribed twice.
                if (_control == null)
                {
                    _control = new ColorEditorControl {BackColor = Color.FromKnownColor(KnownColor.Control)};
                    _control.CloseRequested += _control_CloseRequested;
                }
                return _control;
            }
        }

        /// <summary>
        /// The <see cref="IWindowsFormsEditorService"/> to show the <see cref="ColorEditorControl"/> with.
        /// </summary>
        private static IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// Replaced by a new form on every Color edit.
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
            //Check for proper value first
            if (value is Color)
            {

                //Get the service
                _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Reached only for Color values; anything else, including null, gets Color.Empty
                // without a dialog. Reading Control.Width creates the shared control on first use.
                // The form is 100 pixels larger than the control in each direction.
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
                // A control has a single parent, so this moves it out of the form used in the
                // previous edit.
                _holderForm.Controls.Add(Control);
                Control.Color = (Color)value;
                // Blocks until the holder form is closed.
                _editorService.ShowDialog(_holderForm);

                // Cancelling or closing the form without OK returns the incoming colour unchanged.
                object _ret = value;
                if (Control.Result == DialogResult.OK)
                {
                    _ret = Control.Color;
                }
                return _ret;
                
            }
            else return Color.Empty;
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
