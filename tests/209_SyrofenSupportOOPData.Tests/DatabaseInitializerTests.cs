/*
 * Tests database creation and schema upgrade through DatabaseInitializer with a small two-table
 * schema. PipeSchema reports whatever version it is given and returns its fixed update statements,
 * so one class can stand for both an older and a newer schema. Each test works on a database file
 * in its own temporary folder and logs everything to a file there, which some tests read back.
 * Open gives a fresh connection for direct checks, which the tests dispose with using.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using Syrofen.SQLite;
using Syrofen.Support.OOP.Data.Database;
using Syrofen.Support.OOP.FileSystem;
using Syrofen.Support.OOP.Logging;
using Xunit;

namespace Syrofen.Support.OOP.Data.Tests
{
    public class DatabaseInitializerTests : IDisposable
    {
        /// <summary>
        /// A schema whose version and update statements come from the constructor, while its tables
        /// are always Pipe and Inspection.
        /// </summary>
        private class PipeSchema : SchemaDefinitionBase
        {
            private readonly int version;
            private readonly string[] updates;

            public PipeSchema(int version, params string[] updates)
            {
                this.version = version;
                this.updates = updates;
            }

            public override int SchemaVersion
            {
                get { return version; }
            }

            /// <summary>
            /// Both arguments are ignored; the same statements come back whatever version is asked
            /// for.
            /// </summary>
            public override IList<string> GetSchemaUpdateSQLStatements(int version, FilePath databasePath)
            {
                return updates;
            }

            protected override void InitializeTables()
            {
                DatabaseTable pipe = new DatabaseTable("Pipe");
                pipe.AddPrimaryKeyColumn("PipeID", KeyType.IntegerAutoIncrement);
                pipe.AddColumn("Label", SQLDataTypes.TEXT);
                // Length is a fixed-point double with two decimals, which is why 12.345 reads back
                // as 12.35 below.
                pipe.AddDoubleColumn("Length", FloatingPointFormatType.FixedPoint, 2);
                pipe.AddColumn("IsActive", SQLDataTypes.BOOLEAN);
                pipe.AddColumn("Installed", SQLDataTypes.DATETIME);
                Tables.Add(pipe);

                DatabaseTable inspection = new DatabaseTable("Inspection");
                inspection.AddPrimaryKeyColumn("InspectionID", KeyType.IntegerAutoIncrement);
                // The column comes out named FK_PipeID, as the Inspection insert below shows.
                inspection.AddForeignKeyColumn("PipeID", "Pipe", KeyType.Integer);
                Tables.Add(inspection);
            }
        }

        private readonly string folder = Path.Combine(Path.GetTempPath(), "oopdata-" + Guid.NewGuid().ToString("N"));
        private readonly FilePath databasePath;
        private readonly ActionLogger logger = new ActionLogger();

        public DatabaseInitializerTests()
        {
            Directory.CreateDirectory(folder);
            databasePath = new FilePath(folder, "network.db");
            // OutputLevel.All lets creation messages and error details reach the log file that the
            // tests read.
            logger.InitializeLogger(new FileLogger(new FilePath(folder, "test.log"), 1 << 20, false, true), OutputLevel.All);
        }

        public void Dispose()
        {
            logger.Close();
            Directory.Delete(folder, true);
        }

        private SQLiteConnection Open()
        {
            SQLiteConnection connection = new SQLiteConnection(databasePath.GetFullPath());
            connection.Open();
            return connection;
        }

        [Fact]
        public void SchemaClassesCreateTheDatabaseAndItsVersion()
        {
            PipeSchema schema = new PipeSchema(3);
            // Initializing on a file that does not exist reports success and leaves the file on
            // disk.
            Assert.True(new DatabaseInitializer(databasePath, schema, logger).InitializedSuccessfully);
            Assert.True(File.Exists(databasePath.GetFullPath()));

            DateTime installed = new DateTime(2019, 4, 1, 12, 30, 0);
            using (SQLiteConnection connection = Open())
            {
                Assert.Equal(3, SQLiteLibrary.GetSchemaVersion(connection));
                // sqlite_sequence is SQLite's own table, made because of the autoincrement keys.
                // Ordinal sorting keeps the expected order independent of culture.
                Assert.Equal(new[] { "Inspection", "Pipe", "sqlite_sequence" }, SQLiteLibrary.GetTableNames(connection).OrderBy(n => n, StringComparer.Ordinal).ToArray());

                // The values follow the table's column order: PipeID 7, Label, Length, IsActive
                // and Installed.
                string insert = schema.GetTable("Pipe").GetInsertSQL(7, "P-7", 12.345, true, installed);
                // The two single-row inserts together are expected to return 2.
                Assert.Equal(2, SQLiteLibrary.ExecuteDatabaseNonQuery(new[] { insert, "INSERT INTO Inspection(FK_PipeID) VALUES(7)" }, connection, logger));

                using (DbDataReader reader = SQLiteLibrary.ExecuteDatabaseReader(connection, "SELECT Label, Length, IsActive, Installed FROM Pipe WHERE PipeID = 7", logger))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("P-7", reader.GetString(0));
                    // 12.345 rounds to 12.35 under the column's two-decimal format.
                    Assert.Equal(12.35, reader.GetDouble(1));
                    Assert.True(reader.GetBoolean(2));
                    // The DATETIME column gives back exactly the value written, to the second.
                    Assert.Equal(installed, reader.GetDateTime(3));
                }
                Assert.Equal(1, SQLiteLibrary.ExecuteDatabaseScalarQuery("SELECT COUNT(*) FROM Inspection", connection, logger));
            }
            // Creating a new file is logged together with its path.
            Assert.Contains("An empty database was created in file: " + databasePath.Path + ".", File.ReadAllText(Path.Combine(folder, "test.log")));
        }

        [Fact]
        public void OlderDatabaseIsUpdatedOnlyWhenEveryUpdateSucceeds()
        {
            // Builds the database at version 1 first, so the next initializers find an older
            // schema.
            new DatabaseInitializer(databasePath, new PipeSchema(1), logger);

            // The second statement fails: the first is not kept and the version stays.
            Assert.False(new DatabaseInitializer(databasePath, new PipeSchema(2, "ALTER TABLE Pipe ADD COLUMN Notes TEXT", "ALTER TABLE Nothing ADD COLUMN X TEXT"), logger).InitializedSuccessfully);
            using (SQLiteConnection connection = Open())
            {
                Assert.Equal(1, SQLiteLibrary.GetSchemaVersion(connection));
                // GetTableDDL gives the table's definition text, where an added column would
                // appear.
                Assert.DoesNotContain("Notes", SQLiteLibrary.GetTableDDL(connection, "Pipe"));
            }

            // With only the valid statement, the upgrade succeeds and the version becomes 2.
            Assert.True(new DatabaseInitializer(databasePath, new PipeSchema(2, "ALTER TABLE Pipe ADD COLUMN Notes TEXT"), logger).InitializedSuccessfully);
            using (SQLiteConnection connection = Open())
            {
                Assert.Equal(2, SQLiteLibrary.GetSchemaVersion(connection));
                Assert.Contains("Notes TEXT", SQLiteLibrary.GetTableDDL(connection, "Pipe"));
            }
        }

        [Fact]
        public void FileThatIsNotADatabaseIsReported()
        {
            // Text long enough to fill a file header but not in SQLite's format.
            File.WriteAllText(databasePath.GetFullPath(), "Not a database, only some text that is long enough for a header.");
            // Both the direct creation call and the initializer fail on the file, and SQLite's own
            // error text reaches the log.
            Assert.False(SQLiteLibrary.CreateSqliteDatabase(databasePath));
            Assert.False(new DatabaseInitializer(databasePath, new PipeSchema(1), logger).InitializedSuccessfully);
            Assert.Contains("Message: file is not a database", File.ReadAllText(Path.Combine(folder, "test.log")));
        }
    }
}
