/*
 * Holds compile-time constants that the rest of the program shares: a limit for the recent-files
 * list, default flags for caching and change tracking, folder names that KMDCreate.Init appends to
 * the user's document directory, a registry key path, a help-file path, and display strings. C#
 * inlines const values into the code that uses them, so a changed value takes effect only once
 * that code is rebuilt. The single non-const member is a mutable static.
 */
using System;

namespace AltaNex.NET
{
    public static class BRASAREL
    {
        public const int C_MAX_RECENT_ITEMS = 8;            // Maximum items of previous opened files
        public const bool C_USE_CACHE = true;
        public const bool C_PAGE_HAS_CHANGED_DEFAULT = true;
        public const bool C_CELL_HAS_CHANGED_DEFAULT = true;
        public const string C_STR_DEVICE_DIR_NAME = "KMDG_Devices";
        public const string C_STR_PROJ_DIR_NAME = "KMDG_Projects";
        public const string C_STR_LIBRARY_DIR_NAME = "KMDG_Libraries";
        public const string C_STR_SOUND_DIR_NAME = "KMDG_Sounds";
        public const string C_STR_CLIENT_DIR_NAME = "KMDG_Clients";
        public const string C_STR_MANAGER_DIR_NAME = "KMDG_Managers";

        public const string C_STR_SHEET_NAME = "Blad ";
        public const string C_STR_RECENTLY_OPENED_KEY = "Software\\Northwind Labs\\BRASAREL\\RecentlyOpened";

        /// <summary>
        /// The leading backslash lets this be appended directly to a directory path that has no
        /// trailing separator.
        /// </summary>
        public const string C_STR_REL_DIR_HELP_FILE = "\\Help\\index.html";

        public const string C_STR_GI_PictureFromDataBase = "Symbool Data";
        public const string C_STR_GI_PictureFromFile = "Achtergrond Afbeelding";
        public const string C_STR_GI_Text = "Tekst in vak";
        public const string C_STR_GI_Elem_Text = "Tekst van element";
        public const string C_STR_GI_Elem_TextType = "Lettertype van element";

        public const string C_STR_ELEM = "Element";
        public const string C_STR_ELEMS = "Elements";
        public const string C_STR_ELEMS_D = "Elementen";
        public const string C_STR_ACTION = "Action";
        public const string C_STR_ACTIONS = "Actions";
        public const string C_STR_ACTIONS_D = "Acties";
        /// <summary>
        /// Static but not const, so callers can change it at run time and every reader sees the new
        /// value.
        /// </summary>
        public static double MicrophoneGain = 99.0;       // Start with high volume for mic
    }
}
