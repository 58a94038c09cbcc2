/*
 * Edits the parameters of one action in a cell through a panel of WinForms controls that is
 * rebuilt for each action type. DetermineControls reads the type of the action at _iActionIndex
 * and calls one Create method. That method places labels, boxes and buttons at shared layout
 * offsets, loads the stored Parameters string or a type-specific field into them, and attaches
 * change handlers. Each handler writes the edited value straight back into the same action,
 * usually in a string format that the matching Create method parses again, and many of them set
 * hasChanged for the caller. RemoveAllControls takes every panel down before another type is shown
 * and, on the way, resets fields that belong to other action types. Several panels also read or
 * write shared state on KMDCreate, such as the document's sound total, page references, the word
 * and infrared databases, and the last key indices.
 */
using System;

using System.IO;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;

using DrawTools;
using Common;
using AltaNex.NET;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;
using IRDatabaseLib;
using log4net;
using WordDatabase;

namespace DrawTools
{
	/// <summary>
	/// The controls are fields created once with the instance and reused. Each Create method resets
	/// their position and contents and adds them to this panel again, while each Remove method only
	/// takes them off, so a control's own state (its text, items or selection) carries over between
	/// builds unless a method clears it.
	/// </summary>
	public class ActionParametersPropertyArea : PropertyArea
	{
        private ColorDialog backgroundColorDialog;
        /// <summary>
        /// The cell being edited. Every handler indexes its Actions list with _iActionIndex, so
        /// that index must stay valid for as long as the panel is built and its controls can raise
        /// events.
        /// </summary>
        private AltaNex.NET.DataStructure.Cell KMDCell;
        /// <summary>
        /// Maps each IrPcLink key description to the value stored in Parameters. It is built in
        /// CreateControlsDKS and read by myKBSendCMB_SelectedIndexChanged, so it exists only once
        /// that panel has been built at least once.
        /// </summary>
        private Dictionary<string, string> irPCLinkKeysDict;
		/// <summary>
		/// Same role as irPCLinkKeysDict for Bluetooth keys. It is filled only when
		/// CreateControlsDKS runs with its flag set and is read by the Bluetooth selection handler.
		/// </summary>
		private Dictionary<string, string> BluetoohKeyDict;

		/// <summary>
		/// Rebuilt on every CreateControlsKeyboard. In "Toets" mode the second combo box lists its
		/// keys, and a key's value is what Parameters holds for a single key.
		/// </summary>
		private Dictionary<string, string> keyboardKeysDict;
		/// <summary>
		/// The combination words offered in the second mode. A stored parameter that matches one of
		/// these values is shown by its description, and any other text is shown and stored as
		/// typed.
		/// </summary>
		private Dictionary<string, string> keyboardWordsDict;
		/// <summary>
		/// The infrared device the manufacturer handler builds for the chosen brand. The device and
		/// button handlers keep writing SelectedDevice and SelectedButton into this same instance,
		/// so it must exist before either of them runs.
		/// </summary>
		private IrDevice myDevice;
		/// <summary>
		/// Shows the validation message beside the phone number boxes. Passing an empty string
		/// clears the mark again.
		/// </summary>
		private ErrorProvider errorProvider1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The dialog used by the "Instellen" button to pick a wave file to import into the
		/// project.
		/// </summary>
		private OpenFileDialog openFileDialogWave;
		/// <summary>
		/// Maps each shown KeyEnum description to the enum member name that becomes the key part of
		/// a JumpOnKey parameter.
		/// </summary>
		private Dictionary<string, string> jumpKeysDict;
		/// <summary>
		/// The word database is opened and closed around each read. This field only holds the last
		/// instance made.
		/// </summary>
		private TXTDatabase TXTDB;

		/// <summary>
		/// Character literals stored as Int32 so that they can serve as case labels when the switch
		/// reads Parameters[1], a char widened to int. The selection handler writes the same
		/// letters back as chars.
		/// </summary>
		private const Int32 VERVOEGENC_MV = 'M';
		private const Int32 VERVOEGENC_EV = 'E';
		private const Int32 VERVOEGENC_VT = 'V';

		private const Int32 VERVOEGENC_IF = 'I';
		private const Int32 VERVOEGENC_BW = 'B';
		private const Int32 VERVOEGENC_VD = 'D';
		private const Int32 VERVOEGENC_TT = 'T';
		private const Int32 VERVOEGENC_VK = 'K';
		private const Int32 VERVOEGENC_P1 = '1';
		private const Int32 VERVOEGENC_P2 = '2';
		private const Int32 VERVOEGENC_P3 = '3';

        /// <summary>
        /// The position in KMDCell.Actions that this panel edits. It is 0 for the first constructor
        /// and set by the caller in the second.
        /// </summary>
        int _iActionIndex = 0;

        private PropertyGrid propGrid = new PropertyGrid();

        /// <summary>
        /// The shared layout. Labels sit at top 18 and edit controls or buttons at top 40. Buttons
        /// in a row step by 70 pixels, so the third one starts at 15 + 2 × 70 = 155.
        /// </summary>
        private int buttonDelta = 70;
        private int buttonLeft = 15;
        private int buttonTop = 40;
        private int comboTop = 40;
        private int comboLeft = 16;

        private int labelHeight = 13;
        private int labelTop = 18;
        private int labelLeft = 13;

        private int verticalMargin = 20;

		/// <summary>
		/// Only ever set to true inside this class, never back to false, so the owner can read it
		/// after editing to see whether any handler stored a change.
		/// </summary>
		public bool hasChanged = false;
        /// <summary>
        /// The prompt the caller shows above the panel. DetermineControls sets it per action type,
        /// and CreateControlsPage also sets it.
        /// </summary>
        public string parameterText = String.Empty;
        /// <summary>
        /// Text supplied by the caller. The text panel uses it when the stored text is empty, and
        /// the conjugation word panel uses it as the first word to look up when no parameter is
        /// stored.
        /// </summary>
        public string cellText = String.Empty;

        /// <summary>
        /// Edits the first action of the cell. Controls are built only when DetermineControls is
        /// called.
        /// </summary>
        public ActionParametersPropertyArea(AltaNex.NET.DataStructure.Cell cellArg, DrawArea drawAreaArg)
        {
            // Runs first so that errorProvider1 and openFileDialogWave exist before any handler
            // can use them.
            InitializeComponent();

            drawArea = drawAreaArg;
            _iActionIndex = 0;
            // Only stores the cell. No controls are added until the caller invokes
            // DetermineControls.
            SetObject(cellArg);
        }

		/// <summary>
		/// This constructor builds the controls at once for the given action index. The other one
		/// leaves that to the caller through DetermineControls.
		/// </summary>
		public ActionParametersPropertyArea(Int32 iActionIndexArg, AltaNex.NET.DataStructure.Cell cellArg)
		{
			InitializeComponent();

			// This form leaves drawArea null, so it builds the panel from the cell and action
			// index alone.
			this.drawArea = null;
			
			_iActionIndex = iActionIndexArg;
			SetObject(cellArg);
            // Builds the panel at once, so the index must already be valid for cellArg's Actions,
            // because DetermineControls reads that action's type first.
            DetermineControls();
        }

        private void ConvertObjectToView()
        {

        }

        public override object GetObject()
        {
            // Returns the same cell instance that the handlers modify, so edits are visible
            // through it without any separate copy step.
            return KMDCell;
        }

        public override void SetObject(object cellArg)
        {
            // The cast throws InvalidCastException for anything other than a Cell. The panel is
            // not rebuilt here, so controls built for a previous cell remain until
            // DetermineControls runs again.
            KMDCell = (AltaNex.NET.DataStructure.Cell)cellArg;
            ConvertObjectToView();

        }

        private Label myWaveLbl = new Label();
        private Button myWaveBtn = new Button();
        private Button myWavePlayBtn = new Button();
        private Button myWaveRecordBtn = new Button();
        private PictureBox myWaveRecordIcomPB = new PictureBox();
        /// <summary>
        /// Non-null only between a MouseDown that started a recording and the MouseUp that stops
        /// it, which is how MouseUp tells whether there is anything to store.
        /// </summary>
        private RecordingPanel myRecordingPanel = null;
        /// <summary>
        /// Builds the controls for the action's type and sets the prompt text. A type with no case
        /// gets no controls and keeps the previous prompt.
        /// </summary>
        public void DetermineControls()
        {
            // The type of the action at _iActionIndex picks exactly one Create method. Every
            // handler that method attaches later writes back through the same index.
            AltaNex.NET.DataStructure.ActionType eActionType = KMDCell.Actions[_iActionIndex].Type;
            switch (eActionType)
            {
                case ActionType.CommonNavigateToPage:
                    CreateControlsPage();
                    parameterText = "Kies pagina";
                    break;
                case ActionType.CommonConjugation:
                    CreateControlsConjugationWord();
                    parameterText = "Kies een wordvervoegwoord";
                    break;
                case ActionType.CommonConjugationFunction:
                    CreateControlsConjugationFunction();
                    parameterText = "Kies woord vervoeg functie";
                    break;
                // Four types share one text box. CreateControlsText and its handler test the type
                // again to decide whether the text goes to TextAdd, SynthesizerSpeakText or
                // Parameters.
                case ActionType.TextAdd:
                case ActionType.SynthesizerSpeakText:
                case ActionType.SynthesizerSpeakTextSecondVoice:
                case ActionType.Special:
                    CreateControlsText();
                    parameterText = "Voer tekst in";
                    break;
				// Memory locations are offered as a fixed list from 1 to 40, and the chosen number
				// is stored as text.
				case ActionType.CommonMemory:
					CreateControlsCommonMemory();
					parameterText = "Voer geheugen locatie in";
					break;
				case ActionType.Keyboard:
                    CreateControlsKeyboard();
                    parameterText = "Kies toets";
                    break;
                // The same mouse panel serves both mouse types. The flag chooses the label, the
                // handler and which action field, DomoticaMouseSend or BluetoohMouse, receives the
                // choice.
                case ActionType.DomoticaMouseSend:
                    CreateControlsDMS(false);
                    parameterText = "Kies muis actie";
                    break;
				case ActionType.BluetoohMouse:
					CreateControlsDMS(true);
					parameterText = "Kies Bluetooh muis actie";
					break;
				case ActionType.DomoticaKeyboardSend:
                    CreateControlsDKS(false);
                    parameterText = "Kies IrPcLink toets";
                    break;
				case ActionType.BluetoohKeyboard:
					CreateControlsDKS(true);
					parameterText = "Kies een Bluetooh toets";
					break;
				case ActionType.DomoticaDelay:
                    CreateControlsDD();
                    parameterText = "Voer de vertragingstijd tussen de acties in";
                    break;
                case ActionType.DomoticaCanSendRelay:
                    CreateControlsDCSR();
                    parameterText = "Stel de vertragingstijden in";
                    break;
                case ActionType.DomoticaInfraredSend:
                    CreateControlsDIRS();
                    parameterText = "Kies afstandbedieningstoets";
                    break;
				// RF data reuses the debug text box, which copies its raw text into Parameters.
				case ActionType.DomoticaRFdata:
					CreateControlsDebug();
					parameterText = "Voer de RF String in TODO!!";
					break;
				case ActionType.GsmDtmf:
                    CreateControlsGsmDtmf();
                    parameterText = "Kies telefoon toets";
                    break;
                case ActionType.GsmCalNumber:
                    CreateControlsGsmCalNumber();
                    parameterText = "Voer telefoonnummer in";
                    break;
				case ActionType.GsmSmsDirect:
					CreateControlsGsmSmsDirect();
					parameterText = "Voer telefoonnummer en SMS tekst in";
					break;
				case ActionType.GsmdirectNumber:
					CreateControlsGsmdirectNumber();
					parameterText = "Voer telefoonnummer in";
					break;

				// Both debug types edit Parameters as free text in the same box.
				case ActionType.DebugAccuInfo:
				case ActionType.DebugTestT3:
					CreateControlsDebug();
					parameterText = "Voer debug parameter in";
					break;
				case ActionType.EmailDirect:
					CreateControlsEmailDirect();
					parameterText = "Voer e-mail adres in";
					break;
				case ActionType.ExecuteKey:
                    CreateControlsExecuteKey();
                    parameterText = "Voer de uit te voeren toets in";
                    break;
                case ActionType.JumpOnKey:
                    CreateControlsJumpOnKey();
                    parameterText = "Voer de sprong in";
                    break;
				case ActionType.JumpIfTrue:
					CreateControlsJumpIfTrue();
					parameterText = "Voer de sprong in";
					break;
				// Expression and audio expression share a panel that stores
				// "<True|False>;<expression>".
				case ActionType.EvalExpression:
                case ActionType.PlayAudioExpression:
                    CreateControlsEvalExpression();
                    parameterText = "Voer de expressie in";
                    break;
                case ActionType.MoveToCell:
                    CreateControlsMoveToCell();
                    parameterText = "Voer nummer van het vakje in";
                    break;
                case ActionType.MoveToPage:
                    CreateControlsMoveToPage();
                    parameterText = "Kies pagina en voer startvak nummer in";
                    break;
                case ActionType.Repeat:
                    CreateControlsRepeat();
                    parameterText = "Voer het aantal herhalingen in";
                    break;
                case ActionType.Wait:
                    CreateControlsWait();
                    parameterText = "Voer de wachttijd in";
                    break;
                // All seven menu types edit Parameters as one free text string in the settings
                // box.
                case ActionType.MenuHelp:
                case ActionType.MenuInfo:
                case ActionType.MenuText:
                case ActionType.MenuComboBox:
                case ActionType.MenuCheckBox:
                case ActionType.MenuNumericUpDown:
                case ActionType.MenuButton:
                    CreateControlsSettings();
                    parameterText = "Voer settings parameters in";
                    break;
                // These four memory types share one numeric box from 0 to 1024 that stores its
                // value in Parameters.
                case ActionType.CameraPhotoMem:
                case ActionType.CameraVideoMem:
                case ActionType.CommonDrawMem:
                case ActionType.MultimediaMem:
                    CreateControlsCameraNUD();
                    parameterText = "Voer de waarde in";
                    break;
                case ActionType.CameraInput:
                    CreateControlsCameraInput();
                    parameterText = "Voer de waarde in";
                    break;
                case ActionType.CommonDrawColor:
                    CreateControlsDrawColor();
                    parameterText = "Bepaal de pen kleur";
                    break;
                // The only case listed here that leaves parameterText as it was. The wave panel
                // sets no prompt of its own.
                case ActionType.AudioPlayWAVFile:
                    CreateControlsWave();
                    break;

            }
        }

        private void DisplayStatus()
        {
        }

      

        /// <summary>
        /// Removes every panel's controls before another action type is shown. Several of these
        /// also reset fields of the current action that belong to other action types.
        /// </summary>
        public void RemoveAllControls()
        {
            // Every panel is taken down regardless of which one is showing, so the caller needs no
            // record of the previous type. Removing a control that is not on the panel has no
            // effect on the others.
            RemoveControlsWave();
            RemoveControlsPage();
            // Clears TextAdd and SynthesizerSpeakText unless the action's type, read at the moment
            // of the call, is one of those two.
            RemoveControlsText();
            RemoveControlsKeyboard();
            // Resets DomoticaMouseSend to the left key unless the action is a mouse action.
            // BluetoohMouse is left as it is.
            RemoveControlsDMS();
            // For any type other than the two keyboard send types this empties Parameters. The
            // panel built next for such a type then starts from an empty parameter and seeds its
            // own default, such as "0" for Wait or "A;0" for JumpOnKey.
            RemoveControlsDKS();
            RemoveControlsDD();
            // Sets the relay setting to null unless the action is a relay action.
            RemoveControlsDCSR();
            RemoveControlsDIRS();
            RemoveControlsGsmDtmf();
            RemoveControlsGsmCalNumber();
			RemoveControlsGsmSmsDirect();
			RemoveControlsGsmdirectNumber();
			RemoveControlsCommonMemory();
            RemoveControlsEmailDirect();
            RemoveControlsJumpOnKey();
			RemoveControlsJumpIfTrue();
			RemoveControlsEvalExpression();
            RemoveControlsEmailDirect();
            RemoveControlsMoveToCell();
            RemoveControlsMoveToPage();
            RemoveControlsExecuteKey();
            RemoveControlsRepeat();
            RemoveControlsWait();
            RemoveCameraNUD();
            RemoveCameraInput();
            RemoveControlsDrawColor();
            RemoveControlsConjugationWord();
            RemoveControlsConjugationFunction();
            // The debug and settings boxes are taken down here directly. Detaching their handlers
            // first means later changes to those boxes do not reach the action, and Parameters is
            // not touched for them at this point.
            this.myDebugTB.TextChanged -= new System.EventHandler(this.myDebugTB_TextChanged);
            this.Controls.Remove(this.myDebugLbl);
            this.Controls.Remove(this.myDebugTB);
            this.mySettingsTB.TextChanged -= new System.EventHandler(this.mySettingsTB_TextChanged);
            this.Controls.Remove(this.mySettingsLbl);
            this.Controls.Remove(this.mySettingsTB);
        }

