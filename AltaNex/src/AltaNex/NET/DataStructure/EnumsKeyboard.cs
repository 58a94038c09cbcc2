/*
 * Names the keys of a virtual keyboard in KeyboardEnum and its word and letter-group keys in
 * KeyboardWordEnum; neither type has methods. Each member's XmlEnum text is what XmlSerializer
 * writes and reads, so the XML form follows that text, not the member name. Space, for example, is
 * stored as "Space" while its EnumDescription shows "Spatie". KeyboardInformation, where present,
 * pairs a key's unshifted and shifted character, such as "2" with "@". No member sets a number, so
 * values run from 0 in declaration order: KeyboardEnum.IJ is 69 but KeyboardWordEnum.IJ is 13, so
 * the two types must be matched by text rather than cast.
 */
using System.CodeDom.Compiler;
using System.Xml.Serialization;
namespace AltaNex.NET.DataStructure
{
	/// <summary>
	/// Enumeration for the virtual keyboard.
	/// </summary>
	public enum KeyboardEnum
	{
		/// <summary>Keyboard a</summary>
        [XmlEnum("a")]
        [UserChoosable]
        [EnumDescription("a")]
        [KeyboardInformation("a", "A")]
        A,
		
		/// <summary>Keyboard b</summary>
        [XmlEnum("b")]
        [UserChoosable]
        [EnumDescription("b")]
        [KeyboardInformation("b", "B")]
        B,
		
		/// <summary>Keyboard c</summary>
        [XmlEnum("c")]
        [UserChoosable]
        [EnumDescription("c")]
        [KeyboardInformation("c", "C")]
        C,
		
		/// <summary>Keyboard d</summary>
        [XmlEnum("d")]
        [UserChoosable]
        [EnumDescription("d")]
        [KeyboardInformation("d", "D")]
        D,
		
		/// <summary>Keyboard e</summary>
        [XmlEnum("e")]
        [UserChoosable]
        [EnumDescription("e")]
        [KeyboardInformation("e", "E")]
        E,
		
		/// <summary>Keyboard f</summary>
        [XmlEnum("f")]
        [UserChoosable]
        [EnumDescription("f")]
        [KeyboardInformation("f", "F")]
        F,
		
		/// <summary>Keyboard g</summary>
        [XmlEnum("g")]
        [UserChoosable]
        [EnumDescription("g")]
        [KeyboardInformation("g", "G")]
        G,
		
		/// <summary>Keyboard h</summary>
        [XmlEnum("h")]
        [UserChoosable]
        [EnumDescription("h")]
        [KeyboardInformation("h", "H")]
        H,
		
		/// <summary>Keyboard i</summary>
        [XmlEnum("i")]
        [UserChoosable]
        [EnumDescription("i")]
        [KeyboardInformation("i", "I")]
        I,
		
		/// <summary>Keyboard j</summary>
        [XmlEnum("j")]
        [UserChoosable]
        [EnumDescription("j")]
        [KeyboardInformation("j", "J")]
        J,
		
		/// <summary>Keyboard k</summary>
        [XmlEnum("k")]
        [UserChoosable]
        [EnumDescription("k")]
        [KeyboardInformation("k", "K")]
        K,
		
		/// <summary>Keyboard l</summary>
        [XmlEnum("l")]
        [UserChoosable]
        [EnumDescription("l")]
        [KeyboardInformation("l", "L")]
        L,
		
		/// <summary>Keyboard m</summary>
        [XmlEnum("m")]
        [UserChoosable]
        [EnumDescription("m")]
        [KeyboardInformation("m", "M")]
        M,
		
		/// <summary>Keyboard n</summary>
        [XmlEnum("n")]
        [UserChoosable]
        [EnumDescription("n")]
        [KeyboardInformation("n", "N")]
        N,
		
		/// <summary>Keyboard o</summary>
        [XmlEnum("o")]
        [UserChoosable]
        [EnumDescription("o")]
        [KeyboardInformation("o", "O")]
        O,
		
		/// <summary>Keyboard p</summary>
        [XmlEnum("p")]
        [UserChoosable]
        [EnumDescription("p")]
        [KeyboardInformation("p", "P")]
        P,
		
