/*
 * Reads the rows of one prepared statement handed over by a command, stepping it natively on each
 * Read and converting columns of the current row on request. Types come from each value's stored
 * SQLite type, refined by the column's declared type. These are the same rules MarshalValue uses
 * for GetValue, so a column's reported type can change from row to row. The reader owns the
 * statement: Close or Dispose returns it to the connection for finalizing, after which IsClosed is
 * true. Name lookup, schema, further result sets and several typed getters are not supported.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syrofen.SQLite {

    public partial class SQLiteDataReader
      : DbDataReader
    {
        /// <summary>
        /// This is null once the reader is closed, and every accessor that reads a column then
        /// throws NullReferenceException.
        /// </summary>
        private SQLiteStatement statement;
        private SQLiteConnection connection;

        internal SQLiteDataReader(SQLiteStatement statement, SQLiteConnection connection)
        {
            this.statement = statement;
            this.connection = connection;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Syrofen.SQLite.SQLiteLibrary.Check(System.Int32,Syrofen.SQLite.sqlite3*)")]
        public override void Close()
        {
            // Finalizing through the connection keeps its pruning count right. A second Close
            // finds statement null and does nothing.
            SQLiteStatement current = statement;
            if (current != null)
            {
                connection.FinalizeStatement(current);
            }
            statement = null;
        }

        public override string GetDataTypeName(int ordinal)
        {
            throw new NotImplementedException();
        }

        public override IEnumerator GetEnumerator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the current row's value, so call it after Read. An integer in a column declared,
        /// for example, TIMESTAMP reports DateTime, and one declared BIT or BOOLEAN reports bool.
        /// BIT must match exactly, while the other words only need to appear in the declared type.
        /// Other integers report int even when the value needs 64 bits, although GetValue returns
        /// long for those. Expression columns have no declared type and take the plain branch.
        /// </summary>
        unsafe public override Type GetFieldType(int ordinal)
        {
            string typeName;

            SQLiteDataType type = (SQLiteDataType)NativeMethods.sqlite3_column_type(statement.getStmt(), ordinal);
            switch (type)
            {
                case SQLiteDataType.SQLITE_INTEGER:
                    sbyte* p = NativeMethods.sqlite3_column_decltype(statement.getStmt(), ordinal);
                    if (p != null)
                    {
                        typeName = new string(p);
                        typeName = typeName.ToUpper();
                        if (typeName.Contains("DATE") || typeName.Contains("TIME"))
                        {
                            return typeof(DateTime);
                        }
                        if (typeName.Equals("BIT") || typeName.Contains("BOOL"))
                        {
                            return typeof(bool);
                        }
                    }
                    return typeof(int);
                case SQLiteDataType.SQLITE_FLOAT:
                    return typeof(double);
                case SQLiteDataType.SQLITE_TEXT:
                    return typeof(string);
                case SQLiteDataType.SQLITE_BLOB:
                case SQLiteDataType.SQLITE_NULL:
                    sbyte* p2 = NativeMethods.sqlite3_column_decltype(statement.getStmt(), ordinal);
                    if (p2 != null)
                    {
                        typeName = new string(p2);
                        typeName = typeName.ToUpper();
                        if (typeName.Contains("GUID"))
                        {
                            return typeof(Guid);
                        }
                    }
                    // Blob and NULL columns report byte[] unless the declared type mentions GUID.
                    return typeof(byte[]);
            }
            // Reached only for a type code outside the five SQLite storage classes.
            throw new NotSupportedException();
        }

        unsafe public override string GetName(int ordinal)
        {
            return new string(NativeMethods.sqlite3_column_name(statement.getStmt(), ordinal));
        }

        public override int GetOrdinal(string name)
        {
            throw new NotImplementedException();
        }

        public override DataTable GetSchemaTable()
        {
            return null;
        }

        /// <summary>
        /// Only a stored 1 is true; 2 or -1 read as false.
        /// </summary>
        unsafe public override bool GetBoolean(int ordinal)
        {
            return (((byte)(NativeMethods.sqlite3_column_int(statement.getStmt(), ordinal) == 1 ? 1 : 0)) != 0);
        }

        public override byte GetByte(int ordinal)
        {
            throw new NotImplementedException();
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            throw new NotImplementedException();
        }

        public override char GetChar(int ordinal)
        {
            throw new NotImplementedException();
        }

        unsafe public override DateTime GetDateTime(int ordinal)
        {
            // The stored integer is read as seconds since the Unix epoch, the same form
            // DateTimeToUnixTime produces.
            return SQLiteLibrary.UnixTimeToDateTime(NativeMethods.sqlite3_column_int64(statement.getStmt(), ordinal));
        }

        unsafe public override float GetFloat(int ordinal)
        {
            return (float)NativeMethods.sqlite3_column_double(statement.getStmt(), ordinal);
        }

        unsafe public override double GetDouble(int ordinal)
        {
            return NativeMethods.sqlite3_column_double(statement.getStmt(), ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads up to 16 bytes through GetBytes and returns Guid.Empty when it reports none
        /// copied. Otherwise the whole 16-byte buffer goes to the Guid constructor, and any bytes
        /// not filled stay zero.
        /// </summary>
        public override Guid GetGuid(int ordinal)
        {
            byte[] blob = new byte[16];
            if (0 == GetBytes(ordinal, 0, blob, 0, blob.Length))
            {
                return Guid.Empty;
            }
            System.Guid retVal = new System.Guid(blob);
            return retVal;
        }

        /// <summary>
        /// The 32-bit value is cast to short, keeping the low 16 bits, so 70000 becomes 4464.
        /// </summary>
        unsafe public override short GetInt16(int ordinal)
        {
            return (short)NativeMethods.sqlite3_column_int(statement.getStmt(), ordinal);
        }

        unsafe public override int GetInt32(int ordinal)
        {
            return NativeMethods.sqlite3_column_int(statement.getStmt(), ordinal);
        }

        unsafe public override long GetInt64(int ordinal)
        {
            return NativeMethods.sqlite3_column_int64(statement.getStmt(), ordinal);
        }

        unsafe public override object GetValue(int ordinal)
        {
            return SQLiteLibrary.MarshalValue(statement.getStmt(), ordinal);
        }

        /// <summary>
        /// Fills as many entries as both the array and the row allow. A 3-element array over 5
        /// columns gets 3 values, and the method returns 3.
        /// </summary>
        public override int GetValues(object[] values)
        {
            int retVal = System.Math.Min(values.Length, FieldCount);
            for (int i = 0; i < retVal; ++i)
                values[i] = GetValue(i);
            return retVal;
        }

        unsafe public override string GetString(int ordinal)
        {
            // A NULL value yields a null pointer, which the string constructor turns into an empty
            // string.
            return new string((char*)NativeMethods.sqlite3_column_text16(statement.getStmt(), ordinal));
        }

        /// <summary>
        /// ROW maps to true and DONE to false. Any other result is an error, and Check throws it
        /// with the connection's message.
        /// </summary>
        unsafe public override bool Read()
        {
            int iRetVal = NativeMethods.sqlite3_step(statement.getStmt());
            if (iRetVal == (int)SQLiteErrors.SQLITE_ROW)
            {
                return true;
            }
            if (iRetVal == (int)SQLiteErrors.SQLITE_DONE)
            {
                return false;
            }
            SQLiteLibrary.Check(iRetVal, connection.getDbPtr());
            return false;
        }

        public override bool NextResult()
        {
            throw new NotSupportedException();
        }

        unsafe public override bool IsDBNull(int ordinal)
        {
            // 5 is SQLite's type code for a NULL value in the current row.
            return (((byte)(NativeMethods.sqlite3_column_type(statement.getStmt(), ordinal) == 5 ? 1 : 0)) != 0);
        }

        public override int Depth
        {
            get
            {
                return 1;
            }
        }

        unsafe public override int FieldCount
        {
            get
            {
                return NativeMethods.sqlite3_column_count(statement.getStmt());
            }
        }

        public override bool HasRows
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override bool IsClosed
        {
            get
            {
                return ((byte)(statement == null ? 1 : 0)) != 0;
            }
        }

        /// <summary>
        /// sqlite3_changes is per connection, so this reports the latest change count there rather
        /// than one tied to this reader's statement.
        /// </summary>
        unsafe public override int RecordsAffected
        {
            get
            {
                return NativeMethods.sqlite3_changes(connection.getDbPtr());
            }
        }

        public override int VisibleFieldCount
        {
            get
            {
                return FieldCount;
            }
        }

        public override object this[string name]
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override object this[int ordinal]
        {
            get
            {
                return GetValue(ordinal);
            }
        }

        /// <summary>
        /// The base dispose runs in finally, so it happens even if closing the reader throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeImpl(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeImpl(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// As for the command: the finalizer thread leaves the statement to the connection.
        /// </summary>
        private void DisposeImpl([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                Close();
        }
    }
}
