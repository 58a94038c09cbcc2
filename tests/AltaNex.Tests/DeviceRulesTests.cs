/*
 * Checks two device rules through the running main window. The merge test puts a project list, a
 * last-synced list and a device list into private MainForm fields by reflection. It then runs
 * mergeChanges with the chosen conflict resolutions and reads back the success flag, the merged
 * list and the four copy and remove lists. The zip test saves a two-page set, packs it as the USB
 * export does, reads the set description straight from the zip and then unpacks it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AltaNex.NET;
using AltaNex.NET.DataStructure;
using Xunit;

namespace AltaNex.Tests
{
    /// <summary>Rules the device jobs rest on: the three-way action merge of a sync, and the set zips.</summary>
    public class DeviceRulesTests
    {
        /// <summary>
        /// ActionOrder defaults to 0, so only items built with an explicit order show which side's
        /// order the merge keeps.
        /// </summary>
        private static ActionItem Item(ActionType typeArg, string parametersArg, int orderArg = 0)
        {
            return new ActionItem { Type = typeArg, Parameters = parametersArg, ActionOrder = orderArg };
        }

        private static ActionItem Wav(string fileArg, int orderArg = 0)
        {
            return Item(ActionType.AudioPlayWAVFile, fileArg, orderArg);
        }

        private static ActionItem Ir(string codeArg)
        {
            return Item(ActionType.DomoticaInfraredSend, codeArg);
        }

        /// <summary>MainForm.mergeChanges on one cell's project, last-synced and device lists, as SynchronizeWithDevice sets them.</summary>
        private static Dictionary<string, object> Merge(ActionItem[] createArg, ActionItem[] origArg, ActionItem[] t3Arg,
            ActionConflictResolution audioArg = ActionConflictResolution.None, ActionConflictResolution infraredArg = ActionConflictResolution.None)
        {
            // Runs on the UI thread through TestApp.Ui and reuses the shared TestApp.Form, so
            // every field is set again on each call; the four file lists start empty so that each
            // run shows only its own copies and removes.
            return TestApp.Ui(() =>
            {
                MainForm form = TestApp.Form;
                var fields = new Dictionary<string, object>
                {
                    ["createList"] = createArg.ToList(), ["origList"] = origArg.ToList(), ["t3List"] = t3Arg.ToList(),
                    ["createRemoves"] = new List<string>(), ["createToT3Copies"] = new List<string>(),
                    ["t3Removes"] = new List<string>(), ["t3ToCreateCopies"] = new List<string>(),
                };
                // The dictionary holds the very list instances handed to the form, so after the
                // merge the caller reads the copy and remove lists through it without fetching
                // them again.
                foreach (var field in fields)
                    typeof(MainForm).GetField(field.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, field.Value);
                // The two resolution arguments are passed as given; None on a kind leaves a
                // conflict in that kind unsettled, as the last case of the merge test shows.
                fields["ok"] = DeviceJobsTests.Call("mergeChanges", audioArg, infraredArg);
                fields["merged"] = DeviceJobsTests.Field(form, "mergedList");
                return fields;
            });
        }

        /// <summary>
        /// Casts to List&lt;ActionItem&gt;, so it fits the merged entry but not the string lists,
        /// which are compared directly.
        /// </summary>
        private static string[] Parameters(object listArg)
        {
            return ((List<ActionItem>)listArg).Select(a => a.Parameters).ToArray();
        }

        [Fact]
        public void ThreeWayMergeTakesTheChangedSideAndStopsOnConflicts()
        {
            // Only the device changed the sound: its item takes the project's place and files move device -> PC.
            var r = Merge(new[] { Wav("a.wav", 3) }, new[] { Wav("a.wav") }, new[] { Wav("b.wav", 9) });
            // Worked: project a.wav equals last-synced a.wav and the device has b.wav, so the
            // device side is the changed one; the merged item carries b.wav but keeps the
            // project's ActionOrder 3 rather than the device's 9.
            Assert.True((bool)r["ok"]);
            Assert.Equal(new[] { "b.wav" }, Parameters(r["merged"]));
            Assert.Equal(3, ((List<ActionItem>)r["merged"])[0].ActionOrder);
            Assert.Equal(new[] { "b.wav" }, r["t3ToCreateCopies"]);
            Assert.Equal(new[] { "a.wav" }, r["createRemoves"]);

            // Only the PC changed it: the project item wins and files move PC -> device.
            r = Merge(new[] { Wav("c.wav") }, new[] { Wav("a.wav") }, new[] { Wav("a.wav") });
            Assert.Equal(new[] { "c.wav" }, Parameters(r["merged"]));
            Assert.Equal(new[] { "c.wav" }, r["createToT3Copies"]);
            Assert.Equal(new[] { "a.wav" }, r["t3Removes"]);

            // Sounds come first, then the infrared list; a side that cleared its list yields.
            r = Merge(new[] { Ir("tv-aan"), Wav("a.wav") }, new[] { Ir("tv-uit") }, new ActionItem[0]);
            // Worked: audio changed only on the PC (none before, a.wav now), while infrared
            // changed on both sides, the device's by emptying its list; the emptied side yields,
            // so tv-aan stays, and the merged list puts the sound ahead of the infrared item
            // although the project listed it second.
            Assert.True((bool)r["ok"]);
            Assert.Equal(new[] { "a.wav", "tv-aan" }, Parameters(r["merged"]));

            // Both sides changed: no merge without a choice; the choice of the conflict dialog settles it.
            ActionItem[] create = { Wav("c.wav"), Ir("pc") }, orig = { Wav("a.wav"), Ir("oud") }, t3 = { Wav("t.wav"), Ir("t3") };
            // Each kind needs its own choice: settling audio alone still fails because infrared
            // also changed on both sides.
            Assert.False((bool)Merge(create, orig, t3)["ok"]);
            Assert.False((bool)Merge(create, orig, t3, ActionConflictResolution.SelectT3Audio)["ok"]);
            r = Merge(create, orig, t3, ActionConflictResolution.SelectT3Audio, ActionConflictResolution.SelectCreateInfrared);
            Assert.True((bool)r["ok"]);
            Assert.Equal(new[] { "t.wav", "pc" }, Parameters(r["merged"]));
            // Choosing the device sound removes the project's c.wav; the opposite choice below
            // removes the device's t.wav instead.
            Assert.Equal(new[] { "c.wav" }, r["createRemoves"]);
            r = Merge(create, orig, t3, ActionConflictResolution.SelectCreateAudio, ActionConflictResolution.SelectT3Infrared);
            Assert.Equal(new[] { "c.wav", "t3" }, Parameters(r["merged"]));
            Assert.Equal(new[] { "t.wav" }, r["t3Removes"]);
        }

        [Fact]
        public void SetZipHoldsTheWorkingCopyAndItsKdfIsFoundWhateverTheCase()
        {
            // The zip sits in its own temporary folder and is read and unpacked outside the UI
            // call, once the archive has been closed.
            string zip = Path.Combine(TestApp.TempDir("zip"), "T3DataSet.zip");
            TestApp.Ui(() =>
            {
                // A new set plus one added sheet gives the two page refs checked below; the set
                // must be stored on disk before its folder can be packed.
                DeviceJobsTests.NewSet();
                TestApp.Form.HandleNewSheet();
                Assert.True(TestApp.Form.StoreTempDocToDisk());
                // As SendProjectToUSBStick packs it: the Project folder, then Project.kdf.
                SafeArchive archive = new SafeArchive(zip);
                Assert.True(archive.Add(KMDCreate.ProjectDirectory).FilesAffected > 0);
                Assert.True(archive.Add(KMDCreate.ProjectDirectory + ".kdf").FilesAffected > 0);
                // Close finishes the archive, so the static readers below can open the same file
                // afterwards.
                archive.Close();
            });
            // The reader asks for "project.kdf"; the entry is "Project.kdf".
            QuickDocRefs refs = SafeArchive.QuikZipReadKDF(zip);
            // The set description comes from the zip itself, without unpacking it.
            Assert.NotNull(refs);
            Assert.Equal(2, refs.PageRefList.Length);
            Assert.Equal(DeviceType.T3, refs.DeviceType);

            string unpacked = TestApp.TempDir("unzip");
            Assert.True(TestApp.Ui(() => SafeArchive.SafeUnpack(zip, unpacked, "test")));
            Assert.True(File.Exists(Path.Combine(unpacked, "Project.kdf")));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(unpacked, "Project", "Sheet"), "*.xml").Length);
            // Handed the unpacked Project.kdf rather than a zip, the reader returns null.
            Assert.Null(SafeArchive.QuikZipReadKDF(Path.Combine(unpacked, "Project.kdf")));
        }
    }
}
