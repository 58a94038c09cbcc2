/*
 * Names the editing modes, from editing one cell in several variants to editing the properties of
 * a cell, a cell range or all cells, the theme or the input area.
 */
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    #region Enum - EditMode

    [DefaultValue(EditMode.CellEdit)]
    public enum EditMode
    {
        /// <summary>
        /// CellEdit is 0, so an EditMode field left at its default equals the DefaultValue given
        /// above.
        /// </summary>
        [EnumDescription("Vak opmaak"), UserChoosable]
        CellEdit,
        [EnumDescription("Vak opmaak Touch"), UserChoosable]
        CellEditTouch,
        [EnumDescription("Vak opmaak met selectie laatste element"), UserChoosable]
        CellEditLast,
        /// <summary>
        /// CellEditText carries the same description as CellEditLast, so the two cannot be told
        /// apart by description.
        /// </summary>
        [EnumDescription("Vak opmaak met selectie laatste element"), UserChoosable]
        CellEditText,
        [EnumDescription("Vak eigenschappen opmaak"), UserChoosable]
        CellPropertyEdit,
        [EnumDescription("Vak selectie eigenschappen opmaak"), UserChoosable]
        CellRangePropertyEdit,
        [EnumDescription("Eigenschappen opmaak alle vakken"), UserChoosable]
        CellAllPropertyEdit,
        [EnumDescription("Thema opmaak"), UserChoosable]
        ThemeEdit,
        [EnumDescription("Venster eigenschappen opmaak"), UserChoosable]
        InputAreaPropertyEdit,
    }

    #endregion
}
