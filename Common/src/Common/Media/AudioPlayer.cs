using System;
using NAudio.Wave;

namespace Common.Media
{
    /// <summary>
    /// Plays a wave file on an output device. Where no audio output exists (e.g. no winmm) the
    /// start fails quietly: PlaybackStopped is raised with the exception and the state is Stopped.
    /// </summary>
    public class AudioPlayer : IDisposable
    {
        private WaveFileReader reader;
        private WaveOutEvent output;

        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public PlaybackState PlaybackState
        {
            get { return output == null ? PlaybackState.Stopped : output.PlaybackState; }
        }

        public TimeSpan CurrentTime
        {
            get { return reader == null ? TimeSpan.Zero : reader.CurrentTime; }
        }

        public TimeSpan TotalTime
        {
            get { return reader == null ? TimeSpan.Zero : reader.TotalTime; }
        }

        /// <summary>
        /// Starts playing fileArg on the first output device whose name contains deviceArg (or the
        /// default device) and returns at once.
        /// </summary>
        public void BeginPlayback(string fileArg, SyncMode modeArg, string deviceArg)
        {
            Close();
            try
            {
                reader = new WaveFileReader(fileArg);
                output = new WaveOutEvent();
                output.DeviceNumber = FindDevice(deviceArg);
                output.PlaybackStopped += OnOutputStopped;
                output.Init(reader);
                output.Play();
            }
            catch (Exception ex)
            {
                Close();
                // Without winmm (Mono on Linux) the file is handed to the system's sound player.
                if (ex is DllNotFoundException || ex.InnerException is DllNotFoundException)
                    PlayWithSoundPlayer(fileArg);
                else
                    PlaybackStopped?.Invoke(this, new StoppedEventArgs(ex));
            }
        }

        private void PlayWithSoundPlayer(string fileArg)
        {
            // The end is reported on the caller's thread, like WaveOutEvent does.
            System.Threading.SynchronizationContext caller = System.Threading.SynchronizationContext.Current;
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                Exception failure = null;
                try
                {
                    using (System.Media.SoundPlayer player = new System.Media.SoundPlayer(fileArg))
                        player.PlaySync();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                if (caller != null)
                    caller.Post(s => PlaybackStopped?.Invoke(this, new StoppedEventArgs(failure)), null);
                else
                    PlaybackStopped?.Invoke(this, new StoppedEventArgs(failure));
            });
        }

        public void Stop()
        {
            if (output != null)
                output.Stop();
        }

        private static int FindDevice(string deviceArg)
        {
            if (!string.IsNullOrEmpty(deviceArg))
            {
                for (int n = 0; n < WaveOut.DeviceCount; n++)
                {
                    if (WaveOut.GetCapabilities(n).ProductName.Contains(deviceArg))
                        return n;
                }
            }
            return -1;
        }

        private void OnOutputStopped(object sender, StoppedEventArgs e)
        {
            Close();
            PlaybackStopped?.Invoke(this, e);
        }

        private void Close()
        {
            if (output != null)
            {
                output.PlaybackStopped -= OnOutputStopped;
                output.Dispose();
                output = null;
            }
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
