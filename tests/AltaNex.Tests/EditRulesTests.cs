/*
 * Drives the editing commands of the main window on a fresh set and checks the rules behind them.
 * Each test starts a set with Edit.NewSet and then works on the UI thread through TestApp.Ui,
 * selecting cells before calling the MainForm handlers, because copy, paste, cut, erase and split
 * act on the selection. Pictures are added through the toolbar with a queued file answer. Their
 * use is checked through the document's reference counts and the copies in the set's Picture
 * folder. The style test compares a summary string of a cell's effective values with one built
 * from its theme, and the page test fills the document up to both page limits.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using Xunit;

namespace AltaNex.Tests
{
    /// <summary>
    /// The rules the editing jobs rest on: mega cells, paste modes with image reference counts,
    /// the style cascade and the page limits.
    /// </summary>
    public class EditRulesTests
    {
        /// <summary>A picture element from a file, added as "Afbeelding invoegen" does.</summary>
        private static Element AddPicture(Cell cellArg, string fileArg)
        {
            // The file answer is queued before the click because the add-image button asks for a
            // file; the new picture is taken to be the cell's last element.
            cellArg.Parent.pageForm.SelectCell(cellArg);
            Edit.AnswerFile(fileArg);
            Edit.Click("addImageTSB");
            return cellArg.Elements.Last();
        }

        [Fact]
        public void MegaCellNeedsAFreeAreaInsideTheGridAndSplitsBack()
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                // A cell one column and one row in from the far edges can grow by exactly two each
                // way; one more in either direction leaves the grid.
                Cell corner = page.GetCellAt(page.Columns - 2, page.Rows - 2);
                Assert.True(page.MegaCellPossible(corner, 2, 2));
                Assert.False(page.MegaCellPossible(corner, 3, 2));
                Assert.False(page.MegaCellPossible(corner, 2, 3));

                Cell inner = page.GetCellAt(1, 1);
                page.CreateMegaCell(inner, 2, 2);
                // Overlapping part of a mega cell is refused, covering all of it is allowed.
                Assert.False(page.MegaCellPossible(page.GetCellAt(0, 0), 2, 2));
                Assert.True(page.MegaCellPossible(page.GetCellAt(0, 0), 3, 3));
                Cell outer = page.CreateMegaCell(page.GetCellAt(0, 0), 3, 3);
                // The covering mega cell replaces the inner one, so cell (2,2) now reports outer
                // as its master.
                Assert.False(inner.IsMegaCell());
                Assert.Same(outer, page.findMasterCell(2, 2));

                // Combining through the page window leaves a covered cell pointing at its owner;
                // splitting frees every covered cell.
                Edit.Select(0);
                // Split acts on the current selection, and afterwards no cell keeps a megaCell
                // link.
                TestApp.Form.HandleSplitMegaCell();
                Assert.All(page.Cells, c => Assert.Null(c.megaCell));
                Assert.False(outer.IsMegaCell());

                // A 2x2 buffer pasted where it does not fit lands in the single cell.
                page.CreateMegaCell(page.GetCellAt(0, 0), 2, 2);
                Edit.Select(0);
                // The copied buffer is the 2x2 mega cell at (0,0).
                TestApp.Form.HandleCopy();
                Cell edge = page.GetCellAt(page.Columns - 1, 0);
                page.pageForm.SelectCell(edge);
                // In the last column a two-wide block cannot fit, so the paste gives an ordinary
                // cell; at (3,2) there is room, and the mega cell is rebuilt.
                TestApp.Form.HandlePaste(PasteMode.ReplaceAll);
                Assert.False(edge.IsMegaCell());
                Cell free = page.GetCellAt(3, 2);
                page.pageForm.SelectCell(free);
                TestApp.Form.HandlePaste(PasteMode.ReplaceAll);
                Assert.True(free.IsMegaCell());

                // A swap that cannot rebuild the mega cell at the other place changes nothing.
                TestApp.Form.CellSwap(page.GetCellAt(0, 0), edge);
                Assert.True(page.GetCellAt(0, 0).IsMegaCell());
                Assert.False(edge.IsMegaCell());
            });
        }

        /// <summary>
        /// Source cell: picture A, one action, border width 5. Target cell: picture B, another
        /// action. Each paste mode takes what it names; the picture counts follow the cells and
        /// a picture no longer used leaves the set's Picture folder.
        /// </summary>
        [Theory]
        [InlineData(PasteMode.ReplaceAll, "A", "CommonNavigateBack", 5, 2, 0)]
        [InlineData(PasteMode.ReplaceElements, "A", "CommonVolumeUp", 0, 2, 0)]
        [InlineData(PasteMode.ReplaceActions, "B", "CommonNavigateBack", 0, 1, 1)]
        [InlineData(PasteMode.ReplaceProperties, "B", "CommonVolumeUp", 5, 1, 1)]
        [InlineData(PasteMode.AddElements, "B,A", "CommonVolumeUp", 0, 2, 1)]
        [InlineData(PasteMode.AddActions, "B", "CommonVolumeUp,CommonNavigateBack", 0, 1, 1)]
        [InlineData(PasteMode.AddElementText, "B", "CommonVolumeUp", 0, 1, 1)]
        public void PasteModeTakesWhatItNamesAndKeepsPictureCounts(PasteMode modeArg, string picturesArg, string actionsArg, int borderArg, int countAArg, int countBArg)
        {
            // Both pictures are written before the set is made, so their files exist outside the
            // set and their paths are what the reference counts are asked about.
            string fileA = Edit.WritePicture("A"), fileB = Edit.WritePicture("B");
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                MainForm main = TestApp.Form;
                Cell source = page.GetCellAt(0), target = page.GetCellAt(1);
                AddPicture(source, fileA);
                // The action goes to the selected cell, which AddPicture has just made the source.
                main.HandleAddMenuAction("CommonNavigateBack");
                // The border is set before the copy so that the buffer holds it; the target has
                // none, which the assertion reads as width 0.
                source.Border = new Border() { Width = 5 };
                main.HandleCopy();
                // Picture B and the volume action go to the target after the copy, so the buffer
                // holds only the source.
                Element b = AddPicture(target, fileB);
                main.HandleAddMenuAction("CommonVolumeUp");

                main.HandlePaste(modeArg);
                // Worked: ReplaceAll gives A, the back action and border 5, with count A at 2 for
                // source and target and count B at 0; AddElements keeps B and appends A, so both
                // files stay in use.
                Assert.Equal(picturesArg, string.Join(",", target.Elements.Select(e => Path.GetFileNameWithoutExtension(e.ImageFileName))));
                Assert.Equal(actionsArg, string.Join(",", target.Actions.Select(a => a.Type.ToString())));
                Assert.Equal(borderArg, target.Border == null ? 0 : target.Border.Width);
                Assert.Equal(countAArg, KMDCreate.Doc.docRefs.GetRefCount(fileA));
                Assert.Equal(countBArg, KMDCreate.Doc.docRefs.GetRefCount(fileB));
                // The set's copy of B, found by its unique name, must exist exactly while B is
                // still counted.
                Assert.Equal(countBArg > 0, File.Exists(KMDCreate.ProjectDirectory + "\\Picture\\" + b.ImageUniqueName));
            });
        }

        [Fact]
        public void CutAndEraseReleaseThePictureAndPasteTakesItBack()
        {
            string file = Edit.WritePicture("C");
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                Cell cell = page.GetCellAt(0);
                // The unique name is read before the cut, which drops the picture's count to 0 and
                // deletes its copy in the Picture folder.
                string unique = AddPicture(cell, file).ImageUniqueName;
                string copy = KMDCreate.ProjectDirectory + "\\Picture\\" + unique;
                TestApp.Form.HandleCut();
                Assert.Equal(0, KMDCreate.Doc.docRefs.GetRefCount(file));
                Assert.False(File.Exists(copy));
                // Pasting the cut buffer into cell 2 counts the picture again and writes a copy
                // under the pasted element's unique name, which the check reads from the new
                // element.
                Edit.Select(2);
                TestApp.Form.HandlePaste(PasteMode.ReplaceAll);
                Assert.Equal(1, KMDCreate.Doc.docRefs.GetRefCount(file));
                Assert.True(File.Exists(KMDCreate.ProjectDirectory + "\\Picture\\" + page.GetCellAt(2).Elements[0].ImageUniqueName));
                // Erasing the pasted cell releases the picture once more.
                TestApp.Form.HandleErase();
                Assert.Equal(0, KMDCreate.Doc.docRefs.GetRefCount(file));
            });
        }

        /// <summary>
        /// Summarises the effective style through the cell getters, which fall back on the theme
        /// and then on the default.
        /// </summary>
        private static string Style(Cell cellArg)
        {
            Border border = cellArg.GetBorder();
            return cellArg.GetBackground() + " " + border.Color.ToArgb() + "/" + border.Width + " " + cellArg.GetFont().Size + " " + cellArg.GetPictureFont().Size;
        }

        /// <summary>
        /// Builds the expected summary by the same cascade: own border, else the theme's, else the
        /// default; the picture font falls back on the theme's main font.
        /// </summary>
        private static string Style(Theme themeArg, Border ownBorderArg = null)
        {
            Border border = ownBorderArg ?? themeArg.Border ?? AltaNex.NET.DataStructure.Common.DefaultBorder;
            return themeArg.Background + " " + border.Color.ToArgb() + "/" + border.Width + " " + themeArg.Font.Size + " " + (themeArg.PictureFont ?? themeArg.Font).Size;
        }

        /// <summary>A style value comes from the cell, else from its theme, else the default.</summary>
        [Fact]
        public void StyleComesFromTheCellElseItsThemeElseTheDefault()
        {
            Page page = Edit.NewSet();
            TestApp.Ui(() =>
            {
                Cell cell = page.GetCellAt(0);
                // With no theme, the getters must hand back the shared default instances
                // themselves, checked by reference.
                cell.ThemeName = null;
                Assert.Same(AltaNex.NET.DataStructure.Common.DefaultBorder, cell.GetBorder());
                Assert.Same(AltaNex.NET.DataStructure.Common.DefaultBackground, cell.GetBackground());

                cell.AddLibTheme("Blauw");
                // Applying a library theme puts it among the document's local themes under its
                // full name, and the cell's theme is that local instance, so editing it changes
                // what the cell shows.
                Theme theme = cell.GetTheme();
                Assert.Same(theme, KMDCreate.Doc.localThemes.GetTheme(KMDCreate.LibThemes.GetTheme("Blauw").FullName()));
                theme.Border = new Border() { Width = 6 };
                Assert.Equal(Style(theme), Style(cell));

                Border own = new Border() { Width = 3, Color = System.Drawing.Color.Red };
                // An own border overrides only the border; background and fonts still come from
                // the theme.
                cell.Border = own;
                Assert.Equal(Style(theme, own), Style(cell));

                // Applying a theme drops the cell's own values again.
                cell.AddLibTheme("Geel");
                Assert.Equal(Style(cell.GetTheme()), Style(cell));
                // A theme name that is not found falls back on the default border.
                cell.ThemeName = "Onbekend";
                Assert.Same(AltaNex.NET.DataStructure.Common.DefaultBorder, cell.GetBorder());
            });
        }

        /// <summary>At 60 open pages a new page comes with a warning; at 70 it is refused.</summary>
        [Fact]
        public void NewPageWarnsFromSixtyPagesAndStopsAtSeventy()
        {
            Edit.NewSet();
            TestApp.Ui(() =>
            {
                // Pages are added directly through AddPage until the warning count is reached;
                // only the button click is checked against the limits.
                while (KMDCreate.Doc.Pages.Count < KMDCreate.MaxOpenPagesWarning)
                    TestApp.Form.AddPage(Page.EmptyPage);
                string shown = null;
                // The handler for the next dialog is queued before the click; it records the
                // dialog text and confirms with OK.
                TestApp.AnswerNext(f => { shown = f.Text; f.DialogResult = DialogResult.OK; });
                Edit.Click("newPageTSB");
                Assert.Equal("Er is een groot aantal pagina's open.", shown);
                // Confirming the warning still adds the page: 60 pages become 61.
                Assert.Equal(61, KMDCreate.Doc.Pages.Count);

                while (KMDCreate.Doc.Pages.Count < KMDCreate.MaxOpenPages)
                    TestApp.Form.AddPage(Page.EmptyPage);
                shown = null;
                TestApp.AnswerNext(f => { shown = f.Text; f.DialogResult = DialogResult.OK; });
                // At the maximum the click is refused, and neither the pages nor the page list's
                // thumbnails grow past 70.
                Edit.Click("newPageTSB");
                Assert.Equal("Maximaal aantal open pagina's bereikt.", shown);
                Assert.Equal(70, KMDCreate.Doc.Pages.Count);
                Assert.Equal(70, TestApp.Form._pageList._pageThumbnails.Count);
            });
        }
    }
}
