using AltaNex.NET.DataStructure;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="System.Drawing.Design.UITypeEditor"/> to edit <see cref="IRefreshable"/> (<see cref="Document"/>) values.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.DropDown"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="RangeEditorControl"/> and adds an event handler to be informed about a new value of the
    /// <see cref="RangeEditorControl"/>. In this implementation of the <see cref="EditValue"/> the editor is first preset to the
    /// value it can edit and must getn an <see cref="IWindowsFormsEditorService"/> from the passed in <paramref name="provider"/>.
    /// Next the <see cref="RangeEditorControl"/> gets passed to the editor service and is shown as a dropdown. 
    /// As soon as <see cref="IWindowsFormsEditorService.DropDownControl"/> returns, it's time to close.
    /// The <see cref="RangeEditorControl"/> has been edited autonomously by the user, but the new value is delivered over
    /// <see cref="_control_ValueChanged"/> event handler.
    /// Updating the graphical prpgram by the new value has be done here from ther editor.
    /// </remarks>
    public class RangeEditor : UITypeEditor
    {
        /// <summary>
        /// Instance fields, unlike the static controls of the other editors, so each editor
        /// instance owns its own control and bounds.
        /// </summary>
        [NonSerialized]
        private RangeEditorControl _control;
        public RangeEditorControl Control
        {
            get
            {
                if (_control == null)
                {
                    _control = new RangeEditorControl();
                    _control.BackColor = Color.FromKnownColor(KnownColor.Control);
                    // The virtual bounds are read once, here; a subclass must return fixed values,
                    // since later changes never reach the control.
                    _control.Minimum = Minimum;
                    _control.Maximum = Maximum;
                    // Subscribed only on creation, so a control has exactly one handler.
                    _control.ValueChanged += _control_ValueChanged;
                }
                return _control;
            }
        }

        /// <summary>
        /// Target and property name of the current edit, used by the live refresh below; set again
        /// on every EditValue call.
        /// </summary>
        private IRefreshable _refreshableObject;
        private string _propertyName;

        /// <summary>
        /// The <see cref="IWindowsFormsEditorService"/> to show the <see cref="RangeEditorControl"/> with.
        /// </summary>
        private IWindowsFormsEditorService _editorService = null;

        /// <summary>
        /// Each change in the control is pushed straight to the edited object, so the document
        /// updates while the drop-down is still open, before EditValue returns.
        /// </summary>
        private void _control_ValueChanged(object Value)
        {
            // When the instance is not IRefreshable, the new value reaches it only through the
            // return value of EditValue.
            if (_refreshableObject != null) _refreshableObject.Refresh(_propertyName, Value);
        }

        /// <summary>
        /// Gets the <see cref="UITypeEditorEditStyle"/> to be used when the type editor will edit a value.
        /// </summary>
        /// <returns>As an example the <see cref="UITypeEditorEditStyle.DropDown"/> enumeration value is than set here</returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only int values open the drop-down.
            if (value is int)
            {
                // Preset before opening, so the drop-down starts at the current value.
                Control.Value = (int)value;

                //Get the service
                _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                //Some info
                _refreshableObject = context.Instance as IRefreshable;
                // Without a property descriptor there is no name to refresh, so live updates are
                // switched off by clearing the target.
                if (context != null && context.PropertyDescriptor != null)
                    _propertyName = context.PropertyDescriptor.Name;
                else
                    _refreshableObject = null;

                // Blocks until the drop-down closes.
                _editorService.DropDownControl(Control);

                // The final value is returned even when the drop-down was dismissed, so the grid
                // assigns whatever the control last held.
                return Control.Value;
            }

            // Any non-int value gives Common.MinGridSize, in every subclass, not the subclass's
            // own Minimum.
            return DataStructure.Common.MinGridSize;
        }

        /// <summary>
        /// Provides the largest possible value of the corresponding <see cref="RangeEditorControl"/>.
        /// </summary>
        /// <value>This editor uses the maximum for <see cref="Document"/>.</value>
        protected virtual int Maximum => int.MaxValue;

        /// <summary>
        /// Provides the smallest possible value of the corresponding <see cref="RangeEditorControl"/>.
        /// </summary>
        /// <value>This editor uses the minimum for <see cref="Document"/>.</value>
        protected virtual int Minimum => int.MinValue;
    }
}
