/*
 * Names three synchronization modes: None, Sync and UpdateT3.
 */
namespace AltaNex.NET.DataStructure
{
    public enum SyncMode
    {
        None,
        Sync,
        UpdateT3
    }
}
