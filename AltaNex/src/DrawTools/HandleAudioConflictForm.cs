/*
 * Shows a modal dialog that asks how the device synchronisation resolves actions changed both in
 * KMDCreate and on the T3. It builds two radio groups, one for sound and one for infrared. When
 * the user closes it with a button, it turns the user's choice into two ActionConflictResolution
 * values. The caller reads the public fields after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Asks how the device synchronisation resolves actions that were changed both in the editor and
    /// on the T3: one choice for sound and one for infrared, applied to every conflict.
    /// </summary>
    public class HandleAudioConflictForm : Form
    {
        #region Fields

        /// <summary>
        /// Kept beside the form's own DialogResult; it stays Cancel when the window is closed
        /// without either button, for example from the title bar.
        /// </summary>
        public DialogResult dialogResult = DialogResult.Cancel;
        /// <summary>
        /// Stays None unless a button is pressed, so None means the dialog was dismissed without a
        /// choice, while Abort means Cancel was pressed.
        /// </summary>
        public ActionConflictResolution audioResolution = ActionConflictResolution.None;
        public ActionConflictResolution infraredResolution = ActionConflictResolution.None;

        private RadioButton audioCreateRB, audioT3RB, audioManualRB;
        private RadioButton irCreateRB, irT3RB, irManualRB;

        #endregion

        #region Constructor

        /// <summary>
        /// The count only changes the wording: 1 gives "1 vak is", 3 gives "3 vakken zijn".
        /// </summary>
        public HandleAudioConflictForm(int conflictCountArg)
        {
            SuspendLayout();
            Text = "Conflicten bij synchroniseren";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            // Keeps the question in front while synchronisation runs.
            TopMost = true;
            ClientSize = new Size(430, 330);

            Controls.Add(new Label
            {
                Location = new Point(12, 10),
                Size = new Size(406, 44),
                Text = conflictCountArg + (conflictCountArg == 1 ? " vak is" : " vakken zijn") +
                    " zowel in KMDCreate als op de T3 gewijzigd. Kies welke versie gebruikt wordt."
            });
            // The audio group spans y 58 to 162 and the infrared group spans 170 to 274, which
            // leaves room for the buttons at 292.
            GroupBox audioGroup = CreateGroup("Geluid", 58, "Geluid van KMDCreate gebruiken",
                "Geluid van de T3 gebruiken", "Handmatig oplossen (vakken markeren)",
                out audioCreateRB, out audioT3RB, out audioManualRB);
            GroupBox irGroup = CreateGroup("Infrarood", 170, "Infrarood van KMDCreate gebruiken",
                "Infrarood van de T3 gebruiken", "Handmatig oplossen (vakken markeren)",
                out irCreateRB, out irT3RB, out irManualRB);
            Controls.Add(audioGroup);
            Controls.Add(irGroup);

            Button okButton = new Button { Text = "OK", Size = new Size(85, 26), Location = new Point(238, 292) };
            Button cancelButton = new Button { Text = "Annuleren", Size = new Size(85, 26), Location = new Point(333, 292) };
            okButton.Click += okButton_Click;
            cancelButton.Click += cancelButton_Click;
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ResumeLayout(false);
        }

        private static GroupBox CreateGroup(string titleArg, int topArg, string createTextArg, string t3TextArg,
            string manualTextArg, out RadioButton createArg, out RadioButton t3Arg, out RadioButton manualArg)
        {
            GroupBox group = new GroupBox { Text = titleArg, Location = new Point(12, topArg), Size = new Size(406, 104) };
            // Radio buttons are exclusive per container, so each group box holds its own three
            // buttons. Checking the KMDCreate choice makes it the default and guarantees that one
            // button per group is always checked.
            createArg = new RadioButton { Text = createTextArg, Location = new Point(14, 22), AutoSize = true, Checked = true };
            t3Arg = new RadioButton { Text = t3TextArg, Location = new Point(14, 48), AutoSize = true };
            manualArg = new RadioButton { Text = manualTextArg, Location = new Point(14, 74), AutoSize = true };
            group.Controls.AddRange(new Control[] { createArg, t3Arg, manualArg });
            return group;
        }

        #endregion

        #region Event handlers

        private void okButton_Click(object sender, EventArgs e)
        {
            // Because exactly one button in the group is checked, the final branch covers the
            // manual choice.
            audioResolution = audioCreateRB.Checked ? ActionConflictResolution.SelectCreateAudio :
                audioT3RB.Checked ? ActionConflictResolution.SelectT3Audio : ActionConflictResolution.SelectAudioManually;
            infraredResolution = irCreateRB.Checked ? ActionConflictResolution.SelectCreateInfrared :
                irT3RB.Checked ? ActionConflictResolution.SelectT3Infrared : ActionConflictResolution.SelectInfraredManually;
            dialogResult = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancel, or Esc through CancelButton, aborts the whole synchronisation for both
            // kinds.
            audioResolution = ActionConflictResolution.Abort;
            infraredResolution = ActionConflictResolution.Abort;
            dialogResult = DialogResult.Cancel;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
    }
}
