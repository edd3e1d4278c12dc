/*
 * Tests the Syrofen SQLite provider against a throwaway database file. Each test builds a fresh
 * file through OpenNewDatabase, runs commands on it and reads the results back. The tests cover
 * parameter binding and reuse, typed reads through the data reader, scalar execution, transactions
 * that roll back or commit, and the exceptions raised for constraint, syntax and file errors.
 * xUnit makes a new instance of the class for each test, so each test gets its own file name, and
 * Dispose deletes that file afterwards.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Syrofen.SQLite;
using Xunit;

namespace Syrofen.SQLite.Tests
{
    public class SQLiteProviderTests : IDisposable
    {
        /// <summary>
        /// A new name per instance, so tests running side by side never share a database file; the
        /// "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "sqlite-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            // File.Delete does not throw when the file is already gone, which is the case after
            // the last test deletes the file itself.
            File.Delete(fileName);
        }

        /// <summary>
        /// Creates the file through the engine, opens a connection on it and runs the given CREATE
        /// TABLE statement. The caller owns the open connection that is returned and must dispose
        /// it.
        /// </summary>
        private SQLiteConnection OpenNewDatabase(string createTable)
        {
            // The engine creates the file first because Open on a missing file throws, as the last
            // test shows.
            new SQLiteEngine(fileName).CreateDatabase();
            SQLiteConnection connection = new SQLiteConnection(fileName);
            connection.Open();
            using (SQLiteCommand command = new SQLiteCommand(createTable, connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        /// <summary>
        /// Reads the row count of table T. The unboxing cast to int only works because
        /// ExecuteScalar hands back the count as an Int32, not a 64-bit value.
        /// </summary>
        private static int Count(SQLiteConnection connection)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM T", connection))
            {
                return (int)command.ExecuteScalar();
            }
        }

        [Fact]
        public void RowsWrittenWithParametersReadBackThroughTheReader()
        {
            Guid guid = Guid.NewGuid();
            DateTime stamp = new DateTime(2020, 5, 6, 7, 8, 9);
            // The columns declare BOOLEAN, DATETIME and GUID, and the reader later reports bool
            // for Flag and returns DateTime and Guid objects from GetValue for Stamp and Key.
            using (SQLiteConnection connection = OpenNewDatabase("CREATE TABLE T(ID INTEGER PRIMARY KEY, Name TEXT, Value REAL, Flag BOOLEAN, Stamp DATETIME, Key GUID, Data BLOB)"))
            {
                using (SQLiteCommand insert = new SQLiteCommand("INSERT INTO T(Name, Value, Flag, Stamp, Key, Data) VALUES(@Name, @Value, @Flag, @Stamp, @Key, @Data)", connection))
                {
                    insert.Parameters.Add(new SQLiteParameter("@Name", DbType.String, "Pipe ä"));
                    insert.Parameters.Add(new SQLiteParameter("@Value", DbType.Double, 1.25));
                    insert.Parameters.Add(new SQLiteParameter("@Flag", DbType.Boolean, true));
                    insert.Parameters.Add(new SQLiteParameter("@Stamp", DbType.DateTime, stamp));
                    insert.Parameters.Add(new SQLiteParameter("@Key", DbType.Guid, guid));
                    insert.Parameters.Add(new SQLiteParameter("@Data", DbType.Binary, new byte[] { 1, 2, 3 }));
                    Assert.Equal(1, insert.ExecuteNonQuery());
                    // The table was empty and ID is an INTEGER PRIMARY KEY, so the first row gets
                    // rowid 1.
                    Assert.Equal(1L, connection.GetLastInsertRowId());

                    // Only the changed values are bound again; the others keep their binding.
                    insert.Parameters["@Name"].Value = null;
                    insert.Parameters["@Flag"].Value = false;
                    // This second run inserts row 2 with a null Name and a false Flag. The other
                    // four values come from the bindings kept from the first run.
                    Assert.Equal(1, insert.ExecuteNonQuery());
                }

                using (SQLiteCommand select = new SQLiteCommand("SELECT ID, Name, Value, Flag, Stamp, Key, Data FROM T ORDER BY ID", connection))
                using (DbDataReader reader = select.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(7, reader.FieldCount);
                    Assert.Equal("Name", reader.GetName(1));
                    // GetValue on the ID column yields a boxed Int32, which is why it equals the
                    // int literal 1.
                    Assert.Equal(1, reader.GetValue(0));
                    Assert.Equal("Pipe ä", reader.GetString(1));
                    Assert.Equal(1.25, reader.GetDouble(2));
                    Assert.True(reader.GetBoolean(3));
                    Assert.Equal(typeof(bool), reader.GetFieldType(3));
                    Assert.Equal(stamp, reader.GetDateTime(4));
                    Assert.Equal(stamp, reader.GetValue(4));
                    Assert.Equal(guid, reader.GetGuid(5));
                    Assert.Equal(guid, reader.GetValue(5));
                    byte[] buffer = new byte[10];
                    // Reading from offset 1 of the 3-byte blob into a 10-byte buffer copies only
                    // the 2 remaining bytes, returns 2 and fills buffer[0] and buffer[1] with 2
                    // and 3.
                    Assert.Equal(2L, reader.GetBytes(6, 1, buffer, 0, buffer.Length));
                    Assert.Equal(new byte[] { 2, 3 }, new[] { buffer[0], buffer[1] });

                    Assert.True(reader.Read());
                    Assert.True(reader.IsDBNull(1));
                    Assert.Equal(DBNull.Value, reader.GetValue(1));
                    Assert.False(reader.GetBoolean(3));
                    // Value still reads 1.25 in row 2 even though only Name and Flag were set
                    // again, and no third row follows.
                    Assert.Equal(1.25, reader.GetDouble(2));
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void CommandRunsAgainWithNewParameterValues()
        {
            using (SQLiteConnection connection = OpenNewDatabase("CREATE TABLE T(ID INTEGER PRIMARY KEY, Value INTEGER)"))
            {
                using (SQLiteCommand insert = new SQLiteCommand("INSERT INTO T(Value) VALUES(@Value)", connection))
                {
                    // The parameter starts with no value; each pass of the loop sets it before
                    // executing.
                    insert.Parameters.Add(new SQLiteParameter("@Value", DbType.Int32));
                    // The three runs insert rows 1, 2 and 3 holding 10, 20 and NULL.
                    foreach (object value in new object[] { 10, 20, DBNull.Value })
                    {
                        insert.Parameters[0].Value = value;
                        insert.ExecuteNonQuery();
                    }
                }

                using (SQLiteCommand select = new SQLiteCommand("SELECT Value FROM T WHERE ID = @ID", connection))
                {
                    select.Parameters.Add(new SQLiteParameter("@ID", DbType.Int32, 1));
                    // ExecuteScalar returns the first column of the first row as a boxed int.
                    Assert.Equal(10, select.ExecuteScalar());
                    // The statement was left on its row; the next run starts it again.
                    select.Parameters[0].Value = 2;
                    Assert.Equal(20, select.ExecuteScalar());

                    // -1 is a sentinel. After the next call it must be null, which proves
                    // ExecuteInt32 overwrote it with row 3's NULL and still returned true because
                    // a row was found.
                    int? value = -1;
                    select.Parameters[0].Value = 3;
                    Assert.True(select.ExecuteInt32(ref value));
                    Assert.Null(value);
                    select.Parameters[0].Value = 4;
                    // No row has ID 4, so ExecuteInt32 reports false and ExecuteScalar yields
                    // null, not DBNull.Value.
                    Assert.False(select.ExecuteInt32(ref value));
                    Assert.Null(select.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void RolledBackTransactionKeepsNothing()
        {
            using (SQLiteConnection connection = OpenNewDatabase("CREATE TABLE T(ID INTEGER PRIMARY KEY)"))
            {
                using (SQLiteCommand insert = new SQLiteCommand("INSERT INTO T DEFAULT VALUES", connection))
                {
                    DbTransaction transaction = connection.BeginTransaction();
                    insert.Transaction = transaction;
                    insert.ExecuteNonQuery();
                    insert.ExecuteNonQuery();
                    // Count runs on the same connection, so it sees the two rows that are not yet
                    // committed.
                    Assert.Equal(2, Count(connection));
                    transaction.Rollback();
                    Assert.Equal(0, Count(connection));

                    // Disposed before Commit: rolled back too, and the connection can begin again.
                    using (DbTransaction uncommitted = connection.BeginTransaction())
                    {
                        insert.Transaction = uncommitted;
                        insert.ExecuteNonQuery();
                    }
                    // A new transaction can begin after the disposed one, and only this third
                    // insert is committed.
                    transaction = connection.BeginTransaction();
                    insert.Transaction = transaction;
                    insert.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
            // A second, newly opened connection confirms that exactly the committed row reached
            // the file.
            using (SQLiteConnection connection = new SQLiteConnection(fileName))
            {
                connection.Open();
                Assert.Equal(1, Count(connection));
            }
        }

        [Fact]
        public void ErrorsCarryTheLibrarysCodeAndMessage()
        {
            using (SQLiteConnection connection = OpenNewDatabase("CREATE TABLE T(ID INTEGER PRIMARY KEY)"))
            {
                using (SQLiteCommand insert = new SQLiteCommand("INSERT INTO T(ID) VALUES(1)", connection))
                {
                    insert.ExecuteNonQuery();
                    // Inserting ID 1 a second time breaks the primary key, and the provider raises
                    // its constraint-specific exception type for it.
                    Assert.Throws<SQLiteConstraintViolationException>(() => insert.ExecuteNonQuery());
                }
                // The misspelled keyword fails, and ErrorCode carries SQLite's generic result code
                // 1 (SQLITE_ERROR).
                SQLiteException syntax = Assert.Throws<SQLiteException>(() => new SQLiteCommand("SELEC 1", connection).ExecuteNonQuery());
                Assert.Equal(1, syntax.ErrorCode);
            }

            // A file that is not a database opens, and fails on its first statement.
            File.WriteAllText(fileName, "This is a text file, not a database, and it is long enough to hold a header.");
            // Overwriting the database with text leaves a file whose header is not SQLite's. The
            // query then fails with result code 26 (SQLITE_NOTADB), and the library's message
            // passes through unchanged.
            using (SQLiteConnection connection = new SQLiteConnection(fileName))
            {
                connection.Open();
                SQLiteException error = Assert.Throws<SQLiteException>(() => new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master", connection).ExecuteScalar());
                Assert.Equal(26, error.ErrorCode);
                Assert.Equal("file is not a database", error.Message);
            }

            // Open does not create a missing file.
            File.Delete(fileName);
            // Open throws before a connection exists to dispose; the test's Dispose later deletes
            // the missing file without error.
            Assert.Throws<SQLiteException>(() => new SQLiteConnection(fileName).Open());
            Assert.False(File.Exists(fileName));
        }
    }
}
