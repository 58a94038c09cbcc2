/*
 * A modal dialog edits a cell's scan index and its three-state folded-corner setting. The OK
 * button has DialogResult OK, so its Click handler runs Apply before the form closes. Apply writes
 * back only values that differ, and redraws the parent's page form if there is one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// Edits the attributes of a cell: its scan index and its folded corner (on, off, or as the
    /// theme says). OK writes them to the cell and redraws its page; Annuleren changes nothing.
    /// </summary>
    public class AttributesEditorForm : Form
    {
        private readonly Cell cell;
        private readonly NumericUpDown scanIndexNUD;
        private readonly CheckBox dogearCB;

        public AttributesEditorForm(Cell cellArg)
        {
            cell = cellArg;
            Text = "Vak attributen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 120);

            Label scanLbl = new Label { Text = "Scan index:" };
            scanLbl.SetBounds(12, 15, 100, 20);
            // Without a parent, the cell's own index is the only upper bound available.
            int scanCount = cellArg.Parent != null ? cellArg.Parent._scanCount : cellArg.ScanIndex;
            // The Max keeps the current index in range; with a count of 3 and index 5, the maximum
            // becomes 5.
            scanIndexNUD = new NumericUpDown { Minimum = 0, Maximum = Math.Max(scanCount, cellArg.ScanIndex) };
            scanIndexNUD.SetBounds(120, 12, 80, 21);
            // A negative index is shown as 0, so pressing OK without changes writes 0 to such a
            // cell.
            scanIndexNUD.Value = Math.Max(0, cellArg.ScanIndex);

            // Indeterminate: the folded corner follows the cell's theme.
            dogearCB = new CheckBox { Text = "Ezelsoor tonen (grijs: volgens thema)", ThreeState = true };
            // Checked means show, Unchecked means hide, and Indeterminate means no value, so the
            // theme decides.
            dogearCB.CheckState = cellArg.ShowDogear.HasValue ? (cellArg.ShowDogear.Value ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
            dogearCB.SetBounds(12, 46, 260, 22);

            Button okBtn = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okBtn.SetBounds(100, 84, 80, 26);
            okBtn.Click += (s, e) => Apply();
            Button cancelBtn = new Button { Text = "Annuleren", DialogResult = DialogResult.Cancel };
            cancelBtn.SetBounds(190, 84, 80, 26);

            Controls.AddRange(new Control[] { scanLbl, scanIndexNUD, dogearCB, okBtn, cancelBtn });
            // Enter triggers OK, including Apply, and Escape cancels without writing anything.
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
        }

        private void Apply()
        {
            bool? showDogear = dogearCB.CheckState == CheckState.Indeterminate ? (bool?)null : dogearCB.CheckState == CheckState.Checked;
            // Nothing is written and nothing is redrawn when both values are unchanged.
            if (cell.ScanIndex == (int)scanIndexNUD.Value && cell.ShowDogear == showDogear)
                return;
            cell.ScanIndex = (int)scanIndexNUD.Value;
            cell.ShowDogear = showDogear;
            if (cell.Parent != null && cell.Parent.pageForm != null)
                cell.Parent.pageForm.Refresh();
        }
    }
}