        #region Sound Methods
        /// <summary>
        /// Lays out a label and three buttons in one row at 15, 85 and 155, plus a hidden record
        /// icon at 15 + 210 − 3 = 222. Recording follows pressing and releasing the third button
        /// rather than a click.
        /// </summary>
        private void CreateControlsWave()
        {
            this.myWaveLbl.Text = "Geluid";
            this.myWaveLbl.Left = labelLeft;
            this.myWaveLbl.Top = labelTop;
            this.myWaveLbl.Height = labelHeight;

            this.Controls.Add(this.myWaveLbl);

            this.myWaveBtn.Text = "Instellen";
            this.myWaveBtn.Left = buttonLeft;
            this.myWaveBtn.Top = buttonTop;
            this.myWaveBtn.Width = 60;
            this.myWaveBtn.Height = 23;
            this.myWaveBtn.Click += new System.EventHandler(this.myWaveBtn_Click);
            this.myWaveBtn.Enabled = true;

            this.Controls.Add(this.myWaveBtn);

            this.myWavePlayBtn.Text = "Afspelen";
            this.myWavePlayBtn.Left = buttonLeft + buttonDelta;
            this.myWavePlayBtn.Top = buttonTop;
            this.myWavePlayBtn.Width = 60;
            this.myWavePlayBtn.Height = 23;
            this.myWavePlayBtn.Click += new System.EventHandler(myWavePlayBtn_Click);

            this.Controls.Add(this.myWavePlayBtn);

            this.myWaveRecordBtn.Text = "Opnemen";
            this.myWaveRecordBtn.Left = buttonLeft + 2 * buttonDelta;
            this.myWaveRecordBtn.Top = buttonTop;
            this.myWaveRecordBtn.Width = 65;
            this.myWaveRecordBtn.Height = 23;
            // Recording is tied to the press and release of this button: MouseDown starts it and
            // MouseUp stops and stores it.
            this.myWaveRecordBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.myWaveRecordBtn_MouseDown);
            this.myWaveRecordBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.myWaveRecordBtn_MouseUp);

            this.Controls.Add(this.myWaveRecordBtn);

            this.myWaveRecordIcomPB.Left = buttonLeft + 3 * buttonDelta - 3;
            this.myWaveRecordIcomPB.Top = buttonTop - 5;
            this.myWaveRecordIcomPB.Image = KMD_Create.Properties.Resources.IconActionType_AudioRecordingWAVFile;
            this.myWaveRecordIcomPB.Visible = false;

