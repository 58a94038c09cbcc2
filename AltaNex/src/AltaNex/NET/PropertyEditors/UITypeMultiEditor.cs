/*
 * Declares an internal type editor holding a public MainForm reference and overriding none of the
 * base editor's behaviour.
 */
using System.Drawing.Design;

namespace AltaNex.NET.PropertyEditors
{
    internal class UITypeMultiEditor : UITypeEditor
    {
        public MainForm mainForm;
    }

}
