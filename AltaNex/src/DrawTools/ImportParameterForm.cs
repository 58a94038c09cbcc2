/*
 * Shows a modal dialog with three import options for an old AltaNex set. OK copies the checkboxes
 * into public bool fields, and the caller reads those fields after the dialog closes. Cancel
 * leaves every field false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrawTools
{
    /// <summary>
    /// Options for importing an old AltaNex (KMDG1) set from the USB stick.
    /// </summary>
    public class ImportParameterForm : Form
    {
        #region Fields

        /// <summary>
        /// Stays Cancel unless OK is pressed.
        /// </summary>
        public DialogResult dialogResult = DialogResult.Cancel;
        public bool noTextForImages = false;
        public bool transparentTextForImages = false;
        public bool noDrawOfPageRefCorner = false;

        private CheckBox noTextCB;
        private CheckBox transparentTextCB;
        private CheckBox noCornerCB;

        #endregion

        #region Constructor

        public ImportParameterForm()
        {
            SuspendLayout();
            Text = "Importeer AltaNex document";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // Centres on the owning window, so the caller should pass an owner to ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 170);

            Controls.Add(new Label { Text = "Instellingen voor het importeren:", Location = new Point(12, 12), AutoSize = true });
            noTextCB = new CheckBox { Text = "Geen tekst bij afbeeldingen", Location = new Point(20, 40), AutoSize = true };
            transparentTextCB = new CheckBox { Text = "Tekst bij afbeeldingen transparant", Location = new Point(20, 66), AutoSize = true };
            noCornerCB = new CheckBox { Text = "Geen bladverwijzer hoek tekenen", Location = new Point(20, 92), AutoSize = true };
            // Without text there is nothing to make transparent.
            noTextCB.CheckedChanged += (s, e) => transparentTextCB.Enabled = !noTextCB.Checked;
            // The transparency box is only disabled by its handler and keeps its Checked state,
            // which okButton_Click accounts for.
            Controls.AddRange(new Control[] { noTextCB, transparentTextCB, noCornerCB });

            Button okButton = new Button { Text = "OK", Size = new Size(85, 26), Location = new Point(188, 132) };
            Button cancelButton = new Button { Text = "Annuleren", Size = new Size(85, 26), Location = new Point(283, 132) };
            okButton.Click += okButton_Click;
            // Cancel leaves the option fields at their false defaults.
            cancelButton.Click += (s, e) => { dialogResult = DialogResult.Cancel; DialogResult = DialogResult.Cancel; Close(); };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ResumeLayout(false);
        }

        #endregion

        #region Event handlers

        private void okButton_Click(object sender, EventArgs e)
        {
            noTextForImages = noTextCB.Checked;
            // A disabled box still reports its last state. If both "no text" and "transparent" are
            // checked, this gives false, because there is no text to make transparent.
            transparentTextForImages = transparentTextCB.Checked && !noTextCB.Checked;
            noDrawOfPageRefCorner = noCornerCB.Checked;
            dialogResult = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
