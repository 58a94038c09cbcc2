/*
 * Declares the enumerations and interfaces shared by the layout data: element kinds, input area
 * kinds and their subtypes, selectable keys, fixed grid sizes, and contracts for selection, grid
 * placement and refresh. Each enum member pins an explicit numeric value and an XmlEnum name, so
 * XmlSerializer writes and reads the name rather than the number. The custom attributes
 * (EnumDescription, UserChoosable, EnumGroup, CellSpacing) attach a Dutch label, a choosable flag,
 * a parent-type link or a spacing value to individual members.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Drawing.Drawing2D;

namespace AltaNex.NET.DataStructure
{
    #region Element types
    /// <summary>
    /// Values are explicit and not contiguous with the order of declaration, so stored numbers stay
    /// stable when members are added; only PictureFromFile, PictureFromDatabase, Text and
    /// PictureFromDatabaseN2Y carry UserChoosable.
    /// </summary>
    public enum ElementType
    {
        /// <summary>
        /// UnDefined sits at -1 so that 0 remains a real kind, PictureFromFile, rather than an
        /// empty marker.
        /// </summary>
        [XmlEnum("UnDefined")]
        [EnumDescription("(leeg)")]
        UnDefined = -1,
        [XmlEnum("PictureFromFile")]
        [EnumDescription("Afbeelding uit Bestand")]
        [UserChoosable]
        PictureFromFile = 0,
        [XmlEnum("PictureFromDatabase")]
        [EnumDescription("Symbool uit Database")]
        [UserChoosable]
        PictureFromDatabase = 1,
        [XmlEnum("Text")]
        [EnumDescription("Tekst")]
        [UserChoosable]
        Text = 2,
        [XmlEnum("Line")]
        [EnumDescription("Een lijn van A naar B")]
        Line = 3,
        [XmlEnum("Circle")]
        [EnumDescription("Een cirkel")]
        Circle = 4,
        [XmlEnum("Rectangle")]
        [EnumDescription("Een rechthoek")]
        Rectangle = 5,
        [XmlEnum("RoundedRectangle")]
        [EnumDescription("Een rechthoek met afgeronde hoeken")]
        RoundedRectangle = 6,
        [XmlEnum("PictureFromDatabaseKMDG1")]
        [EnumDescription("Symbool uit Database")]
        PictureFromDatabaseKMDG1 = 7,
        [XmlEnum("PictureFromFileKMDG1")]
        [EnumDescription("Afbeelding uit Bestand")]
        PictureFromFileKMDG1 = 8,
        [XmlEnum("TextKMDG1")]
        [EnumDescription("TextKMDG1")]
        TextKMDG1 = 9,
        /// <summary>
        /// Path is the only ElementType member without an EnumDescription.
        /// </summary>
        [XmlEnum("Path")]
        Path = 10,
        [XmlEnum("RRect")]
        [EnumDescription("Een rechthoek met afgeronde hoeken")]
        RRect = 11,
        [XmlEnum("BlissFromFileKMDG1")]
        [EnumDescription("Bliss symbool uit Bestand")]
        BlissFromFileKMDG1 = 12,
        [XmlEnum("BlissFromFile")]
        [EnumDescription("Bliss symbool uit Bestand")]
        BlissFromFile = 13,
        [XmlEnum("SymbolFromFile")]
        [EnumDescription("Symbool uit Bestand")]
        SymbolFromFile = 14,
        [XmlEnum("PictureFromCamera")]
        [EnumDescription("Foto van Camera")]
        PictureFromCamera = 15,
        [XmlEnum("PictureFromClipboard")]
        [EnumDescription("Afbeelding van klemboard")]
        PictureFromClipboard = 16,
        [XmlEnum("PictureFromDatabaseN2Y")]
        [EnumDescription("Symbool uit Symbolstix database")]
        [UserChoosable]
        PictureFromDatabaseN2Y = 17,
    }

    /// <summary>
    /// Repeats four ElementType members with the same numbers and XML names, so casting by value
    /// between the two enums lands on the matching member, for example 17 is PictureFromDatabaseN2Y
    /// in both.
    /// </summary>
    public enum ElementTypeMenu
    {
        [XmlEnum("PictureFromFile")]
        [EnumDescription("Afbeelding")]
        PictureFromFile = 0,
        [XmlEnum("PictureFromDatabase")]
        [EnumDescription("Symbool")]
        PictureFromDatabase = 1,
        [XmlEnum("PictureFromDatabaseN2Y")]
        [EnumDescription("Symbool uit Symbolstix database")]
        PictureFromDatabaseN2Y = 17,
        [XmlEnum("Text")]
        [EnumDescription("Tekst")]
        Text = 2,

    }
    #endregion

    #region Input area types
    /// <summary>
    /// Several XML names differ from the member names, so renaming a member keeps saved files
    /// readable but changing an XmlEnum string breaks reading existing data.
    /// </summary>
    public enum InputAreaType
    {
        [XmlEnum("Undefined")]
        Undefined = -1,
        /// <summary>
        /// TextBox is written to XML as "Text", not "TextBox".
        /// </summary>
        [XmlEnum("Text")]
        [EnumDescription("Tekst invoer")]
        [UserChoosable]
        TextBox = 0,
        [XmlEnum("Symbols")]
        [EnumDescription("Symbolen invoer")]
        [UserChoosable]
        SymbolBox = 1,
        [XmlEnum("IrText")]
        [EnumDescription("IR PC link Tekst")]
        IrTextBox = 2,
        [XmlEnum("Menu")]
        [EnumDescription("Menu display")]
        MenuBox = 3,
        [XmlEnum("GsmText")]
        [EnumDescription("Gsm tekst display")]
        GsmTextBox = 4,
        [XmlEnum("EmailText")]
        [EnumDescription("Email tekst display")]
        EmailTextBox = 5,
        [XmlEnum("AgendaMonth")]
        [EnumDescription("Agenda Maand 7x7")]
        AgendaMonthBox = 6,
        /// <summary>
        /// WebBox is stored under the lowercase name "web" and has no EnumDescription.
        /// </summary>
        [XmlEnum("web")]
        WebBox = 7,
        [XmlEnum("CameraBox")]
        [EnumDescription("Camera beeld weergave")]
        [UserChoosable]
        CameraBox = 8,
        [XmlEnum("ImageBox")]
        [EnumDescription("Foto weergave")]
        [UserChoosable]
        ImageBox = 9,
        [XmlEnum("DrawBox")]
        [EnumDescription("Teken venster")]
        [UserChoosable]
        DrawBox = 10,
        [XmlEnum("ClockBox")]
        [EnumDescription("Analoge klok")]
        ClockBox = 11,
        [XmlEnum("ViewerBox")]
        [EnumDescription("Weergave venster")]
        [UserChoosable]
        ViewerBox = 12,
        [XmlEnum("InputBox")]
        [EnumDescription("Invoer venster")]
        [UserChoosable]
        InputBox = 13,
        [XmlEnum("SelectionBox")]
        [EnumDescription("Selectie venster")]
        [UserChoosable]
        SelectionBox = 14,
        [XmlEnum("InfoBox")]
        [EnumDescription("Informatie venster")]
        [UserChoosable]
        InfoBox = 15,
        [XmlEnum("MediaBox")]
        [EnumDescription("Multimedia venster")]
        [UserChoosable]
        MediaBox = 16,
        [XmlEnum("TrackBox")]
        [EnumDescription("Iris tracker")]
        [UserChoosable]
        TrackBox = 17,
        /// <summary>
        /// Adresbook carries neither EnumDescription nor UserChoosable.
        /// </summary>
        [XmlEnum("Adresbook")]
        Adresbook = 18,
        [XmlEnum("RDPBox")]
        [EnumDescription("Extern bureaublad")]
        RDPBox = 19,
    };

    /// <summary>
    /// Each subtype names its parent InputAreaType through EnumGroup by member name as a string, so
    /// renaming TextBox or CameraBox in InputAreaType leaves these strings pointing at no member.
    /// </summary>
    public enum InputAreaSubType
    {
        [XmlEnum("Undefined")]
        [EnumDescription("")]
        Undefined = -1,
        /// <summary>
        /// Speech is stored in XML as "Standard" and labelled "Standaard".
        /// </summary>
        [XmlEnum("Standard"), EnumDescription("Standaard"), UserChoosable]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "TextBox")]
        Speech = 0,
        [XmlEnum("Ir"), EnumDescription("IR PC link"), UserChoosable]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "TextBox")]
        Ir = 1,
        [XmlEnum("Gsm"), EnumDescription("Gsm"), UserChoosable]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "TextBox")]
        Gsm = 2,
        [XmlEnum("Email"), EnumDescription("Email"), UserChoosable]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "TextBox")]
        Email = 3,
        [XmlEnum("Bluetooth"), EnumDescription("Bluetooth"), UserChoosable]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "TextBox")]
        Bluetooth = 4,



        ////CameraTypes
        [XmlEnum("CameraBox0")]
        [EnumDescription("Camera weergave venster 1")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox0 = 5,
        [XmlEnum("CameraBox1")]
        [EnumDescription("Camera weergave venster 2")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox1 = 6,
        [XmlEnum("CameraBox2")]
        [EnumDescription("Camera weergave venster3")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox2 = 7,
        [XmlEnum("CameraBox3")]
        [EnumDescription("Camera weergave venster 4")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox3 = 8,
        [XmlEnum("CameraBox4")]
        [EnumDescription("Camera weergave venster 5")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox4 = 9,
        [XmlEnum("CameraBox5")]
        [EnumDescription("Camera weergave venster 6")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox5 = 10,
        [XmlEnum("CameraBox6")]
        [EnumDescription("Camera weergave venster 7")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox6 = 11,
        [XmlEnum("CameraBox7")]
        [EnumDescription("Camera weergave venster 8")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox7 = 12,
        [XmlEnum("CameraBox8")]
        [EnumDescription("Camera weergave venster 9")]
        [EnumGroup(typeof(AltaNex.NET.DataStructure.InputAreaType), "CameraBox")]
        CameraBox8 = 13,

    }

    /// <summary>
    /// All six keys carry UserChoosable, with values running from 0 to 5.
    /// </summary>
    public enum KeyEnum
    {
        [XmlEnum("LastPressed")]
        [EnumDescription("Laatste toets")]
        [UserChoosable]
        LastPressed = 0,
        [XmlEnum("Space")]
        [EnumDescription("Spatiebalk")]
        [UserChoosable]
        Space = 1,
        [XmlEnum("Left")]
        [EnumDescription("Pijl naar links")]
        [UserChoosable]
        Left = 2,
        [XmlEnum("Right")]
        [EnumDescription("Pijl naar rechts")]
        [UserChoosable]
        Right = 3,
        [XmlEnum("Up")]
        [EnumDescription("Pijl omhoog")]
        [UserChoosable]
        Up = 4,
        [XmlEnum("Down")]
        [EnumDescription("Pijl omlaag")]
        [UserChoosable]
        Down = 5,
    };

    #endregion
    #region Fixed grid sizes
    /// <summary>
    /// DefaultValue from System.ComponentModel marks NotFixed as the default member of this enum.
    /// </summary>
    [DefaultValue(FixedGridSize.NotFixed)]
    public enum FixedGridSize
    {
        /// <summary>
        /// NotFixed = 0 is the only member without CellSpacing.
        /// </summary>
        [XmlEnum("NotFixed")]
        [EnumDescription("Niet Vast")]
        [UserChoosable]
        NotFixed = 0,
        /// <summary>
        /// Each fixed member's numeric value equals its cells per side: Grid2x2 = 2 up to Grid16x16
        /// = 16, with no members for 9, 11, 13, 14 or 15.
        /// </summary>
        [XmlEnum("Grid2x2")]
        [EnumDescription("2 bij 2")]
        [UserChoosable]
        [CellSpacing(12)]
        Grid2x2 = 2,
        [XmlEnum("Grid3x3")]
        [EnumDescription("3 bij 3")]
        [UserChoosable]
        [CellSpacing(10)]
        Grid3x3 = 3,
        [XmlEnum("Grid4x4")]
        [EnumDescription("4 bij 4")]
        [UserChoosable]
        [CellSpacing(10)]
        Grid4x4 = 4,
        [XmlEnum("Grid5x5")]
        [EnumDescription("5 bij 5")]
        [UserChoosable]
        [CellSpacing(7)]
        Grid5x5 = 5,
        [XmlEnum("Grid6x6")]
        [EnumDescription("6 bij 6")]
        [UserChoosable]
        [CellSpacing(6)]
        Grid6x6 = 6,
        [XmlEnum("Grid7x7")]
        [EnumDescription("7 bij 7")]
        [UserChoosable]
        [CellSpacing(5)]
        Grid7x7 = 7,
        [XmlEnum("Grid8x8")]
        [EnumDescription("8 bij 8")]
        [UserChoosable]
        [CellSpacing(5)]
        Grid8x8 = 8,
        [XmlEnum("Grid10x10")]
        [EnumDescription("10 bij 10")]
        [UserChoosable]
        [CellSpacing]
        Grid10x10 = 10,
        [XmlEnum("Grid12x12")]
        [EnumDescription("12 bij 12")]
        [UserChoosable]
        [CellSpacing]
        Grid12x12 = 12,
        [XmlEnum("Grid16x16")]
        [EnumDescription("16 bij 16")]
        [UserChoosable]
        [CellSpacing]
        Grid16x16 = 16,
    };
    #endregion
    #region Interfaces
    /// <summary>
    /// Pairs a settable selection flag with a change event, letting listeners follow Selected
    /// through SelectedChanged; DisplayName is read-only.
    /// </summary>
    public interface ISelectable
    {
        bool Selected { get; set; }
        string DisplayName { get; }
        event SelectableEvents.SelectedChangedHandler SelectedChanged;
    }

    /// <summary>
    /// Grid placement is given as Column and Row plus ColumnSpan and RowSpan in cells, alongside
    /// pointer-driven Move and Resize that take points.
    /// </summary>
    public interface ITransFormable
    {
        int Column { get; set; }
        int Row { get; set; }
        int ColumnSpan { get; set; }
        int RowSpan { get; set; }
        /// <summary>
        /// Takes a Point and returns a TransformationMode, a value the read-only TransformationMode
        /// property also exposes.
        /// </summary>
        TransformationMode UpdateTransformationMode(Point Location);
        TransformationMode TransformationMode { get; }

        /// <summary>
        /// Returns a bool rather than throwing, so callers check the result to know whether the
        /// move took place.
        /// </summary>
        bool Move(Point ToLocation);

        /// <summary>
        /// Resize receives the mode as an argument, so a caller can pass the value obtained from
        /// UpdateTransformationMode for the same pointer location.
        /// </summary>
        bool Resize(TransformationMode TransformationMode, Point ToLocation);

    }

    /// <summary>
    /// Receives a property named by string together with an untyped value, so the implementer has
    /// to match the name and cast the value itself.
    /// </summary>
    public interface IRefreshable
    {
        void Refresh(string PropertyName, object Value);
    }

    #endregion


}
