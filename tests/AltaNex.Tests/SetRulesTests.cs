/*
 * Checks set-level file rules against real disk contents. One helper drops a rectangle with a
 * 20-point font into cell 0 of a page, and another reads every saved sheet back from disk in page
 * order, so scaling is judged on files rather than on pages in memory. A local CRC-32 recomputes
 * each sheet's checksum to compare with the value in its page ref. The path test builds backslash
 * paths by hand and checks them against Path.Combine results on the same folders.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using Xunit;
using Action = AltaNex.NET.DataStructure.Action;

namespace AltaNex.Tests
{
    /// <summary>
    /// The rules the set jobs rest on: device scaling, sheet CRC and length, XML names of
    /// [XmlEnum] values, and the code's backslash paths under MONO_IOMAP=all.
    /// </summary>
    public class SetRulesTests
    {
        private static Element AddRectangle(Page pageArg)
        {
            Cell cell = pageArg.Cells[0];
            // Box left 100, top 100, width 100, height 60; the conversion test traces these
            // numbers.
            Element element = new Element(cell) { Type = ElementType.Rectangle, boundingBox = new Rectangle(100, 100, 100, 60) };
            element.Font = new AltaNex.NET.DataStructure.Font { Size = 20 };
            cell.Elements.Add(element);
            return element;
        }

        private static Element[] SavedRectangles()
        {
            // Loads every valid sheet file again, so a page scaled only in memory or only on disk
            // shows up; Single fails if the cell holds anything besides the rectangle.
            return KMDCreate.Doc.docRefs.ValidPageRefs.OrderBy(r => r.PageNr)
                .Select(r => r.LoadPage(r.SheetFileName).Cells[0].Elements.Single()).ToArray();
        }

        [Fact]
        public void ConvertScalesPagesInMemoryAndOnDiskOnceByTheTargetOverSourceScreen()
        {
            TestApp.Ui(() =>
            {
                SetJobsTests.NewSet();
                AddRectangle(KMDCreate.GetActivePage());
                AddRectangle(TestApp.Form.HandleNewSheet());
                TestApp.Form.StoreTempDocToDisk();
                // Reloaded, only the page shown is in memory: the other one is scaled from disk.
                TestApp.Form.CloseCurrentProject();
                TestApp.Form.LoadSet(KMDCreate.ProjectDirectory);
                // Going to the first page makes it the one held in memory, so the second stays on
                // disk for the conversion.
                KMDCreate.Doc.docRefs.ValidPageRefs[0].thumbNail.GotoPage();

                // T3 800x600 to ToGo 8" 1280x800: x * 1.6, y * 4/3, fonts by the smaller factor.
                TestApp.AnswerNext(DialogResult.Yes);
                SetJobsTests.Click("documentHandlerTSB", "bladenset Omzetten naar ...", "bladenset Omzetten naar een T3 To Go 8\" (HD) bladenset");
                foreach (Element element in SavedRectangles())
                {
                    // Worked: left 100*1.6=160, right 200*1.6=320, top 100*4/3=133.3 to 133,
                    // bottom 160*4/3=213.3 to 213; the font takes the smaller factor 4/3, so 20
                    // becomes 26.7 and rounds to 27.
                    Assert.Equal(Rectangle.FromLTRB(160, 133, 320, 213), element.boundingBox);
                    Assert.Equal(27, element.Font.Size);
                }

                // and back to T3: the original boxes again; fonts take the smaller factor 0.625.
                TestApp.AnswerNext(DialogResult.Yes);
                SetJobsTests.Click("documentHandlerTSB", "bladenset Omzetten naar ...", "bladenset Omzetten naar een T3 bladenset");
                foreach (Element element in SavedRectangles())
                {
                    // Worked back: x by 0.625 gives 100 and 200, and y by 0.75 gives 99.75 and
                    // 159.75, both rounding to the original box; the font becomes 27*0.625=16.9,
                    // so 17, and does not return to 20.
                    Assert.Equal(new Rectangle(100, 100, 100, 60), element.boundingBox);
                    Assert.Equal(17, element.Font.Size);
                }
            });
        }

        /// <summary>
        /// Bitwise reflected CRC-32 with an all-ones start and a final inversion; (uint)-(int)(crc
        /// &amp; 1) is all ones when the low bit is set and zero otherwise, so the polynomial is
        /// XORed in only in that case.
        /// </summary>
        private static uint Crc32(byte[] dataArg)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in dataArg)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return ~crc;
        }

        [Fact]
        public void SheetCrcAndLengthFollowTheSheetFileAndChangeOnlyWithTheirPage()
        {
            TestApp.Ui(() =>
            {
                SetJobsTests.NewSet();
                TestApp.Form.HandleNewSheet();
                TestApp.Form.StoreTempDocToDisk();
                // The refs are read back from the stored description rather than taken from
                // memory, so the checks see what was written.
                PageRef[] stored = Document.LoadDocRefs(KMDCreate.ProjectDirectory).ValidPageRefs.OrderBy(r => r.PageNr).ToArray();
                Assert.Equal(2, stored.Length);
                foreach (PageRef pageRef in stored)
                {
                    byte[] sheet = File.ReadAllBytes(KMDCreate.ProjectDirectory + "\\Sheet\\" + pageRef.UniquePageName + ".xml");
                    Assert.Equal(sheet.Length, pageRef.FileLength);
                    Assert.Equal(Crc32(sheet), pageRef.FileCRC);
                }

                AddRectangle(KMDCreate.Doc.docRefs.ValidPageRefs.OrderBy(r => r.PageNr).First().page);
                TestApp.Form.StoreTempDocToDisk();
                PageRef[] edited = Document.LoadDocRefs(KMDCreate.ProjectDirectory).ValidPageRefs.OrderBy(r => r.PageNr).ToArray();
                // Only the first sheet gained a rectangle, so only its length and CRC may change;
                // the untouched second sheet must keep both.
                Assert.NotEqual(stored[0].FileCRC, edited[0].FileCRC);
                Assert.NotEqual(stored[0].FileLength, edited[0].FileLength);
                Assert.Equal(stored[1].FileCRC, edited[1].FileCRC);
                Assert.Equal(stored[1].FileLength, edited[1].FileLength);
            });
        }

        [Fact]
        public void SheetXmlHoldsXmlEnumNamesAndReadsThemBack()
        {
            TestApp.Ui(() =>
            {
                SetJobsTests.NewSet();
                Page page = KMDCreate.GetActivePage();
                // A symbol input area and a debug action give two enum values whose XML names
                // differ from their member names.
                page.InputAreas.Add(new InputArea(page, InputAreaType.SymbolBox, 0, 5, 2, 1));
                page.Cells[0].Actions.Add(new Action { Type = ActionType.DebugGebruiker });
                TestApp.Form.StoreTempDocToDisk();

                string xml = File.ReadAllText(page.pageRef.SheetFileName);
                Assert.Contains("Type=\"Symbols\"", xml);
                Assert.Contains("Type=\"Gebruiker\"", xml);
                // Reading the sheet back must map those names to the same enum members.
                Page read = page.pageRef.LoadPage(page.pageRef.SheetFileName);
                Assert.Equal(InputAreaType.SymbolBox, read.InputAreas.Single().Type);
                Assert.Equal(ActionType.DebugGebruiker, read.Cells[0].Actions.Single().Type);
            });
        }

        [Fact]
        public void BackslashPathsOfTheCodeMeetRealFoldersUnderMonoIomap()
        {
            string root = TestApp.TempDir("paden");
            // The path is built with a literal backslash, the way the code under test builds its
            // paths, while the checks use Path.Combine on the same folders.
            string set = root + "\\Set";
            Assert.True(FileActions.CreateSetDirectory(set));
            Assert.True(Directory.Exists(Path.Combine(root, "Set", "Sheet")));
            Assert.True(FileActions.IsSetDirectory(set));
            Assert.True(FileActions.IsSetDirectory(Path.Combine(root, "Set")));
            // A sheet file with a space in its name gives the copy some content to carry.
            File.WriteAllText(Path.Combine(root, "Set", "Sheet", "Blad 1.xml"), "<Document/>");

            Assert.True(FileActions.CopySet(set, root + "\\Kopie"));
            Assert.True(File.Exists(Path.Combine(root, "Kopie", "Sheet", "Blad 1.xml")));
            Assert.True(FileActions.IsSetDirectory(root + "\\Kopie"));

            // Without its Text folder a copied set is no longer recognised as a set, and a folder
            // that does not exist is not one either.
            Directory.Delete(Path.Combine(root, "Kopie", "Text"));
            Assert.False(FileActions.IsSetDirectory(root + "\\Kopie"));
            Assert.False(FileActions.IsSetDirectory(root + "\\Geen"));
        }
    }
}
