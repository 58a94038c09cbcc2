using System;
using System.Windows.Forms;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Base of the controls the property editors show: the CloseRequested / Result contract.
    /// The control is shown in a holder form (modal editors), a drop-down or a DialogUCContainerForm.
    /// </summary>
    public class EditorUserControl : UserControl
    {
        #region Fields

        public delegate void CloseRequestedHandler();

        /// <summary>
        /// Raised when the user finished with OK or Annuleren.
        /// </summary>
        public event CloseRequestedHandler CloseRequested;

        private Form _hostForm = null;
        private bool _finished = false;

        #endregion

        #region Properties

        /// <summary>
        /// OK when the user accepted the value; Cancel when cancelled or the host was closed otherwise.
        /// </summary>
        public DialogResult Result { get; set; }

        /// <summary>
        /// The Result an edit starts with, each time the control is put into a new host form.
        /// </summary>
        protected virtual DialogResult InitialResult
        {
            get { return DialogResult.None; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ends the edit: sets Result, raises CloseRequested and closes a modal host form.
        /// </summary>
        protected void Finish(DialogResult resultArg)
        {
            _finished = true;
            if (resultArg == DialogResult.OK) Result = resultArg;
            else OnEditAborted();
            if (CloseRequested != null) CloseRequested();
            Form form = FindForm();
            if (form != null && form.Modal && form.Visible && !(form is DrawTools.DialogUCContainerForm))
                form.DialogResult = Result;
        }

        /// <summary>
        /// Called when the control enters a new host form: a new edit starts.
        /// </summary>
        protected virtual void OnEditStarted()
        {
        }

        /// <summary>
        /// Called on Annuleren, or when the host form closes without OK or Annuleren of this control.
        /// </summary>
        protected virtual void OnEditAborted()
        {
            Result = DialogResult.Cancel;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Form form = FindForm();
            if (form == _hostForm) return;
            if (_hostForm != null) _hostForm.FormClosing -= HostForm_FormClosing;
            _hostForm = form;
            if (_hostForm == null) return;
            _hostForm.FormClosing += HostForm_FormClosing;
            _finished = false;
            Result = InitialResult;
            OnEditStarted();
        }

        private void HostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_finished)
            {
                _finished = true;
                OnEditAborted();
            }
        }

        /// <summary>
        /// Creates an OK or Annuleren button that finishes the edit with resultArg.
        /// </summary>
        protected Button CreateFinishButton(DialogResult resultArg, int xArg, int yArg)
        {
            Button button = new Button
            {
                Text = resultArg == DialogResult.OK ? "OK" : "Annuleren",
                Location = new System.Drawing.Point(xArg, yArg),
                Size = new System.Drawing.Size(75, 23),
                UseVisualStyleBackColor = true
            };
            button.Click += (sender, e) => Finish(resultArg);
            Controls.Add(button);
            return button;
        }

        #endregion
    }
}