		/// <summary>Keyboard q</summary>
        [XmlEnum("q")]
        [UserChoosable]
        [EnumDescription("q")]
        [KeyboardInformation("q", "Q")]
        Q,
		
		/// <summary>Keyboard r</summary>
        [XmlEnum("r")]
        [UserChoosable]
        [EnumDescription("r")]
        [KeyboardInformation("r", "R")]
        R,
		
		/// <summary>Keyboard s</summary>
        [XmlEnum("s")]
        [UserChoosable]
        [EnumDescription("s")]
        [KeyboardInformation("s", "S")]
        S,
		
		/// <summary>Keyboard t</summary>
        [XmlEnum("t")]
        [UserChoosable]
        [EnumDescription("t")]
        [KeyboardInformation("t", "T")]
        T,
		
		/// <summary>Keyboard u</summary>
        [XmlEnum("u")]
        [UserChoosable]
        [EnumDescription("u")]
        [KeyboardInformation("u", "U")]
        U,
		
		/// <summary>Keyboard v</summary>
        [XmlEnum("v")]
        [UserChoosable]
        [EnumDescription("v")]
        [KeyboardInformation("v", "V")]
        V,
		
		/// <summary>Keyboard w</summary>
        [XmlEnum("w")]
        [UserChoosable]
        [EnumDescription("w")]
        [KeyboardInformation("w", "W")]
        W,
		
		/// <summary>Keyboard x</summary>
        [XmlEnum("x")]
        [UserChoosable]
        [EnumDescription("x")]
        [KeyboardInformation("x", "X")]
        X,
		
		/// <summary>Keyboard y</summary>
        [XmlEnum("y")]
        [UserChoosable]
        [EnumDescription("y")]
        [KeyboardInformation("y", "Y")]
        Y,
		
		/// <summary>Keyboard z</summary>
        [XmlEnum("z")]
        [UserChoosable]
        [EnumDescription("z")]
        [KeyboardInformation("z", "Z")]
        Z,
		
		/// <summary>Keyboard 0</summary>
        [XmlEnum("0")]
        [UserChoosable]
        [EnumDescription("0 / )")]
        [KeyboardInformation("0", ")")]
        Zero,
		
		/// <summary>Keyboard 1</summary>
        [XmlEnum("1")]
        [UserChoosable]
        [EnumDescription("1 / !")]
        [KeyboardInformation("1", "!")]
        One,
		
		/// <summary>Keyboard 2</summary>
        [XmlEnum("2")]
        [UserChoosable]
        [EnumDescription("2 / @")]
        [KeyboardInformation("2", "@")]
        Two,
        
        /// <summary>Keyboard 3</summary>
        [XmlEnum("3")]
        [UserChoosable]
        [EnumDescription("3 / #")]
        [KeyboardInformation("3", "#")]
        Three,
		
		/// <summary>Keyboard 4</summary>
        [XmlEnum("4")]
        [UserChoosable]
        [EnumDescription("4 / $")]
        [KeyboardInformation("4", "$")]
        Four,
		
		/// <summary>Keyboard 5</summary>
        [XmlEnum("5")]
        [UserChoosable]
        [EnumDescription("5 / %")]
        [KeyboardInformation("5", "%")]
        Five,
		
		/// <summary>Keyboard 6</summary>
        [XmlEnum("6")]
        [UserChoosable]
        [EnumDescription("6 / ^")]
        [KeyboardInformation("6", "^")]
        Six,
		
		/// <summary>Keyboard 7</summary>
        [XmlEnum("7")]
        [UserChoosable]
        [EnumDescription("7 / &")]
        [KeyboardInformation("7", "&")]
        Seven,
		
		/// <summary>Keyboard 8</summary>
        [XmlEnum("8")]
        [UserChoosable]
        [EnumDescription("8 / *")]
        [KeyboardInformation("8", "*")]
        Eigth,
		
		/// <summary>Keyboard 9</summary>
        [XmlEnum("9")]
        [UserChoosable]
        [EnumDescription("9 / (")]
        [KeyboardInformation("9", "(")]
        Nine,
		
