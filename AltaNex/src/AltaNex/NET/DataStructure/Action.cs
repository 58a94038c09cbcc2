using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// One action of a cell: a type and its parameters as the T3 stores them (a wav file name, a
    /// UniquePageName, a text, an XmlEnum name of a key or mouse action, a relay description, ...).
    /// The typed views read and write Parameters in that format while the action is of their type.
    /// </summary>
    [XmlType("Action")]
    public class Action : IDisposable
    {
        #region Fields

        private ActionType _type = ActionType.Unknown;
        private string _parameters = string.Empty;
        private int _actionOrder = -1;
        [NonSerialized]
        private Cell _parent = null;
        [NonSerialized]
        private WaveContentFile _wave = null;
        [NonSerialized]
        private global::Common.Media.AudioPlayer _player = null;

        // Values of typed views while the action is of another type (the editor resets them).
        private string _textAdd = string.Empty;
        private string _speakText = string.Empty;
        private irPCLinkMouse _mouse = irPCLinkMouse.MouseLeftKey;
        private irPCLinkMouse _bluetoothMouse = irPCLinkMouse.MouseLeftKey;
        private irPCLinkKeyboard _keyboard = irPCLinkKeyboard.A;

        private static bool _audioErrorShown = false;

        private static readonly ActionType[] _typesWithParameters = new ActionType[]
        {
            ActionType.CommonNavigateToPage, ActionType.CommonConjugation, ActionType.CommonConjugationFunction,
            ActionType.TextAdd, ActionType.SynthesizerSpeakText, ActionType.SynthesizerSpeakTextSecondVoice, ActionType.Special,
            ActionType.CommonMemory, ActionType.Keyboard, ActionType.DomoticaMouseSend, ActionType.BluetoohMouse,
            ActionType.DomoticaKeyboardSend, ActionType.BluetoohKeyboard, ActionType.DomoticaDelay, ActionType.DomoticaCanSendRelay,
            ActionType.DomoticaInfraredSend, ActionType.DomoticaRFdata, ActionType.GsmDtmf, ActionType.GsmCalNumber,
            ActionType.GsmSmsDirect, ActionType.GsmdirectNumber, ActionType.DebugAccuInfo, ActionType.DebugTestT3,
            ActionType.EmailDirect, ActionType.ExecuteKey, ActionType.JumpOnKey, ActionType.JumpIfTrue, ActionType.EvalExpression,
            ActionType.PlayAudioExpression, ActionType.MoveToCell, ActionType.MoveToPage, ActionType.Repeat, ActionType.Wait,
            ActionType.MenuHelp, ActionType.MenuInfo, ActionType.MenuText, ActionType.MenuComboBox, ActionType.MenuCheckBox,
            ActionType.MenuNumericUpDown, ActionType.MenuButton, ActionType.CameraPhotoMem, ActionType.CameraVideoMem,
            ActionType.CommonDrawMem, ActionType.MultimediaMem, ActionType.CameraInput, ActionType.CommonDrawColor,
            ActionType.AudioPlayWAVFile
        };

        #endregion

        #region Constructors

        public Action()
        {
        }

        /// <summary>
        /// The action knows its cell but is not added to it; the caller adds it.
        /// </summary>
        public Action(Cell parentArg)
        {
            _parent = parentArg;
        }

        /// <summary>
        /// A copy of this action for the cell given (not added to it).
        /// </summary>
        public Action Clone(Cell parentArg)
        {
            Action action = new Action(parentArg);
            action._type = _type;
            action._parameters = _parameters;
            action._actionOrder = _actionOrder;
            action._wave = _wave;
            return action;
        }

        #endregion

        #region Properties

        [XmlAttribute("Type"), Category("Actie"), DisplayName("Soort actie")]
        public ActionType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute("Parameters"), Category("Actie"), DisplayName("Parameters")]
        public string Parameters
        {
            get { return _parameters; }
            set { _parameters = value ?? string.Empty; }
        }

        /// <summary>
        /// Position in the cell's action list when it was last saved; below 0 means unordered.
        /// </summary>
        [XmlAttribute("ActionOrder"), Browsable(false)]
        public int ActionOrder
        {
            get { return _actionOrder; }
            set { _actionOrder = value; }
        }

        [XmlIgnore, Browsable(false)]
        public Cell Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// The navigation target (a UniquePageName), kept in Parameters.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public string PageName
        {
            get { return _parameters; }
            set { Parameters = value; }
        }

        /// <summary>
        /// The sound of an audio action; setting one makes its file name the parameter.
        /// </summary>
        [XmlIgnore, Category("Actie"), DisplayName("Geluid")]
        [Editor(typeof(WaveContentEditor), typeof(UITypeEditor)), TypeConverter(typeof(WaveContentFileTypeConverter))]
        public WaveContentFile Wave
        {
            get { return _wave; }
            set
            {
                _wave = value;
                if (value != null && IsAudioAction())
                {
                    string name = !string.IsNullOrEmpty(value.FileName) ? value.FileName : value.Name;
                    if (!string.IsNullOrEmpty(name))
                        Parameters = Path.GetFileName(name);
                }
            }
        }

        #endregion

        #region Typed views on Parameters

        [XmlIgnore, Browsable(false)]
        public string TextAdd
        {
            get { return _type == ActionType.TextAdd ? _parameters : _textAdd; }
            set
            {
                if (_type == ActionType.TextAdd) Parameters = value;
                else _textAdd = value ?? string.Empty;
            }
        }

        [XmlIgnore, Browsable(false)]
        public string SynthesizerSpeakText
        {
            get { return _type == ActionType.SynthesizerSpeakText ? _parameters : _speakText; }
            set
            {
                if (_type == ActionType.SynthesizerSpeakText) Parameters = value;
                else _speakText = value ?? string.Empty;
            }
        }

        /// <summary>
        /// The relay command, stored in its XML form ("Relay: CAN_RELAY_1, ID: 5, RelayFunction:
        /// CAN_RELAY_AAN"); null when none is set.
        /// </summary>
        [XmlIgnore, Category("Actie"), DisplayName("Relais")]
        [Editor(typeof(DomoticaCANSendRelayEditor), typeof(UITypeEditor)), TypeConverter(typeof(DomoticaCANSendRelayConverter))]
        public DomoticaCANSendRelay DomoticaCANSendRelay
        {
            get
            {
                if (_type != ActionType.DomoticaCanSendRelay || string.IsNullOrEmpty(_parameters)) return null;
                return new DomoticaCANSendRelay(_parameters);
            }
            set
            {
                if (_type == ActionType.DomoticaCanSendRelay)
                    Parameters = value != null ? value.GetXmlValue() : string.Empty;
            }
        }

        [XmlIgnore, Browsable(false)]
        public irPCLinkMouse DomoticaMouseSend
        {
            get { return _type == ActionType.DomoticaMouseSend ? ParseEnum(_parameters, irPCLinkMouse.MouseLeftKey) : _mouse; }
            set
            {
                if (_type == ActionType.DomoticaMouseSend) Parameters = value.GetXmlEnumValue();
                else _mouse = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public irPCLinkMouse BluetoohMouse
        {
            get { return _type == ActionType.BluetoohMouse ? ParseEnum(_parameters, irPCLinkMouse.MouseLeftKey) : _bluetoothMouse; }
            set
            {
                if (_type == ActionType.BluetoohMouse) Parameters = value.GetXmlEnumValue();
                else _bluetoothMouse = value;
            }
        }

        /// <summary>
        /// The IR PC link key; for JumpOnKey ("Key;jumps") the key part, read by its number.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public irPCLinkKeyboard DomoticaKeyboardSend
        {
            get
            {
                if (_type == ActionType.DomoticaKeyboardSend)
                    return ParseEnum(_parameters, irPCLinkKeyboard.A);
                if (_type == ActionType.JumpOnKey && !string.IsNullOrEmpty(_parameters))
                {
                    KeyEnum key;
                    if (Enum.TryParse(_parameters.Split(';')[0], true, out key))
                        return (irPCLinkKeyboard)(int)key;
                }
                return _keyboard;
            }
            set
            {
                if (_type == ActionType.DomoticaKeyboardSend) Parameters = value.GetXmlEnumValue();
                else _keyboard = value;
            }
        }

        /// <summary>
        /// Reads an XmlEnum name, a member name or a number.
        /// </summary>
        private static T ParseEnum<T>(string textArg, T defaultArg) where T : struct
        {
            if (string.IsNullOrEmpty(textArg)) return defaultArg;
            string text = textArg.Trim();
            foreach (Enum item in Enum.GetValues(typeof(T)))
                if (string.Compare(text, item.GetXmlEnumValue(), true) == 0)
                    return (T)(object)item;
            T result;
            if (Enum.TryParse(text, true, out result) && Enum.IsDefined(typeof(T), result))
                return result;
            return defaultArg;
        }

        #endregion

        #region Kind of action

        public bool IsAudioAction()
        {
            return _type == ActionType.AudioPlayWAVFile || _type == ActionType.AudioPlayWAVFileCell || _type == ActionType.AudioPlayWAVFileRow;
        }

        /// <summary>
        /// Audio and infrared actions can be changed on the T3 itself; they are kept in
        /// SoundIRActionRefs.xml (and action.xml on the device) instead of in the sheet.
        /// </summary>
        public bool IsSoundIRAction()
        {
            return IsAudioAction() || _type == ActionType.AudioRecordingWAVFile || _type == ActionType.DomoticaInfraredSend;
        }

        public static bool HasParameters(ActionType typeArg)
        {
            return Array.IndexOf(_typesWithParameters, typeArg) >= 0;
        }

        /// <summary>
        /// The type by member name (as ActionType.ToString gives it) or by XmlEnum name.
        /// </summary>
        public static ActionType NameToType(string nameArg)
        {
            return ParseEnum(nameArg, ActionType.Unknown);
        }

        #endregion

        #region Operations

        /// <summary>
        /// Brings parameters read from a sheet into the current format: null becomes empty, a wav
        /// reference its file name, numbers of key and mouse actions their XmlEnum names, and a relay
        /// description its XML form.
        /// </summary>
        public void TranslateParameters()
        {
            if (_parameters == null) _parameters = string.Empty;
            if (_parameters.Trim().Length == 0) return;
            switch (_type)
            {
                case ActionType.AudioPlayWAVFile:
                case ActionType.AudioPlayWAVFileCell:
                case ActionType.AudioPlayWAVFileRow:
                    if (_parameters.IndexOfAny(new char[] { '\\', '/' }) >= 0)
                        _parameters = _parameters.Substring(_parameters.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                    break;
                case ActionType.DomoticaMouseSend:
                case ActionType.BluetoohMouse:
                    _parameters = ParseEnum(_parameters, irPCLinkMouse.MouseLeftKey).GetXmlEnumValue();
                    break;
                case ActionType.DomoticaKeyboardSend:
                    _parameters = ParseEnum(_parameters, irPCLinkKeyboard.A).GetXmlEnumValue();
                    break;
                case ActionType.DomoticaCanSendRelay:
                    _parameters = new DomoticaCANSendRelay(_parameters).GetXmlValue();
                    break;
            }
        }

        /// <summary>
        /// The duration of the wav file of an audio action in milliseconds (0 when there is none).
        /// </summary>
        public long GetSoundDuration()
        {
            if (!IsAudioAction() || string.IsNullOrEmpty(_parameters)) return 0L;
            string path = SoundIRActionRefs.FindAudioFile(_parameters);
            if (string.IsNullOrEmpty(path)) return 0L;
            try
            {
                using (NAudio.Wave.WaveFileReader reader = new NAudio.Wave.WaveFileReader(path))
                    return (long)reader.TotalTime.TotalMilliseconds;
            }
            catch (Exception)
            {
                // Not a readable wav: the T3's estimate (32 kHz, 16 bit mono) from the size.
                return Math.Max(0L, (new FileInfo(path).Length - 44) / 64);
            }
        }

        /// <summary>
        /// Plays the wav of an audio action. Without a sound device (e.g. no winmm under Mono) the
        /// user is told once.
        /// </summary>
        public void PlayAudio()
        {
            if (!IsAudioAction()) return;
            if (string.IsNullOrEmpty(_parameters))
            {
                MessageBox.Show("Er is geen geluidsbestand gekozen.", "Geluid afspelen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string path = SoundIRActionRefs.FindAudioFile(_parameters);
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("Het geluidsbestand '" + _parameters + "' is niet gevonden.", "Geluid afspelen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            StopAudio();
            try
            {
                _player = new global::Common.Media.AudioPlayer();
                _player.PlaybackStopped += player_PlaybackStopped;
                _player.BeginPlayback(path, global::Common.Media.SyncMode.Event, global::Common.Media.Settings.DefaultHeadSet);
            }
            catch (Exception ex)
            {
                ReportAudioError(ex);
            }
        }

        private void player_PlaybackStopped(object sender, NAudio.Wave.StoppedEventArgs e)
        {
            if (e.Exception != null)
                ReportAudioError(e.Exception);
        }

        private static void ReportAudioError(Exception exceptionArg)
        {
            System.Diagnostics.Debug.WriteLine("Geluid afspelen mislukt: " + exceptionArg.Message);
            if (_audioErrorShown) return;
            _audioErrorShown = true;
            MessageBox.Show("Het geluid kan niet worden afgespeeld: er is geen geluidsapparaat beschikbaar.\n" + exceptionArg.Message,
                            "Geluid afspelen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void StopAudio()
        {
            if (_player == null) return;
            _player.PlaybackStopped -= player_PlaybackStopped;
            _player.Dispose();
            _player = null;
        }

        public override string ToString()
        {
            string type = _type.GetDescription();
            return string.IsNullOrEmpty(_parameters) ? type : type + ": " + _parameters;
        }

        public void Dispose()
        {
            StopAudio();
            _wave = null;
        }

        #endregion
    }
}
