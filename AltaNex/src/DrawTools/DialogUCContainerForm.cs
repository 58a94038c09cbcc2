using System;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;

namespace DrawTools
{
    /// <summary>
    /// Modal OK / Annuleren dialog around one user control (border, background, conjugation or CAN
    /// relay editor). The control edits live; the caller reads dialogResult and restores on cancel.
    /// </summary>
    public class DialogUCContainerForm : Form
    {
        #region Fields

        public DialogResult dialogResult = DialogResult.Cancel;

        private UserControl content;
        private Cell ownerCell;
        private Button okButton;
        private Button cancelButton;

        #endregion

        #region Constructor

        /// <summary>
        /// marginXArg and marginYArg are the space around the control; cellArg is the cell being
        /// edited, next to which the dialog is placed so the live change stays visible.
        /// </summary>
        public DialogUCContainerForm(UserControl contentArg, int marginXArg, int marginYArg, Cell cellArg)
        {
            content = contentArg;
            ownerCell = cellArg;
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = string.Empty;

            content.Location = new Point(marginXArg, marginYArg);
            Controls.Add(content);

            okButton = new Button { Text = "OK", Size = new Size(85, 26) };
            cancelButton = new Button { Text = "Annuleren", Size = new Size(85, 26) };
            okButton.Click += okButton_Click;
            cancelButton.Click += cancelButton_Click;
            int buttonTop = content.Bottom + Math.Max(marginYArg, 6);
            int width = Math.Max(content.Right + marginXArg, 2 * 85 + 3 * 10);
            cancelButton.Location = new Point(width - 85 - 10, buttonTop);
            okButton.Location = new Point(cancelButton.Left - 85 - 10, buttonTop);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(width, okButton.Bottom + 10);
            ResumeLayout(false);
        }

        #endregion

        #region Event handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            PlaceNextToCell();
        }

        /// <summary>
        /// Puts the dialog beside the cell on its page window (right of it, else left of it).
        /// </summary>
        private void PlaceNextToCell()
        {
            Page page = ownerCell != null ? ownerCell.Parent : null;
            if (page == null || page.pageForm == null || !page.pageForm.Visible || page.PageSize.Width <= 0)
                return;
            Control pageForm = page.pageForm;
            float scale = Math.Min((float)pageForm.ClientSize.Width / page.PageSize.Width,
                (float)pageForm.ClientSize.Height / page.PageSize.Height);
            Rectangle cellRect = page.GetCellRectangle(ownerCell);
            // The page is drawn centred in its window.
            int offsetX = (pageForm.ClientSize.Width - (int)(page.PageSize.Width * scale)) / 2;
            int offsetY = (pageForm.ClientSize.Height - (int)(page.PageSize.Height * scale)) / 2;
            Point topLeft = pageForm.PointToScreen(new Point(offsetX + (int)(cellRect.Left * scale), offsetY + (int)(cellRect.Top * scale)));
            Rectangle screen = Screen.FromControl(pageForm).WorkingArea;
            int x = topLeft.X + (int)(cellRect.Width * scale) + 10;
            if (x + Width > screen.Right)
                x = topLeft.X - Width - 10;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(Math.Max(screen.Left, x),
                Math.Max(screen.Top, Math.Min(topLeft.Y, screen.Bottom - Height)));
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            dialogResult = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            dialogResult = DialogResult.Cancel;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
    }
}
