using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Serialization;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// One cell of a page grid (index row * 16 + column). It holds elements and actions; a mega
    /// cell spans NumberOfColumns x NumberOfRows grid cells, the cells it covers point to it with
    /// megaCell. Every style value is the cell's own when set, else its theme's, else the default
    /// of DataStructure.Common; the Get*() methods give that effective value.
    /// </summary>
    [XmlType("Cell")]
    public class Cell : ISelectable, INotifyPropertyChanged, IDisposable
    {
        #region Fields

        [XmlIgnore]
        public bool _hasChanged = false;
        [XmlIgnore]
        public bool _selected = false;
        [XmlIgnore]
        public string _inputAreaGUID = null;
        [XmlIgnore]
        public bool _underInputArea = false;
        /// <summary>
        /// The input area whose top-left cell this is.
        /// </summary>
        [XmlIgnore]
        public InputArea masterOf = null;

        private ActiveList<Element> _elements = null;
        private ActiveList<Action> _actions = null;
        private Page _parent = null;
        private Cell _megaCell = null;
        private int _row = 0;
        private int _column = 0;
        private int _numberOfColumns = 1;
        private int _numberOfRows = 1;
        private int _xmlWidth = 0;
        private int _xmlHeight = 0;
        private int _scanIndex = 0;
        private string _themeName = null;

        private Background _background = null;
        private Border _border = null;
        private Font _font = null;
        private Font _pictureFont = null;
        private Font _symbolFont = null;
        private Alignment? _textAlignment = null;
        private Alignment? _pictureAlignment = null;
        private Alignment? _symbolAlignment = null;
        private Alignment? _pictureTextAlignment = null;
        private Alignment? _symbolTextAlignment = null;
        private PictureMode? _pictureMode = null;
        private PictureMode? _symbolMode = null;
        private PictureSizeMode? _pictureSizeMode = null;
        private PictureSizeMode? _symbolSizeMode = null;
        private bool? _showDogear = null;

        private static Font _defaultFont = null;

        public event SelectableEvents.SelectedChangedHandler SelectedChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        public Cell()
        {
            Elements = new ActiveList<Element>();
            Actions = new ActiveList<Action>();
        }

        /// <summary>
        /// A full copy (position, span, style, elements, actions) for snapshots and the paste
        /// buffer. It points to the same page but is not part of it.
        /// </summary>
        public Cell(Cell cellArg) : this()
        {
            if (cellArg == null) return;
            _row = cellArg._row;
            _column = cellArg._column;
            _numberOfColumns = cellArg._numberOfColumns;
            _numberOfRows = cellArg._numberOfRows;
            _parent = cellArg._parent;
            _xmlWidth = cellArg.XMLWidth;
            _xmlHeight = cellArg.XMLHeight;
            _scanIndex = cellArg._scanIndex;
            CopyNormalProperties(cellArg);
            AddElements(cellArg);
            AddActions(cellArg);
            _hasChanged = false;
        }

        #endregion

        #region Content

        [XmlElement("Element"), Browsable(false)]
        public ActiveList<Element> Elements
        {
            get { return _elements; }
            set
            {
                if (_elements != null) _elements.ItemAdded -= OnElementAdded;
                _elements = value;
                if (_elements == null) return;
                _elements.ItemAdded += OnElementAdded;
                foreach (Element element in _elements)
                    if (element != null) element.Parent = this;
            }
        }

        /// <summary>
        /// All actions in execution order. The sheet stores the ordinary ones (XMLActions); audio
        /// and infrared actions go to SoundIRActionRefs.xml and are merged back on loading.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public ActiveList<Action> Actions
        {
            get { return _actions; }
            set
            {
                if (_actions != null) _actions.ItemAdded -= OnActionAdded;
                _actions = value;
                if (_actions == null) return;
                _actions.ItemAdded += OnActionAdded;
                foreach (Action action in _actions)
                    if (action != null) action.Parent = this;
            }
        }

        [XmlElement("Action"), Browsable(false)]
        public Action[] XMLActions
        {
            get
            {
                RenumberActions();
                return _actions == null ? new Action[0] : _actions.Where(a => a != null && !a.IsSoundIRAction()).ToArray();
            }
            set
            {
                if (_actions == null) Actions = new ActiveList<Action>();
                _actions.Clear();
                if (value != null)
                    foreach (Action action in value) _actions.Add(action);
            }
        }

        /// <summary>
        /// The audio and infrared actions (a new list), with ActionOrder their place among all.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public ActiveList<Action> SoundIRActions
        {
            get
            {
                RenumberActions();
                return new ActiveList<Action>(_actions == null ? Enumerable.Empty<Action>() : _actions.Where(a => a != null && a.IsSoundIRAction()));
            }
        }

        private void RenumberActions()
        {
            if (_actions == null) return;
            for (int i = 0; i < _actions.Count; i++)
                if (_actions[i] != null) _actions[i].ActionOrder = i;
        }

        private void OnElementAdded(Element elementArg)
        {
            if (elementArg != null) elementArg.Parent = this;
        }

        private void OnActionAdded(Action actionArg)
        {
            if (actionArg != null) actionArg.Parent = this;
        }

        /// <summary>
        /// The sound of the cell's first wav action; setting one creates that action if needed.
        /// </summary>
        [XmlIgnore, Category("Acties"), DisplayName("Geluid")]
        [Editor(typeof(WaveContentEditor), typeof(UITypeEditor)), TypeConverter(typeof(WaveContentFileTypeConverter))]
        public WaveContentFile WaveContentFile
        {
            get
            {
                Action action = _actions == null ? null : _actions.FirstOrDefault(a => a != null && a.Type == ActionType.AudioPlayWAVFile);
                return action != null ? action.Wave : null;
            }
            set
            {
                if (_actions == null) return;
                Action action = _actions.FirstOrDefault(a => a != null && a.Type == ActionType.AudioPlayWAVFile);
                if (action == null)
                {
                    if (value == null) return;
                    action = new Action(this) { Type = ActionType.AudioPlayWAVFile };
                    _actions.Add(action);
                }
                action.Wave = value;
                OnPropertyChanged("WaveContentFile");
            }
        }

        /// <summary>
        /// Total duration in milliseconds of the wav files of the cell's audio actions.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public long SoundDuration
        {
            get { return _actions == null ? 0L : _actions.Where(a => a != null).Sum(a => a.GetSoundDuration()); }
        }

        /// <summary>
        /// The text of the cell: its text elements, else the caption of its first picture.
        /// </summary>
        public string GetText()
        {
            if (_elements == null) return string.Empty;
            string text = string.Join(" ", _elements.Where(e => e != null && e.IsText && !string.IsNullOrEmpty(e.Text)).Select(e => e.Text));
            if (string.IsNullOrEmpty(text))
            {
                Element picture = _elements.FirstOrDefault(e => e != null && e.IsPicture && !string.IsNullOrEmpty(e.Text));
                if (picture != null) text = picture.Text;
            }
            return text;
        }

        #endregion

        #region Geometry

        [XmlIgnore, Browsable(false)]
        public Page Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// For a cell covered by a mega cell: that mega cell; otherwise null.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Cell megaCell
        {
            get { return _megaCell; }
            set { _megaCell = value; }
        }

        [XmlAttribute("Row"), Browsable(false)]
        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        [XmlAttribute("Column"), Browsable(false)]
        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }

        [XmlIgnore, Browsable(false)]
        public int CellIndex
        {
            get { return _row * Common.TheoreticalMaximumColumns + _column; }
        }

        [XmlIgnore, Category("Algemeen"), DisplayName("Vaknummer")]
        public int CellNumber
        {
            get { return CellIndex + 1; }
        }

        [XmlAttribute("Columns"), Browsable(false)]
        public int NumberOfColumns
        {
            get { return _numberOfColumns; }
            set { _numberOfColumns = Math.Max(1, value); }
        }

        [XmlAttribute("Rows"), Browsable(false)]
        public int NumberOfRows
        {
            get { return _numberOfRows; }
            set { _numberOfRows = Math.Max(1, value); }
        }

        public bool IsMegaCell()
        {
            return _numberOfColumns > 1 || _numberOfRows > 1;
        }

        /// <summary>
        /// Pixel width of the cell (span included) at zoom 1, as stored in the sheet.
        /// </summary>
        [XmlAttribute("Width"), Browsable(false)]
        public int XMLWidth
        {
            get { return _parent != null ? _parent.GetCellRectangle(this).Width : _xmlWidth; }
            set { _xmlWidth = value; }
        }

        [XmlAttribute("Height"), Browsable(false)]
        public int XMLHeight
        {
            get { return _parent != null ? _parent.GetCellRectangle(this).Height : _xmlHeight; }
            set { _xmlHeight = value; }
        }

        /// <summary>
        /// Size of the cell at zoom 1; a cell without page or stored size counts as 100 x 100.
        /// </summary>
        public Size GetCellSize()
        {
            int w = XMLWidth, h = XMLHeight;
            return (w > 0 && h > 0) ? new Size(w, h) : new Size(100, 100);
        }

        /// <summary>
        /// Distance between the cell's edge and its content: the border plus a small margin.
        /// </summary>
        public int GetContentInset()
        {
            Border border = GetBorder();
            return (border != null && !border.Transparent && border.Transparency < 100 ? border.Width : 0) + 2;
        }

        /// <summary>
        /// Area of the cell (cell coordinates, zoom 1) for pictures (0) or for their text (1): with
        /// a text mode the text gets a strip of one line above or below the picture.
        /// </summary>
        public Rectangle GetDrawAreaBox(int indexArg)
        {
            return GetDrawAreaBox(indexArg, GetPictureMode(), GetPictureFont(), GetCellSize(), GetContentInset());
        }

        public static Rectangle GetDrawAreaBox(int indexArg, PictureMode modeArg, Font fontArg, Size cellSizeArg, int insetArg)
        {
            Rectangle inner = new Rectangle(insetArg, insetArg, Math.Max(1, cellSizeArg.Width - 2 * insetArg), Math.Max(1, cellSizeArg.Height - 2 * insetArg));
            if (modeArg == DataStructure.PictureMode.NoMode)
                return inner;
            int strip = Math.Min(inner.Height / 2, CellDrawing.LineHeight(fontArg));
            bool textBelow = modeArg == DataStructure.PictureMode.TextBelowPicture;
            if (indexArg == 0)
                return new Rectangle(inner.X, textBelow ? inner.Y : inner.Y + strip, inner.Width, inner.Height - strip);
            return new Rectangle(inner.X, textBelow ? inner.Bottom - strip : inner.Y, inner.Width, strip);
        }

        [XmlAttribute("ScanIndex"), Category("Algemeen"), DisplayName("Scan index")]
        public int ScanIndex
        {
            get { return _scanIndex; }
            set { _scanIndex = value; OnPropertyChanged("ScanIndex"); }
        }

        #endregion

        #region Selection (ISelectable)

        [XmlIgnore, Browsable(false)]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value) return;
                _selected = value;
                if (SelectedChanged != null) SelectedChanged(this, value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public string DisplayName
        {
            get
            {
                string text = GetText();
                return string.IsNullOrEmpty(text) ? "Vak " + CellNumber : string.Format("Vak {0} ({1})", CellNumber, text);
            }
        }

        private void OnPropertyChanged(string nameArg)
        {
            _hasChanged = true;
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(nameArg));
        }

        #endregion

        #region Own style values (null = not set)

        [XmlElement("Background"), Category("Uiterlijk"), DisplayName("Achtergrond")]
        [Editor(typeof(BackgroundEditor), typeof(UITypeEditor))]
        public Background Background
        {
            get { return _background; }
            set { _background = value; OnPropertyChanged("Background"); }
        }

        [XmlElement("Border"), Category("Uiterlijk"), DisplayName("Rand")]
        [Editor(typeof(BorderEditor), typeof(UITypeEditor))]
        public Border Border
        {
            get { return _border; }
            set { _border = value; OnPropertyChanged("Border"); }
        }

        [XmlElement("Font"), Category("Tekst"), DisplayName("Lettertype")]
        [Editor(typeof(FontEditor), typeof(UITypeEditor))]
        public Font Font
        {
            get { return _font; }
            set { _font = value; OnPropertyChanged("Font"); }
        }

        [XmlElement("PictureFont"), Category("Afbeelding"), DisplayName("Lettertype afbeelding")]
        [Editor(typeof(FontEditor), typeof(UITypeEditor))]
        public Font PictureFont
        {
            get { return _pictureFont; }
            set { _pictureFont = value; OnPropertyChanged("PictureFont"); }
        }

        [XmlElement("SymbolFont"), Category("Symbool"), DisplayName("Lettertype symbool")]
        [Editor(typeof(FontEditor), typeof(UITypeEditor))]
        public Font SymbolFont
        {
            get { return _symbolFont; }
            set { _symbolFont = value; OnPropertyChanged("SymbolFont"); }
        }

        [XmlIgnore, Category("Tekst"), DisplayName("Uitlijning tekst")]
        public Alignment? TextAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; OnPropertyChanged("TextAlignment"); }
        }

        [XmlIgnore, Category("Afbeelding"), DisplayName("Uitlijning afbeelding")]
        public Alignment? PictureAlignment
        {
            get { return _pictureAlignment; }
            set { _pictureAlignment = value; OnPropertyChanged("PictureAlignment"); }
        }

        [XmlIgnore, Category("Symbool"), DisplayName("Uitlijning symbool")]
        public Alignment? SymbolAlignment
        {
            get { return _symbolAlignment; }
            set { _symbolAlignment = value; OnPropertyChanged("SymbolAlignment"); }
        }

        [XmlIgnore, Category("Afbeelding"), DisplayName("Uitlijning tekst afbeelding")]
        public Alignment? PictureTextAlignment
        {
            get { return _pictureTextAlignment; }
            set { _pictureTextAlignment = value; OnPropertyChanged("PictureTextAlignment"); }
        }

        [XmlIgnore, Category("Symbool"), DisplayName("Uitlijning tekst symbool")]
        public Alignment? SymbolTextAlignment
        {
            get { return _symbolTextAlignment; }
            set { _symbolTextAlignment = value; OnPropertyChanged("SymbolTextAlignment"); }
        }

        [XmlIgnore, Category("Afbeelding"), DisplayName("Tekst plaatsing afbeelding")]
        public PictureMode? PictureMode
        {
            get { return _pictureMode; }
            set { _pictureMode = value; OnPropertyChanged("PictureMode"); }
        }

        [XmlIgnore, Category("Symbool"), DisplayName("Tekst plaatsing symbool")]
        public PictureMode? SymbolMode
        {
            get { return _symbolMode; }
            set { _symbolMode = value; OnPropertyChanged("SymbolMode"); }
        }

        [XmlIgnore, Category("Afbeelding"), DisplayName("Afmeting afbeelding")]
        public PictureSizeMode? PictureSizeMode
        {
            get { return _pictureSizeMode; }
            set { _pictureSizeMode = value; OnPropertyChanged("PictureSizeMode"); }
        }

        [XmlIgnore, Category("Symbool"), DisplayName("Afmeting symbool")]
        public PictureSizeMode? SymbolSizeMode
        {
            get { return _symbolSizeMode; }
            set { _symbolSizeMode = value; OnPropertyChanged("SymbolSizeMode"); }
        }

        /// <summary>
        /// Whether a cell that navigates to a page shows its folded corner.
        /// </summary>
        [XmlIgnore, Category("Uiterlijk"), DisplayName("Ezelsoor tonen")]
        public bool? ShowDogear
        {
            get { return _showDogear; }
            set { _showDogear = value; OnPropertyChanged("ShowDogear"); }
        }

        [XmlAttribute("Theme"), Category("Uiterlijk"), DisplayName("Thema"), ReadOnly(true)]
        public string ThemeName
        {
            get { return _themeName; }
            set { _themeName = string.IsNullOrEmpty(value) ? null : value; }
        }

        #endregion

        #region XML representations of the nullable values (left out when not set)

        [XmlAttribute("TextAlignment"), Browsable(false)]
        public Alignment XmlTextAlignment { get { return _textAlignment ?? Alignment.Center; } set { _textAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlTextAlignmentSpecified { get { return _textAlignment.HasValue; } set { } }

        [XmlAttribute("PictureAlignment"), Browsable(false)]
        public Alignment XmlPictureAlignment { get { return _pictureAlignment ?? Alignment.Center; } set { _pictureAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureAlignmentSpecified { get { return _pictureAlignment.HasValue; } set { } }

        [XmlAttribute("SymbolAlignment"), Browsable(false)]
        public Alignment XmlSymbolAlignment { get { return _symbolAlignment ?? Alignment.Center; } set { _symbolAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlSymbolAlignmentSpecified { get { return _symbolAlignment.HasValue; } set { } }

        [XmlAttribute("PictureTextAlignment"), Browsable(false)]
        public Alignment XmlPictureTextAlignment { get { return _pictureTextAlignment ?? Alignment.Center; } set { _pictureTextAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureTextAlignmentSpecified { get { return _pictureTextAlignment.HasValue; } set { } }

        [XmlAttribute("SymbolTextAlignment"), Browsable(false)]
        public Alignment XmlSymbolTextAlignment { get { return _symbolTextAlignment ?? Alignment.Center; } set { _symbolTextAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlSymbolTextAlignmentSpecified { get { return _symbolTextAlignment.HasValue; } set { } }

        [XmlAttribute("PictureMode"), Browsable(false)]
        public PictureMode XmlPictureMode { get { return _pictureMode ?? DataStructure.PictureMode.NoMode; } set { _pictureMode = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureModeSpecified { get { return _pictureMode.HasValue; } set { } }

        [XmlAttribute("SymbolMode"), Browsable(false)]
        public PictureMode XmlSymbolMode { get { return _symbolMode ?? DataStructure.PictureMode.NoMode; } set { _symbolMode = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlSymbolModeSpecified { get { return _symbolMode.HasValue; } set { } }

        [XmlAttribute("PictureSizeMode"), Browsable(false)]
        public PictureSizeMode XmlPictureSizeMode { get { return _pictureSizeMode ?? DataStructure.PictureSizeMode.Maximal; } set { _pictureSizeMode = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureSizeModeSpecified { get { return _pictureSizeMode.HasValue; } set { } }

        [XmlAttribute("SymbolSizeMode"), Browsable(false)]
        public PictureSizeMode XmlSymbolSizeMode { get { return _symbolSizeMode ?? DataStructure.PictureSizeMode.Maximal; } set { _symbolSizeMode = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlSymbolSizeModeSpecified { get { return _symbolSizeMode.HasValue; } set { } }

        [XmlAttribute("ShowDogear"), Browsable(false)]
        public bool XmlShowDogear { get { return _showDogear ?? Common.DefaultShowDogear; } set { _showDogear = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlShowDogearSpecified { get { return _showDogear.HasValue; } set { } }

        #endregion

        #region Theme and effective style values

        /// <summary>
        /// The font used when neither the cell nor its theme has one.
        /// </summary>
        public static Font DefaultFont
        {
            get
            {
                if (_defaultFont == null)
                    _defaultFont = new Font() { Color = Common.DefaultFontColor };
                return _defaultFont;
            }
        }

        /// <summary>
        /// The cell's theme: from the document's own themes, else from the library.
        /// </summary>
        public Theme GetTheme()
        {
            if (string.IsNullOrEmpty(_themeName)) return null;
            Document doc = (_parent != null ? _parent.Parent : null) ?? KMDCreate.Doc;
            Theme theme = (doc != null && doc.localThemes != null) ? doc.localThemes.GetTheme(_themeName) : null;
            if (theme == null && KMDCreate.LibThemes != null)
                theme = KMDCreate.LibThemes.GetTheme(_themeName);
            return theme;
        }

        /// <summary>
        /// Gives the cell the theme and drops its own style values, so the theme shows.
        /// </summary>
        public void SetTheme(string themeNameArg)
        {
            ThemeName = themeNameArg;
            _background = null;
            _border = null;
            _font = null;
            _pictureFont = null;
            _symbolFont = null;
            _textAlignment = _pictureAlignment = _symbolAlignment = _pictureTextAlignment = _symbolTextAlignment = null;
            _pictureMode = _symbolMode = null;
            _pictureSizeMode = _symbolSizeMode = null;
            _showDogear = null;
            if (_elements != null)
                foreach (Element element in _elements)
                    if (element != null) element.ResetForThema();
            OnPropertyChanged("ThemeName");
        }

        /// <summary>
        /// Applies a library theme: the document gets its own copy (under the theme's full name)
        /// the first time, and the cell uses that copy.
        /// </summary>
        public void AddLibTheme(string themeNameArg)
        {
            Document doc = (_parent != null ? _parent.Parent : null) ?? KMDCreate.Doc;
            Theme libTheme = KMDCreate.LibThemes != null ? KMDCreate.LibThemes.GetTheme(themeNameArg) : null;
            if (libTheme == null)
            {
                // Already a theme of the document (e.g. replayed under its full name).
                if (doc != null && doc.localThemes != null && doc.localThemes.IsValidTheme(themeNameArg))
                    SetTheme(themeNameArg);
                return;
            }
            string fullName = libTheme.FullName();
            if (doc != null && doc.localThemes != null && doc.localThemes.GetTheme(fullName) == null)
            {
                Theme localTheme = (Theme)libTheme.Clone();
                localTheme.themeName = fullName;
                doc.localThemes.AddTheme(fullName, localTheme);
            }
            SetTheme(fullName);
        }

        public Background GetBackground()
        {
            if (_background != null) return _background;
            Theme theme = GetTheme();
            Background background = theme != null ? theme.Background : null;
            return background ?? Common.DefaultBackground;
        }

        public Border GetBorder()
        {
            if (_border != null) return _border;
            Theme theme = GetTheme();
            Border border = theme != null ? theme.Border : null;
            return border ?? Common.DefaultBorder;
        }

        public Font GetFont()
        {
            if (_font != null) return _font;
            Theme theme = GetTheme();
            Font font = theme != null ? theme.Font : null;
            return font ?? DefaultFont;
        }

        public Font GetPictureFont()
        {
            if (_pictureFont != null) return _pictureFont;
            Theme theme = GetTheme();
            Font font = theme != null ? theme.PictureFont : null;
            return font ?? GetFont();
        }

        public Font GetSymbolFont()
        {
            if (_symbolFont != null) return _symbolFont;
            Theme theme = GetTheme();
            Font font = theme != null ? theme.SymbolFont : null;
            return font ?? GetFont();
        }

        /// <summary>
        /// The style cascade for a value: the cell's own value, else its theme's, else the default.
        /// </summary>
        private T Cascade<T>(T? ownArg, Func<Theme, T> themeValueArg, T defaultArg) where T : struct
        {
            if (ownArg.HasValue) return ownArg.Value;
            Theme theme = GetTheme();
            return theme != null ? themeValueArg(theme) : defaultArg;
        }

        public Alignment GetTextAlignment()
        {
            return Cascade(_textAlignment, theme => theme.TextAlignment, Alignment.Center);
        }

        public Alignment GetPictureAlignment()
        {
            return Cascade(_pictureAlignment, theme => theme.PictureAlignment, Alignment.Center);
        }

        public Alignment GetSymbolAlignment()
        {
            return Cascade(_symbolAlignment, theme => theme.SymbolAlignment, Alignment.Center);
        }

        public Alignment GetPictureTextAlignment()
        {
            return Cascade(_pictureTextAlignment, theme => theme.PictureTextAlignment, Alignment.Center);
        }

        public Alignment GetSymbolTextAlignment()
        {
            return Cascade(_symbolTextAlignment, theme => theme.SymbolTextAlignment, Alignment.Center);
        }

        public PictureSizeMode GetPictureSizeMode()
        {
            return Cascade(_pictureSizeMode, theme => theme.PictureSizeMode, DataStructure.PictureSizeMode.Maximal);
        }

        public PictureSizeMode GetSymbolSizeMode()
        {
            return Cascade(_symbolSizeMode, theme => theme.SymbolSizeMode, DataStructure.PictureSizeMode.Maximal);
        }

        public PictureMode GetPictureMode()
        {
            return Cascade(_pictureMode, theme => theme.PictureMode, DataStructure.PictureMode.NoMode);
        }

        public PictureMode GetSymbolMode()
        {
            return Cascade(_symbolMode, theme => theme.SymbolMode, DataStructure.PictureMode.NoMode);
        }

        public bool GetShowDogear()
        {
            return Cascade(_showDogear, theme => theme.ShowDogear, Common.DefaultShowDogear);
        }

        #endregion

        #region Paste, swap and clear

        /// <summary>
        /// Makes this cell a copy of the other one (content and style; not its place).
        /// </summary>
        public void Copy(Cell cellArg)
        {
            Clear();
            if (cellArg == null) return;
            CopyNormalProperties(cellArg);
            AddElements(cellArg);
            AddActions(cellArg);
        }

        /// <summary>
        /// Takes over theme and own style values (as copies).
        /// </summary>
        public void CopyNormalProperties(Cell cellArg)
        {
            if (cellArg == null) return;
            _themeName = cellArg._themeName;
            _background = cellArg._background != null ? (Background)cellArg._background.Clone() : null;
            _border = cellArg._border != null ? (Border)cellArg._border.Clone() : null;
            _font = cellArg._font != null ? (Font)cellArg._font.Clone() : null;
            _pictureFont = cellArg._pictureFont != null ? (Font)cellArg._pictureFont.Clone() : null;
            _symbolFont = cellArg._symbolFont != null ? (Font)cellArg._symbolFont.Clone() : null;
            _textAlignment = cellArg._textAlignment;
            _pictureAlignment = cellArg._pictureAlignment;
            _symbolAlignment = cellArg._symbolAlignment;
            _pictureTextAlignment = cellArg._pictureTextAlignment;
            _symbolTextAlignment = cellArg._symbolTextAlignment;
            _pictureMode = cellArg._pictureMode;
            _symbolMode = cellArg._symbolMode;
            _pictureSizeMode = cellArg._pictureSizeMode;
            _symbolSizeMode = cellArg._symbolSizeMode;
            _showDogear = cellArg._showDogear;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// The settings of the attributes dialog: scan index and folded corner.
        /// </summary>
        public void CopyAttributes(Cell cellArg)
        {
            if (cellArg == null) return;
            _scanIndex = cellArg._scanIndex;
            _showDogear = cellArg._showDogear;
            OnPropertyChanged(string.Empty);
        }

        public void CopyElements(Cell cellArg)
        {
            if (_elements == null) Elements = new ActiveList<Element>();
            _elements.Clear();
            AddElements(cellArg);
        }

        /// <summary>
        /// Adds copies of the other cell's elements; their rectangles follow the size of this cell.
        /// </summary>
        public void AddElements(Cell cellArg)
        {
            if (cellArg == null || cellArg._elements == null) return;
            if (_elements == null) Elements = new ActiveList<Element>();
            Size from = cellArg.GetCellSize();
            Size to = GetCellSize();
            float fx = (float)to.Width / from.Width, fy = (float)to.Height / from.Height;
            foreach (Element element in cellArg._elements.ToArray())
            {
                if (element == null) continue;
                Element copy = element.Clone(this);
                if (from != to)
                {
                    Rectangle box = copy.boundingBox;
                    copy.boundingBox = Rectangle.FromLTRB((int)Math.Round(box.Left * fx), (int)Math.Round(box.Top * fy),
                                                          (int)Math.Round(box.Right * fx), (int)Math.Round(box.Bottom * fy));
                }
                _elements.Add(copy);
            }
            OnPropertyChanged("Elements");
        }

        public void CopyActions(Cell cellArg)
        {
            if (_actions == null) Actions = new ActiveList<Action>();
            _actions.Dispose();
            AddActions(cellArg);
        }

        public void AddActions(Cell cellArg)
        {
            if (cellArg == null || cellArg._actions == null) return;
            if (_actions == null) Actions = new ActiveList<Action>();
            foreach (Action action in cellArg._actions.ToArray())
                if (action != null) _actions.Add(action.Clone(this));
            OnPropertyChanged("Actions");
        }

        /// <summary>
        /// Adds the element to the cell (it becomes its parent).
        /// </summary>
        public void AddElement(Element elementArg)
        {
            if (elementArg == null) return;
            if (_elements == null) Elements = new ActiveList<Element>();
            elementArg.Parent = this;
            _elements.Add(elementArg);
            _hasChanged = true;
        }

        /// <summary>
        /// A new element filling the picture area, added to the cell.
        /// </summary>
        public Element CreateNewElement()
        {
            Element element = new Element(this) { boundingBox = GetDrawAreaBox(0) };
            AddElement(element);
            return element;
        }

        /// <summary>
        /// Empties the cell: elements, actions and own style values. Place, span, theme and
        /// attributes stay. Callers release the image reference counts first.
        /// </summary>
        public void Clear()
        {
            if (_elements != null)
            {
                _elements.Dispose();
                _elements.Clear();
            }
            if (_actions != null) _actions.Dispose();
            _background = null;
            _border = null;
            _font = null;
            _pictureFont = null;
            _symbolFont = null;
            _textAlignment = _pictureAlignment = _symbolAlignment = _pictureTextAlignment = _symbolTextAlignment = null;
            _pictureMode = _symbolMode = null;
            _pictureSizeMode = _symbolSizeMode = null;
            OnPropertyChanged(string.Empty);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Paints the cell into boundsArg (screen pixels): background (with its transparency) and
        /// the elements inside the rounded outline, the folded corner of a navigation cell, then
        /// the border.
        /// </summary>
        public void Draw(Graphics graphicsArg, Rectangle boundsArg, float zoomArg)
        {
            if (graphicsArg == null || boundsArg.Width < 1 || boundsArg.Height < 1) return;
            float zoom = zoomArg > 0 ? zoomArg : 1f;
            Border border = GetBorder();
            Background background = GetBackground();
            int radius = border != null ? (int)(border.Radius * zoom) : 0;
            GraphicsState state = graphicsArg.Save();
            GraphicsPath outline = radius > 0 ? Border.RoundedRectangle(boundsArg, radius) : null;
            try
            {
                graphicsArg.SmoothingMode = SmoothingMode.AntiAlias;
                if (background != null && !background.Transparent && background.Transparency < 100)
                    using (SolidBrush brush = new SolidBrush(background.EffectiveColor))
                    {
                        if (outline != null) graphicsArg.FillPath(brush, outline);
                        else graphicsArg.FillRectangle(brush, boundsArg);
                    }
                if (outline != null) graphicsArg.SetClip(outline, CombineMode.Intersect);
                else graphicsArg.SetClip(boundsArg, CombineMode.Intersect);

                if (_elements != null)
                    foreach (Element element in _elements.ToArray())
                    {
                        if (element == null) continue;
                        try
                        {
                            element.Draw(graphicsArg, boundsArg, zoom);
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Debug.WriteLine("Element van vak " + CellNumber + " niet getekend: " + ex.Message);
                        }
                    }
                if (GetShowDogear() && _actions != null && _actions.Any(a => a != null && a.Type == ActionType.CommonNavigateToPage))
                    DrawDogear(graphicsArg, boundsArg);
            }
            finally
            {
                graphicsArg.Restore(state);
                if (outline != null) outline.Dispose();
            }
            if (border != null)
            {
                SmoothingMode smoothing = graphicsArg.SmoothingMode;
                graphicsArg.SmoothingMode = SmoothingMode.AntiAlias;
                border.Draw(graphicsArg, boundsArg, zoom);
                graphicsArg.SmoothingMode = smoothing;
                // A theme hands out copies; they are released here.
                if (border != _border && border != Common.DefaultBorder) border.Dispose();
            }
        }

        /// <summary>
        /// The folded top-right corner that marks a link to another page.
        /// </summary>
        private static void DrawDogear(Graphics graphicsArg, Rectangle boundsArg)
        {
            int size = Math.Max(4, (int)(Math.Min(boundsArg.Width, boundsArg.Height) * 0.18f));
            int right = boundsArg.Right - 1, top = boundsArg.Top;
            Point[] corner = { new Point(right - size, top), new Point(right, top), new Point(right, top + size) };
            Point[] fold = { new Point(right - size, top), new Point(right - size, top + size), new Point(right, top + size) };
            graphicsArg.FillPolygon(Common.DogEarBrush, corner);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(140, 160, 160, 160)))
                graphicsArg.FillPolygon(brush, fold);
            using (Pen pen = new Pen(Color.FromArgb(200, 90, 90, 90), 1f))
                graphicsArg.DrawPolygon(pen, fold);
        }

        #endregion

        public override string ToString()
        {
            return DisplayName;
        }

        public void Dispose()
        {
            if (_actions != null) _actions.Dispose();
            if (_elements != null) _elements.Dispose();
            SelectedChanged = null;
            PropertyChanged = null;
        }
    }
}
