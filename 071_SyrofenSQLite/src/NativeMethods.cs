/*
 * Declares the native SQLite calls through P/Invoke with the C calling convention, using raw
 * pointers to connection and statement handles. A connection is opened with sqlite3_open_v2 and
 * released with sqlite3_close_v2. A statement goes from sqlite3_prepare16_v2 through the bind
 * calls and repeated sqlite3_step, is rewound by sqlite3_reset for another run, and is released
 * once by sqlite3_finalize. Strings pass as UTF-8 byte arrays or pointers, except in the calls
 * ending in 16, which use UTF-16.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.SQLite {
    /// <summary>
    /// Native busy callback: pArg is the database handle it was registered with; a non-zero
    /// result asks the library to try again.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate int sqlite3_busy_callback(IntPtr pArg, int busyCounter);

    /// <summary>
    /// The entry points of the SQLite library that the provider calls. "sqlite3" is sqlite3.dll
    /// on Windows; Mono's config (/etc/mono/config) maps it to libsqlite3.so.0.
    /// </summary>
    internal static unsafe class NativeMethods
    {
        private const string SQLiteLibraryName = "sqlite3";

        /// <summary>
        /// Combined with OR these give 0x00000006, which opens the file for reading and writing and
        /// creates it when it does not exist.
        /// </summary>
        internal const int SQLITE_OPEN_READWRITE = 0x00000002;
        internal const int SQLITE_OPEN_CREATE = 0x00000004;

        /// <summary>
        /// Tells the library to copy a bound text or blob before the call returns.
        /// </summary>
        internal static readonly IntPtr SQLITE_TRANSIENT = new IntPtr(-1);

        /// <summary>
        /// The byte array is passed as a pointer to its first byte, so it must hold UTF-8 text
        /// ending in a zero byte; the new handle is written through ppDb.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_open_v2(byte[] filename, sqlite3** ppDb, int flags, IntPtr zVfs);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_close_v2(sqlite3* db);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* sqlite3_errmsg(sqlite3* db);

        /// <summary>
        /// When pErrMsg is not null, any message written there comes from the library's allocator
        /// and must be given back through sqlite3_free.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_exec(sqlite3* db, byte[] sql, IntPtr callback, IntPtr pArg, sbyte** pErrMsg);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void sqlite3_free(void* p);

        /// <summary>
        /// The native side keeps the callback pointer, so the managed delegate must stay referenced
        /// while it is registered, or the garbage collector may reclaim it.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_busy_handler(sqlite3* db, sqlite3_busy_callback callback, IntPtr pArg);

        /// <summary>
        /// Both report state the connection keeps from its latest insert, update or delete.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_changes(sqlite3* db);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long sqlite3_last_insert_rowid(sqlite3* db);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long sqlite3_memory_used();

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* sqlite3_libversion();

        /// <summary>
        /// nByte counts bytes, not chars: "SELECT 1" passes 16, and a negative value reads up to
        /// the terminating zero char.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_prepare16_v2(sqlite3* db, char* sql, int nByte, sqlite3_stmt** ppStmt, void** pzTail);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_step(sqlite3_stmt* pStmt);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_reset(sqlite3_stmt* pStmt);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_finalize(sqlite3_stmt* pStmt);

        /// <summary>
        /// Parameter indexes start at 1, and a name that matches no parameter gives 0.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_parameter_index(sqlite3_stmt* pStmt, byte[] name);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_null(sqlite3_stmt* pStmt, int index);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_int64(sqlite3_stmt* pStmt, int index, long value);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_double(sqlite3_stmt* pStmt, int index, double value);

        /// <summary>
        /// nBytes is in bytes, twice the char count; passing SQLITE_TRANSIENT as the destructor
        /// lets the caller unpin the buffer as soon as the call returns.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_text16(sqlite3_stmt* pStmt, int index, char* value, int nBytes, IntPtr destructor);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_blob(sqlite3_stmt* pStmt, int index, byte* value, int nBytes, IntPtr destructor);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_bind_zeroblob(sqlite3_stmt* pStmt, int index, int nBytes);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_column_count(sqlite3_stmt* pStmt);

        /// <summary>
        /// Column indexes start at 0, unlike the bind indexes. The type is read first because the
        /// typed getters convert the stored value.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_column_type(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_column_int(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long sqlite3_column_int64(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double sqlite3_column_double(sqlite3_stmt* pStmt, int iCol);

        /// <summary>
        /// The returned pointer belongs to the statement and stays valid only until the next step,
        /// reset or finalize, so the data must be copied out before then.
        /// </summary>
        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void* sqlite3_column_text16(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void* sqlite3_column_blob(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_column_bytes(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* sqlite3_column_name(sqlite3_stmt* pStmt, int iCol);

        [DllImport(SQLiteLibraryName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* sqlite3_column_decltype(sqlite3_stmt* pStmt, int iCol);
    }
}
