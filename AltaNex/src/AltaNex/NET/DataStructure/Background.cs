using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using AltaNex.NET.PropertyEditors;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Fill of a cell, page or input area. Transparency is 0 (opaque) to 100 (invisible);
    /// Transparent switches the fill off altogether.
    /// </summary>
    [Serializable]
    [XmlType("Background")]
    [Editor(typeof(BackgroundEditor), typeof(UITypeEditor))]
    public class Background : ICloneable, IDisposable
    {
        private Color _color = Color.White;
        private int _transparency = 0;
        [NonSerialized]
        private SolidBrush _brush = null;

        [XmlIgnore, DisplayName("Kleur"), Category("Achtergrond")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor)), TypeConverter(typeof(ColorTypeConverter))]
        public Color Color
        {
            get { return _color; }
            set { _color = value; ResetBrush(); }
        }

        [XmlAttribute("Color"), Browsable(false)]
        public string XmlColor
        {
            get { return Common.ColorAsString(_color); }
            set { Color = Common.ColorFromString(value); }
        }

        [XmlAttribute("Transparency"), DisplayName("Transparantie"), Category("Achtergrond")]
        public int Transparency
        {
            get { return _transparency; }
            set { _transparency = Math.Max(0, Math.Min(100, value)); ResetBrush(); }
        }

        [XmlAttribute("Transparent"), DisplayName("Transparant"), Category("Achtergrond")]
        public bool Transparent { get; set; }

        /// <summary>
        /// The colour with the alpha that Transparency gives.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Color EffectiveColor
        {
            get { return Color.FromArgb(_color.A * (100 - _transparency) / 100, _color); }
        }

        /// <summary>
        /// Cached brush of EffectiveColor, owned by this object.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Brush Brush
        {
            get
            {
                if (_brush == null) _brush = new SolidBrush(EffectiveColor);
                return _brush;
            }
        }

        /// <summary>
        /// Fills the rectangle unless the background is transparent.
        /// </summary>
        public void Fill(Graphics graphicsArg, Rectangle rectangleArg)
        {
            if (!Transparent && _transparency < 100)
                graphicsArg.FillRectangle(Brush, rectangleArg);
        }

        private void ResetBrush()
        {
            if (_brush != null) _brush.Dispose();
            _brush = null;
        }

        public object Clone()
        {
            Background background = (Background)MemberwiseClone();
            background._brush = null;
            return background;
        }

        public void Dispose()
        {
            ResetBrush();
        }

        public override string ToString()
        {
            return Transparent ? "Transparant" : string.Format("{0}, {1}%", _color.IsNamedColor ? _color.Name : XmlColor, _transparency);
        }
    }
}
