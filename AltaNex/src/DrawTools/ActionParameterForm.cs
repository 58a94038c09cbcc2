/*
 * Wraps a given ActionParametersPropertyArea in a fixed dialog. The panel keeps its own controls
 * and values; the form only shows parameterText as a bold prompt, sizes itself around the panel
 * and records the button that was pressed. The layout runs top to bottom: the prompt, the panel at
 * y 32, then the buttons below the panel's bottom edge, with the client size taken from the
 * buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrawTools
{
    /// <summary>
    /// Modal dialog in which the parameters of a newly added action are entered. The panel writes
    /// into the action directly; the caller removes the action again on Annuleren.
    /// </summary>
    public class ActionParameterForm : Form
    {
        #region Fields

        /// <summary>
        /// Starts as Cancel, so closing by the title bar or Escape counts as cancelling. Finish
        /// overwrites it with the button pressed.
        /// </summary>
        public DialogResult dialogResult = DialogResult.Cancel;

        private ActionParametersPropertyArea parameterArea;
        private Label promptLabel;
        private Button okButton;
        private Button cancelButton;

        #endregion

        #region Constructor

        public ActionParameterForm(ActionParametersPropertyArea parameterAreaArg)
        {
            parameterArea = parameterAreaArg;
            SuspendLayout();
            Text = "Actie parameters";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            promptLabel = new Label
            {
                AutoSize = true,
                Location = new Point(12, 10),
                Font = new System.Drawing.Font(Font, FontStyle.Bold),
                Text = parameterArea.parameterText
            };
            Controls.Add(promptLabel);

            // The panel places its controls itself (DetermineControls); it grows to hold them all.
            Size needed = parameterArea.Size;
            foreach (Control c in parameterArea.Controls)
                needed = new Size(Math.Max(needed.Width, c.Right + 10), Math.Max(needed.Height, c.Bottom + 10));
            parameterArea.Size = needed;
            parameterArea.Location = new Point(6, 32);
            Controls.Add(parameterArea);

            okButton = new Button { Text = "OK", Size = new Size(85, 26) };
            cancelButton = new Button { Text = "Annuleren", Size = new Size(85, 26) };
            // The 6 px right margin matches the panel's left offset.
            int width = parameterArea.Right + 6;
            // The buttons are right-aligned. With a width of 266, Annuleren starts at 171 and OK
            // at 76.
            cancelButton.Location = new Point(width - 95, parameterArea.Bottom + 8);
            okButton.Location = new Point(cancelButton.Left - 95, cancelButton.Top);
            okButton.Click += (s, e) => Finish(DialogResult.OK);
            cancelButton.Click += (s, e) => Finish(DialogResult.Cancel);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            CancelButton = cancelButton;
            ClientSize = new Size(width, okButton.Bottom + 10);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Methods

        private void Finish(DialogResult resultArg)
        {
            // The field is set before Close, so the caller can still read the outcome after the
            // form has closed.
            dialogResult = resultArg;
            DialogResult = resultArg;
            Close();
        }

        #endregion
    }
}
