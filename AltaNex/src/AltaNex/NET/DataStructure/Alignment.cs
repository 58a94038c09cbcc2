/*
 * Nine grid positions, with Center as the middle cell, plus Manual and Stretch, each member tagged
 * with a Dutch description of where content sits in its area.
 */
namespace AltaNex.NET.DataStructure
{
    #region Enum - Alignment

    public enum Alignment
    {
        [EnumDescription("Gecentreerd"), UserChoosable]
        Center,
        [EnumDescription("Links boven"), UserChoosable]
        TopLeft,
        [EnumDescription("Midden boven"), UserChoosable]
        TopCenter,
        [EnumDescription("Rechts boven"), UserChoosable]
        TopRight,
        [EnumDescription("Links midden"), UserChoosable]
        MiddleLeft,
        [EnumDescription("Rechts midden"), UserChoosable]
        MiddleRight,
        [EnumDescription("Links onder"), UserChoosable]
        BottomLeft,
        [EnumDescription("Midden onder"), UserChoosable]
        BottomCenter,
        [EnumDescription("Rechts onder"), UserChoosable]
        BottomRight,
        /// <summary>
        /// Manual and Stretch are the only members without UserChoosable, which sets them apart
        /// from the nine grid positions that carry it.
        /// </summary>
        [EnumDescription("Handmatig")]
        Manual,
        [EnumDescription("Uit spreiden")]
        Stretch
    }

    #endregion
}
