using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{

    public partial class SqliteAppSettings
    {
        #region IDisposable Implementation
        /// <summary>
        /// Releases all resources .
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SqliteAppSettings"/> class.
        /// </summary>
        /// <param name="filename">Name of the registry database file.</param>
        internal SqliteAppSettings(string filename)
        {
            // Opening can create, rename, delete or recreate the registry file. Failures while
            // opening are traced rather than thrown.
            this.filename = filename;
            OpenRegistryDatabase(filename);
        }
        #endregion

        #region Database Connection
        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        private SQLiteConnection Connection
        {
            get
            {
                // Opens lazily and again after CloseConnection sets the field to null. Each new
                // connection gets the busy handler.
                if (sqliteConnection == null)
                {
                    sqliteConnection = new SQLiteConnection(filename);
                    sqliteConnection.Open();
                    sqliteConnection.SetBusyHandler(new BusyHandlerDelegate(BusyHandler), null);
                }

                return sqliteConnection;
            }
        }
        #endregion

        #region SchemaVersion
        /// <summary>
        /// Gets or sets a value indicating whether [schema modified].
        /// </summary>
        /// <value><c>true</c> if [schema modified]; otherwise, <c>false</c>.</value>
        private bool RegistryModified
        {
            get
            {
                return registryModified;
            }

            set
            {
                registryModified = value;
            }
        }
        #endregion

        #region Implementation
        #region Manage HM SQLite Databases
        /// <summary>
        /// This method is figure out what to do if there is a busy db.
        /// By default it will wait about .25 seconds between retries
        /// and bail after around 13 seconds.
        /// </summary>
        /// <param name="context">This is probably always null.</param>
        /// <param name="busyCounter">The number of times we've been running this logic.</param>
        /// <returns><c>true</c> to try again.  <c>false</c> to throw an exception.</returns>
        private bool BusyHandler(object context, int busyCounter)
        {
            // About 50 retries of 250 ms each, roughly 12.5 to 13 seconds, before SQLite reports
            // the database as busy.
            if (busyCounter > 50)
            {
                // Bail after about 13 seconds.
                return false;
            }

            Thread.Sleep(250);
            return true;
        }

        /// <summary>
        /// Version written to HMISchemaVersionInfo. It is separate from CurrentSchemaVersion, which
        /// tags library type rows.
        /// </summary>
        private readonly Version RegistryDBSchemaVersion = new Version(10, 0, 0, 0);
        /// <summary>
        /// Opens the registry database.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void OpenRegistryDatabase(string fileName)
        {
            // A new file gets the tables and version row. UpdateSchema closes the connection
            // afterwards.
            if (!File.Exists(fileName))
            {
                // The file doesn't exist yet, so create a new registry database.
                SqliteLibrary.CreateSqliteDatabase(fileName);

                // Update the Current Schema Version, we just created this Registry file.
                UpdateSchema();
                return;
            }

            try
            {
                // A file without HMISchemaVersionInfo is moved aside to ".tmp", replacing any
                // earlier one. A fresh registry is then built under the original name. The
                // recursive call takes the new-file branch because the path no longer exists.
                if (!SqliteLibrary.TableExists(Connection, "HMISchemaVersionInfo"))
                {
                    if (sqliteConnection != null)
                    {
                        // Closed first so the file handle is released before the rename.
                        CloseConnection();
                    }

                    // We blow away the old HM 8 registry.  Frankly, it's not worth trying to upgrade.
                    string tempFileName = fileName + ".tmp";
                    if (File.Exists(tempFileName))
                    {
                        File.Delete(tempFileName);
                    }

                    File.Move(fileName, tempFileName); // Rename the file we're upgrading.

                    OpenRegistryDatabase(fileName);
                }
                else
                {
                    VerifySchema();
                }
            }
            catch (Exception e)
            {
                // On any failure the file is deleted and rebuilt, losing its registry contents. A
                // second failure is only traced, and the constructor returns anyway.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenRegistryDatabase", e);

                try
                {
                    File.Delete(fileName);
                    OpenRegistryDatabase(fileName);
                }
                catch (Exception e2)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "OpenRegistryDatabase", e2);
                }
            }
        }

        /// <summary>
        /// Verifies the schema.
        /// </summary>
        private void VerifySchema()
        {
            // We'll start with a version we know is too high.
            Version version = new Version(int.MaxValue, int.MaxValue);

            // Column ordinal 4 must be SchemaInfo, as in the INSERT column order in
            // UpdateSchemaVersionInfoRow. It holds four Int32 values written by BinaryWriter.
            using (SQLiteCommand schemaVersionCommand =
                new SQLiteCommand(@"SELECT * FROM HMISchemaVersionInfo WHERE SchemaVersionInfoID = 1;", Connection))
            {
                using (DbDataReader reader = schemaVersionCommand.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        byte[] versionBlob = new byte[16];
                        reader.GetBytes(4, 0, versionBlob, 0, versionBlob.Length);

                        using (MemoryStream memoryStream = new MemoryStream(versionBlob))
                        {
                            BinaryReader binaryReader = new BinaryReader(memoryStream);

                            int major = binaryReader.ReadInt32();
                            int minor = binaryReader.ReadInt32();
                            int build = binaryReader.ReadInt32();
                            int revision = binaryReader.ReadInt32();

                            version = new Version(major, minor, build, revision);
                        }
                    }
                }

                // Any mismatch, higher or lower, rewrites only the version row; the tables are not
                // changed. A missing row leaves version at int.MaxValue, so the row is written
                // then.
                if (version != RegistryDBSchemaVersion)
                {
                    version = RegistryDBSchemaVersion;
                    UpdateSchemaVersionInfoRow(version);
                }
            }

        }

        /// <summary>
        /// Updates the schema.
        /// </summary>
        private void UpdateSchema()
        {
            // Must match the embedded resource's manifest name, or no schema stream is found.
            string embeddedResourceName = "Syrofen.Domain.LibraryObjects.SqliteEngineeringLibrary.ddl";

            // Create the kernel schema SQL tables
            SqliteDataConnectionBase.CreateCoreSchemaTables(Connection,
                Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResourceName));

            // Update the schema version info row.
            Version version = RegistryDBSchemaVersion;
            UpdateSchemaVersionInfoRow(version);

            // Closed so the Connection property reopens lazily for later calls.
            CloseConnection();
        }

        /// <summary>
        /// Updates the schema version info row.
        /// </summary>
        /// <param name="version">The version.</param>
        private void UpdateSchemaVersionInfoRow(Version version)
        {
            // Tries UPDATE first and INSERTs row 1 only when nothing was updated, so one version
            // row with ID 1 results.
            using (SQLiteCommand newSchemaCommand = new SQLiteCommand(
                @"UPDATE HMISchemaVersionInfo SET " +
                    "MajorVersion = @MajorVersion, " +
                    "MinorVersion = @MinorVersion, " +
                    "Born = @Born, " +
                    "SchemaInfo = @SchemaInfo " +
                    "WHERE SchemaVersionInfoID = 1;",
                    Connection))
            {
                newSchemaCommand.Parameters.Add(new SQLiteParameter("@MajorVersion", DbType.Int32, version.Major));
                newSchemaCommand.Parameters.Add(new SQLiteParameter("@MinorVersion", DbType.Int32, version.Minor));
                newSchemaCommand.Parameters.Add(new SQLiteParameter("@Born", DbType.DateTime, DateTime.Now));
                newSchemaCommand.Parameters.Add(new SQLiteParameter("@SchemaInfo", DbType.Binary));

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

                    binaryWriter.Write(version.Major);
                    binaryWriter.Write(version.Minor);
                    binaryWriter.Write(version.Build);
                    binaryWriter.Write(version.Revision);

                    // GetBuffer can return more than 16 bytes of capacity. VerifySchema reads only
                    // the first 16, for example 10, 0, 0, 0 as four 4-byte integers.
                    byte[] buf = memoryStream.GetBuffer();
                    newSchemaCommand.Parameters["@SchemaInfo"].Value = buf;

                    if (1 != newSchemaCommand.ExecuteNonQuery())
                    {
                        using (SQLiteCommand insertNewSchemaCommand = new SQLiteCommand(
                            @"INSERT INTO HMISchemaVersionInfo (SchemaVersionInfoID, MajorVersion, MinorVersion, Born, SchemaInfo) " +
                                "VALUES (1, @MajorVersion, @MinorVersion, @Born, @SchemaInfo);",
                            Connection))
                        {
                            insertNewSchemaCommand.Parameters.Add(
                                new SQLiteParameter("@MajorVersion", DbType.Int32, version.Major));
                            insertNewSchemaCommand.Parameters.Add(
                                new SQLiteParameter("@MinorVersion", DbType.Int32, version.Minor));
                            insertNewSchemaCommand.Parameters.Add(
                                new SQLiteParameter("@Born", DbType.DateTime, DateTime.Now));
                            insertNewSchemaCommand.Parameters.Add(
                                new SQLiteParameter("@SchemaInfo", DbType.Binary, buf));

                            if (1 != insertNewSchemaCommand.ExecuteNonQuery())
                            {
                                throw new ArgumentException();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Closes the connection.
        /// </summary>
        private void CloseConnection()
        {
            // Safe to call repeatedly; a later Connection access reopens.
            if (sqliteConnection == null)
            {
                return;
            }

            sqliteConnection.Close();
            sqliteConnection = null;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // The connection is closed before maintenance copies and compacts the file. The
            // disposing flag is not consulted.
            CloseConnection();

            if (RegistryModified)
            {
                RunMaintenance(filename);
            }

            // Cleared so a second Dispose does not repeat the backup and compaction.
            RegistryModified = false;
        }

        /// <summary>
        /// Cleans up the database and makes a back up of the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void RunMaintenance(string fileName)
        {
            // Make a backup of the Registry 
            string backUpName01 = string.Format(CultureInfo.InvariantCulture, "{0}01.bak", fileName);
            // Two backup generations: for "reg.db", "reg.db01.bak" moves to "reg.db02.bak",
            // replacing it, and the current file is then copied to "reg.db01.bak".
            string backUpName02 = string.Format(CultureInfo.InvariantCulture, "{0}02.bak", fileName);
            if (File.Exists(backUpName01))
            {
                if (File.Exists(backUpName02))
                {
                    File.Delete(backUpName02);
                }

                File.Move(backUpName01, backUpName02);
            }

            // Back up the new version of the Registry
            File.Copy(fileName, backUpName01, true);

            // Compaction runs only after the backup copy, so the backup holds the file as it was
            // before compacting.
            SQLiteEngine engine = new SQLiteEngine(fileName);
            engine.Compact(fileName);
        }
        #endregion

        #region Database Specific Helper Methods

        /// <summary>
        /// Checks the types in DB.
        /// </summary>
        /// <param name="products">The products.</param>
        private void CheckProductsInDB(HmiProductBeta[] products)
        {
            // Inserts any missing product with Name set to the enum name, which
            // GetVersionsInRegistrySorted later matches on. An empty array does nothing.
            using (SQLiteCommand checkProductCommand =
                new SQLiteCommand(
                    @"SELECT 1 FROM HMIProduct WHERE ProductID = @ProductID;",
                    Connection))
            {
                checkProductCommand.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));

                for (int i = 0; i < products.Length; i++)
                {
                    checkProductCommand.Parameters["@ProductID"].Value = (int)products[i];

                    int? count = null;

                    if (!checkProductCommand.ExecuteInt32(ref count))
                    {
                        using (SQLiteCommand registerProductCommand =
                            new SQLiteCommand(
                                string.Format(CultureInfo.InvariantCulture,
                                              @"INSERT INTO HMIProduct " +
                                              "(ProductID, Name) " +
                                              "VALUES (@ProductID, @Name);"),
                                Connection))
                        {
                            registerProductCommand.Parameters.Add(
                                new SQLiteParameter("@ProductID", DbType.Int32, (int)products[i]));
                            registerProductCommand.Parameters.Add(
                                new SQLiteParameter("@Name", DbType.String, products[i].ToString()));

                            if (1 != registerProductCommand.ExecuteNonQuery())
                            {
                                throw new ApplicationException();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
