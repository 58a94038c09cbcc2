/*
 * Holds a font as plain settings (name, pixel size at zoom 1, bold/italic/underline flags and a
 * color) that XML serialization and the property grid can edit. ToFont turns them into a
 * System.Drawing.Font, keeps that one instance cached until zoom, name, style or size change, and
 * disposes the instance it replaces. Clone and Dispose make sure the cached instance belongs to a
 * single object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Serializable font description of cells, themes and input areas. Size is in pixels at
    /// zoom 1.
    /// </summary>
    [Serializable]
    [XmlType("Font")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Editor(typeof(FontEditor), typeof(UITypeEditor))]
    public class Font : ICloneable, IDisposable
    {
        /// <summary>
        /// Color is XML-ignored, so it is saved as text through XmlColor, which reads and writes
        /// this same field.
        /// </summary>
        private Color _color = Common.DefaultFontColor;
        /// <summary>
        /// Left out of binary serialization; ToFont rebuilds it on first use.
        /// </summary>
        [NonSerialized]
        private System.Drawing.Font _cachedFont = null;
        /// <summary>
        /// The zoom the cached font was built for. It is compared exactly, so any change of zoom
        /// rebuilds the font.
        /// </summary>
        private float _cachedZoom = 0f;

        [XmlAttribute("Name"), DisplayName("Lettertype"), Category("Tekst")]
        public string FontName { get; set; }

        [XmlAttribute("Size"), DisplayName("Grootte"), Category("Tekst")]
        public int Size { get; set; }

        [XmlAttribute("Bold"), DisplayName("Vet"), Category("Tekst")]
        public bool Bold { get; set; }

        [XmlAttribute("Italic"), DisplayName("Cursief"), Category("Tekst")]
        public bool Italic { get; set; }

        [XmlAttribute("Underline"), DisplayName("Onderstreept"), Category("Tekst")]
        public bool Underline { get; set; }

        [XmlIgnore, DisplayName("Kleur"), Category("Tekst")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(ColorTypeConverter))]
        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        [XmlAttribute("Color"), Browsable(false)]
        public string XmlColor
        {
            get { return Common.ColorAsString(_color); }
            set { _color = Common.ColorFromString(value); }
        }

        [XmlIgnore, Browsable(false)]
        public FontStyle Style
        {
            get
            {
                FontStyle style = FontStyle.Regular;
                if (Bold) style |= FontStyle.Bold;
                if (Italic) style |= FontStyle.Italic;
                if (Underline) style |= FontStyle.Underline;
                return style;
            }
        }

        public Font()
        {
            FontName = "Arial";
            Size = 16;
        }

        /// <summary>
        /// The drawing font at the given zoom (pixel units). The instance is cached and owned by
        /// this object: callers must not dispose it.
        /// </summary>
        public System.Drawing.Font ToFont(float zoomArg)
        {
            // Size is raised to at least Common.MinFontSize, then scaled, and a zoom of zero or
            // below counts as 1. For example, Size 16 at zoom 1.5 gives 24 pixels when that
            // minimum is 16 or less.
            float size = Math.Max(Common.MinFontSize, Size) * (zoomArg > 0 ? zoomArg : 1f);
            // The cached font is reused only while zoom, name, style and size all still match, so
            // editing a property since the last call gets a new font.
            if (_cachedFont != null && _cachedZoom == zoomArg && _cachedFont.Name == FontName && _cachedFont.Style == Style && Math.Abs(_cachedFont.Size - size) < 0.01f)
                return _cachedFont;
            if (_cachedFont != null) _cachedFont.Dispose();
            _cachedFont = new System.Drawing.Font(string.IsNullOrEmpty(FontName) ? "Arial" : FontName, size, Style, GraphicsUnit.Pixel);
            _cachedZoom = zoomArg;
            return _cachedFont;
        }

        public object Clone()
        {
            Font font = (Font)MemberwiseClone();
            // MemberwiseClone copies the reference to the cached font; clearing it keeps the copy
            // from reusing or disposing the original's instance.
            font._cachedFont = null;
            return font;
        }

        public void Dispose()
        {
            if (_cachedFont != null) _cachedFont.Dispose();
            _cachedFont = null;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}{2}", FontName, Size, Bold ? ", vet" : string.Empty);
        }
    }
}
