/*
 * Lists eight cell properties, each with a Dutch description; the members appear in alphabetical
 * order of those descriptions, and none carries UserChoosable.
 */
namespace AltaNex.NET.DataStructure
{
    #region Enum - CellPropertiesMenu

    public enum CellPropertiesMenu
    {
        [EnumDescription("Achtergrondkleur")]
        BackgroundColor,
        [EnumDescription("Afbeeldingsmodus")]
        ImageMode,
        [EnumDescription("Afbeeldingsuitlijning")]
        ImageAlignment,
        [EnumDescription("Ezelsoor tonen")]
        ShowDogEar,
        [EnumDescription("Lettertype")]
        Font,
        [EnumDescription("Rand")]
        Border,
        [EnumDescription("Tekstuitlijning")]
        TextAlignment,
        [EnumDescription("Thema")]
        Theme
    }

    #endregion
}
