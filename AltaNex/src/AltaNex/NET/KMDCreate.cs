/*
 * Holds process-wide state as static members: the main form, the current document, cell
 * references, configuration, keyboard state and every working directory path. Init must run first.
 * It creates the local application folder, loads the saved configuration, derives and creates the
 * folders (some redirected by that configuration), loads themes and rotates the user-action log.
 * The active-cell and active-page helpers read and write the selection through AppFrm.getSubject
 * and setSubject, so AppFrm must be assigned before they are called. The range helpers read the
 * page selection through LastClickedPF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows;
using log4net;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET
{
    public static class KMDCreate
    {
        public static MainForm AppFrm = null;
        public static DataStructure.Cell CopyCell = null;
        public static System.Drawing.PointF LastPageOffset;
        public static System.Drawing.Image DragDropImage = null;
        public static DataStructure.ElementType LastAddedElementType = DataStructure.ElementType.UnDefined;
        public static PageForm LastClickedPF = null;
        public static int AllowSymbolStix = 0;

        public static SymbolPicker.SymbolPickerV2 SymbolPicker;

        private static Themes _libThemes = null;

        private static DataStructure.Document _doc = null;
        /// <summary>
        /// The setter also retitles the main window, but only when AppFrm is already set; a
        /// document named "Demo" gives the title "KMDCreate : [Demo]", and null restores the plain
        /// title.
        /// </summary>
        public static DataStructure.Document Doc
        {
            get { return _doc; }
            set
            {
                _doc = value;
                if (AppFrm != null) {
                    if (value != null)
                        AppFrm.Text = "KMDCreate : [" + value.Name + "]";
                    else
                        AppFrm.Text = "KMDCreate";
                }
             
            }
        }

        /// <summary>
        /// Read-only from outside; LoadLibThemes swaps in a new instance, so a reference taken
        /// earlier keeps the old themes.
        /// </summary>
        public static Themes LibThemes
        {
            get { return _libThemes; }
        }

        public static DataStructure.Cell RefCell = null;
        public static DataStructure.Cell StandardCell = null;
        public static DataStructure.Cell TargetCell = null;

        public static dalrebex.N2YCore SymbolStixDb;

        public static bool DrawLock = false;

        public static int MaxOpenPages = 70;
        public static int MaxOpenPagesWarning = 60;

        public static bool OpenDirect = false;
        public static bool OpenDirectXml = false;
        public static string OpenDirectType;
        public static string OpenDirectKdfName = null;
        public static string OpenDirectKdfPath = null;
        public static string OpenDirectXmlPath = null;
        public static bool OpenDirectZip = false;
        public static string OpenDirectZipPath = null;
        public static string[] ProgArgs = null;
        public static bool SelectRange = true;
        public static bool ServiceMode = false;
        public static bool SetLoaded = false;
        public static bool ShowInfo = true;
        public static bool UserActionsMode = false;

        public static QUABEZOConfig KmdConfig = null;


        public static System.Collections.Generic.Dictionary<string, string> KeyBoardParameterMap = null;

        public static int LastActionGroupIndex = 0;
        public static int LastActionTypeIndex = 0;
        public static int LastKeyIndex = 0;
        public static int LastDomoticaKeyIndex = 0;

        public static string ProgramDirectory = null;
        public static string ClientDirectory = null;
        public static string CurrentImageDirectory = null;
        public static string CurrentPrjPath = null;
        public static string CurrentWaveDirectory = null;
        public static string DefaultPrjPath = null;
        public static string DeviceBackupDirectory = null;
        public static string DeviceDirectory = null;
        public static string LibraryBackupDirectory = null;
        public static string LibraryDirectory = null;
        public static string LocalAppDirectory = null;
        public static string ProjectBackupDirectory = null;
        public static string ProjectCacheDirectory = null;
        public static string ProjectDirectory = null;
        public static string ProjectImageDirectory = null;
        public static string ProjectKMDWaveDirectory = null;
        public static string ProjectSheetDirectory = null;
        public static string ProjectTextDirectory = null;
        public static string ProjectWaveDirectory = null;
        public static string ThemesFile = null;
        public static string UserActionDirectory = null;
        public static string UserActionLogFile = null;
        public static string UserActionLogFilePrevious = null;
        public static string WaveRepositoryDirectory = null;
        public static string WaveRepositoryNewSoundsDirectory = null;
        public static string PathOfSet = null;

        public static string FtpAddress = "service.example";
        public static bool IsSetManager = false;
        public static bool IsClientManagerTest = false;

        public static string UserFtpDirectory = null;
        public static string UserFtpLogin = null;
        public static string UserFtpPassword = null;
        public static string UserKmdName = null;

        public static IRDatabaseLib.DatabaseIO DocumentIrDatabase = null;
        public static IRDatabaseLib.DatabaseIO CreateIrDatabase = null;

        public static bool AltPressed = false;
        public static bool CtrlPressed = false;
        public static Keys CurrentKeyPressed = Keys.None;
        public static bool ShiftPressed = false;

        public static Keys LastKeyPressed = Keys.None;

        public static Keys LastExecKeyPressed = Keys.None;

        /// <summary>
        /// Returns null when there is no document. Otherwise it asks the main form for the current
        /// page object and cell index, then finds that page by reference in Doc.Pages, so a page
        /// that is not in the document gives index -1 and a null result.
        /// </summary>
        public static DataStructure.Cell GetActiveCell()
        {
            
            if (Doc != null)
            {
                object pageObj = new object();
                int cIdx = 0;
                int pIdx = -1;
                int cellIdx = 0;
                try
                {
                    // A failure here is only logged, and the page index keeps its start value -1, so
                    // null is returned.
                    AppFrm.getSubject(out pageObj, out cIdx); 
                    DataStructure.Page foundPage = (DataStructure.Page)pageObj;
                    pIdx = Doc.Pages.IndexOf(foundPage);
                    cellIdx = cIdx;
                }
                catch (Exception e) { Debug.WriteLine(e.StackTrace); }

                if (pIdx < 0 || cellIdx < 0)
                    return null;
                else
                    return Doc.Pages[pIdx].Cells[cellIdx];
            }
            else
                return null;
        }

        /// <summary>
        /// Unlike GetActiveCell there is no try/catch, so an exception from getSubject or from the
        /// cast reaches the caller; a null subject is returned as null.
        /// </summary>
        public static DataStructure.Page GetActivePage()
        {   
            object pageObj = new object();
            int cIdx = 0;
            AppFrm.getSubject(out pageObj, out cIdx); 
            return (DataStructure.Page)pageObj;
        }

        /// <summary>
        /// Gives null when range selection is switched off or the page's selection is not a
        /// RangeSelection. LastClickedPF must be set whenever SelectRange is true.
        /// </summary>
        public static DataStructure.RangeSelection GetActiveRange()
        {
            DataStructure.RangeSelection activeRange = null;
            if (SelectRange) activeRange = LastClickedPF.Page.Selection as DataStructure.RangeSelection;
            return activeRange;
        }

        /// <summary>
        /// Order matters: LocalAppDirectory is built first because the config path and the project
        /// paths derive from it. The config is loaded before the library and document folders are
        /// chosen, because its values can redirect them. ThemesFile is set before LoadLibThemes
        /// reads it.
        /// </summary>
        public static void Init()
        {
            LocalAppDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\KMDgII";
            if (!Directory.Exists(LocalAppDirectory))
                Directory.CreateDirectory(LocalAppDirectory);

            KmdConfig = new QUABEZOConfig();
            string pathOfConfig = LocalAppDirectory + "\\" + "KMDConfig.xml";
            // Without a saved config file the freshly built default config stays in use; the ref
            // parameter lets Deserialize replace the instance.
            if (File.Exists(pathOfConfig))
                DataStructure.XML.Deserialize<QUABEZOConfig>(pathOfConfig, ref KmdConfig);

            // Init only assigns these Project subfolder paths; it does not create them.
            ProjectDirectory = LocalAppDirectory + "\\Project";
            ProjectCacheDirectory = ProjectDirectory + "\\" + DataStructure.ContentType.Cache.GetSubDirectory() + "\\";
            ProjectImageDirectory = ProjectDirectory + "\\" + DataStructure.ContentType.Pictures.GetSubDirectory() + "\\";
            ProjectSheetDirectory = ProjectDirectory + "\\" + DataStructure.ContentType.Pages.GetSubDirectory() + "\\";
            ProjectTextDirectory = ProjectDirectory + "\\" + DataStructure.ContentType.Text.GetSubDirectory() + "\\";
            ProjectWaveDirectory = LocalAppDirectory + "\\ProjectSoundsNew";
            if (!Directory.Exists(ProjectWaveDirectory))
                  Directory.CreateDirectory(ProjectWaveDirectory);
            ProjectKMDWaveDirectory = LocalAppDirectory + "\\ProjectSoundsNewKMD";
            if (!Directory.Exists(ProjectKMDWaveDirectory))
                Directory.CreateDirectory(ProjectKMDWaveDirectory);
            CurrentImageDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            CurrentWaveDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic);

            ThemesFile = LocalAppDirectory + "\\" + "Themes.xml";

            LibraryDirectory = LocalAppDirectory + "\\Library\\";
            // The configured folder is used only if it still exists. If "D:\Data" exists the
            // result is "D:\Data\Library\"; otherwise the library stays under the local
            // application folder.
            if (!string.IsNullOrEmpty(KmdConfig.LibraryDirectory) &&  Directory.Exists(KmdConfig.LibraryDirectory))
                 LibraryDirectory = KmdConfig.LibraryDirectory + "\\Library\\";
            if (!Directory.Exists(LibraryDirectory))
                 Directory.CreateDirectory(LibraryDirectory);


            string Local_Personal_Directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // Same rule as for the library: a configured document folder that no longer exists
            // falls back to the user's Personal folder.
            if (!string.IsNullOrEmpty(KmdConfig.DocumentDirectory) && Directory.Exists(KmdConfig.DocumentDirectory))
                Local_Personal_Directory = KmdConfig.DocumentDirectory;

            // With a Personal folder "C:\Users\X\Documents" this gives
            // "C:\Users\X\Documents\KMDG_Projects\"; the backup folders below append "_Backup" to
            // the same base names.
            DefaultPrjPath = Local_Personal_Directory + "\\" + BRASAREL.C_STR_PROJ_DIR_NAME + "\\";
            if (!Directory.Exists(DefaultPrjPath))
                Directory.CreateDirectory(DefaultPrjPath);

            ProjectBackupDirectory = Local_Personal_Directory + "\\" + BRASAREL.C_STR_PROJ_DIR_NAME + "_Backup\\";
            if (!Directory.Exists(ProjectBackupDirectory))
                Directory.CreateDirectory(ProjectBackupDirectory);

            DeviceDirectory = Local_Personal_Directory + "\\" + BRASAREL.C_STR_DEVICE_DIR_NAME + "\\";
            if (!Directory.Exists(DeviceDirectory))
                Directory.CreateDirectory(DeviceDirectory);

            DeviceBackupDirectory = Local_Personal_Directory + "\\" + BRASAREL.C_STR_DEVICE_DIR_NAME + "_Backup\\";
            if (!Directory.Exists(DeviceBackupDirectory))
                Directory.CreateDirectory(DeviceBackupDirectory);

            LibraryBackupDirectory = Local_Personal_Directory + "\\" + BRASAREL.C_STR_LIBRARY_DIR_NAME + "_Backup\\";
            if (!Directory.Exists(LibraryBackupDirectory))
                Directory.CreateDirectory(LibraryBackupDirectory);

            WaveRepositoryDirectory = Local_Personal_Directory + "\\" + BRASAREL.C_STR_SOUND_DIR_NAME + "\\";
            if (!Directory.Exists(WaveRepositoryDirectory))
                Directory.CreateDirectory(WaveRepositoryDirectory);
            WaveRepositoryNewSoundsDirectory = WaveRepositoryDirectory + "NewSounds\\";
            if (!Directory.Exists(WaveRepositoryNewSoundsDirectory))
                Directory.CreateDirectory(WaveRepositoryNewSoundsDirectory);

            ClientDirectory = Local_Personal_Directory + "\\" + BRASAREL.C_STR_CLIENT_DIR_NAME + "\\";
            if (!Directory.Exists(ClientDirectory))
                Directory.CreateDirectory(ClientDirectory);

            // Each run starts in the default project folder.
            CurrentPrjPath = DefaultPrjPath;

            LoadLibThemes();

            SymbolPicker = new SymbolPicker.SymbolPickerV2();

            UserActionDirectory = LocalAppDirectory + "\\UserActionLogs\\";
            if (!Directory.Exists(UserActionDirectory))
                Directory.CreateDirectory(UserActionDirectory);
            // Keeps exactly one earlier log. The old previous log is deleted first because
            // File.Move fails when the destination already exists; the last run's log is then
            // renamed to it.
            UserActionLogFile = LocalAppDirectory + "\\Project\\" + UserAction.LogFile;
            UserActionLogFilePrevious = LocalAppDirectory + "\\UserActionsPrev.log";
            if (File.Exists(UserActionLogFilePrevious))
                File.Delete(UserActionLogFilePrevious);
            if (File.Exists(UserActionLogFile))
                File.Move(UserActionLogFile, UserActionLogFilePrevious);
        }

        /// <summary>
        /// Always starts from a new empty Themes. If the user copy is missing it is seeded from a
        /// Themes.xml relative to the current working directory, and an existing user copy is never
        /// overwritten. If neither file exists the empty instance remains.
        /// </summary>
        public static void LoadLibThemes()
        {
            _libThemes = new Themes();
            // Use theme as read only, not saved but dynamic loaded
            if (!File.Exists(ThemesFile))
                if (File.Exists(".\\Themes.xml"))
                    File.Copy(".\\Themes.xml", ThemesFile);
            if (File.Exists(ThemesFile))
                DataStructure.XML.Deserialize<Themes>(ThemesFile, ref _libThemes);
        }

        /// <summary>
        /// True only for a RangeSelection holding more than one cell; a single selected cell gives
        /// false. Unlike GetActiveRange, it reads LastClickedPF even when SelectRange is false, so
        /// LastClickedPF must not be null.
        /// </summary>
        public static bool RealRangeActive()
        {
            bool realRange = false;
            DataStructure.RangeSelection activeRange = LastClickedPF.Page.Selection as DataStructure.RangeSelection;
            if (SelectRange && activeRange != null && activeRange.Count > 1) realRange = true;
            return realRange;
        }

        /// <summary>
        /// A null cell, or one without a parent page, is silently ignored.
        /// </summary>
        public static void SetActiveCell(DataStructure.Cell cellArg)
        {
            if (cellArg != null && cellArg.Parent != null) AppFrm.setSubject(cellArg.Parent, cellArg.CellIndex);
        }

        public static void SetActivePage(DataStructure.Page pageArg)
        {
            // Selecting a page always makes cell index 0 the active cell.
            AppFrm.setSubject(pageArg, 0);
        }

        /// <summary>
        /// Points the saved configuration back at the local application folder and persists it,
        /// then rebuilds LibraryDirectory as Init does, giving LocalAppDirectory plus "\Library\".
        /// </summary>
        public static void HandleDefaultLibraryDirectory()
        {
            // Handle default library directory
            KmdConfig.LibraryDirectory = LocalAppDirectory;
            KmdConfig.SaveConfig();
            LibraryDirectory = KmdConfig.LibraryDirectory + "\\Library\\";
            if (!Directory.Exists(LibraryDirectory))
                Directory.CreateDirectory(LibraryDirectory);
        }
    }
}
