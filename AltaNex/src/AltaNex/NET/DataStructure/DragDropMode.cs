/*
 * Names how a dragged or pasted item is applied to a cell: replacing all of it or only its
 * elements, actions or properties, or adding elements, actions, a picture or text.
 */
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    #region Enum - DragDropMode

    [DefaultValue(DragDropMode.ReplaceAll)]
    public enum DragDropMode
    {
        /// <summary>
        /// Unknown is set to -1 and has no attributes, so ReplaceAll takes 0 by implicit numbering,
        /// matching default(DragDropMode) and the DefaultValue above.
        /// </summary>
        Unknown = -1,
        [EnumDescription("Kopieer vak"), UserChoosable]
        ReplaceAll,
        [EnumDescription("Vervang elementen"), UserChoosable]
        ReplaceElements,
        [EnumDescription("Vervang acties"), UserChoosable]
        ReplaceActions,
        [EnumDescription("Vervang eigenschappen"), UserChoosable]
        ReplaceProperties,
        [EnumDescription("Toevoegen elementen"), UserChoosable]
        AddElements,
        [EnumDescription("Toevoegen acties"), UserChoosable]
        AddActions,
        [EnumDescription("Plaatje plakken als element"), UserChoosable]
        AddElementPicture,
        [EnumDescription("Tekst plakken als element"), UserChoosable]
        AddElementText,
        [EnumDescription("Plaatje plakken als element"), UserChoosable]
        DropPictureFromFile
    }

    #endregion
}
