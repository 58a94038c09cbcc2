/*
 * Tells apart no change, a move, and a resize from any of four edges or four corners.
 */
namespace AltaNex.NET.DataStructure
{
    public enum TransformationMode
    {
        None,
        Move,
        ResizeTop,
        ResizeRight,
        ResizeBottom,
        ResizeLeft,
        ResizeTopLeft,
        ResizeTopRight,
        ResizeBottomRight,
        ResizeBottomLeft
    }
}
