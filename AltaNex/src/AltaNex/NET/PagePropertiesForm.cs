/*
 * Edits a page's name, grid size, cell spacing and background colour through a separate object
 * holding those values. PageProperties is filled from the page, edited in PagePropertiesForm's
 * property grid, clamped by Limit and written back by ApplyTo. Record and Restore write and read
 * the same five values in the same order, so a recorded action can be replayed without the dialog.
 * Limit runs when OK is clicked and again in ApplyTo, so replayed values are clamped as well.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using AltaNex.NET.DataStructure;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET
{
    /// <summary>
    /// The editable properties of a page, shown in the page properties dialog. Grid size and cell
    /// spacing use the range editors, the colour the colour editor.
    /// </summary>
    public class PageProperties
    {
        /// <summary>
        /// Copies the page's current values, so edits in the grid change only this object until
        /// ApplyTo is called; a cancelled dialog leaves the page as it was.
        /// </summary>
        public PageProperties(Page pageArg)
        {
            Name = pageArg.Name;
            Columns = pageArg.Columns;
            Rows = pageArg.Rows;
            CellSpacing = pageArg.CellSpacing;
            Color = pageArg.Color;
        }

        [Category("Blad"), DisplayName("Naam"), Description("De naam van het blad.")]
        public string Name { get; set; }

        [Category("Raster"), DisplayName("Kolommen"), Description("Het aantal kolommen van het raster.")]
        [Editor(typeof(PageSizeEditor), typeof(UITypeEditor))]
        public int Columns { get; set; }

        [Category("Raster"), DisplayName("Rijen"), Description("Het aantal rijen van het raster.")]
        [Editor(typeof(PageSizeEditor), typeof(UITypeEditor))]
        public int Rows { get; set; }

        [Category("Raster"), DisplayName("Vakafstand"), Description("De ruimte tussen de vakken in beeldpunten.")]
        [Editor(typeof(CellSpacingEditor), typeof(UITypeEditor))]
        public int CellSpacing { get; set; }

        [Category("Uiterlijk"), DisplayName("Achtergrondkleur"), Description("De achtergrondkleur van het blad.")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color Color { get; set; }

        /// <summary>
        /// Keeps the values inside the limits of the editors.
        /// </summary>
        public void Limit()
        {
            // Clamps by taking the smaller of the value and the maximum, then the larger of that
            // and the minimum: a value above MaxGridSize becomes MaxGridSize, one below
            // MinGridSize becomes MinGridSize, and one inside the range is kept.
            Columns = Math.Max(DataStructure.Common.MinGridSize, Math.Min(DataStructure.Common.MaxGridSize, Columns));
            Rows = Math.Max(DataStructure.Common.MinGridSize, Math.Min(DataStructure.Common.MaxGridSize, Rows));
            CellSpacing = Math.Max(DataStructure.Common.MinCellSpacing, Math.Min(DataStructure.Common.MaxCellSpacing, CellSpacing));
            // Record calls Replace on the name, which throws on null, so a cleared name becomes an
            // empty string.
            if (Name == null) Name = string.Empty;
        }

        public void Record()
        {
            // Writes five parameters in a fixed order: name, columns, rows, spacing and colour.
            // Restore must read them in this same order. Two characters in the name are
            // substituted before it is stored.
            UserAction.RecordParameter(Name.Replace("¸", ",").Replace("~", "-"));
            UserAction.RecordParameter(Columns.ToString());
            UserAction.RecordParameter(Rows.ToString());
            UserAction.RecordParameter(CellSpacing.ToString());
            // The colour is stored as its ARGB integer, so alpha is kept and Color.FromArgb in
            // Restore can rebuild it.
            UserAction.RecordParameter(Color.ToArgb().ToString());
        }

        public void Restore()
        {
            Name = UserAction.PlayParameter();
            // Convert.ToInt32 throws if the recorded text is not a number, so the played
            // parameters must line up with Record's order.
            Columns = Convert.ToInt32(UserAction.PlayParameter());
            Rows = Convert.ToInt32(UserAction.PlayParameter());
            CellSpacing = Convert.ToInt32(UserAction.PlayParameter());
            Color = Color.FromArgb(Convert.ToInt32(UserAction.PlayParameter()));
        }

        /// <summary>
        /// Writes the values to the page; a new grid size or spacing lays the page out again.
        /// </summary>
        public void ApplyTo(Page pageArg)
        {
            // Clamping first means the comparison and SetGrid below see limited values, also when
            // they came from Restore.
            Limit();
            pageArg.Name = Name;
            pageArg.Color = Color;
            // The comparison runs after clamping, so a value clamped back to the page's current
            // size counts as unchanged and skips SetGrid.
            if (Columns != pageArg.Columns || Rows != pageArg.Rows || CellSpacing != pageArg.CellSpacing)
                pageArg.SetGrid(Columns, Rows, CellSpacing);
            // Both the page and the open set are flagged as changed, even when no value differs.
            pageArg._hasChanged = true;
            if (KMDCreate.Doc != null) KMDCreate.Doc._hasChanged = true;
        }
    }

    /// <summary>
    /// "Blad instellen": a property grid over the page properties with OK and Annuleren.
    /// </summary>
    public class PagePropertiesForm : Form
    {
        private readonly PageProperties _properties;

        public PagePropertiesForm(PageProperties propertiesArg)
        {
            _properties = propertiesArg;
            Text = "Blad instellen";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 300);

            PropertyGrid grid = new PropertyGrid();
            grid.SetBounds(8, 8, 344, 246);
            grid.ToolbarVisible = false;
            grid.HelpVisible = true;
            grid.PropertySort = PropertySort.Categorized;
            grid.SelectedObject = _properties;
            Controls.Add(grid);

            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(176, 262, 84, 28) };
            Button cancel = new Button() { Text = "Annuleren", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(268, 262, 84, 28) };
            // The clamping runs before the dialog closes with OK, so the caller reads limited
            // values.
            ok.Click += (s, e) => _properties.Limit();
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
