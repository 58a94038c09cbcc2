/*
 * Edits a DomoticaCANSendRelay through two enum combo boxes, for relay and function, and a 0..255
 * module ID box. Assigning the property loads the values into the controls with _loading set, so
 * that loading does not count as a user change. Each user change copies all three controls back
 * into _relay and sets Result to OK. Enter and Escape end the edit through the base class Finish.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET.PropertyEditors
{
    /// <summary>
    /// Chooses relay, module ID and relay function of a CAN relay action. Edits live on a copy;
    /// any change makes Result OK, Enter confirms and Escape cancels.
    /// </summary>
    public class DomoticaCANSendRelayEditorUserControl : EditorUserControl
    {
        #region Fields

        /// <summary>
        /// A combo box entry that shows the description of an enum value.
        /// </summary>
        private class EnumItem
        {
            public Enum Value;
            /// <summary>
            /// The combo box shows the enum value's description instead of its identifier.
            /// </summary>
            public override string ToString() { return Value.GetDescription(); }
        }

        private ComboBox cmbRelay;
        private NumericUpDown numID;
        private ComboBox cmbFunction;
        /// <summary>
        /// Starts as a new relay setting, so the getter never returns null, even before a value is
        /// assigned.
        /// </summary>
        private DomoticaCANSendRelay _relay = new DomoticaCANSendRelay();
        /// <summary>
        /// Set while the property setter fills the controls. This keeps the resulting
        /// SelectedIndexChanged and ValueChanged events from writing back or marking the edit OK.
        /// </summary>
        private bool _loading = false;

        #endregion

        public DomoticaCANSendRelayEditorUserControl()
        {
            SuspendLayout();
            cmbRelay = CreateCombo(typeof(DomoticaCANSendRelay.CANRelay), 6);
            numID = new NumericUpDown { Minimum = 0, Maximum = 255, Location = new Point(100, 35), Size = new Size(60, 20) };
            numID.ValueChanged += Value_Changed;
            cmbFunction = CreateCombo(typeof(DomoticaCANSendRelay.CANRelayFunction), 64);
            Controls.AddRange(new Control[] { CreateLabel("Relais", 6), cmbRelay, CreateLabel("Module ID", 35), numID, CreateLabel("Functie", 64), cmbFunction });
            Name = "DomoticaCANSendRelayEditorUserControl";
            Size = new Size(270, 92);
            ResumeLayout(false);
        }

        #region Properties

        /// <summary>
        /// The edited relay setting (a copy of the value given; null gives a new one).
        /// </summary>
        public DomoticaCANSendRelay DomoticaCANSendRelay
        {
            get { return _relay; }
            set
            {
                _relay = value != null ? (DomoticaCANSendRelay)value.Clone() : new DomoticaCANSendRelay();
                // Result is reset on every load; only a later user change makes it OK.
                Result = DialogResult.None;
                _loading = true;
                SelectValue(cmbRelay, _relay.Relay);
                numID.Value = _relay.ID;
                SelectValue(cmbFunction, _relay.RelayFunction);
                _loading = false;
            }
        }

        #endregion

        #region Methods

        private static Label CreateLabel(string textArg, int yArg)
        {
            return new Label { Text = textArg, AutoSize = true, Location = new Point(6, yArg + 3) };
        }

        private ComboBox CreateCombo(Type enumTypeArg, int yArg)
        {
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, yArg), Size = new Size(160, 21) };
            foreach (Enum value in Enum.GetValues(enumTypeArg)) combo.Items.Add(new EnumItem { Value = value });
            combo.SelectedIndexChanged += Value_Changed;
            return combo;
        }

        private static void SelectValue(ComboBox comboArg, Enum valueArg)
        {
            // If no item matches, the previous selection is kept. Equals requires both the same
            // enum type and the same value.
            foreach (EnumItem item in comboArg.Items)
                if (item.Value.Equals(valueArg)) comboArg.SelectedItem = item;
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            // Ignored during loading; otherwise all three controls are read, not just the sender.
            if (_loading) return;
            // With no selection the stored value is left unchanged.
            if (cmbRelay.SelectedItem != null) _relay.Relay = (DomoticaCANSendRelay.CANRelay)((EnumItem)cmbRelay.SelectedItem).Value;
            _relay.ID = (byte)numID.Value;
            if (cmbFunction.SelectedItem != null) _relay.RelayFunction = (DomoticaCANSendRelay.CANRelayFunction)((EnumItem)cmbFunction.SelectedItem).Value;
            // Any change counts as accepted, even if the user restores the original values.
            Result = DialogResult.OK;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Exact key match: Enter with a modifier such as Shift does not finish the edit.
            if (keyData == Keys.Enter || keyData == Keys.Escape)
                Finish(keyData == Keys.Enter ? DialogResult.OK : DialogResult.Cancel);
            // The key still goes to the base handling after finishing, so the usual dialog key
            // processing runs as well.
            return base.ProcessDialogKey(keyData);
        }

        #endregion
    }
}
