/*
 * Names four editor modes; the unnumbered members take the values 0 through 3.
 */
namespace AltaNex.NET
{
    public enum EditorMode
    {
        Desktop,
        MiniLaptop,
        ToGo8Touch,
        ToGo11Touch
    }
}
