using System;
using System.Data;
using System.Globalization;

namespace Syrofen.SQLite {
    public partial class SQLiteCommand
    {
        /// <summary>
        /// Resets the statement, so one left on a row or after an error can run again, and binds
        /// each parameter whose value is not bound yet, by its name in the SQL text. Bindings
        /// survive the reset, so unchanged values are not bound again; a parameter that the text
        /// does not name is skipped.
        /// </summary>
        unsafe private void AssignParameterValues()
        {
            sqlite3_stmt* pStmt = statement.getStmt();
            NativeMethods.sqlite3_reset(pStmt);
            for (int i = 0; i < Parameters.Count; i++)
            {
                SQLiteParameter parameter = (SQLiteParameter)Parameters[i];
                if (parameter.ValueBound)
                {
                    continue;
                }
                int index = NativeMethods.sqlite3_bind_parameter_index(pStmt, SQLiteLibrary.ToUtf8(parameter.ParameterName));
                if (index > 0)
                {
                    SQLiteLibrary.Check(BindValue(pStmt, index, parameter.DbType, parameter.Value), Connection.getDbPtr());
                }
                parameter.ValueBound = true;
            }
        }

        /// <summary>
        /// Stores values the way SQLiteDataReader reads them back: booleans as 1 or 0, dates as
        /// Unix seconds, Guids as 16-byte blobs. DbType.Object takes its type from the value.
        /// </summary>
        unsafe private static int BindValue(sqlite3_stmt* pStmt, int index, DbType dbType, object value)
        {
            if (value == null || value is DBNull)
            {
                return NativeMethods.sqlite3_bind_null(pStmt, index);
            }
            if (dbType == DbType.Object)
            {
                dbType = GetDbType(value);
            }
            switch (dbType)
            {
                case DbType.Boolean:
                    return NativeMethods.sqlite3_bind_int64(pStmt, index, Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? 1 : 0);
                case DbType.Byte:
                case DbType.SByte:
                case DbType.Int16:
                case DbType.Int32:
                case DbType.Int64:
                case DbType.UInt16:
                case DbType.UInt32:
                case DbType.UInt64:
                    return NativeMethods.sqlite3_bind_int64(pStmt, index, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                case DbType.Single:
                case DbType.Double:
                case DbType.Decimal:
                case DbType.Currency:
                case DbType.VarNumeric:
                    return NativeMethods.sqlite3_bind_double(pStmt, index, Convert.ToDouble(value, CultureInfo.InvariantCulture));
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.Time:
                    return NativeMethods.sqlite3_bind_int64(pStmt, index, SQLiteLibrary.DateTimeToUnixTime(Convert.ToDateTime(value, CultureInfo.InvariantCulture)));
                case DbType.Guid:
                    return BindBlob(pStmt, index, value as byte[] ?? ((Guid)value).ToByteArray());
                case DbType.Binary:
                    return BindBlob(pStmt, index, (byte[])value);
                default:
                    string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                    fixed (char* pText = text)
                    {
                        return NativeMethods.sqlite3_bind_text16(pStmt, index, pText, text.Length * sizeof(char), NativeMethods.SQLITE_TRANSIENT);
                    }
            }
        }

        private static DbType GetDbType(object value)
        {
            if (value is Guid)
            {
                return DbType.Guid;
            }
            if (value is byte[])
            {
                return DbType.Binary;
            }
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Boolean:
                    return DbType.Boolean;
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return DbType.Int64;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return DbType.Double;
                case TypeCode.DateTime:
                    return DbType.DateTime;
                default:
                    return DbType.String;
            }
        }

        /// <summary>
        /// An empty array is bound as an empty blob, not as NULL.
        /// </summary>
        unsafe private static int BindBlob(sqlite3_stmt* pStmt, int index, byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return NativeMethods.sqlite3_bind_zeroblob(pStmt, index, 0);
            }
            fixed (byte* pBytes = bytes)
            {
                return NativeMethods.sqlite3_bind_blob(pStmt, index, pBytes, bytes.Length, NativeMethods.SQLITE_TRANSIENT);
            }
        }
    }
}
