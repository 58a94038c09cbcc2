using System;
using System.Collections.Generic;
using AltaNex.NET.CustomExtensions;

namespace DrawTools
{
    /// <summary>
    /// Enum lists for the DrawTools combo boxes: the user-choosable member names of an enum type and
    /// their Dutch descriptions (EnumDescription), the same text GetDescription gives a value.
    /// </summary>
    internal static class EnumListExtensions
    {
        public static List<string> GetUserChoosableValues(this Type enumTypeArg)
        {
            return Extensions.GetUserChoosableValues(enumTypeArg);
        }

        public static string GetEnumDescription(this Type enumTypeArg, string valueArg)
        {
            return ((Enum)Enum.Parse(enumTypeArg, valueArg)).GetDescription();
        }
    }
}
