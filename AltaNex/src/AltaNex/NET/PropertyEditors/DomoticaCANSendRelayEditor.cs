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
    /// A <see cref="System.Drawing.Design.UITypeEditor"/> to edit and paint <see cref="DomoticaCANSendRelay"/>s.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.DropDown"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="DomoticaCANSendRelayEditorUserControl"/>.
    /// In the <see cref="UITypeEditor.EditValue"/> the editor is first preset to the value it shall be editing and
    /// must get an <see cref="IWindowsFormsEditorService"/> from the passed in <paramref name="provider"/>.
    /// Next the <see cref="DomoticaCANSendRelayEditorUserControl"/> gets passed to the editor service and is shown as a dropdown.
    /// As soon as <see cref="IWindowsFormsEditorService.DropDownControl"/> returns, it's time to close and return the value.
    /// The <see cref="DomoticaCANSendRelayEditorUserControl"/> has been edited by the user, but the new value must be checked
    /// if the user finished the editing with an OK or cancelled it.
    /// Now the new value can be returned if OK was pressed.
    /// </remarks>
    public class DomoticaCANSendRelayEditor : UITypeEditor
    {
        /// <summary>
        /// Shared by every edit and created on first use through the Control property.
        /// </summary>
        [NonSerialized] private static DomoticaCANSendRelayEditorUserControl _control;

        private static DomoticaCANSendRelayEditorUserControl Control
        {
            get
            {
                // The CloseRequested handler is attached only on creation, so it is never
                // subscribed twice.
                if (_control == null)
                {
                    _control = new DomoticaCANSendRelayEditorUserControl {BackColor = Color.FromKnownColor(KnownColor.Control)};
                    _control.CloseRequested += _control_CloseRequested;
                }
                return _control;
            }
        }

        /// <summary>
        /// The <see cref="IWindowsFormsEditorService"/> to show the <see cref="DomoticaCANSendRelayEditorUserControl"/> with.
        /// </summary>
        private static IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// This lets the control end its own drop-down; the check skips calls made while the
        /// control is hidden or before the first edit has obtained a service.
        /// </summary>
        private static void _control_CloseRequested()
        {
            if (_control.Visible && _editorService != null) _editorService.CloseDropDown();
        }

        /// <summary>
        /// Gets the <see cref="UITypeEditorEditStyle"/> to be used when the type editor will edit a value.
        /// </summary>
        /// <returns>
        /// This returns the <see cref="UITypeEditorEditStyle.DropDown"/> enumeration value to indicate the type of editing
        /// interface offered by this editor.
        /// </returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain
        /// additional context information.</param>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Shown as a drop-down under the grid row rather than in a separate dialog.
            return UITypeEditorEditStyle.DropDown;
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

            // A value of another type becomes null and is passed to the control as null.
            var data = value as DomoticaCANSendRelay;

            // Set before the drop-down opens so the shared control shows the value being edited
            // rather than the one from the previous edit.
            Control.DomoticaCANSendRelay = data;

            // Blocks until the drop-down closes, either through CloseRequested or when the user
            // clicks elsewhere.
            _editorService.DropDownControl(Control);

            // Without OK the incoming object, or null, is returned unchanged.
            if (Control.Result == DialogResult.OK)
                data = Control.DomoticaCANSendRelay;

            return data;
        }

        public override bool IsDropDownResizable
        {
            get
            {
                // The drop-down keeps the control's own size.
                return false;
            }
        }
    }
}