            this.Controls.Add(this.myWaveRecordIcomPB);

        }
        private void RemoveControlsWave()
        {
            // Detaching with a new delegate works because C# delegates compare equal when they
            // have the same target and method, so this removes the instance attached in
            // CreateControlsWave.
            this.myWaveBtn.Click -= new System.EventHandler(myWaveBtn_Click);
            this.myWavePlayBtn.Click -= new System.EventHandler(myWavePlayBtn_Click);
            this.myWaveRecordBtn.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.myWaveRecordBtn_MouseDown);
            this.myWaveRecordBtn.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.myWaveRecordBtn_MouseUp);


            this.Controls.Remove(this.myWaveLbl);
            this.Controls.Remove(this.myWaveBtn);
            this.Controls.Remove(this.myWavePlayBtn);
            this.Controls.Remove(this.myWaveRecordBtn);
            this.Refresh();
            DisplayStatus();
        }
        private void myWaveBtn_Click(object sender, System.EventArgs e)
        {
            AltaNex.NET.DataStructure.Action A = KMDCell.Actions[_iActionIndex];

            this.openFileDialogWave.FileName = "*.wav";
            // The dialog opens in the current wave directory. Only the first selected file is used
            // below.
            this.openFileDialogWave.InitialDirectory = KMDCreate.CurrentWaveDirectory;
            DialogResult result = this.openFileDialogWave.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                /* check maximum */
                string[] selectedFileNames = openFileDialogWave.FileNames;
                // Guards against an OK result that carries no file names.
                if (selectedFileNames.Length == 0) return;
                string name = selectedFileNames[0];

                FileInfo fi = new FileInfo(name);
                // A rough duration from file size alone: 16 bytes count as one unit, so a 160000
                // byte file counts as 10000. It is compared against the limit in milliseconds
                // below.
                long duration = fi.Length / 16;

                // The limit is checked only for device documents. If the new sound would exceed
                // it, the document is stored first and the check repeated, so the sum may have
                // been brought up to date before the author is refused.
                if (KMDCreate.Doc.IsDevice &&
                    KMDCreate.Doc.soundDuration + duration > 1000 * 60 * KMDCreate.Doc.MaximumMinutesOfAudio)
                {

                    KMDCreate.AppFrm.StoreTempDocToDisk();
                    // Same test as above, now against the duration as it stands after storing.
                    // Only if it still exceeds the limit is the file rejected.
                    if (KMDCreate.Doc.soundDuration + duration > 1000 * 60 * KMDCreate.Doc.MaximumMinutesOfAudio)
                    {
                        // Reached only for a device document whose total is still over the limit
                        // after storing. For a limit of 5 minutes the bound is 1000 × 60 × 5 =
                        // 300000, so a document already at 295000 cannot take a file that counts
                        // 6000.
                        MessageBox.Show("Audio kan niet opgenomen worden.", "Maximaal aantal minuten bereikt.",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return; // exit without doing anything
                    }
                }
                // Drops the last four characters, the ".wav" extension, then adds a GUID so that
                // two files with the same name never overwrite each other in the project folder.
                string ShortFileName = fi.Name.Substring(0, fi.Name.Length - 4);
                // For "bel.wav" the first step leaves "bel" and this step gives "bel_<guid>.wav",
                // a name no earlier import has used.
                ShortFileName = ShortFileName + "_" + System.Guid.NewGuid() + ".wav";

                // File.Copy throws if the target already exists. The GUID in the name keeps that
                // from happening on repeated imports of the same file.
                System.IO.File.Copy(name, KMDCreate.ProjectWaveDirectory + "\\" + ShortFileName);
               
                // The document total is kept as a running sum. The cell's old duration is removed
                // before the parameter changes and the new one added after, so replacing a sound
                // never counts it twice.
                KMDCreate.Doc.soundDuration -= this.KMDCell.SoundDuration;
                // Only the copied file's name is stored. The file itself lives in
                // ProjectWaveDirectory.
                KMDCell.Actions[_iActionIndex].Parameters = ShortFileName;
                KMDCreate.Doc.soundDuration += this.KMDCell.SoundDuration;
                // Set only after the copy and the bookkeeping succeed. Every return above leaves
                // the flag and the parameter untouched.
                hasChanged = true;
            }
        }

        private void myWaveClearBtn_Click(object sender, System.EventArgs e)
        { // remove duration from wavfile
            // Removes the cell's sound duration from the document total before the file reference
            // is cleared, keeping the total in step with what the cells use.
            KMDCreate.Doc.soundDuration -= this.KMDCell.SoundDuration;
            // Clearing the parameter after subtracting means no new duration needs adding back,
            // since the cell now refers to no sound.
            KMDCell.Actions[_iActionIndex].Parameters = string.Empty;
            this.Refresh();
            DisplayStatus();
        }

        private void myWavePlayBtn_Click(object sender, System.EventArgs e)
        {
            // Plays the sound of the edited action only when that action exists.
            if (KMDCell.Actions[_iActionIndex] != null)
                KMDCell.Actions[_iActionIndex].PlayAudio();
        }
        private void myWaveRecordBtn_MouseDown(object sender, System.EventArgs e)
        {
            // MouseDown toggles the recording icon. If the toggle hid it, a recording was already
            // running, so the icon is shown again and no second recording starts.
            this.myWaveRecordIcomPB.Visible = !this.myWaveRecordIcomPB.Visible;
            if (this.myWaveRecordIcomPB.Visible == false)
            {
                this.myWaveRecordIcomPB.Visible = true;
                return;
            }

            // The microphone gain is cast to int for the panel, and the recording is made in the
            // current wave directory.
            this.myRecordingPanel = new RecordingPanel((int)BRASAREL.MicrophoneGain,
                KMDCreate.CurrentWaveDirectory);
            // Every recording starts under the same name. MouseUp reads the path and name the
            // panel reports rather than this literal, so a stored parameter comes from the panel.
            bool result = this.myRecordingPanel.StartRecording("Demo.wav");
            // If recording fails to start, the icon is hidden and the panel is released so that
            // MouseUp finds no panel and does nothing.
            if (result == false)
            {
                this.myWaveRecordIcomPB.Visible = false;
                this.myRecordingPanel.Dispose();
                this.myRecordingPanel = null;
                return;
            }

        }
        private void myWaveRecordBtn_MouseUp(object sender, System.EventArgs e)
        {
            // Only acts when MouseDown really started a recording. A refused or failed start
            // leaves the panel null.
            if (this.myRecordingPanel != null)
            {
                this.myWaveRecordIcomPB.Visible = false;
                // The recording is stopped before the file's size is read for the duration
                // estimate.
                this.myRecordingPanel.StopRecording(false);

                FileInfo fi = new FileInfo(this.myRecordingPanel.OutputFilePath);
                // 44 bytes are taken off before dividing by 64, so a 64044 byte recording counts
                // as (64044 − 44) / 64 = 1000 in the same sum the limit check uses.
                long duration = (fi.Length - 44) / 64;

                if (KMDCreate.Doc.IsDevice &&
                    KMDCreate.Doc.soundDuration + duration > 1000 * 60 * KMDCreate.Doc.MaximumMinutesOfAudio)
                {

                    KMDCreate.AppFrm.StoreTempDocToDisk();
                    if (KMDCreate.Doc.soundDuration + duration > 1000 * 60 * KMDCreate.Doc.MaximumMinutesOfAudio)
                    {
                        MessageBox.Show("Audio kan niet opgenomen worden.", "Maximaal aantal minuten bereikt.",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Over the limit the new recording is dropped and the cell keeps its old
                        // sound.
                        this.myRecordingPanel.Dispose();
                        this.myRecordingPanel = null;
                        return; // exit without doing anything
                    }
                }

                // Same bookkeeping as for an imported file: remove the old duration, store the new
                // file name, add the new duration.
                KMDCreate.Doc.soundDuration -= this.KMDCell.SoundDuration;
                // Stores only the recorded file's name, in the same way an imported file is
                // stored.
                KMDCell.Actions[_iActionIndex].Parameters = this.myRecordingPanel.OutputFileName;
                KMDCreate.Doc.soundDuration += this.KMDCell.SoundDuration;
                // The panel is released once its file name has been copied. The field goes back to
                // null, so a stray MouseUp afterwards does nothing.
                this.myRecordingPanel.Dispose();
                this.myRecordingPanel = null;
                hasChanged = true;
            }
        }
        #endregion

        #region Page Methods
        private Label myPageLbl = new Label();
        private ComboBox myPageCMB = new ComboBox();
        /// <summary>
        /// The page list the combo box was filled from. The handler maps a combo index back into
        /// this same list, so both must keep the same order.
        /// </summary>
        private List<PageRef> validPageRefs = null;
        private void CreateControlsPage()
        {
            this.myPageLbl.Text = "Blad";
            this.myPageLbl.Left = labelLeft;
            this.myPageLbl.Top = labelTop;
            this.myPageLbl.Height = labelHeight;

            this.Controls.Add(this.myPageLbl);


            this.myPageCMB.Left = comboLeft;
            this.myPageCMB.Top = comboTop;
            this.myPageCMB.Width = 180;
            this.myPageCMB.Height = 21;
            // Only listed pages can be chosen, and no free text is allowed.
            myPageCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            // Attached before the list is filled, so preselecting the stored page below raises
            // this handler, which writes PageName and sets hasChanged.
            this.myPageCMB.SelectedIndexChanged += new System.EventHandler(this.myPageCMB_SelectedIndexChanged);

			this.myPageCMB.Items.Clear();
			int index = 0;
			// Items are added in list order, so combo index i always stands for validPageRefs[i].
			this.validPageRefs = KMDCreate.Doc.docRefs.ValidPageRefs;
			foreach (PageRef PR in validPageRefs)
			{
				index = this.myPageCMB.Items.Add(PR.PageShowName);
				// Compares the stored parameter with each page's unique name, not the name shown,
				// so renaming a page's shown name still finds it.
				if (KMDCell.Actions[_iActionIndex].Parameters == PR.UniquePageName)
					this.myPageCMB.SelectedIndex = index;
			}

            this.Controls.Add(this.myPageCMB);
            parameterText = "Kies pagina";
        }
        private void RemoveControlsPage()
        {
            this.Controls.Remove(this.myPageLbl);
            this.Controls.Remove(this.myPageCMB);

            this.Refresh();
       		DisplayStatus();
        }
        private void myPageCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            ComboBox CMB = ((ComboBox)sender);
            int iIndex = CMB.SelectedIndex;
            // The index is used unchecked. It comes from a DropDownList filled from validPageRefs,
            // so it is expected to point into that list.
            PageRef PR = this.validPageRefs[iIndex];
            KMDCell.Actions[_iActionIndex].PageName = PR.UniquePageName;
            this.Refresh();
       		DisplayStatus();
        }

        #endregion

        #region Text Methods
        private Label myTxtLbl = new Label();
        private TextBox myTxtTB = new TextBox();
        /// <summary>
        /// Builds a single text box for the four text types and loads the field that belongs to the
        /// action's type.
        /// </summary>
        private void CreateControlsText()
        {
            this.myTxtLbl.Text = "Tekst";
            this.myTxtLbl.Left = labelLeft;
            this.myTxtLbl.Top = labelTop;
            this.myTxtLbl.Height = labelHeight;

            this.Controls.Add(this.myTxtLbl);

            this.myTxtTB.Left = comboLeft;
            this.myTxtTB.Top = comboTop;
            this.myTxtTB.Width = 364;
            this.myTxtTB.Height = 20;
            // Attached before the stored text is loaded, so loading runs the handler too whenever
            // the new text differs from what the box holds.
            this.myTxtTB.TextChanged += new System.EventHandler(this.myTxtTB_TextChanged);

            this.Controls.Add(this.myTxtTB);
            // TextAdd and SpeakText keep their text in their own fields, while second voice and
            // Special keep it in Parameters. The handler writes to the same fields.
            if (AltaNex.NET.DataStructure.ActionType.TextAdd == KMDCell.Actions[_iActionIndex].Type)
            {
                myTxtTB.Text = KMDCell.Actions[_iActionIndex].TextAdd;
            }
            else if (AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakText == KMDCell.Actions[_iActionIndex].Type)
            {
                myTxtTB.Text = KMDCell.Actions[_iActionIndex].SynthesizerSpeakText;
            }
            else if (AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakTextSecondVoice == KMDCell.Actions[_iActionIndex].Type)
            {
                myTxtTB.Text = KMDCell.Actions[_iActionIndex].Parameters;
            }
            else if (AltaNex.NET.DataStructure.ActionType.Special == KMDCell.Actions[_iActionIndex].Type)
            {
                myTxtTB.Text = KMDCell.Actions[_iActionIndex].Parameters;
            }

            // An empty stored text falls back to cellText. Because the handler is already
            // attached, that fallback is also written into the action's field and marks the panel
            // changed.
            if (String.IsNullOrEmpty(myTxtTB.Text))
                myTxtTB.Text = cellText;
        }
        private void RemoveControlsText()
        {
            this.Controls.Remove(this.myTxtLbl);
            this.Controls.Remove(this.myTxtTB);

            // Text typed for TextAdd or SpeakText is kept. For the other text types both of those
            // fields are cleared so no text from an earlier type stays behind.
            if (ActionType.TextAdd != KMDCell.Actions[_iActionIndex].Type &&
                AltaNex.NET.DataStructure.ActionType.SynthesizerSpeakText != KMDCell.Actions[_iActionIndex].Type)
            {
                KMDCell.Actions[_iActionIndex].SynthesizerSpeakText = String.Empty;
                KMDCell.Actions[_iActionIndex].TextAdd = string.Empty;
            }

            this.Refresh();
       		DisplayStatus();
        }
        /// <summary>
        /// Every keystroke writes the whole box text into the field chosen by the action's type. A
        /// type other than these four writes nothing.
        /// </summary>
        private void myTxtTB_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            if (ActionType.TextAdd == KMDCell.Actions[_iActionIndex].Type)
            {
                KMDCell.Actions[_iActionIndex].TextAdd = ((TextBox)sender).Text;
            }
            else if (ActionType.SynthesizerSpeakText == KMDCell.Actions[_iActionIndex].Type)
            {
                KMDCell.Actions[_iActionIndex].SynthesizerSpeakText = ((TextBox)sender).Text;
            } else if (ActionType.SynthesizerSpeakTextSecondVoice == KMDCell.Actions[_iActionIndex].Type)
            {
                KMDCell.Actions[_iActionIndex].Parameters = ((TextBox)sender).Text;
            }
            else if (ActionType.Special == KMDCell.Actions[_iActionIndex].Type)
            {
                KMDCell.Actions[_iActionIndex].Parameters = ((TextBox)sender).Text;
            }
            this.Refresh();
       		DisplayStatus();
        }
        #endregion

        #region Conjugation Methods
        private Label myConjugationLbl = new Label();
        private ComboBox myConjugationWordCMB = new ComboBox();
        private Button myConjugationWordBTN = new Button();
        private Label myConjugationInfoLbl = new Label();
 
        /// <summary>
        /// Lists the eleven conjugation functions, and the handler turns the chosen entry into a
        /// "#&lt;letter&gt;" parameter.
        /// </summary>
        private ComboBox myConjugationActionCMB = new ComboBox();
        private void CreateControlsConjugationFunction()
        {
            this.myConjugationLbl.Text = "Woord vervoeg functie";
            this.myConjugationLbl.Left = labelLeft;
            this.myConjugationLbl.Top = labelTop;
            this.myConjugationLbl.Height = labelHeight;

            this.Controls.Add(this.myConjugationLbl);

            this.myConjugationActionCMB.Left = comboLeft;
            this.myConjugationActionCMB.Top = comboTop;
            this.myConjugationActionCMB.Width = 364;
            this.myConjugationActionCMB.Height = 21;
            // DropDownList restricts the choice to the eleven listed functions. Their texts must
            // match the names the handler switches on.
            myConjugationActionCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myConjugationActionCMB.SelectedIndexChanged += new System.EventHandler(this.myConjugationActionCMB_SelectedIndexChanged);

            this.myConjugationActionCMB.Items.Clear();
 
            // A new action has no code yet. "#M" makes it default to plural, matching the default
            // branch of the switch below.
            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
                KMDCell.Actions[_iActionIndex].Parameters = "#M";

             this.myConjugationActionCMB.Items.Add("Enkelvoud");
             this.myConjugationActionCMB.Items.Add("Meervoud");
             this.myConjugationActionCMB.Items.Add("Verleden tijd");
             this.myConjugationActionCMB.Items.Add("Bijvoeglijk naamwoord");
             this.myConjugationActionCMB.Items.Add("Infinitief");
             this.myConjugationActionCMB.Items.Add("Voltooid deelwoord");
             this.myConjugationActionCMB.Items.Add("Toekomstige tijd");
             this.myConjugationActionCMB.Items.Add("Verklein woorden");
             this.myConjugationActionCMB.Items.Add("1e Persoonvorm");
             this.myConjugationActionCMB.Items.Add("2e Persoonvorm");
             this.myConjugationActionCMB.Items.Add("3e Persoonvorm");

            // The second character of the parameter is the conjugation code, so a parameter such
            // as "#M" selects "Meervoud". An empty parameter is set to "#M" first so this index
            // always exists.
            int iSwitch = KMDCell.Actions[_iActionIndex].Parameters[1];
            switch (iSwitch)
            {
                // Each case label is a letter widened to int, so a stored "#V" reaches the
                // VERVOEGENC_VT case and shows "Verleden tijd".
                case VERVOEGENC_EV: /* EV */
                     myConjugationActionCMB.Text = "Enkelvoud"; 
                    break;
                case VERVOEGENC_MV: /* MV */
                    myConjugationActionCMB.Text = "Meervoud";
                    break;
                case VERVOEGENC_VT: /* VT */
                    myConjugationActionCMB.Text = "Verleden tijd";
                    break;
                case VERVOEGENC_BW: /* BieyeelijkWoord */
                     myConjugationActionCMB.Text = "Bijvoeglijk naamwoord";
                   break;
                case VERVOEGENC_IF: /* IF */
                     myConjugationActionCMB.Text = "Infinitief";
                    break;
                case VERVOEGENC_VD: /* Volgodig deelwoord */
                    myConjugationActionCMB.Text = "Voltooid deelwoord";
                    break;
                case VERVOEGENC_TT: /* Toekommstige tijd */
                   myConjugationActionCMB.Text = "Toekomstige tijd";
                    break;
                case VERVOEGENC_VK: /* Verkieining */
                   myConjugationActionCMB.Text = "Verklein woorden";
                    break;
                case VERVOEGENC_P1:
                   myConjugationActionCMB.Text = "1e Persoonvorm";
                    break;
                case VERVOEGENC_P2:
                   myConjugationActionCMB.Text = "2e Persoonvorm";
                    break;
                case VERVOEGENC_P3:
                   myConjugationActionCMB.Text = "3e Persoonvorm";
                    break;
                // Any unknown code shows as "Meervoud", but the stored parameter stays as it is
                // until the author picks an entry.
                default:
                    myConjugationActionCMB.Text = "Meervoud";
                    break;
            }
            this.Controls.Add(this.myConjugationActionCMB);
        }
        private void RemoveControlsConjugationFunction()
        {
            this.Controls.Remove(this.myConjugationLbl);
            this.Controls.Remove(this.myConjugationActionCMB);


            // The handler is detached after removal and attached again on the next build of this
            // panel.
            this.myConjugationActionCMB.SelectedIndexChanged -= new System.EventHandler(this.myConjugationActionCMB_SelectedIndexChanged);

            this.Refresh();
       		DisplayStatus();
        }
        /// <summary>
        /// Maps the visible Dutch name back to the one-letter code and stores it as "#" plus the
        /// code, the same form read when the controls are built. An unknown name falls back to 'E'.
        /// </summary>
        private void myConjugationActionCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The fallback letter used when the text matches no name below.
            char ch = 'E';
            string value = this.myConjugationActionCMB.Text;
            // Compared in lower case, so the case of the combo box entries does not matter as long
            // as the spelling matches.
            switch (value.ToLower())
            {
                case "enkelvoud": ch = 'E'; break;
                case "meervoud": ch = 'M'; break;
                case "verleden tijd": ch = 'V'; break;
                case "bijvoeglijk naamwoord": ch = 'B'; break;
                case "infinitief": ch = 'I'; break;
                case "voltooid deelwoord": ch = 'D'; break;
                case "toekomstige tijd": ch = 'T'; break;
                case "verklein woorden": ch = 'K'; break;
                case "1e persoonvorm": ch = '1'; break;
                case "2e persoonvorm": ch = '2'; break;
                case "3e persoonvorm": ch = '3'; break;
                default:
                    break;

            }
            // For "Verleden tijd" the lower-cased text matches "verleden tijd", ch becomes 'V' and
            // Parameters becomes "#V", the same form CreateControlsConjugationFunction reads at
            // index 1.
            KMDCell.Actions[_iActionIndex].Parameters = "#" + ch.ToString();
            hasChanged = true;
            this.Refresh();
       		DisplayStatus();
        }

        private void LookForWord(string word)
        {
        }

        /// <summary>
        /// Update Controls ConjugationWord
        /// </summary>
        /// <param name="SelectieWord"></param>
        private void UpdateControlsConjugationWord(string SelectieWord)
        {
            // Reads the user's copy of the word database in the local application directory. When
            // that file is missing, the list and the text are left as they were.
            string documentsWordsDbFileName = KMDCreate.LocalAppDirectory + "\\TekstDb.sdf";
            if (File.Exists(documentsWordsDbFileName))
            {
                TXTDB = new WordDatabase.TXTDatabase(documentsWordsDbFileName);
                TXTDB.Open();
                // All words are read and the database is closed before the combo box is touched,
                // so the file is not held open while the list fills.
                List<string> Words = TXTDB.GetAllWords();
                TXTDB.close();

                // BeginUpdate and EndUpdate stop the combo box from redrawing for each of the many
                // words added.
                this.myConjugationWordCMB.BeginUpdate();
                this.myConjugationWordCMB.Items.Clear();
                foreach (string Word in Words)
                {
                    this.myConjugationWordCMB.Items.Add(Word);
                }
                // Setting the text raises TextChanged while the word panel's handler is attached,
                // so the word is looked up at once and a "$$$" record is written into Parameters.
                this.myConjugationWordCMB.Text = SelectieWord;
                this.myConjugationWordCMB.EndUpdate();
            }
        }
        private void CreateControlsConjugationWord()
        {
            string documentsWordsDbFileName = KMDCreate.LocalAppDirectory + "\\TekstDb.sdf";
            string wordsDbTemplate = KMDCreate.ProgramDirectory + @"\DB\TekstDb.sdf";
            // On first use the empty user copy is created from the program's template. Without
            // either file no word panel is built.
            if (!File.Exists(documentsWordsDbFileName) && File.Exists(wordsDbTemplate))
                File.Copy(wordsDbTemplate, documentsWordsDbFileName);

            if (File.Exists(documentsWordsDbFileName))
            {
                this.myConjugationLbl.Text = "Woord vervoeg woord:";
                this.myConjugationLbl.Left = labelLeft;
                this.myConjugationLbl.Top = labelTop;
                this.myConjugationLbl.Height = labelHeight;

                this.Controls.Add(this.myConjugationLbl);


                this.myConjugationWordCMB.Left = comboLeft;
                this.myConjugationWordCMB.Top = comboTop;
                this.myConjugationWordCMB.Width = 364;
                this.myConjugationWordCMB.Height = 21;
                // DropDown rather than DropDownList, so the author can type a word that the
                // database does not list yet.
                this.myConjugationWordCMB.DropDownStyle = ComboBoxStyle.DropDown;


                this.myConjugationWordCMB.Items.Clear();
                // Sorted makes the combo box order the words itself, whatever order the database
                // returns them in.
                myConjugationWordCMB.Sorted = true;
                // Attached before the first word is set at the end of this method, so building the
                // panel already looks that word up and stores its record.
                this.myConjugationWordCMB.TextChanged += new System.EventHandler(this.myConjugationWordCMB_TextChanged);

                this.myConjugationWordCMB.Items.Clear();

                this.myConjugationWordBTN.Text = "Woord bewerken";
                // The edit button starts just right of the combo box: 16 + 364 + 5 = 385.
                this.myConjugationWordBTN.Left = comboLeft + this.myConjugationWordCMB.Width + 5;
                this.myConjugationWordBTN.Top = comboTop + 1;
                this.myConjugationWordBTN.Width = 100;
                this.myConjugationWordBTN.Height = 21;
                this.myConjugationWordBTN.Click += new System.EventHandler(myConjugationWordBTN_Click);

                this.Controls.Add(this.myConjugationWordBTN);

                this.myConjugationInfoLbl.Text = "Info:";
                this.myConjugationInfoLbl.Left = labelLeft;
                // The info label sits below the combo box row: 40 + 21 + 5 = 66.
                this.myConjugationInfoLbl.Top = comboTop + 21 + 5;
                this.myConjugationInfoLbl.Height = labelHeight;

                this.Controls.Add(this.myConjugationInfoLbl);
                string SWordQ = "ik";
                // Picks the word shown first: the stored parameter if there is one, otherwise the
                // cell text passed in, otherwise the cell's own text if it is a single word, else
                // "ik".
                if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
                {
                    if (cellText != string.Empty)
                    {
                        SWordQ = cellText;
                    }
                    else
                    {
                        string catchword = KMDCell.GetText();
                        // Text holding a space is a sentence rather than one word, and empty text
                        // has no word, so both keep the default.
                        if (catchword.Contains(' ') || catchword == string.Empty)
                            SWordQ = SWordQ; // unknown word, catchword empty or whole sentence
                        else
                            SWordQ = catchword;
                    }
                }
                else
                {
                    // A stored parameter takes priority over cellText and the cell's own text.
                    SWordQ = KMDCell.Actions[_iActionIndex].Parameters;
                    // A stored record has the form "$$$<word>|...", the word is the part before
                    // the first '|'.
                    if (SWordQ.StartsWith("$$$"))
                    {
                        // For a stored record "$$$lopen|x|..." Substring(3) gives "lopen|x|..."
                        // and cutting at the first bar leaves "lopen" as the word shown.
                        SWordQ = SWordQ.Substring(3);
                        int bar = SWordQ.IndexOf('|');
                        if (bar >= 0)
                            SWordQ = SWordQ.Substring(0, bar);
                    }
                }
                this.UpdateControlsConjugationWord(SWordQ);

                this.Controls.Add(this.myConjugationWordCMB);
            } 
        }

        /// <summary>
        /// Click on Button open WoordVervoeg System form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myConjugationWordBTN_Click(object sender, System.EventArgs e)
        {
            // Whatever the combo box shows, typed or chosen, is passed to the editor as its
            // starting word.
            string SelectieWord = this.myConjugationWordCMB.Text;
            DrawTools.DialogUCContainerForm ucDialog;
            WordDatabase.WoordvervoegenControl wvc = new WordDatabase.WoordvervoegenControl(SelectieWord,
                KMDCreate.LocalAppDirectory + "\\TekstDb.sdf");
            ucDialog = new DrawTools.DialogUCContainerForm(wvc, 12, 1, KMDCell);
            ucDialog.Text = "WoordVervoegen";
            ucDialog.ShowDialog();

            // Reads the form's own dialogResult field rather than the value ShowDialog returns.
            switch (ucDialog.dialogResult)
            {
                case System.Windows.Forms.DialogResult.OK:
                    {
                        SelectieWord = wvc.WordSelected;
                        // On OK the list is reloaded with the word chosen in the editor, which
                        // also rewrites the parameter through TextChanged. Cancel changes nothing.
                        this.UpdateControlsConjugationWord(SelectieWord);
                        break;
                    }
                case System.Windows.Forms.DialogResult.Cancel:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Click Text Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myConjugationWordCMB_TextChanged(object sender, System.EventArgs e)
        {
            // Typed text is handled as a selection, so every keystroke looks the word up again and
            // rewrites the parameter.
            myConjugationWordCMB_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Click on char in combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myConjugationWordCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any error while reading the database is swallowed. The parameter then keeps its last
            // value and only the refresh below runs.
            try
            {

                string DBTemplate = KMDCreate.ProgramDirectory + @"\DB\TekstDb.sdf";
                string DBDb = KMDCreate.LocalAppDirectory + @"\TekstDb.sdf";
                // If the user copy of the word database is missing it is copied from the program's
                // template. A failed copy is ignored and the next check simply finds no file.
                if (File.Exists(DBDb) == false)
                {
                    if (File.Exists(DBTemplate) == true)
                    {
                        try
                        {
                            File.Copy(DBTemplate, DBDb);
                        }
                        catch { 
                        }
                    }
                }
                if (File.Exists(DBDb) == true)
                {
                    TXTDB = new WordDatabase.TXTDatabase(DBDb);
                    TXTDB.Open();
                    string word = this.myConjugationWordCMB.Text;
                    WordDatabase.Vervoeg V;
                    // A result of zero or more means the word was found and V holds its forms. A
                    // negative result keeps the default record built on the next line.
                    int iResult = TXTDB.GetVervoeg(word, out V);
                    TXTDB.close();
                    // The record stored for an unknown word: for "lopen" it is
                    // "$$$lopen|O|||||||", that is the word, "O" and seven empty fields, the same
                    // nine fields as a found word.
                    String s = string.Format("$$${0}|O|||||||", word);
                    // A zero help field is replaced by the character '0' so the formatted
                    // parameter holds a visible digit rather than a null character.
                    if (V.HELP == 0)
                        V.HELP = '0';

                    if (iResult >= 0)
                    {
                        // The word type enum value is written as its character, one letter in the
                        // parameter string.
                        char BWoord = (char)((int)V.Type);
                        // A found word gives "$$$" followed by word, type letter, OTT1, OTT2,
                        // OTT3, OVT, OTTT, VTT and HELP, separated by bars.
                        s = string.Format("$$${0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}", V.Woord, BWoord, V.OTT1, V.OTT2, V.OTT3, V.OVT,
                                V.OTTT, V.VTT, V.HELP);
                        // Green tells the author the word exists in the database, and red below
                        // tells them it does not. The record is stored in both cases.
                        this.myConjugationWordCMB.BackColor = System.Drawing.Color.YellowGreen;
                    }
                    else
                    {
                        this.myConjugationWordCMB.BackColor = System.Drawing.Color.Red;
                    }

                    // Written for found and unknown words alike, so the action always holds a
                    // record for the text the box currently shows.
                    KMDCell.Actions[_iActionIndex].Parameters = s;
                    hasChanged = true;
                }
            }
            catch { 
            }
            this.Refresh();
       		DisplayStatus();
        }


        /// <summary>
        /// The label is shared with the function panel, and removing it here also removes it for
        /// that panel.
        /// </summary>
        private void RemoveControlsConjugationWord()
        {
            this.Controls.Remove(this.myConjugationLbl);
            this.Controls.Remove(this.myConjugationWordCMB);
            this.Controls.Remove(this.myConjugationInfoLbl);
            this.Controls.Remove(this.myConjugationWordBTN);

            // Detached so that later text changes in the reused combo box do not write records
            // once another type is shown.
            this.myConjugationWordCMB.TextChanged -= new System.EventHandler(this.myConjugationWordCMB_TextChanged);
            this.myConjugationWordBTN.Click -= new System.EventHandler(myConjugationWordBTN_Click);

            this.Refresh();
       		DisplayStatus();
        }

        #endregion

        #region Keyboard Methods
        private Label myKBLbl = new Label();
		private Label myKBLbl2 = new Label();
        private ComboBox myKBCMB = new ComboBox();
		private ComboBox myKBCMB2 = new ComboBox();

        /// <summary>
        /// Builds a mode selector ("Toets" or "Combinatie") and a second combo box whose contents
        /// and style depend on the mode.
        /// </summary>
        private void CreateControlsKeyboard()
        {
            this.myKBLbl.Text = "Type";
            this.myKBLbl.Left = labelLeft;
            this.myKBLbl.Top = labelTop;
            this.myKBLbl.Height = labelHeight;

            this.Controls.Add(this.myKBLbl);

			this.myKBLbl2.Text = "";
			// The hint label sits above the second combo box at 13 + 103 = 116.
			this.myKBLbl2.Left = labelLeft + 103;
			this.myKBLbl2.Top = labelTop;
			this.myKBLbl2.Height = labelHeight;
			this.myKBLbl2.Width = 150;

			this.Controls.Add(this.myKBLbl2);

			// Both dictionaries map the shown description to the value stored in the parameter. A
			// repeated description keeps the last value, since the indexer overwrites.
			this.keyboardKeysDict = new Dictionary<String, String>();
			List<KeyboardEnum> userChoosableKeyboardKeys = AltaNex.NET.CustomExtensions.Extensions.GetUserChoosableKeyboardKeys();
			foreach (KeyboardEnum key in userChoosableKeyboardKeys)
				keyboardKeysDict[key.GetDescription()] = key.GetXmlEnumValue();

			this.keyboardWordsDict = new Dictionary<String, String>();
			List<KeyboardWordEnum> userChoosableKeyboardWords = AltaNex.NET.CustomExtensions.Extensions.GetUserChoosableKeyboardWords();
			foreach (KeyboardWordEnum wordEnum in userChoosableKeyboardWords)
				keyboardWordsDict[wordEnum.GetDescription()] = wordEnum.GetXmlEnumValue();

			myKBCMB.Left = comboLeft;
            myKBCMB.Top = comboTop;
            myKBCMB.Width = 90;
            myKBCMB.Height = 21;
            myKBCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            // Attached before the mode is set below, so setting the mode raises this handler,
            // which already fills the second list and marks the panel changed.
            this.myKBCMB.SelectedIndexChanged += new System.EventHandler(this.myKBCMB_SelectedIndexChanged);

			myKBCMB.Items.Clear();
			myKBCMB.Items.Add("Toets");
			myKBCMB.Items.Add("Combinatie");

			string storedKeyboard = KMDCell.Actions[_iActionIndex].Parameters;
			// An empty parameter or a known key value opens in key mode. Anything else is treated
			// as a combination.
			if (storedKeyboard == string.Empty || keyboardKeysDict.ContainsValue(storedKeyboard))
				this.myKBCMB.Text = "Toets";
			else
				this.myKBCMB.Text = "Combinatie";

			this.Controls.Add(this.myKBCMB);

            // The second combo box starts at 16 + 100 = 116, under the hint label.
            myKBCMB2.Left = comboLeft + 100;
            myKBCMB2.Top = comboTop;
            myKBCMB2.Width = 135;
            myKBCMB2.Height = 21;
            myKBCMB2.DropDownStyle = ComboBoxStyle.DropDown;
			this.myKBCMB2.SelectedIndexChanged += new System.EventHandler(this.myKBCMB2_SelectedIndexChanged);
			this.myKBCMB2.TextChanged += new System.EventHandler(this.myKBCMB2_TextChanged);

			myKBCMB2.Items.Clear();

            this.Controls.Add(this.myKBCMB2);

			// Fills the second list again now that its own handlers are attached, so the selection
			// made there is written to Parameters.
			SetKeyboardParameterMenu();
		}
		private void RemoveControlsKeyboard()
		{
			this.Controls.Remove(this.myKBLbl);
			this.Controls.Remove(this.myKBCMB);
			this.Controls.Remove(this.myKBLbl2);
			this.Controls.Remove(this.myKBCMB2);
			this.Refresh();
			DisplayStatus();
		}
        private void myKBCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			hasChanged = true;
			SetKeyboardParameterMenu();
		}
		/// <summary>
		/// Typed text and list choices both go through SetKeyboardParameter, so free-typed
		/// combinations are stored as the author types.
		/// </summary>
		private void myKBCMB2_TextChanged(object sender, System.EventArgs e)
		{
			hasChanged = true;
			SetKeyboardParameter();
		}
		private void myKBCMB2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			hasChanged = true;
			SetKeyboardParameter();
		}
		/// <summary>
		/// Stores the chosen key. In "Toets" mode only known key names count and an unknown text
		/// stores an empty parameter. In combination mode a known word is translated and any other
		/// typed text is stored as typed.
		/// </summary>
		private void SetKeyboardParameter()
        {
            // Stays empty when key mode finds no known description, so an unlisted text in key
            // mode clears the parameter.
            string newValue = "";
            
            // Keys
            if (this.myKBCMB.Text == "Toets")
			{
				if(keyboardKeysDict.ContainsKey(myKBCMB2.Text))
					newValue = keyboardKeysDict[myKBCMB2.Text];
				// The chosen index is remembered across panels so a new key action starts on the
				// last key used.
				KMDCreate.LastKeyIndex = this.myKBCMB2.SelectedIndex;
			}
            // Words
            else 
			{ 
				if (keyboardWordsDict.ContainsKey(myKBCMB2.Text))
					newValue = keyboardWordsDict[myKBCMB2.Text];
				else
					newValue = myKBCMB2.Text;
			}

			// Written on every call, including the empty result.
			KMDCell.Actions[_iActionIndex].Parameters = newValue;
        }

		/// <summary>
		/// Refills the second combo box for the mode in the first. Keys are a fixed list.
		/// Combinations are an editable list where free text is allowed.
		/// </summary>
		private void SetKeyboardParameterMenu()
		{

			// Read before the list is cleared, because clearing and refilling the list can raise
			// the change handlers that rewrite Parameters.
			string storedParameter = KMDCell.Actions[_iActionIndex].Parameters;
			// empty comboBox
			this.myKBCMB2.Items.Clear();
			// fill comboboxtem with keys or words

			if (this.myKBCMB.Text == "Toets")
			{
				int index = -1;
				int selectedIndex = -1;
				// Key mode allows no free text. Every selection is a known key description.
				myKBCMB2.DropDownStyle = ComboBoxStyle.DropDownList;
				foreach (String value in keyboardKeysDict.Keys)
				{					
					index = myKBCMB2.Items.Add(value);
					// Preselects the key whose stored value equals the parameter. Otherwise
					// LastKeyIndex is used, which must be −1 or a valid list index, since
					// SelectedIndex rejects anything else.
					if (KMDCell.Actions[_iActionIndex].Parameters == keyboardKeysDict[value])
						selectedIndex = index;
				}
				// When the stored parameter matches no key, the last key index used in this
				// session is preselected instead.
				if (selectedIndex > -1)
					myKBCMB2.SelectedIndex = selectedIndex;
				else
					myKBCMB2.SelectedIndex = KMDCreate.LastKeyIndex;						
				myKBLbl2.Text = "Kies toets";
			}
			else
			{
				// Combination mode allows free text next to the listed words.
				myKBCMB2.DropDownStyle = ComboBoxStyle.DropDown;
				foreach (string value in keyboardWordsDict.Keys)
				{
					myKBCMB2.Items.Add(value);
				}
				// Switching to combinations shows the stored combination. A stored key is not a
				// combination and clears the text. The TextChanged this raises stores the shown
				// value.
				string shown = storedParameter;
				if (keyboardKeysDict.ContainsValue(storedParameter))
					shown = "";
				else if (keyboardWordsDict.ContainsValue(storedParameter))
					shown = keyboardWordsDict.First(pair => pair.Value == storedParameter).Key;
				// Setting this text raises TextChanged, so the shown value is stored straight away
				// through SetKeyboardParameter.
				myKBCMB2.Text = shown;
				myKBLbl2.Text = "Kies of voer combinatie in";
			}

			this.Refresh();

		}
		#endregion

		#region Domotica Methods

		#region Keyboard/Mouse Methods
		private Label myMouseSendLbl = new Label();
		private ComboBox myMouseSendCMB = new ComboBox();
		private void CreateControlsDMS(bool Bluetooh)
        {
			// The flag only changes the label and which handler and field are used. Both mouse
			// types list the same irPCLinkMouse members.
			if (Bluetooh)
				this.myMouseSendLbl.Text = "Bluetooh Muis actie";
			else
				this.myMouseSendLbl.Text = "Muis actie";

			this.myMouseSendLbl.Left = labelLeft;
            this.myMouseSendLbl.Top = labelTop;
            this.myMouseSendLbl.Height = labelHeight;

            this.Controls.Add(this.myMouseSendLbl);

            this.myMouseSendCMB.Left = comboLeft;
            this.myMouseSendCMB.Top = comboTop;
            this.myMouseSendCMB.Width = 200;
            this.myMouseSendCMB.Height = 21;
            myMouseSendCMB.DropDownStyle = ComboBoxStyle.DropDownList;
			// The same combo box serves both mouse kinds. The handler added here decides whether
			// the choice goes to the Bluetooth or the domotica mouse field.
			if (Bluetooh)
				this.myMouseSendCMB.SelectedIndexChanged += new System.EventHandler(this.myBtMouseSendCMB_SelectedIndexChanged);
			else
				this.myMouseSendCMB.SelectedIndexChanged += new System.EventHandler(this.myMouseSendCMB_SelectedIndexChanged);

			this.myMouseSendCMB.Items.Clear();

            // Select Mouse Sends
            Array enumValues = System.Enum.GetValues(typeof(irPCLinkMouse));
            int index = 0;
            // Enum.GetValues returns the members sorted by value. The combo box therefore lists
            // them in that order, and the handler relies on it when it casts the index back.
            foreach (object enumValue in enumValues)
            {
                // The shown text comes from the Description attribute of each enum member, read
                // through reflection.
                FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                // Every member of the enum must carry a Description attribute, otherwise indexing
                // the empty array throws.
                string description = attributes[0].Description;

                index = this.myMouseSendCMB.Items.Add(description);
				// Preselecting the stored mouse action raises the handler attached above, which
				// writes the same value back and sets hasChanged.
				if (Bluetooh)
				{
					if ((irPCLinkMouse)enumValue == KMDCell.Actions[_iActionIndex].BluetoohMouse)
					{
						this.myMouseSendCMB.SelectedIndex = index;
					}
				}
				else
				{
					if ((irPCLinkMouse)enumValue == KMDCell.Actions[_iActionIndex].DomoticaMouseSend)
					{
						this.myMouseSendCMB.SelectedIndex = index;
					}
				}
            }

            this.Controls.Add(this.myMouseSendCMB);
        }
        private void RemoveControlsDMS()
        {
            // The combo box is shared by both mouse types, so removal takes it off whichever one
            // attached a handler.
            this.Controls.Remove(this.myMouseSendLbl);
            this.Controls.Remove(this.myMouseSendCMB);
            // The domotica mouse value is reset to the left key unless the action is a mouse
            // action.
            if (ActionType.DomoticaMouseSend != KMDCell.Actions[_iActionIndex].Type &&
			    ActionType.BluetoohMouse != KMDCell.Actions[_iActionIndex].Type)
            {
                KMDCell.Actions[_iActionIndex].DomoticaMouseSend = irPCLinkMouse.MouseLeftKey;
            }
            this.Refresh();
       		DisplayStatus();
        }

        private void myMouseSendCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            // For example, index 0 becomes the first irPCLinkMouse value in the list.
            int iIndex = ((ComboBox)sender).SelectedIndex;
            // The selected index is used as the enum value, which is correct only while the combo
            // box order equals the enum order.
            KMDCell.Actions[_iActionIndex].DomoticaMouseSend = (irPCLinkMouse)iIndex;
            this.Refresh();
       		DisplayStatus();
        }
		private void myBtMouseSendCMB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			hasChanged = true;
			int iIndex = ((ComboBox)sender).SelectedIndex;
			// Same mapping as the domotica handler, but into BluetoohMouse.
			KMDCell.Actions[_iActionIndex].BluetoohMouse = (irPCLinkMouse)iIndex;
			this.Refresh();
			DisplayStatus();
		}

		#endregion

		#region Keyboard Methods

		private Label myKBSendLbl = new Label();
		private ComboBox myKBSendCMB = new ComboBox();
		/// <summary>
		/// Builds the key list for either Bluetooth or IrPcLink keys. The dictionary made here is
		/// the one the matching handler uses to translate a description into the stored value. Any
		/// error leaves the panel partly built without a message.
		/// </summary>
		private void CreateControlsDKS(bool Bluetooh)
		{
			// The try covers the whole build, including the handler raised by the preselection at
			// the end, so an error there is also silent.
			try
			{
				if (Bluetooh)
					this.myKBSendLbl.Text = "Bluetooh Toets";
				else
					this.myKBSendLbl.Text = "Toets";

				this.myKBSendLbl.Left = labelLeft;
				this.myKBSendLbl.Top = labelTop;
				this.myKBSendLbl.Height = labelHeight;

				this.Controls.Add(this.myKBSendLbl);

				this.myKBSendCMB.Left = comboLeft;
				this.myKBSendCMB.Top = comboTop;
				this.myKBSendCMB.Width = 200;
				this.myKBSendCMB.Height = 21;
				myKBSendCMB.DropDownStyle = ComboBoxStyle.DropDownList;

				this.myKBSendCMB.Items.Clear();

				Array enumValues;
				if (Bluetooh)
				{
					// A fresh dictionary per build, filled only from the keys a user may choose,
					// while the list below shows every enum member.
					this.BluetoohKeyDict = new Dictionary<String, String>();
					List<BluetoohKeyboard> bluetoothkeys = AltaNex.NET.CustomExtensions.Extensions.GetUserChoosableBluetoothKeys();
					foreach (BluetoohKeyboard key in bluetoothkeys)
						this.BluetoohKeyDict[key.GetDescription()] = key.GetXmlEnumValue();

					// The handler attached depends on the flag, so the same combo box translates
					// through the matching dictionary.
					this.myKBSendCMB.SelectedIndexChanged += new System.EventHandler(this.myKBSendCMB_Bluetooh_SelectedIndexChanged);
					enumValues = System.Enum.GetValues(typeof(BluetoohKeyboard));
				}
				else 
				{
					// IrPcLink key dictionary
					this.irPCLinkKeysDict = new Dictionary<String, String>();
					List<irPCLinkKeyboard> irPCLinkKeyboardKeys = AltaNex.NET.CustomExtensions.Extensions.GetUserChoosableIrPCLinkKeys();
					foreach (irPCLinkKeyboard key in irPCLinkKeyboardKeys)
						irPCLinkKeysDict[key.GetDescription()] = key.GetXmlEnumValue();

					this.myKBSendCMB.SelectedIndexChanged += new System.EventHandler(this.myKBSendCMB_SelectedIndexChanged);
					enumValues = System.Enum.GetValues(typeof(irPCLinkKeyboard));
				}
				
				// Both branches have just built their dictionary, so the one picked here is filled
				// for the matching loop below.
				Dictionary<string, string> keyDict = Bluetooh ? this.BluetoohKeyDict : this.irPCLinkKeysDict;
				int selectedIndex = -1;
				int index = -1;
				// The list shows every member in value order, so the index stored as
				// LastDomoticaKeyIndex counts positions in this full list.
				foreach (object enumValue in enumValues)
				{
					FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
					DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
					string description = attributes[0].Description;

					index = this.myKBSendCMB.Items.Add(description);

					// The stored parameter is compared with the description and with the value
					// the dictionary stores for it.
					string storedValue;
					if (description == KMDCell.Actions[_iActionIndex].Parameters ||
						(keyDict.TryGetValue(description, out storedValue) && storedValue == KMDCell.Actions[_iActionIndex].Parameters))
						selectedIndex = index;
				}

				// Setting SelectedIndex raises the handler added above, so the parameter is
				// rewritten as soon as the list is built.
				if (selectedIndex > -1)
					this.myKBSendCMB.SelectedIndex = selectedIndex;
				else if (KMDCreate.LastDomoticaKeyIndex < this.myKBSendCMB.Items.Count)
					this.myKBSendCMB.SelectedIndex = KMDCreate.LastDomoticaKeyIndex;

				// Added last, so an error while filling the list leaves only the label on the
				// panel.
				this.Controls.Add(this.myKBSendCMB);

			}
			catch 
			{
			}

		}
		private void RemoveControlsDKS()
        {
            this.Controls.Remove(this.myKBSendLbl);
            this.Controls.Remove(this.myKBSendCMB);
            // The parameter is cleared unless the action is a keyboard send action.
            if ((ActionType.DomoticaKeyboardSend != KMDCell.Actions[_iActionIndex].Type &&
			     (ActionType.BluetoohKeyboard != KMDCell.Actions[_iActionIndex].Type)))
            {
                KMDCell.Actions[_iActionIndex].Parameters = String.Empty;
            }
            this.Refresh();
       		DisplayStatus();
        }

        private void myKBSendCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            // The combo box text is the description of the chosen member, which is the dictionary
            // key.
            string selectedKey = ((ComboBox)sender).Text;
			string newParameters = String.Empty;
			// A description missing from the dictionary is stored as the description itself.
			if (irPCLinkKeysDict.ContainsKey(selectedKey))
				newParameters = irPCLinkKeysDict[selectedKey];
			else
				newParameters = selectedKey;

			KMDCell.Actions[_iActionIndex].Parameters =  newParameters;
			// Remembered so that the next keyboard send panel with no matching parameter starts on
			// this position.
			KMDCreate.LastDomoticaKeyIndex = ((ComboBox)sender).SelectedIndex;
			this.Refresh();
			DisplayStatus();
		}

		private void myKBSendCMB_Bluetooh_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			hasChanged = true;
			string selectedKey = ((ComboBox)sender).Text;
			string newParameters = String.Empty;
			if (BluetoohKeyDict.ContainsKey(selectedKey))
				newParameters = BluetoohKeyDict[selectedKey];
			else
				newParameters = selectedKey;

			KMDCell.Actions[_iActionIndex].Parameters = newParameters;
			// Bluetooth and IrPcLink panels share the same remembered index.
			KMDCreate.LastDomoticaKeyIndex = ((ComboBox)sender).SelectedIndex;
			this.Refresh();
			DisplayStatus();
		}
		#endregion

		private Label myDelayLbl = new Label();
		private NumericUpDown myDelaySE = new NumericUpDown();
		/// <summary>
		/// Edits a delay from 0 to 10000 in a numeric box and stores it as text.
		/// </summary>
		private void CreateControlsDD()
        {
            this.myDelayLbl.Text = "Vertraging";
            this.myDelayLbl.Left = labelLeft;
            this.myDelayLbl.Top = labelTop;
            this.myDelayLbl.Height = labelHeight;

            this.Controls.Add(this.myDelayLbl);

            // An empty parameter becomes "0" so the parse below has a number.
            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
            {
                // Written into the action itself, so a new delay action holds "0" even if the
                // author changes nothing.
                KMDCell.Actions[_iActionIndex].Parameters = "0";
            }

            this.myDelaySE.Minimum = 0;
            this.myDelaySE.Maximum = 10000;
            // Int32.Parse throws on non-numeric text, and a value outside 0 to 10000 makes the
            // NumericUpDown throw, so the parameter must already hold a number in range.
            this.myDelaySE.Value = System.Int32.Parse(KMDCell.Actions[_iActionIndex].Parameters);
            this.myDelaySE.Left = comboLeft;
            this.myDelaySE.Top = comboTop;
            this.myDelaySE.Width = 80;
            this.myDelaySE.Height = 20;
            // Attached after the stored value is loaded, so loading the value does not rewrite the
            // parameter.
            this.myDelaySE.ValueChanged += myDelaySE_ValueChanged;

            this.Controls.Add(this.myDelaySE);
        }
        private void RemoveControlsDD()
        {
            this.Controls.Remove(this.myDelayLbl);
            this.Controls.Remove(this.myDelaySE);
            this.Refresh();
       		DisplayStatus();
        }
        private void myDelaySE_ValueChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            // The decimal value is stored as its text, so 250 becomes "250", which Int32.Parse
            // reads back when the panel is built again.
            KMDCell.Actions[_iActionIndex].Parameters = ((NumericUpDown)sender).Value.ToString();
            this.Refresh();
       		DisplayStatus();
        }

		private Label myCANSendRelayLbl = new Label();
		private Button myCANSendRelayBTN = new Button();
		private Button myCANSendRelayClearBTN = new Button();
		/// <summary>
		/// The relay setting is an object on the action, edited in a dialog rather than as a
		/// Parameters string.
		/// </summary>
		private void CreateControlsDCSR()
        {
			this.myCANSendRelayLbl.Text = "Relais, module en functie";
			this.myCANSendRelayLbl.Left = labelLeft;
            this.myCANSendRelayLbl.Top = labelTop;
            this.myCANSendRelayLbl.Height = labelHeight;
			// Widened to 300 so the longer label text fits on one line.
			this.myCANSendRelayLbl.Width = 300;

            this.Controls.Add(this.myCANSendRelayLbl);

            this.myCANSendRelayBTN.Text = "Kiezen";
            this.myCANSendRelayBTN.Left = buttonLeft;
            this.myCANSendRelayBTN.Top = buttonTop;
            this.myCANSendRelayBTN.Width = 60;
            this.myCANSendRelayBTN.Height = 23;
            this.myCANSendRelayBTN.Click += new System.EventHandler(this.myCANSendRelayBTN_Click);

            this.Controls.Add(this.myCANSendRelayBTN);

            this.myCANSendRelayClearBTN.Text = "Wissen";
            // The clear button sits one step to the right, at 15 + 70 = 85.
            this.myCANSendRelayClearBTN.Left = buttonLeft + buttonDelta;
            this.myCANSendRelayClearBTN.Top = buttonTop;
            this.myCANSendRelayClearBTN.Width = 60;
            this.myCANSendRelayClearBTN.Height = 23;
            this.myCANSendRelayClearBTN.Click += new System.EventHandler(this.myCANSendRelayClearBTN_Click);

            this.Controls.Add(this.myCANSendRelayClearBTN);

        }
        private void RemoveControlsDCSR()
        {
            this.Controls.Remove(this.myCANSendRelayLbl);
            this.Controls.Remove(this.myCANSendRelayBTN);
			this.Controls.Remove(this.myCANSendRelayClearBTN);
			// Relay settings stay only while the action is a relay action.
			if (ActionType.DomoticaCanSendRelay != KMDCell.Actions[_iActionIndex].Type)
			{
				KMDCell.Actions[_iActionIndex].DomoticaCANSendRelay = null;
			}

            this.myCANSendRelayBTN.Click -= new System.EventHandler(this.myCANSendRelayBTN_Click);
			this.myCANSendRelayClearBTN.Click -= new System.EventHandler(this.myCANSendRelayClearBTN_Click);

            this.Refresh();
       		DisplayStatus();
        }
        /// <summary>
        /// Opens the relay editor in a dialog on the current value. Only OK copies the edited value
        /// back. Cancel leaves it, though the panel is already marked changed.
        /// </summary>
        private void myCANSendRelayBTN_Click(object sender, System.EventArgs e)
		{
			// Select relay, module and function
			hasChanged = true;
			AltaNex.NET.PropertyEditors.DomoticaCANSendRelayEditorUserControl ucContent = new AltaNex.NET.PropertyEditors.DomoticaCANSendRelayEditorUserControl();
			// The editor starts from the action's current relay setting, which may be null for a
			// new action.
			ucContent.DomoticaCANSendRelay = KMDCell.Actions[_iActionIndex].DomoticaCANSendRelay;
			DialogUCContainerForm dUCContainerForm = new DialogUCContainerForm(ucContent, 12, 1, KMDCell);
			dUCContainerForm.Text = "Kies relais module functie";
			dUCContainerForm.ShowDialog();
			if (dUCContainerForm.dialogResult == System.Windows.Forms.DialogResult.OK)
				KMDCell.Actions[_iActionIndex].DomoticaCANSendRelay = ucContent.DomoticaCANSendRelay;
		}

		/// <summary>
		/// Clearing sets the relay setting to null at once, without asking.
		/// </summary>
		private void myCANSendRelayClearBTN_Click(object sender, System.EventArgs e)
		{
			hasChanged = true;
			KMDCell.Actions[_iActionIndex].DomoticaCANSendRelay = null;
			this.Refresh();
			DisplayStatus();
		}


		private Label myIRSendDatabaseLbl = new Label();
        private ComboBox myIRSendDatabaseCMB = new ComboBox();
        private Label myIRSendManufacturerLbl = new Label();
        private ComboBox myIRSendManufacturerCMB = new ComboBox();
        private Label myIRSendDeviceLbl = new Label();
        private ComboBox myIRSendDeviceCMB = new ComboBox();
        private Label myIRSendButtonLbl = new Label();
        private ComboBox myIRSendButtonCMB = new ComboBox();

        /// <summary>
        /// Starts on the Create database. The database combo box switches this when "T3" is chosen.
        /// </summary>
        private IRDatabaseLib.DatabaseIO myIrDatabase = KMDCreate.CreateIrDatabase;

        /// <summary>
        /// Builds four combo boxes in a chain: the chosen database loads manufacturers, a
        /// manufacturer loads devices, and a device loads buttons. A chosen button stores
        /// "&lt;format&gt; &lt;code id&gt;".
        /// </summary>
        private void CreateControlsDIRS()
        {
            this.myIRSendDatabaseCMB.Left = comboLeft;
            this.myIRSendDatabaseCMB.Top = comboTop;
            this.myIRSendDatabaseCMB.Width = 60;
            this.myIRSendDatabaseCMB.Height = 21;
            this.myIRSendDatabaseCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myIRSendDatabaseCMB.SelectedIndexChanged += new System.EventHandler(this.myIRSendDatabaseCMB_SelectedIndexChanged);

            this.myIRSendDatabaseCMB.Items.Clear();
            // Only databases that exist are listed, "Create" before "T3", so index 0 is the create
            // database whenever that one exists.
            if (KMDCreate.CreateIrDatabase != null)
                this.myIRSendDatabaseCMB.Items.Add("Create");
            if (KMDCreate.DocumentIrDatabase != null)
                this.myIRSendDatabaseCMB.Items.Add("T3");

            this.Controls.Add(this.myIRSendDatabaseCMB);
            // Selects the first database present. This throws when neither database exists and the
            // list is empty.
            this.myIRSendDatabaseCMB.SelectedIndex = 0;

            this.myIRSendDatabaseLbl.Text = "Database";
            this.myIRSendDatabaseLbl.Left = myIRSendDatabaseCMB.Left;
            this.myIRSendDatabaseLbl.Top = labelTop;
            this.myIRSendDatabaseLbl.Width = myIRSendDatabaseCMB.Width;
            this.myIRSendDatabaseLbl.Height = labelHeight;

            this.Controls.Add(this.myIRSendDatabaseLbl);

            // Each combo box is placed 10 pixels right of the one before: 16 + 60 + 10 = 86 for
            // manufacturers, 86 + 100 + 10 = 196 for devices and 196 + 130 + 10 = 336 for buttons.
            this.myIRSendManufacturerCMB.Left = myIRSendDatabaseCMB.Right + 10;
            this.myIRSendManufacturerCMB.Top = comboTop;
            this.myIRSendManufacturerCMB.Width = 100;
            this.myIRSendManufacturerCMB.Height = 21;
            this.myIRSendManufacturerCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myIRSendManufacturerCMB.SelectedIndexChanged += new System.EventHandler(this.myIRSendManufacturerCMB_SelectedIndexChanged);

            this.Controls.Add(this.myIRSendManufacturerCMB);

            // Fills manufacturers from whichever database myIrDatabase now points to.
            LoadIrManufacturers();

            this.myIRSendManufacturerLbl.Text = "Fabrikant";
            this.myIRSendManufacturerLbl.Left = myIRSendManufacturerCMB.Left;
            this.myIRSendManufacturerLbl.Top = labelTop;
            this.myIRSendManufacturerLbl.Height = labelHeight;

            this.Controls.Add(this.myIRSendManufacturerLbl);

            this.myIRSendDeviceCMB.Left = myIRSendManufacturerCMB.Right + 10;
            this.myIRSendDeviceCMB.Top = comboTop;
            this.myIRSendDeviceCMB.Width = 130;
            this.myIRSendDeviceCMB.Height = 21;
            this.myIRSendDeviceCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myIRSendDeviceCMB.SelectedIndexChanged += new System.EventHandler(this.myIRSendDeviceCMB_SelectedIndexChanged);
            this.myIRSendDeviceCMB.Items.Clear();

            this.Controls.Add(this.myIRSendDeviceCMB);

            this.myIRSendDeviceLbl.Text = "Apparaat";
            this.myIRSendDeviceLbl.Left = myIRSendDeviceCMB.Left;
            this.myIRSendDeviceLbl.Top = labelTop;
            this.myIRSendDeviceLbl.Height = labelHeight;

            this.Controls.Add(this.myIRSendDeviceLbl);

            this.myIRSendButtonCMB.Left = myIRSendDeviceCMB.Right + 10;
            this.myIRSendButtonCMB.Top = comboTop;
            this.myIRSendButtonCMB.Width = 130;
            this.myIRSendButtonCMB.Height = 21;
            this.myIRSendButtonCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myIRSendButtonCMB.SelectedIndexChanged += new System.EventHandler(this.myIRSendButtonCMB_SelectedIndexChanged);
            this.myIRSendButtonCMB.Items.Clear();

            this.Controls.Add(this.myIRSendButtonCMB);

            this.myIRSendButtonLbl.Text = "Knop";
            this.myIRSendButtonLbl.Left = myIRSendButtonCMB.Left;
            this.myIRSendButtonLbl.Top = labelTop;
            this.myIRSendButtonLbl.Height = labelHeight;

            this.Controls.Add(this.myIRSendButtonLbl);

            if (this.myIRSendManufacturerCMB.Items.Count > 0)
                this.myIRSendManufacturerCMB.SelectedIndex = 0;

            // A stored parameter has the form "<format> <code id>", for example "KMDDB 123". The
            // code id is looked up to restore manufacturer, device and button.
            if (KMDCell.Actions[_iActionIndex].Parameters != string.Empty)
            {
                string manufacturer = "";
                string device = "";
                string button = "";


                // For "KMDDB 123" the format becomes "KMDDB" and num becomes " 123".
                string value = KMDCell.Actions[_iActionIndex].Parameters;
                // The parameter must hold a space; without one IndexOf gives -1 and Substring
                // throws.
                string format = value.Substring(0, value.IndexOf(" "));
                // The number keeps its leading space, which Int32.Parse accepts.
                string num = value.Substring(format.Length);
                switch (format)
                {
                    case "KMDDB":
                        if (KMDCreate.CreateIrDatabase != null)
                        {
                            // FindFromCodeId fills manufacturer, device and button through the ref
                            // arguments, and the texts set below select them.
                            KMDCreate.CreateIrDatabase.FindFromCodeId(Int32.Parse(num), ref manufacturer, ref device, ref button);
                            myIRSendDatabaseCMB.Text = "Create";
                        }
                        break;
                    case "DATABASE":
                        if (KMDCreate.DocumentIrDatabase != null)
                        {
                            KMDCreate.DocumentIrDatabase.FindFromCodeId(Int32.Parse(num), ref manufacturer, ref device, ref button);
                            myIRSendDatabaseCMB.Text = "T3";
                        }
                        break;
                    // An unknown format leaves the lists on their defaults and stores nothing.
                    default:
                        return;
                }
                // Setting each text in turn raises the change handlers, which reload the next
                // list, so manufacturer must be set before device and device before button.
                myIRSendManufacturerCMB.Text = manufacturer;
                myIRSendDeviceCMB.Text = device;
                myIRSendButtonCMB.Text = button;
            }

        }
        private void RemoveControlsDIRS()
        {
            this.Controls.Remove(this.myIRSendDatabaseLbl);
            this.Controls.Remove(this.myIRSendDatabaseCMB);
            this.Controls.Remove(this.myIRSendManufacturerLbl);
            this.Controls.Remove(this.myIRSendManufacturerCMB);
            this.Controls.Remove(this.myIRSendDeviceLbl);
            this.Controls.Remove(this.myIRSendDeviceCMB);
            this.Controls.Remove(this.myIRSendButtonLbl);
            this.Controls.Remove(this.myIRSendButtonCMB);
            this.Refresh();
       		DisplayStatus();
        }
        private void LoadIrManufacturers()
        {
            this.myIRSendManufacturerCMB.Items.Clear();
            List<string> brands;
            // GetBrand returns a count. Zero or less leaves the list empty, and the selection
            // after this call then selects nothing.
            if (this.myIrDatabase.GetBrand(out brands) > 0)
            {
                foreach (string Value in brands)
                    this.myIRSendManufacturerCMB.Items.Add(Value);
            }
        }
        /// <summary>
        /// Switching the database reloads manufacturers and selects the first one, which starts the
        /// device and button chain.
        /// </summary>
        private void myIRSendDatabaseCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.myIRSendDatabaseCMB.Text == "Create")
                this.myIrDatabase = KMDCreate.CreateIrDatabase;
            else if (this.myIRSendDatabaseCMB.Text == "T3")
                this.myIrDatabase = KMDCreate.DocumentIrDatabase;

            LoadIrManufacturers();
            if (this.myIRSendManufacturerCMB.Items.Count > 0)
                this.myIRSendManufacturerCMB.SelectedIndex = 0;

            hasChanged = true;
            this.Refresh();
       	}
        /// <summary>
        /// A new manufacturer reloads the device list and selects the first device, which in turn
        /// reloads the buttons.
        /// </summary>
        private void myIRSendManufacturerCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.myIRSendDeviceCMB.Items.Clear();
            // A new device record per manufacturer, so device types and buttons of the previous
            // brand never mix in.
            myDevice = new IRDatabaseLib.IrDevice();
            myDevice.BrandName = this.myIRSendManufacturerCMB.Text;

            if (myIrDatabase.GetDevices(ref myDevice) > 0)
            {
                foreach (string type in myDevice.TypeName)
                {
                    this.myIRSendDeviceCMB.Items.Add(type);
                }
                // Selecting the first device runs the device handler, which loads that device's
                // buttons.
                this.myIRSendDeviceCMB.SelectedIndex = 0;
            }
            hasChanged = true;
            this.Refresh();
        }
        private void myIRSendDeviceCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            myIRSendButtonCMB.Items.Clear();
            // The list index is stored as the selected device, since the items were added in
            // TypeName order.
            myDevice.SelectedDevice = myIRSendDeviceCMB.SelectedIndex;

            if (myIrDatabase.GetButtons(ref myDevice) > 0)
            {
                foreach (IRDatabaseLib.IrButton btn in myDevice.Buttons)
                {
                    myIRSendButtonCMB.Items.Add(btn.Button);
                }
                // Selecting the first button runs the button handler, which stores that button's
                // code in Parameters.
                myIRSendButtonCMB.SelectedIndex = 0;
            }
            hasChanged = true;
            this.Refresh();
        }

        /// <summary>
        /// Stores the button's code id with a prefix naming the database it came from, the same
        /// form read back when the controls are built.
        /// </summary>
        private void myIRSendButtonCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            myDevice.SelectedButton = myIRSendButtonCMB.SelectedIndex;
            // Items were added in Buttons order, so the combo index selects the same button here.
            IRDatabaseLib.IrButton btnSelected = myDevice.Buttons[myDevice.SelectedButton];
            if (this.myIRSendDatabaseCMB.Text == "Create")
                KMDCell.Actions[_iActionIndex].Parameters = "KMDDB " + btnSelected.CodeId.ToString();
            else if (this.myIRSendDatabaseCMB.Text == "T3")
                KMDCell.Actions[_iActionIndex].Parameters = "DATABASE " + btnSelected.CodeId.ToString();

            hasChanged = true;
            this.Refresh();
        }

        private Label myGsmDtmfLbl = new Label();
        private ComboBox myGsmDtmfCMB = new ComboBox();
        /// <summary>
        /// Offers the twelve phone keys plus "+" as a fixed list and stores the chosen key's text.
        /// </summary>
        private void CreateControlsGsmDtmf()
        {
            this.myGsmDtmfLbl.Text = "Toets";
            this.myGsmDtmfLbl.Left = labelLeft;
            this.myGsmDtmfLbl.Top = labelTop;
            this.myGsmDtmfLbl.Height = labelHeight;

            this.Controls.Add(this.myGsmDtmfLbl);

            this.myGsmDtmfCMB.Left = comboLeft;
            this.myGsmDtmfCMB.Top = comboTop;
            this.myGsmDtmfCMB.Width = 40;
            this.myGsmDtmfCMB.Height = 21;
            this.myGsmDtmfCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            // The handler is attached to SelectedIndexChanged, despite its name, and stores the
            // combo box text.
            this.myGsmDtmfCMB.SelectedIndexChanged += new System.EventHandler(this.myGsmDtmfTxt_TextChanged);
            this.myGsmDtmfCMB.Items.Clear();

            this.myGsmDtmfCMB.Items.Add("0");
            this.myGsmDtmfCMB.Items.Add("1");
            this.myGsmDtmfCMB.Items.Add("2");
            this.myGsmDtmfCMB.Items.Add("3");
            this.myGsmDtmfCMB.Items.Add("4");
            this.myGsmDtmfCMB.Items.Add("5");
            this.myGsmDtmfCMB.Items.Add("6");
            this.myGsmDtmfCMB.Items.Add("7");
            this.myGsmDtmfCMB.Items.Add("8");
            this.myGsmDtmfCMB.Items.Add("9");
            this.myGsmDtmfCMB.Items.Add("#");
            this.myGsmDtmfCMB.Items.Add("*");
            this.myGsmDtmfCMB.Items.Add("+");

            // Setting Text to a listed key selects it and raises the handler, which writes that
            // key back and sets hasChanged.
            this.myGsmDtmfCMB.Text = KMDCell.Actions[_iActionIndex].Parameters;

            this.Controls.Add(this.myGsmDtmfCMB);
        }

        private void RemoveControlsGsmDtmf()
        {
            this.Controls.Remove(this.myGsmDtmfLbl);
            this.Controls.Remove(this.myGsmDtmfCMB);
        }

        private void myGsmDtmfTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            KMDCell.Actions[_iActionIndex].Parameters = myGsmDtmfCMB.Text;
        }

        private Label myGsmCalNumberLbl = new Label();
        private TextBox myGsmCalNumberTxt = new TextBox();
        private void CreateControlsGsmCalNumber()
        {
            this.myGsmCalNumberLbl.Text = "Bel nummer";
            this.myGsmCalNumberLbl.Left = labelLeft;
            this.myGsmCalNumberLbl.Top = labelTop;
            this.myGsmCalNumberLbl.Height = labelHeight;

            this.Controls.Add(this.myGsmCalNumberLbl);

            this.myGsmCalNumberTxt.Left = comboLeft;
            this.myGsmCalNumberTxt.Top = comboTop;
            this.myGsmCalNumberTxt.Width = 200;
            this.myGsmCalNumberTxt.Height = 20;
            // The number is limited to 32 characters.
            this.myGsmCalNumberTxt.MaxLength = 32;
            this.myGsmCalNumberTxt.TextChanged += new System.EventHandler(this.myGsmCalNumberTxt_TextChanged);
            // The handler is attached first, so loading a stored number runs the validation too.
            this.myGsmCalNumberTxt.Text = KMDCell.Actions[_iActionIndex].Parameters;

            this.Controls.Add(this.myGsmCalNumberTxt);
        }

        private void RemoveControlsGsmCalNumber()
        {
            this.Controls.Remove(this.myGsmCalNumberLbl);
            this.Controls.Remove(this.myGsmCalNumberTxt);
        }

        private void myGsmCalNumberTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            // Only digits, '+', '*' and '#' match. The commas inside the class are also accepted.
            // Empty text never matches.
            Regex rx = new Regex("^([0-9,+,*,#]+)$");
            int length = myGsmCalNumberTxt.Text.Length;
            // "0123#" matches and is stored. Text with a space or a letter, such as "12 34", fails
            // and empties the box.
            if (rx.IsMatch(myGsmCalNumberTxt.Text))
            {
                this.errorProvider1.SetError(myGsmCalNumberTxt, string.Empty);
                KMDCell.Actions[_iActionIndex].Parameters = myGsmCalNumberTxt.Text;
            }
            else
            {
                this.errorProvider1.SetError(myGsmCalNumberTxt, "Ongeldige waarde! Geldige waarden zijn: 0 tm. 9, '+', '*' en '#'.");
                // Invalid input empties the box. That raises this handler again, and since empty
                // text does not match either, the error stays and the stored parameter keeps its
                // last valid value.
                myGsmCalNumberTxt.Text = string.Empty;
            }
        }


        private Label myGsmSmsDirectLbl = new Label();
        private TextBox myGsmSmsDirectTxt = new TextBox();
        private TextBox myGsmSmsDirectSmsTxt = new TextBox();


        /// <summary>
        /// The number box and a multi-line message box share one parameter, "&lt;number&gt;
        /// &lt;message&gt;".
        /// </summary>
        private void CreateControlsGsmSmsDirect()
        {

            this.myGsmSmsDirectLbl.Text = "Zend SMS";
            this.myGsmSmsDirectLbl.Left = labelLeft;
            this.myGsmSmsDirectLbl.Top = labelTop;
            this.myGsmSmsDirectLbl.Height = labelHeight;

            this.Controls.Add(this.myGsmSmsDirectLbl);

            this.myGsmSmsDirectTxt.Left = comboLeft;
            this.myGsmSmsDirectTxt.Top = comboTop;
            this.myGsmSmsDirectTxt.Width = 200;
            this.myGsmSmsDirectTxt.Height = 20;
            this.myGsmSmsDirectTxt.MaxLength = 32;
            this.myGsmSmsDirectTxt.TextChanged += new System.EventHandler(myGsmSmsDirectTxt_TextChanged);

            this.Controls.Add(this.myGsmSmsDirectTxt);

            // Unlike the other controls, the message box uses fixed coordinates rather than the
            // shared layout fields.
            this.myGsmSmsDirectSmsTxt.Left = 130;
            this.myGsmSmsDirectSmsTxt.Top = 165;
            this.myGsmSmsDirectSmsTxt.Width = 200;
            this.myGsmSmsDirectSmsTxt.Height = 60;
            this.myGsmSmsDirectSmsTxt.Multiline = true;
            // Allows messages up to 1120 characters.
            this.myGsmSmsDirectSmsTxt.MaxLength = 1120;
            this.myGsmSmsDirectSmsTxt.TextChanged += new System.EventHandler(myGsmSmsDirectSmsTxt_TextChanged);

            this.Controls.Add(this.myGsmSmsDirectSmsTxt);

            // The parameter holds the number, a space and the SMS text. Everything after the
            // first space is read back as the text.
            string input = KMDCell.Actions[_iActionIndex].Parameters;
            if (0 < input.Length)
            {
                if (input.Contains(' '))
                {
                    // Splits at the first space only, so "123 hallo daar" gives number "123" and
                    // message "hallo daar", spaces in the message kept.
                    string[] values = input.Split(new char[] { ' ' }, 2);
                    myGsmSmsDirectTxt.Text = values[0];
                    myGsmSmsDirectSmsTxt.Text = values[1];
                }
            }

        }

        private void RemoveControlsGsmSmsDirect()
        {

            this.Controls.Remove(this.myGsmSmsDirectLbl);
            this.Controls.Remove(this.myGsmSmsDirectTxt);
            this.Controls.Remove(this.myGsmSmsDirectSmsTxt);
        }

        private void myGsmSmsDirectTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            Regex rx = new Regex("^([0-9,+,*,#]+)$");
            int length = myGsmSmsDirectTxt.Text.Length;
            // Uses the same pattern as the call number, so only digits, '+', '*', '#' and commas
            // pass.
            if (rx.IsMatch(myGsmSmsDirectTxt.Text))
            {
                this.errorProvider1.SetError(myGsmSmsDirectTxt, string.Empty);
                // Typing the number stores the number alone and drops any SMS text until the SMS
                // box changes again.
                KMDCell.Actions[_iActionIndex].Parameters = myGsmSmsDirectTxt.Text;
            }
            else
            {
                this.errorProvider1.SetError(myGsmSmsDirectTxt, "Ongeldige waarde! Geldige waarden zijn: 0 tm. 9, '+', '*' en '#'.");
                // Emptying the box raises this handler again. Empty text fails the pattern, so the
                // error stays and Parameters keeps its last stored value.
                myGsmSmsDirectTxt.Text = string.Empty;
            }

        }
        private Label myEmailDirectLbl = new Label();
        private TextBox myEmailDirectTxt = new TextBox();
        private void CreateControlsEmailDirect()
        {

            this.myEmailDirectLbl.Text = "E-mail adres";
            this.myEmailDirectLbl.Left = labelLeft;
            this.myEmailDirectLbl.Top = labelTop;
            this.myEmailDirectLbl.Height = labelHeight;

            this.Controls.Add(this.myEmailDirectLbl);

            this.myEmailDirectTxt.Left = comboLeft;
            this.myEmailDirectTxt.Top = comboTop;
            this.myEmailDirectTxt.Width = 200;
            this.myEmailDirectTxt.Height = 20;
            // The address is limited to 32 characters and is not checked against any pattern.
            this.myEmailDirectTxt.MaxLength = 32;
            this.myEmailDirectTxt.TextChanged += new System.EventHandler(this.myEmailDirectTxt_TextChanged);
            this.myEmailDirectTxt.Text = KMDCell.Actions[_iActionIndex].Parameters;
            this.Controls.Add(this.myEmailDirectTxt);
        }
        private void RemoveControlsEmailDirect()
        {
            this.Controls.Remove(this.myEmailDirectLbl);
            this.Controls.Remove(this.myEmailDirectTxt);
        }
        private void myEmailDirectTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            // Every change stores the box text as is, including an empty text.
            KMDCell.Actions[_iActionIndex].Parameters = myEmailDirectTxt.Text;
        }
        /// <summary>
        /// Joins number and message with a single space, the form split again when the controls are
        /// built.
        /// </summary>
        private void myGsmSmsDirectSmsTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            string sValue = string.Empty;
            sValue = myGsmSmsDirectTxt.Text;
            sValue += " ";
            sValue += myGsmSmsDirectSmsTxt.Text;
            // For number "123" and message "hallo" Parameters becomes "123 hallo". An empty
            // message still stores "123 ", which splits back into "123" and an empty message.
            KMDCell.Actions[_iActionIndex].Parameters = sValue;

        }

        private Label myGsmdirectNumberLbl = new Label();
        private TextBox myGsmdirectNumberTxt = new TextBox();
        /// <summary>
        /// Same layout, length limit and validation as the call number panel, writing to
        /// Parameters.
        /// </summary>
        private void CreateControlsGsmdirectNumber()
        {

            this.myGsmdirectNumberLbl.Text = "Direct nummer";
            this.myGsmdirectNumberLbl.Left = labelLeft;
            this.myGsmdirectNumberLbl.Top = labelTop;
            this.myGsmdirectNumberLbl.Height = labelHeight;

            this.Controls.Add(this.myGsmdirectNumberLbl);

            this.myGsmdirectNumberTxt.Left = comboLeft;
            this.myGsmdirectNumberTxt.Top = comboTop;
            this.myGsmdirectNumberTxt.Width = 200;
            this.myGsmdirectNumberTxt.Height = 20;
            this.myGsmdirectNumberTxt.MaxLength = 32;
            this.myGsmdirectNumberTxt.TextChanged += new System.EventHandler(myGsmdirectNumberTxt_TextChanged);
            this.myGsmdirectNumberTxt.Text = KMDCell.Actions[_iActionIndex].Parameters;

            this.Controls.Add(this.myGsmdirectNumberTxt);
        }

        private void RemoveControlsGsmdirectNumber()
        {
            this.Controls.Remove(this.myGsmdirectNumberLbl);
            this.Controls.Remove(this.myGsmdirectNumberTxt);
        }

        private void myGsmdirectNumberTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            Regex rx = new Regex("^([0-9,+,*,#]+)$");
            int length = myGsmdirectNumberTxt.Text.Length;
            // Text that passes is stored whole. Failing text empties the box and keeps the last
            // valid value.
            if (rx.IsMatch(myGsmdirectNumberTxt.Text))
            {
                this.errorProvider1.SetError(myGsmdirectNumberTxt, string.Empty);
                KMDCell.Actions[_iActionIndex].Parameters = myGsmdirectNumberTxt.Text;
            }
            else
            {
                this.errorProvider1.SetError(myGsmdirectNumberTxt, "Ongeldige waarde! Geldige waarden zijn: 0 tm. 9, '+', '*' en '#'.");
                myGsmdirectNumberTxt.Text = string.Empty;
            }

        }

        private Label myCommonMemoryLbl = new Label();
        private ComboBox myCommonMemoryCMB = new ComboBox();
        private void CreateControlsCommonMemory()
        {
            this.myCommonMemoryLbl.Text = "Locatie";
            this.myCommonMemoryLbl.Left = labelLeft;
            this.myCommonMemoryLbl.Top = labelTop;
            this.myCommonMemoryLbl.Height = labelHeight;

            this.Controls.Add(this.myCommonMemoryLbl);

            this.myCommonMemoryCMB.Left = comboLeft;
            this.myCommonMemoryCMB.Top = comboTop;
            this.myCommonMemoryCMB.Width = 45;
            this.myCommonMemoryCMB.Height = 21;
            this.myCommonMemoryCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            // Attached before the list is filled and the stored value set, so selecting the stored
            // location writes it back through the handler.
            this.myCommonMemoryCMB.SelectedIndexChanged += new System.EventHandler(this.myCommonMemoryTxt_TextChanged);
            this.myCommonMemoryCMB.Items.Clear();

            // Offers memory locations 1 to 40.
            for (int i = 1; i < 41; ++i)
                this.myCommonMemoryCMB.Items.Add(i.ToString());

            // A stored "7" selects item "7". A value outside 1 to 40 matches no item.
            this.myCommonMemoryCMB.Text = KMDCell.Actions[_iActionIndex].Parameters;

            this.Controls.Add(this.myCommonMemoryCMB);
        }

        private void RemoveControlsCommonMemory()
        {
            this.Controls.Remove(this.myCommonMemoryLbl);
            this.Controls.Remove(this.myCommonMemoryCMB);
        }

        private void myCommonMemoryTxt_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            KMDCell.Actions[_iActionIndex].Parameters = myCommonMemoryCMB.Text;
        }

        private Label myDebugLbl = new Label();
        private TextBox myDebugTB = new TextBox();
        private void CreateControlsDebug()
        {
            this.myDebugLbl.Text = "Debug parameter";
            this.myDebugLbl.Left = labelLeft;
            this.myDebugLbl.Top = labelTop;
            this.myDebugLbl.Height = labelHeight;

            this.Controls.Add(this.myDebugLbl);

            this.myDebugTB.Left = comboLeft;
            this.myDebugTB.Top = comboTop;
            this.myDebugTB.Width = 200;
            this.myDebugTB.Height = 20;
            this.myDebugTB.TextChanged += new System.EventHandler(this.myDebugTB_TextChanged);

            this.Controls.Add(this.myDebugTB);
            // Set after the handler is attached, so loading runs the handler, which writes the
            // same text back and marks the panel changed when the text differs.
            this.myDebugTB.Text = KMDCell.Actions[_iActionIndex].Parameters;
        }
        private void RemoveControlsDebug()
        {
            this.Controls.Remove(this.myTxtLbl);
            this.Controls.Remove(this.myTxtTB);
            KMDCell.Actions[_iActionIndex].Parameters = System.String.Empty;
            this.Refresh();
       		DisplayStatus();
        }
        private void myDebugTB_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            KMDCell.Actions[_iActionIndex].Parameters = ((TextBox)sender).Text;
            this.Refresh();
       		DisplayStatus();
        }

        private Label mySettingsLbl = new Label();
        private TextBox mySettingsTB = new TextBox();
        private void CreateControlsSettings()
        {
            this.mySettingsLbl.Text = "Setting parameters";
            this.mySettingsLbl.Left = labelLeft;
            this.mySettingsLbl.Top = labelTop;
            this.mySettingsLbl.Height = labelHeight;

            this.Controls.Add(this.mySettingsLbl);

            this.mySettingsTB.Left = comboLeft;
            this.mySettingsTB.Top = comboTop;
            this.mySettingsTB.Width = 200;
            this.mySettingsTB.Height = 20;
            this.mySettingsTB.TextChanged += new System.EventHandler(this.mySettingsTB_TextChanged);

            this.Controls.Add(this.mySettingsTB);
            // Same load order as the debug box: the handler is attached first, so loading writes
            // the text back through it.
            this.mySettingsTB.Text = KMDCell.Actions[_iActionIndex].Parameters;
        }
        private void RemoveControlsSettings()
        {
            this.Controls.Remove(this.mySettingsLbl);
            this.Controls.Remove(this.mySettingsTB);
            KMDCell.Actions[_iActionIndex].Parameters = System.String.Empty;
            this.Refresh();
       		DisplayStatus();
        }
        private void mySettingsTB_TextChanged(object sender, System.EventArgs e)
        {
            hasChanged = true;
            KMDCell.Actions[_iActionIndex].Parameters = ((TextBox)sender).Text;
            this.Refresh();
       		DisplayStatus();
        }

        #endregion

        #region Control Methods
        private Label myJumpOnKeyKeyLbl = new Label();
        private ComboBox myJumpOnKeyKeyCMB = new ComboBox();
        private Label myJumpOnKeyJumpsLbl = new Label();
        private NumericUpDown myJumpOnKeyJumpsSE = new NumericUpDown();
        /// <summary>
        /// Builds a key list and a jump count. The handlers store "&lt;key name&gt;;&lt;jumps&gt;"
        /// and also record the chosen key position in DomoticaKeyboardSend.
        /// </summary>
        private void CreateControlsJumpOnKey()
        {
            this.myJumpOnKeyJumpsLbl.Text = "Aantal sprongen";
            // The jump count sits 130 pixels to the right, clear of the 115 wide key list that
            // starts at 16.
            this.myJumpOnKeyJumpsLbl.Left = labelLeft + 130;
            this.myJumpOnKeyJumpsLbl.Top = labelTop;
            this.myJumpOnKeyJumpsLbl.Height = labelHeight;

            this.Controls.Add(this.myJumpOnKeyJumpsLbl);

            // The parameter holds "<key>;<jumps>". An empty parameter becomes "A;0" so the split
            // below always finds a second field.
            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
                KMDCell.Actions[_iActionIndex].Parameters = "A;0";

            this.myJumpOnKeyJumpsSE.Minimum = 0;
            this.myJumpOnKeyJumpsSE.Maximum = 10000;
            // For "A;3" the second field "3" sets the count to 3. Only the part after the first
            // ';' is read as the count.
            this.myJumpOnKeyJumpsSE.Value = System.Int32.Parse(KMDCell.Actions[_iActionIndex].Parameters.Split( new Char[] {';'})[1]);
            this.myJumpOnKeyJumpsSE.Left = comboLeft + 130;
            this.myJumpOnKeyJumpsSE.Top = comboTop;
            this.myJumpOnKeyJumpsSE.Width = 80;
            this.myJumpOnKeyJumpsSE.Height = 20;
            // Attached after the stored count is loaded, so loading the count does not rewrite the
            // parameter.
            this.myJumpOnKeyJumpsSE.ValueChanged += new System.EventHandler(this.myJumpOnKeyJumpsSE_SelectedIndexChanged);

            this.Controls.Add(this.myJumpOnKeyJumpsSE);

            this.myJumpOnKeyKeyLbl.Text = "Toets";
            this.myJumpOnKeyKeyLbl.Left = labelLeft;
            this.myJumpOnKeyKeyLbl.Top = labelTop;
            this.myJumpOnKeyKeyLbl.Height = labelHeight;

            this.Controls.Add(this.myJumpOnKeyKeyLbl);

            this.myJumpOnKeyKeyCMB.Left = comboLeft;
            this.myJumpOnKeyKeyCMB.Top = comboTop;
            this.myJumpOnKeyKeyCMB.Width = 115;
            this.myJumpOnKeyKeyCMB.Height = 21;
            this.myJumpOnKeyKeyCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myJumpOnKeyKeyCMB.SelectedIndexChanged += new System.EventHandler(this.myJumpOnKeyKeyCMB_SelectedIndexChanged);

            this.myJumpOnKeyKeyCMB.Items.Clear();

            // GetValues lists KeyEnum members in value order, and the combo box keeps that order.
            Array enumValues = System.Enum.GetValues(typeof(KeyEnum));
            int index = 0;
            jumpKeysDict = new Dictionary<string, string>();

            foreach (object enumValue in enumValues)
            {
                FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
                DescriptionAttribute[] attributes = ((DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false));
                string description = attributes[0].Description;

                // The description comes from the member's Description attribute. Like the mouse
                // list, each member needs one.
                index = this.myJumpOnKeyKeyCMB.Items.Add(description);

                // Maps the shown description back to the enum member name, which is the key part
                // stored in the parameter.
                jumpKeysDict[description] = enumValue.ToString();

                // The KeyEnum value is cast to irPCLinkKeyboard for the comparison, so this
                // preselection relies on the two enums sharing their numeric values.
                if ((irPCLinkKeyboard)enumValue == KMDCell.Actions[_iActionIndex].DomoticaKeyboardSend)
                {
                    // Selecting here raises the key handler, which looks the description up in
                    // jumpKeysDict. The entry was added just above, so the lookup finds it.
                    this.myJumpOnKeyKeyCMB.SelectedIndex = index;
                }

            }

            this.Controls.Add(this.myJumpOnKeyKeyCMB);
        }
        private void RemoveControlsJumpOnKey()
        {
            this.Controls.Remove(this.myJumpOnKeyKeyLbl);
            this.Controls.Remove(this.myJumpOnKeyKeyCMB);
            this.Controls.Remove(this.myJumpOnKeyJumpsLbl);
            this.Controls.Remove(this.myJumpOnKeyJumpsSE);
            this.Refresh();
            DisplayStatus();
        }

		private Label myJumpIfTrueExpressionLbl = new Label();
		private TextBox myJumpIfTrueExpressionTB = new TextBox();
		private Label myJumpIfTrueJumpsLbl = new Label();
		private NumericUpDown myJumpIfTrueJumpsSE = new NumericUpDown();

		private void CreateControlsJumpIfTrue()
		{
			// The parameter holds "<jumps>;<expression>". An empty one becomes "0;true" so both
			// fields exist.
			if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
				KMDCell.Actions[_iActionIndex].Parameters = "0;true";

			// Split(';') splits at every semicolon and only the first two fields are read, so an
			// expression containing ';' shows only the part before its first ';'.
			string value = KMDCell.Actions[_iActionIndex].Parameters;
			string[] splitValue = value.Split(';');
			// The expression controls are shifted 100 pixels to the right of the jump count.
			int parExpr = 100;

			this.myJumpIfTrueJumpsLbl.Text = "Aantal sprongen";
			this.myJumpIfTrueJumpsLbl.Left = labelLeft;
			this.myJumpIfTrueJumpsLbl.Top = labelTop;
			this.myJumpIfTrueJumpsLbl.Height = labelHeight;

			this.Controls.Add(this.myJumpIfTrueJumpsLbl);

			this.myJumpIfTrueJumpsSE.Minimum = 0;
			this.myJumpIfTrueJumpsSE.Maximum = 10000;
			// For "2;x>3" the count becomes 2 and the expression box shows "x>3".
			this.myJumpIfTrueJumpsSE.Value = System.Int32.Parse(splitValue[0]);
			this.myJumpIfTrueJumpsSE.Left = comboLeft;
			this.myJumpIfTrueJumpsSE.Top = comboTop;
			this.myJumpIfTrueJumpsSE.Width = 80;
			this.myJumpIfTrueJumpsSE.Height = 20;

			this.Controls.Add(this.myJumpIfTrueJumpsSE);

			this.myJumpIfTrueExpressionLbl.Text = "Uitspraak";
			this.myJumpIfTrueExpressionLbl.Left = labelLeft + parExpr;
			this.myJumpIfTrueExpressionLbl.Top = labelTop;
			this.myJumpIfTrueExpressionLbl.Height = labelHeight;

			this.Controls.Add(this.myJumpIfTrueExpressionLbl);

			this.myJumpIfTrueExpressionTB.Left = comboLeft + parExpr;
			this.myJumpIfTrueExpressionTB.Top = comboTop;
			this.myJumpIfTrueExpressionTB.Width = 300;
			this.myJumpIfTrueExpressionTB.Height = 21;
			this.myJumpIfTrueExpressionTB.Text = splitValue[1];

			// The handlers are attached only after the controls are filled, so loading the stored
			// values does not rewrite the parameter.
			myJumpIfTrueJumpsSE.ValueChanged += new System.EventHandler(this.myJumpIfTrueJumpsSE_SelectedIndexChanged);
			myJumpIfTrueExpressionTB.TextChanged += new System.EventHandler(this.myJumpIfTrueExpressionTB_TextChanged);

			this.Controls.Add(this.myJumpIfTrueExpressionTB);

		}
		private void RemoveControlsJumpIfTrue()
		{
			this.Controls.Remove(this.myJumpIfTrueJumpsLbl);
			this.Controls.Remove(this.myJumpIfTrueJumpsSE);
			this.Controls.Remove(this.myJumpIfTrueExpressionLbl);
			// Detached before the text is cleared, so emptying the box does not write a parameter
			// with an empty expression.
			myJumpIfTrueExpressionTB.TextChanged -= new System.EventHandler(this.myJumpIfTrueExpressionTB_TextChanged);
			myJumpIfTrueExpressionTB.Text = string.Empty;
			this.Controls.Remove(this.myJumpIfTrueExpressionTB);
			this.Refresh();
			DisplayStatus();
		}


		private Label myEvaluateExpressionLbl = new Label();
        private CheckBox myEvaluateExpressionCB = new CheckBox();

        private TextBox myEvaluateExpressionTB = new TextBox();
        private void CreateControlsEvalExpression()
        {
            // Read before any controls are touched, because the panel's handlers rewrite
            // Parameters.
            string value = KMDCell.Actions[_iActionIndex].Parameters;
            string[] splitValue = value.Split( new Char[] {';'});

            this.myEvaluateExpressionLbl.Text = "Uitdrukking";
            this.myEvaluateExpressionLbl.Left = labelLeft;
            this.myEvaluateExpressionLbl.Top = labelTop;
            this.myEvaluateExpressionLbl.Height = labelHeight;

            this.Controls.Add(this.myEvaluateExpressionLbl);

            // The check box sits to the right of the expression box: 16 + 320 = 336.
            this.myEvaluateExpressionCB.Left = comboLeft + 320;
            this.myEvaluateExpressionCB.Top = comboTop;
            this.myEvaluateExpressionCB.Checked = false;
            this.myEvaluateExpressionCB.Text = "Vak verversen";

            this.Controls.Add(this.myEvaluateExpressionCB);

            this.myEvaluateExpressionTB.Left = comboLeft;
            this.myEvaluateExpressionTB.Top = comboTop;
            this.myEvaluateExpressionTB.Width = 300;
            this.myEvaluateExpressionTB.Height = 21;
            this.myEvaluateExpressionTB.Text = string.Empty;

            this.Controls.Add(this.myEvaluateExpressionTB);

            // The parameter holds "<True|False>;<expression>". A value without a ';' is taken as
            // the expression alone, with the check box cleared.
            if (splitValue.Count() >= 2)
            {

                // Compares with "True" exactly, the text bool.ToString writes in the handlers
                // below.
                if (splitValue[0] == "True")
                    this.myEvaluateExpressionCB.Checked = true;
                else
                    this.myEvaluateExpressionCB.Checked = false;
                // For "True;a+b" the box is checked and the expression is "a+b". For "a+b" alone
                // the check box stays cleared.
                this.myEvaluateExpressionTB.Text = splitValue[1];
            }
            else if (splitValue.Count() >= 0)
                this.myEvaluateExpressionTB.Text = splitValue[0];

            // Attached only after the stored values are shown, so loading does not rewrite the
            // parameter.
            this.myEvaluateExpressionCB.CheckedChanged += new System.EventHandler(this.myEvaluateExpressionCB_CheckedChanged);
            this.myEvaluateExpressionTB.TextChanged += new System.EventHandler(this.myEvaluateExpressionTB_TextChanged);
        }
        private void RemoveControlsEvalExpression()
        {
            this.Controls.Remove(this.myEvaluateExpressionLbl);
            this.myEvaluateExpressionCB.CheckedChanged -= new System.EventHandler(this.myEvaluateExpressionCB_CheckedChanged);
            this.Controls.Remove(this.myEvaluateExpressionCB);
            this.myEvaluateExpressionTB.TextChanged -= new System.EventHandler(this.myEvaluateExpressionTB_TextChanged);
            // Cleared after the handler is detached, so the empty text is not stored.
            this.myEvaluateExpressionTB.Text = string.Empty;
            this.Controls.Remove(this.myEvaluateExpressionTB);
            this.Refresh();
            DisplayStatus();
        }

        private Label myExecuteKeyKeyLbl = new Label();
        private ComboBox myExecuteKeyKeyCMB = new ComboBox();
        /// <summary>
        /// Lists every System.Windows.Forms.Keys name plus "LastPressed", and stores the chosen
        /// name as text.
        /// </summary>
        private void CreateControlsExecuteKey()
        {
            this.myExecuteKeyKeyLbl.Text = "Toets";
            this.myExecuteKeyKeyLbl.Left = labelLeft;
            this.myExecuteKeyKeyLbl.Top = labelTop;
            this.myExecuteKeyKeyLbl.Height = labelHeight;

            this.Controls.Add(this.myExecuteKeyKeyLbl);

            this.myExecuteKeyKeyCMB.Left = comboLeft;
            this.myExecuteKeyKeyCMB.Top = comboTop;
            this.myExecuteKeyKeyCMB.Width = 115;
            this.myExecuteKeyKeyCMB.Height = 21;
            this.myExecuteKeyKeyCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.myExecuteKeyKeyCMB.SelectedIndexChanged += new System.EventHandler(this.myExecuteKeyKeyCMB_SelectedIndexChanged);

            this.myExecuteKeyKeyCMB.Items.Clear();

            Array enumValues = Enum.GetValues(typeof(System.Windows.Forms.Keys));

            // Each value is shown by its ToString name, and that name is what the handler stores.
            foreach (System.Windows.Forms.Keys enumValue in enumValues)
            {
                this.myExecuteKeyKeyCMB.Items.Add(enumValue.ToString());
                // Adds "LastPressed" right after "None" as an extra choice that is not a Keys
                // member.
                if (enumValue == System.Windows.Forms.Keys.None)
                    this.myExecuteKeyKeyCMB.Items.Add("LastPressed");
            }

            // An empty parameter shows "None". Setting Text also selects the item and raises the
            // handler, which stores the text.
            if (!string.IsNullOrEmpty(KMDCell.Actions[_iActionIndex].Parameters))
                this.myExecuteKeyKeyCMB.Text = KMDCell.Actions[_iActionIndex].Parameters;
            else
                this.myExecuteKeyKeyCMB.Text = "None";
            this.Controls.Add(this.myExecuteKeyKeyCMB);
        }

        private void RemoveControlsExecuteKey()
        {
            this.Controls.Remove(this.myExecuteKeyKeyLbl);
            this.Controls.Remove(this.myExecuteKeyKeyCMB);
            this.Refresh();
            DisplayStatus();
        }


        private Label myMoveToCellLbl = new Label();
        private TextBox myMoveToCellTB = new TextBox();
        /// <summary>
        /// Edits the cell number as free text, with "0" as the default for a new action.
        /// </summary>
        private void CreateControlsMoveToCell()
        {
            this.myMoveToCellLbl.Text = "Nummer vakje";
            this.myMoveToCellLbl.Left = labelLeft;
            this.myMoveToCellLbl.Top = labelTop;
            this.myMoveToCellLbl.Height = labelHeight;

            this.Controls.Add(this.myMoveToCellLbl);

            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
            {
                KMDCell.Actions[_iActionIndex].Parameters = "0";
            }
            // Set before the handler is attached, so loading does not rewrite the parameter.
            this.myMoveToCellTB.Text = KMDCell.Actions[_iActionIndex].Parameters;
            this.myMoveToCellTB.Left = comboLeft;
            this.myMoveToCellTB.Top = comboTop;
            this.myMoveToCellTB.Width = 235;
            this.myMoveToCellTB.Height = 20;
            // Any typed text is stored, and nothing here checks it is a number.
            this.myMoveToCellTB.TextChanged += new System.EventHandler(this.myMoveToCellTB_TextChanged);

            this.Controls.Add(this.myMoveToCellTB);
        }
        private void RemoveControlsMoveToCell()
        {
            this.Controls.Remove(this.myMoveToCellLbl);
            this.Controls.Remove(this.myMoveToCellTB);
            this.Refresh();
            DisplayStatus();
        }

        private Label myMoveToPageLbl = new Label();
        private ComboBox myMoveToPageCMB = new ComboBox();
        /// <summary>
        /// The page list used for this panel. The combo index maps into it in the same order the
        /// items were added.
        /// </summary>
        private List<PageRef> validMoveToPageRefs = null;
        private NumericUpDown myMoveToPageCellSE = new NumericUpDown();
        /// <summary>
        /// Stores "&lt;unique page name&gt;;&lt;start cell&gt;". The page comes from a fixed list
        /// and the start cell from a numeric box from 1 to 256.
        /// </summary>
        private void CreateControlsMoveToPage()
        {
            this.validMoveToPageRefs = KMDCreate.Doc.docRefs.ValidPageRefs;
            this.myMoveToPageLbl.Text = "Pagina";
            this.myMoveToPageLbl.Left = labelLeft;
            this.myMoveToPageLbl.Top = labelTop;

            this.Controls.Add(this.myMoveToPageLbl);

            this.myMoveToPageCMB.Left = comboLeft;
            this.myMoveToPageCMB.Top = comboTop + 5;
            this.myMoveToPageCMB.Width = 180;
            this.myMoveToPageCMB.Height = 21;
            myMoveToPageCMB.DropDownStyle = ComboBoxStyle.DropDownList;
            // Attached before the list is filled, so preselecting the stored page writes the
            // parameter back with the cell value already loaded.
            this.myMoveToPageCMB.SelectedIndexChanged += new System.EventHandler(this.myMoveToPageCMB_SelectedIndexChanged);
            this.myMoveToPageCMB.Items.Clear();

            int index = 0;
            string pageName = String.Empty;
            int cell = 1;
            if (KMDCell.Actions[_iActionIndex].Parameters != String.Empty)
            {
                // For "P2;5" the page name is "P2" and the start cell 5.
                pageName = KMDCell.Actions[_iActionIndex].Parameters.Split(';')[0];
                // The parameter holds "<unique page name>;<start cell>". Convert.ToInt32 throws
                // when the second field is not a number.
                cell = Convert.ToInt32(KMDCell.Actions[_iActionIndex].Parameters.Split(';')[1]);
            }
            this.myMoveToPageCellSE.Minimum = 1;
            this.myMoveToPageCellSE.Maximum = 256;
            // A stored cell outside 1 to 256 makes the NumericUpDown throw.
            this.myMoveToPageCellSE.Value = cell;
            foreach (PageRef PR in validMoveToPageRefs)
            {
                // Pages are matched by unique name, while the list shows each page's shown name.
                index = this.myMoveToPageCMB.Items.Add(PR.PageShowName);
                if (pageName == PR.UniquePageName)
                {
                    this.myMoveToPageCMB.SelectedIndex = index;
                }
            }

            // A new action starts on the first valid page and cell 1. This needs at least one
            // valid page.
            if (KMDCell.Actions[_iActionIndex].Parameters == String.Empty)
            {
                KMDCell.Actions[_iActionIndex].Parameters = validMoveToPageRefs[0].UniquePageName + ";" + 1;
            }


            this.Controls.Add(this.myMoveToPageCMB);

            // The cell box sits right of the page list: 16 + 180 + 16 = 212.
            this.myMoveToPageCellSE.Left = myMoveToPageCMB.Right + comboLeft;
            this.myMoveToPageCellSE.Top = comboTop + 5;
            this.myMoveToPageCellSE.Width = 80;
            this.myMoveToPageCellSE.Height = 20;
            // Attached after the value is set, so loading the stored cell does not rewrite the
            // parameter.
            this.myMoveToPageCellSE.ValueChanged += new System.EventHandler(this.myMoveToPageCellSE_ValueChanged);

            this.Controls.Add(this.myMoveToPageCellSE);

        }

        private void RemoveControlsMoveToPage()
        {
            this.Controls.Remove(this.myMoveToPageLbl);
            this.Controls.Remove(this.myMoveToPageCMB);
            this.Controls.Remove(this.myMoveToPageCellSE);
            this.Refresh();
            DisplayStatus();
        }

        private Label myRepeatLbl = new Label();
        private NumericUpDown myRepeatSE = new NumericUpDown();
        /// <summary>
        /// Edits a repeat count from −1 to 10000 and stores it as text.
        /// </summary>
        private void CreateControlsRepeat()
        {
            // The label offers -1 as infinite, so the minimum below is -1.
            this.myRepeatLbl.Text = "Aantal herhalingen (-1 is oneindig)";
            this.myRepeatLbl.Left = labelLeft;
            this.myRepeatLbl.Top = labelTop;
            this.myRepeatLbl.Height = labelHeight;

            this.Controls.Add(this.myRepeatLbl);

            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
            {
                KMDCell.Actions[_iActionIndex].Parameters = "0";
            }

            this.myRepeatSE.Minimum = -1;
            this.myRepeatSE.Maximum = 10000;
            // A stored text outside −1 to 10000, or one that is not a number, throws here.
            this.myRepeatSE.Value = System.Int32.Parse(KMDCell.Actions[_iActionIndex].Parameters);
            this.myRepeatSE.Left = comboLeft;
            this.myRepeatSE.Top = comboTop;
            this.myRepeatSE.Width = 80;
            this.myRepeatSE.Height = 20;
            // Attached after the stored value is loaded, so loading does not rewrite the
            // parameter.
            this.myRepeatSE.ValueChanged += new System.EventHandler(this.myRepeatSE_ValueChanged);

            this.Controls.Add(this.myRepeatSE);
        }
        private void RemoveControlsRepeat()
        {
            this.Controls.Remove(this.myRepeatLbl);
            this.Controls.Remove(this.myRepeatSE);
            this.Refresh();
       		DisplayStatus();
        }

        private Label myWaitLbl = new Label();
        private NumericUpDown myWaitSE = new NumericUpDown();
        /// <summary>
        /// Edits a wait time in milliseconds, from 0 to 10000, with "0" for a new action.
        /// </summary>
        private void CreateControlsWait()
        {
            this.myWaitLbl.Text = "Wachttijd in ms";
            this.myWaitLbl.Left = labelLeft;
            this.myWaitLbl.Top = labelTop;
            this.myWaitLbl.Height = labelHeight;

            this.Controls.Add(this.myWaitLbl);

            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
            {
                KMDCell.Actions[_iActionIndex].Parameters = "0";
            }

            this.myWaitSE.Minimum = 0;
            this.myWaitSE.Maximum = 10000;
            // Int32.Parse throws on text that is not a number, and the box throws for a value
            // outside its range.
            this.myWaitSE.Value = System.Int32.Parse(KMDCell.Actions[_iActionIndex].Parameters);
            this.myWaitSE.Left = comboLeft;
            this.myWaitSE.Top = comboTop;
            this.myWaitSE.Width = 80;
            this.myWaitSE.Height = 20;
            this.myWaitSE.ValueChanged += new System.EventHandler(this.myWaitSE_ValueChanged);

            this.Controls.Add(this.myWaitSE);
        }
        private void RemoveControlsWait()
        {
            this.Controls.Remove(this.myWaitLbl);
            this.Controls.Remove(this.myWaitSE);
            this.Refresh();
       		DisplayStatus();
        }

        private void myRepeatSE_ValueChanged(object sender, System.EventArgs e)
        {
            // Stores the decimal value as text, so 3 becomes "3" and −1 becomes "-1".
            KMDCell.Actions[_iActionIndex].Parameters = ((NumericUpDown)sender).Value.ToString();
            this.Refresh();
       		DisplayStatus();
        }
        private void myWaitSE_ValueChanged(object sender, System.EventArgs e)
        {
            // Also serves the camera memory box, writing whichever box raised it into Parameters.
            KMDCell.Actions[_iActionIndex].Parameters = ((NumericUpDown)sender).Value.ToString();
            this.Refresh();
       		DisplayStatus();
        }
        private void myExecuteKeyKeyCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Stores the shown key name, so "None", "LastPressed" or any Keys name goes into
            // Parameters as text.
            KMDCell.Actions[_iActionIndex].Parameters = myExecuteKeyKeyCMB.Text;
            this.Refresh();
       		DisplayStatus();
        }
        private void myJumpOnKeyKeyCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // For key description "A" mapped to member name "A" and 3 jumps, Parameters becomes
            // "A;3".
            KMDCell.Actions[_iActionIndex].Parameters = jumpKeysDict[myJumpOnKeyKeyCMB.Text] + ";" + myJumpOnKeyJumpsSE.Value.ToString();
            // The combo index, not the KeyEnum value, is cast, so DomoticaKeyboardSend receives
            // the list position of the chosen key.
            KMDCell.Actions[_iActionIndex].DomoticaKeyboardSend = (irPCLinkKeyboard)this.myJumpOnKeyKeyCMB.SelectedIndex;
            this.Refresh();
       		DisplayStatus();
        }
        private void myJumpOnKeyJumpsSE_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Rebuilds the whole parameter from both controls, so the key part is always the name
            // of the key currently shown.
            KMDCell.Actions[_iActionIndex].Parameters = jumpKeysDict[myJumpOnKeyKeyCMB.Text] + ";" + myJumpOnKeyJumpsSE.Value.ToString();
            this.Refresh();
       		DisplayStatus();
        }

		private void myJumpIfTrueExpressionTB_TextChanged(object sender, System.EventArgs e)
		{
			// For count 2 and expression "x>3" Parameters becomes "2;x>3", the order
			// CreateControlsJumpIfTrue reads back.
			KMDCell.Actions[_iActionIndex].Parameters = myJumpIfTrueJumpsSE.Value.ToString() + ";" + myJumpIfTrueExpressionTB.Text;
			this.Refresh();
			DisplayStatus();
		}

		private void myJumpIfTrueJumpsSE_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			KMDCell.Actions[_iActionIndex].Parameters = myJumpIfTrueJumpsSE.Value.ToString() + ";" + myJumpIfTrueExpressionTB.Text;
			this.Refresh();
			DisplayStatus();
		}

		private void myEvaluateExpressionCB_CheckedChanged(object sender, System.EventArgs e)
        {
            // bool.ToString writes "True" or "False", so a checked box with "a+b" stores
            // "True;a+b", which the build compares against "True".
            KMDCell.Actions[_iActionIndex].Parameters = myEvaluateExpressionCB.Checked.ToString() + ";" + myEvaluateExpressionTB.Text;
            this.Refresh();
       		DisplayStatus();
        }
        private void myEvaluateExpressionTB_TextChanged(object sender, System.EventArgs e)
        {
            KMDCell.Actions[_iActionIndex].Parameters = myEvaluateExpressionCB.Checked.ToString() + ";" + myEvaluateExpressionTB.Text;
            this.Refresh();
       		DisplayStatus();
        }
        private void myMoveToCellTB_TextChanged(object sender, System.EventArgs e)
        {
            KMDCell.Actions[_iActionIndex].Parameters = myMoveToCellTB.Text;
            this.Refresh();
       		DisplayStatus();
        }
        private void myMoveToPageCellSE_ValueChanged(object sender, System.EventArgs e)
        {
            // Without a chosen page there is no page name to store, so a changed cell number is
            // ignored.
            if (this.myMoveToPageCMB.SelectedIndex >= 0)
            {
                // Maps the combo index into the same page list the items were added from.
                PageRef PR = this.validMoveToPageRefs[myMoveToPageCMB.SelectedIndex];
                KMDCell.Actions[_iActionIndex].Parameters = PR.UniquePageName + ";" + myMoveToPageCellSE.Value.ToString();
                this.Refresh();
                DisplayStatus();
            }
        }



        private void myMoveToPageCMB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int iIndex = ((ComboBox)sender).SelectedIndex;
            // A negative index means no page is chosen, and nothing is stored then.
            if (iIndex >= 0)
            {
                hasChanged = true;
                PageRef PR = this.validMoveToPageRefs[iIndex];
                KMDCell.Actions[_iActionIndex].Parameters = PR.UniquePageName + ";" + myMoveToPageCellSE.Value.ToString();
                this.Refresh();
                DisplayStatus();
            }
        }

        #endregion

        #region Camera Methods

        private Label myCameraLbl = new Label();
        private NumericUpDown myCameraNUD = new NumericUpDown();
        /// <summary>
        /// Edits a memory number from 0 to 1024 shared by the photo, video, draw and multimedia
        /// memory types.
        /// </summary>
        private void CreateControlsCameraNUD()
        {
            this.myCameraLbl.Text = "camera geheugen ";
            this.myCameraLbl.Left = labelLeft;
            this.myCameraLbl.Top = labelTop;
            this.myCameraLbl.Height = labelHeight;

            this.Controls.Add(this.myCameraLbl);

            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
            {
                KMDCell.Actions[_iActionIndex].Parameters = "0";
            }

            this.myCameraNUD.Minimum = 0;
            this.myCameraNUD.Maximum = 1024;
            // A stored value outside 0 to 1024, or text that is not a number, throws here.
            this.myCameraNUD.Value = System.Int32.Parse(KMDCell.Actions[_iActionIndex].Parameters);
            this.myCameraNUD.Left = comboLeft;
            this.myCameraNUD.Top = comboTop;
            this.myCameraNUD.Width = 80;
            this.myCameraNUD.Height = 20;
            // This control uses the wait handler, which writes the same value to the parameter as
            // a camera handler would.
            this.myCameraNUD.ValueChanged += new System.EventHandler(this.myWaitSE_ValueChanged);

            this.Controls.Add(this.myCameraNUD);
        }
        private void RemoveCameraNUD()
        {
            this.Controls.Remove(this.myCameraLbl);
            this.Controls.Remove(this.myCameraNUD);
            this.Refresh();
       		DisplayStatus();
        }
        private void myCameraNUD_ValueChanged(object sender, System.EventArgs e)
        {
            KMDCell.Actions[_iActionIndex].Parameters = ((NumericUpDown)sender).Value.ToString();
            this.Refresh();
       		DisplayStatus();
        }

        private ComboBox myCameraInput = new ComboBox();
        /// <summary>
        /// Lists camera inputs and stores the chosen index as text. Four inputs are always offered
        /// and twelve more in service mode, sixteen in all.
        /// </summary>
        private void CreateControlsCameraInput()
        {
            // The camera label is shared with the memory and pen colour panels. Only one of them
            // is shown at a time.
            this.myCameraLbl.Text = "camera ingang:";
            this.myCameraLbl.Left = labelLeft;
            this.myCameraLbl.Top = labelTop;
            this.myCameraLbl.Height = labelHeight;

            this.Controls.Add(this.myCameraLbl);

            if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
            {
                KMDCell.Actions[_iActionIndex].Parameters = "0";
            }
            // The stored index selects the camera input. Indices 4 and up exist only in service
            // mode, and a stored value past the list makes SelectedIndex throw.
            int value = System.Int32.Parse(KMDCell.Actions[_iActionIndex].Parameters);


            this.myCameraInput.DropDownStyle = ComboBoxStyle.DropDownList;

            myCameraInput.Items.Clear();
            this.myCameraInput.Items.Add("Camera foto stand voorkant (selfie)");
            this.myCameraInput.Items.Add("Camera foto stand achterkant");
            this.myCameraInput.Items.Add("Camera video stand voorkant");
            this.myCameraInput.Items.Add("Camera video stand achterkant");
            if (KMDCreate.ServiceMode)
            {
                this.myCameraInput.Items.Add("Camera 3 foto stand");
                this.myCameraInput.Items.Add("Camera 3 video stand");
                this.myCameraInput.Items.Add("Camera 4 foto stand");
                this.myCameraInput.Items.Add("Camera 4 video stand");
                this.myCameraInput.Items.Add("Camera 5 foto stand");
                this.myCameraInput.Items.Add("Camera 5 video stand");
                this.myCameraInput.Items.Add("Camera 6 foto stand");
                this.myCameraInput.Items.Add("Camera 6 video stand");
                this.myCameraInput.Items.Add("IPCamera foto stand");
                this.myCameraInput.Items.Add("IPCamera video stand");
                this.myCameraInput.Items.Add("Tweede Scherm foto stand");
                this.myCameraInput.Items.Add("Tweede Scherm video stand");
            }


            this.myCameraInput.Left = comboLeft;
            this.myCameraInput.Top = comboTop;
            this.myCameraInput.Width = 364;
            this.myCameraInput.Height = 20;
            // A stored "3" selects "Camera video stand achterkant", the fourth entry.
            this.myCameraInput.SelectedIndex = value;
            // The handler is attached after the stored index is selected, so building the panel
            // does not mark it changed.
            this.myCameraInput.SelectedIndexChanged += MyCameraInput_SelectedIndexChanged;



            this.Controls.Add(this.myCameraInput);
        }

        private void MyCameraInput_SelectedIndexChanged(object sender, EventArgs e)
        {
            hasChanged = true;
            int iIndex = ((ComboBox)sender).SelectedIndex;
            // Stores the index, so the entry order above defines what each stored number means.
            KMDCell.Actions[_iActionIndex].Parameters = iIndex.ToString();
            this.Refresh();
            DisplayStatus();
        }

        private void RemoveCameraInput()
        {
            this.Controls.Remove(this.myCameraLbl);
            this.Controls.Remove(this.myCameraInput);
            this.Refresh();
            DisplayStatus();
        }

        private AltaNex.ColorComboBox myColorComboBox = new AltaNex.ColorComboBox();
        /// <summary>
        /// Stores the chosen colour as text. Any conversion error is ignored and the old value
        /// stays.
        /// </summary>
        private void MyColorComboBox_SelectedColorChanged(object sender, EventArgs e)
        {
            try
            {
                Color color = ((AltaNex.ColorComboBox)sender).Color;
                // ColorAsString gives the text form that ColorFromString reads back when the panel
                // is built again.
                string sColor = AltaNex.NET.DataStructure.Common.ColorAsString(color);
                KMDCell.Actions[_iActionIndex].Parameters = sColor;
                this.Refresh();
                DisplayStatus();
            }
            catch { }
        }

        /// <summary>
        /// Edits the pen colour with a colour combo box. The shared camera label is reused as its
        /// caption.
        /// </summary>
        private void CreateControlsDrawColor()
        {
            try
            {
                this.myCameraLbl.Text = "Pen kleur";
                this.myCameraLbl.Left = labelLeft;
                this.myCameraLbl.Top = labelTop;
                this.myCameraLbl.Height = labelHeight;

                this.Controls.Add(this.myCameraLbl);

                // A new pen colour action starts as black, stored in the string form the colour
                // helpers read back.
                if (KMDCell.Actions[_iActionIndex].Parameters == string.Empty)
                    KMDCell.Actions[_iActionIndex].Parameters = AltaNex.NET.DataStructure.Common.ColorAsString(Color.Black);
                // The stored text is turned back into a colour before the handler is attached, so
                // loading does not rewrite the parameter.
                this.myColorComboBox.Color = AltaNex.NET.DataStructure.Common.ColorFromString(KMDCell.Actions[_iActionIndex].Parameters);

                this.myColorComboBox.Width = 80;
                this.myColorComboBox.Height = 20;
                this.myColorComboBox.Left = comboLeft;
                this.myColorComboBox.Top = comboTop;
                // An error anywhere in this build is caught by the surrounding try and leaves the
                // panel partly built.
                this.myColorComboBox.SelectedColorChanged += new EventHandler(MyColorComboBox_SelectedColorChanged);

                this.Controls.Add(this.myColorComboBox);
            }
            catch { }
        }
        private void RemoveControlsDrawColor()
        {
            this.Controls.Remove(this.myCameraLbl);
            this.Controls.Remove(this.myColorComboBox);
            this.Refresh();
            DisplayStatus();
        }


        #endregion

        #region IniitializeComponent

        /// <summary>
        /// Creates the component container, the colour and file dialogs and the error provider tied
        /// to this control, and sets the panel's colour, name and 543 by 98 size. BeginInit and
        /// EndInit bracket the error provider's setup, and layout is suspended until the end.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.backgroundColorDialog = new System.Windows.Forms.ColorDialog();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.openFileDialogWave = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// openFileDialogWave
			// 
			this.openFileDialogWave.FileName = "openFileDialog1";
			// 
			// ActionParametersPropertyArea
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "ActionParametersPropertyArea";
			this.Size = new System.Drawing.Size(543, 98);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
