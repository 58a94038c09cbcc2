/*
 * Enumerates 111 keyboard keys and key actions, from letters and digits through punctuation,
 * navigation, modifier, keypad and function keys to standby and volume actions. Each member
 * carries an XmlEnum name that XML serialization writes in place of the member name, an
 * EnumDescription with display text, and the UserChoosable marker. The printable keys also carry a
 * KeyboardInformation pair giving the unshifted and the shifted character. Numeric values are
 * explicit and run without gaps from 0 to 110, so the members map one to one onto that range.
 * Display texts of the non-printable keys are in Dutch.
 */
namespace AltaNex.NET.DataStructure
{
    using System.Xml.Serialization;
    using AltaNex.NET;

    /// <summary>
    /// XmlSerializer matches these values by their XmlEnum text, not by member name or number.
    /// Renaming a member therefore keeps saved XML readable as long as its XmlEnum string stays the
    /// same. Changing an XmlEnum string makes values already written under the old text unreadable.
    /// </summary>
    public enum irPCLinkKeyboard
    {
        /// <summary>
        /// Letters A to Z take values 0 to 25 in alphabetical order. In each KeyboardInformation
        /// pair the first argument is the character typed without Shift and the second is the
        /// character typed with it, as "a" then "A".
        /// </summary>
        [XmlEnum("A"), EnumDescription("A"), UserChoosable, KeyboardInformation("a", "A")]
        A = 0,
        [XmlEnum("B"), EnumDescription("B"), UserChoosable, KeyboardInformation("b", "B")]
        B = 1,
        [XmlEnum("C"), EnumDescription("C"), UserChoosable, KeyboardInformation("c", "C")]
        C = 2,
        [XmlEnum("D"), EnumDescription("D"), UserChoosable, KeyboardInformation("d", "D")]
        D = 3,
        [XmlEnum("E"), EnumDescription("E"), UserChoosable, KeyboardInformation("e", "E")]
        E = 4,
        [XmlEnum("F"), EnumDescription("F"), UserChoosable, KeyboardInformation("f", "F")]
        F = 5,
        [XmlEnum("G"), EnumDescription("G"), UserChoosable, KeyboardInformation("g", "G")]
        G = 6,
        [XmlEnum("H"), EnumDescription("H"), UserChoosable, KeyboardInformation("h", "H")]
        H = 7,
        [XmlEnum("I"), EnumDescription("I"), UserChoosable, KeyboardInformation("i", "I")]
        I = 8,
        [XmlEnum("J"), EnumDescription("J"), UserChoosable, KeyboardInformation("j", "J")]
        J = 9,
        [XmlEnum("K"), EnumDescription("K"), UserChoosable, KeyboardInformation("k", "K")]
        K = 10,
        [XmlEnum("L"), EnumDescription("L"), UserChoosable, KeyboardInformation("l", "L")]
        L = 11,
        [XmlEnum("M"), EnumDescription("M"), UserChoosable, KeyboardInformation("m", "M")]
        M = 12,
        [XmlEnum("N"), EnumDescription("N"), UserChoosable, KeyboardInformation("n", "N")]
        N = 13,
        [XmlEnum("O"), EnumDescription("O"), UserChoosable, KeyboardInformation("o", "O")]
        O = 14,
        [XmlEnum("P"), EnumDescription("P"), UserChoosable, KeyboardInformation("p", "P")]
        P = 15,
        /// <summary>
        /// From Q on, the literals switch to hexadecimal, but the sequence continues unbroken: 0x10
        /// is 16, one past P at 15. Decimal literals placed among them, such as U = 20 (0x13 + 1)
        /// or BackslashVertical = 40, land exactly where the count expects them.
        /// </summary>
        [XmlEnum("Q"), EnumDescription("Q"), UserChoosable, KeyboardInformation("q", "Q")]
        Q = 0x10,
        [XmlEnum("R"), EnumDescription("R"), UserChoosable, KeyboardInformation("r", "R")]
        R = 0x11,
        [XmlEnum("S"), EnumDescription("S"), UserChoosable, KeyboardInformation("s", "S")]
        S = 0x12,
        [XmlEnum("T"), EnumDescription("T"), UserChoosable, KeyboardInformation("t", "T")]
        T = 0x13,
        [XmlEnum("U"), EnumDescription("U"), UserChoosable, KeyboardInformation("u", "U")]
        U = 20,
        [XmlEnum("V"), EnumDescription("V"), UserChoosable, KeyboardInformation("v", "V")]
        V = 0x15,
        [XmlEnum("W"), EnumDescription("W"), UserChoosable, KeyboardInformation("w", "W")]
        W = 0x16,
        [XmlEnum("X"), EnumDescription("X"), UserChoosable, KeyboardInformation("x", "X")]
        X = 0x17,
        [XmlEnum("Y"), EnumDescription("Y"), UserChoosable, KeyboardInformation("y", "Y")]
        Y = 0x18,
        [XmlEnum("Z"), EnumDescription("Z"), UserChoosable, KeyboardInformation("z", "Z")]
        Z = 0x19,
        /// <summary>
        /// Digit members are spelled out as words because a C# identifier cannot begin with a
        /// digit, while their XmlEnum names are the bare digits "0" to "9". Their values run from
        /// 0x1a (26) for Zero to 0x23 (35) for Nine. The shifted characters follow the US layout,
        /// so 2 pairs with @ and 6 with ^.
        /// </summary>
        [XmlEnum("0"), EnumDescription("0 | !"), UserChoosable, KeyboardInformation("0", "!")]
        Zero = 0x1a,
        [XmlEnum("1"), EnumDescription("1 | @"), UserChoosable, KeyboardInformation("1", "@")]
        One = 0x1b,
        [XmlEnum("2"), EnumDescription("2 | #"), UserChoosable, KeyboardInformation("2", "#")]
        Two = 0x1c,
        [XmlEnum("3"), EnumDescription("3 | $"), UserChoosable, KeyboardInformation("3", "$")]
        Three = 0x1d,
        [XmlEnum("4"), EnumDescription("4 | %"), UserChoosable, KeyboardInformation("4", "%")]
        Four = 30,
        [XmlEnum("5"), EnumDescription("5 | ^"), UserChoosable, KeyboardInformation("5", "^")]
        Five = 0x1f,
        [XmlEnum("6"), EnumDescription("6 | &"), UserChoosable, KeyboardInformation("6", "&")]
        Six = 0x20,
        [XmlEnum("7"), EnumDescription("7 | *"), UserChoosable, KeyboardInformation("7", "*")]
        Seven = 0x21,
        [XmlEnum("8"), EnumDescription("8 | ("), UserChoosable, KeyboardInformation("8", "(")]
        Eigth = 0x22,
        [XmlEnum("9"), EnumDescription("9 | )"), UserChoosable, KeyboardInformation("9", ")")]
        Nine = 0x23,
        /// <summary>
        /// Punctuation keys take values 36 to 46 and keep the same two-character scheme. The
        /// description joins both characters with " | ", and KeyboardInformation lists the
        /// unshifted character first, as "`" then "~".
        /// </summary>
        [XmlEnum("ApostropheTilde"), EnumDescription("` | ~"), UserChoosable, KeyboardInformation("`", "~")]
        ApostropheTilde = 0x24,
        [XmlEnum("underscoreDash"), EnumDescription("- | _"), UserChoosable, KeyboardInformation("-", "_")]
        underscoreDash = 0x25,
        [XmlEnum("BracketsOpen"), EnumDescription("[ | {"), UserChoosable, KeyboardInformation("[", "{")]
        BracketsOpen = 0x26,
        [XmlEnum("BracketsClose"), EnumDescription("] | }"), UserChoosable, KeyboardInformation("]", "}")]
        BracketsClose = 0x27,
        /// <summary>
        /// Verbatim strings let the single backslash be written as @"\". The description @"\ | |"
        /// ends with the shifted vertical bar, so that character looks the same as the separator
        /// before it.
        /// </summary>
        [XmlEnum("BackslashVertical"), EnumDescription(@"\ | |"), UserChoosable, KeyboardInformation(@"\", "|")]
        BackslashVertical = 40,
        [XmlEnum("slashQuestionMark"), EnumDescription(@"/ | ?"), UserChoosable, KeyboardInformation(@"/", "?")]
        slashQuestionMark = 0x29,
        [XmlEnum("SemiColon"), EnumDescription("; | :"), UserChoosable, KeyboardInformation(";", ":")]
        SemiColon = 0x2a,
        /// <summary>
        /// The shifted character here is a double quote, escaped as \" inside the regular string
        /// literals.
        /// </summary>
        [XmlEnum("Quotationmarks"), EnumDescription("' | \""), UserChoosable, KeyboardInformation("'", "\"")]
        Quotationmarks = 0x2b,
        [XmlEnum("Comma"), EnumDescription(", | <"), UserChoosable, KeyboardInformation(",", "<")]
        Comma = 0x2c,
        [XmlEnum("Period"), EnumDescription(". | >"), UserChoosable, KeyboardInformation(".", ">")]
        Period = 0x2d,
        /// <summary>
        /// Member Is stands for the equals key. Its XmlEnum text is "Is", so that word, not "=", is
        /// what appears in XML.
        /// </summary>
        [XmlEnum("Is"), EnumDescription("= | +"), UserChoosable, KeyboardInformation("=", "+")]
        Is = 0x2e,
        /// <summary>
        /// From Space at 47 onward no member carries KeyboardInformation, because these keys have
        /// no unshifted and shifted character pair. Only the XmlEnum name and the Dutch description
        /// identify them.
        /// </summary>
        [XmlEnum("Space"), EnumDescription("Spatie toets"), UserChoosable]
        Space = 0x2f,
        [XmlEnum("Backspace"), EnumDescription("Backspace toets"), UserChoosable]
        Backspace = 0x30,
        [XmlEnum("Enter"), EnumDescription("Enter toets"), UserChoosable]
        Enter = 0x31,
        [XmlEnum("Delete"), EnumDescription("Delete toets"), UserChoosable]
        Delete = 50,
        [XmlEnum("ArrowLeft"), EnumDescription("Pijltje naar links"), UserChoosable]
        ArrowLeft = 0x33,
        [XmlEnum("ArrowRight"), EnumDescription("Pijltje naar rechts"), UserChoosable]
        ArrowRight = 0x34,
        [XmlEnum("ArrowUp"), EnumDescription("Pijltje omhoog"), UserChoosable]
        ArrowUp = 0x35,
        [XmlEnum("ArrowDown"), EnumDescription("Pijltje omlaag"), UserChoosable]
        ArrowDown = 0x36,
        [XmlEnum("PageUp"), EnumDescription("Page Up"), UserChoosable]
        PageUp = 0x37,
        [XmlEnum("PageDown"), EnumDescription("Page Down"), UserChoosable]
        PageDown = 0x38,
        [XmlEnum("End"), EnumDescription("End toets"), UserChoosable]
        End = 0x39,
        [XmlEnum("Home"), EnumDescription("Home toets"), UserChoosable]
        Home = 0x3a,
        [XmlEnum("Insert"), EnumDescription("Insert toets"), UserChoosable]
        Insert = 0x3b,
        [XmlEnum("Tab"), EnumDescription("Tab toets"), UserChoosable]
        Tab = 60,
        [XmlEnum("Esc"), EnumDescription("Esc toets"), UserChoosable]
        Esc = 0x3d,
        [XmlEnum("Menu"), EnumDescription("menu toets"), UserChoosable]
        Menu = 0x3e,
        [XmlEnum("Printscreen"), EnumDescription("Printscreen toets"), UserChoosable]
        Printscreen = 0x3f,
        /// <summary>
        /// Shift, Ctrl, Alt and CMD each come as three consecutive members: a toggle, then an
        /// explicit off, then an explicit on, as their descriptions state. For Shift these are 64,
        /// 65 and 66; for CMD they are 73, 74 and 75.
        /// </summary>
        [XmlEnum("Shift"), EnumDescription("Shift toggle toets"), UserChoosable]
        Shift = 0x40,
        [XmlEnum("ShiftOff"), EnumDescription("Shift toets uit (Lock)"), UserChoosable]
        ShiftOff = 0x41,
        [XmlEnum("ShiftOn"), EnumDescription("Shift Toets aan (Lock)"), UserChoosable]
        ShiftOn = 0x42,
        [XmlEnum("Ctrl"), EnumDescription("Ctrl toggle toets"), UserChoosable]
        Ctrl = 0x43,
        [XmlEnum("CtrlOff"), EnumDescription("Ctrl toggle uit (Lock)"), UserChoosable]
        CtrlOff = 0x44,
        [XmlEnum("CtrlOn"), EnumDescription("Ctrl toggle aan (Lock)"), UserChoosable]
        CtrlOn = 0x45,
        [XmlEnum("Alt"), EnumDescription("Alt toggle toets"), UserChoosable]
        Alt = 70,
        [XmlEnum("AltOff"), EnumDescription("Alt toggle uit (Lock)"), UserChoosable]
        AltOff = 0x47,
        [XmlEnum("AltOn"), EnumDescription("Alt toggle aan (Lock)"), UserChoosable]
        AltOn = 0x48,
        [XmlEnum("CMD"), EnumDescription("CMD (Windows) toggle toets"), UserChoosable]
        CMD = 0x49,
        [XmlEnum("CMDOff"), EnumDescription("CMD (Windows) toggle uit (Lock)"), UserChoosable]
        CMDOff = 0x4a,
        [XmlEnum("CMDOn"), EnumDescription("CMD (Windows) toggle aan (Lock)"), UserChoosable]
        CMDOn = 0x4b,
        [XmlEnum("CapsLock"), EnumDescription("CapsLock toets"), UserChoosable]
        CapsLock = 0x4c,
        [XmlEnum("ScrollLock"), EnumDescription("Scroll Lock toets"), UserChoosable]
        ScrollLock = 0x4d,
        [XmlEnum("NumLock"), EnumDescription("NumLock toets"), UserChoosable]
        NumLock = 0x4e,
        /// <summary>
        /// Keypad operators take 79 to 82. The keypad digits that follow run 1 to 9 and then 0 (83
        /// to 92), so Keypad0 has the highest value, not the lowest. A keypad value for digit d
        /// from 1 to 9 is Keypad1 + (d - 1); for d = 5 that gives 83 + 4 = 87, which is Keypad5,
        /// while 0 has to be handled separately.
        /// </summary>
        [XmlEnum("KeypadAdd"), EnumDescription("Keypad +"), UserChoosable]
        KeypadAdd = 0x4f,
        [XmlEnum("KeypadSubtract"), EnumDescription("Keypad -"), UserChoosable]
        KeypadSubtract = 80,
        [XmlEnum("KeypadMultiply"), EnumDescription("Keypad *"), UserChoosable]
        KeypadMultiply = 0x51,
        [XmlEnum("KeypadDivide"), EnumDescription("Keypad /"), UserChoosable]
        KeypadDivide = 0x52,
        /// <summary>
        /// Each keypad digit description also names the navigation key that shares the same
        /// physical key, such as End for Keypad1.
        /// </summary>
        [XmlEnum("Keypad1"), EnumDescription("Keypad 1 en End"), UserChoosable]
        Keypad1 = 0x53,
        [XmlEnum("Keypad2"), EnumDescription("Keypad 2 en Pijltje omlaag"), UserChoosable]
        Keypad2 = 0x54,
        [XmlEnum("Keypad3"), EnumDescription("Keypad 3 en Page Down"), UserChoosable]
        Keypad3 = 0x55,
        [XmlEnum("Keypad4"), EnumDescription("Keypad 4 en Pijltje naar links"), UserChoosable]
        Keypad4 = 0x56,
        [XmlEnum("Keypad5"), EnumDescription("Keypad 5"), UserChoosable]
        Keypad5 = 0x57,
        [XmlEnum("Keypad6"), EnumDescription("Keypad 6 en Pijltje naar rechts"), UserChoosable]
        Keypad6 = 0x58,
        [XmlEnum("Keypad7"), EnumDescription("Keypad 7 en Home toest"), UserChoosable]
        Keypad7 = 0x59,
        [XmlEnum("Keypad8"), EnumDescription("Keypad 8 en Pijltje omhoog"), UserChoosable]
        Keypad8 = 90,
        [XmlEnum("Keypad9"), EnumDescription("Keypad 9 en Page Up"), UserChoosable]
        Keypad9 = 0x5b,
        [XmlEnum("Keypad0"), EnumDescription("Keypad 0 en Insert Toest"), UserChoosable]
        Keypad0 = 0x5c,
        /// <summary>
        /// Function keys F1 to F12 take 93 to 104, so Fn equals 92 + n. For F8 that gives 100,
        /// which is written in decimal here.
        /// </summary>
        [XmlEnum("F1"), EnumDescription("Functie toets F1"), UserChoosable]
        F1 = 0x5d,
        [XmlEnum("F2"), EnumDescription("Functie toets F2"), UserChoosable]
        F2 = 0x5e,
        [XmlEnum("F3"), EnumDescription("Functie toets F3"), UserChoosable]
        F3 = 0x5f,
        [XmlEnum("F4"), EnumDescription("Functie toets F4"), UserChoosable]
        F4 = 0x60,
        [XmlEnum("F5"), EnumDescription("Functie toets F5"), UserChoosable]
        F5 = 0x61,
        [XmlEnum("F6"), EnumDescription("Functie toets F6"), UserChoosable]
        F6 = 0x62,
        [XmlEnum("F7"), EnumDescription("Functie toets F7"), UserChoosable]
        F7 = 0x63,
        [XmlEnum("F8"), EnumDescription("Functie toets F8"), UserChoosable]
        F8 = 100,
        [XmlEnum("F9"), EnumDescription("Functie toets F9"), UserChoosable]
        F9 = 0x65,
        [XmlEnum("F10"), EnumDescription("Functie toets F10"), UserChoosable]
        F10 = 0x66,
        [XmlEnum("F11"), EnumDescription("Functie toets F11"), UserChoosable]
        F11 = 0x67,
        [XmlEnum("F12"), EnumDescription("Functie toets F12"), UserChoosable]
        F12 = 0x68,
        /// <summary>
        /// The last members are actions rather than character or navigation keys: PC standby off
        /// and on, then volume up, volume down and mute.
        /// </summary>
        [XmlEnum("PcOff"), EnumDescription("Pc Standby uit"), UserChoosable]
        PcOff = 0x69,
        [XmlEnum("PcOn"), EnumDescription("Pc Standby aan"), UserChoosable]
        PcOn = 0x6a,
        /// <summary>
        /// These three members start with a lowercase letter while their XmlEnum names are
        /// capitalized. The XML text, "SoundIncrease" and so on, therefore differs in case from the
        /// member name.
        /// </summary>
        [XmlEnum("SoundIncrease"), EnumDescription("Volume Omhoog"), UserChoosable]
        soundIncrease = 0x6b,
        [XmlEnum("SoundDecrease"), EnumDescription("Volume omlaag"), UserChoosable]
        soundDecrease = 0x6c,
        [XmlEnum("SoundMute"), EnumDescription("Volume mute"), UserChoosable]
        soundMute = 0x6d,
        /// <summary>
        /// Help, at 110, is the highest value. A member appended after it without an explicit value
        /// would take 111.
        /// </summary>
        [XmlEnum("Help"), EnumDescription("Help"), UserChoosable]
        Help = 110
    }
}