		/// <summary>Keyboard `</summary>
        [XmlEnum("`")]
        [UserChoosable]
        [EnumDescription("` / ~")]
        [KeyboardInformation("`", "~")]
        ApostropheTilde,
		
		/// <summary>Keyboard -</summary>
        [XmlEnum("-")]
        [UserChoosable]
        [EnumDescription("- / _")]
        [KeyboardInformation("-", "_")]

        underscoreDash,
		
		/// <summary>Keyboard =</summary>
        [XmlEnum("=")]
        [UserChoosable]
        [EnumDescription("= / +")]
        [KeyboardInformation("=", "+")]
        EqualsPlus,
		
		/// <summary>Keyboard [</summary>
        [XmlEnum("[")]
        [UserChoosable]
        [EnumDescription("[ / {")]
        [KeyboardInformation("[", "{")]
        BracketsOpen,
		
		/// <summary>Keyboard ]</summary>
        [XmlEnum("]")]
        [UserChoosable]
        [EnumDescription("] / }")]
        [KeyboardInformation("]", "}")]
        BracketsClose,
		
		/// <summary>Keyboard \</summary>
        [XmlEnum("\\")]
        [UserChoosable]
        [EnumDescription("\\ / |")]
        [KeyboardInformation("\\", "|")]
        BackslashVertical,
		
		/// <summary>Keyboard ;</summary>
        [XmlEnum(";")]
        [UserChoosable]
        [EnumDescription("; / :")]
        [KeyboardInformation(";", ":")]
        Semicolon,
		
		/// <summary>Keyboard '</summary>
        [XmlEnum("'")]
        [UserChoosable]
        [EnumDescription("' / \"")]
        [KeyboardInformation("'", "\"")]
        Apostrophe,
		
		/// <summary>Keyboard ,</summary>
        [XmlEnum(",")]
        [UserChoosable]
        [EnumDescription(", / <")]
        [KeyboardInformation(",", "<")]
        Comma,
		
		/// <summary>Keyboard .</summary>
        [XmlEnum(".")]
        [UserChoosable]
        [EnumDescription(". / >")]
        [KeyboardInformation(".", ">")]
        Period,
		
		/// <summary>Keyboard /</summary>
        [XmlEnum("/")]
        [UserChoosable]
        [EnumDescription("/ / ?")]
        [KeyboardInformation("/", "?")]
        slashQuestionMark,

		/// <summary>Keyboard ~</summary>
        [XmlEnum("~")]
        [UserChoosable]
        [EnumDescription("~")]
        Tilde,
		
		/// <summary>Keyboard !</summary>
        [XmlEnum("!")]
        [UserChoosable]
        [EnumDescription("!")]
        ExclamationMark,
		
		/// <summary>Keyboard @</summary>
        [XmlEnum("@")]
        [UserChoosable]
        [EnumDescription("@")]
        At,
		
		/// <summary>Keyboard #</summary>
        [XmlEnum("#")]
        [UserChoosable]
        [EnumDescription("#")]
        Number,
		
		/// <summary>Keyboard $</summary>
        [XmlEnum("$")]
        [UserChoosable]
        [EnumDescription("$")]
        Dollar,
		
		/// <summary>Keyboard %</summary>
        [XmlEnum("%")]
        [UserChoosable]
        [EnumDescription("%")]
        Percent,
		
		/// <summary>Keyboard ^</summary>
        [XmlEnum("^")]
        [UserChoosable]
        [EnumDescription("^")]
        Caret,
		
		/// <summary>Keyboard &amp;</summary>
        [XmlEnum("&")]
        [UserChoosable]
        [EnumDescription("&")]
        Ampersand,
		
		/// <summary>Keyboard *</summary>
        [XmlEnum("*")]
        [UserChoosable]
        [EnumDescription("*")]
        Asterisk,
		
		/// <summary>Keyboard (</summary>
        [XmlEnum("(")]
        [UserChoosable]
        [EnumDescription("(")]
        RoundBracketOpen,
		
		/// <summary>Keyboard )</summary>
        [XmlEnum(")")]
        [UserChoosable]
        [EnumDescription(")")]
        RoundBracketClose,
		
		/// <summary>Keyboard +</summary>
        [XmlEnum("+")]
        [UserChoosable]
        [EnumDescription("+")]
        Plus,
		
