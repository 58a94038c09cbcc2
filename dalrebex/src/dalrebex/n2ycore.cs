/*
 * Loads a symbol catalogue from XML metadata and reads its images from a password-protected zip
 * archive. The constructor runs only when given the matching key. It searches several folders for
 * the archive, opens it and calls LoadSymbolsUS. LoadSymbolsUS fills catNLUS with one categorie
 * per top-level folder of a symbol's filePath, carrying Dutch parent and sub-category names, and
 * fills Nederlands with one NLDB per symbol. If n2y.xml exists it is read back directly; otherwise
 * symbolmetadata.xml is converted and the result is saved as n2y.xml, so later runs take the
 * shorter path. getImage and GetImage then extract PNGs from the still-open archive by entry path,
 * and Close releases it.
 */
using dalrebex.Properties;
using Rebex.IO.Compression;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;


namespace dalrebex
{
    /// <summary>
    /// Holds the open archive and the two in-memory lists that the window reads. Both lists stay
    /// null when the key does not match or when no folder holds the archive, because LoadSymbolsUS
    /// is never reached.
    /// </summary>
    public class N2YCore
    {
        // legacy
        private List<QUABEZOImage> myQUABEZOSymbolStixs;
        /// <summary>
        /// Null unless an archive was found and opened; getImage, GetImage and Close each check for
        /// that before touching it.
        /// </summary>
        private ZipArchive myZip;

        // main
        private string ZipFile = "\\n2y\\n2y.zip";
        /// <summary>
        /// Category tree built by LoadSymbolsUS. Each entry's US_parent is the lower-cased first
        /// folder of a filePath, and the window turns NL_parent and NL_sub into tree nodes.
        /// </summary>
        public List<categorie> catNLUS;
        /// <summary>
        /// Every loaded symbol. The window searches it by name_NL, SubName and USparent, and
        /// GetImage looks symbols up in it by id.
        /// </summary>
        public List<NLDB> Nederlands;
        /// <summary>
        /// Base folder that ZipFile and the XML paths are appended to; those suffixes start with a
        /// backslash.
        /// </summary>
        string LocalAppDirectory;
        /// <summary>
        /// Value the constructor argument must equal for anything to load.
        /// </summary>
        string Code = "KEY_CODE_PLACEHOLDER";
        
        /// <summary>
        /// Probes, in order, the current directory, two fixed install folders and the local
        /// application-data folder, and keeps the first one where the archive exists. If none has
        /// it, the constructor returns early and leaves myZip, catNLUS and Nederlands null.
        /// </summary>
        public N2YCore(string keyCodeArg)
        {
            Debug.WriteLine("N2YCore Init Start");
            // legacy
            if (keyCodeArg == Code)
            {
                LocalAppDirectory = Directory.GetCurrentDirectory();
                if (!File.Exists(LocalAppDirectory + ZipFile))
                {
                    LocalAppDirectory = "C:\\Program Files (x86)\\KMDCreate\\";
                    if (!File.Exists(LocalAppDirectory + ZipFile))
                    {
                        LocalAppDirectory = "C:\\Program Files\\KMDCreate\\";
                        if (!File.Exists(LocalAppDirectory + ZipFile))
                        {
                            LocalAppDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\KMDgII";
                            if (!File.Exists(LocalAppDirectory + ZipFile))
                                return;
                        }
                    }
                }
                myQUABEZOSymbolStixs = new List<QUABEZOImage>();
                // The archive stays open for the object's lifetime so images can be extracted on
                // demand; Close releases it.
                myZip = new ZipArchive(LocalAppDirectory + ZipFile, ArchiveOpenMode.Open);
                // Set before the first extraction in getImage or GetImage.
                myZip.Password = "ZIP_PASSWORD_PLACEHOLDER"; // Level passwd

                Debug.WriteLine("N2YCore Init LoadSymbolsUS");
                // Runs only after the archive has opened, so LocalAppDirectory already points at
                // the folder that holds the n2y subfolder.
                LoadSymbolsUS();
                Debug.WriteLine("N2YCore Init Stop");
            }
        }

