/*
 * Starts the editor: enables visual styles, sets up basic log4net logging, stores the command-line
 * arguments and flags any .kdf, .zip or .xml argument on the static KMDCreate state for direct
 * opening. It then moves the working directory to the program folder, initialises KMDCreate, and
 * builds, initialises and runs MainForm as the main window.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AltaNex.NET
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            log4net.Config.BasicConfigurator.Configure();
            // Arguments are made absolute before the current directory changes.
            KMDCreate.ProgArgs = args;
            foreach (string arg in args)
            {
                string path = Path.GetFullPath(arg), ext = Path.GetExtension(path).ToLower();
                // The extension is lower-cased, so "SET.KDF" also matches. A later argument of the
                // same kind overwrites an earlier one, and other extensions are ignored.
                if (ext == ".kdf")
                {
                    KMDCreate.OpenDirect = true;
                    KMDCreate.OpenDirectKdfName = Path.GetFileNameWithoutExtension(path);
                    KMDCreate.OpenDirectKdfPath = Path.GetDirectoryName(path);
                }
                else if (ext == ".zip")
                {
                    KMDCreate.OpenDirectZip = true;
                    KMDCreate.OpenDirectZipPath = path;
                }
                else if (ext == ".xml")
                {
                    KMDCreate.OpenDirectXml = true;
                    KMDCreate.OpenDirectXmlPath = path;
                }
            }
            Directory.SetCurrentDirectory(Application.StartupPath);
            KMDCreate.ProgramDirectory = Application.StartupPath;
            KMDCreate.Init();
            KMDCreate.AppFrm = new MainForm();
            KMDCreate.AppFrm.Init();
            Application.Run(KMDCreate.AppFrm);
        }
    }
}