		/// <summary>Keyboard :</summary>
        [XmlEnum(":")]
        [UserChoosable]
        [EnumDescription(":")]
        SemiColon,
		
		/// <summary>Keyboard &quot;</summary>
        [XmlEnum("\"")]
        [UserChoosable]
        [EnumDescription("\"")]
        QuotationMark,
		
		/// <summary>Keyboard &lt;</summary>
        [XmlEnum("<")]
        [UserChoosable]
        [EnumDescription("<")]
        LessThan,
		
		/// <summary>Keyboard &gt;</summary>
        [XmlEnum(">")]
        [UserChoosable]
        [EnumDescription(">")]
        GreaterThan,
		
		/// <summary>Keyboard ?</summary>
        [XmlEnum("?")]
        [UserChoosable]
        [EnumDescription("?")]
        QuestionMark,



		/// <summary>Keyboard aa</summary>
        [XmlEnum("aa")]
        [EnumDescription("aa")]
        AA,
		
		/// <summary>Keyboard ee</summary>
        [XmlEnum("ee")]
        [EnumDescription("ee")]
        EE,
		
		/// <summary>Keyboard oo</summary>
        [XmlEnum("oo")]
        [EnumDescription("oo")]
        OO,
		
		/// <summary>Keyboard uu</summary>
        [XmlEnum("uu")]
        [EnumDescription("uu")]
        UU,
		
		/// <summary>Keyboard ei</summary>
        [XmlEnum("ei")]
        [EnumDescription("ei")]
        EI,
		
		/// <summary>Keyboard ij</summary>
        [XmlEnum("ij")]
        [EnumDescription("ij")]
        IJ,
		
		/// <summary>Keyboard oe</summary>
        [XmlEnum("oe")]
        [EnumDescription("oe")]
        OE,
		
		/// <summary>Keyboard ui</summary>
        [XmlEnum("ui")]
        [EnumDescription("ui")]
        UI,
		
		/// <summary>Keyboard au</summary>
        [XmlEnum("au")]
        [EnumDescription("au")]
        AU,
		
		/// <summary>Keyboard ou</summary>
        [XmlEnum("ou")]
        [EnumDescription("ou")]
        OU,
		
		/// <summary>Keyboard ie</summary>
        [XmlEnum("ie")]
        [EnumDescription("ie")]
        IE,
		
		/// <summary>Keyboard ik</summary>
        [XmlEnum("ik")]
        [EnumDescription("ik")]
        IK,
		
		/// <summary>Keyboard eu</summary>
        [XmlEnum("eu")]
        [EnumDescription("eu")]
        EU,
		
		/// <summary>Keyboard 00</summary>
        [XmlEnum("00")]
        [EnumDescription("00")]
        ZEROZERO,





		/// <summary>Keyboard de</summary>
        [XmlEnum("de")]
        [EnumDescription("de")]
        DE,
		
		/// <summary>Keyboard het</summary>
        [XmlEnum("het")]
        [EnumDescription("het")]
        HET,
		
		/// <summary>Keyboard €</summary>
        [XmlEnum("€")]
        [UserChoosable]
        [EnumDescription("€")]
        Euro,
		
		/// <summary>Keyboard Shift</summary>
        [XmlEnum("Shift")]
        [UserChoosable]
        [EnumDescription("Shift")]
        Shift,
		
		/// <summary>Keyboard Space</summary>
        [XmlEnum("Space")]
        [UserChoosable]
        [EnumDescription("Spatie")]
        Space,
		
		/// <summary>Keyboard Backspace</summary>
        [XmlEnum("Backspace")]
        [UserChoosable]
        [EnumDescription("Backspace")]
        Backspace,
		
		/// <summary>Keyboard Enter</summary>
        [XmlEnum("Enter")]
        [UserChoosable]
        [EnumDescription("Enter")]
        Enter,
		
		/// <summary>Keyboard Delete</summary>
        [XmlEnum("Delete")]
        [UserChoosable]
        [EnumDescription("Delete")]
        Delete,








		/// <summary>Keyboard ArrowLeft</summary>
        [XmlEnum("ArrowLeft")]
        [UserChoosable]
        [EnumDescription("ArrowLeft")]
        ArrowLeft,
		