        /// <summary>
        /// ArchiveSaveAction.None closes without writing anything back to the archive file; does
        /// nothing when no archive was opened.
        /// </summary>
        public void Close()
        {
            if (myZip != null)
                myZip.Close(ArchiveSaveAction.None);
        }

        /// <summary>
        /// Reads a whole symbols document from path with XmlSerializer.
        /// </summary>
        private symbols Deserialize(string path)
        {
            symbols symbols = null;
            XmlSerializer xml = new XmlSerializer(typeof(symbols));
            StreamReader reader = new StreamReader(path);
            symbols = (symbols)xml.Deserialize(reader);
            reader.Close();
            return symbols;
        }

        /// <summary>
        /// Both lists are recreated first, so a missing source file leaves them empty rather than
        /// null.
        /// </summary>
        private void LoadSymbolsUS()
        {
            // Cached, converted database. Whether it exists decides which of the two branches
            // below runs.
            string path = LocalAppDirectory + "\\n2y\\n2y.xml";
            catNLUS = new List<categorie>();
            Nederlands = new List<NLDB>();

            if (File.Exists(path))
            {
                // Cached branch: the saved records already carry SubName, Index and SubIndex. Only
                // USparent, which is XmlIgnore and therefore not stored, and the category tree are
                // rebuilt here.
                Nederlands = NederlandsDB.Deserialize(path).Items;
                foreach (NLDB symbol in Nederlands)
                {
                    uint id = symbol.id;
                    string fn = symbol.fileName;
                    string fp = symbol.filePath;
                    string en_US = symbol.name_US;
                    string nl = symbol.name_NL;
                    string subName = symbol.SubName; // enkele
                    string[] nl_cat = symbol.categories_NL; // enkele
                    int index;
                    // True when filePath has a subfolder. For example "animals\farm" gives parent
                    // "animals" and sub "farm", while a flat "food" makes the whole path the
                    // parent.
                    Boolean isParent = symbol.filePath.Contains("\\");
                    if (isParent)
                    {
                        int firstSep = fp.IndexOf('\\');
                        symbol.USparent = fp.Substring(0, firstSep).ToLower();
                    }
                    else
                        symbol.USparent = fp.ToLower();

                    // US parent
                    index = catNLUS.FindIndex(x => x.US_parent.ToLower() == symbol.USparent.ToLower());
                    // A new parent gets empty US_sub and filePath lists. NL_parent and NL_sub stay
                    // null until a flat symbol of that parent supplies them.
                    if (index == -1)
                    {
                        Debug.WriteLine("!!!NEW US_parent={0}", symbol.USparent);
                        categorie cat = new categorie();
                        cat.US_parent = symbol.USparent;
                        cat.US_sub = new List<string>();
                        cat.filePath = new List<string>();
                        // NL_parent done after
                        catNLUS.Add(cat);
                        index = catNLUS.Count - 1;
                    }

                    // US sub
                    if (isParent)
                    {
                        // Only the last segment is kept, so "a\b\c" files under sub "c". filePath
                        // receives the full path in step with US_sub, so both lists share indices.
                        int nextSep = fp.LastIndexOf('\\');
                        String US_sub = fp.Substring(nextSep + 1).ToLower();

                        if (!catNLUS[index].US_sub.Contains(US_sub))
                        {
                            Debug.WriteLine("!!NEW US_sub={0}", US_sub);
                            catNLUS[index].US_sub.Add(US_sub);
                            catNLUS[index].filePath.Add(fp);
                        }

                    }
                    // subsub of NL_parent
                    if (nl_cat != null && nl_cat.Length > 0)
                    {
                        if (isParent)
                        {
                            // Sub-folder symbols add their Dutch categories to NL_sub only after a
                            // flat symbol of the same parent has set NL_parent and created NL_sub.
                            // Earlier ones are skipped with a debug message, so the order of
                            // records affects the result.
                            if (catNLUS[index].NL_parent != null && catNLUS[index].NL_parent.Length > 0)
                            {
                                foreach (String subSubCat in nl_cat)
                                {
                                    // Contains is case-sensitive, so names that differ only in
                                    // case become separate entries.
                                    if (!catNLUS[index].NL_sub.Contains(subSubCat))
                                    {
                                        catNLUS[index].NL_sub.Add(subSubCat);
                                    }
                                }
                            }

                            else
                            {
                                Debug.WriteLine("Fout");
                            }
                        }
                        else
                        {
                            // The first flat symbol of a parent fixes its Dutch name from its
                            // first Dutch category. When that entry is empty it falls back to the
                            // lower-cased US parent, and later flat symbols do not change it.
                            if (catNLUS[index].NL_parent == null)
                            {
                                string nl_catitem = nl_cat[0];
                                if (nl_catitem.Length == 0)
                                    nl_catitem = symbol.USparent;

                                catNLUS[index].NL_parent = nl_catitem;
                                catNLUS[index].NL_sub = new List<string>();
                            }

                        }
                    }
                }
            }
            else
                // create in memory database/serializing
            {
                // Conversion branch: reads symbolmetadata.xml and saves the result to n2y.xml. If
                // that source is missing too, both lists stay empty.
                SymbolSerializer sx = new SymbolSerializer();
                string p = LocalAppDirectory + "\\n2y\\symbolmetadata.xml";
                if (!File.Exists(p))
                    return;

                symbols symbols = sx.Deserialize(p);

                // 1. create cat for NL
                foreach (symbolsSymbol symbol in symbols.symbol)
                {
                    // Pass one builds the whole category tree with the same rules as the cached
                    // branch, so that pass two can resolve final indices against it.
                    uint id = symbol.id;
                    string fn = symbol.fileName;
                    string fp = symbol.filePath;
                    string en_US = symbol.names.enUS;
                    string nl = symbol.names.NL;
                    string[] us_cat = symbol.categories.enUS; // enkele
                    string[] nl_cat = symbol.categories.NL; // enkele
                    string USparent = "";

                    Boolean isParent = symbol.filePath.Contains("\\");
                    if (isParent)
                    {
                        int firstSep = fp.IndexOf('\\');
                        USparent = fp.Substring(0, firstSep).ToLower();
                    }
                    else
                    {
                        USparent = fp.ToLower();
                    }

                    // US parent
                    int index = catNLUS.FindIndex(x => x.US_parent.ToLower() == USparent.ToLower());
                    if (index == -1)
                    {
                        Debug.WriteLine("!!!NEW US_parent={0}", USparent);
                        categorie cat = new categorie();
                        cat.US_parent = USparent;
                        cat.US_sub = new List<string>();
                        cat.filePath = new List<string>();
                        // NL_parent done after
                        catNLUS.Add(cat);
                        index = catNLUS.Count - 1;
                    }

                    // US sub
                    if (isParent)
                    {
                        int nextSep = fp.LastIndexOf('\\');
                        String US_sub = fp.Substring(nextSep + 1).ToLower();

                        if (!catNLUS[index].US_sub.Contains(US_sub))
                        {
                            Debug.WriteLine("!!NEW US_sub={0}", US_sub);
                            catNLUS[index].US_sub.Add(US_sub);
                            catNLUS[index].filePath.Add(fp);
                        }

                    }
                    // subsub of NL_parent
                    if (nl_cat != null && nl_cat.Length > 0)
                    {
                        if (isParent)
                        {
                            if (catNLUS[index].NL_parent != null && catNLUS[index].NL_parent.Length > 0)
                            {
                                foreach (String subSubCat in nl_cat)
                                {
                                    if (!catNLUS[index].NL_sub.Contains(subSubCat))
                                        catNLUS[index].NL_sub.Add(subSubCat);
                                }
                            }
                            else
                            {
                                Debug.WriteLine("Fout");
                            }
                        }
                        else
                        {
                            if (catNLUS[index].NL_parent == null)
                            {
                                string nl_catitem = nl_cat[0];
                                if (nl_catitem.Length == 0)
                                    nl_catitem = USparent;

                                catNLUS[index].NL_parent = nl_catitem;
                                catNLUS[index].NL_sub = new List<string>();
                            }

                        }
                    }
                }

                // 2. NL database serializing version
                foreach (symbolsSymbol symbol in symbols.symbol)
                {
                    // Pass two creates one NLDB per symbol, with Index and SubIndex pointing into
                    // the finished catNLUS.
                    NLDB nlItem = new NLDB();

                    nlItem.id = symbol.id;
                    nlItem.fileName = symbol.fileName;
                    nlItem.filePath = symbol.filePath;
                    nlItem.name_US = symbol.names.enUS;
                    nlItem.synonyms_NL = symbol.synonyms.NL;          // enkele
                    nlItem.developerTags_NL = symbol.developerTags.NL; // enkele
                    nlItem.categories_NL = symbol.categories.NL;      // enkele
                    nlItem.wordTypes = symbol.wordTypes;             // enkele

                    // A symbol with no fileName ends the loop, so it and every symbol after it are
                    // left out of Nederlands.
                    if (String.IsNullOrEmpty(symbol.fileName))
                    {
                        break; // last symbol item
                    }

                    // if name not exist then add US name
                    if (String.IsNullOrEmpty(symbol.names.enUS))
                        nlItem.name_US = symbol.fileName;

                    // Names fall back in a chain: a missing English name takes fileName, and a
                    // missing Dutch name takes the resulting English one. For example, fileName
                    // "cat" with both names empty gives name_NL "cat".
                    if (String.IsNullOrEmpty(symbol.names.NL))
                        nlItem.name_NL = nlItem.name_US;
                    else
                        nlItem.name_NL = symbol.names.NL;

                    Boolean isParent = symbol.filePath.Contains("\\");
                    if (isParent)
                    {
                        int firstSep = symbol.filePath.IndexOf('\\');
                        nlItem.USparent = symbol.filePath.Substring(0, firstSep).ToLower();
                    }
                    else
                        nlItem.USparent = symbol.filePath.ToLower();

                    // Pass one added a parent for every symbol's path using the same lower-casing,
                    // so index is found here.
                    int index = catNLUS.FindIndex(x => x.US_parent.ToLower() == nlItem.USparent.ToLower());
                    nlItem.Index = index;

                    // For sub-folder symbols, the first Dutch category is matched
                    // case-insensitively against the parent's NL_sub. SubName is stored only on a
                    // match, and that is what ties the symbol to a child node in the window's
                    // tree.
                    if (isParent && symbol.categories.NL != null)
                    {
                        string NLSub = symbol.categories.NL[0];
                        if (NLSub.Length > 0)
                        {
                            // NL_sub is still null when no flat symbol set NL_parent for this
                            // parent, and that case yields -1.
                            int subindex = catNLUS[index].NL_sub == null ? -1 : catNLUS[index].NL_sub.FindIndex(x => x.ToLower() == NLSub.ToLower());
                            nlItem.SubIndex = subindex;
                            if (subindex >= 0)
                                nlItem.SubName = NLSub;
                        }
                    }
                    else
                        nlItem.SubIndex = -1;

                    Nederlands.Add(nlItem);
                }

                // Serializing
                XmlSerializer ser = new XmlSerializer(typeof(List<NLDB>), new XmlRootAttribute("nederlands"));
                // Writes the list under a "nederlands" root with one NLDB element per item, which
                // is the shape NederlandsDB.Deserialize reads back on the next run.
                // FileMode.Create replaces any existing file.
                using (FileStream stream = new FileStream(path, FileMode.Create))
                {
                    ser.Serialize(stream, Nederlands);
                    stream.Close();
                }
            }
        }


