/*
 * Holds a visual style for a cell (background, border, fonts, alignments, picture and symbol
 * modes, dogear flag) in a form XmlSerializer can read and write. The reference-type parts are
 * handed out as clones, so a caller must assign an edited copy back for the change to take effect,
 * and replacing the background disposes the previous one. A theme is filled from a cell through
 * FillFromCell or from another theme through CopyProperties and Clone. FullName derives its key
 * from template and GUID, falling back to the name.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace AltaNex.NET
{
    [System.Serializable]
    public class Theme 
    {
        private int _themeID = 1;
        private string _themeGUID = null;
        
        [XmlAttribute("ID"), Browsable(false)]
        public int themeID
        {
            set { _themeID = value; }
        }

        [XmlAttribute("GUID"), Browsable(false)]
        public string themeGUID
        {
            // An empty GUID is reported as null, so XmlSerializer leaves the attribute out and
            // FullName treats the GUID as missing.
            get{
                if (_themeGUID != string.Empty)
                    return _themeGUID;
                else
                    return null;
            }
            set{_themeGUID = value;}       
        }

        private string _themeName = string.Empty;
        [XmlAttribute("Name"), Browsable(false)]
        public string themeName
        {
            get { return _themeName; }
            set { _themeName = value; }
        }

        private string _themeTemplate = string.Empty;
        [XmlAttribute("Template"), Browsable(false)]
        public string themeTemplate
        {
            get
            {
                // Same rule as the GUID: an empty template comes back as null and so never takes
                // part in FullName.
                if (_themeTemplate != string.Empty)
                    return _themeTemplate;
                else
                    return null;
            }
            set { _themeTemplate = value; }
        }

        private DataStructure.Background _objBackground = new DataStructure.Background();
        [XmlElement("Background")]
        public DataStructure.Background Background
        {
            get
            {
                // Returns a copy, so editing the result leaves this theme unchanged; to change the
                // background, assign the edited copy back.
                return (DataStructure.Background)_objBackground.Clone();
            }
            set
            {
                // The old background is disposed only when a different object replaces it, so
                // assigning the same instance back keeps it usable. A background passed in here is
                // itself disposed once another one is later assigned.
                if (_objBackground != null && value != _objBackground)
                    _objBackground.Dispose();
                _objBackground = value;
            }
        }

        private DataStructure.Font _objFont = new DataStructure.Font();
        [XmlElement("Font")]
        public DataStructure.Font Font
        {
            // Like Background, the fonts and border are returned as clones, but their setters
            // store the given object directly and dispose nothing.
            get { return (DataStructure.Font)_objFont.Clone(); }
            set { _objFont = value; }
        }

        private DataStructure.Font _pictureFont = new DataStructure.Font();
        [XmlElement("PictureFont")]
        public DataStructure.Font PictureFont
        {
            get { return (DataStructure.Font)_pictureFont.Clone(); }
            set { _pictureFont = value; }
        }

        private DataStructure.Font _symbolFont = new DataStructure.Font();
        [XmlElement("SymbolFont")]
        public DataStructure.Font SymbolFont
        {
            get { return (DataStructure.Font)_symbolFont.Clone(); }
            set { _symbolFont = value; }
        }


        private DataStructure.Border _objBorder = new DataStructure.Border();
        [XmlElement("Border")]
        public DataStructure.Border Border
        {
            get { return (DataStructure.Border)_objBorder.Clone(); }
            set { _objBorder = value; }
        }

        /// <summary>
        /// Picture and symbol settings start centred, at Maximal size mode and with NoMode, until a
        /// cell or another theme fills them.
        /// </summary>
        private DataStructure.PictureSizeMode _enumPictureSizeMode = DataStructure.PictureSizeMode.Maximal;
        [XmlElement("PictureSizeMode")]
        public DataStructure.PictureSizeMode PictureSizeMode
        {
            get { return _enumPictureSizeMode; }
            set { _enumPictureSizeMode = value; }
        }

        private DataStructure.PictureSizeMode _enumSymbolSizeMode = DataStructure.PictureSizeMode.Maximal;
        [XmlElement("SymbolSizeMode")]
        public DataStructure.PictureSizeMode SymbolSizeMode
        {
            get { return _enumSymbolSizeMode; }
            set { _enumSymbolSizeMode = value; }
        }
        private DataStructure.PictureMode _enumPictureMode = DataStructure.PictureMode.NoMode;
        [XmlElement("PictureMode")]
        public DataStructure.PictureMode PictureMode
        {
            get { return _enumPictureMode; }
            set { _enumPictureMode = value; }
        }

        private DataStructure.PictureMode _enumSymbolMode = DataStructure.PictureMode.NoMode;
        [XmlElement("SymbolMode")]
        public DataStructure.PictureMode SymbolMode
        {
            get { return _enumSymbolMode; }
            set { _enumSymbolMode = value; }
        }
        private DataStructure.Alignment _enumPictureAlignment = DataStructure.Alignment.Center;
        [XmlElement("PictureAlignment")]
        public DataStructure.Alignment PictureAlignment
        {
            get { return _enumPictureAlignment; }
            set { _enumPictureAlignment = value; }
        }

        private DataStructure.Alignment _enumSymbolAlignment = DataStructure.Alignment.Center;
        [XmlElement("SymbolAlignment")]
        public DataStructure.Alignment SymbolAlignment
        {
            get { return _enumSymbolAlignment; }
            set { _enumSymbolAlignment = value; }
        }
        DataStructure.Alignment _enumTextAlignment = DataStructure.Alignment.Center;
        [XmlElement("TextAlignment")]
        public DataStructure.Alignment TextAlignment
        {
            get { return _enumTextAlignment; }
            set { _enumTextAlignment = value; }
        }
        private DataStructure.Alignment _enumPictureTextAlignment = DataStructure.Alignment.Center;
        [XmlElement("PictureTextAlignment")]
        public DataStructure.Alignment PictureTextAlignment
        {
            get { return _enumPictureTextAlignment; }
            set { _enumPictureTextAlignment = value; }
        }

        private DataStructure.Alignment _enumSymbolTextAlignment = DataStructure.Alignment.Center;
        [XmlElement("SymbolTextAlignment")]
        public DataStructure.Alignment SymbolTextAlignment
        {
            get { return _enumSymbolTextAlignment; }
            set { _enumSymbolTextAlignment = value; }
        }
        /// <summary>
        /// Starts from the shared default in DataStructure.Common rather than a fixed literal.
        /// </summary>
        private bool _objShowDogear = DataStructure.Common.DefaultShowDogear;
        [XmlAttribute("ShowDogear")]
        public bool ShowDogear
        {
            get
            {
                return _objShowDogear;
            }
            set { _objShowDogear = value; }
        }
        /// <summary>
        /// Helper method to assist in copying properties from one theme
        /// to another
        /// </summary>
        public void CopyProperties(Theme themeArg)
        {
            // Copies only the border, main font, background, text and picture alignment, picture
            // size mode, picture mode and dogear flag. Picture and symbol fonts, the symbol
            // settings, picture and symbol text alignment, and the name, GUID and template stay as
            // they were. Each object comes through the other theme's cloning getter, so the two
            // themes do not share it, and this theme's old background is disposed.
            this.Border = themeArg.Border;
            this.Font = themeArg.Font;
            this.Background = themeArg.Background;
            this.TextAlignment = themeArg.TextAlignment;
            this.PictureAlignment = themeArg.PictureAlignment;
            this.PictureSizeMode = themeArg.PictureSizeMode;
            this.PictureMode = themeArg.PictureMode;
            this.ShowDogear = themeArg.ShowDogear;
        }
        public string FullName()
        {
            // Both template and GUID must be non-empty: template Blue with GUID g gives "Blue_"
            // followed by g, while a theme without a GUID yields just its name.
            if (!string.IsNullOrEmpty(themeTemplate) && !string.IsNullOrEmpty(themeGUID))
                return themeTemplate + '_' + themeGUID;
            else
                return themeName;
        }
        public void FillFromCell(DataStructure.Cell cellArg)
        {
            // Reads every visual setting from the cell but leaves name, GUID and template alone;
            // Themes.AddTheme sets those around this call. Assigning the background disposes the
            // previous one unless the cell returns that same object.
            Background = cellArg.GetBackground();
            Border = cellArg.GetBorder();
            Font = cellArg.GetFont();
            PictureFont = cellArg.GetPictureFont();
            SymbolFont = cellArg.GetSymbolFont();
            TextAlignment = cellArg.GetTextAlignment();
            PictureAlignment = cellArg.GetPictureAlignment();
            SymbolAlignment = cellArg.GetSymbolAlignment();
            PictureTextAlignment = cellArg.GetPictureTextAlignment();
            SymbolTextAlignment = cellArg.GetSymbolTextAlignment();
            PictureSizeMode = cellArg.GetPictureSizeMode();
            SymbolSizeMode = cellArg.GetSymbolSizeMode();
            PictureMode = cellArg.GetPictureMode();
            SymbolMode = cellArg.GetSymbolMode();
            ShowDogear = cellArg.GetShowDogear();
        }
        public object Clone()
        {
            // A fresh Theme already holds default objects; assigning the copies below replaces
            // them, and the Background setter disposes the default background.
            Theme theme = new Theme();
            // The getters already return clones, and each is cloned again here, so the new theme
            // shares no object with this one.
            theme.Background = this.Background != null ? this.Background.Clone() as DataStructure.Background : null;
            theme.Border = this.Border != null ? this.Border.Clone() as DataStructure.Border : null;
            theme.Font = this.Font != null ? this.Font.Clone() as DataStructure.Font : null;
            theme.PictureFont = this.PictureFont != null ? this.PictureFont.Clone() as DataStructure.Font : null;
            theme.SymbolFont = this.SymbolFont != null ? this.SymbolFont.Clone() as DataStructure.Font : null;
            theme.PictureAlignment = this.PictureAlignment;
            theme.PictureMode = this.PictureMode;
            theme.PictureSizeMode = this.PictureSizeMode;
            theme.PictureTextAlignment = this.PictureTextAlignment;
            theme.SymbolAlignment = this.SymbolAlignment;
            theme.SymbolMode = this.SymbolMode;
            theme.SymbolSizeMode = this.SymbolSizeMode;
            theme.SymbolTextAlignment = this.SymbolTextAlignment;
            theme.TextAlignment = this.TextAlignment;
            theme.ShowDogear = this.ShowDogear;
            // Name, GUID and template are copied, so the clone has the same FullName; the ID is
            // not copied and stays at its default of 1.
            theme.themeName = this.themeName;
            theme.themeGUID = this.themeGUID;
            theme.themeTemplate = this.themeTemplate;
            
            return theme;
        }
    }
}
