/*
 * Enumerates 37 mouse actions with values 0 to 36 and no gaps. They cover button presses, a double
 * click and a held left button, scrolling, pointer movement in eight directions at normal and
 * quick speed, quick moves combined with a second direction, a speed control, and four further
 * entries. As with the keyboard list, XML stores each value by its XmlEnum text, and
 * EnumDescription gives Dutch display text. Only the first 33 members carry UserChoosable.
 */
namespace AltaNex.NET.DataStructure
{
    using System.Xml.Serialization;
    using AltaNex.NET;

    public enum irPCLinkMouse
    {
        /// <summary>
        /// Values 0 to 6 are button and wheel actions. Value 4 holds the left button down, which
        /// its description ties to dragging.
        /// </summary>
        [XmlEnum("MouseLeftKey"), EnumDescription("Linker Muisknop"), UserChoosable]
        MouseLeftKey = 0,
        [XmlEnum("MouseRightKey"), EnumDescription("Rechter Muisknop"), UserChoosable]
        MouseRightKey = 1,
        [XmlEnum("MouseCenterKey"), EnumDescription("Middelste Muisknop"), UserChoosable]
        MouseCenterKey = 2,
        [XmlEnum("MouseLeftKeyDouble"), EnumDescription("Linker Muisknop Dubbelklik"), UserChoosable]
        MouseLeftKeyDouble = 3,
        [XmlEnum("MouseLeftKeyLock"), EnumDescription("Linker Muisknop Lock (Sleepen)"), UserChoosable]
        MouseLeftKeyLock = 4,
        [XmlEnum("MouseScrollUpKey"), EnumDescription("Omhoog scrollen"), UserChoosable]
        MouseScrollUpKey = 5,
        [XmlEnum("MouseScrollDownKey"), EnumDescription("omlaag scrollen"), UserChoosable]
        MouseScrollDownKey = 6,
        /// <summary>
        /// MouseCenter at 7 is the no-movement state. It is followed by the four straight
        /// directions at 8 to 11 and the four diagonals at 12 to 15.
        /// </summary>
        [XmlEnum("MouseCenter"), EnumDescription("Muis center Geen beweging"), UserChoosable]
        MouseCenter = 7,
        [XmlEnum("MouseUp"), EnumDescription("Muis omhoog"), UserChoosable]
        MouseUp = 8,
        [XmlEnum("MouseDown"), EnumDescription("Muis omlaag"), UserChoosable]
        MouseDown = 9,
        [XmlEnum("MouseLeft"), EnumDescription("muis links"), UserChoosable]
        MouseLeft = 10,
        [XmlEnum("MouseRight"), EnumDescription("muis rechts"), UserChoosable]
        MouseRight = 11,
        [XmlEnum("MouseLeftUp"), EnumDescription("Muis links omhoog"), UserChoosable]
        MouseLeftUp = 12,
        [XmlEnum("MouseRightUp"), EnumDescription("Muis rechts omhoog"), UserChoosable]
        MouseRightUp = 13,
        [XmlEnum("MouseLeftDown"), EnumDescription("Muis links omlaag"), UserChoosable]
        MouseLeftDown = 14,
        [XmlEnum("MouseRightDown"), EnumDescription("Muis rechts omlaag"), UserChoosable]
        MouseRightDown = 15,
        /// <summary>
        /// The quick variants at 16 to 23 repeat the same eight directions in the same order, so
        /// each quick value is its normal counterpart plus 8. For example, MouseLeftUp at 12
        /// becomes MouseLeftUpQuick at 20.
        /// </summary>
        [XmlEnum("MouseUpQuick"), EnumDescription("Muis snel omhoog"), UserChoosable]
        MouseUpQuick = 16,
        [XmlEnum("MouseDownQuick"), EnumDescription("Muis snel omlaag"), UserChoosable]
        MouseDownQuick = 17,
        [XmlEnum("MouseLeftQuick"), EnumDescription("Muis snel links"), UserChoosable]
        MouseLeftQuick = 18,
        [XmlEnum("MouseRightQuick"), EnumDescription("Muis snel rechts"), UserChoosable]
        MouseRightQuick = 19,
        [XmlEnum("MouseLeftUpQuick"), EnumDescription("Muis snel links omhoog"), UserChoosable]
        MouseLeftUpQuick = 20,
        [XmlEnum("MouseRightUpQuick"), EnumDescription("Muis snel rechts omhoog"), UserChoosable]
        MouseRightUpQuick = 21,
        [XmlEnum("MouseLeftDownQuick"), EnumDescription("Muis snel links omlaag"), UserChoosable]
        MouseLeftDownQuick = 22,
        [XmlEnum("MouseRightDownQuick"), EnumDescription("Muis snel rechts omlaag"), UserChoosable]
        MouseRightDownQuick = 23,
        /// <summary>
        /// Values 24 to 31 pair a quick move along one axis with a move along the other. By their
        /// names, 24 to 27 are quick horizontally and 28 to 31 are quick vertically.
        /// </summary>
        [XmlEnum("MouseLeftQuickAndUp"), EnumDescription("Muis snel links en omhoog"), UserChoosable]
        MouseLeftQuickAndUp = 24,
        [XmlEnum("MouseRightQuickAndUp"), EnumDescription("Muis snel rechts en omhoog"), UserChoosable]
        MouseRightQuickAndUp = 25,
        [XmlEnum("MouseLeftQuickAndDown"), EnumDescription("Muis snel links  en omlaag"), UserChoosable]
        MouseLeftQuickAndDown = 26,
        [XmlEnum("MouseRightQuickAndDown"), EnumDescription("Muis snel rechts en omlaag"), UserChoosable]
        MouseRightQuickAndDown = 27,
        [XmlEnum("MouseUpQuickAndLeft"), EnumDescription("Muis snel omhoog en links"), UserChoosable]
        MouseUpQuickAndLeft = 28,
        [XmlEnum("MouseUpQuickAndRight"), EnumDescription("Muis snel omhoog en rechts"), UserChoosable]
        MouseUpQuickAndRight = 29,
        [XmlEnum("MouseDownQuickAndLeft"), EnumDescription("Muis snel omlaag en links"), UserChoosable]
        MouseDownQuickAndLeft = 30,
        [XmlEnum("MouseDownQuickAndRight"), EnumDescription("Muis snel omlaag en rechts"), UserChoosable]
        MouseDownQuickAndRight = 31,
        /// <summary>
        /// MouseSpeed at 32 is the last member marked UserChoosable.
        /// </summary>
        [XmlEnum("MouseSpeed"), EnumDescription("Muis versneller"), UserChoosable]
        MouseSpeed = 32,
        /// <summary>
        /// From 33 on, unlike every earlier member, these entries carry no UserChoosable attribute.
        /// Their descriptions also repeat the member names instead of giving Dutch text.
        /// </summary>
        [XmlEnum("MouseKeyScan"), EnumDescription("MouseKeyScan")]
        MouseKeyScan = 33,
        [XmlEnum("MouseKeys"), EnumDescription("MouseKeys")]
        MouseKeys = 34,
        [XmlEnum("MouseScan"), EnumDescription("MouseScan")]
        MouseScan = 35,
        [XmlEnum("Center"), EnumDescription("Center")]
        Center = 36
    }
}
