using System.Linq;
using System.Runtime.InteropServices;

namespace Syrofen.SCADA.Domain.Citect
{
    /// <summary>
    /// Class imports the CitectSCADA API in a a more OOP friendly manner.
    /// </summary>
    public class CitectAPI
    {
        #region Data Types & Constants

        //CONSTANTS
        // Error Codes
        public const int CT_ERROR = 0;


        // DEPRECATED FLAGS FOR SORT BY INDEX (ctFindFirst)

        public const int CT_FINDFIRST_DEPRECATED_dwFLAGS = 0;

        /// <summary>
        /// The dwFlags of ctFindFirst: no sort flag is passed.
        /// </summary>
        public enum CtFindMode
        {
            None = CT_FINDFIRST_DEPRECATED_dwFLAGS
        }

        // OPEN FLAGS (ctOpen)

        public const int CT_OPEN_CRYPT      = 1;	// Security flag: Do not recompile cicode if
        // user has changed
        public const int CT_OPEN_RECONNECT  = 2;	// Tries to connect indefinitely -
        // must specify this with
        // CT_OPEN_BATCH
        public const int CT_OPEN_READ_ONLY  = 4;	// Read only - cannot use certain functions
        /// <summary>
        /// The native open call takes this together with CT_OPEN_RECONNECT, so the two flags are
        /// combined into nMode by bitwise OR.
        /// </summary>
        public const int CT_OPEN_BATCH      = 8;	// Creates a new data thread - REQUIRED to
        // set up better performance in net client
        // Must use if using reconnect flag

        // TSQL Data Types

        public const short DBTYPE_EMPTY     = 0;
        /// <summary>
        /// These codes are passed as the dwType argument of ctGetProperty and ctTagGetProperty to
        /// choose how the property is written into the caller's byte buffer.
        /// </summary>
        public const short DBTYPE_NULL      = 1;
        public const short DBTYPE_I2        = 2;
        public const short DBTYPE_I4        = 3;
        public const short DBTYPE_R4        = 4;
        public const short DBTYPE_R8        = 5;
        public const short DBTYPE_CY        = 6;
        public const short DBTYPE_DATE      = 7;
        public const short DBTYPE_BSTR      = 8;
        public const short DBTYPE_IDISPATCH = 9;
        public const short DBTYPE_ERROR     = 10;
        public const short DBTYPE_BOOL      = 11;
        public const short DBTYPE_VARIANT   = 12;
        public const short DBTYPE_IUNKNOWN  = 13;
        public const short DBTYPE_DECIMAL   = 14;
        public const short DBTYPE_UI1       = 17;
        public const short DBTYPE_I1        = 16;
        public const short DBTYPE_UI2       = 18;
        public const short DBTYPE_UI4       = 19;
        public const short DBTYPE_I8        = 20;
        public const short DBTYPE_UI8       = 21;
        public const short DBTYPE_GUID      = 72;
        public const short DBTYPE_BYTES     = 128;
        public const short DBTYPE_STR       = 129;
        public const short DBTYPE_WSTR      = 130;
        public const short DBTYPE_NUMERIC   = 131;
        public const short DBTYPE_UDT       = 132;
        public const short DBTYPE_DBDATE    = 133;
        public const short DBTYPE_DBTIME    = 134;
        public const short DBTYPE_DBTIMESTAMP = 135;

        // Data types (ctGetProperty / ctTagGetProperty)

        public const byte DATATYPE_DIGITAL      = 0;
        /// <summary>
        /// These mirror the native tag type numbering, so their values must stay exactly as listed.
        /// </summary>
        public const byte DATATYPE_BYTE         = 1;
        public const byte DATATYPE_INTEGER16    = 2;
        public const byte DATATYPE_UINTEGER16   = 3;
        public const byte DATATYPE_LONG         = 4;
        public const byte DATATYPE_REAL         = 5;
        public const byte DATATYPE_STRING       = 6;
        public const byte DATATYPE_ULONG        = 7;
        public const byte DATATYPE_UNDEFINED    = 8;

