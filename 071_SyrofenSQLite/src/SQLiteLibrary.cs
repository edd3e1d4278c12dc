/*
 * Turns native SQLite result codes into managed exceptions and converts values between SQLite
 * storage classes and .NET types. The Check overloads differ only in where the error text comes
 * from: a message buffer from sqlite3_exec, or the connection's last error read through
 * sqlite3_errmsg. Every Check overload throws through ThrowException, so a constraint failure
 * always surfaces as SQLiteConstraintViolationException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Syrofen.SQLite {
    internal class SQLiteLibrary
    {
        /// <summary>
        /// Kind is Unspecified, so converted values carry no UTC or local marking.
        /// </summary>
        static private DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

        private SQLiteLibrary()
        {
        }

        /// <summary>
        /// The caller owns pErrMsg and frees it after this returns or throws.
        /// </summary>
        unsafe static public void Check(int sqliteRetVal, sbyte* pErrMsg)
        {
            if (sqliteRetVal != (int)SQLiteErrors.SQLITE_OK)
            {
                string message = new string(pErrMsg);
                ThrowException(sqliteRetVal, message);
            }
        }

        /// <summary>
        /// For step results, where success is DONE or ROW rather than OK. The message is the
        /// connection's latest error.
        /// </summary>
        unsafe static public void Check(int sqliteRetVal, int expectedRetVal, sqlite3* db)
        {
            if (sqliteRetVal != expectedRetVal)
            {
                string message = new string(NativeMethods.sqlite3_errmsg(db));
                ThrowException(sqliteRetVal, message);
            }
        }


        unsafe static public void Check(int sqliteRetVal, sqlite3* db)
        {
            if (sqliteRetVal != (int)SQLiteErrors.SQLITE_OK)
            {
                string message = new string(NativeMethods.sqlite3_errmsg(db));
                ThrowException(sqliteRetVal, message);
            }
        }

        static private void ThrowException(int errorCode, string errorMessage)
        {
            switch (errorCode)
            {
                case (int)SQLiteErrors.SQLITE_CONSTRAINT:
                    throw new SQLiteConstraintViolationException(errorMessage);
                default:
                    throw new SQLiteException(errorCode, errorMessage);
            }
        }

        static public long DateTimeToUnixTime(DateTime dateTime)
        {
            // Keeps whole seconds only and drops the sub-second parts. A span of 1 day, 2 h, 3 min
            // and 4 s gives ((1*24+2)*60+3)*60+4 = 93784.
            TimeSpan span = dateTime.Subtract(SQLiteLibrary.UnixEpoch);
            return ((span.Days * 24L + span.Hours) * 60L + span.Minutes) * 60L + span.Seconds;
        }
        static public DateTime UnixTimeToDateTime(long unixTime)
        {
            return SQLiteLibrary.UnixEpoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// Boxes a column of the current row by its stored type, read the same way as
        /// SQLiteDataReader.GetFieldType: NULL gives DBNull, integers give int (long when the value
        /// needs 64 bits), DateTime or bool by the declared type, and blobs declared GUID a Guid.
        /// </summary>
        unsafe static public object MarshalValue(sqlite3_stmt* pStmt, int ordinal)
        {
            string typeName = null;
            sbyte* pDeclType = NativeMethods.sqlite3_column_decltype(pStmt, ordinal);
            if (pDeclType != null)
            {
                typeName = new string(pDeclType).ToUpper();
            }
            switch ((SQLiteDataType)NativeMethods.sqlite3_column_type(pStmt, ordinal))
            {
                case SQLiteDataType.SQLITE_INTEGER:
                    long value = NativeMethods.sqlite3_column_int64(pStmt, ordinal);
                    if (typeName != null && (typeName.Contains("DATE") || typeName.Contains("TIME")))
                    {
                        return UnixTimeToDateTime(value);
                    }
                    if (typeName != null && (typeName.Equals("BIT") || typeName.Contains("BOOL")))
                    {
                        return value == 1;
                    }
                    // Values that fit in 32 bits are boxed as int and others as long, so
                    // 3000000000 stays a long.
                    if (value >= int.MinValue && value <= int.MaxValue)
                    {
                        return (int)value;
                    }
                    return value;
                case SQLiteDataType.SQLITE_FLOAT:
                    return NativeMethods.sqlite3_column_double(pStmt, ordinal);
                case SQLiteDataType.SQLITE_TEXT:
                    return new string((char*)NativeMethods.sqlite3_column_text16(pStmt, ordinal));
                case SQLiteDataType.SQLITE_BLOB:
                    byte* pBlob = (byte*)NativeMethods.sqlite3_column_blob(pStmt, ordinal);
                    byte[] blob = new byte[NativeMethods.sqlite3_column_bytes(pStmt, ordinal)];
                    // A zero-length blob can have a null data pointer, so the copy is skipped for
                    // it.
                    if (blob.Length > 0)
                    {
                        Marshal.Copy((IntPtr)pBlob, blob, 0, blob.Length);
                    }
                    // A GUID column with any length other than 16 is returned as raw bytes.
                    if (typeName != null && typeName.Contains("GUID") && blob.Length == 16)
                    {
                        return new Guid(blob);
                    }
                    return blob;
                default:
                    return DBNull.Value;
            }
        }

        /// <summary>
        /// Null-terminated UTF-8 text, as the native calls that take char* expect.
        /// </summary>
        static public byte[] ToUtf8(string text)
        {
            // The terminator is appended before encoding so that the array ends in a zero byte.
            return Encoding.UTF8.GetBytes(text + "\0");
        }
    }
}
