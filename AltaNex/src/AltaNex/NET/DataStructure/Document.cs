using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A set (bladenset). In memory it holds the loaded pages and the set's bookkeeping (DocRefs,
    /// sound/IR action refs, themes, content). On disk only the one-page form is this class: a
    /// sheet file Sheet\&lt;UniquePageName&gt;.xml is a Document holding exactly one Page; the rest
    /// of the set lives in the .kdf (DocRefs), SoundIRActionRefs.xml and Themes.xml.
    /// </summary>
    [XmlRoot("Document")]
    public class Document : IDisposable
    {
        #region Constants
        private const string C_LICENCE_MAX_PAGES = "MaxPages";
        private const string C_LICENCE_MAX_AUDIO = "MaxAudioMinutes";
        private const int C_DEFAULT_MAX_AUDIO_MINUTES = 60;
        #endregion

        #region Fields
        private ActiveList<Page> _pages = null;
        private uint _licenceSerialNumber = 0;
        private int _maximumNumberOfPages = 0;
        private int _maximumMinutesOfAudio = C_DEFAULT_MAX_AUDIO_MINUTES;

        [XmlIgnore]
        public DocRefs docRefs = null;
        [XmlIgnore]
        public SoundIRActionRefs soundIRActionRefs = null;
        [XmlIgnore]
        public Themes localThemes = null;
        [XmlIgnore]
        public bool _hasChanged = false;
        /// <summary>
        /// Sum of the sound durations of the set's pages (ms).
        /// </summary>
        [XmlIgnore]
        public long soundDuration = 0;
        #endregion

        public Document()
        {
            Pages = new ActiveList<Page>();
            docRefs = new DocRefs();
            docRefs.DeviceType = Common.Device;
            soundIRActionRefs = new SoundIRActionRefs();
            localThemes = new Themes();
            Images = new ActiveList<ImageContentFile>();
            Waves = new ActiveList<WaveContentFile>();
            Name = string.Empty;
        }

        /// <summary>
        /// The one-page wrapper that is written to a sheet file.
        /// </summary>
        public Document(Page pageArg) : this()
        {
            Name = pageArg.Parent != null ? pageArg.Parent.Name : string.Empty;
            _pages.Add(pageArg);
        }

        /// <summary>
        /// A new, unsaved set of the current device type (Common.Device). It holds no page yet: the
        /// callers add the first one through MainForm.HandleNewSheet/AddPage so that it is
        /// registered in the DocRefs, shown and saved.
        /// </summary>
        public static Document EmptyDocument
        {
            get
            {
                Page._pageNo = 1;
                return new Document();
            }
        }

        #region Serialized
        [XmlAttribute("Version")]
        public int Version
        {
            get { return Common.RequiredVersion; }
            set { if (value > Common.RequiredVersion) Debug.WriteLine("Document version " + value + " is newer than " + Common.RequiredVersion); }
        }

        [XmlAttribute("Name"), DisplayName("Naam"), Category("Bladenset")]
        public string Name { get; set; }

        [XmlAttribute("DeviceType"), Browsable(false)]
        public string XmlDeviceType
        {
            get { return docRefs != null && docRefs.DeviceType.HasValue ? docRefs.DeviceType.Value.ToString() : null; }
            set
            {
                DeviceType deviceType;
                if (!string.IsNullOrEmpty(value) && Enum.TryParse<DeviceType>(value, true, out deviceType) && docRefs != null)
                    docRefs.DeviceType = deviceType;
            }
        }

        [XmlArray("Pages"), XmlArrayItem("Page"), Browsable(false)]
        public ActiveList<Page> Pages
        {
            get { return _pages; }
            set
            {
                _pages = value ?? new ActiveList<Page>();
                _pages.ItemAdded += OnPageAdded;
                foreach (Page page in _pages) page.Parent = this;
            }
        }
        #endregion

        #region Set properties
        [XmlIgnore, Browsable(false)]
        public string OwnerAlias { get; set; }

        [XmlIgnore, Browsable(false)]
        public string OwnerKmdName { get; set; }

        [XmlIgnore, Browsable(false)]
        public bool IsOwned { get; set; }

        /// <summary>
        /// True for a device set; only a valid device licence (LoadDeviceLicenseFile) makes it one.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool IsDevice { get; set; }

        /// <summary>
        /// Serial number of the device the set belongs to: from its licence, else from the .kdf.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public uint SerialNumber
        {
            get
            {
                if (_licenceSerialNumber != 0) return _licenceSerialNumber;
                return docRefs != null ? docRefs.serialNumber : 0;
            }
        }

        [XmlIgnore, Browsable(false)]
        public uint SerialNumberConnectedDevice { get; set; }

        [XmlIgnore, Browsable(false)]
        public string SetNameConnectedDevice { get; set; }

        /// <summary>
        /// Page limit of a device set (licence value, else the editor's open page limit).
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public int MaximumNumberOfPages
        {
            get { return _maximumNumberOfPages > 0 ? _maximumNumberOfPages : KMDCreate.MaxOpenPages; }
        }

        [XmlIgnore, Browsable(false)]
        public int MaximumMinutesOfAudio
        {
            get { return _maximumMinutesOfAudio; }
        }

        [XmlIgnore, Browsable(false)]
        public ActiveList<ImageContentFile> Images { get; private set; }

        [XmlIgnore, Browsable(false)]
        public ActiveList<WaveContentFile> Waves { get; private set; }
        #endregion

        private void OnPageAdded(Page pageArg)
        {
            if (pageArg != null) pageArg.Parent = this;
        }

        #region Licence
        /// <summary>
        /// Checks a device set's LicenceSettings.LIC: only a file signed by the maker is accepted
        /// (Common.Licences.ReadVerified); its serial number and limits then apply to the set.
        /// A missing, unreadable or unsigned file gives false and changes nothing.
        /// </summary>
        public bool LoadDeviceLicenseFile(string pathArg)
        {
            if (string.IsNullOrEmpty(pathArg) || !File.Exists(pathArg))
                return false;
            global::Common.Licences licence;
            try
            {
                licence = global::Common.Licences.ReadVerified(pathArg);
            }
            catch (Exception e)
            {
                Debug.WriteLine("Device licence refused: " + e.Message);
                return false;
            }
            _licenceSerialNumber = licence.SerialNumber;
            // The limits are lines of the signed part of the file, so they are covered by the signature.
            foreach (string line in File.ReadAllLines(pathArg))
            {
                if (line.StartsWith("Signature=", StringComparison.Ordinal)) break;
                int eq = line.IndexOf('=');
                int value;
                if (eq <= 0 || !int.TryParse(line.Substring(eq + 1).Trim(), out value)) continue;
                string key = line.Substring(0, eq).Trim();
                if (string.Equals(key, C_LICENCE_MAX_PAGES, StringComparison.OrdinalIgnoreCase)) _maximumNumberOfPages = value;
                else if (string.Equals(key, C_LICENCE_MAX_AUDIO, StringComparison.OrdinalIgnoreCase)) _maximumMinutesOfAudio = value;
            }
            if (docRefs != null && _licenceSerialNumber != 0) docRefs.serialNumber = _licenceSerialNumber;
            return true;
        }
        #endregion

        #region Loading
        /// <summary>
        /// The DocRefs of a set folder: "&lt;setDir&gt;.kdf", else a "project.kdf" beside the folder
        /// (unpacked archives). An empty DocRefs when there is none or it cannot be read.
        /// </summary>
        public static DocRefs LoadDocRefs(string setDirArg)
        {
            DocRefs docRefs = new DocRefs();
            string path = GetKdfPath(setDirArg);
            if (path == null) return docRefs;
            try
            {
                XML.Deserialize<DocRefs>(path, ref docRefs);
            }
            catch (Exception e)
            {
                Debug.WriteLine("LoadDocRefs " + path + ": " + e.Message);
                docRefs = new DocRefs();
            }
            return docRefs;
        }

        private static string GetKdfPath(string setDirArg)
        {
            if (string.IsNullOrEmpty(setDirArg)) return null;
            string dir = setDirArg.TrimEnd('\\', '/');
            if (File.Exists(dir + ".kdf")) return dir + ".kdf";
            string parent = Path.GetDirectoryName(dir);
            if (!string.IsNullOrEmpty(parent) && File.Exists(Path.Combine(parent, "project.kdf"))) return Path.Combine(parent, "project.kdf");
            return null;
        }

        /// <summary>
        /// Loads a set folder (normally the working copy): its DocRefs, sound/IR action refs,
        /// themes and content lists. Pages stay on disk until PageRef.LoadPage reads them. Without
        /// a .kdf the page refs are rebuilt from the Sheet\Blad &lt;n&gt;_&lt;guid&gt;.xml files.
        /// Returns null when the folder cannot be read as a set.
        /// </summary>
        public static Document Load(string setDirArg)
        {
            if (string.IsNullOrEmpty(setDirArg) || !Directory.Exists(setDirArg))
                return null;
            try
            {
                Document doc = new Document();
                if (GetKdfPath(setDirArg) != null)
                {
                    doc.docRefs = null;
                    XML.Deserialize<DocRefs>(GetKdfPath(setDirArg), ref doc.docRefs);
                }
                else
                    doc.docRefs = RebuildDocRefs(setDirArg);
                if (doc.docRefs == null)
                    return null;
                doc.Name = doc.docRefs.DocName ?? string.Empty;

                doc.soundIRActionRefs = SoundIRActionRefs.LoadFromDisk(setDirArg) ?? new SoundIRActionRefs();
                string themesFile = Path.Combine(setDirArg, "Themes.xml");
                if (File.Exists(themesFile))
                    XML.Deserialize<Themes>(themesFile, ref doc.localThemes);
                if (doc.localThemes == null) doc.localThemes = new Themes();

                doc.soundDuration = doc.docRefs.SoundDuration;
                doc.LoadContentLists(setDirArg);
                Page._pageNo = doc.docRefs.NumberLastPage + 1;
                doc._hasChanged = false;
                return doc;
            }
            catch (Exception e)
            {
                Debug.WriteLine("Document.Load " + setDirArg + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Page refs from the sheet file names when a set has no .kdf; null when there are no sheets.
        /// </summary>
        private static DocRefs RebuildDocRefs(string setDirArg)
        {
            string sheetDir = Path.Combine(setDirArg, ContentType.Pages.GetSubDirectory());
            if (!Directory.Exists(sheetDir)) return null;
            DocRefs docRefs = new DocRefs();
            docRefs.DeviceType = Common.Device;
            int last = 0;
            foreach (string file in Directory.GetFiles(sheetDir, "*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                int underscore = name.LastIndexOf('_');
                int number;
                if (!name.StartsWith("Blad ") || underscore < 0 || !int.TryParse(name.Substring(5, underscore - 5).Trim(), out number))
                    continue;
                docRefs.AddPageRef(number, name.Substring(underscore + 1), string.Empty);
                last = Math.Max(last, number);
            }
            if (last == 0) return null;
            docRefs.NumberLastPage = last;
            docRefs.DocName = Path.GetFileName(setDirArg.TrimEnd('\\', '/'));
            return docRefs;
        }

        /// <summary>
        /// Registers the pictures and sounds of the set folder (checked, not read).
        /// </summary>
        private void LoadContentLists(string setDirArg)
        {
            Images.Clear();
            Waves.Clear();
            string dir = Path.Combine(setDirArg, ContentType.Pictures.GetSubDirectory());
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                {
                    ImageContentFile image = ImageContentFile.FromFile(file);
                    if (image != null) Images.Add(image);
                }
            dir = Path.Combine(setDirArg, ContentType.Audio.GetSubDirectory());
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*.wav"))
                {
                    WaveContentFile wave = WaveContentFile.FromFile(file);
                    if (wave != null) Waves.Add(wave);
                }
        }

        /// <summary>
        /// Converts the action.xml of an unpacked T3 data set into SoundIRActionRefs.xml and makes
        /// its sounds available in the project wave folder.
        /// </summary>
        public static void LoadT3ActionRefs(string setDirArg)
        {
            string actionFile = Path.Combine(setDirArg, "action.xml");
            if (File.Exists(actionFile))
            {
                IrActions irActions = new IrActions();
                XML.Deserialize<IrActions>(actionFile, ref irActions);
                irActions.ConvertToCreateActionRefs().SaveToDisk(Path.Combine(setDirArg, "SoundIRActionRefs.xml"));
            }
            string soundDir = Path.Combine(setDirArg, ContentType.Audio.GetSubDirectory());
            if (Directory.Exists(soundDir) && !string.IsNullOrEmpty(KMDCreate.ProjectWaveDirectory))
            {
                if (!Directory.Exists(KMDCreate.ProjectWaveDirectory)) Directory.CreateDirectory(KMDCreate.ProjectWaveDirectory);
                foreach (string file in Directory.GetFiles(soundDir, "*.wav"))
                {
                    string target = Path.Combine(KMDCreate.ProjectWaveDirectory, Path.GetFileName(file));
                    if (!File.Exists(target)) File.Copy(file, target);
                }
            }
        }

        /// <summary>
        /// Appends the pages of a library set: its pictures are copied into the working copy and
        /// counted (DocRefs.AppendImageRefs), its themes join the local themes, and each page gets
        /// a new number and GUID; links between the library pages follow the new names.
        /// </summary>
        public void LoadLibraryPages(string setDirArg)
        {
            DocRefs libRefs = LoadDocRefs(setDirArg);
            List<PageRef> libPageRefs = libRefs.ValidPageRefs;
            if (libPageRefs.Count == 0) return;
            libPageRefs.Sort((a, b) => a.PageNr.CompareTo(b.PageNr));

            // pictures
            string libPictures = Path.Combine(setDirArg, ContentType.Pictures.GetSubDirectory());
            string projectPictures = Path.Combine(KMDCreate.ProjectDirectory, ContentType.Pictures.GetSubDirectory());
            if (!Directory.Exists(projectPictures)) Directory.CreateDirectory(projectPictures);
            foreach (ImageRefCount refCount in docRefs.AppendImageRefs(libRefs))
            {
                string source = Path.Combine(libPictures, refCount.ImageUniqueName);
                string target = Path.Combine(projectPictures, refCount.ImageUniqueName);
                if (File.Exists(source) && !File.Exists(target)) File.Copy(source, target);
            }

            // themes
            string themesFile = Path.Combine(setDirArg, "Themes.xml");
            if (File.Exists(themesFile))
            {
                Themes libThemes = new Themes();
                XML.Deserialize<Themes>(themesFile, ref libThemes);
                foreach (Theme theme in libThemes.ThemeList)
                    if (!localThemes.IsValidTheme(theme.themeName)) localThemes.AddTheme(theme.themeName, theme);
            }

            // pages: the library's sound/IR actions are read instead of ours while its pages load
            SoundIRActionRefs libActionRefs = SoundIRActionRefs.LoadFromDisk(setDirArg) ?? new SoundIRActionRefs();
            Document current = KMDCreate.Doc ?? this;
            SoundIRActionRefs ownActionRefs = current.soundIRActionRefs;
            List<KeyValuePair<string, Page>> newPages = new List<KeyValuePair<string, Page>>();
            string sheetDir = Path.Combine(setDirArg, ContentType.Pages.GetSubDirectory());
            try
            {
                current.soundIRActionRefs = libActionRefs;
                foreach (PageRef libRef in libPageRefs)
                {
                    Page page = new PageRef(libRef.PageNr, libRef.PageGUID, libRef.PageName).LoadPage(Path.Combine(sheetDir, libRef.UniquePageName + ".xml"));
                    if (page == null) continue;
                    page.pageRef = null;
                    page.ID = Guid.NewGuid();
                    newPages.Add(new KeyValuePair<string, Page>(libRef.UniquePageName, page));
                }
            }
            finally
            {
                current.soundIRActionRefs = ownActionRefs;
            }

            Dictionary<string, string> nameMap = new Dictionary<string, string>();
            foreach (KeyValuePair<string, Page> pair in newPages)
            {
                Page page = pair.Value;
                if (!string.IsNullOrEmpty(page.Name)) page.Name = docRefs.MakeNameUnique(page.Name);
                PageRef pageRef = docRefs.AddNewPage(page, false);
                _pages.Add(page);
                nameMap[pair.Key] = pageRef.UniquePageName;
                if (KMDCreate.AppFrm != null && KMDCreate.AppFrm._pageList != null)
                    KMDCreate.AppFrm._pageList.AddPageThumbnail(pageRef);
            }
            foreach (KeyValuePair<string, Page> pair in newPages)
            {
                pair.Value.pageRef.UpdatePageNames(nameMap);
                pair.Value._hasChanged = true;
            }
            _hasChanged = true;
        }
        #endregion

        #region Saving
        /// <summary>
        /// Saves the set's own content into its subfolders: content files added in this session
        /// (Images, Waves), the cache pictures of the loaded pages (Cache\&lt;PageGUID&gt;.png) and
        /// the local themes (Themes.xml).
        /// </summary>
        public bool SaveContent(string setDirArg)
        {
            try
            {
                foreach (ContentType type in Enum.GetValues(typeof(ContentType)))
                {
                    string dir = Path.Combine(setDirArg, type.GetSubDirectory());
                    if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                }
                string fullSetDir = Path.GetFullPath(setDirArg);
                List<ContentFile> files = new List<ContentFile>(Images.ToArray());
                files.AddRange(Waves.ToArray());
                foreach (ContentFile file in files)
                {
                    bool inSet = !string.IsNullOrEmpty(file.FilePath) && Path.GetFullPath(file.FilePath).StartsWith(fullSetDir, StringComparison.OrdinalIgnoreCase);
                    if (inSet || file._bytes == null) continue;
                    if (!file.SaveFile(setDirArg)) return false;
                }
                foreach (Page page in _pages)
                    if (page.pageRef != null && !page.pageRef.pageDeleted)
                        page.GenerateCache(setDirArg);
                if (localThemes != null)
                    localThemes.SaveThemesToDisk(Path.Combine(setDirArg, "Themes.xml"));
                return true;
            }
            catch (Exception e)
            {
                Debug.WriteLine("SaveContent: " + e.Message);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Drops the loaded pages (their PageRefs then read them from disk again).
        /// </summary>
        public void Unload()
        {
            foreach (Page page in _pages.ToArray())
            {
                if (page.pageRef != null && page.pageRef.page == page) page.pageRef.page = null;
                page.Dispose();
            }
            _pages.Clear();
        }

        public void Dispose()
        {
            Unload();
            Images.Clear();
            Waves.Clear();
        }
    }
}
