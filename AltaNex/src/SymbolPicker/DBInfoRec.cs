/*
 * Sequential interop record with 4-byte packing: two ints, then a name marshaled as a fixed inline
 * array of 100 chars.
 */
namespace SymbolPicker
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct DBInfoRec
    {
        public int DBID;
        public int DBClass;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=100)]
        public char[] DBName;
    }
}
