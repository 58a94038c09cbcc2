using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Base of every panel that edits one object of the cell editor (or of a DialogUCContainerForm).
    /// A panel writes each change straight into its object and redraws through drawArea.
    /// </summary>
    public class PropertyArea : UserControl
    {
        #region Fields

        /// <summary>Canvas to redraw after an edit; null when the panel edits a page cell directly.</summary>
        public DrawArea drawArea = null;

        /// <summary>Element edited by the panel, if any.</summary>
        public Element KMDElement = null;

        /// <summary>Cell the edited object belongs to, if any.</summary>
        public Cell KMDCell = null;

        /// <summary>Set by the panel as soon as the user changed something.</summary>
        public bool madeModification = false;

        #endregion

        #region Methods

        public virtual object GetObject()
        {
            return null;
        }

        public virtual void SetObject(object objectArg)
        {
        }

        /// <summary>
        /// Called before the panel is taken out of its host; subclasses detach their event handlers
        /// here. The panel leaves its parent.
        /// </summary>
        public virtual void Close()
        {
            if (Parent != null)
                Parent.Controls.Remove(this);
        }

        #endregion
    }
}
