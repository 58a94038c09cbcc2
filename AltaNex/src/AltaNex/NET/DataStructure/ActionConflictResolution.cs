/*
 * Lists the ways an action conflict can be resolved: audio or infrared choices, or aborting.
 */
namespace AltaNex.NET.DataStructure
{
    public enum ActionConflictResolution : int
    {
        SelectCreateAudio = 0,
        SelectT3Audio = 1,
        SelectAudioManually = 2,
        SelectCreateInfrared = 3,
        SelectT3Infrared = 4,
        SelectInfraredManually = 5,
        Abort = 6,
        None = 7,
    }
}
