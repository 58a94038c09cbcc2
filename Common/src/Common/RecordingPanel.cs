/*
 * A WinForms user control that records mono 16-bit 32 kHz audio with NAudio's WaveIn into a WAV
 * file and can then play that file back. Each captured buffer goes through OnDataAvailable on the
 * UI thread. There every 16-bit sample is turned into a float for the SampleAggregator, which
 * drives the VU bar and waveform through OnRecorderMaximumCalculated. The raw bytes go to the
 * WaveFileWriter until MaximumRecordingTime is reached. The Start methods pick a capture endpoint,
 * create waveIn and writer, and switch recordingState to Recording; the Stop methods end capture.
 * Cleanup, reached from RecordingStopped or Disposed, nulls both so a new recording can begin.
 * Playback first feeds the whole file through the aggregator, then hands it to AudioPlayer, while
 * a timer reports position and state through AudioPlayerEvent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using log4net;

using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using NAudio.Mixer;
using NAudio.Wave;

using Common.Media;
using VoiceRecorder.Audio;

namespace Common
{
    /// <summary>
    /// Needs Windows major version 6 or later: each constructor throws ArgumentException below
    /// that, before any other work.
    /// </summary>
    public class RecordingPanel : UserControl
    {

        /// <summary>
        /// Created by a Start method only while null, and set back to null only by Cleanup. A Start
        /// call made before Cleanup has run therefore sets nothing up.
        /// </summary>
        private WaveIn waveIn;
        /// <summary>
        /// Written only in OnDataAvailable while recordingState is Recording. Its Length in bytes
        /// is also the source of the recorded time and of the stop-at-limit check.
        /// </summary>
        private NAudio.Wave.WaveFileWriter writer;

        /// <summary>
        /// Both mixer controls stay null until TryGetVolumeControl finds them. Until then
        /// MicrophoneLevel and MicrophoneMute only store their values, and TryGetVolumeControl
        /// applies them once the controls exist.
        /// </summary>
        private UnsignedMixerControl volumeControl;
        private BooleanMixerControl volumeMute;
            
        /// <summary>
        /// May hold a bare name or a rooted path. Path.Combine in StartPlaying and
        /// StartRecording(string) returns a rooted name unchanged and ignores the folder.
        /// </summary>
        private string outputFilename;
        private readonly string outputFolder;
  
        /// <summary>
        /// Each waveform point stands for NotificationCount samples. PositionToTimeSpan and
        /// TotalWaveFormSamples rely on this when they convert between points and time.
        /// </summary>
        private readonly SampleAggregator _sampleAggregator;
        private WaveFormat _recordingFormat;

        MMDeviceEnumerator _MMDeviceEnumerator_Capture;
        MMDeviceCollection _MMDeviceCollection_Capture;
 
        MMDevice _DefaultAudioEndpoint_Capture;
        /// <summary>
        /// Set by SetDefaultDevice(). MicrophoneGain is also the backing value of MicrophoneLevel,
        /// so a device match replaces the gain the user chose.
        /// </summary>
        MMDevice Microphone= null;
        string MicrophoneName= "LX-4000";
        
       double MicrophoneGain  = 100;
        bool MicMute= false;

        public string DeviceFriendlyName_Record;

        private VoiceRecorder.Audio.RecordingState recordingState;
        private float lastPeak;

        /// <summary>
        /// In whole seconds. It also becomes progressBar1.Maximum, so the bar is full exactly when
        /// recording is cut off.
        /// </summary>
        uint MaximumRecordingTime = 60;
       
        public Common.Media.State State= Common.Media.State.none;
        public Common.Media.type Type = Common.Media.type.Unknown;

        /// <summary>
        /// Static, so every panel in the process shares one client for changing the system default
        /// endpoint.
        /// </summary>
        static readonly PolicyConfigClient pPolicyConfig = new PolicyConfigClient ();

        private Common.Media.AudioPlayer audioPlayer;
        public event EventHandler<StoppedEventArgs> AudioPlayerStopped;
        public event EventHandler<Common.Media.SoundInfo> AudioPlayerEvent;
        /// <summary>
        /// Set only by StartPlaying. It stays 0 before that, so PositionToTimeSpan needs a
        /// StartPlaying call first.
        /// </summary>
        private int samplesPerSecond;
        private int leftPosition;
        private int rightPosition;
        private int totalWaveFormSamples;
        string ActiveFile;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonStartRecording;
        private System.Windows.Forms.Button buttonStopRecording;
        private ProgressBarEx progressBar1;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.ComboBox comboWasapiDevices;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private AltaNex.NET.VoiceRecorder.ProgressBarWPF progressBarWPF;
        private System.Windows.Forms.Integration.ElementHost elementHost2;
        private AltaNex.NET.VoiceRecorder.WaveForm waveFormView;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar trackBarMicrophoneLevel;
        private System.Windows.Forms.Panel panelPlay;
        private System.Windows.Forms.Timer timerPlay;
        private System.Windows.Forms.Label labelPlayback;
        private System.Windows.Forms.Button buttonStartPlaying;
        private System.Windows.Forms.CheckBox checkBoxMute;
        private System.Windows.Forms.PictureBox pictureBoxInfo;

        public string OutputFileName
        {
            get { return outputFilename; }
        }

        public string OutputFilePath
        {
             // Joins folder and name with a backslash, unless the name is already a rooted path.
             get { return outputFilename != null && Path.IsPathRooted(outputFilename) ? outputFilename : outputFolder + "\\" + outputFilename; }
       }

        /// <summary>
        /// The sample aggregator
        /// </summary>
        public SampleAggregator SampleAggregator
        {
            get { return _sampleAggregator; }
        }

        #region Event Handlers

        /// <summary>
        /// Re-posts itself to the UI thread with BeginInvoke because it updates controls. Buffers
        /// that arrive while recordingState is anything other than Recording are dropped.
        /// </summary>
        void OnDataAvailable(object sender, WaveInEventArgs e)
        {
            // Let unhandled exceptions be thrown on the correct thread
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<WaveInEventArgs>(OnDataAvailable), sender, e);
                return;
            }
            if (recordingState == RecordingState.Recording)
            {
                byte[] buffer = e.Buffer;

                // Decodes little-endian 16-bit mono samples, two bytes at a time. For example,
                // bytes 0x34, 0x12 give 0x1234 = 4660, and 4660/32768 ≈ 0.142. A value of -32768
                // maps to exactly -1.0.
                for (int index = 0; index < e.BytesRecorded; index += 2)
                {
                    short sample = (short)((buffer[index + 1] << 8) | buffer[index + 0]);
                    float sample32 = sample / 32768f;
                    _sampleAggregator.Add(sample32);
                }

                writer.Write(e.Buffer, 0, e.BytesRecorded);
                // Integer division truncates. At 32000 Hz, 16 bits, mono, AverageBytesPerSecond is
                // 64000, so 639999 bytes count as 9 seconds and 640000 bytes as 10.
                int secondsRecorded = (int)(writer.Length / writer.WaveFormat.AverageBytesPerSecond);
                // With the default limit of 60, the bar is updated through second 59. The buffer
                // that brings the total to 60 seconds is still written, and then recording stops.
                if (secondsRecorded < MaximumRecordingTime)
                {
                    progressBar1.Value = secondsRecorded;
                    labelProgress.Text = "Opname progres\n\r" + this.RecordedTime;
                    labelProgress.Refresh();
                }
                else
                {
                    StopRecording(true);
                    return;
                };
            }
        }

        #endregion

        /// <summary>
        /// The setter writes into _sampleAggregator, so it must run after the aggregator exists,
        /// and a null value throws. The Start methods build their own 32000/16/1 format and do not
        /// read this property.
        /// </summary>
        public WaveFormat RecordingFormat
        {
            get { return _recordingFormat; }
            set
            {
                _recordingFormat = value;
                this._sampleAggregator.NotificationCount = value.SampleRate / 10;
            }
        }

        /// <summary>
        /// Keeps the default 60-second limit and leaves outputFilename null until
        /// StartRecording(string) sets it. A gain outside the track bar's 1..100 range makes the
        /// TrackBar.Value assignment throw ArgumentOutOfRangeException.
        /// </summary>
        public RecordingPanel(int MicrophoneGainArg, string WaveDirectoryArg)
        {
            InitializeComponent();

            if (Environment.OSVersion.Version.Major < 6)
            {
                throw new ArgumentException("deze versie is niet geschikt voor Windows kleiner dan Vista!");
            }
            else
            {
                LoadWasapiDevicesCombo();
                this.trackBarMicrophoneLevel.Value = MicrophoneGainArg;
                this.MicrophoneLevel = MicrophoneGainArg;
                _sampleAggregator = new VoiceRecorder.Audio.SampleAggregator();
                RecordingFormat = new WaveFormat(32000, 16, 1);

                this.Disposed += new EventHandler(OnRecordingPanelDisposed);

                outputFolder = WaveDirectoryArg;
                this.progressBar1.Maximum = (int)MaximumRecordingTime;
            }
        }

        /// <summary>
        /// Takes the file path, time limit and gain from Common.Media.Settings.
        /// </summary>
        public RecordingPanel()
        {

            if (Environment.OSVersion.Version.Major < 6)
            {
                throw new ArgumentException("deze versie is niet geschikt voor Windows kleiner dan Vista!");
            }
            else
            {
                // Records to the shared temporary path and deletes any previous file there first.
                // On IOException the panel disposes itself and passes the exception on before any
                // control is created.
                outputFilename = Common.Media.Settings.tempRecPath;

                // Creates the folder of the temporary path if it is missing, so the later
                // WaveFileWriter can create the file.
                outputFolder = Path.GetDirectoryName(outputFilename);
                if (!Directory.Exists(outputFolder))
                    Directory.CreateDirectory(outputFolder);

                try
                {
                    if (File.Exists(outputFilename))
                        File.Delete(outputFilename);
                }
                catch (IOException ex)
                {
                    Debug.WriteLine(ex.Message);
                    Dispose();
                    throw;
                }

                InitializeComponent();
                LoadWasapiDevicesCombo();

                // Must be read before progressBar1.Maximum is set at the end of the constructor.
                MaximumRecordingTime = Common.Media.Settings.MaximumRecordingTime;
                this.MicrophoneLevel= Common.Media.Settings.MicrophoneGain;
                // The gain from settings is cast to int and must lie within the track bar's 1..100
                // range.
                this.trackBarMicrophoneLevel.Value = (int)Common.Media.Settings.MicrophoneGain;

                _sampleAggregator = new VoiceRecorder.Audio.SampleAggregator();
                RecordingFormat = new WaveFormat(32000, 16, 1);

                this.Disposed += new EventHandler(OnRecordingPanelDisposed);
                this.progressBar1.Maximum = (int)MaximumRecordingTime;
            }
        }

        /// <summary>
        /// Records to the given path and deletes any existing file there. Unlike the parameterless
        /// constructor, it does not create a missing folder.
        /// </summary>
        public RecordingPanel(string fileArg)
        {
            if (Environment.OSVersion.Version.Major < 6)
            {
                throw new ArgumentException("deze versie is niet geschikt voor Windows kleiner dan Vista!");
            }
            else
            {

                outputFilename = fileArg;
                outputFolder = Path.GetDirectoryName(fileArg);

                try
                {
                    if (File.Exists(fileArg))
                        File.Delete(fileArg);
                }
                catch (IOException ex)
                {
                    Debug.WriteLine(ex.Message);
                    Dispose();
                    throw;
                }


                InitializeComponent();
                LoadWasapiDevicesCombo();

                MaximumRecordingTime = Common.Media.Settings.MaximumRecordingTime;
                this.MicrophoneLevel = Common.Media.Settings.MicrophoneGain;
                this.trackBarMicrophoneLevel.Value = (int)Common.Media.Settings.MicrophoneGain;

                _sampleAggregator = new VoiceRecorder.Audio.SampleAggregator();
                RecordingFormat = new WaveFormat(32000, 16, 1);

                this.Disposed += new EventHandler(OnRecordingPanelDisposed);
                this.progressBar1.Maximum = (int)MaximumRecordingTime;
            }
        }


        /// <summary>
        /// Runs Cleanup so the WaveIn and the file writer are released when the control is
        /// disposed.
        /// </summary>
        private void OnRecordingPanelDisposed(object sender, EventArgs e)
        {
            Cleanup();
        }
 
        /// <summary>
        /// Failures from the policy client are only written to debug output, so the caller goes on
        /// with whatever endpoint is currently the default.
        /// </summary>
        private void SetDefaultDevice(string devIDArg,  ERole eRoleArg)
        {
            try
            {
                pPolicyConfig.SetDefaultEndpoint ( devIDArg , eRoleArg);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }
       
        /// <summary>
        /// Takes a snapshot of the active capture endpoints. The name lookups and the device checks
        /// in StartRecording() and StartVideoRecording search this snapshot, which is not refreshed
        /// afterwards. The default endpoint is asked for only when at least one device exists.
        /// </summary>
        private void LoadWasapiDevicesCombo()
        {
            _MMDeviceEnumerator_Capture = new MMDeviceEnumerator();
            _MMDeviceCollection_Capture = _MMDeviceEnumerator_Capture.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
            var devices = _MMDeviceCollection_Capture.ToList();
            if (devices.Count > 0)
            {
                _DefaultAudioEndpoint_Capture= _MMDeviceEnumerator_Capture.GetDefaultAudioEndpoint (DataFlow.Capture, Role.Multimedia);
            }
            comboWasapiDevices.DataSource = devices;
            comboWasapiDevices.DisplayMember = "FriendlyName";
        }

        /// <summary>
        /// Uses a case-sensitive substring match, and the first match wins. It returns that
        /// device's index in the snapshot, or -1 if there is none. For example, "LX-4000" matches a
        /// friendly name such as "Microphone (LX-4000)".
        /// </summary>
        private int SetDefaultDeviceByFriendlyName(string friendlyNameArg)
        {
            int found= -1;
            int n= 0;

            foreach (var device in _MMDeviceCollection_Capture)
            {
                string id = device.ID;
                Debug.WriteLine("MMDevice In[{0}] {1} {2}", n, device.ID, device.FriendlyName);
                if (device.FriendlyName.Contains(friendlyNameArg))
                {
                    SetDefaultDevice(device.ID, ERole.eMultimedia);
                    found = n;
                    break;
                }
                n++;
            }

            return found;
        }

        /// <summary>
        /// Tries Settings.DefaultAudioIn first, then Settings.SecondAudioIn. The first match sets
        /// Microphone, MicrophoneName and MicrophoneGain and returns its index. The name is
        /// cleared first, so with no match the name is null and the previous gain is kept.
        /// </summary>
        private int SetDefaultDevice()
        {
            int found = -1;
            int n = 0;

            double storedGain = MicrophoneGain;
            MicrophoneName = null;
            MicrophoneGain = 0;

            if (Common.Media.Settings.DefaultAudioIn != null)
            {
                foreach (var device in _MMDeviceCollection_Capture)
                {
                    string id = device.ID;
                    Debug.WriteLine("MMDevice In[{0}] {1} {2}", n, device.ID, device.FriendlyName);
                    if (device.FriendlyName.Contains(Common.Media.Settings.DefaultAudioIn))
                    {
                        SetDefaultDevice(device.ID, ERole.eMultimedia);
                        found = n;
                        Microphone = device;
                        MicrophoneName = Common.Media.Settings.DefaultAudioIn;
                        MicrophoneGain = Common.Media.Settings.DefaultAudioInGain;
                        return found;
                    }
                    n++;
                }
            }

            // The second pass starts counting again from 0, so a match returns its index in the
            // snapshot, not an index relative to the first pass.
            found = -1;
            if (Common.Media.Settings.SecondAudioIn != null)
            {

                n = 0;
                foreach (var device in _MMDeviceCollection_Capture)
                {
                    if (device.FriendlyName.Contains(Common.Media.Settings.SecondAudioIn))
                    {
                        SetDefaultDevice(device.ID, ERole.eMultimedia);
                        found = n;
                        Microphone = device;
                        MicrophoneName = Common.Media.Settings.SecondAudioIn;
                        MicrophoneGain = Common.Media.Settings.SecondAudioInGain;
                        return found;
                    }
                    n++;
                }
            }
            // No match in either pass: the gain goes back to its value from before the call, while
            // MicrophoneName stays null.
            MicrophoneGain = storedGain;
            return found;
        }


        /// <summary>
        /// Works like StartRecording() but writes to fileArg and looks for an endpoint by the fixed
        /// name instead of the settings. The icon shows whether such a device was found.
        /// </summary>
        public bool StartVideoRecording(string fileArg)
        {
            if (_MMDeviceCollection_Capture.ToList().Count > 0)
            {
                int found= SetDefaultDeviceByFriendlyName("LX-4000");
                if (found >= 0)
                    pictureBoxInfo.Image = new Icon(KMD_Create.Properties.Resources.Headset, 128, 128).ToBitmap();
                else
                    pictureBoxInfo.Image = new Icon(KMD_Create.Properties.Resources.Microfone, 128, 128).ToBitmap();

                if (waveIn == null)
                {
                    waveIn = new WaveIn();
                    waveIn.WaveFormat = new NAudio.Wave.WaveFormat(32000, 16, 1);
                    waveIn.DataAvailable += OnDataAvailable;
                    waveIn.RecordingStopped += new EventHandler<StoppedEventArgs>( OnRecordingStopped);
                    waveIn.DeviceNumber= 0;
                    // Removing the handler before adding it keeps repeated starts from attaching
                    // OnRecorderMaximumCalculated more than once.
                    SampleAggregator.MaximumCalculated -= OnRecorderMaximumCalculated;
                    SampleAggregator.MaximumCalculated += OnRecorderMaximumCalculated;
                    waveIn.StartRecording();
                    // Must come after waveIn exists, because TryGetVolumeControl reads the mixer
                    // line of that WaveIn.
                    TryGetVolumeControl();
                    // Whatever its prior state, the box ends unchecked. The final change raises
                    // CheckedChanged, which writes mute=false to any mixer mute control just found
                    // and turns the button green.
                    checkBoxMute.Checked = true;
                    checkBoxMute.Refresh();
                    checkBoxMute.Checked = false;
                    checkBoxMute.Refresh();

                    // The writer must exist before the state becomes Recording, because
                    // OnDataAvailable writes to it only in that state.
                    recordingState = RecordingState.Monitoring;
                    writer = new WaveFileWriter(fileArg, waveIn.WaveFormat);
                    buttonStartRecording.Enabled = false;
                    recordingState = RecordingState.Recording;
                }
                else
                {
                    // A start while waveIn still exists only logs a message, and the method still
                    // returns true.
                    Debug.WriteLine("KAN DIT?");
                }
            }
            else
            {
                MessageBox.Show("Er is geen microfoon beschikbaar voor opnames", "Audio opname probleem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Selects the endpoint from the settings through SetDefaultDevice() and always writes to
        /// Settings.tempRecPath. If nothing matches and DefaultAudioIn is null as well, both names
        /// are null, compare equal, and the headset icon is shown.
        /// </summary>
        public bool StartRecording()
        {
            if (_MMDeviceCollection_Capture.ToList().Count > 0)
            {
                int found = SetDefaultDevice();
                if (MicrophoneName==Common.Media.Settings.DefaultAudioIn)
                   pictureBoxInfo.Image = new Icon(KMD_Create.Properties.Resources.Headset, 128, 128).ToBitmap();
                else
                    pictureBoxInfo.Image = new Icon(KMD_Create.Properties.Resources.Microfone, 128, 128).ToBitmap();

              
                if (waveIn == null)
                {
                    waveIn = new WaveIn();
                    waveIn.WaveFormat = new NAudio.Wave.WaveFormat(32000, 16, 1);
                    waveIn.DataAvailable += OnDataAvailable;
                    waveIn.RecordingStopped += new EventHandler<StoppedEventArgs>(OnRecordingStopped);
                    waveIn.DeviceNumber = 0;
                    SampleAggregator.MaximumCalculated -= OnRecorderMaximumCalculated;
                    SampleAggregator.MaximumCalculated += OnRecorderMaximumCalculated;
                    waveIn.StartRecording();
                    TryGetVolumeControl();
                    checkBoxMute.Checked = true;
                    checkBoxMute.Refresh();
                    checkBoxMute.Checked = false;
                    checkBoxMute.Refresh();

                    recordingState = RecordingState.Monitoring;
                    writer = new WaveFileWriter(Common.Media.Settings.tempRecPath, waveIn.WaveFormat);
                    buttonStartRecording.Enabled = false;
                    recordingState = RecordingState.Recording;
                }
                else
                {
                    Debug.WriteLine("KAN DIT?");
                }
            }
            else
            {
                MessageBox.Show("Er is geen microfoon beschikbaar voor opnames", "Audio opname probleem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enumerates endpoints afresh and does no device selection or mute reset. It records into
        /// Path.Combine(outputFolder, FileNameArg), and stores FileNameArg so later playback opens
        /// the same file.
        /// </summary>
        public bool StartRecording(string FileNameArg)
        {

            MMDeviceEnumerator mMDeviceEnumerator = new MMDeviceEnumerator();
            MMDeviceCollection mMDeviceCollection = mMDeviceEnumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
            if (mMDeviceCollection.ToList().Count > 0)
            {
                if (waveIn == null)
                {
                    waveIn = new WaveIn();
                    waveIn.WaveFormat = new NAudio.Wave.WaveFormat(32000, 16, 1);
                    waveIn.DataAvailable += OnDataAvailable;
                    waveIn.RecordingStopped += new EventHandler<StoppedEventArgs>(OnRecordingStopped);
                    SampleAggregator.MaximumCalculated -= OnRecorderMaximumCalculated;
                    SampleAggregator.MaximumCalculated += OnRecorderMaximumCalculated;
                    waveIn.StartRecording();
                    TryGetVolumeControl();

                    recordingState = RecordingState.Monitoring;
                    outputFilename = FileNameArg;
                    Debug.WriteLine(this, outputFilename);
                    writer = new WaveFileWriter(Path.Combine(outputFolder, outputFilename), waveIn.WaveFormat);
                    buttonStartRecording.Enabled = false;
                    recordingState = RecordingState.Recording;
                }
            }
            else
            {
                MessageBox.Show("Er is geen microfoon beschikbaar voor opnames", "Audio opname probleem", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Re-posts to the UI thread if needed. It then releases waveIn and writer through Cleanup
        /// and makes recording and playback available again.
        /// </summary>
        void OnRecordingStopped(object sender, StoppedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<StoppedEventArgs>(OnRecordingStopped), sender, e);
            }
            else
            {
                Cleanup();
                this.buttonStartRecording.Enabled = true;
                this.buttonStartPlaying.Enabled = true;
            this.progressBar1.Value = 0;
                if (e.Exception != null)
                {
                }
            }
        }

        /// <summary>
        /// Both fields are set to null, so a second call does nothing. That happens, for example,
        /// when Disposed follows RecordingStopped. A later Start call then builds a new WaveIn and
        /// writer.
        /// </summary>
        private void Cleanup()
        {
            lock (this)
            {
                if (waveIn != null)
                {
                    waveIn.DataAvailable -= this.OnDataAvailable;
                    waveIn.Dispose();
                    waveIn = null;
                }

                if (writer != null)
                {
                    writer.Close();
                    writer = null;
                }
            }
        }

        #region Monitoring

        /// <summary>
        /// The Current Input Level
        /// </summary>
        public float CurrentInputLevel
        {
            // Scales the last peak from 0..1 to a percentage: a peak of 0.42 gives 42.
            get { return lastPeak * 100; }
         }

        private void CurrentInputLevelChanged()
        {
            this.progressBarWPF.Vu.Value = this.CurrentInputLevel;
        }

        #endregion
        #region Recording

        void OnRecorderMaximumCalculated(object sender, MaxSampleEventArgs e)
        {
            // Takes the larger of the two magnitudes. With MaxSample 0.3 and MinSample -0.6,
            // lastPeak is 0.6 and the VU bar shows 60.
            this.lastPeak = Math.Max(e.MaxSample, Math.Abs(e.MinSample));
            waveFormView.AddValue(e.MaxSample, e.MinSample);
            CurrentInputLevelChanged();
        }

        private string RecordedTime
        {
            get
            {
                // Shows only the minutes component, seconds and milliseconds. For example, 75.5
                // seconds appears as "[01:15.500]".
                return string.Format("[{0:D2}:{1:D2}.{2:D3}]",
                    recordedTime.Minutes,
                    recordedTime.Seconds,
                    recordedTime.Milliseconds);
            }
        }

        private TimeSpan recordedTime
        {
            get
            {
                if (writer == null) return TimeSpan.Zero;
                // Byte count divided by bytes per second: 96000 bytes at 64000 B/s gives 1.5
                // seconds. It returns zero while no writer exists.
                return TimeSpan.FromSeconds(writer.Length/(double)writer.WaveFormat.AverageBytesPerSecond);
            }
        }

         /// <summary>
         /// Setting RequestedStop first makes any buffers still queued for OnDataAvailable get
         /// ignored instead of written. The fields keep their values here and are nulled later by
         /// Cleanup.
         /// </summary>
         public void StopRecording(bool maxRecTime)
        {
            Debug.WriteLine("StopRecording");

             if (maxRecTime)
            {

            }
            recordingState = RecordingState.RequestedStop;
            if (waveIn != null)
            {
                waveIn.StopRecording();
                if (writer!= null)
                   writer.Dispose();
                waveIn.Dispose();
            }
        }

         /// <summary>
         /// Returns 0 if it stopped with an open writer, -3 if waveIn existed without a writer, and
         /// -1 if nothing was recording. Both branches overwrite the starting value -2. Checking
         /// the mute box first mutes the input through checkBoxMute_CheckedChanged before capture
         /// stops.
         /// </summary>
         public int StopRecording()
         {
             int status = -2;
             Debug.WriteLine("StopRecording UP");

             recordingState = RecordingState.RequestedStop;
             State = Common.Media.State.recordStop;
             this.checkBoxMute.Checked = true;
             this.checkBoxMute.Refresh();
             if (waveIn != null)
             {
                 waveIn.StopRecording();
                 if (writer != null)
                 {
                     writer.Dispose();
                     status = 0;
                 }
                 else
                 { 
                     status = -3;
                 }
                 waveIn.Dispose();
             }
             else
             { 
                 status = -1;
             }
             return status;
         }

        #endregion

        #region Volume

        /// <summary>
        /// The value is always stored, even if applying it to the fader fails, and
        /// TryGetVolumeControl applies it again later. The fader's Percent scale matches the track
        /// bar's 1..100 range.
        /// </summary>
        public double MicrophoneLevel
        {
            get { return MicrophoneGain; }
            set
            {
                try
                {
                    MicrophoneGain = value;
                    if (volumeControl != null)
                    {
                        volumeControl.Percent = value;
                    }
                }
                catch (Exception)
                {
                    // catch in case can't set
                }
            }
        }

        /// <summary>
        /// Mirrors the box into MicrophoneMute and colours it red when muted, green otherwise.
        /// </summary>
        private void checkBoxMute_CheckedChanged(object sender, EventArgs e)
        {
            MicrophoneMute= checkBoxMute.Checked;
            if (checkBoxMute.Checked)
                checkBoxMute.BackColor = Color.Red;
            else
                checkBoxMute.BackColor = Color.LimeGreen;

        }

        /// <summary>
        /// Same pattern as MicrophoneLevel: it always stores the value, applies it to the mute
        /// control when one exists, and swallows any errors.
        /// </summary>
        public bool MicrophoneMute
        {
            get { return MicMute; }
            set
            {
                try
                {
                    MicMute = value;
                    if (volumeMute != null)
                    {
                        volumeMute.Value = value;
                    }
                }
                catch (Exception)
                {
                    // catch in case can't set
                }
            }
        }

        private void trackBarMicrophoneLevel_Scroll(object sender, EventArgs e)
        {
             MicrophoneLevel = trackBarMicrophoneLevel.Value;
        }

        /// <summary>
        /// Walks the controls of the current WaveIn's mixer line. Each fader or mute control found
        /// is kept and immediately given the stored gain or mute value. If a type occurs more than
        /// once, the last one wins.
        /// </summary>
        private void TryGetVolumeControl()
        {
            // recording is the only type of mixerline that commonly supports volume
            int waveInDeviceNumber = waveIn.DeviceNumber;
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var mixerLine = waveIn.GetMixerLine();
                foreach (var control in mixerLine.Controls)
                {
                    switch (control.ControlType)
                    {
                        case MixerControlType.Fader:
                            volumeControl = control as UnsignedMixerControl;
                            MicrophoneLevel = MicrophoneGain;
                            break;
                        case MixerControlType.Mute:
                            volumeMute = control as BooleanMixerControl;
                            MicrophoneMute = MicMute;
                            break;
                        default:
                            Debug.WriteLine(string.Format("TryGetVolumeControl {0}", control.ControlType));
                            break;
                    }
                }
            }
       }

        #endregion


        #region Playback

        /// <summary>
        /// Converts a waveform point to time. With 25 points, NotificationCount 3200 and 32000
        /// samples per second: 80000 / 32000 = 2.5 seconds.
        /// </summary>
        private TimeSpan PositionToTimeSpan(int position)
        {
            int sampleIndex = this.SampleAggregator.NotificationCount * position;
            return TimeSpan.FromSeconds((double)sampleIndex / (double)this.samplesPerSecond);
        }

        public int LeftPosition
        {
            get { return leftPosition; }
            set
            {
                if (this.leftPosition != value)
                {
                    leftPosition = value;
                }
            }
        }

        public int RightPosition
        {
            get { return rightPosition; }
            set
            {
                if (this.rightPosition != value)
                {
                    rightPosition = value;
                }
            }
        }

        /// <summary>
        /// Selects the whole waveform. It depends on TotalWaveFormSamples, which StartPlaying sets
        /// just before calling it.
        /// </summary>
        private void SelectAll()
        {
            LeftPosition = 0;
            RightPosition = this.TotalWaveFormSamples;
        }
        public int TotalWaveFormSamples
        {
            get { return totalWaveFormSamples; }
            set
            {
                if (this.totalWaveFormSamples != value)
                {
                    totalWaveFormSamples = value;
                }
            }
        }

        /// <summary>
        /// Needs a non-null audioPlayer, so it may only be read once playback has started.
        /// </summary>
        private string PlaybackTime
        {
            get
            {
                return string.Format("[{0:D2}:{1:D2}.{2:D3}]",
                    audioPlayer.CurrentTime.Minutes,
                    audioPlayer.CurrentTime.Seconds,
                    audioPlayer.CurrentTime.Milliseconds);
            }
        }

        /// <summary>
        /// Formats a TimeSpan in minutes and seconds
        /// </summary>
        private static string FormatTimeSpan(TimeSpan ts)
        {
            // Uses total minutes, so times past an hour do not wrap. For example, 125 s gives
            // "02:05" and 3700 s gives "61:40".
            return String.Format("{0:D2}:{1:D2}", (int)ts.TotalMinutes, ts.Seconds);
        }

        /// <summary>
        /// Runs every 10 ms while playback is active. Media types other than the three WAV types
        /// leave State unchanged while playing. Every exception inside the tick is swallowed.
        /// </summary>
        private void timerPlay_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.audioPlayer == null)
                    return;

                switch (audioPlayer.PlaybackState)
                {
                    case PlaybackState.Playing:
                        switch (Type)
                        {
                            case Common.Media.type.WAVFile:
                            State = Common.Media.State.recordPlaying;
                            break;
                            case Common.Media.type.WAVFileCell:
                            State = Common.Media.State.recordPlayingCell;
                            break;
                            case Common.Media.type.WAVFileRow:
                            State = Common.Media.State.recordPlayingRow;
                            break;
                        };
                        break;
                    case PlaybackState.Paused:
                        State = Common.Media.State.Unknown;
                        break;
                    case PlaybackState.Stopped:
                        State = Common.Media.State.none;
                        break;
                        
                }

                this.labelPlayback.Text = "Afspeel progres Totaal =" + FormatTimeSpan(this.audioPlayer.TotalTime) + "\n\r" + this.PlaybackTime;
                if (AudioPlayerEvent != null)
                {
                    Common.Media.SoundInfo SoundStatus = new Common.Media.SoundInfo(audioPlayer.CurrentTime, State);
                    AudioPlayerEvent.Invoke(sender, SoundStatus);
                }
            }
            catch
            {
            }
        }

        public void StartPlaying(string Parameters)
        {
            // Plays back the file last set as outputFilename, combined with outputFolder.
            this.ActiveFile = Path.Combine(outputFolder, outputFilename);


            using (var reader = new WaveFileReader(ActiveFile))
            {
                samplesPerSecond = reader.WaveFormat.SampleRate;
                // Uses the file's own rate, so a 32000 Hz file gives 3200 samples per waveform
                // point.
                this.SampleAggregator.NotificationCount = reader.WaveFormat.SampleRate / 10;
                byte[] buffer = new byte[1024];
                // WaveBuffer lets the same 1024 bytes be read as up to 512 shorts through
                // ShortBuffer, which assumes 16-bit samples.
                WaveBuffer waveBuffer = new WaveBuffer(buffer);
                waveBuffer.ByteBufferCount = buffer.Length;

                int bytesRead;
                do
                {
                    bytesRead = reader.Read(waveBuffer, 0, buffer.Length);
                    int samples = bytesRead / 2;
                    for (int n = 0; n < samples; n++)
                    {
                        if (bytesRead > 0)
                        {
                            // The aggregator only raises its event to OnRecorderMaximumCalculated
                            // if a Start method has attached that handler.
                            _sampleAggregator.Add(waveBuffer.ShortBuffer[n] / 32768f);
                        }
                    }
                }
                while (bytesRead > 0);
                // Converts the file's byte length to 16-bit samples, then to waveform points. Ten
                // seconds at 32000 Hz is 640000 bytes, which gives 320000 samples and 100 points.
                int waveFormSamples = (int)reader.Length / 2;
                this.TotalWaveFormSamples = waveFormSamples / this._sampleAggregator.NotificationCount;
                SelectAll();


                // An empty file still runs the reading loop above, but it starts no player and no
                // timer.
                if (waveFormSamples > 0)
                {
                    // Stretches the playback panel over the area to the right of the 128-pixel
                    // icon and below the 32-pixel waveform strip.
                    panelPlay.Width = this.Width-128;
                    panelPlay.Height = this.Height-32;
                    panelPlay.Location= new System.Drawing.Point(128, 32);


                    pictureBoxInfo.Image = new Icon(KMD_Create.Properties.Resources.Speaker, 128, 128).ToBitmap();

                    this.audioPlayer = new Common.Media.AudioPlayer();
                    this.audioPlayer.PlaybackStopped += audioPlayer_PlaybackStopped;
                    // The timer starts before BeginPlayback, so the first ticks can run while the
                    // player is still starting up.
                    this.timerPlay.Enabled = true;
                    this.timerPlay.Start();
                    audioPlayer.BeginPlayback(this.ActiveFile, Common.Media.SyncMode.Event, Common.Media.Settings.DefaultHeadSet);
                }
            }
        }

        /// <summary>
        /// Does nothing when nothing has been played. Otherwise the stop is reported through
        /// audioPlayer_PlaybackStopped.
        /// </summary>
        public void StopPlaying()
        {
            if (this.audioPlayer != null)
                this.audioPlayer.Stop();
        }


        /// <summary>
        /// Stops the progress timer, passes the stop on to AudioPlayerStopped, and then sends a
        /// final wavStop SoundInfo with zero time and Stopped set.
        /// </summary>
        void audioPlayer_PlaybackStopped(object sender, StoppedEventArgs e)
        {
            this.timerPlay.Stop();

            this.timerPlay.Enabled = false;

            if (AudioPlayerStopped != null)
                this.AudioPlayerStopped(sender, e);

            if (AudioPlayerEvent != null)
            {
                Common.Media.SoundInfo SoundStatus = new Common.Media.SoundInfo(new TimeSpan(), Common.Media.State.wavStop);
                SoundStatus.Stopped= true;
                AudioPlayerEvent.Invoke(sender, SoundStatus);

            }

        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout. Several values set here are changed later: the progress maximum of 30
        /// is replaced by each constructor, and the track bar value of 50 is replaced by the gain.
        /// The device combo, its label, the track bar and the mute box start hidden. No Click
        /// handlers are attached to the buttons here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonStartRecording = new System.Windows.Forms.Button();
            this.buttonStopRecording = new System.Windows.Forms.Button();
            this.progressBar1 = new ProgressBarEx();
            this.labelProgress = new System.Windows.Forms.Label();
            this.comboWasapiDevices = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.trackBarMicrophoneLevel = new System.Windows.Forms.TrackBar();
            this.panelPlay = new System.Windows.Forms.Panel();
            this.labelPlayback = new System.Windows.Forms.Label();
            this.timerPlay = new System.Windows.Forms.Timer(this.components);
            this.buttonStartPlaying = new System.Windows.Forms.Button();
            this.elementHost2 = new System.Windows.Forms.Integration.ElementHost();
            this.waveFormView = new AltaNex.NET.VoiceRecorder.WaveForm();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.progressBarWPF = new AltaNex.NET.VoiceRecorder.ProgressBarWPF();
            this.checkBoxMute = new System.Windows.Forms.CheckBox();
            this.pictureBoxInfo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMicrophoneLevel)).BeginInit();
            this.panelPlay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonStartRecording
            // 
            this.buttonStartRecording.Location = new System.Drawing.Point(247, 133);
            this.buttonStartRecording.Name = "buttonStartRecording";
            this.buttonStartRecording.Size = new System.Drawing.Size(241, 26);
            this.buttonStartRecording.TabIndex = 0;
            this.buttonStartRecording.Text = "Start Recording";
            this.buttonStartRecording.UseVisualStyleBackColor = true;
            // 
            // buttonStopRecording
            // 
            this.buttonStopRecording.Location = new System.Drawing.Point(494, 133);
            this.buttonStopRecording.Name = "buttonStopRecording";
            this.buttonStopRecording.Size = new System.Drawing.Size(241, 26);
            this.buttonStopRecording.TabIndex = 0;
            this.buttonStopRecording.Text = "Stop Recording";
            this.buttonStopRecording.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            this.progressBar1.ForeColor = System.Drawing.Color.Blue;
            this.progressBar1.Location = new System.Drawing.Point(128, 32);
            this.progressBar1.Maximum = 30;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(1153, 23);
            this.progressBar1.TabIndex = 4;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(322, 210);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(85, 13);
            this.labelProgress.TabIndex = 5;
            this.labelProgress.Text = "Opname progres";
            // 
            // comboWasapiDevices
            // 
            this.comboWasapiDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboWasapiDevices.FormattingEnabled = true;
            this.comboWasapiDevices.Location = new System.Drawing.Point(137, 106);
            this.comboWasapiDevices.Name = "comboWasapiDevices";
            this.comboWasapiDevices.Size = new System.Drawing.Size(164, 21);
            this.comboWasapiDevices.TabIndex = 7;
            this.comboWasapiDevices.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(134, 85);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Opame bron";
            this.label3.Visible = false;
            // 
            // trackBarMicrophoneLevel
            // 
            this.trackBarMicrophoneLevel.LargeChange = 10;
            this.trackBarMicrophoneLevel.Location = new System.Drawing.Point(304, 82);
            this.trackBarMicrophoneLevel.Maximum = 100;
            this.trackBarMicrophoneLevel.Minimum = 1;
            this.trackBarMicrophoneLevel.Name = "trackBarMicrophoneLevel";
            this.trackBarMicrophoneLevel.Size = new System.Drawing.Size(976, 45);
            this.trackBarMicrophoneLevel.TabIndex = 17;
            this.trackBarMicrophoneLevel.Value = 50;
            this.trackBarMicrophoneLevel.Visible = false;
            this.trackBarMicrophoneLevel.Scroll += new System.EventHandler(this.trackBarMicrophoneLevel_Scroll);
            // 
            // panelPlay
            // 
            this.panelPlay.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panelPlay.Controls.Add(this.labelPlayback);
            this.panelPlay.Location = new System.Drawing.Point(741, 134);
            this.panelPlay.Name = "panelPlay";
            this.panelPlay.Size = new System.Drawing.Size(482, 24);
            this.panelPlay.TabIndex = 18;
            // 
            // labelPlayback
            // 
            this.labelPlayback.AutoSize = true;
            this.labelPlayback.Location = new System.Drawing.Point(0, 0);
            this.labelPlayback.Name = "labelPlayback";
            this.labelPlayback.Size = new System.Drawing.Size(80, 13);
            this.labelPlayback.TabIndex = 6;
            this.labelPlayback.Text = "Afspeel progres";
            // 
            // timerPlay
            // 
            this.timerPlay.Interval = 10;
            this.timerPlay.Tick += new System.EventHandler(this.timerPlay_Tick);
            // 
            // buttonStartPlaying
            // 
            this.buttonStartPlaying.Enabled = false;
            this.buttonStartPlaying.Location = new System.Drawing.Point(0, 134);
            this.buttonStartPlaying.Name = "buttonStartPlaying";
            this.buttonStartPlaying.Size = new System.Drawing.Size(241, 27);
            this.buttonStartPlaying.TabIndex = 19;
            this.buttonStartPlaying.Text = "Start Playing";
            this.buttonStartPlaying.UseVisualStyleBackColor = true;
            // 
            // elementHost2
            // 
            this.elementHost2.Location = new System.Drawing.Point(127, 0);
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Size = new System.Drawing.Size(1153, 32);
            this.elementHost2.TabIndex = 15;
            this.elementHost2.Text = "elementHost2";
            this.elementHost2.Child = this.waveFormView;
            // 
            // elementHost1
            // 
            this.elementHost1.Location = new System.Drawing.Point(127, 55);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(1153, 24);
            this.elementHost1.TabIndex = 14;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.progressBarWPF;
            // 
            // checkBoxMute
            // 
            this.checkBoxMute.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxMute.AutoSize = true;
            this.checkBoxMute.BackColor = System.Drawing.Color.Lime;
            this.checkBoxMute.Location = new System.Drawing.Point(260, 80);
            this.checkBoxMute.Name = "checkBoxMute";
            this.checkBoxMute.Size = new System.Drawing.Size(41, 23);
            this.checkBoxMute.TabIndex = 20;
            this.checkBoxMute.Text = "Mute";
            this.checkBoxMute.UseVisualStyleBackColor = false;
            this.checkBoxMute.Visible = false;
            this.checkBoxMute.CheckedChanged += new System.EventHandler(this.checkBoxMute_CheckedChanged);
            // 
            // pictureBoxInfo
            // 
            this.pictureBoxInfo.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            this.pictureBoxInfo.Size = new System.Drawing.Size(128, 128);
            this.pictureBoxInfo.TabIndex = 21;
            this.pictureBoxInfo.TabStop = false;
            // 
            // RecordingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxInfo);
            this.Controls.Add(this.elementHost2);
            this.Controls.Add(this.buttonStartPlaying);
            this.Controls.Add(this.panelPlay);
            this.Controls.Add(this.trackBarMicrophoneLevel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this.comboWasapiDevices);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.buttonStopRecording);
            this.Controls.Add(this.buttonStartRecording);
            this.Controls.Add(this.checkBoxMute);
            this.Controls.Add(this.progressBar1);
            this.Name = "RecordingPanel";
            this.Size = new System.Drawing.Size(1280, 237);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMicrophoneLevel)).EndInit();
            this.panelPlay.ResumeLayout(false);
            this.panelPlay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
