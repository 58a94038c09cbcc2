/*
 * Enumerates keyboard keys, one member per key. Each member carries the XML name that
 * XmlSerializer writes and reads for it, and a description. Keys that produce a printable
 * character also carry a KeyboardInformation pair giving the character without and with Shift.
 * Regions group the members into letters, digits, punctuation and editing keys, function and
 * navigation keys, the keypad, power and menu, four variants of each modifier, media keys and an
 * Android home key. Every member except KeypadBackslashVertical and KeypadApplication is marked
 * UserChoosable.
 */
namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// No member has an explicit value, so each one's integer is its position: A is 0, Z is 25, One
    /// is 26, F1 is 53 and AndroidHome is 120. Inserting or removing a member anywhere before the
    /// end shifts every later integer and changes the meaning of any stored or cast numbers. XML
    /// output is unaffected, because it uses the XmlEnum names.
    /// </summary>
    public enum BluetoohKeyboard
    {
        #region [KEYS]

        #region "[Letters]"
        /// <summary>
        /// For letters the XML name is the upper-case letter and the description repeats it.
        /// KeyboardInformation pairs the lower-case form with the upper-case one, so A maps to "a"
        /// without Shift and "A" with it.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("A"), EnumDescription("A"), KeyboardInformation("a", "A"), UserChoosable]
        A,
        [System.Xml.Serialization.XmlEnumAttribute("B"), EnumDescription("B"), KeyboardInformation("b", "B"), UserChoosable]
        B,
        [System.Xml.Serialization.XmlEnumAttribute("C"), EnumDescription("C"), KeyboardInformation("c", "C"), UserChoosable]
        C,
        [System.Xml.Serialization.XmlEnumAttribute("D"), EnumDescription("D"), KeyboardInformation("d", "D"), UserChoosable]
        D,
        [System.Xml.Serialization.XmlEnumAttribute("E"), EnumDescription("E"), KeyboardInformation("e", "E"), UserChoosable]
        E,
        [System.Xml.Serialization.XmlEnumAttribute("F"), EnumDescription("F"), KeyboardInformation("f", "F"), UserChoosable]
        F,
        [System.Xml.Serialization.XmlEnumAttribute("G"), EnumDescription("G"), KeyboardInformation("g", "G"), UserChoosable]
        G,
        [System.Xml.Serialization.XmlEnumAttribute("H"), EnumDescription("H"), KeyboardInformation("h", "H"), UserChoosable]
        H,
        [System.Xml.Serialization.XmlEnumAttribute("I"), EnumDescription("I"), KeyboardInformation("i", "I"), UserChoosable]
        I,
        [System.Xml.Serialization.XmlEnumAttribute("J"), EnumDescription("J"), KeyboardInformation("j", "J"), UserChoosable]
        J,
        [System.Xml.Serialization.XmlEnumAttribute("K"), EnumDescription("K"), KeyboardInformation("k", "K"), UserChoosable]
        K,
        [System.Xml.Serialization.XmlEnumAttribute("L"), EnumDescription("L"), KeyboardInformation("l", "L"), UserChoosable]
        L,
        [System.Xml.Serialization.XmlEnumAttribute("M"), EnumDescription("M"), KeyboardInformation("m", "M"), UserChoosable]
        M,
        [System.Xml.Serialization.XmlEnumAttribute("N"), EnumDescription("N"), KeyboardInformation("n", "N"), UserChoosable]
        N,
        [System.Xml.Serialization.XmlEnumAttribute("O"), EnumDescription("O"), KeyboardInformation("o", "O"), UserChoosable]
        O,
        [System.Xml.Serialization.XmlEnumAttribute("P"), EnumDescription("P"), KeyboardInformation("p", "P"), UserChoosable]
        P,
        [System.Xml.Serialization.XmlEnumAttribute("Q"), EnumDescription("Q"), KeyboardInformation("q", "Q"), UserChoosable]
        Q,
        [System.Xml.Serialization.XmlEnumAttribute("R"), EnumDescription("R"), KeyboardInformation("r", "R"), UserChoosable]
        R,
        [System.Xml.Serialization.XmlEnumAttribute("S"), EnumDescription("S"), KeyboardInformation("s", "S"), UserChoosable]
        S,
        [System.Xml.Serialization.XmlEnumAttribute("T"), EnumDescription("T"), KeyboardInformation("t", "T"), UserChoosable]
        T,
        [System.Xml.Serialization.XmlEnumAttribute("U"), EnumDescription("U"), KeyboardInformation("u", "U"), UserChoosable]
        U,
        [System.Xml.Serialization.XmlEnumAttribute("V"), EnumDescription("V"), KeyboardInformation("v", "V"), UserChoosable]
        V,
        [System.Xml.Serialization.XmlEnumAttribute("W"), EnumDescription("W"), KeyboardInformation("w", "W"), UserChoosable]
        W,
        [System.Xml.Serialization.XmlEnumAttribute("X"), EnumDescription("X"), KeyboardInformation("x", "X"), UserChoosable]
        X,
        [System.Xml.Serialization.XmlEnumAttribute("Y"), EnumDescription("Y"), KeyboardInformation("y", "Y"), UserChoosable]
        Y,
        [System.Xml.Serialization.XmlEnumAttribute("Z"), EnumDescription("Z"), KeyboardInformation("z", "Z"), UserChoosable]
        Z,
        #endregion


        #region "[Numbers]"
        /// <summary>
        /// Digit keys use the digit itself as XML name while the member is spelled out, so One
        /// serialises as "1" and "1" reads back as One, value 26. The description shows both
        /// characters split by a bar, "1 | !", and KeyboardInformation holds the same pair.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("1"), EnumDescription("1 | !"), KeyboardInformation("1", "!"), UserChoosable]
        One,
        [System.Xml.Serialization.XmlEnumAttribute("2"), EnumDescription("2 | @"), KeyboardInformation("2", "@"), UserChoosable]
        Two,
        [System.Xml.Serialization.XmlEnumAttribute("3"), EnumDescription("3 | #"), KeyboardInformation("3", "#"), UserChoosable]
        Three,
        [System.Xml.Serialization.XmlEnumAttribute("4"), EnumDescription("4 | $"), KeyboardInformation("4", "$"), UserChoosable]
        Four,
        [System.Xml.Serialization.XmlEnumAttribute("5"), EnumDescription("5 | %"), KeyboardInformation("5", "%"), UserChoosable]
        Five,
        [System.Xml.Serialization.XmlEnumAttribute("6"), EnumDescription("6 | ^"), KeyboardInformation("6", "^"), UserChoosable]
        Six,
        [System.Xml.Serialization.XmlEnumAttribute("7"), EnumDescription("7 | &"), KeyboardInformation("7", "&"), UserChoosable]
        Seven,
        [System.Xml.Serialization.XmlEnumAttribute("8"), EnumDescription("8 | *"), KeyboardInformation("8", "*"), UserChoosable]
        Eigth,
        [System.Xml.Serialization.XmlEnumAttribute("9"), EnumDescription("9 | ("), KeyboardInformation("9", "("), UserChoosable]
        Nine,
        /// <summary>
        /// Zero is declared after Nine, so its integer is 35, the highest digit value rather than
        /// the lowest. Converting a digit by offset from One works for 1 to 9 only.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("0"), EnumDescription("0 | )"), KeyboardInformation("0", ")"), UserChoosable]
        Zero,
        #endregion


        #region "[Main Special characters]"
        /// <summary>
        /// Enter, Esc, Backspace, Tab and Space carry no KeyboardInformation, unlike the
        /// punctuation members after them, so no character pair can be read for these five.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Enter"), EnumDescription("Enter toets"), UserChoosable]
        Enter,
        [System.Xml.Serialization.XmlEnumAttribute("Esc"), EnumDescription("Esc toets"), UserChoosable]
        Esc,
        [System.Xml.Serialization.XmlEnumAttribute("Backspace"), EnumDescription("Backspace toets"), UserChoosable]
        Backspace,
        [System.Xml.Serialization.XmlEnumAttribute("Tab"), EnumDescription("Tab toets"), UserChoosable]
        Tab,
        [System.Xml.Serialization.XmlEnumAttribute("Space"), EnumDescription("Spatie toets"), UserChoosable]
        Space,
        /// <summary>
        /// From underscoreDash to slashQuestionMark each member is one key with two characters. The
        /// XML name is the member name, and the description and KeyboardInformation give the
        /// unshifted and shifted character, for example "-" and "_".
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("underscoreDash"), EnumDescription("- | _"), KeyboardInformation("-", "_"), UserChoosable]
        underscoreDash,
        /// <summary>
        /// Is is the key giving "=" and "+", and its XML name is the same short word. A renamed
        /// member must keep that attribute string to keep reading XML that used it.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Is"), EnumDescription("= | +"), KeyboardInformation("=", "+"), UserChoosable]
        Is,
        [System.Xml.Serialization.XmlEnumAttribute("BracketsOpen"), EnumDescription("[ | {"), KeyboardInformation("[", "{"), UserChoosable]
        BracketsOpen,
        [System.Xml.Serialization.XmlEnumAttribute("BracketsClose"), EnumDescription("] | }"), KeyboardInformation("]", "}"), UserChoosable]
        BracketsClose,
        /// <summary>
        /// The doubled backslash is a C# escape: the description text is one backslash, " | " and a
        /// bar, and the KeyboardInformation pair is one backslash and "|".
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("BackslashVertical"), EnumDescription("\\ | |"), KeyboardInformation("\\", "|"), UserChoosable]
        BackslashVertical,
        [System.Xml.Serialization.XmlEnumAttribute("SemiColon"), EnumDescription("; | :"), KeyboardInformation(";", ":"), UserChoosable]
        SemiColon,
        /// <summary>
        /// The escaped quote makes the shifted character a single double quote, so the pair is an
        /// apostrophe and a double quote.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Quotationmarks"), EnumDescription("' | \""), KeyboardInformation("'", "\""), UserChoosable]
        Quotationmarks,
        [System.Xml.Serialization.XmlEnumAttribute("ApostropheTilde"), EnumDescription("` | ~"), KeyboardInformation("`", "~"), UserChoosable]
        ApostropheTilde,
        [System.Xml.Serialization.XmlEnumAttribute("Comma"), EnumDescription(", | <"), KeyboardInformation(",", "<"), UserChoosable]
        Comma,
        [System.Xml.Serialization.XmlEnumAttribute("Period"), EnumDescription(". | >"), KeyboardInformation(".", ">"), UserChoosable]
        Period,
        [System.Xml.Serialization.XmlEnumAttribute("slashQuestionMark"), EnumDescription("/ | ?"), KeyboardInformation("/", "?"), UserChoosable]
        slashQuestionMark,
        #endregion


        #region "[Function keys]"
        /// <summary>
        /// The function and navigation keys have no KeyboardInformation, only an XML name matching
        /// the member and a description. CapsLock opens the region at value 52 and NumLock closes
        /// it at 78.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("CapsLock"), EnumDescription("CapsLock toets"), UserChoosable]
        CapsLock,
        /// <summary>
        /// F1 to F12 take the consecutive values 53 to 64, so F1 plus n minus 1 gives Fn for n from
        /// 1 to 12, as long as nothing is inserted between them.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("F1"), EnumDescription("Functie toets F1"), UserChoosable]
        F1,
        [System.Xml.Serialization.XmlEnumAttribute("F2"), EnumDescription("Functie toets F2"), UserChoosable]
        F2,
        [System.Xml.Serialization.XmlEnumAttribute("F3"), EnumDescription("Functie toets F3"), UserChoosable]
        F3,
        [System.Xml.Serialization.XmlEnumAttribute("F4"), EnumDescription("Functie toets F4"), UserChoosable]
        F4,
        [System.Xml.Serialization.XmlEnumAttribute("F5"), EnumDescription("Functie toets F5"), UserChoosable]
        F5,
        [System.Xml.Serialization.XmlEnumAttribute("F6"), EnumDescription("Functie toets F6"), UserChoosable]
        F6,
        [System.Xml.Serialization.XmlEnumAttribute("F7"), EnumDescription("Functie toets F7"), UserChoosable]
        F7,
        [System.Xml.Serialization.XmlEnumAttribute("F8"), EnumDescription("Functie toets F8"), UserChoosable]
        F8,
        [System.Xml.Serialization.XmlEnumAttribute("F9"), EnumDescription("Functie toets F9"), UserChoosable]
        F9,
        [System.Xml.Serialization.XmlEnumAttribute("F10"), EnumDescription("Functie toets F10"), UserChoosable]
        F10,
        [System.Xml.Serialization.XmlEnumAttribute("F11"), EnumDescription("Functie toets F11"), UserChoosable]
        F11,
        [System.Xml.Serialization.XmlEnumAttribute("F12"), EnumDescription("Functie toets F12"), UserChoosable]
        F12,
        [System.Xml.Serialization.XmlEnumAttribute("Printscreen"), EnumDescription("Printscreen toets"), UserChoosable]
        Printscreen,
        [System.Xml.Serialization.XmlEnumAttribute("ScrollLock"), EnumDescription("Scroll Lock toets"), UserChoosable]
        ScrollLock,
        [System.Xml.Serialization.XmlEnumAttribute("Break"), EnumDescription("Pauze Break"), UserChoosable]
        Break,
        [System.Xml.Serialization.XmlEnumAttribute("Insert"), EnumDescription("Insert toets"), UserChoosable]
        Insert,
        [System.Xml.Serialization.XmlEnumAttribute("Home"), EnumDescription("Home toets"), UserChoosable]
        Home,
        [System.Xml.Serialization.XmlEnumAttribute("PageUp"), EnumDescription("Page Up"), UserChoosable]
        PageUp,
        [System.Xml.Serialization.XmlEnumAttribute("Delete"), EnumDescription("Delete toets"), UserChoosable]
        Delete,
        [System.Xml.Serialization.XmlEnumAttribute("End"), EnumDescription("End toets"), UserChoosable]
        End,
        [System.Xml.Serialization.XmlEnumAttribute("PageDown"), EnumDescription("Page Down"), UserChoosable]
        PageDown,
        /// <summary>
        /// The arrows are declared right, left, down, up, taking values 74 to 77 in that order.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("ArrowRight"), EnumDescription("Pijltje naar rechts"), UserChoosable]
        ArrowRight,
        [System.Xml.Serialization.XmlEnumAttribute("ArrowLeft"), EnumDescription("Pijltje naar links"), UserChoosable]
        ArrowLeft,
        [System.Xml.Serialization.XmlEnumAttribute("ArrowDown"), EnumDescription("Pijltje omlaag"), UserChoosable]
        ArrowDown,
        [System.Xml.Serialization.XmlEnumAttribute("ArrowUp"), EnumDescription("Pijltje omhoog"), UserChoosable]
        ArrowUp,
        [System.Xml.Serialization.XmlEnumAttribute("NumLock"), EnumDescription("NumLock toets"), UserChoosable]
        NumLock,
        #endregion


        #region "[Keypad keys]"
        /// <summary>
        /// Keypad operators and digits are members separate from the main-row keys, with their own
        /// XML names and no character pair; KeypadDivide starts at 79.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("KeypadDivide"), EnumDescription("Keypad /"), UserChoosable]
        KeypadDivide,
        [System.Xml.Serialization.XmlEnumAttribute("KeypadMultiply"), EnumDescription("Keypad *"), UserChoosable]
        KeypadMultiply,
        [System.Xml.Serialization.XmlEnumAttribute("KeypadSubtract"), EnumDescription("Keypad -"), UserChoosable]
        KeypadSubtract,
        [System.Xml.Serialization.XmlEnumAttribute("KeypadAdd"), EnumDescription("Keypad +"), UserChoosable]
        KeypadAdd,
        /// <summary>
        /// Keypad digits are declared 1 to 9 and then 0, values 83 to 92. Each description also
        /// names the navigation function the same key has, for example Keypad 1 with End.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Keypad1"), EnumDescription("Keypad 1 en End"), UserChoosable]
        Keypad1,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad2"), EnumDescription("Keypad 2 en Pijltje omlaag"), UserChoosable]
        Keypad2,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad3"), EnumDescription("Keypad 3 en Page Down"), UserChoosable]
        Keypad3,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad4"), EnumDescription("Keypad 4 en Pijltje naar links"), UserChoosable]
        Keypad4,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad5"), EnumDescription("Keypad 5"), UserChoosable]
        Keypad5,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad6"), EnumDescription("Keypad 6 en Pijltje naar rechts"), UserChoosable]
        Keypad6,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad7"), EnumDescription("Keypad 7 en Home toest"), UserChoosable]
        Keypad7,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad8"), EnumDescription("Keypad 8 en Pijltje omhoog"), UserChoosable]
        Keypad8,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad9"), EnumDescription("Keypad 9 en Page Up"), UserChoosable]
        Keypad9,
        [System.Xml.Serialization.XmlEnumAttribute("Keypad0"), EnumDescription("Keypad 0 en Insert Toest"), UserChoosable]
        Keypad0,
        /// <summary>
        /// This member and the next are the only ones without UserChoosable. They still take values
        /// 93 and 94, so Power follows at 95.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("KeypadBackslashVertical"), EnumDescription("Keypad \\")]
        KeypadBackslashVertical,
        [System.Xml.Serialization.XmlEnumAttribute("KeypadApplication"), EnumDescription("Keypad ??")]
        KeypadApplication,
        #endregion


        #region "[System Control Keys]"
        /// <summary>
        /// Power and Menu each fill a region of their own, at values 95 and 96.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Power"), EnumDescription("Power toest"), UserChoosable]
        Power,
        #endregion


        #region "[General Purpose Keys]"
        [System.Xml.Serialization.XmlEnumAttribute("Menu"), EnumDescription("menu toets"), UserChoosable]
        Menu,
        #endregion


        #region "[Shift-LevelFunction]"
        /// <summary>
        /// Each modifier, Shift, Ctrl, Alt and CMD, has four members in the same order, as their
        /// descriptions say: one-time, toggle, lock off, lock on. A member's value is 97 plus four
        /// times the modifier index plus the variant index; for example AltOff = 97 + 8 + 2 = 107.
        /// Keeping this block of sixteen in its order keeps that arithmetic valid.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Shift1"), EnumDescription("Shift 1x"), UserChoosable]
        Shift1,
        /// <summary>
        /// The plain names Shift, Ctrl, Alt and CMD are the toggle variant, not the one-time one;
        /// the one-time variant has the 1 suffix.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Shift"), EnumDescription("Shift toggle toets"), UserChoosable]
        Shift,
        [System.Xml.Serialization.XmlEnumAttribute("ShiftOff"), EnumDescription("Shift toets uit (Lock)"), UserChoosable]
        ShiftOff,
        [System.Xml.Serialization.XmlEnumAttribute("ShiftOn"), EnumDescription("Shift Toets aan (Lock)"), UserChoosable]
        ShiftOn,
        [System.Xml.Serialization.XmlEnumAttribute("Ctrl1"), EnumDescription("Ctrl 1x"), UserChoosable]
        Ctrl1,
        [System.Xml.Serialization.XmlEnumAttribute("Ctrl"), EnumDescription("Ctrl toggle toets"), UserChoosable]
        Ctrl,
        [System.Xml.Serialization.XmlEnumAttribute("CtrlOff"), EnumDescription("Ctrl toggle uit (Lock)"), UserChoosable]
        CtrlOff,
        [System.Xml.Serialization.XmlEnumAttribute("CtrlOn"), EnumDescription("Ctrl toggle aan (Lock)"), UserChoosable]
        CtrlOn,
        [System.Xml.Serialization.XmlEnumAttribute("Alt1"), EnumDescription("Alt 1x"), UserChoosable]
        Alt1,
        [System.Xml.Serialization.XmlEnumAttribute("Alt"), EnumDescription("Alt toggle toets"), UserChoosable]
        Alt,
        [System.Xml.Serialization.XmlEnumAttribute("AltOff"), EnumDescription("Alt toggle uit (Lock)"), UserChoosable]
        AltOff,
        [System.Xml.Serialization.XmlEnumAttribute("AltOn"), EnumDescription("Alt toggle aan (Lock)"), UserChoosable]
        AltOn,
        /// <summary>
        /// CMD is described as the Windows key; its XML names CMD1, CMD, CMDOff and CMDOn match the
        /// member names.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("CMD1"), EnumDescription("CMD (Windows) 1x"), UserChoosable]
        CMD1,
        [System.Xml.Serialization.XmlEnumAttribute("CMD"), EnumDescription("CMD (Windows) toggle toets"), UserChoosable]
        CMD,
        [System.Xml.Serialization.XmlEnumAttribute("CMDOff"), EnumDescription("CMD (Windows) toggle uit (Lock)"), UserChoosable]
        CMDOff,
        [System.Xml.Serialization.XmlEnumAttribute("CMDOn"), EnumDescription("CMD (Windows) toggle aan (Lock)"), UserChoosable]
        CMDOn,
        #endregion

        #region "[ProLite]"
        /// <summary>
        /// In this region the XML names differ from the member names. soundMute is written as
        /// SoundMute with a capital S, and XmlSerializer matches names with case, so only
        /// "SoundMute" reads back as soundMute.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("SoundMute"), EnumDescription("Volume mute"), UserChoosable]
        soundMute,
        [System.Xml.Serialization.XmlEnumAttribute("SoundIncrease"), EnumDescription("Volume Omhoog"), UserChoosable]
        soundIncrease,
        [System.Xml.Serialization.XmlEnumAttribute("SoundDecrease"), EnumDescription("Volume omlaag"), UserChoosable]
        soundDecrease,
        /// <summary>
        /// This XML name contains spaces, "Scan next track". XmlSerializer writes it as given, so
        /// the whole string, spaces included, must stay unchanged for existing XML to read back as
        /// ScanNextTrack.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Scan next track"), EnumDescription("Volgende Nummer"), UserChoosable]
        ScanNextTrack,
        [System.Xml.Serialization.XmlEnumAttribute("Scan previous track"), EnumDescription("Vorige Nummer"), UserChoosable]
        ScanPreviousTrack,
        /// <summary>
        /// PlayPauze is stored in XML as "Play Pauze" with a space. Stop, value 119, is the only
        /// member in this region whose XML name equals its member name.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Play Pauze"), EnumDescription("Play/Pauze"), UserChoosable]
        PlayPauze,
        [System.Xml.Serialization.XmlEnumAttribute("Stop"), EnumDescription("Stop"), UserChoosable]
        Stop,
        #endregion

        #region "[AndroidKeyboard]"
        /// <summary>
        /// AndroidHome is the last member, at value 120, and serialises as "Android Home" with a
        /// space. New keys added after it leave every existing integer unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("Android Home"), EnumDescription("Android Home"), UserChoosable]
        AndroidHome,
        #endregion

        #endregion
    }
}
