/*
 * These tests drive the editor through its real windows and check the document, the files and the
 * user-action log that result. The static Edit class reads MainForm's private side-bar items by
 * reflection. It clicks them, opens drop-downs along a path of item texts, raises protected mouse
 * handlers and maps a cell to window pixels. EditJobsTests runs one editing job per test with
 * these helpers. A modal dialog is answered by a callback passed to TestApp.AnswerNext before the
 * click that opens it, so that call must come first. Save and Shot wait outside TestApp.Ui, and
 * the rest of the work runs inside it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using Xunit;

namespace AltaNex.Tests
{
    /// <summary>
    /// The editing toolbar as the user reaches it: buttons and drop-down menus of the side bar
    /// (private fields of MainForm), page windows and cells. All calls run on the UI thread.
    /// </summary>
    public static class Edit
    {
        /// <summary>
        /// Reads a field of TestApp.Form by name, public or not. A misspelt name makes GetField
        /// return null, so the GetValue call throws a NullReferenceException.
        /// </summary>
        private static object Member(string nameArg)
        {
            return typeof(MainForm).GetField(nameArg, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(TestApp.Form);
        }

        /// <summary>Clicks a side bar button.</summary>
        public static void Click(string buttonArg)
        {
            ((ToolStripItem)Member(buttonArg)).PerformClick();
        }

        /// <summary>Opens a side bar drop-down (which builds its items) and clicks the item path.</summary>
        public static void Menu(string buttonArg, params string[] pathArg)
        {
            ToolStripDropDownItem item = (ToolStripDropDownItem)Member(buttonArg);
            // Opening the drop-down first lets it build its items, so the path search below has
            // items to look through.
            item.ShowDropDown();
            ToolStripItem target = item;
            // Each text steps one level deeper. First throws if no item has that exact text, and
            // every item except the last must be a drop-down item or the cast fails.
            foreach (string text in pathArg)
                target = ((ToolStripDropDownItem)target).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
            // The drop-down is closed before the target is clicked. With an empty path the target
            // is the side-bar button itself.
            item.HideDropDown();
            target.PerformClick();
        }

        /// <summary>Bladenset beheer ▸ Nieuwe bladenset ▸ item; a changed set is not saved.</summary>
        public static Page NewSet(string itemArg = "T3 bladenset")
        {
            return TestApp.Ui(() =>
            {
                // A document with unsaved changes gets a question before it is replaced. A queued
                // No answers it, so the changed set is dropped rather than saved.
                if (KMDCreate.Doc != null && KMDCreate.Doc._hasChanged)
                    TestApp.AnswerNext(DialogResult.No);
                Menu("documentHandlerTSB", "Nieuwe bladenset", itemArg);
                // The new set's page is read as whatever page is active once the menu item's
                // handler has returned.
                return KMDCreate.GetActivePage();
            });
        }

        /// <summary>Clicks a cell of the active page (as PageForm does on a mouse click).</summary>
        public static Cell Select(int indexArg)
        {
            // GetCellAt takes a single index here. The cell is then selected directly through
            // SelectCell, without any mouse event.
            Page page = KMDCreate.GetActivePage();
            Cell cell = page.GetCellAt(indexArg);
            page.pageForm.SelectCell(cell);
            return cell;
        }

        /// <summary>Where a cell is shown on its page window (the page is drawn centred, scaled to fit).</summary>
        public static Point CellPoint(Cell cellArg)
        {
            Page page = cellArg.Parent;
            Control form = page.pageForm;
            Rectangle r = page.GetCellRectangle(cellArg);
            // The scale is the smaller of the two ratios, after 8 pixels of margin are taken off,
            // so the whole page fits. For example, a client area of 808×608 and a page of 400×200
            // give ratios 2.0 and 3.0, so the zoom is 2.0.
            float zoom = Math.Min((float)(form.ClientSize.Width - 8) / page.PageSize.Width, (float)(form.ClientSize.Height - 8) / page.PageSize.Height);
            // The scaled page is centred and the cell's centre is scaled onto it. With the numbers
            // above, the x offset is (808-800)/2 = 4, and a cell with left 100 and width 50 has
            // its centre at 125, which scales to 250, giving x = 254.
            return new Point((form.ClientSize.Width - (int)(page.PageSize.Width * zoom)) / 2 + (int)((r.Left + r.Width / 2) * zoom),
                (form.ClientSize.Height - (int)(page.PageSize.Height * zoom)) / 2 + (int)((r.Top + r.Height / 2) * zoom));
        }

        /// <summary>Drags a range from one cell to another on the page window.</summary>
        public static void SelectRange(Cell fromArg, Cell toArg)
        {
            Page page = fromArg.Parent;
            Point from = CellPoint(fromArg), to = CellPoint(toArg);
            // Dragging from the selected cell would swap it: the drag starts elsewhere.
            page.pageForm.SelectCell(toArg);
            // The whole drag is raised on the page window: the press at the first cell, then the
            // move and the release at the second.
            Mouse(page.pageForm, "MouseDown", from);
            Mouse(page.pageForm, "MouseMove", to);
            Mouse(page.pageForm, "MouseUp", to);
        }

        /// <summary>All controls of a window, nested ones included.</summary>
        public static System.Collections.Generic.IEnumerable<Control> All(Control controlArg)
        {
            // Walks the controls depth first and lazily, yielding each control before its
            // children.
            foreach (Control c in controlArg.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        /// <summary>
        /// Pumps pending window messages so the screen is painted, then saves a picture of the
        /// whole screen through the external import command. It waits at most 10 seconds for that
        /// command.
        /// </summary>
        public static void Shot(string nameArg)
        {
            TestApp.Ui(() => Application.DoEvents());
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory("/tmp/tests_edit_shots");
            // Any exception from starting the command is swallowed, so a missing tool leaves the
            // screenshot out without failing the test.
            try
            {
                using (Process p = Process.Start("import", "-window root /tmp/tests_edit_shots/" + nameArg + ".png"))
                    p.WaitForExit(10000);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a 40×30 PNG filled with one colour into the temp folder "pic" and returns its
        /// full path.
        /// </summary>
        public static string WritePicture(string nameArg)
        {
            string file = Path.Combine(TestApp.TempDir("pic"), nameArg + ".png");
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                // The Graphics object is disposed before Save, so the fill has been drawn onto the
                // bitmap when it is written.
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.OrangeRed);
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            return file;
        }
        /// <summary>Raises a mouse event on a control as the mouse would.</summary>
        public static void Mouse(Control controlArg, string eventArg, Point pointArg)
        {
            // Looks up Control's protected On<event> method by name, so eventArg must be a name
            // such as "MouseDown". Invoking the virtual method runs the control's own override.
            // The event always uses the left button, one click and zero wheel delta.
            typeof(Control).GetMethod("On" + eventArg, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(controlArg, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pointArg.X, pointArg.Y, 0) });
        }

        public static Button Button(Control formArg, string textArg)
        {
            // Returns the first button, nested ones included, whose text matches exactly; First
            // throws if there is none.
            return All(formArg).OfType<Button>().First(b => b.Text == textArg);
        }

        public static ToolStripItem Tool(Control formArg, string textArg)
        {
            // Searches only the top-level items of every tool strip in the window, not the items
            // of their drop-downs.
            return All(formArg).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == textArg);
        }

        /// <summary>Answers the file dialog as a user types the name and clicks Open.</summary>
        public static void AnswerFile(string fileArg)
        {
            // When the dialog opens, its first combo box with empty text gets the file path, and
            // the button titled Open is clicked.
            TestApp.AnswerNext(f =>
            {
                All(f).OfType<ComboBox>().First(c => c.Text == string.Empty).Text = fileArg;
                Button(f, "Open").PerformClick();
            });
        }

        /// <summary>"Bladenset opslaan" with the name dialog answered; waits for the background save.</summary>
        public static string Save(string nameArg)
        {
            // The name-dialog answer is queued inside the same UI call, just before the save
            // button is clicked. It types the name into the first text box and clicks the form's
            // AcceptButton.
            TestApp.Ui(() =>
            {
                TestApp.AnswerNext(f =>
                {
                    All(f).OfType<TextBox>().First().Text = nameArg;
                    ((Button)f.AcceptButton).PerformClick();
                });
                Click("saveSetTSB");
            });
            // MainForm's private SaveStarted flag stays true while the background save runs.
            FieldInfo started = typeof(MainForm).GetField("SaveStarted", BindingFlags.Instance | BindingFlags.NonPublic);
            // The flag is polled every 100 ms for at most 300 rounds, about 30 seconds, and each
            // read goes through the UI thread. If the flag is still true after that, the method
            // returns anyway.
            for (int i = 0; i < 300 && TestApp.Ui(() => (bool)started.GetValue(TestApp.Form)); i++)
                System.Threading.Thread.Sleep(100);
            // The name is appended to DefaultPrjPath with nothing in between. Callers then add
            // "\\Picture" or ".kdf" to the returned path.
            return TestApp.Ui(() => KMDCreate.DefaultPrjPath + nameArg);
        }
    }

    /// <summary>
    /// One test per editing job, through the side bar, the page window and
    /// the MainForm Handle* methods the quick menu and keys call.
    /// </summary>
    public class EditJobsTests
    {
        /// <summary>
        /// Each menu item text is paired with the DeviceType the new document must record.
        /// </summary>
        [Theory]
        [InlineData("T3 bladenset", DeviceType.T3)]
        [InlineData("T3 micro bladenset", DeviceType.T3MicroLandscape)]
        [InlineData("T3 ToGo 8\" Bladenset", DeviceType.T3ToGo)]
        [InlineData("T3 ToGo 11\" Bladenset", DeviceType.T3ToGoFullHd)]
        public void NewSetHasOnePageOfTheDeviceTypeInAWindowAndAThumbnail(string itemArg, DeviceType typeArg)
        {
            Page page = Edit.NewSet(itemArg);
            TestApp.Ui(() =>
            {
                Assert.Equal(typeArg, KMDCreate.Doc.docRefs.DeviceType);
                // The new set holds exactly this one page, and the page list shows exactly one
                // thumbnail, which is that page's.
                Assert.Same(page, Assert.Single(KMDCreate.Doc.Pages));
                Assert.True(page.pageForm != null && page.pageForm.Visible);
                Assert.Same(page.pageRef.thumbNail, Assert.Single(TestApp.Form._pageList._pageThumbnails));
            });
            Edit.Shot("02_new_set_" + typeArg);
        }

        [Fact]
        public void NewPageIsAddedWithItsThumbnailAndShown()
        {
            Page first = Edit.NewSet();
            TestApp.Ui(() =>
            {
                // A new page becomes the active page, is added after the first one and gets a
                // sheet file on disk.
                Edit.Click("newPageTSB");
                Page page = KMDCreate.GetActivePage();
                Assert.NotSame(first, page);
                Assert.Equal(new[] { first, page }, KMDCreate.Doc.Pages);
                Assert.Equal(2, TestApp.Form._pageList._pageThumbnails.Count);
                Assert.True(page.pageRef.thumbNail.Selected && page.pageForm.Visible);
                Assert.True(File.Exists(page.pageRef.SheetFileName));
            });
        }

        [Fact]
        public void PagePropertiesChangeNameAndGridOfThePage()
        {
            // The properties dialog shows a PropertyGrid whose selected object is a
            // PageProperties. The answer sets the name, 3 columns and 2 rows, then accepts.
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                TestApp.AnswerNext(f =>
                {
                    PageProperties properties = (PageProperties)Edit.All(f).OfType<PropertyGrid>().First().SelectedObject;
                    properties.Name = "Eten";
                    properties.Columns = 3;
                    properties.Rows = 2;
                    ((Button)f.AcceptButton).PerformClick();
                });
                // The cell width is read before the change. With 3 columns the cells are expected
                // to come out wider than before.
                int width = page.GetPageCellSize().Width;
                Edit.Click("pagePropertiesTSB");
                Assert.Equal(new[] { 3, 2 }, new[] { page.Columns, page.Rows });
                Assert.True(page.GetPageCellSize().Width > width);
                // The new name shows in the page window's title and is stored in the page
                // reference.
                Assert.Equal("Eten", page.pageForm.Text);
                Assert.Equal("Eten", page.pageRef.PageName);
            });
            Edit.Shot("04_page_properties");
        }

        /// <summary>
        /// Cell work as the keys and the quick menu call it: copy/paste, cut, swap, standard cell,
        /// combine and split, theme to range, select all and erase.
        /// </summary>
        [Fact]
        public void CellsAreCopiedCutSwappedCombinedThemedAndErased()
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                MainForm main = TestApp.Form;
                Cell a = Edit.Select(0);
                // Text editing puts a single TextBox on the page window. FinishEditTextInCell
                // writes its text into cell 0.
                page.pageForm.EditTextInCell();
                Edit.All(page.pageForm).OfType<TextBox>().Single().Text = "A";
                page.pageForm.FinishEditTextInCell();
                main.HandleCopy();
                Cell b = Edit.Select(1);
                // b is now selected, so the copied "A" is pasted into cell 1.
                main.HandlePaste(PasteMode.ReplaceAll);
                Assert.Equal("A", b.GetText());
                // Cut works on the selected cell b and leaves it with no elements. The cut content
                // is then pasted into cell 2.
                main.HandleCut();
                Assert.Empty(b.Elements);
                Edit.Select(2);
                main.HandlePaste(PasteMode.ReplaceAll);
                Assert.Equal("A", page.GetCellAt(2).GetText());

                // The swap moves the text from cell 2 to cell 3 and leaves cell 2 empty.
                main.CellSwap(page.GetCellAt(2), page.GetCellAt(3));
                Assert.Empty(page.GetCellAt(2).Elements);
                Assert.Equal("A", page.GetCellAt(3).GetText());

                Edit.Select(3);
                // The standard cell is set from the selected cell 3, and resetting it clears it to
                // null.
                main.HandleSetStandardCell();
                Assert.Equal("A", KMDCreate.StandardCell.GetText());
                main.HandleResetStandardCell();
                Assert.Null(KMDCreate.StandardCell);

                // GetCellAt(1, 1) takes two coordinates here. Dragging from cell 0 to it and
                // combining makes a 2×2 mega-cell headed by a; every covered cell, such as (1, 1),
                // refers back to a.
                Edit.SelectRange(a, page.GetCellAt(1, 1));
                main.HandleCombineCells();
                Assert.True(a.IsMegaCell() && a.NumberOfColumns == 2 && a.NumberOfRows == 2);
                Assert.Same(a, page.GetCellAt(1, 1).megaCell);
                // Splitting needs the mega-cell selected, so cell 0 is selected again first.
                Edit.Select(0);
                main.HandleSplitMegaCell();
                Assert.False(a.IsMegaCell());
                Assert.Null(page.GetCellAt(1, 1).megaCell);

                // The theme goes only to the range of cells 0 and 1. Cell b takes the theme's
                // background colour, while cell 2, outside the range, keeps no theme.
                Edit.SelectRange(a, b);
                main.HandleApplyThemeToRange("Geel");
                Assert.Equal(KMDCreate.LibThemes.GetTheme("Geel").Background.Color.ToArgb(), b.GetBackground().Color.ToArgb());
                Assert.Null(page.GetCellAt(2).GetTheme());

                // Select all makes a RangeSelection covering columns × rows cells, and erase
                // empties every cell.
                main.HandleSelectAll();
                Assert.Equal(page.Columns * page.Rows, ((RangeSelection)page.Selection).Count);
                main.HandleErase();
                Assert.All(page.Cells, c => Assert.Empty(c.Elements));
            });
            Edit.Shot("05_cells");
        }

        [Fact]
        public void PictureFromFileIsCopiedIntoTheSetAndCountedInTheKdf()
        {
            string file = Edit.WritePicture("Appel");
            // A file that is not a picture is refused with the message, on the page and in the cell editor.
            string broken = Path.Combine(TestApp.TempDir("pic"), "kapot.png");
            // A file that has the .png extension but holds plain text.
            File.WriteAllText(broken, "geen afbeelding");
            string shown = null;
            // Answers a file dialog with the broken path. It first queues the answer for the
            // message box that follows, recording that box's text in shown and closing it with OK.
            Action<Form> chooseBroken = f =>
            {
                TestApp.AnswerNext(m => { shown = DeviceJobsTests.Message(m); m.DialogResult = DialogResult.OK; });
                Edit.All(f).OfType<ComboBox>().First(c => c.Text == string.Empty).Text = broken;
                Edit.Button(f, "Open").PerformClick();
            };
            Page page = Edit.NewSet();
            Cell cell = TestApp.Ui(() =>
            {
                Cell selected = Edit.Select(0);
                // The side-bar picture button opens the file dialog and then reports the
                // unreadable picture.
                TestApp.AnswerNext(chooseBroken);
                Edit.Click("addImageTSB");
                Assert.Contains("De afbeelding kon niet worden ingelezen.", shown);
                shown = null;
                // The cell editor opens on a double-click. Inside it, the picture tool opens a
                // file dialog answered the same way, after which the draw area must still be empty
                // and the editor is cancelled.
                TestApp.AnswerNext(f =>
                {
                    TestApp.AnswerNext(chooseBroken);
                    Edit.Tool(f, "Afbeelding").PerformClick();
                    Assert.Empty(Edit.All(f).OfType<DrawTools.DrawArea>().Single().DrawObjects);
                    Edit.Button(f, "Annuleren").PerformClick();
                });
                Edit.Mouse(page.pageForm, "MouseDoubleClick", Edit.CellPoint(selected));
                Assert.Contains("De afbeelding kon niet worden ingelezen.", shown);
                Assert.Empty(selected.Elements);
                // After both refusals the cell is empty and nothing has been copied into the
                // project's Picture folder.
                Assert.Empty(Directory.GetFiles(KMDCreate.ProjectDirectory + "\\Picture"));
                Edit.AnswerFile(file);
                Edit.Click("addImageTSB");
                return selected;
            });
            // The valid picture becomes the cell's only element and is copied into the project's
            // Picture folder under its ImageUniqueName.
            Element picture = Assert.Single(cell.Elements);
            Assert.Equal(ElementType.PictureFromFile, picture.Type);
            Assert.True(File.Exists(KMDCreate.ProjectDirectory + "\\Picture\\" + picture.ImageUniqueName));
            Edit.Shot("06_picture");
            string set = Edit.Save("Fruit");
            Assert.True(File.Exists(set + "\\Picture\\" + picture.ImageUniqueName));
            // The saved set has the picture in its own Picture folder, and the .kdf file records
            // one use of it.
            Assert.Contains("UniqueName=\"" + picture.ImageUniqueName + "\" ReferenceCount=\"1\"", File.ReadAllText(set + ".kdf"));
            // Counting picture use warns about a page file that cannot be read.
            DocRefs refs = Document.LoadDocRefs(set);
            // Overwriting the first page's sheet file with text makes it unreadable.
            File.WriteAllText(refs.AllPageRefs[0].SheetFileName, "kapot");
            TestApp.Ui(() =>
            {
                TestApp.AnswerNext(m => { shown = DeviceJobsTests.Message(m); m.DialogResult = DialogResult.OK; });
                // Counting picture use then finds nothing and shows the page-read message, which
                // is captured through the queued answer.
                Assert.Empty(FileActions.GetPictureUse(set, refs));
            });
            Assert.Contains("Fout tijdens inlezen pagina", shown);
        }

        [Fact]
        public void TextTypedInACellIsKeptOnSave()
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                // Adding text to cell 4 opens the single in-cell TextBox, whose text is set while
                // editing is still open.
                Edit.Select(4);
                Edit.Click("addTextTSB");
                Edit.All(page.pageForm).OfType<TextBox>().Single().Text = "Drinken";
            });
            // The screenshot is taken while the text editor is still open, before
            // FinishEditTextInCell commits the text.
            Edit.Shot("07_text_editing");
            TestApp.Ui(() => page.pageForm.FinishEditTextInCell());
            string set = Edit.Save("Tekst");
            // The page is loaded back from the saved set's Sheet folder under the same file name
            // it had in the project.
            Page saved = new PageRef().LoadPage(set + "\\Sheet\\" + Path.GetFileName(page.pageRef.SheetFileName));
            Assert.Equal("Drinken", saved.GetCellAt(4).GetText());
        }

        [Fact]
        public void BorderAndBackgroundDialogsChangeTheCellCancelRestoresAndTheyAreRecorded()
        {
            Edit.NewSet();
            TestApp.Ui(() =>
            {
                Cell cell = Edit.Select(0);
                TestApp.AnswerNext(f =>
                {
                    // The first NumericUpDown of the border dialog is taken as the border width.
                    Edit.All(f).OfType<NumericUpDown>().First().Value = 7;
                    Edit.Shot("10_border_dialog");
                    Edit.Button(f, "OK").PerformClick();
                });
                Edit.Click("editBorderTSB");
                Assert.Equal(7, cell.Border.Width);
                TestApp.AnswerNext(f =>
                {
                    Edit.All(f).OfType<NumericUpDown>().First().Value = 12;
                    // The width changes on the cell while the dialog is still open. Annuleren must
                    // then put back 7.
                    Assert.Equal(12, cell.Border.Width);
                    Edit.Button(f, "Annuleren").PerformClick();
                });
                Edit.Click("editBorderTSB");
                Assert.Equal(7, cell.Border.Width);

                TestApp.AnswerNext(f =>
                {
                    // The first check box of the background dialog is taken as the transparency
                    // switch.
                    Edit.All(f).OfType<CheckBox>().First().Checked = true;
                    Edit.Button(f, "OK").PerformClick();
                });
                Edit.Click("editBackgroundTSB");
                Assert.True(cell.Background.Transparent);
                TestApp.AnswerNext(f =>
                {
                    Edit.All(f).OfType<CheckBox>().First().Checked = false;
                    Edit.Button(f, "Annuleren").PerformClick();
                });
                Edit.Click("editBackgroundTSB");
                // Unchecking and then cancelling leaves the background transparent.
                Assert.True(cell.Background.Transparent);
            });
            // Of the user-action log, only lines starting with "edit" are kept. The last four must
            // be the four dialog uses in order: border OK, border cancel, background, background
            // cancel.
            string[] log = File.ReadAllLines(KMDCreate.UserActionLogFile).Where(l => l.StartsWith("edit")).ToArray();
            Assert.StartsWith("editBorderTSB_Click~", log[log.Length - 4]);
            Assert.Contains("¸Ok¸", log[log.Length - 4]);
            Assert.Contains("¸Cancel¸", log[log.Length - 3]);
            Assert.StartsWith("editBackgroundTSB_Click~", log[log.Length - 2]);
            Assert.Contains("¸Cancel¸", log[log.Length - 1]);
        }

        /// <summary>The cell editor (double-click): a rectangle drawn, OK writes it, Annuleren does not.</summary>
        [Theory]
        [InlineData("OK", 1)]
        [InlineData("Annuleren", 0)]
        public void CellEditorWritesADrawnRectangleOnOkOnly(string buttonArg, int countArg)
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                Cell cell = Edit.Select(0);
                TestApp.AnswerNext(f =>
                {
                    // A double-click on a cell opens a DrawToolsForm; the callback runs once it is
                    // open.
                    Assert.IsType<DrawTools.DrawToolsForm>(f);
                    Edit.Tool(f, "Rechthoek").PerformClick();
                    DrawTools.DrawArea area = Edit.All(f).OfType<DrawTools.DrawArea>().Single();
                    // The drag runs in draw-area coordinates, from (10,10) to (60,40), and draws a
                    // rectangle.
                    Edit.Mouse(area, "MouseDown", new Point(10, 10));
                    Edit.Mouse(area, "MouseMove", new Point(60, 40));
                    Edit.Mouse(area, "MouseUp", new Point(60, 40));
                    // A drawn rounded rectangle gets its property panel.
                    Edit.Tool(f, "Afgeronde rechthoek").PerformClick();
                    Edit.Mouse(area, "MouseDown", new Point(70, 10));
                    Edit.Mouse(area, "MouseMove", new Point(120, 40));
                    Edit.Mouse(area, "MouseUp", new Point(120, 40));
                    // After the rounded rectangle is drawn, exactly one rectangle property panel
                    // is shown.
                    Assert.Single(Edit.All(f).OfType<DrawTools.CellRectanglePropertyArea>());
                    Edit.Shot("11_cell_editor");
                    Edit.Button(f, buttonArg).PerformClick();
                });
                Edit.Mouse(page.pageForm, "MouseDoubleClick", Edit.CellPoint(cell));
                // Only elements of type Rectangle are counted: 1 after OK and 0 after Annuleren.
                Assert.Equal(countArg, cell.Elements.Count(e => e.Type == ElementType.Rectangle));
            });
        }
        [Fact]
        public void PageLinkActionStoresItsTargetPageAndNavigates()
        {
            Page first = Edit.NewSet();
            TestApp.Ui(() =>
            {
                Edit.Click("newPageTSB");
                Page second = KMDCreate.GetActivePage();
                // Going back to the first page makes cell 0 a cell of the first page, so the link
                // points away from it.
                first.pageRef.thumbNail.GotoPage();
                Cell cell = Edit.Select(0);
                TestApp.AnswerNext(f =>
                {
                    Assert.IsType<DrawTools.ActionParameterForm>(f);
                    // Entry 1 of the first combo box is expected to be the second page.
                    Edit.All(f).OfType<ComboBox>().First().SelectedIndex = 1;
                    Edit.Shot("12_page_link_dialog");
                    Edit.Button(f, "OK").PerformClick();
                });
                Edit.Click("navigateToPageTSB");
                AltaNex.NET.DataStructure.Action link = Assert.Single(cell.Actions);
                Assert.Equal(ActionType.CommonNavigateToPage, link.Type);
                Assert.Equal(second.UniquePageName, link.PageName);
                // A double-click on the linked cell follows the action and makes the second page
                // active.
                Edit.Mouse(first.pageForm, "MouseDoubleClick", Edit.CellPoint(cell));
                Assert.Same(second, KMDCreate.GetActivePage());
            });
        }

        /// <summary>
        /// "Actie toevoegen" (a text action from the type menu) and an action added in the cell
        /// editor (symbol memory): both get their parameters from ActionParametersPropertyArea.
        /// </summary>
        [Fact]
        public void ActionsOfOtherTypesAreStoredWithTheirParameters()
        {
            Edit.NewSet();
            TestApp.Ui(() =>
            {
                Cell cell = Edit.Select(0);
                Edit.Click("addActionTSB");
                // The action-type menu is not a MainForm field. It is found through
                // ToolStripManager's private static list of weak references to tool strips, taking
                // the last one that is a visible ContextMenuStrip.
                ContextMenuStrip menu = ((System.Collections.Generic.List<WeakReference>)typeof(ToolStripManager)
                    .GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
                    .Select(w => w.Target as ContextMenuStrip).Last(m => m != null && m.Visible);
                ToolStripMenuItem text = menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Tekst");
                // The text dialog's answer is queued before the sub-item is clicked. It sets
                // "Hallo" and clicks OK.
                TestApp.AnswerNext(f =>
                {
                    Edit.All(f).OfType<TextBox>().First().Text = "Hallo";
                    Edit.Button(f, "OK").PerformClick();
                });
                // The menu is closed first, then the sub-item is clicked through its parent item
                // that was kept.
                menu.Close();
                text.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Plaats de tekst in het tekst display").PerformClick();
                Assert.Equal("Hallo", Assert.Single(cell.Actions, a => a.Type == ActionType.TextAdd).TextAdd);

                // The cell editor's answer picks the memory type in the drop-down-list combo box
                // and adds it. It then sets the parameter combo box of
                // ActionParametersPropertyArea to index 4, which is expected to be stored as the
                // text "5".
                TestApp.AnswerNext(f =>
                {
                    ComboBox types = Edit.All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDownList);
                    types.SelectedItem = types.Items.Cast<object>().First(i => i.ToString() == "Symbool geheugen plek");
                    Edit.Button(f, "Toevoegen").PerformClick();
                    Edit.All(f).OfType<DrawTools.ActionParametersPropertyArea>().Single().Controls.OfType<ComboBox>().Single().SelectedIndex = 4;
                    Edit.Button(f, "OK").PerformClick();
                });
                TestApp.Form.HandleQuickEdit();
                Assert.Equal("5", Assert.Single(cell.Actions, a => a.Type == ActionType.CommonMemory).Parameters);
            });
        }

        [Fact]
        public void ThemeMadeInTheThemeEditorIsSavedAndAppliedToThePage()
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                // Two answers are nested. The outer one handles the theme editor, and inside it
                // the inner one is queued for the name dialog before "Nieuw thema" is clicked.
                TestApp.AnswerNext(f =>
                {
                    TestApp.AnswerNext(g =>
                    {
                        Edit.All(g).OfType<TextBox>().Single().Text = "Zee";
                        Edit.Button(g, "OK").PerformClick();
                    });
                    Edit.Tool(f, "Nieuw thema").PerformClick();
                    // The editor's first NumericUpDown is taken as the border width, which later
                    // shows as 9 on every cell.
                    Edit.All(f).OfType<NumericUpDown>().First().Value = 9;
                    Edit.Shot("13_theme_editor");
                    Edit.Button(f, "OK").PerformClick();
                });
                Edit.Click("editThemeTSB");
                // OK writes the new theme's name into the themes file.
                Assert.Contains("Zee", File.ReadAllText(KMDCreate.ThemesFile));
                Edit.Menu("pageAppearanceTSB", "Thema toepassen", "Zee");
                Assert.All(page.Cells, c => Assert.Equal(9, c.GetBorder().Width));
                // Applying the theme to the page gives every cell the theme's FullName as
                // ThemeName.
                Assert.All(page.Cells, c => Assert.Equal(KMDCreate.LibThemes.GetTheme("Zee").FullName(), c.ThemeName));
            });
            Edit.Shot("13_theme_applied");
        }

        [Fact]
        public void PageBackgroundColourIsSetAndClearedAndCellPropertiesApplyToAllCells()
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                // The colour is set on the ColorDialog reached through the dialog window's private
                // "owner" field, and then OK is clicked.
                TestApp.AnswerNext(f =>
                {
                    ((ColorDialog)f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).Color = Color.SeaGreen;
                    Edit.Button(f, "OK").PerformClick();
                });
                Edit.Menu("pageAppearanceTSB", "Achtergrond kleur");
                Assert.Equal(Color.SeaGreen.ToArgb(), page.Color.ToArgb());
                Edit.Shot("14_page_background");
                // Clearing the background sets the page colour back to white.
                Edit.Menu("pageAppearanceTSB", "Achtergrond leeg maken");
                Assert.Equal(Color.White.ToArgb(), page.Color.ToArgb());

                TestApp.AnswerNext(f =>
                {
                    // "Vak eigenschappen" opens the cell editor in CellAllPropertyEdit mode. The
                    // border width set there, 4, goes to every cell of the page.
                    Assert.Equal(EditMode.CellAllPropertyEdit, ((DrawTools.DrawToolsForm)f).editMode);
                    Edit.All(f).OfType<NumericUpDown>().First().Value = 4;
                    Edit.Button(f, "OK").PerformClick();
                });
                Edit.Menu("pageAppearanceTSB", "Vak eigenschappen");
                Assert.All(page.Cells, c => Assert.Equal(4, c.GetBorder().Width));
            });
        }
    }
}
