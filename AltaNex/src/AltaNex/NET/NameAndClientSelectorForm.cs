/*
 * Builds a fixed-size modal dialog in code that asks for a name to save under and, when built with
 * selectClientArg, for a client folder as well. The caller calls AddDocumentNames to fill the list
 * of existing names. Changing the client refills that list, because TargetDirectory picks the
 * folder from the chosen client. Accept checks the name and, in client mode, writes the chosen
 * client to the current document's OwnerAlias before closing, so that change happens as soon as OK
 * succeeds. SelectedName returns the trimmed text only after Accept has run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AltaNex.NET
{
    /// <summary>
    /// The "Opslaan als" dialog: asks the name of a set (or library page) and lists the sets that
    /// already exist in the folder it will be saved in. With selectClientArg a client (folder under
    /// KMDCreate.ClientDirectory) is chosen too and becomes the document's OwnerAlias.
    /// SelectedName is empty when the dialog is cancelled.
    /// </summary>
    public class NameAndClientSelectorForm : Form
    {
        #region Fields

        /// <summary>
        /// Fixed at construction. It decides whether the client row exists and whether
        /// TargetDirectory and Accept use the combo box or the document's OwnerAlias.
        /// </summary>
        private readonly bool selectClient;
        private readonly TextBox nameTB = new TextBox();
        private readonly ListBox namesLB = new ListBox();
        private readonly ComboBox clientCB = new ComboBox();
        /// <summary>
        /// Set only by Accept. Closing through the cancel button, Escape or the close box leaves it
        /// false, and SelectedName turns that into an empty string.
        /// </summary>
        private bool accepted;

        #endregion

        #region Constructor

        public NameAndClientSelectorForm(bool selectClientArg)
        {
            selectClient = selectClientArg;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 330);

            // Y position of the next row. Each row adds 30 pixels, so without the client row the
            // name row sits at 10 instead of 40.
            int top = 10;
            if (selectClient)
            {
                AddLabel("Cliënt:", top);
                clientCB.DropDownStyle = ComboBoxStyle.DropDownList;
                clientCB.SetBounds(90, top, 260, 21);
                // Client names are the folder names directly under the client directory, sorted. A
                // missing directory leaves the combo box empty, so no client can be chosen.
                if (Directory.Exists(KMDCreate.ClientDirectory))
                    clientCB.Items.AddRange(Directory.GetDirectories(KMDCreate.ClientDirectory).Select(d => (object)Path.GetFileName(d)).OrderBy(n => n).ToArray());
                // The ?? turns a null OwnerAlias into an empty string for the Contains test. An
                // alias without a matching folder leaves the combo box unselected.
                if (KMDCreate.Doc != null && clientCB.Items.Contains(KMDCreate.Doc.OwnerAlias ?? string.Empty))
                    clientCB.SelectedItem = KMDCreate.Doc.OwnerAlias;
                clientCB.SelectedIndexChanged += (s, e) => AddDocumentNames();
                Controls.Add(clientCB);
                top += 30;
            }
            AddLabel("Naam:", top);
            nameTB.SetBounds(90, top, 260, 21);
            Controls.Add(nameTB);
            top += 30;
            AddLabel("Bestaand:", top);
            // The height 280 - top makes the list always end at y 280, above the buttons at 292.
            // It is 240 pixels tall without the client row and 210 with it.
            namesLB.SetBounds(90, top, 260, 280 - top);
            namesLB.IntegralHeight = false;
            // Picking an existing name copies it into the name box, so overwriting an existing set
            // takes one click plus OK. A double click accepts at once.
            namesLB.SelectedIndexChanged += (s, e) => { if (namesLB.SelectedItem != null) nameTB.Text = (string)namesLB.SelectedItem; };
            namesLB.DoubleClick += (s, e) => Accept();
            Controls.Add(namesLB);

            Button okBtn = new Button { Text = "Opslaan" };
            okBtn.SetBounds(180, 292, 80, 26);
            okBtn.Click += (s, e) => Accept();
            // The cancel button's DialogResult closes the dialog without going through Accept.
            Button cancelBtn = new Button { Text = "Annuleren", DialogResult = DialogResult.Cancel };
            cancelBtn.SetBounds(270, 292, 80, 26);
            Controls.Add(okBtn);
            Controls.Add(cancelBtn);
            // With AcceptButton set, Enter in the name box clicks OK and so runs the same checks.
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
        }

        #endregion

        #region Public

        public string SelectedName
        {
            get { return accepted ? nameTB.Text.Trim() : string.Empty; }
            set
            {
                nameTB.Text = value ?? string.Empty;
                // Selecting all lets a proposed name be replaced by simply typing.
                nameTB.SelectAll();
            }
        }

        /// <summary>
        /// Lists the sets (*.kdf) in the folder the document will be saved in.
        /// </summary>
        public void AddDocumentNames()
        {
            // BeginUpdate and EndUpdate stop repainting while the list is cleared and refilled.
            namesLB.BeginUpdate();
            namesLB.Items.Clear();
            string directory = TargetDirectory();
            // A null folder (client mode with no client picked) or a folder that does not exist
            // leaves the list empty.
            if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
            {
                // Sorted case-insensitively in the current culture. Only names without extension
                // are shown, which matches what the name box holds.
                foreach (string file in Directory.GetFiles(directory, "*.kdf").OrderBy(f => f, StringComparer.CurrentCultureIgnoreCase))
                    namesLB.Items.Add(Path.GetFileNameWithoutExtension(file));
            }
            namesLB.EndUpdate();
        }

        #endregion

        #region Helpers

        private void AddLabel(string textArg, int topArg)
        {
            Label label = new Label { Text = textArg };
            label.SetBounds(10, topArg + 3, 78, 20);
            Controls.Add(label);
        }

        /// <summary>
        /// The same folder choice as the save itself: library, client, device or project folder.
        /// </summary>
        private string TargetDirectory()
        {
            // When the current project path is the library folder, saving goes there whatever
            // client or document kind is set.
            if (KMDCreate.CurrentPrjPath == KMDCreate.LibraryDirectory)
                return KMDCreate.LibraryDirectory;
            bool isDevice = KMDCreate.Doc != null && KMDCreate.Doc.IsDevice;
            // In client mode the combo box decides the client; otherwise the document's existing
            // OwnerAlias does.
            string client = selectClient ? clientCB.SelectedItem as string : KMDCreate.Doc?.OwnerAlias;
            // The path is plain concatenation: ClientDirectory as it stands, the client name, a
            // backslash, the device or project folder name, and a closing backslash.
            if (!string.IsNullOrWhiteSpace(client))
                return KMDCreate.ClientDirectory + client + "\\" + (isDevice ? BRASAREL.C_STR_DEVICE_DIR_NAME : BRASAREL.C_STR_PROJ_DIR_NAME) + "\\";
            // In client mode with no client chosen there is no folder, rather than a fall back to
            // the project folder.
            if (selectClient)
                return null;
            return isDevice ? KMDCreate.DeviceDirectory : KMDCreate.CurrentPrjPath;
        }

        private void Accept()
        {
            string name = nameTB.Text.Trim();
            // The name must be non-empty and free of the platform's invalid file name characters.
            // The explicit set is checked too, so these characters are refused on every platform,
            // even one whose own list is shorter.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                MessageBox.Show("Geef een geldige naam op (zonder \\ / : * ? \" < > |).", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (selectClient)
            {
                if (clientCB.SelectedItem == null)
                {
                    MessageBox.Show("Kies een cliënt.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The owner is written to the current document here, before the caller saves
                // anything; the document must not be null in client mode.
                KMDCreate.Doc.OwnerAlias = (string)clientCB.SelectedItem;
            }
            // accepted is set before DialogResult, so SelectedName already returns the name when
            // ShowDialog returns.
            accepted = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}
