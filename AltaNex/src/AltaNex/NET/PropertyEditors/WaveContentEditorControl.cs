/*
 * Offers a list of sounds, rebuilt each time editing starts from the current document's Waves
 * followed by the extra entries in Waves, and lets the user play the selected one. _selected
 * follows the list selection. _startWave remembers the selection at the start, so an aborted edit
 * puts it back. GetWavePath resolves a sound to a file, and both the info label and Play depend on
 * it. Only one SoundPlayer exists at a time; it is stopped when another sound starts, when the
 * edit is aborted or when the control is hidden.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Chooses one of the document's sounds; the selected sound can be played.
    /// </summary>
    public class WaveContentEditorControl : EditorUserControl
    {
        #region Fields

        /// <summary>
        /// Sounds offered next to the document's; null and repeated entries are ignored.
        /// </summary>
        public class WaveCollection : Collection<WaveContentFile>
        {
            protected override void InsertItem(int indexArg, WaveContentFile itemArg)
            {
                // Null items and items already present (by Contains) are silently dropped instead
                // of being inserted.
                if (itemArg != null && !Contains(itemArg)) base.InsertItem(indexArg, itemArg);
            }
        }

        private ListBox lstWaves;
        private Button btnPlay;
        private Button btnStop;
        private Label lblInfo;
        /// <summary>
        /// The player currently in use, or null. StopPlaying disposes it before another one is
        /// created.
        /// </summary>
        private SoundPlayer _player = null;
        private WaveContentFile _selected = null;
        /// <summary>
        /// The selection when the edit opened, restored by OnEditAborted.
        /// </summary>
        private WaveContentFile _startWave = null;

        #endregion

        public WaveContentEditorControl()
        {
            Waves = new WaveCollection();
            SuspendLayout();
            lstWaves = new ListBox { Location = new Point(8, 8), Size = new Size(220, 220), IntegralHeight = false, DisplayMember = "ListText" };
            btnPlay = new Button { Text = "Afspelen", Location = new Point(236, 8), Size = new Size(85, 23), UseVisualStyleBackColor = true };
            btnStop = new Button { Text = "Stoppen", Location = new Point(236, 37), Size = new Size(85, 23), UseVisualStyleBackColor = true };
            lblInfo = new Label { Location = new Point(236, 70), Size = new Size(90, 150) };
            lstWaves.SelectedIndexChanged += lstWaves_SelectedIndexChanged;
            lstWaves.DoubleClick += (sender, e) => Play();
            btnPlay.Click += (sender, e) => Play();
            btnStop.Click += (sender, e) => StopPlaying();
            Controls.AddRange(new Control[] { lstWaves, btnPlay, btnStop, lblInfo });
            CreateFinishButton(DialogResult.Cancel, 170, 236);
            CreateFinishButton(DialogResult.OK, 251, 236);
            Name = "WaveContentEditorControl";
            Size = new Size(334, 267);
            ResumeLayout(false);
        }

        #region Properties

        public WaveCollection Waves { get; private set; }

        /// <summary>
        /// The selected sound, or null.
        /// </summary>
        public WaveContentFile SelectedWave
        {
            get { return _selected; }
            set
            {
                _selected = value;
                // A sound that is not in the list is appended so it can be selected. A null value
                // clears the selection.
                if (value != null && !lstWaves.Items.Contains(value)) lstWaves.Items.Add(value);
                lstWaves.SelectedItem = value;
            }
        }

        #endregion

        #region Methods

        protected override void OnEditStarted()
        {
            _startWave = _selected;
            lstWaves.BeginUpdate();
            lstWaves.Items.Clear();
            // The document's sounds come first, then the extra ones. An entry already listed is
            // skipped.
            if (KMDCreate.Doc != null && KMDCreate.Doc.Waves != null)
                foreach (WaveContentFile wave in KMDCreate.Doc.Waves)
                    if (wave != null && !lstWaves.Items.Contains(wave)) lstWaves.Items.Add(wave);
            foreach (WaveContentFile wave in Waves)
                if (!lstWaves.Items.Contains(wave)) lstWaves.Items.Add(wave);
            lstWaves.EndUpdate();
            // Reselects the start sound, appending it through the setter if neither source
            // contained it.
            SelectedWave = _startWave;
        }

        protected override void OnEditAborted()
        {
            base.OnEditAborted();
            StopPlaying();
            SelectedWave = _startWave;
        }

        private void lstWaves_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection sets _selected to null, which the label and the Play button then
            // reflect.
            _selected = lstWaves.SelectedItem as WaveContentFile;
            string path = GetWavePath(_selected);
            // The size is in kB with one decimal: 51200 bytes shows as 50.0 kB.
            lblInfo.Text = _selected == null ? "Geen geluid gekozen" : path == null ? _selected.ListText + "\n(bestand niet gevonden)"
                : string.Format("{0}\n{1:0.0} kB", _selected.ListText, new FileInfo(path).Length / 1024.0);
            // Play is enabled only when a file was found.
            btnPlay.Enabled = path != null;
        }

        /// <summary>
        /// The file of the sound: its own path, else the name in the project's sound folder.
        /// </summary>
        private static string GetWavePath(WaveContentFile waveArg)
        {
            if (waveArg == null) return null;
            if (!string.IsNullOrEmpty(waveArg.FilePath) && File.Exists(waveArg.FilePath)) return waveArg.FilePath;
            // FileName is preferred over Name. A name without an extension gets waveArg.Extension
            // appended.
            string name = !string.IsNullOrEmpty(waveArg.FileName) ? waveArg.FileName : waveArg.Name;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(KMDCreate.ProjectKMDWaveDirectory)) return null;
            if (!Path.HasExtension(name)) name += waveArg.Extension;
            // Only the project wave folder itself is searched, not its subfolders.
            string path = KMDCreate.ProjectKMDWaveDirectory + "\\" + name;
            return File.Exists(path) ? path : null;
        }

        private void Play()
        {
            StopPlaying();
            string path = GetWavePath(_selected);
            if (path == null) return;
            try
            {
                // Playing from an in-memory copy means the SoundPlayer does not read from the file
                // while it plays. A file that cannot be read or played ends in the warning below
                // instead of an exception.
                _player = new SoundPlayer(new MemoryStream(File.ReadAllBytes(path)));
                _player.Play();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Het geluid kan niet worden afgespeeld: " + ex.Message, "Geluid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void StopPlaying()
        {
            if (_player == null) return;
            _player.Stop();
            _player.Dispose();
            // Clearing the field makes later calls return at once.
            _player = null;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Hiding the control, for example when the dropdown closes, stops any sound still
            // playing.
            if (!Visible) StopPlaying();
        }

        #endregion
    }
}
