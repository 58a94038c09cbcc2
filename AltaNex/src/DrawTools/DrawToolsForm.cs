/*
 * Hosts a modal dialog that edits a copy of one cell and writes it back on OK, or, in ThemeEdit
 * mode, edits working copies of the library themes on a sample cell. The draw area shows the cell
 * and raises SelectionChanged, which rebuilds the stacked property panels below it for the
 * selected element, or for the cell's background and border when nothing is selected. The actions
 * list swaps those panels for a parameters panel of one action. Closing panels collects their
 * modification flags. OK turns those flags into inheritance and theme-change decisions before
 * ApplyToCells or SaveThemes runs, while closing without OK releases the image references raised
 * for added pictures.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.DataStructure;
using Action = AltaNex.NET.DataStructure.Action;

namespace DrawTools
{
    /// <summary>
    /// The cell editor (elements, actions and properties of a copy of one cell, written back on OK)
    /// and, in ThemeEdit mode, the theme editor for the library themes (Themes.xml).
    /// </summary>
    public class DrawToolsForm : Form
    {
        #region Fields

        /// <summary>
        /// Chooses the dialog title, the toolbar contents and whether layout editing, the actions
        /// box, the property grid and the theme combo exist; it is set before InitializeComponent
        /// runs.
        /// </summary>
        public EditMode editMode;

        /// <summary>
        /// The cell being edited. It is changed only in ApplyToCells, so closing without OK leaves
        /// it as it was; it is null in ThemeEdit mode.
        /// </summary>
        private Cell origCell;
        private PageForm pageForm;
        private Cell editCell;
        private Size cellSize;

        private ToolStrip toolStrip;
        private readonly Dictionary<DrawToolType, ToolStripButton> toolButtons = new Dictionary<DrawToolType, ToolStripButton>();
        private Panel drawPanel;
        private DrawArea drawArea;
        private GroupBox actionsGroupBox;
        private PropertyGrid cellPropertyGrid;
        private ListBox actionsLB;
        private ComboBox actionTypeCmb;
        private Label actionPromptLbl;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// Top of the first property panel, just below the draw panel, which ends at 40 + 300 =
        /// 340.
        /// </summary>
        private const int HostTop = 350;
        private readonly List<PropertyArea> propertyAreas = new List<PropertyArea>();
        private TextPropertyArea captionArea = null;
        /// <summary>
        /// Index of the action whose parameters are shown, or -1 when none is; it stops the list
        /// handler from rebuilding the same panel twice.
        /// </summary>
        private int shownActionIndex = -1;

        // Image files whose reference count was raised to show a newly added picture.
        private readonly List<string> addedImageFiles = new List<string>();
        /// <summary>
        /// The inherited flags record whether the cell had no own background or border when the
        /// dialog opened. The modified flags record whether a panel or the grid changed them; OK
        /// combines both to decide whether to null them again.
        /// </summary>
        private bool backgroundInherited, borderInherited, backgroundModified, borderModified;

        // Theme editing: working copies by name, names removed, and the theme on screen.
        private ToolStripComboBox themeCmb;
        /// <summary>
        /// Keyed by theme name and filled with clones of the library themes, so nothing reaches the
        /// library until SaveThemes.
        /// </summary>
        private Dictionary<string, Theme> themes;
        private readonly List<string> deletedThemes = new List<string>();
        private readonly HashSet<string> changedThemes = new HashSet<string>();
        private string currentTheme = null;

        #endregion

        #region Constructor

        /// <summary>
        /// cellArg and pageFormArg are null in ThemeEdit mode.
        /// </summary>
        public DrawToolsForm(Cell cellArg, PageForm pageFormArg, EditMode editModeArg)
        {
            origCell = cellArg;
            pageForm = pageFormArg;
            editMode = editModeArg;
            InitializeComponent();

            if (editMode == EditMode.ThemeEdit)
                InitThemeEdit();
            else
            {
                // The copy is edited so Annuleren needs no undo. The inherited flags must be read
                // before ShowCell, because ShowPropertyAreas fills a null background or border
                // with a clone of the resolved value.
                editCell = new Cell(origCell);
                cellSize = editCell.GetCellSize();
                backgroundInherited = editCell.Background == null;
                borderInherited = editCell.Border == null;
                ShowCell();
                FillActionList();
                // In the property modes the cell's (or the selected element's) properties are also
                // shown in a grid, which opens the property editors on their values.
                if (!IsLayoutEdit)
                {
                    // Sits where the actions box would be; that box is hidden outside the layout
                    // modes, so the two never show together.
                    cellPropertyGrid = new PropertyGrid { Location = actionsGroupBox.Location, Size = new Size(300, 610), ToolbarVisible = false, SelectedObject = editCell };
                    cellPropertyGrid.PropertyValueChanged += cellPropertyGrid_PropertyValueChanged;
                    Controls.Add(cellPropertyGrid);
                }
            }
        }

        /// <summary>
        /// A grid edit of Background or Border counts as a modification, so OK keeps it even if the
        /// cell inherited that value. The panels are rebuilt so they show the new values.
        /// </summary>
        private void cellPropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            string name = e.ChangedItem.PropertyDescriptor != null ? e.ChangedItem.PropertyDescriptor.Name : null;
            backgroundModified |= name == "Background";
            borderModified |= name == "Border";
            ShowPropertyAreas();
            drawArea.Refresh();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passes through the zoom the draw area was given in ShowCell.
        /// </summary>
        public int cellZoomFactor
        {
            get { return drawArea.cellZoomFactor; }
        }

        /// <summary>
        /// True in the two modes where elements can be added, moved and deleted and where actions
        /// are shown; the remaining non-theme modes only change properties.
        /// </summary>
        private bool IsLayoutEdit
        {
            get { return editMode == EditMode.CellEdit || editMode == EditMode.CellEditTouch; }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Builds all controls in code; only the draw tools go into toolButtons, because Afbeelding
        /// and Verwijderen are one-shot commands. The Vak button selects nothing, which makes
        /// ShowPropertyAreas show the cell's background and border panels. The action types are the
        /// user-choosable names of ActionType, parsed back into enum values.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            switch (editMode)
            {
                case EditMode.ThemeEdit: Text = "Thema's bewerken"; break;
                case EditMode.CellPropertyEdit: Text = "Vak eigenschappen"; break;
                case EditMode.CellRangePropertyEdit: Text = "Eigenschappen van de geselecteerde vakken"; break;
                case EditMode.CellAllPropertyEdit: Text = "Eigenschappen van alle vakken"; break;
                case EditMode.InputAreaPropertyEdit: Text = "Venster eigenschappen"; break;
                default: Text = "Vak bewerken"; break;
            }
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(910, 700);

            toolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            if (editMode == EditMode.CellEditTouch)
                toolStrip.Font = new System.Drawing.Font(Font.FontFamily, 13f);
            if (editMode == EditMode.ThemeEdit)
            {
                themeCmb = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(200, 23) };
                themeCmb.SelectedIndexChanged += themeCmb_SelectedIndexChanged;
                toolStrip.Items.Add(new ToolStripLabel("Thema:"));
                toolStrip.Items.Add(themeCmb);
                toolStrip.Items.Add(new ToolStripButton("Nieuw thema", null, newThemeButton_Click));
                toolStrip.Items.Add(new ToolStripButton("Verwijder thema", null, deleteThemeButton_Click));
            }
            else if (IsLayoutEdit)
            {
                AddToolButton("Selecteren", DrawToolType.Pointer);
                toolStrip.Items.Add(new ToolStripButton("Afbeelding", null, pictureButton_Click));
                AddToolButton("Tekst", DrawToolType.Text);
                AddToolButton("Rechthoek", DrawToolType.Rectangle);
                AddToolButton("Afgeronde rechthoek", DrawToolType.RoundedRectangle);
                AddToolButton("Ellips", DrawToolType.Ellipse);
                AddToolButton("Lijn", DrawToolType.Line);
                toolStrip.Items.Add(new ToolStripSeparator());
                toolStrip.Items.Add(new ToolStripButton("Verwijderen", null, (s, e) => drawArea.DeleteSelected()));
                toolStrip.Items.Add(new ToolStripButton("Vak", null, (s, e) => drawArea.Select(null)) { ToolTipText = "Achtergrond en rand van het vak" });
            }
            else
                toolStrip.Items.Add(new ToolStripLabel("Kies een element om de eigenschappen ervan te wijzigen; klik naast de elementen voor achtergrond en rand."));

            drawPanel = new Panel
            {
                Location = new Point(8, 40),
                Size = new Size(586, 300),
                AutoScroll = true,
                BorderStyle = BorderStyle.Fixed3D,
                BackColor = Color.DarkGray
            };
            drawArea = new DrawArea { Owner = this, AllowLayoutEdit = IsLayoutEdit };
            drawArea.SelectionChanged += drawArea_SelectionChanged;
            drawArea.Modified += (s, e) => UpdateToolButtons();
            drawPanel.Controls.Add(drawArea);
            drawPanel.Resize += (s, e) => CenterDrawArea();

            actionsGroupBox = new GroupBox { Text = "Acties", Location = new Point(602, 36), Size = new Size(300, 304), Visible = IsLayoutEdit };
            actionsLB = new ListBox { Location = new Point(10, 20), Size = new Size(280, 200), IntegralHeight = false };
            actionsLB.SelectedIndexChanged += actionsLB_SelectedIndexChanged;
            actionTypeCmb = new ComboBox { Location = new Point(10, 230), Size = new Size(280, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (string name in Extensions.GetUserChoosableValues(typeof(ActionType)))
                actionTypeCmb.Items.Add(new ActionTypeItem((ActionType)Enum.Parse(typeof(ActionType), name)));
            if (actionTypeCmb.Items.Count > 0)
                actionTypeCmb.SelectedIndex = 0;
            Button addActionButton = new Button { Text = "Toevoegen", Location = new Point(10, 262), Size = new Size(100, 26) };
            Button removeActionButton = new Button { Text = "Verwijderen", Location = new Point(120, 262), Size = new Size(100, 26) };
            addActionButton.Click += addActionButton_Click;
            removeActionButton.Click += removeActionButton_Click;
            actionsGroupBox.Controls.AddRange(new Control[] { actionsLB, actionTypeCmb, addActionButton, removeActionButton });

            actionPromptLbl = new Label { Location = new Point(14, HostTop), AutoSize = true, Visible = false };
            actionPromptLbl.Font = new System.Drawing.Font(Font, FontStyle.Bold);

            okButton = new Button { Text = "OK", Size = new Size(90, 28), Location = new Point(712, 662) };
            cancelButton = new Button { Text = "Annuleren", Size = new Size(90, 28), Location = new Point(810, 662) };
            okButton.Click += okButton_Click;
            cancelButton.Click += (s, e) => Close();
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { toolStrip, drawPanel, actionsGroupBox, actionPromptLbl, okButton, cancelButton });
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Registers the button under its tool, so UpdateToolButtons can check exactly the one
        /// matching drawArea.ActiveTool.
        /// </summary>
        private void AddToolButton(string textArg, DrawToolType toolArg)
        {
            ToolStripButton button = new ToolStripButton(textArg, null, (s, e) =>
            {
                drawArea.ActiveTool = toolArg;
                UpdateToolButtons();
            });
            toolButtons[toolArg] = button;
            toolStrip.Items.Add(button);
        }

        /// <summary>
        /// Called after every tool change or draw area modification, so the checked button follows
        /// the draw area's active tool.
        /// </summary>
        private void UpdateToolButtons()
        {
            foreach (KeyValuePair<DrawToolType, ToolStripButton> pair in toolButtons)
                pair.Value.Checked = pair.Key == drawArea.ActiveTool;
        }

        /// <summary>
        /// Shows editCell in the draw area at the largest whole zoom that fits the panel.
        /// </summary>
        private void ShowCell()
        {
            // The 8 pixels leave a margin, and Math.Max(1, ...) guards against a zero-sized cell
            // and keeps the zoom at least 1. Example: a 100 x 60 cell in a 580 x 296 client area
            // gives min(572/100, 288/60) = min(5, 4) = 4.
            int zoom = Math.Max(1, Math.Min((drawPanel.ClientSize.Width - 8) / Math.Max(1, cellSize.Width),
                (drawPanel.ClientSize.Height - 8) / Math.Max(1, cellSize.Height)));
            drawArea.SetCell(editCell, cellSize, zoom);
            CenterDrawArea();
            UpdateToolButtons();
            ShowPropertyAreas();
        }

        private void CenterDrawArea()
        {
            // Clamped at 0 so a draw area larger than the panel starts at the top-left and the
            // panel's AutoScroll reaches all of it.
            drawArea.Location = new Point(Math.Max(0, (drawPanel.ClientSize.Width - drawArea.Width) / 2),
                Math.Max(0, (drawPanel.ClientSize.Height - drawArea.Height) / 2));
        }

        #endregion

        #region Property areas

        /// <summary>
        /// Every property change goes through here before panels are replaced, because the
        /// madeModification flags are read just before the panels are disposed and would otherwise
        /// be lost. It also resets the action prompt, the caption panel and shownActionIndex, since
        /// all of them belong to the closed panels.
        /// </summary>
        private void ClosePropertyAreas()
        {
            foreach (PropertyArea area in propertyAreas)
            {
                if (area is BackgroundPropertyArea)
                    backgroundModified |= area.madeModification;
                if (area is BorderPropertyArea)
                    borderModified |= area.madeModification;
                // A change counts against the theme shown now; callers that switch themes close
                // the panels before currentTheme changes.
                if (area.madeModification && currentTheme != null)
                    changedThemes.Add(currentTheme);
                // Nested panels are closed depth-first before their host, so inner ones close
                // before the outer one.
                CloseNested(area);
                area.Close();
                Controls.Remove(area);
                area.Dispose();
            }
            propertyAreas.Clear();
            actionPromptLbl.Visible = false;
            captionArea = null;
            shownActionIndex = -1;
        }

        /// <summary>
        /// Recurses into every child, not only PropertyArea children, so panels held inside plain
        /// container controls are reached too.
        /// </summary>
        private static void CloseNested(Control controlArg)
        {
            // A closing panel leaves its parent, so the children are walked over a copy.
            Control[] children = new Control[controlArg.Controls.Count];
            controlArg.Controls.CopyTo(children, 0);
            foreach (Control child in children)
            {
                CloseNested(child);
                if (child is PropertyArea)
                    ((PropertyArea)child).Close();
            }
        }

        /// <summary>Stacks the panels below the draw area, as direct children of this form.</summary>
        private void AddPropertyArea(PropertyArea areaArg)
        {
            // Example: with the prompt visible the first panel goes at 370; if a panel already
            // ends at 500, the next one goes at 502.
            int top = actionPromptLbl.Visible ? HostTop + 20 : HostTop;
            foreach (PropertyArea area in propertyAreas)
                top = Math.Max(top, area.Bottom + 2);
            areaArg.Location = new Point(8, top);
            propertyAreas.Add(areaArg);
            Controls.Add(areaArg);
        }

        /// <summary>
        /// The panels for the selected element, or for the cell's background and border when nothing
        /// is selected.
        /// </summary>
        private void ShowPropertyAreas()
        {
            // Rebuilds from scratch on every selection or value change. In ThemeEdit mode with no
            // theme chosen the panel area stays empty.
            ClosePropertyAreas();
            if (editMode == EditMode.ThemeEdit && currentTheme == null)
                return;
            DrawObject selected = drawArea.Selected;
            // Panels that are not in a layout mode get CellPropertyEdit, which the picture panel
            // receives below.
            EditMode areaMode = IsLayoutEdit ? editMode : EditMode.CellPropertyEdit;
            if (cellPropertyGrid != null)
                cellPropertyGrid.SelectedObject = selected != null ? (object)selected.KMDElement : editCell;
            if (selected == null)
            {
                // The panels need an object to edit, so an inherited value is replaced by a clone
                // of the resolved one. OK sets it back to null if it stayed unmodified.
                if (editCell.Background == null)
                    editCell.Background = (Background)editCell.GetBackground().Clone();
                if (editCell.Border == null)
                    editCell.Border = (Border)editCell.GetBorder().Clone();
                AddPropertyArea(new BackgroundPropertyArea(editCell.Background, drawArea));
                AddPropertyArea(new BorderPropertyArea(editCell.Border, drawArea));
                // In ThemeEdit mode the first draw object is the sample text made in
                // InitThemeEdit, so its text settings are shown along with the background and
                // border.
                if (editMode == EditMode.ThemeEdit && drawArea.DrawObjects.Count > 0)
                    AddPropertyArea(new TextPropertyArea(drawArea, (DrawRectangle)drawArea.DrawObjects[0], editCell, true));
            }
            else if (selected is DrawLine)
                AddPropertyArea(new CellLinePropertyArea(drawArea, (DrawLine)selected));
            else if (selected is DrawEllipse)
                AddPropertyArea(new CellEllipsPropertyArea(drawArea, (DrawRectangle)selected));
            else if (selected.KMDElement.Type == ElementType.Rectangle || selected.KMDElement.Type == ElementType.RoundedRectangle)
                AddPropertyArea(new CellRectanglePropertyArea(drawArea, (DrawRectangle)selected));
            else if (selected.KMDElement.IsText)
                AddPropertyArea(new TextPropertyArea(drawArea, (DrawRectangle)selected, editCell, !IsLayoutEdit));
            else if (selected.KMDElement.IsPicture)
            {
                AddPropertyArea(new CellPicturePropertyArea(editCell, drawArea, (DrawRectangle)selected, selected.KMDElement.Type, areaMode));
                // The caption panel appears only in the two modes that show text above or below
                // the picture.
                PictureMode mode = selected.KMDElement.GetPictureMode();
                UpdatePictureTextPropertyArea(mode == PictureMode.TextAbovePicture || mode == PictureMode.TextBelowPicture,
                    (DrawRectangle)selected);
            }
        }

        /// <summary>
        /// Shows (or hides) the caption panel under the picture panel of drawRectangleArg.
        /// </summary>
        public void UpdatePictureTextPropertyArea(bool showArg, DrawRectangle drawRectangleArg)
        {
            // The old caption panel is also taken out of propertyAreas, so the stacking in
            // AddPropertyArea no longer counts its Bottom.
            if (captionArea != null)
            {
                propertyAreas.Remove(captionArea);
                captionArea.Close();
                Controls.Remove(captionArea);
                captionArea.Dispose();
                captionArea = null;
            }
            // A null rectangle only hides the caption, which lets callers pass false with no
            // element.
            if (showArg && drawRectangleArg != null)
            {
                captionArea = new TextPropertyArea(drawArea, drawRectangleArg, editCell, !IsLayoutEdit);
                AddPropertyArea(captionArea);
            }
        }

        /// <summary>
        /// Opens the text settings of a text element or of a picture's caption.
        /// </summary>
        public void EditTextProperties(DrawRectangle drawRectangleArg, EditMode editModeArg)
        {
            // Selecting first aligns the panels with the element before they are searched.
            if (drawArea.Selected != drawRectangleArg)
                drawArea.Select(drawRectangleArg);
            // Matches on the model element rather than the panel's draw object, so a text panel of
            // the same element is found whichever way it was made.
            TextPropertyArea textArea = propertyAreas.Find(a => a is TextPropertyArea && a.KMDElement == drawRectangleArg.KMDElement) as TextPropertyArea;
            // No text panel exists for a picture whose caption is hidden, so one is shown as a
            // caption panel and focused.
            if (textArea == null)
            {
                UpdatePictureTextPropertyArea(true, drawRectangleArg);
                textArea = captionArea;
            }
            textArea.Focus();
        }

        /// <summary>
        /// Choosing an element clears the action selection; that clear reaches the list handler
        /// with index -1, which returns at once.
        /// </summary>
        private void drawArea_SelectionChanged(object sender, EventArgs e)
        {
            if (actionsLB.SelectedIndex >= 0 && drawArea.Selected != null)
                actionsLB.ClearSelected();
            ShowPropertyAreas();
        }

        #endregion

        #region Elements

        /// <summary>
        /// Does nothing without an open document, because AddPicture needs the document's image
        /// references. The dialog starts in the last image folder when that folder still exists.
        /// </summary>
        private void pictureButton_Click(object sender, EventArgs e)
        {
            if (KMDCreate.Doc == null)
                return;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Afbeelding invoegen";
                dialog.Filter = "Afbeeldingen|*.bmp;*.jpg;*.jpeg;*.gif;*.png|Alle bestanden|*.*";
                if (!string.IsNullOrEmpty(KMDCreate.CurrentImageDirectory) && Directory.Exists(KMDCreate.CurrentImageDirectory))
                    dialog.InitialDirectory = KMDCreate.CurrentImageDirectory;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddPicture(dialog.FileName);
            }
        }

        /// <summary>
        /// Adds the picture file to the edited cell as a selected picture element.
        /// </summary>
        public void AddPicture(string fileArg)
        {
            // Remembered so the next picture dialog opens in the same folder.
            KMDCreate.CurrentImageDirectory = Path.GetDirectoryName(fileArg);
            // The picture is copied into the set now so it can be shown; the count raised here is
            // given back on OK or Annuleren.
            string uniqueName = string.Empty;
            // Any failure while reading or copying the image ends in an empty name, which the
            // check below reports as a warning.
            try
            {
                uniqueName = KMDCreate.Doc.docRefs.IncrImageRefCount(fileArg, true);
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(uniqueName))
            {
                MessageBox.Show(this, "De afbeelding kon niet worden ingelezen.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Recorded per added file, so the raised count is given back once for each added
            // picture, whether the dialog ends with OK or without it.
            addedImageFiles.Add(fileArg);
            Element element = new Element(editCell);
            element.Type = ElementType.PictureFromFile;
            element._ImageFileName = fileArg;
            element._ImageUniqueName = uniqueName;
            element.Text = Path.GetFileNameWithoutExtension(fileArg);
            // The picture starts covering the whole cell at its unzoomed size. The pointer tool is
            // then set so the new element can be moved right away.
            element.boundingBox = new Rectangle(Point.Empty, cellSize);
            drawArea.ActiveTool = DrawToolType.Pointer;
            drawArea.Select(drawArea.AddElement(element));
            UpdateToolButtons();
        }

        #endregion

        #region Actions

        /// <summary>An action type in the type list, shown by its Dutch description.</summary>
        private class ActionTypeItem
        {
            public readonly ActionType Type;

            public ActionTypeItem(ActionType typeArg)
            {
                Type = typeArg;
            }

            /// <summary>
            /// The combo box shows items through ToString, so the list displays each type's
            /// description.
            /// </summary>
            public override string ToString()
            {
                return Type.GetDescription();
            }
        }

        /// <summary>
        /// Rebuilds the list texts, for example after parameters change, as "n. description
        /// parameters" with n starting at 1.
        /// </summary>
        private void FillActionList()
        {
            int selectedIndex = actionsLB.SelectedIndex;
            // Detached while rebuilding so clearing and restoring the items does not rebuild the
            // parameters panel.
            actionsLB.SelectedIndexChanged -= actionsLB_SelectedIndexChanged;
            actionsLB.Items.Clear();
            for (int i = 0; i < editCell.Actions.Count; i++)
                actionsLB.Items.Add((i + 1) + ". " + editCell.Actions[i].Type.GetDescription() + " " + editCell.Actions[i].Parameters);
            // A former -1 is restored as -1. An index past a shortened list is dropped.
            if (selectedIndex < actionsLB.Items.Count)
                actionsLB.SelectedIndex = selectedIndex;
            actionsLB.SelectedIndexChanged += actionsLB_SelectedIndexChanged;
        }

        /// <summary>
        /// Shows the parameters panel of the chosen action in place of the element panels.
        /// </summary>
        private void actionsLB_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = actionsLB.SelectedIndex;
            // Also catches the same selection coming back through FillActionList, Leave or a
            // repeated click, which would otherwise rebuild the panel being edited.
            if (index < 0 || index == shownActionIndex)
                return;
            // Detached so deselecting does not trigger ShowPropertyAreas, which would add
            // background and border panels next to the action panel.
            drawArea.SelectionChanged -= drawArea_SelectionChanged;
            drawArea.Select(null);
            drawArea.SelectionChanged += drawArea_SelectionChanged;
            // ClosePropertyAreas resets shownActionIndex, which is set again at the end.
            ClosePropertyAreas();
            FillActionList();
            if (Action.HasParameters(editCell.Actions[index].Type))
            {
                ActionParametersPropertyArea area = new ActionParametersPropertyArea(index, editCell);
                // The prompt is made visible before AddPropertyArea so the panel is placed 20
                // pixels lower, under the label.
                actionPromptLbl.Text = area.parameterText;
                actionPromptLbl.Visible = true;
                AddPropertyArea(area);
                // The panel lays out its controls for the action type; let it grow to hold them.
                foreach (Control c in area.Controls)
                    area.Height = Math.Max(area.Height, c.Bottom + 6);
                // When focus leaves the panel, the list is refilled so its line shows the edited
                // parameters.
                area.Leave += (s, ev) => FillActionList();
            }
            shownActionIndex = index;
        }

        /// <summary>
        /// The new action is appended and selected, which opens its parameters panel through the
        /// list handler when its type has parameters.
        /// </summary>
        private void addActionButton_Click(object sender, EventArgs e)
        {
            ActionTypeItem item = actionTypeCmb.SelectedItem as ActionTypeItem;
            if (item == null)
                return;
            Action action = new Action(editCell);
            action.Type = item.Type;
            editCell.Actions.Add(action);
            FillActionList();
            actionsLB.SelectedIndex = editCell.Actions.Count - 1;
        }

        /// <summary>
        /// Panels are closed while the index still points at the action they were built for.
        /// Afterwards the element or cell panels are shown again.
        /// </summary>
        private void removeActionButton_Click(object sender, EventArgs e)
        {
            int index = actionsLB.SelectedIndex;
            if (index < 0)
                return;
            ClosePropertyAreas();
            editCell.Actions.RemoveAt(index);
            actionsLB.ClearSelected();
            FillActionList();
            ShowPropertyAreas();
        }

        #endregion

        #region Themes

        /// <summary>
        /// Every library theme is cloned, so edits stay in the working copies until OK.
        /// </summary>
        private void InitThemeEdit()
        {
            themes = new Dictionary<string, Theme>();
            foreach (string name in KMDCreate.LibThemes.ThemeNames())
            {
                themes[name] = (Theme)KMDCreate.LibThemes.GetTheme(name).Clone();
                themeCmb.Items.Add(name);
            }
            // A sample cell with a sample text shows the theme.
            editCell = new Cell();
            // A fixed 200 x 150 sample with one text element inset 10 on each side shows fonts,
            // alignment, background and border. Layout editing is off, so the sample cannot be
            // changed.
            editCell.XMLWidth = 200;
            editCell.XMLHeight = 150;
            cellSize = editCell.GetCellSize();
            Element sample = new Element(editCell);
            sample.Type = ElementType.Text;
            sample.Text = "Voorbeeld";
            sample.boundingBox = new Rectangle(10, 10, cellSize.Width - 20, cellSize.Height - 20);
            editCell.Elements.Add(sample);
            drawArea.AllowLayoutEdit = false;
            // Choosing index 0 runs themeCmb_SelectedIndexChanged, which loads the theme and calls
            // ShowCell; with no themes ShowCell runs directly and shows no panels.
            if (themeCmb.Items.Count > 0)
                themeCmb.SelectedIndex = 0;
            else
                ShowCell();
        }

        /// <summary>Puts the theme's values on the sample cell.</summary>
        private void LoadTheme(Theme themeArg)
        {
            // Copies the theme's values onto the sample cell one by one. The sample text element
            // itself is left alone.
            editCell.Background = themeArg.Background;
            editCell.Border = themeArg.Border;
            editCell.Font = themeArg.Font;
            editCell.PictureFont = themeArg.PictureFont;
            editCell.SymbolFont = themeArg.SymbolFont;
            editCell.TextAlignment = themeArg.TextAlignment;
            editCell.PictureAlignment = themeArg.PictureAlignment;
            editCell.SymbolAlignment = themeArg.SymbolAlignment;
            editCell.PictureTextAlignment = themeArg.PictureTextAlignment;
            editCell.SymbolTextAlignment = themeArg.SymbolTextAlignment;
            editCell.PictureSizeMode = themeArg.PictureSizeMode;
            editCell.SymbolSizeMode = themeArg.SymbolSizeMode;
            editCell.PictureMode = themeArg.PictureMode;
            editCell.SymbolMode = themeArg.SymbolMode;
            editCell.ShowDogear = themeArg.ShowDogear;
        }

        /// <summary>Takes the sample cell's values into the working copy of the current theme.</summary>
        private void StoreTheme()
        {
            // Does nothing with no theme shown or after the shown theme was deleted.
            if (currentTheme == null || !themes.ContainsKey(currentTheme))
                return;
            themes[currentTheme].FillFromCell(editCell);
        }

        /// <summary>
        /// Order matters: panels close while currentTheme still names the old theme, so their
        /// changes mark it, and StoreTheme saves the sample into it before the new theme is loaded.
        /// </summary>
        private void themeCmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            string name = themeCmb.SelectedItem as string;
            if (name == null || name == currentTheme)
                return;
            ClosePropertyAreas();
            StoreTheme();
            currentTheme = name;
            LoadTheme(themes[name]);
            ShowCell();
        }

        /// <summary>
        /// Asks for a name in a small hosted panel; a cancelled dialog, an empty trimmed name or an
        /// existing name adds nothing.
        /// </summary>
        private void newThemeButton_Click(object sender, EventArgs e)
        {
            TextBox nameTB = new TextBox { Location = new Point(10, 28), Width = 260 };
            UserControl namePanel = new UserControl { Size = new Size(280, 56) };
            namePanel.Controls.Add(new Label { Text = "Naam van het nieuwe thema:", Location = new Point(8, 6), AutoSize = true });
            namePanel.Controls.Add(nameTB);
            DialogUCContainerForm dialog = new DialogUCContainerForm(namePanel, 10, 5, null);
            dialog.Text = "Nieuw thema";
            dialog.ShowDialog(this);
            string name = nameTB.Text.Trim();
            if (dialog.dialogResult != DialogResult.OK || name.Length == 0)
                return;
            if (themes.ContainsKey(name))
            {
                MessageBox.Show(this, "Er bestaat al een thema met deze naam.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ClosePropertyAreas();
            StoreTheme();
            // The new theme starts as a copy of what is shown.
            Theme theme = new Theme();
            theme.themeName = name;
            theme.themeTemplate = name;
            theme.themeGUID = Guid.NewGuid().ToString();
            theme.FillFromCell(editCell);
            themes[name] = theme;
            changedThemes.Add(name);
            // Ensures the name is no longer listed for deletion.
            deletedThemes.Remove(name);
            // Cleared so the selection handler below skips StoreTheme and only loads the new
            // theme.
            currentTheme = null;
            themeCmb.Items.Add(name);
            themeCmb.SelectedItem = name;
        }

        /// <summary>
        /// The working copy and the combo entry go at once, and the name is listed so SaveThemes
        /// deletes it from the library.
        /// </summary>
        private void deleteThemeButton_Click(object sender, EventArgs e)
        {
            if (currentTheme == null ||
                MessageBox.Show(this, "Thema '" + currentTheme + "' verwijderen?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            themes.Remove(currentTheme);
            deletedThemes.Add(currentTheme);
            themeCmb.Items.Remove(currentTheme);
            // Cleared before selecting another theme, so the handler loads it without storing into
            // the removed name. With no themes left, ShowPropertyAreas empties the panel area.
            currentTheme = null;
            if (themeCmb.Items.Count > 0)
                themeCmb.SelectedIndex = 0;
            else
                ShowPropertyAreas();
        }

        /// <summary>
        /// Writes the working themes into the library and saves Themes.xml. A changed theme gets a
        /// new GUID, so sets that hold an older copy pick up the new one when it is applied again.
        /// </summary>
        private void SaveThemes()
        {
            // Takes in the edits of the theme still on screen, which no combo change has stored
            // yet.
            StoreTheme();
            // Deleting before adding lets a name that was deleted and then created again end up in
            // the library.
            foreach (string name in deletedThemes)
                KMDCreate.LibThemes.DeleteTheme(name);
            foreach (KeyValuePair<string, Theme> pair in themes)
            {
                if (changedThemes.Contains(pair.Key))
                    pair.Value.themeGUID = Guid.NewGuid().ToString();
                KMDCreate.LibThemes.AddTheme(pair.Key, pair.Value);
            }
            KMDCreate.LibThemes.SaveThemesToDisk(KMDCreate.ThemesFile);
            // Hands the theme on screen to the application form.
            if (KMDCreate.AppFrm != null && currentTheme != null)
                KMDCreate.AppFrm._themeEdited = themes[currentTheme];
        }

        #endregion

        #region OK and Annuleren

        /// <summary>
        /// Panels close first so their modification flags are known before inheritance is decided
        /// and before themes or cells are written.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            ClosePropertyAreas();
            if (editMode == EditMode.ThemeEdit)
                SaveThemes();
            else
            {
                // A background or border that came from the theme stays inherited when untouched.
                if (backgroundInherited && !backgroundModified)
                    editCell.Background = null;
                if (borderInherited && !borderModified)
                    editCell.Border = null;
                ApplyToCells();
                if (KMDCreate.Doc != null)
                    KMDCreate.Doc._hasChanged = true;
                if (pageForm != null)
                    pageForm.Refresh();
                else if (KMDCreate.LastClickedPF != null)
                    KMDCreate.LastClickedPF.Refresh();
            }
            // Setting OK before Close makes OnFormClosed skip the release that only the Annuleren
            // path needs.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Writes the edited copy into the cell, the selected cells, all cells or the input area.</summary>
        private void ApplyToCells()
        {
            // Property modes copy only the normal properties onto one cell, the selected range or
            // every cell of the page; the layout modes replace the whole cell in the default
            // branch.
            Page page = origCell.Parent;
            switch (editMode)
            {
                case EditMode.CellRangePropertyEdit:
                    // Without a range selection the edit falls back to the default branch and
                    // replaces the single original cell.
                    RangeSelection range = page != null ? page.Selection as RangeSelection : null;
                    if (range == null)
                        goto default;
                    foreach (Cell cell in range.Cells)
                        CopyProperties(cell);
                    break;
                case EditMode.CellAllPropertyEdit:
                    foreach (Cell cell in page.Cells)
                        CopyProperties(cell);
                    break;
                case EditMode.InputAreaPropertyEdit:
                    InputArea inputArea = page != null ? page.Selection as InputArea : null;
                    if (inputArea == null)
                        goto default;
                    // The input area receives clones of the resolved background, border and font,
                    // so values the cell inherits are copied too.
                    inputArea.Background = (Background)editCell.GetBackground().Clone();
                    inputArea.Border = (Border)editCell.GetBorder().Clone();
                    inputArea.Font = (AltaNex.NET.DataStructure.Font)editCell.GetFont().Clone();
                    break;
                case EditMode.CellPropertyEdit:
                    CopyProperties(origCell);
                    break;
                default:
                    DocRefs docRefs = KMDCreate.Doc != null ? KMDCreate.Doc.docRefs : null;
                    // New references first, then the old ones released, so a picture kept in the
                    // cell is never deleted in between.
                    if (docRefs != null)
                    {
                        docRefs.UpdateRefCount(editCell, true);
                        docRefs.UpdateRefCount(origCell, false);
                        ReleaseAddedImages();
                    }
                    // The whole cell is replaced, including elements and actions, after its image
                    // references are counted.
                    origCell.Copy(editCell);
                    origCell._hasChanged = true;
                    break;
            }
            if (page != null)
                page._hasChanged = true;
        }

        /// <summary>
        /// Marks each target cell changed so the page and document know to save it.
        /// </summary>
        private void CopyProperties(Cell cellArg)
        {
            cellArg.CopyNormalProperties(editCell);
            cellArg._hasChanged = true;
        }

        /// <summary>
        /// Gives back one count per recorded add, then empties the list so a second call cannot
        /// release them again.
        /// </summary>
        private void ReleaseAddedImages()
        {
            if (KMDCreate.Doc != null)
                foreach (string file in addedImageFiles)
                    KMDCreate.Doc.docRefs.DecrImageRefCount(file);
            addedImageFiles.Clear();
        }

        /// <summary>
        /// Runs on every close. Without OK, panels are closed and the counts from added pictures
        /// are released, while the original cell and the library themes stay untouched.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Annuleren (or closing the window): the cell and the themes stay as they were.
            if (DialogResult != DialogResult.OK)
            {
                ClosePropertyAreas();
                ReleaseAddedImages();
            }
            base.OnFormClosed(e);
        }

        #endregion
    }
}