        #region LoadResources
        /// <summary>
        /// Extracts one archive entry into memory and decodes it. An empty BitmapImage comes back
        /// when no archive is open, the entry is missing or decoding throws.
        /// </summary>
        public BitmapImage getImage(String zipPathArg)
        {
            BitmapImage image = new BitmapImage();
            if (myZip != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    try
                    {
                        ArchiveOperationResult ret = myZip.ExtractFile(zipPathArg, stream);
                        // Zero affected files means no entry matched the path, so the image is
                        // left uninitialised.
                        if (ret.FilesAffected > 0)
                        {
                            stream.Position = 0;
                            image.BeginInit();
                            image.StreamSource = stream;
                            // OnLoad decodes during EndInit, which is why the stream can be
                            // disposed when the using block ends.
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.EndInit();
                            // make immutable to use in other thread
                            image.Freeze();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return image;
        }
        #endregion

        /// <summary>
        /// Finds a symbol by id and decodes png\&lt;filePath&gt;\&lt;fileName&gt;.hires.png into a
        /// System.Drawing bitmap. It returns false with bitmap null when there is no archive,
        /// record or entry, though name may already hold the Dutch name by then.
        /// </summary>
        public Boolean GetImage(uint ImageIdArg, out System.Drawing.Bitmap bitmap, out String name)
        {
            bitmap = null;
            name = null;
            if (Nederlands != null && myZip != null)
            {
                try
                {
                    NLDB image = Nederlands.Find(x => x.id == ImageIdArg);
                    if (image != null)
                    {
                        String fn = image.fileName;
                        name = image.name_NL;
                        using (MemoryStream stream = new MemoryStream())
                        {
                            string zipFn = @"png\" + image.filePath + "\\" + image.fileName + ".hires.png";
                            ArchiveOperationResult ret = myZip.ExtractFile(zipFn, stream);
                            if (ret.FilesAffected > 0)
                            {
                                stream.Position = 0;
                                // A System.Drawing.Bitmap needs its source stream for its whole
                                // life, so the decoded image is copied into a new Bitmap before
                                // the stream is disposed.
                                using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(stream))
                                    bitmap = new System.Drawing.Bitmap(decoded);
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }
    }

    #region Metadata

    /// <summary>
    /// Root wrapper for the cached n2y.xml; Items maps to the repeated NLDB elements directly under
    /// the root.
    /// </summary>
    [XmlRoot("nederlands")] // XML-Serialisierung
    public class NederlandsDB
    {
        public NederlandsDB()
        {
            this.Items = new List<NLDB>();
        }

        [XmlElement("NLDB")] // XML-Serialisierung
        public List<NLDB> Items { get; set; }
        /// <summary>
        /// Reads the cached file written by LoadSymbolsUS. A missing or malformed file throws, and
        /// nothing here catches it, so it propagates out of the N2YCore constructor.
        /// </summary>
        public static NederlandsDB Deserialize(string pathArg)
        {
            NederlandsDB symbols = null;
            XmlSerializer xml = new XmlSerializer(typeof(NederlandsDB));
            StreamReader reader = new StreamReader(pathArg);
            symbols = (NederlandsDB)xml.Deserialize(reader);
            reader.Close();
            return symbols;
        }
    }

    /// <summary>
    /// One top-level symbol folder. US_sub and filePath are parallel lists in which the same index
    /// means the same sub, while NL_parent and NL_sub are the Dutch labels the window shows.
    /// </summary>
    public class categorie
    {
        public string US_parent { get; set; }
        public string NL_parent { get; set; }
        public List<string> filePath { get; set; }
        public List<string> US_sub { get; set; }
        public List<string> NL_sub { get; set; }
        public categorie()   // this is default contructor 
        {
        }
    }
    #endregion
    #region N2YItem
    /// <summary>
    /// One symbol record, stored as attributes plus child arrays. Its XmlIgnore members are rebuilt
    /// on each load, and as a DependencyObject each instance is tied to the thread that created it.
    /// </summary>
    [Serializable] // XML-Serialisierung
    public class NLDB : DependencyObject
    {

        [XmlAttribute] // attributes
        public uint id { get; set; }
        [XmlAttribute]
        public string fileName { get; set; }
        [XmlAttribute]
        public string filePath { get; set; }
        [XmlAttribute]
        public string name_US { get; set; }
        [XmlAttribute]
        public string name_NL { get; set; }
        [XmlAttribute]
        public string categorie { get; set; }
        [XmlAttribute]
        public string SubName { get; set; }
        /// <summary>
        /// Lower-cased first folder of filePath. It is not saved, so LoadSymbolsUS recomputes it in
        /// both branches.
        /// </summary>
        [XmlIgnore]
        public string USparent { get; set; }
        [XmlIgnore]
        public string NL_parent { get; set; }
        [XmlIgnore]
        public string NL_sub { get; set; }
        [XmlArrayItem("wordType", IsNullable = true)]
        public string[] wordTypes;
        [XmlArrayItem("developerTag", IsNullable = true)]// enkele
        public string[] developerTags_NL;
        [XmlArrayItem("category", IsNullable = false)]
        public string[] categories_NL;
        [XmlArrayItem("synonym", IsNullable = true)]
        public string[] synonyms_NL;
        
        /// <summary>
        /// Position of the symbol's parent in catNLUS when the record was converted.
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }
        /// <summary>
        /// Position of the symbol's Dutch sub within that parent's NL_sub, or -1 for flat symbols
        /// and unmatched subs.
        /// </summary>
        [XmlAttribute]
        public int SubIndex { get; set; }

    }


    #endregion


    #region QUABEZOImage legacy
    /// <summary>
    /// Pairs a WPF image with a Dutch label. The stream constructor also keeps the source stream in
    /// ImageSteam alongside the decoded image.
    /// </summary>
    public class QUABEZOImage
    {
        public QUABEZOImage(BitmapImage ImageArg, String nlArg)
        {
            Image = ImageArg;
            NL = nlArg;
        }
        public QUABEZOImage(Uri uriArg, String nlArg)
        {
            Image = new BitmapImage(uriArg);
            NL = nlArg;
        }
        public QUABEZOImage(MemoryStream streamArg, String nlArg)
        {
            ImageSteam = streamArg;
            NL = nlArg;
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = streamArg;
            image.EndInit();

            Image = image;
        }

        public BitmapImage Image { get; set; }
        public MemoryStream ImageSteam { get; set; }
        public uint id { get; set; }
        public string filePath { get; set; }
        public string enUS { get; set; }
        public string NL { get; set; }
    }
    #endregion

    #region Konverters
    /// <summary>
    /// Passes a BitmapImage straight through for bindings. The cast throws for any other non-null
    /// value, and binding back throws.
    /// </summary>
    public class UriToBitmapConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var uri = (BitmapImage)value;

            return uri;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion

    #region QuabezoListView
    /// <summary>
    /// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
    ///
    /// Step 1a) Using this custom control in a XAML file that exists in the current project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:n2y"
    ///
    ///
    /// Step 1b) Using this custom control in a XAML file that exists in a different project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:n2y;assembly=n2y"
    ///
    /// You will also need to add a project reference from the project where the XAML file lives
    /// to this project and Rebuild to avoid compilation errors:
    ///
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Select this project]
    ///
    ///
    /// Step 2)
    /// Go ahead and use your control in the XAML file.
    ///
    ///     <MyNamespace:QuabezoLisView/>
    ///
    /// </summary>
    public class QuabezoLisView : Control
    {
        /// <summary>
        /// Points the default style key at this type, so WPF looks up the control's template in
        /// theme resources.
        /// </summary>
        static QuabezoLisView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(QuabezoLisView), new FrameworkPropertyMetadata(typeof(QuabezoLisView)));
        }
    }
    #endregion
}
