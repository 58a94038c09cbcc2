using System;

using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;
using Action = AltaNex.NET.DataStructure.Action;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// A <see cref="System.Drawing.Design.UITypeEditor"/> to paint thumbnails of <see cref="ActionType"/> icons.
    /// </summary>
    /// <remarks>
    /// Obviously, this editor supports to paint a value but not to edit it.
    /// For details on custom editors see <see cref="ColorEditor"/>.
    /// </remarks>
    public class ActionTypeEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Indicates whether this editor supports painting a representation of a property's value.
        /// </summary>
        /// <returns>
        /// true if <see cref="M:System.Drawing.Design.UITypeEditor.PaintValue(System.Drawing.Design.PaintValueEventArgs)"/> is implemented; otherwise, false.
        /// In this case true will always be returned here.
        /// </returns>
        /// <param name="context"></param>
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Returning true makes the grid reserve a thumbnail box beside the value and call
            // PaintValue for it.
            return true;
        }

        /// <summary>
        /// Paints a representation of the specified <see cref="ActionType"/> value.
        /// </summary>
        /// <param name="e">The event for central painting.</param>
        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            // The icon is taken from the grid instance's own Type, not from e.Value; when the
            // instance is not an Action, nothing is painted.
            var action = e.Context.Instance as Action;
            if (action != null)
            {
                // When no resource image exists for the type, the box stays empty.
                var bmp = DataStructure.Common.GetResourceImage(action.Type);
                //Draw bitmap in the middle
                if (bmp != null) e.Graphics.DrawImage(bmp, bmp.Size.ToRectangle().Center(e.Bounds));
            }
        }
    }
}
