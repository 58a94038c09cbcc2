/*
 * Lets the user reorder and remove a cell's actions in a modal dialog without touching the cell
 * itself. It works on a copied list plus an index list, and Order reports the result for the
 * caller to apply. Each button edits _order, and FillList rebuilds the shown rows from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;

namespace AltaNex.NET
{
    /// <summary>
    /// "Acties beheren": lists the actions of a cell in execution order; actions can be moved
    /// up or down and removed. Order gives the kept actions as their old positions, e.g. "2,0".
    /// </summary>
    public class PageActionsForm : Form
    {
        /// <summary>
        /// Positions into _actions in display order, starting as 0..n-1. Example: with three
        /// actions, moving the last one up twice gives 2,0,1; removing the bottom row then gives
        /// 2,0.
        /// </summary>
        private readonly List<int> _order;
        /// <summary>
        /// Snapshot of the cell's actions, taken once and never changed. Every position in Order
        /// therefore refers to the list as it was when the dialog opened.
        /// </summary>
        private readonly List<DataStructure.Action> _actions;
        private readonly ListBox _list = new ListBox();

        public PageActionsForm(Cell cellArg)
        {
            _actions = cellArg.Actions.ToList();
            _order = Enumerable.Range(0, _actions.Count).ToList();

            Text = "Acties beheren - vak " + cellArg.CellNumber;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 300);

            _list.SetBounds(10, 10, 330, 280);
            _list.HorizontalScrollbar = true;
            Controls.Add(_list);

            AddButton("Omhoog", 10, (s, e) => Move(-1));
            AddButton("Omlaag", 45, (s, e) => Move(1));
            AddButton("Verwijderen", 80, (s, e) => RemoveSelected());
            Button ok = AddButton("OK", 220, null);
            ok.DialogResult = DialogResult.OK;
            Button cancel = AddButton("Annuleren", 255, null);
            cancel.DialogResult = DialogResult.Cancel;
            AcceptButton = ok;
            CancelButton = cancel;
            FillList(0);
        }

        public string Order
        {
            get { return string.Join(",", _order); }
        }

        private Button AddButton(string textArg, int topArg, EventHandler clickArg)
        {
            Button button = new Button() { Text = textArg, Bounds = new Rectangle(350, topArg, 100, 28) };
            if (clickArg != null) button.Click += clickArg;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Rebuilds every row from _order. selectArg is clamped to the last row, so removing the
        /// bottom row selects the new bottom row; an empty list selects nothing.
        /// </summary>
        private void FillList(int selectArg)
        {
            _list.Items.Clear();
            foreach (int index in _order)
            {
                DataStructure.Action action = _actions[index];
                string text = action.Type.GetDescription();
                // An action with a page name that resolves to a page shows that page's display
                // name; otherwise its raw parameters are shown.
                PageRef target = string.IsNullOrEmpty(action.PageName) || KMDCreate.Doc == null ? null : KMDCreate.Doc.docRefs.GetPageRef(action.PageName);
                if (target != null) text += ": " + target.PageShowName;
                else if (!string.IsNullOrEmpty(action.Parameters)) text += ": " + action.Parameters;
                _list.Items.Add(text);
            }
            if (_list.Items.Count > 0) _list.SelectedIndex = Math.Max(0, Math.Min(selectArg, _list.Items.Count - 1));
        }

        private void Move(int stepArg)
        {
            int index = _list.SelectedIndex;
            int target = index + stepArg;
            // Nothing happens with no selection, or with a move past either end (up from the first
            // row, down from the last).
            if (index < 0 || target < 0 || target >= _order.Count) return;
            int value = _order[index];
            _order[index] = _order[target];
            _order[target] = value;
            FillList(target);
        }

        private void RemoveSelected()
        {
            int index = _list.SelectedIndex;
            if (index < 0) return;
            // Only the position is dropped. The action stays in _actions but no longer appears in
            // Order.
            _order.RemoveAt(index);
            FillList(index);
        }
    }
}
