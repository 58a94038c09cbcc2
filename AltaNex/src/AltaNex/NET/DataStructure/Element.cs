/*
 * Models one piece of a cell's content and works out where and how it is painted. Overrides are
 * kept as nullable fields, and the Get* methods fall back to the parent cell's symbol, picture or
 * text settings when an override is unset. PictureArea and PlacePicture use those values to fit a
 * picture into the cell. Draw maps the bounding box to screen coordinates and hands off to
 * picture, text or shape drawing. XML goes through flat attribute properties, with *Specified
 * flags that leave unset overrides out. Setting Image updates the reference counts in
 * KMDCreate.Doc.docRefs, and ConvertKMDG1To2 maps old element kinds onto current ones.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using AltaNex.NET.CustomExtensions;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// One part of a cell's content: a picture (file, symbol database, SymbolStix, camera), a text
    /// or a shape. boundingBox is the element's rectangle in cell coordinates at zoom 1. Pictures
    /// and their caption follow the per-element overrides, else the settings of the cell (which in
    /// turn follow its theme).
    /// </summary>
    [XmlType("Element")]
    public class Element : IDisposable
    {
        #region Fields

        /// <summary>
        /// Public but ignored by the serializer, so the ImageFileName attribute property is the
        /// only XML form. That property's setter maps null to empty; direct writes to this field do
        /// not.
        /// </summary>
        [XmlIgnore]
        public string _ImageFileName = string.Empty;

        [XmlIgnore]
        public string _ImageUniqueName = string.Empty;

        /// <summary>
        /// UnDefined is neither picture nor text, so Draw sends it to DrawShape, whose switch has
        /// no case for it and draws nothing.
        /// </summary>
        private ElementType _type = ElementType.UnDefined;
        private string _text = string.Empty;
        private Rectangle _boundingBox = Rectangle.Empty;
        /// <summary>
        /// Null means "follow the cell". ResetForThema sets these back to null, and the Get*
        /// methods resolve them through the parent.
        /// </summary>
        private PictureMode? _pictureMode = null;
        private PictureSizeMode? _pictureSizeMode = null;
        private Alignment? _pictureAlignment = null;
        private Alignment? _textAlignment = null;
        private Color _lineColor = Color.Black;
        private Color _fillColor = Color.White;
        /// <summary>
        /// Percentages from 0 to 100, clamped by their setters; at 100 the fill or outline is
        /// skipped. The fill defaults to 100, so new shapes and text elements have no background.
        /// </summary>
        private int _lineColorTransparency = 0;
        private int _fillColorTransparency = 100;
        private int _lineThickness = 1;
        /// <summary>
        /// Without a parent, every Get* method returns its fixed default and the cell's inset
        /// counts as 0.
        /// </summary>
        [NonSerialized]
        private Cell _parent = null;
        [NonSerialized]
        private ImageContentFile _image = null;

        /// <summary>
        /// Raised by the PictureAlignment and pictureSizeMode setters, including when ResetForThema
        /// clears them. Dispose removes all subscribers.
        /// </summary>
        public event EventHandler UpdatePictureAlignment;
        public event EventHandler UpdatePictureSize;

        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. Parent stays null until the loader sets
        /// it.
        /// </summary>
        public Element()
        {
        }

        /// <summary>
        /// The element knows its cell but is not added to it; the caller adds it.
        /// </summary>
        public Element(Cell parentArg)
        {
            _parent = parentArg;
        }

        /// <summary>
        /// A copy of this element for the cell given (not added to it).
        /// </summary>
        public Element Clone(Cell parentArg)
        {
            // Copies every value field and clones Font, so the copy and the original can dispose
            // their fonts independently. Subscribers to the events and the editor's Image choice
            // are not carried over.
            Element element = new Element(parentArg);
            element._type = _type;
            element._text = _text;
            element._boundingBox = _boundingBox;
            element._pictureMode = _pictureMode;
            element._pictureSizeMode = _pictureSizeMode;
            element._pictureAlignment = _pictureAlignment;
            element._textAlignment = _textAlignment;
            element._lineColor = _lineColor;
            element._fillColor = _fillColor;
            element._lineColorTransparency = _lineColorTransparency;
            element._fillColorTransparency = _fillColorTransparency;
            element._lineThickness = _lineThickness;
            element.RW = RW;
            element.RH = RH;
            element._ImageFileName = _ImageFileName;
            element._ImageUniqueName = _ImageUniqueName;
            element.Font = Font != null ? (Font)Font.Clone() : null;
            return element;
        }

        #endregion

        #region Properties

        [XmlAttribute("Type"), Category("Element"), DisplayName("Soort"), ReadOnly(true)]
        public ElementType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlElement("Text"), Category("Element"), DisplayName("Tekst")]
        [Editor(typeof(UITypeMultiEditor), typeof(UITypeEditor))]
        public string Text
        {
            get { return _text; }
            // Null becomes empty, so the IsNullOrEmpty checks and the drawing code never see null
            // text.
            set { _text = value ?? string.Empty; }
        }

        /// <summary>
        /// Own font of a text element; null uses the font of the cell.
        /// </summary>
        [XmlElement("Font"), Category("Tekstopmaak"), DisplayName("Lettertype")]
        [Editor(typeof(FontEditor), typeof(UITypeEditor))]
        public Font Font { get; set; }

        [XmlIgnore, Browsable(false)]
        public Rectangle boundingBox
        {
            get { return _boundingBox; }
            set { _boundingBox = value; }
        }

        /// <summary>
        /// The Rectangle itself is XmlIgnore and is written as four attributes. Each setter changes
        /// one component of the struct field in place, so the four can be read back in any order.
        /// </summary>
        [XmlAttribute("X"), Browsable(false)]
        public int XMLX { get { return _boundingBox.X; } set { _boundingBox.X = value; } }

        [XmlAttribute("Y"), Browsable(false)]
        public int XMLY { get { return _boundingBox.Y; } set { _boundingBox.Y = value; } }

        [XmlAttribute("Width"), Browsable(false)]
        public int XMLWidth { get { return _boundingBox.Width; } set { _boundingBox.Width = value; } }

        [XmlAttribute("Height"), Browsable(false)]
        public int XMLHeight { get { return _boundingBox.Height; } set { _boundingBox.Height = value; } }

        /// <summary>
        /// Not serialized, so after loading it is null until the caller sets it. Until then,
        /// fallbacks to the cell do not apply.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Cell Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// The original picture file; also the key of the reference counts in the .kdf.
        /// </summary>
        [XmlAttribute("ImageFileName"), Browsable(false)]
        public string ImageFileName
        {
            get { return _ImageFileName; }
            set { _ImageFileName = value ?? string.Empty; }
        }

        /// <summary>
        /// The copy of the picture in the set's Picture folder.
        /// </summary>
        [XmlAttribute("ImageUniqueName"), Browsable(false)]
        public string ImageUniqueName
        {
            get { return _ImageUniqueName; }
            set { _ImageUniqueName = value ?? string.Empty; }
        }

        /// <summary>
        /// A picture chosen in the property grid. Setting a file takes it into the set's Picture
        /// folder (reference counted) and makes it the element's picture.
        /// </summary>
        [XmlIgnore, Category("Afbeeldingsopmaak"), DisplayName("Afbeelding")]
        [Editor(typeof(ImageContentEditor), typeof(UITypeEditor)), TypeConverter(typeof(ImageContentFileTypeConverter))]
        public ImageContentFile Image
        {
            get { return _image; }
            // The value is stored before any check, so the editor shows the choice even when it is
            // not taken into the set.
            set
            {
                _image = value;
                // With no existing file, or no open document with reference counts, nothing is
                // counted and no change flag is set.
                if (value == null || string.IsNullOrEmpty(value.FilePath) || !File.Exists(value.FilePath) || KMDCreate.Doc == null || KMDCreate.Doc.docRefs == null)
                    return;
                // Choosing the file that is already the original (compared case-insensitively)
                // must not count it a second time.
                if (string.Equals(value.FilePath, _ImageFileName, StringComparison.OrdinalIgnoreCase))
                    return;
                // A text or shape element that gets a picture becomes a file picture. Picture
                // kinds keep their kind, which the increment below reads.
                if (!IsPicture)
                    _type = ElementType.PictureFromFile;
                // Called on this element before the new file is counted, while _ImageFileName
                // still holds the previous picture.
                KMDCreate.Doc.docRefs.UpdateRefCount(this, false);
                // The second argument is false only for Bliss pictures. An empty result leaves
                // both names unchanged, so the element keeps its previous picture path.
                string unique = KMDCreate.Doc.docRefs.IncrImageRefCount(value.FilePath, _type != ElementType.BlissFromFile);
                if (!string.IsNullOrEmpty(unique))
                {
                    _ImageFileName = value.FilePath;
                    _ImageUniqueName = unique;
                    // An element without text takes the bare file name as its caption, e.g.
                    // "C:\pics\dog.png" gives "dog".
                    if (string.IsNullOrEmpty(_text))
                        _text = Path.GetFileNameWithoutExtension(value.FilePath);
                }
                // The change flags are set even when the increment returned no name.
                if (_parent != null)
                    _parent._hasChanged = true;
                KMDCreate.Doc._hasChanged = true;
            }
        }

        [XmlIgnore, Category("Afbeeldingsopmaak"), DisplayName("Tekst plaatsing")]
        public PictureMode? pictureMode
        {
            get { return _pictureMode; }
            set { _pictureMode = value; }
        }

        [XmlIgnore, Category("Afbeeldingsopmaak"), DisplayName("Afmeting")]
        public PictureSizeMode? pictureSizeMode
        {
            get { return _pictureSizeMode; }
            set
            {
                // The event is raised after the store, so handlers read the new value. It is
                // raised even when the value is unchanged.
                _pictureSizeMode = value;
                if (UpdatePictureSize != null) UpdatePictureSize(this, EventArgs.Empty);
            }
        }

        [XmlIgnore, Category("Afbeeldingsopmaak"), DisplayName("Uitlijning afbeelding")]
        public Alignment? PictureAlignment
        {
            get { return _pictureAlignment; }
            set
            {
                _pictureAlignment = value;
                if (UpdatePictureAlignment != null) UpdatePictureAlignment(this, EventArgs.Empty);
            }
        }

        [XmlIgnore, Category("Tekstopmaak"), DisplayName("Uitlijning tekst")]
        public Alignment? TextAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; }
        }

        [XmlIgnore, Category("Vorm"), DisplayName("Lijnkleur")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(ColorTypeConverter))]
        public Color lineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; }
        }

        [XmlIgnore, Category("Vorm"), DisplayName("Vulkleur")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(ColorTypeConverter))]
        public Color fillColor
        {
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        [XmlAttribute("LineTransparency"), Category("Vorm"), DisplayName("Lijn transparantie")]
        public int lineColorTransparency
        {
            get { return _lineColorTransparency; }
            // Clamped to 0..100, e.g. 150 becomes 100 and -5 becomes 0.
            set { _lineColorTransparency = Math.Max(0, Math.Min(100, value)); }
        }

        [XmlAttribute("FillTransparency"), Category("Vorm"), DisplayName("Vul transparantie")]
        public int fillColorTransparency
        {
            get { return _fillColorTransparency; }
            set { _fillColorTransparency = Math.Max(0, Math.Min(100, value)); }
        }

        [XmlAttribute("LineThickness"), Category("Vorm"), DisplayName("Lijndikte")]
        public int PLINE_TN
        {
            get { return _lineThickness; }
            // Negative values become 0. A thickness of 0 turns the outline off in DrawShape.
            set { _lineThickness = Math.Max(0, value); }
        }

        [XmlAttribute("RW"), Category("Vorm"), DisplayName("Afronding breedte")]
        public int RW { get; set; }

        [XmlAttribute("RH"), Category("Vorm"), DisplayName("Afronding hoogte")]
        public int RH { get; set; }

        #endregion

        #region XML representations (colours as "aarrggbb", unset overrides left out)

        [XmlAttribute("LineColor"), Browsable(false)]
        public string XmlLineColor { get { return Common.ColorAsString(_lineColor); } set { _lineColor = Common.ColorFromString(value); } }

        [XmlAttribute("FillColor"), Browsable(false)]
        public string XmlFillColor { get { return Common.ColorAsString(_fillColor); } set { _fillColor = Common.ColorFromString(value); } }

        /// <summary>
        /// When the override is null, the getter reports NoMode, but the Specified flag below is
        /// false, so XmlSerializer leaves the attribute out. On reading, a present attribute sets
        /// the override and the empty Specified setter ignores the flag. The same pattern holds for
        /// the three pairs below.
        /// </summary>
        [XmlAttribute("PictureMode"), Browsable(false)]
        public PictureMode XmlPictureMode { get { return _pictureMode ?? PictureMode.NoMode; } set { _pictureMode = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureModeSpecified { get { return _pictureMode.HasValue; } set { } }

        [XmlAttribute("PictureSizeMode"), Browsable(false)]
        public PictureSizeMode XmlPictureSizeMode { get { return _pictureSizeMode ?? PictureSizeMode.Maximal; } set { _pictureSizeMode = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureSizeModeSpecified { get { return _pictureSizeMode.HasValue; } set { } }

        [XmlAttribute("PictureAlignment"), Browsable(false)]
        public Alignment XmlPictureAlignment { get { return _pictureAlignment ?? Alignment.Center; } set { _pictureAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlPictureAlignmentSpecified { get { return _pictureAlignment.HasValue; } set { } }

        [XmlAttribute("TextAlignment"), Browsable(false)]
        public Alignment XmlTextAlignment { get { return _textAlignment ?? Alignment.Center; } set { _textAlignment = value; } }
        [XmlIgnore, Browsable(false)]
        public bool XmlTextAlignmentSpecified { get { return _textAlignment.HasValue; } set { } }

        #endregion

        #region Kind of element

        /// <summary>
        /// Every element that shows a picture file.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool IsPicture
        {
            get
            {
                // Includes the KMDG1 kinds, so elements of old sheets count as pictures before
                // ConvertKMDG1To2 has changed their type.
                switch (_type)
                {
                    case ElementType.PictureFromFile:
                    case ElementType.PictureFromDatabase:
                    case ElementType.PictureFromDatabaseN2Y:
                    case ElementType.PictureFromCamera:
                    case ElementType.PictureFromClipboard:
                    case ElementType.SymbolFromFile:
                    case ElementType.BlissFromFile:
                    case ElementType.PictureFromFileKMDG1:
                    case ElementType.PictureFromDatabaseKMDG1:
                    case ElementType.BlissFromFileKMDG1:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Symbols follow the symbol settings of the cell, other pictures the picture settings.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool IsSymbol
        {
            get
            {
                // A subset of IsPicture. File, camera, clipboard and PictureFromFileKMDG1 pictures
                // are not symbols and follow the picture settings.
                return _type == ElementType.SymbolFromFile || _type == ElementType.BlissFromFile || _type == ElementType.PictureFromDatabase ||
                       _type == ElementType.PictureFromDatabaseN2Y || _type == ElementType.PictureFromDatabaseKMDG1 || _type == ElementType.BlissFromFileKMDG1;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool IsText
        {
            get { return _type == ElementType.Text || _type == ElementType.TextKMDG1; }
        }

        #endregion

        #region Effective values

        public PictureMode GetPictureMode()
        {
            // Order: own override, then a fixed default when there is no cell, then the cell's
            // symbol or picture setting. The next three methods follow the same chain.
            if (_pictureMode.HasValue) return _pictureMode.Value;
            if (_parent == null) return PictureMode.NoMode;
            return IsSymbol ? _parent.GetSymbolMode() : _parent.GetPictureMode();
        }

        public PictureSizeMode GetPictureSizeMode()
        {
            if (_pictureSizeMode.HasValue) return _pictureSizeMode.Value;
            if (_parent == null) return PictureSizeMode.Maximal;
            return IsSymbol ? _parent.GetSymbolSizeMode() : _parent.GetPictureSizeMode();
        }

        public Alignment GetPictureAlignment()
        {
            if (_pictureAlignment.HasValue) return _pictureAlignment.Value;
            if (_parent == null) return Alignment.Center;
            return IsSymbol ? _parent.GetSymbolAlignment() : _parent.GetPictureAlignment();
        }

        /// <summary>
        /// Alignment of a text element, or of the caption of a picture.
        /// </summary>
        public Alignment GetTextAlignment()
        {
            if (_textAlignment.HasValue) return _textAlignment.Value;
            if (_parent == null) return Alignment.Center;
            // A picture's caption follows the cell's symbol or picture text alignment. Text
            // elements and shapes use the cell's general text alignment.
            if (IsPicture) return IsSymbol ? _parent.GetSymbolTextAlignment() : _parent.GetPictureTextAlignment();
            return _parent.GetTextAlignment();
        }

        /// <summary>
        /// Font of a text element, or of the caption of a picture.
        /// </summary>
        public Font GetFont()
        {
            // Returns the element's or cell's own instance, not a copy. Callers that change it, as
            // DrawPicture does, clone it first.
            if (Font != null) return Font;
            if (_parent == null) return Cell.DefaultFont;
            if (IsPicture) return IsSymbol ? _parent.GetSymbolFont() : _parent.GetPictureFont();
            return _parent.GetFont();
        }

        /// <summary>
        /// Clears the manual overrides so that a theme applied to the cell takes effect.
        /// </summary>
        public void ResetForThema()
        {
            // Mode and text alignment are cleared through their fields. Size mode and picture
            // alignment go through their properties, so UpdatePictureSize and
            // UpdatePictureAlignment are raised. Font, colours and transparencies are not reset.
            _pictureMode = null;
            _textAlignment = null;
            pictureSizeMode = null;
            PictureAlignment = null;
        }

        /// <summary>
        /// The label of the property grid item that edits this kind of element (see
        /// MainForm.EditElement).
        /// </summary>
        public string GetPropGridLabel()
        {
            // Shapes, and anything else that is neither picture nor text, get the line colour
            // label.
            if (IsPicture) return "Afbeelding";
            if (IsText) return "Tekst";
            return "Lijnkleur";
        }

        #endregion

        #region Pictures

        /// <summary>
        /// Path of the picture on disk: the copy in the set's Picture folder, else the chosen
        /// content file, else the original file.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public string ImagePath
        {
            get
            {
                // The copy in the project's Picture folder wins. Then comes the editor's choice,
                // then the original file; each is used only if it exists on disk, and null is
                // returned when none does.
                if (!string.IsNullOrEmpty(_ImageUniqueName) && !string.IsNullOrEmpty(KMDCreate.ProjectImageDirectory))
                {
                    string path = Path.Combine(KMDCreate.ProjectImageDirectory, _ImageUniqueName);
                    if (File.Exists(path)) return path;
                }
                if (_image != null && !string.IsNullOrEmpty(_image.FilePath) && File.Exists(_image.FilePath))
                    return _image.FilePath;
                if (!string.IsNullOrEmpty(_ImageFileName) && File.Exists(_ImageFileName))
                    return _ImageFileName;
                return null;
            }
        }

        /// <summary>
        /// A new bitmap of the element's picture (the caller disposes it), or null.
        /// </summary>
        public Image GetImage()
        {
            // Non-picture elements return null without touching the cache.
            if (!IsPicture) return null;
            Image image = CellDrawing.GetCachedImage(ImagePath);
            // The copy keeps the cached image untouched when the caller disposes the result.
            return image != null ? new Bitmap(image) : null;
        }

        /// <summary>
        /// The picture rectangle for the editor, which shows the cell at (0,0) zoomed by zoomArg:
        /// size and position follow the size mode and alignment inside the cell's picture area;
        /// a manual size or alignment keeps that part of rectArg.
        /// </summary>
        public Rectangle DeterminePictureRectangle(float zoomArg, Rectangle rectArg)
        {
            // A zoom of 0 or below is treated as 1.
            float zoom = zoomArg > 0 ? zoomArg : 1f;
            Image image = CellDrawing.GetCachedImage(ImagePath);
            // Without a loadable picture, the rectangle given is returned unchanged.
            if (image == null) return rectArg;
            // Without a parent, the cell size is derived from rectArg, e.g. a width of -200 at
            // zoom 2 gives a cell width of 100.
            Size cellSize = _parent != null ? _parent.GetCellSize() : new Size((int)(Math.Abs(rectArg.Width) / zoom), (int)(Math.Abs(rectArg.Height) / zoom));
            // The editor places the cell at the origin, so only the zoomed size is needed.
            Rectangle cellBounds = new Rectangle(0, 0, (int)(cellSize.Width * zoom), (int)(cellSize.Height * zoom));
            Rectangle area = CellDrawing.ToScreen(PictureArea(cellSize), cellBounds, zoom);
            return PlacePicture(image.Size, area, CellDrawing.Normalize(rectArg), zoom);
        }

        /// <summary>
        /// Picture area (index 0) or caption area (index 1) in cell coordinates at zoom 1.
        /// </summary>
        private Rectangle PictureArea(Size cellSizeArg, int indexArg = 0)
        {
            // Index 0 is the picture area and index 1 the caption strip. The layout depends on the
            // effective picture mode and font, so a caption mode shrinks the picture area.
            int inset = _parent != null ? _parent.GetContentInset() : 0;
            return Cell.GetDrawAreaBox(indexArg, GetPictureMode(), GetFont(), cellSizeArg, inset);
        }

        private Rectangle PlacePicture(Size imageSizeArg, Rectangle areaArg, Rectangle currentArg, float zoomArg)
        {
            PictureSizeMode sizeMode = GetPictureSizeMode();
            Alignment alignment = GetPictureAlignment();
            // Stretching, either by size mode or by alignment, fills the whole area. Fill does the
            // same unless the alignment is Manual, in which case it takes the area's size at the
            // current location (see below).
            if (alignment == Alignment.Stretch || sizeMode == PictureSizeMode.Stretch || (sizeMode == PictureSizeMode.Fill && alignment != Alignment.Manual))
                return areaArg;
            Size size;
            switch (sizeMode)
            {
                case PictureSizeMode.Manual:
                    // A manual size keeps the current width and height, which in the editor may be
                    // the dragged size.
                    size = currentArg.Size;
                    break;
                case PictureSizeMode.Fill:
                    size = areaArg.Size;
                    break;
                case PictureSizeMode.Normal:
                    // Natural size times the zoom, e.g. 100x50 at zoom 2 gives 200x100. It is not
                    // clipped to the area.
                    size = new Size((int)(imageSizeArg.Width * zoomArg), (int)(imageSizeArg.Height * zoomArg));
                    break;
                default:
                    // Maximal and other modes use factor 1, so the picture fits the area with its
                    // proportions kept. Large, Medium and Small use 75%, 50% and 30% of that fit.
                    float factor = sizeMode == PictureSizeMode.Large ? 0.75f : sizeMode == PictureSizeMode.Medium ? 0.5f : sizeMode == PictureSizeMode.Small ? 0.3f : 1f;
                    // Example: image 400x200, area 300x300, Medium: min(0.75, 1.5) * 0.5 = 0.375,
                    // giving 150x75. The Max(1, ...) guards against a zero image size, and the
                    // result is at least 1x1.
                    float scale = Math.Min((float)areaArg.Width / Math.Max(1, imageSizeArg.Width), (float)areaArg.Height / Math.Max(1, imageSizeArg.Height)) * factor;
                    size = new Size(Math.Max(1, (int)(imageSizeArg.Width * scale)), Math.Max(1, (int)(imageSizeArg.Height * scale)));
                    break;
            }
            Rectangle result = new Rectangle(Point.Empty, size);
            // A manual alignment keeps the current position; otherwise the Align extension places
            // the rectangle inside the area.
            if (alignment == Alignment.Manual)
                result.Location = currentArg.Location;
            else
                result = result.Align(areaArg, alignment);
            return result;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the element inside the cell whose screen rectangle is cellBoundsArg.
        /// </summary>
        public void Draw(Graphics graphicsArg, Rectangle cellBoundsArg, float zoomArg)
        {
            // A zoom of 0 or below is treated as 1, as in DeterminePictureRectangle.
            float zoom = zoomArg > 0 ? zoomArg : 1f;
            // The cell size at zoom 1 is taken back from the screen bounds, e.g. 300x150 at zoom
            // 1.5 gives 200x100.
            Size cellSize = new Size((int)Math.Round(cellBoundsArg.Width / zoom), (int)Math.Round(cellBoundsArg.Height / zoom));
            Rectangle box = _boundingBox;
            // An empty box falls back to the picture area. A line keeps its box, because a
            // horizontal or vertical line has zero height or width.
            if (box.Width == 0 || box.Height == 0)
                box = _type == ElementType.Line ? box : PictureArea(cellSize);
            Rectangle screen = CellDrawing.ToScreen(box, cellBoundsArg, zoom);

            // Picture is tested first, and anything that is neither picture nor text is drawn as a
            // shape.
            if (IsPicture)
                DrawPicture(graphicsArg, cellBoundsArg, cellSize, screen, zoom);
            else if (IsText)
                DrawTextElement(graphicsArg, cellBoundsArg, cellSize, screen, zoom);
            else
                DrawShape(graphicsArg, screen, zoom);
        }

        private void DrawPicture(Graphics graphicsArg, Rectangle cellBoundsArg, Size cellSizeArg, Rectangle screenArg, float zoomArg)
        {
            // The picture is placed inside the cell's picture area, not inside the element's box.
            // The box is used only as the current rectangle for manual size or alignment.
            Rectangle area = CellDrawing.ToScreen(PictureArea(cellSizeArg), cellBoundsArg, zoomArg);
            Image image = CellDrawing.GetCachedImage(ImagePath);
            if (image != null)
            {
                Rectangle picture = PlacePicture(image.Size, area, CellDrawing.Normalize(screenArg), zoomArg);
                // The interpolation mode is restored afterwards, so later drawing on the same
                // Graphics is not affected.
                InterpolationMode mode = graphicsArg.InterpolationMode;
                graphicsArg.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphicsArg.DrawImage(image, picture);
                graphicsArg.InterpolationMode = mode;
            }
            else
            {
                // The picture is missing: a grey frame with the name keeps the element visible.
                Rectangle frame = CellDrawing.Normalize(screenArg);
                using (Pen pen = new Pen(Color.Gray, 1f) { DashStyle = DashStyle.Dash })
                    graphicsArg.DrawRectangle(pen, frame.X, frame.Y, Math.Max(1, frame.Width - 1), Math.Max(1, frame.Height - 1));
                Font font = (Font)GetFont().Clone();
                font.Color = Color.Gray;
                // Without text, the frame shows the file name of the Picture folder copy.
                CellDrawing.DrawText(graphicsArg, string.IsNullOrEmpty(_text) ? Path.GetFileName(_ImageUniqueName) : _text, font, Alignment.Center, frame, zoomArg);
                font.Dispose();
            }
            // The caption is drawn unless the cell has a text element of its own for that area.
            if (GetPictureMode() != PictureMode.NoMode && !string.IsNullOrEmpty(_text) &&
                (_parent == null || _parent.Elements == null || !_parent.Elements.Any(e => e != null && e.IsText && !string.IsNullOrEmpty(e.Text))))
            {
                Rectangle caption = CellDrawing.ToScreen(PictureArea(cellSizeArg, 1), cellBoundsArg, zoomArg);
                CellDrawing.DrawText(graphicsArg, _text, GetFont(), GetTextAlignment(), caption, zoomArg);
            }
        }

        private void DrawTextElement(Graphics graphicsArg, Rectangle cellBoundsArg, Size cellSizeArg, Rectangle screenArg, float zoomArg)
        {
            Rectangle area = CellDrawing.Normalize(screenArg);
            Font font = GetFont();
            Alignment alignment = GetTextAlignment();
            // Next to a picture with a caption mode the text takes the caption strip of the cell.
            Element picture = _parent != null && _parent.Elements != null ? _parent.Elements.FirstOrDefault(e => e != null && e.IsPicture) : null;
            // A manual text alignment keeps the element's own box even next to a picture with a
            // caption.
            if (picture != null && picture.GetPictureMode() != PictureMode.NoMode && alignment != Alignment.Manual)
            {
                area = CellDrawing.ToScreen(picture.PictureArea(cellSizeArg, 1), cellBoundsArg, zoomArg);
                // Only unset values take the picture's caption font and alignment; the element's
                // own font and alignment still win.
                if (Font == null) font = picture.GetFont();
                if (!_textAlignment.HasValue) alignment = picture.GetTextAlignment();
            }
            else
            {
                // Text stays off the border of the cell.
                int inset = _parent != null ? _parent.GetContentInset() : 0;
                Rectangle inner = CellDrawing.ToScreen(Cell.GetDrawAreaBox(0, PictureMode.NoMode, font, cellSizeArg, inset), cellBoundsArg, zoomArg);
                Rectangle clipped = Rectangle.Intersect(area, inner);
                // The inner area is used only when the overlap is larger than 2x2 pixels. A box
                // that lies almost outside the inset keeps its unclipped rectangle.
                if (clipped.Width > 2 && clipped.Height > 2) area = clipped;
            }
            // With the default transparency of 100 no background is painted.
            if (_fillColorTransparency < 100)
                using (SolidBrush brush = new SolidBrush(CellDrawing.WithTransparency(_fillColor, _fillColorTransparency)))
                    graphicsArg.FillRectangle(brush, area);
            CellDrawing.DrawText(graphicsArg, _text, font, alignment, area, zoomArg);
        }

        private void DrawShape(Graphics graphicsArg, Rectangle screenArg, float zoomArg)
        {
            SmoothingMode smoothing = graphicsArg.SmoothingMode;
            graphicsArg.SmoothingMode = SmoothingMode.AntiAlias;
            // The pen is at least one pixel wide at any zoom, but a thickness of 0 still turns the
            // outline off below.
            float width = Math.Max(1f, _lineThickness * zoomArg);
            using (Pen pen = new Pen(CellDrawing.WithTransparency(_lineColor, _lineColorTransparency), width))
            using (SolidBrush brush = new SolidBrush(CellDrawing.WithTransparency(_fillColor, _fillColorTransparency)))
            {
                pen.StartCap = pen.EndCap = LineCap.Round;
                Rectangle r = CellDrawing.Normalize(screenArg);
                // Inset by half the pen width so the stroke stays inside the box, e.g. a 100x50
                // box with a 4-pixel pen gives a 96x46 rectangle starting 2 pixels in.
                RectangleF inner = new RectangleF(r.X + width / 2, r.Y + width / 2, Math.Max(1f, r.Width - width), Math.Max(1f, r.Height - width));
                // The outline needs a positive thickness and a line transparency under 100; the
                // fill needs a fill transparency under 100.
                bool outline = _lineThickness > 0 && _lineColorTransparency < 100;
                bool fill = _fillColorTransparency < 100;
                switch (_type)
                {
                    case ElementType.Line:
                    // Path elements are drawn as the same straight line.
                    case ElementType.Path:
                        // A line runs from the box's location to its opposite corner; the size may
                        // be negative.
                        if (outline)
                            graphicsArg.DrawLine(pen, screenArg.X, screenArg.Y, screenArg.X + screenArg.Width, screenArg.Y + screenArg.Height);
                        break;
                    case ElementType.Circle:
                        if (fill) graphicsArg.FillEllipse(brush, inner);
                        if (outline) graphicsArg.DrawEllipse(pen, inner);
                        break;
                    case ElementType.RoundedRectangle:
                    case ElementType.RRect:
                        // Old RRect elements are drawn like RoundedRectangle, so they look the
                        // same before conversion.
                        using (GraphicsPath path = CellDrawing.RoundedRectangle(inner, RW * zoomArg, RH * zoomArg))
                        {
                            if (fill) graphicsArg.FillPath(brush, path);
                            if (outline) graphicsArg.DrawPath(pen, path);
                        }
                        break;
                    case ElementType.Rectangle:
                        if (fill) graphicsArg.FillRectangle(brush, inner);
                        if (outline) graphicsArg.DrawRectangle(pen, inner.X, inner.Y, inner.Width, inner.Height);
                        break;
                }
            }
            // The smoothing mode is restored so the caller's later drawing is unaffected. Types
            // without a case above draw nothing.
            graphicsArg.SmoothingMode = smoothing;
        }

        #endregion

        #region Import of old AltaNex (KMDG1) sheets

        /// <summary>
        /// Turns an element of an old KMDG1 sheet into its current kind. Pictures already copied into
        /// pictureDirArg are counted in refsArg. textImportModeArg: 0 keeps the text that goes with
        /// pictures, 1 drops it, 2 keeps it on a transparent background.
        /// </summary>
        public void ConvertKMDG1To2(DocRefs refsArg, string pictureDirArg, int textImportModeArg)
        {
            // Worked out before this element's type changes. Siblings are checked with IsPicture,
            // which includes the KMDG1 kinds, so the result does not depend on which elements were
            // converted first.
            bool cellHasPicture = _parent != null && _parent.Elements != null && _parent.Elements.Any(e => e != null && e.IsPicture);
            switch (_type)
            {
                case ElementType.PictureFromFileKMDG1:
                    ConvertKMDG1Picture(ElementType.PictureFromFile, refsArg, pictureDirArg);
                    break;
                case ElementType.PictureFromDatabaseKMDG1:
                    ConvertKMDG1Picture(ElementType.SymbolFromFile, refsArg, pictureDirArg);
                    break;
                case ElementType.BlissFromFileKMDG1:
                    ConvertKMDG1Picture(ElementType.BlissFromFile, refsArg, pictureDirArg);
                    break;
                case ElementType.TextKMDG1:
                    _type = ElementType.Text;
                    break;
                case ElementType.RRect:
                    _type = ElementType.RoundedRectangle;
                    break;
            }
            if (IsPicture)
            {
                // Mode 1 clears the caption, and mode 0 turns kept text into a caption below the
                // picture unless a mode is already set. Mode 2 leaves pictures as they are.
                if (textImportModeArg == 1)
                    _text = string.Empty;
                else if (textImportModeArg == 0 && !string.IsNullOrEmpty(_text) && !_pictureMode.HasValue)
                    _pictureMode = PictureMode.TextBelowPicture;
            }
            else if (IsText && cellHasPicture)
            {
                // Only text in a cell that has a picture is affected: mode 1 clears it, and mode 2
                // removes its background by setting the fill transparency to 100.
                if (textImportModeArg == 1)
                    _text = string.Empty;
                else if (textImportModeArg == 2)
                    _fillColorTransparency = 100;
            }
        }

        private void ConvertKMDG1Picture(ElementType typeArg, DocRefs refsArg, string pictureDirArg)
        {
            // The type changes even when no copy is found below, in which case the names stay as
            // they were.
            _type = typeArg;
            // Only the file name part is used, e.g. a unique name "sub\cat.png" is looked up as
            // "cat.png" in pictureDirArg. The original file name is used when there is no unique
            // name.
            string name = Path.GetFileName(!string.IsNullOrEmpty(_ImageUniqueName) ? _ImageUniqueName : _ImageFileName ?? string.Empty);
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pictureDirArg))
                return;
            string path = Path.Combine(pictureDirArg, name);
            if (!File.Exists(path))
                return;
            _ImageUniqueName = name;
            _ImageFileName = path;
            // The count is rebuilt from the full path and the bare name, matching the two fields
            // just set.
            if (refsArg != null)
                refsArg.ReconstructRefCount(path, name);
        }

        #endregion

        public void Dispose()
        {
            // Removes subscribers and the editor's choice. Font is not disposed here.
            UpdatePictureAlignment = null;
            UpdatePictureSize = null;
            _image = null;
        }
    }
}
