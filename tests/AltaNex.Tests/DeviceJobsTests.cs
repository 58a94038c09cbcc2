/*
 * Drives the editor's own handlers from xUnit tests and checks what they leave behind in the open
 * set, on disk, in databases and in the texts of the dialogs they show. Most work runs on the UI
 * thread through TestApp.Ui, and private handlers and fields of TestApp.Form are reached by
 * reflection through CallOn, Call and Field. Answering answers each modal window that opens while
 * it lives, and Stick mounts a disk image that the editor's drive look-up finds. All tests share
 * the static KMDCreate state, so a test usually starts from NewSet and clears _hasChanged before
 * closing or replacing a set, so that no close prompt waits for an answer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using System.Data.SqlServerCe;
using Xunit;
using Action = AltaNex.NET.DataStructure.Action;

namespace AltaNex.Tests
{
    /// <summary>Jobs 8, 9, 23-28, 30, 31 and the IR and word databases, through the editor's own handlers.</summary>
    public class DeviceJobsTests
    {
        #region helpers
        /// <summary>
        /// Looks up a method by name and argument count only, across public and non-public,
        /// instance and static members. Overloads with the same number of parameters are not told
        /// apart, and a name that matches nothing makes First throw. Exceptions from the invoked
        /// method arrive wrapped in a TargetInvocationException.
        /// </summary>
        internal static object CallOn(object targetArg, string nameArg, params object[] argsArg)
        {
            // A Type passed as the target selects that type's members and makes the call static,
            // with a null instance.
            Type type = targetArg as Type ?? targetArg.GetType();
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == nameArg && m.GetParameters().Length == argsArg.Length);
            return method.Invoke(targetArg is Type ? null : targetArg, argsArg);
        }

        /// <summary>
        /// Calls a handler of the editor's main form, e.g. Call("newPageTSB_Click", null,
        /// EventArgs.Empty).
        /// </summary>
        internal static object Call(string nameArg, params object[] argsArg)
        {
            return CallOn(TestApp.Form, nameArg, argsArg);
        }

        /// <summary>
        /// Reads an instance field of the target's runtime type. A wrong name gives a null
        /// FieldInfo and so a NullReferenceException rather than an assertion failure.
        /// </summary>
        internal static object Field(object targetArg, string nameArg)
        {
            return targetArg.GetType().GetField(nameArg, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(targetArg);
        }

        /// <summary>Starts an empty T3 set through the side bar's handler (UI thread).</summary>
        internal static void NewSet()
        {
            // Clearing the changed flag first means the new-set handler finds nothing to save and
            // raises no close prompt, which would otherwise block the UI thread.
            if (KMDCreate.Doc != null) KMDCreate.Doc._hasChanged = false;
            // The menu item's text selects the device type of the new set; "T3 ToGo 8\" Bladenset"
            // in the logging test gives DeviceType.T3ToGo.
            Call("newDocumentTSB_Click", new ToolStripMenuItem("T3 bladenset"), EventArgs.Empty);
        }

        /// <summary>Caption and message of a message box (Mono keeps the message in a field).</summary>
        internal static string Message(Form formArg)
        {
            // Starts from the caption and appends each string field declared between the form's
            // own class and Form, each after a "|". A caption "Let op" and one field "Doorgaan?"
            // give "Let op|Doorgaan?"; a null field adds only the "|".
            string text = formArg.Text;
            for (Type t = formArg.GetType(); t != typeof(Form); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (f.FieldType == typeof(string)) text += "|" + f.GetValue(formArg);
            return text;
        }

        /// <summary>A screenshot of the X display into /tmp/tests_devices_shots (any thread).</summary>
        internal static void Shot(string nameArg)
        {
            // Any failure, such as a missing import command or no display, is swallowed, so a
            // screenshot never fails a test; WaitForExit caps the wait at ten seconds.
            try
            {
                Directory.CreateDirectory("/tmp/tests_devices_shots");
                Process.Start("import", "-window root /tmp/tests_devices_shots/" + nameArg + ".png").WaitForExit(10000);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs on the calling test thread and hands each DoEvents to the UI thread, 50 ms apart,
        /// so timers such as Answering's and other queued UI work get processed while the test
        /// waits. With 0 ms the loop body never runs.
        /// </summary>
        internal static void Pump(int msArg)
        {
            DateTime end = DateTime.Now.AddMilliseconds(msArg);
            while (DateTime.Now < end) { TestApp.Ui(() => Application.DoEvents()); Thread.Sleep(50); }
        }
        #endregion

        /// <summary>
        /// Without the Handicom licence the add-symbol handler shows a refusal and adds nothing to
        /// the active cell.
        /// </summary>
        [Fact]
        public void HandicomSymbolRunsThroughPolysymAndIsRefusedWithoutItsLicence()
        {
            // Captured inside the UI callback, because the Answering instance exists only there.
            List<string> messages = null;
            Cell cell = TestApp.Ui(() =>
            {
                NewSet();
                // Every dialog gets OK, and each one is shot as "08_handicom_1", "08_handicom_2"
                // and so on.
                using (Answering answers = new Answering((f, m) => DialogResult.OK, "08_handicom"))
                {
                    messages = answers.Messages;
                    Call("addSymbolTSB_Click", (object)null, EventArgs.Empty);
                }
                return KMDCreate.GetActiveCell();
            });
            Assert.Contains(messages, m => m.Contains("geen licentie voor de Handicom Polysym"));
            Assert.Empty(cell.Elements);
        }

        /// <summary>
        /// With AllowSymbolStix at 0 the SymbolStix handler refuses with a message and leaves the
        /// active cell empty.
        /// </summary>
        [Fact]
        public void SymbolStixIsRefusedWithoutTheLicence()
        {
            List<string> messages = null;
            Cell cell = TestApp.Ui(() =>
            {
                NewSet();
                using (Answering answers = new Answering((f, m) => DialogResult.OK, "09_symbolstix"))
                {
                    messages = answers.Messages;
                    Call("addSymbolStixTSB_Click", (object)null, EventArgs.Empty);
                }
                return KMDCreate.GetActiveCell();
            });
            Assert.Equal(0, KMDCreate.AllowSymbolStix);
            Assert.Contains(messages, m => m.Contains("SymbolStix is niet opgenomen in uw licentie"));
            Assert.Empty(cell.Elements);
        }

        /// <summary>
        /// Builds a two-page set whose first cell evaluates an expression and then navigates,
        /// starts running on the PC, runs the cell's actions and stops again.
        /// </summary>
        [Fact]
        public void RunOnPcNavigatesEvaluatesAndStopRestores()
        {
            MainForm form = TestApp.Form;
            TestApp.Ui(() =>
            {
                NewSet();
                form.HandleNewSheet();
                Page first = KMDCreate.Doc.Pages[0], second = KMDCreate.Doc.Pages[1];
                KMDCreate.AppFrm._pageNavigator.ShowPage(first.pageRef);
                Cell cell = first.Cells[0];
                KMDCreate.SetActiveCell(cell);
                cell.Actions.Add(new Action(cell) { Type = ActionType.EvalExpression, Parameters = "False;cell.ScanIndex = 7" });
                cell.Actions.Add(new Action(cell) { Type = ActionType.CommonNavigateToPage, PageName = second.pageRef.UniquePageName });
                // The checks run in a second UI call, after the screenshot, so the running view is
                // drawn first.
                Call("runOnPCTSMI_Click", (object)null, EventArgs.Empty);
            });
            Shot("26_run_on_pc");
            TestApp.Ui(() =>
            {
                Assert.True((bool)Field(form, "_runningOnPC"));
                Assert.False(((Control)Field(form, "toolStripSide")).Visible);
                Page first = KMDCreate.Doc.Pages[0];
                // ExecuteActions runs the list in order: the evaluation first, then the
                // navigation.
                form.ExecuteActions(first.Cells[0].Actions);
                Assert.Equal(7, first.Cells[0].ScanIndex);
                Assert.Same(KMDCreate.Doc.Pages[1], KMDCreate.GetActivePage());
                // Stopping must clear _runningOnPC and show the side toolbar again.
                form.HandleStopRunOnPC();
                Assert.False((bool)Field(form, "_runningOnPC"));
                Assert.True(((Control)Field(form, "toolStripSide")).Visible);
            });
        }

        /// <summary>
        /// Opens the document menu the way the UI does and checks that, outside service mode, it
        /// offers saving but no service, regression or PC-set items.
        /// </summary>
        [Fact]
        public void ServiceFunctionsAreNotOfferedWithoutALicence()
        {
            string[] items = TestApp.Ui(() =>
            {
                NewSet();
                ToolStripDropDownItem menu = (ToolStripDropDownItem)Field(TestApp.Form, "documentHandlerTSB");
                // The DropDownOpening handler fills the menu, so the items exist only after this
                // call.
                Call("documentHandlerTSB_DropDownOpening", menu, EventArgs.Empty);
                // Flattens the top items and one level of their sub-items; an item with a null
                // Text counts as an empty string.
                return menu.DropDownItems.Cast<ToolStripItem>()
                    .SelectMany(i => new[] { i }.Concat((i as ToolStripDropDownItem)?.DropDownItems.Cast<ToolStripItem>() ?? new ToolStripItem[0]))
                    .Select(i => i.Text ?? string.Empty).ToArray();
            });
            Assert.False(KMDCreate.ServiceMode);
            Assert.Contains(items, t => t.StartsWith("Bladenset opslaan"));
            Assert.DoesNotContain(items, t => t.StartsWith("Service!") || t.Contains("regressie") || t.Contains("PC set"));
        }

        [Fact]
        public void ViewTogglesAndHelpIndex()
        {
            MainForm form = TestApp.Form;
            TestApp.Ui(() =>
            {
                // Toggling the info button twice must return ShowInfo to its starting value; the
                // first assertion pairs ShowInfo with the inverse of the button's Checked state.
                ToolStripButton info = (ToolStripButton)Field(form, "toolInfo");
                bool before = KMDCreate.ShowInfo;
                info.Checked = !info.Checked;
                Assert.Equal(!info.Checked, KMDCreate.ShowInfo);
                info.Checked = !info.Checked;
                Assert.Equal(before, KMDCreate.ShowInfo);

                // Each click of the navigation toggle flips _navThruPages, so two clicks leave it
                // as found.
                bool nav = form._navThruPages;
                Call("navigationToggleTSB_Click", (object)null, EventArgs.Empty);
                Assert.Equal(!nav, form._navThruPages);
                Call("navigationToggleTSB_Click", (object)null, EventArgs.Empty);
                Assert.Equal(nav, form._navThruPages);
            });
            // OpenHelpFile builds <current folder>\Help\index.html; the program starts in its own folder.
            string help = Directory.GetCurrentDirectory() + "\\Help\\index.html";
            // Checked outside the UI call; the path is built from the current directory, as the
            // comment above describes.
            Assert.True(File.Exists(help), help);
        }

        /// <summary>
        /// Checks that user actions are written to a log and that replaying that log rebuilds the
        /// same set.
        /// </summary>
        [Fact]
        public void UserActionsAreLoggedAndReplayed()
        {
            string[] begun = TestApp.Ui(() =>
            {
                if (KMDCreate.Doc != null) KMDCreate.Doc._hasChanged = false;
                // A new T3 ToGo set has one page; the new-page click makes it two, and both steps
                // land in UserActionLogFile.
                Call("newDocumentTSB_Click", new ToolStripMenuItem("T3 ToGo 8\" Bladenset"), EventArgs.Empty);
                Call("newPageTSB_Click", (object)null, EventArgs.Empty);
                Assert.Equal(2, KMDCreate.Doc.Pages.Count);
                return File.ReadAllLines(KMDCreate.UserActionLogFile);
            });
            // The page GUIDs are kept so the replayed set can be compared against them.
            string[] guids = TestApp.Ui(() => KMDCreate.Doc.docRefs.ValidPageRefs.Select(r => r.PageGUID).ToArray());
            // Log lines start with the handler name and a '~'; the last new-page step is kept for
            // the shorter replays below.
            string log = begun.Last(l => l.StartsWith("newPageTSB_Click~"));
            string replay = Path.Combine(TestApp.TempDir("replay"), "UserActions.log");
            // A set begun with "Nieuwe bladenset" replays from its first step: device type and page GUIDs.
            File.WriteAllLines(replay, begun);
            // Closing the set first makes the replay rebuild it from nothing, so equal device type
            // and equal GUIDs show that both were logged.
            TestApp.Ui(() =>
            {
                KMDCreate.Doc._hasChanged = false;
                TestApp.Form.HandleCloseProject();
                UserAction.Run(replay);
                Assert.Equal(DeviceType.T3ToGo, KMDCreate.Doc.docRefs.DeviceType);
                Assert.Equal(guids, KMDCreate.Doc.docRefs.ValidPageRefs.Select(r => r.PageGUID));
            });
            // A step without values ("handlePrintPage~") ends its own line and does not swallow the next step.
            File.WriteAllText(replay, log + "\nhandlePrintPage~\n" + log + "\n");
            TestApp.Ui(() =>
            {
                NewSet();
                UserAction.Run(replay);
                // Run returns only after the replay has finished, so Playing is false again.
                Assert.False(UserAction.Playing);
                Assert.Equal(3, KMDCreate.Doc.Pages.Count);
            });
            // Annuleren on the prompt to close the changed set keeps it open, and nothing is replayed into it.
            string regressionSet = TestApp.TempDir("regression");
            File.WriteAllText(Path.Combine(regressionSet, UserAction.LogFile), log + "\n");
            TestApp.Ui(() =>
            {
                KMDCreate.Doc._hasChanged = true;
                // Cancel answers the close prompt that the changed flag raises.
                TestApp.AnswerNext(DialogResult.Cancel);
                // The folder name and its parent path, with a trailing backslash, are passed
                // separately.
                TestApp.Form.HandleRegressDocument(Path.GetFileName(regressionSet), Path.GetDirectoryName(regressionSet) + "\\");
                Assert.Equal(3, KMDCreate.Doc.Pages.Count);
                // Cleared again so that later tests can replace the set without a prompt.
                KMDCreate.Doc._hasChanged = false;
            });
        }
        /// <summary>A database made the way the editor's .sdf files are, through the SQL CE stand-in.</summary>
        internal static string MakeDatabase(string schemaArg, string fileArg)
        {
            // Creates the database in a temporary folder from a schema script found in the DB
            // folder beside the editor's assembly.
            string file = Path.Combine(TestApp.TempDir("db"), fileArg);
            string schema = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "DB", schemaArg));
            // Writing an empty file first truncates any earlier file of that name before the
            // schema runs against it.
            File.WriteAllBytes(file, new byte[0]);
            using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                // The whole script runs as one command, so any rows it inserts are there before
                // the test starts.
                using (SqlCeCommand command = new SqlCeCommand(schema, connection))
                    command.ExecuteNonQuery();
            }
            return file;
        }

        internal static void Insert(string fileArg, string sqlArg, params object[] valuesArg)
        {
            using (SqlCeConnection connection = new SqlCeConnection("Data Source=" + fileArg))
            using (SqlCeCommand command = new SqlCeCommand(sqlArg, connection))
            {
                connection.Open();
                for (int i = 0; i < valuesArg.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, valuesArg[i]);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fills a small IR database and checks its lookups of brands, devices and buttons, and
        /// deleting a device after a confirmation.
        /// </summary>
        [Fact]
        public void IrDatabaseLooksUpBrandsDevicesAndButtons()
        {
            string db = MakeDatabase("IrDatabase.sql", "IrCreate.SDF");
            Insert(db, "INSERT INTO M_Brands (BrandName) VALUES (@p0), (@p1)", "Philips", "Sony");
            Insert(db, "INSERT INTO M_Protocol (IRPFile, NiceName) VALUES (@p0, @p1)", "rc5.irp", "RC5");
            // The device rows refer to brands and protocol by the ids 1 and 2, relying on the rows
            // getting those ids in insertion order: TV 32PF belongs to Philips, Bravia to Sony.
            Insert(db, "INSERT INTO M_DeviceTypes (TypeName, BrandID, ProtocolID) VALUES (@p0, 1, 1), (@p1, 2, 1)", "TV 32PF", "Bravia");
            Insert(db, "INSERT INTO M_Button (Button) VALUES (@p0), (@p1)", "Aan/uit", "Volume +");
            // Two codes for device 1: button 1 with code 12 and ToggleID 1, button 2 with code 16
            // and no ToggleID, both at 36000.
            Insert(db, "INSERT INTO M_Codes (ButtonID, DeviceID, ProtocolID, DevAddr, ButtonCode, Extra, IrLearnd, IrFreq, IrInf, Source, ToggleID) "
                + "VALUES (1, 1, 1, 0, 12, 0, '', 36000, '', @p0, 1), (2, 1, 1, 0, 16, 0, '', 36000, '', @p0, NULL)", "test");

            IRDatabaseLib.DatabaseIO io = new IRDatabaseLib.DatabaseIO(db);
            List<string> brands, devices;
            // The lookups return the number of rows found and fill the out list, here in
            // brand-name order.
            Assert.Equal(2, io.GetBrand(out brands));
            Assert.Equal(new[] { "Philips", "Sony" }, brands);
            Assert.Equal(1, io.GetDevices("Sony", out devices));
            Assert.Equal("Bravia", devices[0]);
            // The ref overload finds the device from its BrandName; GetButtons then fills its
            // Buttons, carrying each code's protocol file.
            IRDatabaseLib.IrDevice device = new IRDatabaseLib.IrDevice { BrandName = "Philips" };
            Assert.Equal(1, io.GetDevices(ref device));
            Assert.Equal(2, io.GetButtons(ref device));
            Assert.Equal(new[] { "Aan/uit", "Volume +" }, device.Buttons.Select(b => b.Button));
            Assert.Equal(12, device.Buttons[0].ButtonCode);
            Assert.Equal("rc5.irp", device.Buttons[0].IRPFile);
            // A device deleted after Ja reports success and is gone.
            TestApp.Ui(() =>
            {
                // Deleting asks for confirmation in a modal dialog, so it runs on the UI thread,
                // where the queued Yes answers it.
                TestApp.AnswerNext(DialogResult.Yes);
                Assert.Equal(0, io.EreaseIrDbDevice(2, "Bravia"));
            });
            // Sony has no device left after the deletion.
            Assert.Equal(0, io.GetDevices("Sony", out devices));
            io.closeIrDb();
        }

        /// <summary>
        /// Reads a conjugation from the word database, then checks the action editor and the
        /// service conversion that both build their parameter from it.
        /// </summary>
        [Fact]
        public void ConjugationComesFromTheWordDatabase()
        {
            // No rows are inserted here, so the schema script itself must hold the words "Lopen"
            // and "qwerty" is checked against.
            string db = MakeDatabase("TekstDb.sql", "TekstDb.sdf");
            WordDatabase.TXTDatabase words = new WordDatabase.TXTDatabase(db);
            words.Open();
            WordDatabase.Vervoeg vervoeg;
            Assert.True(words.GetVervoeg("Lopen", out vervoeg) > 0);
            Assert.Equal("liep", vervoeg.OVT);
            Assert.Equal("gelopen", vervoeg.VTT);
            // An unknown word gives -1, while a found word gives a positive result.
            Assert.Equal(-1, words.GetVervoeg("qwerty", out vervoeg));
            words.close();

            // On a first start "Actie toevoegen" ▸ Algemeen ▸ Woordvervoeging lists the words of the shipped database.
            string local = KMDCreate.LocalAppDirectory + "\\TekstDb.sdf";
            // Removing the local copy gives the first-start case described above.
            File.Delete(local);
            Action chosen = TestApp.Ui(() =>
            {
                NewSet();
                Cell first = Edit.Select(0);
                Edit.Click("addActionTSB");
                // Finds the context menu that addActionTSB opened by reading ToolStripManager's
                // private static "toolstrips" list of weak references, taking the last one that is
                // still alive and visible.
                ContextMenuStrip menu = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
                    .Select(w => w.Target as ContextMenuStrip).Last(m => m != null && m.Visible);
                // The parameter dialog that the menu item opens is handled here: it must offer
                // "lopen" in its word box, which is then chosen and confirmed with OK.
                TestApp.AnswerNext(f =>
                {
                    ComboBox word = Edit.All(f).OfType<DrawTools.ActionParametersPropertyArea>().Single().Controls.OfType<ComboBox>().Single();
                    Assert.Contains("lopen", word.Items.Cast<string>());
                    word.Text = "lopen";
                    Edit.Button(f, "OK").PerformClick();
                });
                // The menu is closed before the item is clicked; the click still runs the item's
                // handler.
                menu.Close();
                menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Algemeen").DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Woordvervoeging").PerformClick();
                // Opening the stored action again, as the cell editor does, keeps its record.
                new DrawTools.ActionParametersPropertyArea(0, first).Dispose();
                // Single also checks that the action was added exactly once.
                return first.Actions.Single(a => a.Type == ActionType.CommonConjugation);
            });
            // The parameter follows "$$$Woord|T|…" in the order of Vervoeg's fields: word lopen,
            // type W for a verb, then loop (ik), loopt (jij/hij), lopen (wij) and liep (verleden
            // tijd).
            Assert.StartsWith("$$$lopen|W|loop|loopt|lopen|liep|", chosen.Parameters);

            // The service conversion "…Vervoeg" adds a conjugation action to each cell whose text is a known word.
            File.Copy(db, local, true);
            Cell cell = TestApp.Ui(() =>
            {
                NewSet();
                Cell first = KMDCreate.Doc.Pages[0].Cells[0];
                first.Elements.Add(new Element(first) { Type = ElementType.Text, Text = "lopen" });
                using (new Answering((f, m) => DialogResult.Yes))
                    Call("HandleConvertVervoeg", false, true);
                return first;
            });
            Action conjugation = cell.Actions.Single(a => a.Type == ActionType.CommonConjugation);
            Assert.StartsWith("$$$lopen|W|loop|loopt|lopen|liep|", conjugation.Parameters);
        }

        /// <summary>
        /// Chooses a wave file through the sound action's own file dialog, then plays it and checks
        /// that no error about the file is shown.
        /// </summary>
        [Fact]
        public void SoundActionChoosesAWaveFileAndPlaysIt()
        {
            string wav = Path.Combine(TestApp.TempDir("wav"), "hallo.wav");
            // 16000 zero bytes at 16 bits and one channel are 8000 samples, which at 8000 Hz make
            // one second of silence.
            using (NAudio.Wave.WaveFileWriter writer = new NAudio.Wave.WaveFileWriter(wav, new NAudio.Wave.WaveFormat(8000, 16, 1)))
                writer.Write(new byte[16000], 0, 16000);
            List<string> messages = null;
            Cell cell = TestApp.Ui(() =>
            {
                NewSet();
                Cell first = KMDCreate.Doc.Pages[0].Cells[0];
                first.Actions.Add(new Action(first) { Type = ActionType.AudioPlayWAVFile });
                // The property area is hosted in a shown Form, so it has a window to open its file
                // dialog from.
                DrawTools.ActionParametersPropertyArea area = new DrawTools.ActionParametersPropertyArea(0, first);
                Form host = new Form();
                host.Controls.Add(area);
                host.Show();
                FileDialog dialog = (FileDialog)Field(area, "openFileDialogWave");
                using (Answering answers = new Answering((f, m) =>
                {
                    // Windows other than the file dialog's own form get OK; the dialog itself gets
                    // the path typed into its name box and its Open button pressed, and then
                    // returns the DialogResult that Open set.
                    if (FieldOf<ComboBox>(dialog, "fileNameComboBox").FindForm() != f) return DialogResult.OK;
                    FieldOf<ComboBox>(dialog, "fileNameComboBox").Text = wav;
                    FieldOf<Button>(dialog, "openSaveButton").PerformClick();
                    return f.DialogResult;
                }, "31_sound"))
                {
                    ((Button)Field(area, "myWaveBtn")).PerformClick();
                    // Clearing the list keeps only the messages shown while playing for the final
                    // check.
                    answers.Messages.Clear();
                    ((Button)Field(area, "myWavePlayBtn")).PerformClick();
                    Application.DoEvents();
                    messages = answers.Messages;
                }
                host.Close();
                dialog.Dispose();
                host.Dispose();
                return first;
            });
            // Lets pending UI work finish before the results are read on the test thread.
            Pump(300);
            string chosen = cell.Actions[0].Parameters;
            // The chosen file is copied into the project's wave folder under a name starting with
            // "hallo_", which the parameter holds.
            Assert.StartsWith("hallo_", chosen);
            Assert.True(File.Exists(KMDCreate.ProjectWaveDirectory + "\\" + chosen));
            // Playing goes to the sound stand-in; a failure may only be reported, never thrown.
            Assert.DoesNotContain(messages, m => m.Contains("niet gevonden") || m.Contains("geen geluidsbestand"));
        }

        /// <summary>
        /// The USB stick / T3 stand-in (stubs/devices/device.sh, needs root as CI has): a
        /// loop-mounted image at /media/NAME with the marker files, found by the editor's own drive look-up.
        /// </summary>
        internal sealed class Stick : IDisposable
        {
            /// <summary>
            /// Ends in a slash, so tests append relative paths such as "KMDgII/" directly.
            /// </summary>
            public readonly string Root;
            private readonly string _name;

            /// <summary>
            /// Any leftover image of the same name is removed first, because DetectDriveWithIdFile
            /// takes the first drive that holds the marker, and a stale one could win.
            /// </summary>
            public Stick(string kindArg, string nameArg, string serialArg = "", string setArg = "")
            {
                _name = nameArg;
                Root = "/media/" + nameArg + "/";
                Device("remove " + nameArg);
                string output = Device(string.Format("add {0} {1} {2} {3}", kindArg, nameArg, serialArg, setArg));
                // A "usb" stick must carry quabezo.id and a "t3" one T3_<serial>.info; the
                // script's output goes into the failure message.
                Assert.True(File.Exists(Root + (kindArg == "usb" ? "quabezo.id" : "T3_" + serialArg + ".info")), "stick stand-in (root needed): " + output);
            }

            private static string Device(string argsArg)
            {
                // Searches up to seven parent levels above the assembly folder and then above PWD;
                // with the assembly in /x/tests/bin/Debug, level 3 gives
                // /x/stubs/devices/device.sh. Without a match the relative path is tried.
                string script = new[] { Path.GetDirectoryName(typeof(MainForm).Assembly.Location), Environment.GetEnvironmentVariable("PWD") ?? "/" }
                    .SelectMany(d => Enumerable.Range(0, 8).Select(i => Path.Combine(new[] { d }.Concat(Enumerable.Repeat("..", i)).Concat(new[] { "stubs", "devices", "device.sh" }).ToArray())))
                    .FirstOrDefault(File.Exists) ?? "stubs/devices/device.sh";
                ProcessStartInfo info = new ProcessStartInfo("bash", script + " " + argsArg) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                // The script receives the image size in megabytes through SIZE_MB.
                info.EnvironmentVariables["SIZE_MB"] = "48";
                using (Process process = Process.Start(info))
                {
                    // Standard output and then standard error are read to the end before waiting,
                    // and both are returned for messages.
                    string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    return output;
                }
            }

            public void Dispose()
            {
                Device("remove " + _name);
            }
        }

        /// <summary>Answers every window that opens while it lives, keeping the texts.</summary>
        internal sealed class Answering : IDisposable
        {
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, so an instance must be created there;
            /// it also ticks inside a modal dialog's message loop, which is how a dialog opened by
            /// a blocking handler gets answered.
            /// </summary>
            private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };
            /// <summary>
            /// Holds the forms open at creation plus every form answered since; _before marks where
            /// the answered ones start.
            /// </summary>
            private readonly List<Form> _seen;
            private Form _shown;
            private readonly int _before;

            public Answering(Func<Form, string, DialogResult> answerArg, string shotArg = null)
            {
                _seen = Application.OpenForms.Cast<Form>().ToList();
                _before = _seen.Count;
                _timer.Tick += (s, e) =>
                {
                    // Picks the first open form that is new, visible and modal; earlier and
                    // non-modal windows are ignored.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !_seen.Contains(f) && f.Visible && f.Modal);
                    if (dialog == null) return;
                    // Answered one tick after it shows, so that it is drawn for the screenshot.
                    if (dialog != _shown) { _shown = dialog; return; }
                    // Marking the dialog as seen first keeps it from being answered twice.
                    _seen.Add(dialog);
                    string text = Message(dialog);
                    Messages.Add(text);
                    // The shot name carries the message count, e.g. "23_usb_2" for the second
                    // answered dialog.
                    if (shotArg != null) Shot(shotArg + "_" + Messages.Count);
                    // Setting DialogResult on a modal form closes it with that result.
                    dialog.DialogResult = answerArg(dialog, text);
                };
                _timer.Start();
            }

            /// <summary>Also disposes the closed dialogs, which Mono would otherwise finalize after its X connection is gone.</summary>
            public void Dispose()
            {
                _timer.Stop();
                _timer.Dispose();
                // Only dialogs answered during this instance's life that are closed and not yet
                // disposed are disposed; earlier forms stay untouched.
                foreach (Form dialog in _seen.Skip(_before).Where(f => !f.IsDisposed && !f.Visible))
                    dialog.Dispose();
            }
        }

        /// <summary>
        /// Exports a saved set, the environment, the library and a backup to the stick, then
        /// imports them back.
        /// </summary>
        [Fact]
        public void UsbExchangeExportsImportsAndBacksUpThroughTheStick()
        {
            using (Stick stick = new Stick("usb", "td_usb"))
            {
                string kmd = stick.Root + "KMDgII/";
                TestApp.Ui(() =>
                {
                    // Questions that contain "Doorgaan" or "Overschrijven" get Yes; every other
                    // window gets OK.
                    using (Answering answers = new Answering((f, m) => m.Contains("Doorgaan") || m.Contains("Overschrijven") ? DialogResult.Yes : DialogResult.OK, "23_usb"))
                    {
                        NewSet();
                        TestApp.Form.HandleNewSheet();
                        Assert.True((bool)Call("saveDocumentToDisk", "UsbSet", null));
                        string set = KMDCreate.CurrentPrjPath + "UsbSet";
                        Assert.True(Directory.Exists(set));
                        // The library folder must exist for the library export to copy it.
                        Directory.CreateDirectory(KMDCreate.LibraryDirectory);
                        Call("HandleExportDocument", "UsbSet");
                        Call("HandleExportEnvironment");
                        Call("HandleExportLibrary");
                        Call("HandleBackup");
                        // The stick receives KMDgII/Sets/<name>.zip, Environment.zip, a Library
                        // folder and Backup/Environment.zip with Backup/Sets.zip.
                        Assert.True(File.Exists(kmd + "Sets/UsbSet.zip"), string.Join("\n", answers.Messages));
                        Assert.True(File.Exists(kmd + "Environment.zip"));
                        Assert.True(Directory.Exists(kmd + "Library"));
                        Assert.True(File.Exists(kmd + "Backup/Environment.zip") && File.Exists(kmd + "Backup/Sets.zip"));

                        // Import: the set comes back from the stick, and so do the environment and the backup.
                        Directory.Delete(set, true);
                        File.Delete(set + ".kdf");
                        File.Delete(KMDCreate.LocalAppDirectory + "\\Themes.xml");
                        Call("HandleImportDocument", "UsbSet");
                        // NewSet's page plus HandleNewSheet's page give the two sheet files
                        // expected back.
                        Assert.True(File.Exists(set + ".kdf") && Directory.GetFiles(set + "\\Sheet", "*.xml").Length == 2);
                        Call("HandleImportEnvironment");
                        Assert.True(File.Exists(KMDCreate.LocalAppDirectory + "\\Themes.xml"));
                        Call("HandleImportBackup");
                        Assert.Contains(answers.Messages, m => m.Contains("Backup terugzetten succesvol"));
                        Assert.DoesNotContain(answers.Messages, m => m.Contains("afgebroken"));
                    }
                });
            }
        }

        /// <summary>
        /// Builds an old-style set under Touchy3/SHEETS on the stick and checks how the importer
        /// renames its sheets and converts its actions.
        /// </summary>
        [Fact]
        public void OldAltaNexSetOnTheStickIsImported()
        {
            using (Stick stick = new Stick("usb", "td_kmdg1"))
            {
                string set = stick.Root + "Touchy3/SHEETS/set/";
                foreach (string folder in new[] { "Cache", "Picture", "Sheet", "Sound", "Text" })
                    Directory.CreateDirectory(set + folder);
                TestApp.Ui(() =>
                {
                    // Two KMDG1 sheets: page 1 links to page 2 ("Sheet_2_<guid>") and has an old keyboard action.
                    NewSet();
                    TestApp.Form.HandleNewSheet();
                    Page first = KMDCreate.Doc.Pages[0], second = KMDCreate.Doc.Pages[1];
                    Cell cell = first.Cells[0];
                    cell.Actions.Add(new Action(cell) { Type = ActionType.Kmdg1Keyboard, Parameters = "Plus" });
                    cell.Actions.Add(new Action(cell) { Type = ActionType.CommonNavigateToPage, Parameters = "Sheet_2_" + second.pageRef.PageGUID });
                    cell.Actions.Add(new Action(cell) { Type = ActionType.DomoticaLib, Parameters = "14" });
                    // Sheet files are named Sheet_<number>_<guid>.xml, matching the link parameter
                    // above.
                    FileActions.SavePage(first, set + "Sheet/Sheet_1_" + first.pageRef.PageGUID + ".xml");
                    FileActions.SavePage(second, set + "Sheet/Sheet_2_" + second.pageRef.PageGUID + ".xml");

                    using (Answering answers = new Answering((f, m) =>
                    {
                        // Clicks an OK button found directly on the window, if there is one, and
                        // returns OK as well.
                        Button ok = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK");
                        if (ok != null) ok.PerformClick();
                        return DialogResult.OK;
                    }))
                    {
                        KMDCreate.Doc._hasChanged = false;
                        Call("importKMDg1Doc_Click", (object)null, EventArgs.Empty);
                        Assert.DoesNotContain(answers.Messages, m => m.Contains("geen geldig project"));
                    }
                    // The imported set is named "AltaNex set", its sheets become "Blad
                    // <n>_<guid>", the keyboard "Plus" becomes "+" and the link follows the new
                    // sheet name.
                    Assert.Equal("AltaNex set", KMDCreate.Doc.Name);
                    Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                    string[] sheets = Directory.GetFiles(KMDCreate.ProjectDirectory + "\\Sheet", "*.xml").Select(Path.GetFileName).OrderBy(n => n).ToArray();
                    Assert.Equal("Blad 1_" + first.pageRef.PageGUID + ".xml", sheets[0]);
                    Cell imported = KMDCreate.Doc.docRefs.ValidPageRefs.First(r => r.PageNr == 1).LoadPage().Cells[0];
                    Assert.Contains(imported.Actions, a => a.Type == ActionType.Keyboard && a.Parameters == "+");
                    Assert.Contains(imported.Actions, a => a.Type == ActionType.CommonNavigateToPage && a.Parameters == "Blad 2_" + second.pageRef.PageGUID);
                    // The converted infrared action is kept beside the sheet, in SoundIRActionRefs.xml.
                    Assert.Contains(imported.Actions, a => a.Type == ActionType.DomoticaInfraredSend && a.Parameters == "Gewa 31");
                });
                Pump(500);
                Shot("24_kmdg1_import");
            }
        }

        /// <summary>
        /// Sends a new set to a stick, loads it back from the stick's backup, and then checks that
        /// a T3 without a device licence is refused.
        /// </summary>
        [Fact]
        public void SendToT3WritesTheSetZipLoadsItBackAndRefusesADeviceWithoutLicence()
        {
            // An unsaved set is named first (the name dialog), then saved and sent.
            Func<Form, string, DialogResult> nameIt = (f, m) =>
            {
                // Windows without a text box get OK; the name dialog gets "T3Set" and its Opslaan
                // button, returning the result that button set.
                TextBox name = AllControls(f).OfType<TextBox>().FirstOrDefault();
                if (name == null) return DialogResult.OK;
                name.Text = "T3Set";
                AllControls(f).OfType<Button>().First(b => b.Text == "Opslaan").PerformClick();
                return f.DialogResult;
            };
            // Created on the UI thread but outside any single UI call, so it answers across all
            // the calls below and is disposed in finally, again on the UI thread.
            Answering answers = TestApp.Ui(() => new Answering(nameIt));
            try
            {
                using (Stick stick = new Stick("usb", "td_send"))
                {
                    TestApp.Ui(() =>
                    {
                        NewSet();
                        TestApp.Form.HandleNewSheet();
                        Call("HandleSendToT3");
                    });
                    string zip = stick.Root + "T3DataSet.zip";
                    // Saving finishes after HandleSendToT3 returns, so this waits in 100 ms pumps,
                    // at most 100 of them, until the zip exists and SaveStarted is false.
                    for (int i = 0; i < 100 && !(File.Exists(zip) && !(bool)Field(TestApp.Form, "SaveStarted")); i++) Pump(100);
                    Shot("25_send_to_t3");
                    Assert.True(File.Exists(zip));
                    // The zip's KDF must list the two pages of the sent set.
                    Assert.Equal(2, SafeArchive.QuikZipReadKDF(zip).PageRefList.Length);

                    // Load from T3: the T3's backup of its set, on the stick, becomes the working set.
                    Directory.CreateDirectory(stick.Root + "Backup");
                    File.Copy(zip, stick.Root + "Backup/T3DataSet.zip");
                    TestApp.Ui(() =>
                    {
                        NewSet();
                        Call("HandleLoadT3Document");
                        Assert.Equal(2, KMDCreate.Doc.docRefs.ValidPageRefs.Count);
                    });
                }
                // A connected T3 of this set: without a device licence the open set is no device set,
                // and sending to the T3 is refused: no sync (T3sync_<serial>), nothing on the T3.
                string serial = TestApp.Ui(() => { NewSet(); return KMDCreate.Doc.SerialNumber.ToString(); });
                using (Stick t3 = new Stick("t3", "td_t3", serial, "Bladenset"))
                {
                    string shown = TestApp.Ui(() =>
                    {
                        Assert.False(KMDCreate.Doc.IsDevice);
                        // The info file gives no licence, so LoadDeviceLicenseFile returns false.
                        Assert.False(KMDCreate.Doc.LoadDeviceLicenseFile(t3.Root + "T3_" + serial + ".info"));
                        Call("HandleSendToT3");
                        // The refusal appears inside _singleProgressBar rather than in a modal
                        // dialog, so its text is read from that control's children.
                        return string.Join("|", AllControls((Control)Field(TestApp.Form, "_singleProgressBar")).Select(c => c.Text));
                    });
                    Pump(1000);
                    Shot("25_device_refused");
                    // Pressing its OK button clears the refusal before the files are checked.
                    TestApp.Ui(() => AllControls((Control)Field(TestApp.Form, "_singleProgressBar")).OfType<Button>().First(b => b.Text == "OK").PerformClick());
                    Assert.Contains("Geopende set is geen T3 apparaat set", shown);
                    Assert.False(File.Exists(t3.Root + "T3DataSet.zip"));
                    // GetFileSystemEntries throws if T3sync_<serial>/SET is missing, so this also
                    // requires that folder to exist, but empty.
                    Assert.Empty(Directory.GetFileSystemEntries(t3.Root + "T3sync_" + serial + "/SET"));
                    Assert.False(File.Exists(KMDCreate.ProjectDirectory + "\\actionOrig.xml"));
                }
            }
            finally
            {
                TestApp.Ui(() => answers.Dispose());
            }
        }

        /// <summary>
        /// Walks the tree depth-first, each parent before its children, and never yields the
        /// starting control itself.
        /// </summary>
        internal static IEnumerable<Control> AllControls(Control controlArg)
        {
            foreach (Control child in controlArg.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child)) yield return grandChild;
            }
        }

        /// <summary>A private field of Mono's FileDialog (its file name box and Open button).</summary>
        internal static T FieldOf<T>(FileDialog dialogArg, string nameArg)
        {
            // Reads a field declared on FileDialog itself; a wrong name gives a null FieldInfo and
            // a NullReferenceException.
            return (T)typeof(FileDialog).GetField(nameArg, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialogArg);
        }
    }
}
