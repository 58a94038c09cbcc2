/*
 * Holds shared result and error codes as uint constants, grouped by subsystem into separate
 * numeric blocks such as decimal thousands for IO, 0xC00 for CAN, 0xFA00 for the serial port and
 * high bits for GSM. They are compile-time constants, so their values are copied into every
 * assembly that uses them, and changing one needs those callers rebuilt. Several names share a
 * value: NONE, CAN_OK, CAN_NO_ERROR and Processing_None are all zero, TRUE and Processing_Normal
 * are both one, and LetterNotFound equals SEND_SUCCESS, so a code alone cannot tell which of them
 * was meant.
 */
namespace Common
{
/* Dimensionera ej dessa!, använd endast deklarationerna då viss kod anser 
 * dessa som statiska och litar inte på dessa som enum!*/

    public class ERROR
    {// Gemensamma runtime-meddelanden!
        // Felmeddelanden kan ligga i tiotals intervaler i decimal, 1000-1500 osv eller i hex som 0x4000-0x4999 osv.
        public const uint TRUE = 0x00000001;
        public const uint NONE = 0x00000000;
        /// <summary>
        /// Decimal 1000, unlike the hex codes around it; it still matches no other value here.
        /// </summary>
        public const uint TryCatch = 1000;
        public const uint InvokeIsRequired = 0x002;

        /// <summary>
        /// All 32 bits set, the largest uint, so it sits above every other code here.
        /// </summary>
        public const uint UNKNOWN = 0xffffffff;
        public const uint DisplayNotMax = 0x00400001;
        
        /// <summary>
        /// Directory codes run 2001 to 2003 and file codes start at 3000, following the decimal
        /// thousands scheme.
        /// </summary>
        public const uint IO_DIR_Delete = 2001;
        public const uint IO_DIR_COPY = 2002;
        public const uint IO_DIR_EXISTS = 2003;

        public const uint IO_FILE_OPEN = 3000;

        public const uint XMLSerialize = 0x12345;

        public const uint OPTIONS_READ = 0xfe00;
        public const uint OPTIONS_WRITE = 0xfe01;
        public const uint OPTIONS_UPDATE = 0xfe02;

        /// <summary>
        /// One code per licence item, packed into the top six values of the 16-bit range, 0xFFFA to
        /// 0xFFFF.
        /// </summary>
        public const uint LICENCE_MAX_SOUND = 0xfffa;
        public const uint LICENCE_UPDATE = 0xfffb;
        public const uint LICENCE_LICENCES = 0xfffc;
        public const uint LICENCE_SHEETS = 0xfffd;
        public const uint LICENCE_TYPE = 0xfffe;
        public const uint LICENCE_SERIAL = 0xffff;

        // Predict och Ordlistor
        public const uint WORD_PRED_ARRAY = 0xfd00;
        public const uint WORD_PRED_LIST = 0xfd01;
        public const uint WORD_CUST_LIST = 0xfd02;

        // Text_Mgr
        public const uint TEXT_FILE = 0xfc00;
        public const uint TEXT_SENT = 0xfc01;

        // CHtoSent
        public const uint CHTOSENT_READ = 0xfb00;
        public const uint CHTOSENT_WRITE = 0xfb01;

        // Files
        public const uint USED_PREVIOUS_FILE = 0xE000;
        public const uint OPEN_FILE = 0xE001;

        public const uint CAN_OK = 0x0000;
        public const uint CAN_NO_ERROR = 0x0000;
        /// <summary>
        /// CAN is the group base 0xC00; specific CAN failures count up from 0xC01 to 0xC0E.
        /// </summary>
        public const uint CAN = 0x000C00;
        public const uint CAN_TIMEOUT_RECIVE = 0x000C01;
        public const uint CAN_TIMEOUT_TRANSMIT = 0x000C02;
        public const uint CAN_NOT_CONNECTED = 0x000C03;
        public const uint CAN_TRANSMIT_ERROR = 0x000C04;
        public const uint CAN_RECIEVE_ERROR = 0x000C05;
        public const uint CAN_ITERM_ERROR = 0x000C06;
        public const uint CAN_ETERM_ERROR = 0x000C07;
        public const uint CAN_ETERM_NOT_ACTIVE = 0x000C08;
        public const uint CAN_COMMAND_ERROR = 0x000C09;
        public const uint CAN_TX_BUFFER_NOTREADY = 0x000C0A;
        public const uint CAN_OPERATIONMODE_NOT_SET = 0x000C0B;
        public const uint CAN_CANRECIVE_ERROR = 0x000C0C;
        public const uint CAN_CANWRITE_REGISTER = 0x000C0D;
        public const uint CAN_WRONG_MESSAGE = 0x000C0E;
 
        // ******************  SMS Media Task  ******************
        public const uint SMS_READED = 0x000D00;
        public const uint SMS_NOTFOUND = 0x000D01;
        public const uint SMS_CRCERROR = 0x000D02;

        /// <summary>
        /// GSM codes use the top bits 0xE0000000, well clear of the low blocks.
        /// </summary>
        public const uint GSMError = 0xE0000000;
        public const uint GSMDisposed = 0xE0000001;
        public const uint GSMTimeout = 0xE0000002;

        public const uint IR_SEND_FAILED = 0x0004001;

        public const uint I2C_SEND_FAILED = 0x00008001;
        public const uint I2C_RECIVE_FAILED = 0x00008002;

        // ******************  Abbreviation Task  ******************
        public const uint ABBREV_READ = 0x0000f900;
        public const uint ABBREV_WRITE = 0x0000f901;
        // ******************  Letter Task  ******************
        public const uint LetterNotFound = 0x0000FA00;
        // ******************  Serial Port Task  ******************
        public const uint SEND_SUCCESS = 0x0000FA00;
        public const uint SEND_FAILED = 0x0000FA01;
        public const uint RECIEVE_SUCCESS = 0x0000FA02;
        public const uint RECIEVE_FAILED = 0x0000FA03;
        public const uint TIMEOUT = 0x0000FA04;
        public const uint PORT_OPEN = 0x0000FA05;
        public const uint PORT_CLOSE = 0x0000FA06;
        // ******************  ZIP Task  ******************
        public const uint ZIP_FileInput_FAILD = 0x00010000;

        public const uint Processing_Normal = 0x00000001;
        public const uint Processing_None = 0x00000000;
        public const uint Processing_Speach = 0x0000000A;
        public const uint Processing_Navigate = 0x0000000B;

        public const uint Disposed = 0x00020001;

        public const uint SQL_ERROR = 0x00100000;
        public const uint Read_File_ERROR = 0x00200000;
        public const uint FileNotFoundException = 0x00200001;
        
        /// <summary>
        /// Declared as int rather than uint to match Exception.HResult; unchecked lets these values
        /// above int.MaxValue become negative ints at compile time.
        /// </summary>
        public const int COR_E_ENDOFSTREAM = unchecked((int)0x80070026); 
        public const int COR_E_FILELOAD = unchecked((int)0x80131621);
        public const int COR_E_FILENOTFOUND = unchecked((int)0x80070002);
       
        public const int COR_E_DIRECTORYNOTFOUND = unchecked((int)0x80070003); //- ERROR_PATH_NOT_FOUND
        public const int COR_E_PATHTOOLONG = unchecked((int)0x800700CE);
        public const int COR_E_IO = unchecked((int)0x80131620);

    }
}
