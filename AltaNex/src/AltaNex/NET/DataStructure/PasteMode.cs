using System;
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// Type of paste information the application can paste to other actions.
    /// </summary>
    [DefaultValue(PasteMode.ReplaceAll)]
    public enum PasteMode
    {
        /// <summary>
        /// Paste copies the information from a box and simply overwrites it.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Kopieer vak")]
        ReplaceAll,
        /// <summary>
        /// Paste replaces the elements.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Vervang elementen")]
        ReplaceElements,
        /// <summary>
        /// Paste replaces the actions.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Vervang acties")]
        ReplaceActions,
        /// <summary>
        /// Paste replaces the properties.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Vervang eigenschappen")]
        ReplaceProperties,
        /// <summary>
        /// Paste adds the elements.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Toevoegen elementen")]
        AddElements,
        /// <summary>
        /// Paste adds the actions.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Toevoegen acties")]
        AddActions,
        /// <summary>
        /// Paste the current clipboard content as a picture element in the text.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Plaatje plakken als element")]
        AddElementPicture,
        /// <summary>
        /// Paste the current clipboard content as a text element in the text.
        /// </summary>
        [UserChoosable]
        [EnumDescription("Tekst plakken als element")]
        AddElementText
    }
}
