using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="System.Drawing.Design.UITypeEditor"/> to edit <see cref="Document.GridSize"/> values.
    /// </summary>
    /// <remarks>
    /// This editor is based on a <see cref="UITypeEditorEditStyle.DropDown"/> and uses an <see cref="IWindowsFormsEditorService"/>.
    /// The editor uses a <see cref="RangeEditorControl"/> and adds an event handler to be informed about a new value of the
    /// <see cref="RangeEditorControl"/>. In this implementation of the <see cref="RangeEditor.EditValue"/> the editor is first
    /// preset to the grid size it is supposed to edit and must getn an <see cref="IWindowsFormsEditorService"/> from the passed in
    /// <paramref name="provider"/>.
    /// Next the <see cref="RangeEditorControl"/> gets passed to the editor service and is shown as a dropdown. The parameter
    /// <see cref="UITypeEditor.IsDropDownResizable"/> of the base class <see cref="RangeEditor"/> is surley set to false.
    /// As soon as <see cref="IWindowsFormsEditorService.DropDownControl"/> returns, it's time to close.
    /// The <see cref="RangeEditorControl"/> has been edited autonomously by the user, but the new value is delivered over
    /// the value changed event handler of the <see cref="RangeEditor"/>.
    /// Updating the graphical prpgram by the new value has be done here from ther editor.
    /// </remarks>
    public class PageSizeEditor : RangeEditor
    {
        /// <summary>
        /// Provides the smallest possible value of the corresponding <see cref="RangeEditorControl"/>.
        /// </summary>
        /// <value>This editor uses the minimum for <see cref="Document.GridSize"/>.</value>
        protected override int Minimum
        {
            // The lower bound is read only when RangeEditor first creates its control; a later
            // change to Common.MinGridSize does not reach a control that already exists.
            get { return DataStructure.Common.MinGridSize; }
        }

        /// <summary>
        /// Provides the largest possible value of the corresponding <see cref="RangeEditorControl"/>.
        /// </summary>
        /// <value>This editor uses the maximum for <see cref="Document.GridSize"/>.</value>
        protected override int Maximum
        {
            // The upper bound is likewise copied once into the control on creation. Together with
            // the minimum it limits the grid sizes the dropdown offers.
            get { return DataStructure.Common.MaxGridSize; }
        }
    }
}
