/*
 * Drives the editor's side bar menus through reflection, as a user would click them, and checks
 * the files, registry values and in-memory set each command leaves behind. Item opens a private
 * tool strip button and walks a path of menu texts. Click clears the unsaved flag and then clicks,
 * and SaveAs and SavedSet build on it to produce saved sets. Every step runs on the editor's UI
 * thread through TestApp.Ui, and all steps share one MainForm and the static KMDCreate state, so
 * most cases start with NewSet. Any dialog a click opens must be answered by a handler armed with
 * TestApp.AnswerNext before that click. Background saves are awaited afterwards with WaitSaved
 * from the calling thread.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using Microsoft.Win32;
using Xunit;

namespace AltaNex.Tests
{
    /// <summary>
    /// Jobs 15-22 and 29: page management, save, open, delete, folders, print, backups, device
    /// conversion, library and crash recovery, run through the side bar menus as a user clicks them.
    /// </summary>
    public class SetJobsTests
    {
        /// <summary>
        /// Covers private and public instance members: the form's tool strip fields, SaveStarted,
        /// autoSaveTimer_Tick, PageThumbnail._image and the dialogs' owner field.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>Opens a side bar drop-down as the user does (its DropDownOpening builds it) and finds the item.</summary>
        internal static ToolStripMenuItem Item(string buttonArg, params string[] pathArg)
        {
            // The button is a private MainForm field named by buttonArg. GetField returns null for
            // an unknown name, so a wrong name ends in a NullReferenceException here.
            ToolStripDropDownItem button = (ToolStripDropDownItem)typeof(MainForm).GetField(buttonArg, Any).GetValue(TestApp.Form);
            // Raised first because the drop-down builds its items in its opening handler. Without
            // this, the search would run over whatever items were there before.
            Open(button);
            ToolStripItemCollection items = button.DropDownItems;
            ToolStripMenuItem item = null;
            // Each text descends one level. For example, ("Nieuwe bladenset", "T3 bladenset")
            // finds the first text on the button's drop-down and the second among that item's
            // sub-items. An empty path returns null.
            foreach (string text in pathArg)
            {
                item = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == text);
                Assert.True(item != null, "menu item '" + text + "' missing");
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>Raises DropDownOpening (Mono names its raiser OnDropDownShow).</summary>
        internal static void Open(ToolStripDropDownItem buttonArg)
        {
            // Mono's raiser is tried first and the .NET name second. If neither exists, raise is
            // null and Invoke throws.
            MethodInfo raise = typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", Any) ?? typeof(ToolStripDropDownItem).GetMethod("OnDropDownOpening", Any);
            raise.Invoke(buttonArg, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks a menu item; the open set has nothing unsaved, so no save prompt comes first.</summary>
        internal static void Click(string buttonArg, params string[] pathArg)
        {
            // Marking the open set unchanged before every click means no save prompt appears. With
            // no set loaded there is nothing to clear.
            if (KMDCreate.Doc != null)
                KMDCreate.Doc._hasChanged = false;
            // PerformClick runs the Click handlers at once on the calling thread, so callers wrap
            // it in TestApp.Ui.
            Item(buttonArg, pathArg).PerformClick();
        }

        /// <summary>Bladenset beheer ▸ Nieuwe bladenset ▸ T3.</summary>
        internal static void NewSet()
        {
            Click("documentHandlerTSB", "Nieuwe bladenset", "T3 bladenset");
        }

        /// <summary>Waits until the background save has ended.</summary>
        internal static void WaitSaved()
        {
            // Runs on the calling thread and reads the flag through Ui on each pass, so the UI
            // thread keeps pumping while the save runs. It polls at most 300 times at 100 ms,
            // about 30 seconds.
            FieldInfo started = typeof(MainForm).GetField("SaveStarted", Any);
            for (int i = 0; i < 300 && TestApp.Ui(() => (bool)started.GetValue(TestApp.Form)); i++)
                Thread.Sleep(100);
            // The flag is read once more after the loop, so a save still running after the limit
            // fails with this message.
            Assert.False(TestApp.Ui(() => (bool)started.GetValue(TestApp.Form)), "save did not end");
        }

        /// <summary>Bladenset beheer ▸ Bladenset opslaan als, answering the name dialog.</summary>
        internal static void SaveAs(string nameArg)
        {
            TestApp.Ui(() =>
            {
                // Armed before the click because the name dialog is modal: Click returns only
                // after the dialog closes. The timer set here finds the dialog while the dialog's
                // own message loop runs.
                TestApp.AnswerNext(f =>
                {
                    f.Controls.OfType<TextBox>().First().Text = nameArg;
                    f.Controls.OfType<Button>().First(b => b.Text == "Opslaan").PerformClick();
                });
                Click("documentHandlerTSB", "Bladenset opslaan als");
            });
            // The save goes on after the click returns, so the wait happens outside the UI call.
            WaitSaved();
        }

        /// <summary>A new T3 set with two pages saved as nameArg in the document folder.</summary>
        internal static string SavedSet(string nameArg)
        {
            TestApp.Ui(() =>
            {
                NewSet();
                // NewSet yields one page (the backup case asserts Single right after it), so this
                // makes two.
                TestApp.Form.HandleNewSheet();
            });
            SaveAs(nameArg);
            // The set's folder path has no extension. Its .kdf file sits beside it as this path
            // plus ".kdf".
            return KMDCreate.DefaultPrjPath + nameArg;
        }

        /// <summary>Answers the next print dialog with OK and counts the pages that reach its PrintDocument.</summary>
        private static int[] AnswerPrint()
        {
            // A one-element array lets the PrintPage handler, which runs later during the click,
            // raise a count the caller reads afterwards.
            int[] printed = { 0 };
            TestApp.AnswerNext(f =>
            {
                // The window found is the dialog's form, and the PrintDialog itself is read from
                // that form's private owner field.
                PrintDialog dialog = (PrintDialog)f.GetType().GetField("owner", Any).GetValue(f);
                // The print preview controller renders in memory; Mono still asks for an installed printer (printer.sh).
                dialog.Document.PrintController = new PreviewPrintController();
                // PrintPage fires once per printed page, so a three-page set counts 3.
                dialog.Document.PrintPage += (s, e) => printed[0]++;
                // Closing with OK lets the command go on and print.
                f.DialogResult = DialogResult.OK;
            });
            return printed;
        }

        [Fact]
        public void PageManagementWritesDefaultPageCopiesDeletesAndPrints()
        {
            TestApp.Ui(() =>
            {
                NewSet();
                // The default page file lives in the working copy folder. It is created by "Maak
                // standaard blad" and removed by "Verwijder standaard blad".
                string defaultPage = KMDCreate.ProjectDirectory + "\\DefaultPage.xml";
                Page original = KMDCreate.GetActivePage();
                Click("pageHandlerTSB", "Maak standaard blad");
                Assert.True(File.Exists(defaultPage));
                Click("pageHandlerTSB", "Verwijder standaard blad");
                Assert.False(File.Exists(defaultPage));

                Click("pageHandlerTSB", "Kopieer blad");
                Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                // The copy is the one page that is not the original by reference. Single fails
                // unless exactly one such page exists.
                Page copy = KMDCreate.Doc.docRefs.ValidPageRefs.Select(r => r.page).Single(p => p != original);
                Assert.NotEqual(original.ID, copy.ID);
                Assert.True(File.Exists(copy.pageRef.SheetFileName));

                // The copy is made active so that "Verwijder blad" removes it and not the
                // original.
                KMDCreate.SetActivePage(copy);
                Click("pageHandlerTSB", "Verwijder blad");
                // The working copy is stored before the checks, which then expect one page ref and
                // no sheet file for the copy.
                TestApp.Form.StoreTempDocToDisk();
                Assert.Single(KMDCreate.Doc.docRefs.ValidPageRefs);
                Assert.False(File.Exists(copy.pageRef.SheetFileName));

                KMDCreate.SetActivePage(original);
                // "Print blad" prints only the active page, so one page is expected.
                int[] printed = AnswerPrint();
                Click("pageHandlerTSB", "Print blad");
                Assert.Equal(1, printed[0]);
            });
        }

        [Fact]
        public void SaveWritesSetAndKdfKeepsWorkingCopyAndRecentList()
        {
            // The first six hex characters of a GUID keep names apart between runs that share the
            // same document folder.
            string name = "Opslaan_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string setPath = SavedSet(name);
            Assert.True(FileActions.IsSetDirectory(setPath));
            Assert.True(File.Exists(setPath + ".kdf"));
            Assert.Equal(2, Directory.GetFiles(setPath + "\\Sheet", "*.xml").Length);
            Assert.Equal(setPath, TestApp.Ui(() => KMDCreate.PathOfSet));
            // The recent list is a registry value named by the set, holding its path as data.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(BRASAREL.C_STR_RECENTLY_OPENED_KEY))
                Assert.Equal(setPath, key.GetValue(name));

            // An edit reaches the working copy on the autosave tick; a third page reaches the set on "Bladenset opslaan".
            string sheet = TestApp.Ui(() =>
            {
                Page page = TestApp.Form.HandleNewSheet();
                // Adding a Circle element to the first cell makes the text "Circle" show up in the
                // sheet file once the tick has written it.
                page.Cells[0].Elements.Add(new Element(page.Cells[0]) { Type = ElementType.Circle });
                // The autosave handler is called directly, with a null sender, instead of waiting
                // for its timer.
                typeof(MainForm).GetMethod("autoSaveTimer_Tick", Any).Invoke(TestApp.Form, new object[] { null, EventArgs.Empty });
                return page.pageRef.SheetFileName;
            });
            Assert.Contains("Circle", File.ReadAllText(sheet));
            // "Bladenset opslaan" writes to the set's existing path with no name dialog, so no
            // answer is armed.
            TestApp.Ui(() => Click("documentHandlerTSB", "Bladenset opslaan"));
            WaitSaved();
            // The two saved pages plus the one just added give 3, counted both in the refs read
            // from disk and in the sheet files.
            Assert.Equal(3, Document.LoadDocRefs(setPath).ValidPageRefs.Count);
            Assert.Equal(3, Directory.GetFiles(setPath + "\\Sheet", "*.xml").Length);
            // A saved page file is known again by the page ID it holds.
            Assert.Equal(TestApp.Ui(() => KMDCreate.Doc.Pages.Last().ID), FileActions.GetSavedPageID(sheet));
        }

        [Fact]
        public void OpenLoadsSetFromMenuAndRecentListAndRefusesDeviceSetWithoutLicence()
        {
            string name = "Openen_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string setPath = SavedSet(name);
            TestApp.Ui(() =>
            {
                // Replacing the saved set first means the menu must load it from disk.
                NewSet();
                Click("documentHandlerTSB", "Bladenset openen", name);
                Assert.Equal(name, KMDCreate.Doc.Name);
                Assert.Equal(setPath, KMDCreate.PathOfSet);
                Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                // Counts the sheet files in the working copy the open produced, not in the saved
                // set.
                Assert.Equal(2, Directory.GetFiles(KMDCreate.ProjectDirectory + "\\Sheet", "*.xml").Length);
                // Each thumbnail is drawn from the page's cache picture with the grid still visible.
                foreach (PageThumbnail thumbnail in TestApp.Form._pageList._pageThumbnails)
                {
                    System.Drawing.Bitmap image = (System.Drawing.Bitmap)typeof(PageThumbnail).GetField("_image", Any).GetValue(thumbnail);
                    // Each pixel index i maps to (i % Width, i / Width). The check passes when at
                    // least one pixel is darker than 0.8 brightness, that is, when the thumbnail
                    // is not blank.
                    Assert.Contains(Enumerable.Range(0, image.Width * image.Height), i => image.GetPixel(i % image.Width, i / image.Width).GetBrightness() < 0.8f);
                }

                NewSet();
                // The recent files button is opened by hand, and since Click is not used, the
                // unsaved flag is cleared directly below.
                ToolStripDropDownItem recent = (ToolStripDropDownItem)typeof(MainForm).GetField("recentFilesTSB", Any).GetValue(TestApp.Form);
                Open(recent);
                KMDCreate.Doc._hasChanged = false;
                recent.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == name).PerformClick();
                Assert.Equal(setPath, KMDCreate.PathOfSet);
                Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);

                // The same set in KMDG_Devices is a device set (listed before the project sets): refused
                // without its LicenceSettings.LIC.
                FileActions.CopyDirectory(setPath, KMDCreate.DeviceDirectory + name);
                File.Copy(setPath + ".kdf", KMDCreate.DeviceDirectory + name + ".kdf");
                NewSet();
                Click("documentHandlerTSB", "Bladenset openen", name);
                // After the refusal no set is loaded at all, and the new set opened just before is
                // gone as well.
                Assert.Null(KMDCreate.Doc);
                Assert.Equal(string.Empty, KMDCreate.PathOfSet);
            });
        }

        [Fact]
        public void CommandLineKdfOpensTheSetAtStart()
        {
            string name = "Opdrachtregel_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string setPath = SavedSet(name);
            MainForm second = null;
            try
            {
                TestApp.Ui(() =>
                {
                    // Cleared directly because HandleCloseProject is called without going through
                    // Click.
                    KMDCreate.Doc._hasChanged = false;
                    TestApp.Form.HandleCloseProject();
                    // These statics are set before the second form is built and initialized. Its
                    // Init then opens the named set, as the assertions check.
                    KMDCreate.OpenDirect = true;
                    KMDCreate.OpenDirectKdfName = name;
                    // The directory of the .kdf file is the folder holding both the set folder and
                    // its .kdf.
                    KMDCreate.OpenDirectKdfPath = Path.GetDirectoryName(setPath + ".kdf");
                    // AppFrm points at the second form so that code reaching the form through
                    // KMDCreate acts on it.
                    KMDCreate.AppFrm = second = new MainForm();
                    second.Init();
                    Assert.Equal(name, KMDCreate.Doc.Name);
                    Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                });
            }
            finally
            {
                // Runs even when an assertion fails, so later cases get the shared form back.
                TestApp.Ui(() => RestoreMainForm(second));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CrashRecoveryAtStartLoadsOrClearsTheLeftOverWorkingCopy(bool restoreArg)
        {
            MainForm second = null;
            try
            {
                TestApp.Ui(() =>
                {
                    NewSet();
                    TestApp.Form.HandleNewSheet();
                    // The stored working copy stays on disk. Starting a second form over it acts
                    // as a restart after a crash.
                    TestApp.Form.StoreTempDocToDisk();
                    KMDCreate.AppFrm = second = new MainForm();
                    // Armed before Init because Init asks whether to restore: Yes loads the
                    // left-over copy and No removes its folder.
                    TestApp.AnswerNext(f => f.DialogResult = restoreArg ? DialogResult.Yes : DialogResult.No);
                    second.Init();
                    Assert.Equal(restoreArg, Directory.Exists(KMDCreate.ProjectDirectory));
                    if (restoreArg)
                    {
                        // The restored set belongs to the second form and has no set path, since
                        // it was never saved as a set.
                        Assert.Same(second.Document, KMDCreate.Doc);
                        Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                        Assert.Equal(string.Empty, KMDCreate.PathOfSet);
                    }
                });
            }
            finally
            {
                TestApp.Ui(() => RestoreMainForm(second));
            }
        }

        /// <summary>
        /// Undoes a second-form case on the UI thread. It switches OpenDirect off, points AppFrm
        /// back at the shared form, and disposes the second form (null if it was never built). It
        /// then clears the unsaved flag so NewSet is not prompted, leaving a fresh T3 set for the
        /// next case.
        /// </summary>
        private static void RestoreMainForm(MainForm secondArg)
        {
            KMDCreate.OpenDirect = false;
            KMDCreate.AppFrm = TestApp.Form;
            if (secondArg != null)
                secondArg.Dispose();
            if (KMDCreate.Doc != null)
                KMDCreate.Doc._hasChanged = false;
            NewSet();
        }

        [Fact]
        public void DeleteSetAndDocumentFolderChoiceKeptInConfig()
        {
            string name = "Verwijder_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string setPath = SavedSet(name);
            string folder = TestApp.TempDir("docmap");
            TestApp.Ui(() =>
            {
                // Answers the delete confirmation with Yes.
                TestApp.AnswerNext(DialogResult.Yes);
                Click("documentHandlerTSB", "Verwijder bladenset", name);
                Assert.False(Directory.Exists(setPath));
                Assert.False(File.Exists(setPath + ".kdf"));

                TestApp.AnswerNext(f =>
                {
                    ((FolderBrowserDialog)f.GetType().GetField("owner", Any).GetValue(f)).SelectedPath = folder;
                    f.DialogResult = DialogResult.OK;
                });
                Click("documentHandlerTSB", "Kies document map");
                // The documents folder becomes the choice plus "\KMDG_Projects\". For example,
                // ".../docmap_1a2b3c4d" gives ".../docmap_1a2b3c4d\KMDG_Projects\".
                Assert.Equal(folder + "\\KMDG_Projects\\", KMDCreate.DefaultPrjPath);
                Assert.True(Directory.Exists(KMDCreate.DefaultPrjPath));
                // Reading KMDConfig.xml shows the choice was written to the config, not only held
                // in memory.
                Assert.Contains(folder, File.ReadAllText(KMDCreate.LocalAppDirectory + "\\KMDConfig.xml"));

                // Goes back to the Personal folder and opens no dialog.
                Click("documentHandlerTSB", "Standaard document map");
                string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Assert.Equal(personal + "\\KMDG_Projects\\", KMDCreate.DefaultPrjPath);
                Assert.Contains(personal, File.ReadAllText(KMDCreate.LocalAppDirectory + "\\KMDConfig.xml"));
            });
        }

        [Fact]
        public void PrintSetPrintsEachPage()
        {
            TestApp.Ui(() =>
            {
                NewSet();
                TestApp.Form.HandleNewSheet();
                TestApp.Form.HandleNewSheet();
                int[] printed = AnswerPrint();
                Click("documentHandlerTSB", "Print bladenset");
                // The page from NewSet plus the two added pages give three PrintPage events.
                Assert.Equal(3, printed[0]);
            });
        }

        [Theory]
        [InlineData(".zip", "Backup bladenset openen")]
        [InlineData(".backup_zip", "Vorige backup openen")]
        public void BackupZipIsUnpackedIntoTheWorkingCopyAndLoaded(string extensionArg, string menuArg)
        {
            string name = "Backup_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            TestApp.Ui(() =>
            {
                NewSet();
                TestApp.Form.HandleNewSheet();
                TestApp.Form.StoreTempDocToDisk();
                // The archive holds the working copy folder and its .kdf, named after the set plus
                // the extension that each menu lists.
                SafeArchive zip = new SafeArchive(KMDCreate.ProjectBackupDirectory + name + extensionArg);
                zip.Add(KMDCreate.ProjectDirectory);
                zip.Add(KMDCreate.ProjectDirectory + ".kdf");
                zip.Close();
                // Replacing the set leaves one page, showing that the archive's two pages are not
                // already loaded.
                NewSet();
                Assert.Single(KMDCreate.Doc.docRefs.ValidPageRefs);

                Click("documentHandlerTSB", menuArg, name);
                // The loaded set takes the archive's name.
                Assert.Equal(name, KMDCreate.Doc.Name);
                Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                Assert.Equal(2, Directory.GetFiles(KMDCreate.ProjectDirectory + "\\Sheet", "*.xml").Length);
            });
        }

        [Theory]
        [InlineData("bladenset Omzetten naar een T3 micro bladenset", DeviceType.T3MicroLandscape)]
        [InlineData("bladenset Omzetten naar een T3 To Go 8\" (HD) bladenset", DeviceType.T3ToGo)]
        [InlineData("bladenset Omzetten naar een T3 To Go 11\"(Full HD) set", DeviceType.T4_FullHD)]
        [InlineData("bladenset Omzetten naar een T3 To Go 12 \" WUXGA", DeviceType.ToGoWUXGA)]
        public void ConvertDeviceTypeRewritesAndReloadsTheSet(string itemArg, DeviceType targetArg)
        {
            TestApp.Ui(() =>
            {
                NewSet();
                TestApp.Form.HandleNewSheet();
                TestApp.Form.StoreTempDocToDisk();
                Document before = KMDCreate.Doc;
                // Joins the text of every sheet file before conversion, so the later comparison
                // shows the files were rewritten.
                string sheets = string.Join("", Directory.GetFiles(KMDCreate.ProjectDirectory + "\\Sheet").Select(File.ReadAllText));
                // Confirms the conversion prompt.
                TestApp.AnswerNext(DialogResult.Yes);
                Click("documentHandlerTSB", "bladenset Omzetten naar ...", itemArg);
                // NotSame shows the set was reloaded as a new Document, and the next lines check
                // the device type both in memory and on disk.
                Assert.NotSame(before, KMDCreate.Doc);
                Assert.Equal(targetArg, KMDCreate.Doc.docRefs.DeviceType);
                Assert.Equal(targetArg, Document.LoadDocRefs(KMDCreate.ProjectDirectory).DeviceType);
                Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                Assert.NotEqual(sheets, string.Join("", Directory.GetFiles(KMDCreate.ProjectDirectory + "\\Sheet").Select(File.ReadAllText)));
            });
        }

        [Fact]
        public void LibraryPageAndSetSavedInsertedAndDeleted()
        {
            string name = "Bib_" + Guid.NewGuid().ToString("N").Substring(0, 6);
            TestApp.Ui(() =>
            {
                NewSet();
                TestApp.Form.HandleNewSheet();
                TestApp.AnswerNext(f =>
                {
                    f.Controls.OfType<TextBox>().First().Text = name;
                    f.Controls.OfType<Button>().First(b => b.Text == "Opslaan").PerformClick();
                });
                // Same name dialog as in SaveAs. The save is awaited outside the UI call.
                Click("libraryManagerTSB", "Opslaan als lokale bibliotheek set");
            });
            WaitSaved();
            string libSet = KMDCreate.LibraryDirectory + name;
            Assert.True(FileActions.IsSetDirectory(libSet));
            Assert.Equal(2, Document.LoadDocRefs(libSet).ValidPageRefs.Count);

            TestApp.Ui(() =>
            {
                TestApp.AnswerNext(f =>
                {
                    f.Controls.OfType<TextBox>().First().Text = name + "_blad";
                    f.Controls.OfType<Button>().First(b => b.Text == "Opslaan").PerformClick();
                });
                // The active page is saved as its own library set named with "_blad", which holds
                // a single page ref.
                Click("libraryManagerTSB", "Opslaan als bibliotheek blad");
            });
            WaitSaved();
            Assert.Single(Document.LoadDocRefs(libSet + "_blad").ValidPageRefs);

            TestApp.Ui(() =>
            {
                NewSet();
                Click("libraryManagerTSB", "Invoegen lokale bibliotheek set", name);
                // The one page from NewSet plus the two inserted pages give 3, and the distinct
                // PageGUID count shows the inserted pages reuse no GUID.
                Assert.Equal(3, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                Assert.Equal(3, KMDCreate.Doc.docRefs.ValidPageRefs.Select(r => r.PageGUID).Distinct().Count());

                TestApp.AnswerNext(DialogResult.Yes);
                Click("libraryManagerTSB", "Verwijder lokale bibliotheek set", name);
                Assert.False(Directory.Exists(libSet));
                Assert.False(File.Exists(libSet + ".kdf"));

                // Resets the library folder to Library under the local application folder.
                Click("libraryManagerTSB", "Standaard bibliotheek map");
                Assert.Equal(KMDCreate.LocalAppDirectory + "\\Library\\", KMDCreate.LibraryDirectory);
            });
        }
    }
}
