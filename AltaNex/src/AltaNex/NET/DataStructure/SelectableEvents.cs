/*
 * Declares the delegate used to report that an item's selection changed.
 */
namespace AltaNex.NET.DataStructure
{
    public static class SelectableEvents
    {
        public delegate void SelectedChangedHandler(ISelectable SelectableItem, bool Selected);
    }
}