		/// <summary>Keyboard ArrowRight</summary>
        [XmlEnum("ArrowRight")]
        [UserChoosable]
        [EnumDescription("ArrowRight")]
        ArrowRight,
		
		/// <summary>Keyboard ArrowUp</summary>
        [XmlEnum("ArrowUp")]
        [UserChoosable]
        [EnumDescription("ArrowUp")]
        ArrowUp,
		
		/// <summary>Keyboard ArrowDown</summary>
        [XmlEnum("ArrowDown")]
        [UserChoosable]
        [EnumDescription("ArrowDown")]
        ArrowDown,
		
		/// <summary>Keyboard PageUp</summary>
        [XmlEnum("PageUp")]
        [UserChoosable]
        [EnumDescription("Page Up")]
        PageUp,
		
		/// <summary>Keyboard PageDown</summary>
        [XmlEnum("PageDown")]
        [UserChoosable]
        [EnumDescription("Page Down")]
        PageDown,
		
		/// <summary>Keyboard End</summary>
        [XmlEnum("End")]
        [UserChoosable]
        [EnumDescription("End")]
        End,
		
		/// <summary>Keyboard Home</summary>
        [XmlEnum("Home")]
        [UserChoosable]
        [EnumDescription("Home")]
        Home,
		
		/// <summary>Keyboard Insert</summary>
        [XmlEnum("Insert")]
        [UserChoosable]
        [EnumDescription("Insert")]
        Insert,




		/// <summary>Keyboard Tab</summary>
        [XmlEnum("Tab")]
        [UserChoosable]
        [EnumDescription("Tab")]
        Tab,
		
		/// <summary>Keyboard Esc</summary>
        [XmlEnum("Esc")]
        [UserChoosable]
        [EnumDescription("Esc")]
        Esc,
        
		/// <summary>Keyboard Keypad Add</summary>
        [XmlEnum("KeypadAdd")]
        [UserChoosable]
        [EnumDescription("Keypad Add")]
        KeypadAdd,
		
		/// <summary>Keyboard Keypad Subtract</summary>
        [XmlEnum("KeypadSubtract")]
        [UserChoosable]
        [EnumDescription("Keypad Subtract")]
        KeypadSubtract,
		
		/// <summary>Keyboard Keypad Multiply</summary>
        [XmlEnum("KeypadMultiply")]
        [UserChoosable]
        [EnumDescription("Keypad Multiply")]
        KeypadMultiply,
		
		/// <summary>Keyboard Keypad Divide</summary>
        [XmlEnum("KeypadDivide")]
        [UserChoosable]
        [EnumDescription("Keypad Divide")]
        KeypadDivide,
		
		/// <summary>Keyboard Help</summary>
        [XmlEnum("Help")]
        [UserChoosable]
        [EnumDescription("Help")]
        Help,
		
		/// <summary>Keyboard ShiftLock</summary>
        [XmlEnum("ShiftLock")]
        [UserChoosable]
        [EnumDescription("Shift Lock")]
        ShiftLcok,
		
		/// <summary>Keyboard Speak</summary>
        [XmlEnum("Speak")]
        [UserChoosable]
        [EnumDescription("Spreek")]
        Speak,





		/// <summary>Keyboard #224</summary>
        [XmlEnum("à")]
        [UserChoosable]
        [EnumDescription("à")]
        AGrave,
		
		/// <summary>Keyboard #232</summary>
        [XmlEnum("è")]
        [UserChoosable]
        [EnumDescription("è")]
        EGrave,
		
		/// <summary>Keyboard #236</summary>
        [XmlEnum("ì")]
        [UserChoosable]
        [EnumDescription("ì")]
        IGrave,
		
		/// <summary>Keyboard #242</summary>
        [XmlEnum("ò")]
        [UserChoosable]
        [EnumDescription("ò")]
        OGrave,
		
		/// <summary>Keyboard #249</summary>
        [XmlEnum("ù")]
        [UserChoosable]
        [EnumDescription("ù")]
        UGrave,
		
		/// <summary>Keyboard #225</summary>
        [XmlEnum("á")]
        [UserChoosable]
        [EnumDescription("á")]
        AAcute,
		
