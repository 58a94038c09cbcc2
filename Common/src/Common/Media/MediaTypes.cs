using System;
using System.IO;

namespace Common.Media
{
    public enum State
    {
        none,
        Unknown,
        recordStop,
        recordPlaying,
        recordPlayingCell,
        recordPlayingRow,
        wavStop
    }

    public enum type
    {
        Unknown,
        WAVFile,
        WAVFileCell,
        WAVFileRow
    }

    /// <summary>
    /// How playback is driven: Event plays in the background and reports its end through
    /// AudioPlayer.PlaybackStopped.
    /// </summary>
    public enum SyncMode
    {
        Event
    }

    /// <summary>
    /// Playback progress reported to the host of a RecordingPanel.
    /// </summary>
    public class SoundInfo : EventArgs
    {
        public TimeSpan Time;
        public State State;
        public bool Stopped;

        public SoundInfo(TimeSpan timeArg, State stateArg)
        {
            Time = timeArg;
            State = stateArg;
        }
    }

    /// <summary>
    /// Recording and playback settings. Device names are matched as part of a device's friendly
    /// name; gains are percentages (1-100).
    /// </summary>
    public static class Settings
    {
        public static string tempRecPath = Path.Combine(Path.Combine(Path.GetTempPath(), "KMDgII"), "TempRec.wav");
        public static uint MaximumRecordingTime = 60;
        public static double MicrophoneGain = 99.0;

        public static string DefaultAudioIn = "LX-4000";
        public static double DefaultAudioInGain = 99.0;
        public static string SecondAudioIn = "Microfoon";
        public static double SecondAudioInGain = 80.0;

        public static string DefaultHeadSet = "LX-4000";
    }
}
