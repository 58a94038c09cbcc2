/*
 * A dialog with one number box, bounded by scanCountArg and the cell's current index. OK copies
 * the number into the cell in the button's Click handler, and the dialog then closes through the
 * button's DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// Sets the scan index (scan order) of a cell: 0 up to the page's next free index (or its current one). OK writes
    /// cell.ScanIndex; Annuleren leaves it unchanged.
    /// </summary>
    public class ScanIndexEditorForm : Form
    {
        private readonly Cell cell;
        private readonly NumericUpDown indexNUD;

        public ScanIndexEditorForm(Cell cellArg, int scanCountArg)
        {
            cell = cellArg;
            Text = "Scan volgorde";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 110);

            Label infoLbl = new Label { Text = "Scan index van dit vak (volgende vrije: " + scanCountArg + "):" };
            infoLbl.SetBounds(10, 12, 280, 20);
            // Maximum is the larger of the next free index and the current one, so the current
            // value stays selectable: a count of 3 with ScanIndex 5 allows 0..5. A negative count
            // is clamped to 0.
            indexNUD = new NumericUpDown { Minimum = 0, Maximum = Math.Max(Math.Max(0, scanCountArg), cellArg.ScanIndex) };
            indexNUD.SetBounds(10, 36, 90, 21);
            // A negative index shows as 0, because the box's Minimum is 0.
            indexNUD.Value = Math.Max(0, cellArg.ScanIndex);
            Button nextBtn = new Button { Text = "Volgende vrije" };
            nextBtn.SetBounds(110, 34, 110, 25);
            // This value never exceeds Maximum, because Maximum was built from the same clamped
            // count.
            nextBtn.Click += (s, e) => indexNUD.Value = Math.Max(0, scanCountArg);

            Button okBtn = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okBtn.SetBounds(120, 74, 80, 26);
            // The cell changes only here. Enter also reaches this handler, through AcceptButton,
            // while Cancel and Escape leave the cell untouched.
            okBtn.Click += (s, e) => cell.ScanIndex = (int)indexNUD.Value;
            Button cancelBtn = new Button { Text = "Annuleren", DialogResult = DialogResult.Cancel };
            cancelBtn.SetBounds(210, 74, 80, 26);

            Controls.AddRange(new Control[] { infoLbl, indexNUD, nextBtn, okBtn, cancelBtn });
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
        }
    }
}