		/// <summary>Keyboard #233</summary>
        [XmlEnum("é")]
        [UserChoosable]
        [EnumDescription("é")]
        EAcute,
		
		/// <summary>Keyboard #237</summary>
        [XmlEnum("í")]
        [UserChoosable]
        [EnumDescription("í")]
        IAcute,
		
		/// <summary>Keyboard #243</summary>
        [XmlEnum("ó")]
        [UserChoosable]
        [EnumDescription("ó")]
        OAcute,
		
		/// <summary>Keyboard #250</summary>
        [XmlEnum("ú")]
        [UserChoosable]
        [EnumDescription("ú")]
        UAcute,
		
		/// <summary>Keyboard #253</summary>
        [XmlEnum("ý")]
        [UserChoosable]
        [EnumDescription("ý")]
        YAcute,
		
		/// <summary>Keyboard #226</summary>
        [XmlEnum("â")]
        [UserChoosable]
        [EnumDescription("â")]
        ACircumFlex,
		
		/// <summary>Keyboard #234</summary>
        [XmlEnum("ê")]
        [UserChoosable]
        [EnumDescription("ê")]
        ECircumFlex,
		
		/// <summary>Keyboard #238</summary>
        [XmlEnum("î")]
        [UserChoosable]
        [EnumDescription("î")]
        ICircumFlex,
		
		/// <summary>Keyboard #244</summary>
        [XmlEnum("ô")]
        [UserChoosable]
        [EnumDescription("ô")]
        OCircumFlex,
		
		/// <summary>Keyboard #251</summary>
        [XmlEnum("û")]
        [UserChoosable]
        [EnumDescription("û")]
        UCircumFlex,
		
		/// <summary>Keyboard #227</summary>
        [XmlEnum("ã")]
        [UserChoosable]
        [EnumDescription("ã")]
        ATilde,
		
		/// <summary>Keyboard #245</summary>
        [XmlEnum("õ")]
        [UserChoosable]
        [EnumDescription("õ")]
        OTilde,
		
		/// <summary>Keyboard #228</summary>
        [XmlEnum("ä")]
        [UserChoosable]
        [EnumDescription("ä")]
        AUmlaut,
		
		/// <summary>Keyboard #235</summary>
        [XmlEnum("ë")]
        [UserChoosable]
        [EnumDescription("ë")]
        EUmlaut,
		
		/// <summary>Keyboard #239</summary>
        [XmlEnum("ï")]
        [UserChoosable]
        [EnumDescription("ï")]
        IUmlaut,
		
		/// <summary>Keyboard #246</summary>
        [XmlEnum("ö")]
        [UserChoosable]
        [EnumDescription("ö")]
        OUmlaut,
		
		/// <summary>Keyboard #252</summary>
        [XmlEnum("ü")]
        [UserChoosable]
        [EnumDescription("ü")]
        UUmlaut,
		
		/// <summary>Keyboard #255</summary>
        [XmlEnum("ÿ")]
        [UserChoosable]
        [EnumDescription("ÿ")]
        YUmlaut,
		
		/// <summary>Keyboard #223</summary>
        [XmlEnum("ß")]
        [UserChoosable]
        [EnumDescription("ß")]
        RingelS,
		
		/// <summary>Keyboard #241</summary>
        [XmlEnum("ñ")]
        [UserChoosable]
        [EnumDescription("ñ")]
        Enje,
		
		/// <summary>Keyboard #305</summary>
        [XmlEnum("ı")]
        [UserChoosable]
        [EnumDescription("ı")]
        ITurk,
		
		/// <summary>Keyboard #231</summary>
        [XmlEnum("ç")]
        [UserChoosable]
        [EnumDescription("ç")]
        CTurk,
		
		/// <summary>Keyboard #287</summary>
        [XmlEnum("ğ")]
        [UserChoosable]
        [EnumDescription("ğ")]
        GTurk,
		
		/// <summary>Keyboard #351</summary>
        [XmlEnum("ş")]
        [UserChoosable]
        [EnumDescription("ş")]
        STurk,
		
		/// <summary>Keyboard #229</summary>
        [XmlEnum("å")]
        [UserChoosable]
        [EnumDescription("å")]
        AScan,
		