        // FormatMessage flags
        public const short FORMAT_MESSAGE_IGNORE_INSERTS    = 0x00000200;
        public const short FORMAT_MESSAGE_FROM_SYSTEM       = 0x00001000;

        #endregion

        /// <summary>
        /// The private constructor stops instances from being created; every member is static or a
        /// constant.
        /// </summary>
        private CitectAPI()
        {
        }

        #region External Citect API Invocations

        //--------------------------------------------------------
        //EXTERNAL CTAPI FUNCTION CALLS TO CTAPI.DLL
        //--------------------------------------------------------

        // Execute Citect Finallibrary function
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctOpen(byte[] sComputer, byte[] sUser, byte[] sPassword, int nMode);

        // Close Citect Finallibrary function
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctClose(int hCTAPI);

        // Find the first object given a table name (i.e: VIEW)
        // and a filter (i.e: ) and a sort property & flag
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctFindFirst(int hCTAPI, byte[] szTableName, byte[] szFilter, ref int pObjHnd, CtFindMode dwFlags);

        // Returns a SINGLE property from the current object
        // USE WITH CAUTION SEE DOCUMENTATION
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctGetProperty(int hObjHnd, byte[] szName, byte[] pData, int dwBufferLength, ref int dwResultLength, int dwType);

        // Mirrors the Kernel Function
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctFindNext(int pHnd, ref int pObjHnd);

        // Mirrors the Kernel Function
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctFindPrev(int hnd, ref int pObjHnd);

        // Mirrors the Kernel Function
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctFindClose(int hnd);

        // Returns a SINGLE property of the specified tag
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctTagGetProperty(int hndCTAPI, string tagName, string propertyName, byte[] pData, int dwBufferLength, int dwType);

        /// <summary>
        /// The tag name and the value buffer are byte arrays. dwLength must not exceed the real
        /// size of sValue, or the native side can write past the end of it.
        /// </summary>
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctTagRead(int hndCTAPI, byte[] sTag, byte[] sValue, int dwLength);

        /// <summary>
        /// Sequential layout keeps the field order identical to the native structure. Reordering,
        /// adding or resizing a field changes the offsets and the reported size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class CT_TAGVALUE_ITEMS
        {
            /// <summary>
            /// This must be the first field, because it carries the structure size to the native
            /// call.
            /// </summary>
            public int dwLength;
            /// <summary>
            /// Each timestamp is a 64-bit unsigned value written by the native side.
            /// </summary>
            public ulong nTimeStamp;
            public ulong nValueTimeStamp;
            public ulong nQualityTimeStamp;
            /// <summary>
            /// These four bytes make up the quality information. SignalValueQuality holds the
            /// related quality codes.
            /// </summary>
            public byte bQualityGeneral;
            public byte bQualitySubstatus;
            public byte bQualityLimit;
            public byte bQualityExtendedSubstatus;
            public uint nQualityDatasourceErrorCode;
            /// <summary>
            /// These are declared as int, not bool, to match the native 4-byte flag width.
            /// </summary>
            public int bOverride;
            public int bControlMode;

            /// <summary>
            /// The structure is a class so it travels by reference into ctTagReadEx and the native
            /// side can fill it in.
            /// </summary>
            public CT_TAGVALUE_ITEMS()
            {
                // This records the marshalled size, not the managed size, so the native side can
                // check which structure version it was given.
                dwLength = Marshal.SizeOf(this);
            }
        }

        /// <summary>
        /// The items object must be created through its constructor so that dwLength is set before
        /// this call.
        /// </summary>
        [DllImport("CTAPI.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern int ctTagReadEx(int hndCTAPI, byte[] sTag, byte[] sValue, int dwLength, CT_TAGVALUE_ITEMS items);
        #endregion
    }
}
