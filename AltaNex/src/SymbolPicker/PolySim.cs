/*
 * Declares the native interface to polysym32.dll. It also declares two gdi32 metafile functions
 * and a parameter holder for symbol selection and drawing. SymbolParams bundles the ids, buffer
 * counts, text results, handles and target rectangle that the native calls take or fill. PolySim
 * holds the constants, P/Invoke signatures and marshalled structs. It also has two helpers: a
 * registry check, and a license probe that records its finding in a static field. The signatures
 * pair OpenDatabase with CloseDatabase and GetData with ReleaseData, so each handle obtained
 * should be released through its partner call.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Interop;
using Microsoft.Win32;

namespace SymbolPicker
{
    /// <summary>
    /// Parameters voor symboolkeuze
    /// </summary>
    public class SymbolParams
    {
        public int selectID;

        public int selectCC;

        public int selectSynNr;

        /// <summary>
        /// Defaults to 1024. Native calls receive a buffer's capacity only as a separate Count int,
        /// so any StringBuilder sized from this must really hold that many characters.
        /// </summary>
        public int selectCount;

        public int textCount;

        public int nameCount;

        /// <summary>
        /// Float to match the ref float that GetWHRatio writes into.
        /// </summary>
        public float ratioResult;

        public string selectTxt;

        public string nameTxt;

        public DBInfoRec objDBInfoRec;

        /// <summary>
        /// Not set by the constructor, so it stays IntPtr.Zero until a handle is stored, such as
        /// the one OpenDatabase returns through its ref parameter.
        /// </summary>
        public IntPtr databasePtr;

        public IntPtr picturePtr;

        /// <summary>
        /// venster identificatie
        /// </summary>
        public IntPtr windowPtr;

        public System.Drawing.Rectangle myRect;

        ///<summary>
        /// het intialiseren van gegevens
        /// 
        /// </summary>
        public SymbolParams(int idArg, int ccArg, int synArg)
        {
            // Created up front so the record can be passed by ref to GetDBInfo or GetDBInfoByID
            // without further setup.
            objDBInfoRec = new DBInfoRec();

            // new IntPtr() equals IntPtr.Zero, so both handles start empty.
            picturePtr = new IntPtr();
            windowPtr = new IntPtr();
            // Default drawing area at origin 0,0, 640 wide and 480 high, until a caller replaces
            // it.
            myRect = new System.Drawing.Rectangle(0, 0, 640, 480);

            selectTxt = string.Empty;
            nameTxt = string.Empty;
            selectID = idArg;
            selectCC = ccArg;
            selectSynNr = synArg;
            selectCount = 1024;
            textCount = 1;
            nameCount = 1;
            ratioResult = 0.0f;

        }
    }

    /// <summary>
    /// interface naar Polysym voor selectie van symbolen
    /// </summary>
    public class PolySim
    {
        public const int S_OK = 0;

        public const int MaxDBCount = 14106;
        #region "Polysym enums"
        public const int dbcImage = 0;
        public const int dbcText = 1;
        public const int dbcNames = 2;
        public const int dbcSound = 3;
        public const int dbcVideo = 4;

        public const int DBNameLen = 100;

        /// <summary>
        /// Bit flags for the Flags argument of Draw and DrawH; they combine with OR, for example
        /// DRAW_BW_OUTLINE | DRAW_STRETCHED gives 0x11.
        /// </summary>
        public const int DRAW_BW_OUTLINE = 0x01;
        public const int DRAW_STRETCHED = 0x10;

        /// <summary>
        /// These ints are what IsLicentiePolysym passes as the RegType argument to
        /// GetRegistrationInfo. They differ from the RegType enum below, where Software_Reg is 1
        /// and USB_Reg is 2.
        /// </summary>
        public const int rtDongle = 0;
        public const int rtSoftware = 1;

        public const int itApplication = 0;
        public const int itDatabase = 1;
        //
        public const int APP_PCM = 0; // picture communicator
        public const int APP_EDT = 1; // symboolenissor
        public const int APP_EXP = 2; // PM2Go
        public const int APP_DM = 3; // dynamisch organiseerder
        public const int APP_VM = 4; // visuele planner
        public const int APP_PCL = 5; // communicatie lijstje
        public const int APP_PC = 6; // PictoCentraal
        public const int APP_MEM = 7; // pictemp
        public const int APP_ENC = 8; // picencod
        public const int APP_IM = 9; // jegug import data
        public const int APP_MC = 10; // moco
        #endregion

        #region Language Definitions (from windows.h)
        /// <summary>
        /// InitDatabaseLanguage takes an Int16, so these ints need a cast when passed; every value
        /// here, including 1043, fits in that range.
        /// </summary>
        public const int Danish = 6;
        public const int Dutch = 19;
        public const int Hollands = 1043;
        public const int English = 9;
        public const int Finnish = 11;
        public const int French = 12;
        public const int German = 7;
        public const int Italian = 16;
        public const int Norwegian = 20;
        public const int Polish = 21;
        public const int Portuguese = 22;
        public const int Russian = 0;
        public const int Spanish = 10;
        public const int Swedish = 29;
        public const int DT_UNKNOWN = 0;
        public const int DT_BMP = 1;
        public const int DT_WMF = 2;
        public const int DT_JPEG = 3;
        public const int DT_GIF = 4;
        public const int DT_WAV = 5;
        public const int DT_MOVIE = 6;
        /* Main DB */
        public const int DB_ID_Arasaac = 2010120901;
        #endregion

        public uint iLicentiesPolysym;
        /// <summary>
        /// Static, so it is shared by every PolySim instance; each IsLicentiePolysym call
        /// overwrites it.
        /// </summary>
        public static RegType TypeRegistration;

        #region "Polysym API"

        /// <summary>
        /// ID, CC and SynNr go by ref so the native side can write the chosen symbol back. The
        /// StringBuilder is passed as a writable buffer whose size the caller gives in Count.
        /// </summary>
        [DllImport("polysym32.dll")]
        public static extern uint SelectSymbol(ref int ID, ref int CC, ref int SynNr, StringBuilder s, int Count);

        /// <summary>
        /// ExactSpelling stops the marshaller from searching for A or W suffixed names, so the
        /// export must be named exactly GetDBInfo.
        /// </summary>
        [DllImport("polysym32.dll", EntryPoint = "GetDBInfo", CharSet = CharSet.Ansi, ExactSpelling = true,
            CallingConvention = CallingConvention.StdCall)]   /// Retrieves information about the database waarvan het record wordt opgevraagd
        public static extern int GetDBInfo(ref DBInfoRec Info, int Count);

        /// <summary>
        /// Same export as the overload above, but the caller passes a plain int in place of the
        /// record reference.
        /// </summary>
        [DllImport("polysym32.dll", EntryPoint = "GetDBInfo", CharSet = CharSet.Ansi, ExactSpelling = true,
            CallingConvention = CallingConvention.StdCall)]   /// Retrieves information about the database waarvan het record wordt opgevraagd
        public static extern int GetDBInfo(int Info, int Count);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// Retrieves information about the database with a given ID
        public static extern uint GetDBInfoByID(int ID, ref DBInfoRec Info);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// Sets the language for symbol captions etc.
        public static extern void InitDatabaseLanguage(Int16 LanguageID);

        /// <summary>
        /// The handle written into Database is what HasCC, GetData, Draw, GetText and the other
        /// database calls take, until CloseDatabase is called with it.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// Opens a database, using DatabaseID or a global ID
        public static extern uint OpenDatabase(int DatabaseID, ref IntPtr Database);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// Closes a database
        public static extern uint CloseDatabase(IntPtr Database);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// checkt of een database een symbool bevat
        public static extern Int32 HasCC(IntPtr Database, int Concept);

        /// <summary>
        /// Writes a data handle into Data that DrawH and GetDataType accept and ReleaseData frees.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// oproepen te tekenen symbool in database
        public static extern uint GetData(IntPtr Database, int CC, int SynNr, ref IntPtr Data);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// oproepen type bitmap of vector 
        public static extern uint GetDataType(IntPtr Database, IntPtr Data, ref int DataType);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// oproepen breedte:hoogte ratio Symbool
        public static extern uint GetWHRatio(IntPtr Database, int CC, int SynNr, ref float WHRatio);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// geef vrij het getekend symbool
        public static extern uint ReleaseData(IntPtr Database, IntPtr Data);

        /// <summary>
        /// System.Drawing.Rectangle is marshalled by value as its four int fields, in the order X,
        /// Y, Width, Height.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// tekenen symbool uit database, even simpel als het overnemen is:
        public static extern uint Draw(IntPtr Database, IntPtr DC, System.Drawing.Rectangle R, int CC, int SynNr, uint Flags);

        /// <summary>
        /// Draws from a handle obtained through GetData instead of looking the symbol up by CC and
        /// SynNr.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// tekenen symbool uit database, even simpel als het overnemen is:
        public static extern uint DrawH(IntPtr Database, IntPtr DC, System.Drawing.Rectangle R, IntPtr Data, uint Flags);

        /// <summary>
        /// The StringBuilder overload lets the native code write text back into a caller-sized
        /// buffer.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// overzetten van tekst
        public static extern Int32 GetText(IntPtr Database, int CC, StringBuilder S, int Count);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// overzetten van tekst
        public static extern Int32 GetText(IntPtr Database, int CC, string S, int Count);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// overzetten van naam
        public static extern Int32 GetName(IntPtr Database, int CC, int SynNr, StringBuilder S, int Count);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]
        public static extern Int32 GetName(IntPtr Database, int CC, int SynNr, string S, int Count);

        /// <summary>
        /// IsLicentiePolysym calls this with Info and Count both 0 as a probe and treats any result
        /// above 0 as a found license.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// overzetten van licentie gegevens
        public static extern Int32 GetRegistrationInfo(int RegType, int ItemType, int Info, int Count);

        /// <summary>
        /// Count is passed as 16 in IsLicentiePolysym, the number of ID fields in LicentieList.
        /// </summary>
        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// overzetten van licentie gegevens lijst van databases
        public static extern Int32 GetRegistrationInfo(int RegType, int ItemType, ref LicentieList Info, int Count);

        [DllImport("polysym32.dll", CharSet = CharSet.Ansi)]   /// overzetten van licentie gegevens, DBID = opgegeven waarde
        public static extern Int32 GetRegistrationInfo(int RegType, int ItemType, ref RegistrationInfo Info, int Count);

        /// <summary>
        /// With a null file name, Win32 copies the metafile into memory. The returned handle must
        /// later be freed with DeleteEnhMetaFile.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll", CharSet = CharSet.Ansi)]
        public static extern int DeleteEnhMetaFile(IntPtr hemf);

        /// <summary>
        /// Sixteen sequential Int32 fields, 64 bytes in all, filled in place by the native call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct LicentieList
        {
            public Int32 ID0;
            public Int32 ID1;
            public Int32 ID2;
            public Int32 ID3;
            public Int32 ID4;
            public Int32 ID5;
            public Int32 ID6;
            public Int32 ID7;
            public Int32 ID8;
            public Int32 ID9;
            public Int32 ID10;
            public Int32 ID11;
            public Int32 ID12;
            public Int32 ID13;
            public Int32 ID14;
            public Int32 ID15;
        }
        /// <summary>
        /// Stored in TypeRegistration to record which kind of license the probe found.
        /// </summary>
        public enum RegType
        {
            Geen_Reg = 0,
            Software_Reg = 1,
            USB_Reg = 2,
            LPT_Reg = 3
        }
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct RegistrationInfo
        {
            public Int32 DBID;
        }

        #endregion

        /// <summary>
        /// Registry.GetValue yields null here both when the key is absent and when the value is
        /// absent, because null is passed as the default. So the result is true only if a
        /// DatabaseList value exists under that key.
        /// </summary>
        bool IsPolysymLibraryID( int iID )
        {
            object databaseList = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Handicom\Polysym", "DatabaseList", null);
            string polysymDBConfig = databaseList == null ? null : databaseList.ToString();

            if(polysymDBConfig != null)
            {

                return true;
            }

            return false;
        }


        public static bool IsLicentiePolysym()
        {
            int retValue = 0;
            int iSym = 0;

            // Reset first, so a result from an earlier call cannot remain when neither probe finds
            // a license.
            TypeRegistration = RegType.Geen_Reg;

            retValue = GetRegistrationInfo(rtSoftware, itDatabase, 0, 0);
            if (retValue > 0)
            {
                // polysym software licentie gevonden
                TypeRegistration = RegType.Software_Reg;
            }

            // The dongle probe runs after the software probe, so when both succeed
            // TypeRegistration ends as USB_Reg.
            retValue = GetRegistrationInfo(rtDongle, itDatabase, 0, 0);
            if (retValue > 0)
            {
                // polysym dongle licentie gevonden
                TypeRegistration = RegType.USB_Reg;

                Debug.WriteLine("USB dongle licentie gevonden: " + retValue);
                // A fresh struct has all sixteen IDs at zero before the native call fills it.
                LicentieList LicList=new LicentieList();
                iSym = GetRegistrationInfo(rtDongle, itDatabase, ref LicList, 16);
                // Debug.WriteLine is conditional on the DEBUG symbol, so this diagnostic output
                // disappears in release builds.
                Debug.WriteLine(string.Format("[{0}] Licentie voor: {1} {2} {3}", 0, LicList, retValue, iSym));
            }

            return false;
        }


    }
}