		/// <summary>Keyboard #230</summary>
        [XmlEnum("æ")]
        [UserChoosable]
        [EnumDescription("æ")]
        EScan,
		
		/// <summary>Keyboard #248</summary>
        [XmlEnum("ø")]
        [UserChoosable]
        [EnumDescription("ø")]
        OScan,
		
		/// <summary>Keyboard #241</summary>
        [XmlEnum("ñ")]
        [UserChoosable]
        [EnumDescription("ñ")]
        NScan,
    }
    /// <summary>
    /// Enumeration for the virtual keyboard rows, meaning which set of letters that need to appear.
    /// </summary>
    public enum KeyboardWordEnum
    {
        /// <summary>
        /// IK is the first member, so it has value 0. That makes it the value of any
        /// KeyboardWordEnum field or array element that is never assigned. Its XML text is the
        /// lowercase "ik". The KeyboardEnum member with the same text has value 75 and carries no
        /// UserChoosable attribute, while this one does.
        /// </summary>
        [XmlEnum("ik")]
        [UserChoosable]
        [EnumDescription("ik")]
        IK,

        /// <summary>
        /// HIJ is value 1 and has no counterpart in KeyboardEnum: looking up the text "hij" among
        /// KeyboardEnum's XmlEnum values finds nothing. Only entries whose text also appears there,
        /// such as "ik", "de" or "aa", have a same-text KeyboardEnum member.
        /// </summary>
        [XmlEnum("hij")]
        [UserChoosable]
        [EnumDescription("hij")]
        HIJ,

        /// <summary>
        /// ZIJ is value 2. Inserting a member above it would shift it to 3 and change every later
        /// number, which matters wherever these values are kept as integers. XML written through
        /// XmlSerializer keeps the text "zij" and is not affected by such a shift.
        /// </summary>
        [XmlEnum("zij")]
        [UserChoosable]
        [EnumDescription("zij")]
        ZIJ,

        /// <summary>
        /// JIJ, value 3, is written to XML as "jij". Renaming the C# member leaves existing XML
        /// readable. Changing the XmlEnum text instead makes XmlSerializer fail on stored documents
        /// that still hold "jij", because it no longer recognises that text.
        /// </summary>
        [XmlEnum("jij")]
        [UserChoosable]
        [EnumDescription("jij")]
        JIJ,

        /// <summary>
        /// WIJ, value 4, closes the run of four three-letter entries ending in "ij" (values 1 to 4)
        /// that exist only in this enum. "ik" at value 0 comes before them and is shared with
        /// KeyboardEnum.
        /// </summary>
        [XmlEnum("wij")]
        [UserChoosable]
        [EnumDescription("wij")]
        WIJ,

        /// <summary>
        /// DE is value 5 here but 78 in KeyboardEnum, where "de" appears without UserChoosable.
        /// Casting 5 to KeyboardEnum gives F, the sixth letter key, not the "de" entry, which is
        /// why these enums are paired by text.
        /// </summary>
        [XmlEnum("de")]
        [UserChoosable]
        [EnumDescription("de")]
        DE,

        /// <summary>
        /// HET is value 6. Its KeyboardEnum counterpart is 79, which is the last member of that
        /// enum without UserChoosable; every member declared after it there carries the attribute.
        /// In this enum all 21 members carry UserChoosable.
        /// </summary>
        [XmlEnum("het")]
        [UserChoosable]
        [EnumDescription("het")]
        HET,

        /// <summary>
        /// EEN, value 7, is the last entry found only in this enum. From value 8 to 18, every
        /// member has a same-text KeyboardEnum counterpart exactly 56 higher: aa is 8 here and 64
        /// there, and ie is 18 here and 74 there.
        /// </summary>
        [XmlEnum("een")]
        [UserChoosable]
        [EnumDescription("een")]
        EEN,

        /// <summary>
        /// AA, value 8, begins the block of letter groups shared with KeyboardEnum, where the same
        /// block starts at 64. In KeyboardEnum these groups lack UserChoosable, while every entry
        /// in this enum carries it.
        /// </summary>
        [XmlEnum("aa")]
        [UserChoosable]
        [EnumDescription("aa")]
        AA,

