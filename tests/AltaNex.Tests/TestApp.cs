using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AltaNex.NET;

namespace AltaNex.Tests
{
    /// <summary>
    /// Starts the editor once, the way Program.Main does, on its own UI thread, and runs test
    /// code on that thread. HOME is a fresh temporary folder (build-and-test.sh), so the KMDgII
    /// folders and the document folders are laid out there.
    /// </summary>
    public static class TestApp
    {
        private static MainForm _form;
        private static readonly object _lock = new object();

        public static MainForm Form
        {
            get
            {
                lock (_lock)
                {
                    if (_form == null)
                        Start();
                    return _form;
                }
            }
        }

        private static void Start()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    string programDir = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
                    Directory.SetCurrentDirectory(programDir);
                    KMDCreate.ProgramDirectory = programDir;
                    KMDCreate.Init();
                    KMDCreate.AppFrm = new MainForm();
                    KMDCreate.AppFrm.Init();
                    _form = KMDCreate.AppFrm;
                    _form.Shown += (s, e) => ready.Set();
                    Application.Run(_form);
                }
                catch (Exception e)
                {
                    failure = e;
                    ready.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne(TimeSpan.FromSeconds(60));
            if (failure != null)
                throw failure;
            // At unload the editor is closed as "Afsluiten" does, with the open set's changes
            // dropped: otherwise the close asks to save (nobody answers) or open windows are
            // finalized after the X connection is gone, and the runner never prints its totals.
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                try
                {
                    Ui(() =>
                    {
                        if (KMDCreate.Doc != null)
                            KMDCreate.Doc._hasChanged = false;
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != _form).ToArray())
                            form.Dispose();
                        _form.Close();
                    });
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>Runs the action on the editor's UI thread.</summary>
        public static void Ui(Action actionArg)
        {
            Ui<object>(() => { actionArg(); return null; });
        }

        public static T Ui<T>(Func<T> funcArg)
        {
            MainForm form = Form;
            T result = default(T);
            Exception failure = null;
            form.Invoke((MethodInvoker)delegate
            {
                try { result = funcArg(); }
                catch (Exception e) { failure = e; }
            });
            if (failure != null)
                throw new Exception("UI: " + failure.Message, failure);
            return result;
        }

        /// <summary>
        /// Arms a handler for the next window that opens over the editor (a dialog or a message
        /// box): while it is open the handler gets it and closes it (e.g. by setting DialogResult).
        /// Call on the UI thread before the code that opens the window.
        /// </summary>
        public static void AnswerNext(Action<Form> handlerArg)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                handlerArg(dialog);
            };
            timer.Start();
        }

        /// <summary>Answers the next window with the given result.</summary>
        public static void AnswerNext(DialogResult resultArg)
        {
            AnswerNext(f => f.DialogResult = resultArg);
        }

        /// <summary>A fresh empty folder in the temporary folder.</summary>
        public static string TempDir(string nameArg)
        {
            string dir = Path.Combine(Path.GetTempPath(), nameArg + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