        /// <summary>
        /// EE is value 9. XmlEnum texts only need to be unique within one enum type, so "ee" here
        /// and "ee" on KeyboardEnum.EE do not clash. The declared type of the member being
        /// deserialized decides which enum the text "ee" is read into.
        /// </summary>
        [XmlEnum("ee")]
        [UserChoosable]
        [EnumDescription("ee")]
        EE,

        /// <summary>
        /// OO is value 10 here and 66 in KeyboardEnum. As for every member of this enum, its
        /// EnumDescription equals its XmlEnum text, so the shown text and the stored text are the
        /// same.
        /// </summary>
        [XmlEnum("oo")]
        [UserChoosable]
        [EnumDescription("oo")]
        OO,

        /// <summary>
        /// UU, value 11, completes the doubled vowels aa, ee, oo and uu at values 8 to 11. They are
        /// in the same order as KeyboardEnum's 64 to 67.
        /// </summary>
        [XmlEnum("uu")]
        [UserChoosable]
        [EnumDescription("uu")]
        UU,

        /// <summary>
        /// EI, value 12, starts the groups ei, ij, oe, ui, au, ou and ie. These keep KeyboardEnum's
        /// order and its offset of 56, so EI is 68 there.
        /// </summary>
        [XmlEnum("ei")]
        [UserChoosable]
        [EnumDescription("ei")]
        EI,

        /// <summary>
        /// IJ, value 13, holds the text "ij", which also ends the entries at values 1 to 4. Those
        /// are distinct members with their own numbers, and nothing in this enum links them to IJ.
        /// </summary>
        [XmlEnum("ij")]
        [UserChoosable]
        [EnumDescription("ij")]
        IJ,

        /// <summary>
        /// OE, value 14, is written to XML as "oe". Because XmlEnum replaces the member name in
        /// XML, a stored "OE" would not be read back as this value.
        /// </summary>
        [XmlEnum("oe")]
        [UserChoosable]
        [EnumDescription("oe")]
        OE,

        /// <summary>
        /// UI is value 15 here and 71 in KeyboardEnum. Its EnumDescription and XmlEnum are both
        /// "ui". Changing one without the other would make the shown text and the stored text
        /// differ, as Space already does in KeyboardEnum.
        /// </summary>
        [XmlEnum("ui")]
        [UserChoosable]
        [EnumDescription("ui")]
        UI,

        /// <summary>
        /// AU, value 16, has its same-text KeyboardEnum member at 72. These 21 members occupy
        /// values 0 to 20. C# still lets a KeyboardWordEnum variable hold any other integer, but
        /// such a value names no member here.
        /// </summary>
        [XmlEnum("au")]
        [UserChoosable]
        [EnumDescription("au")]
        AU,

        /// <summary>
        /// OU is value 17 here and 73 in KeyboardEnum. It is the second-to-last member of the
        /// shared block that keeps the offset of 56.
        /// </summary>
        [XmlEnum("ou")]
        [UserChoosable]
        [EnumDescription("ou")]
        OU,

        /// <summary>
        /// IE, value 18, is the last entry with the offset of 56; it is 74 in KeyboardEnum. After
        /// it the offset changes because KeyboardEnum places IK between IE and EU, while this enum
        /// places IK first, at 0.
        /// </summary>
        [XmlEnum("ie")]
        [UserChoosable]
        [EnumDescription("ie")]
        IE,

        /// <summary>
        /// EU is value 19 here and 76 in KeyboardEnum, an offset of 57, because KeyboardEnum's IK
        /// at 75 sits just before it.
        /// </summary>
        [XmlEnum("eu")]
        [UserChoosable]
        [EnumDescription("eu")]
        EU,

        /// <summary>
        /// ZEROZERO, value 20, is the highest value. Its XML text "00" is distinct from
        /// KeyboardEnum.Zero's "0", and it matches KeyboardEnum.ZEROZERO at 77. Adding members
        /// after it leaves every existing number unchanged, unlike inserting above it.
        /// </summary>
        [XmlEnum("00")]
        [UserChoosable]
        [EnumDescription("00")]
        ZEROZERO
    }
}
