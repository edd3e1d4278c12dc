/*
 * Stores engineering library registrations in a SQLite file using three kinds of rows: library
 * rows keyed by GUID, per-product type rows keyed by product, type name and schema version string,
 * and link rows that join the two. Every query goes through the lazily opened Connection property,
 * so a connection closed by CloseConnection reopens on the next call. A type row must first exist,
 * created by SetEngineeringLibraryTypeInfo, before RegisterEngineeringLibrary can link a library
 * to it, because both look the row up under CurrentSchemaVersion. UnRegisterLibrary,
 * RegisterEngineeringLibrary and SetEngineeringLibraryTypeInfo set RegistryModified, which makes
 * Dispose back up and compact the file after closing the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Reflection;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#region SqliteAppSettings Class
namespace Syrofen.Domain.LibraryObjects
{
    public partial class SqliteAppSettings :
        IEngineeringLibraryServiceDataBroker, IEngineeringLibraryCacheDataBroker, IDisposable
    {
        #region Member Variables
        /// <summary>
        /// Path of the registry database; Connection opens it lazily, and RunMaintenance copies it
        /// to the .bak files and compacts it during Dispose.
        /// </summary>
        private string filename;
        /// <summary>
        /// Null until the Connection property first opens it; CloseConnection sets it back to null,
        /// so the next Connection access opens a fresh connection.
        /// </summary>
        private SQLiteConnection sqliteConnection;
        /// <summary>
        /// Null means the getter falls back to the assembly version on first read; setting it back
        /// to null makes the next read fall back again.
        /// </summary>
        private Version currentSchemaVersion = null;
        /// <summary>
        /// Set through RegistryModified by the registration and unregistration methods; Dispose
        /// checks it after closing the connection and then clears it.
        /// </summary>
        private bool registryModified; // determines whether we should optimize the database in it's Dispose() method.
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the current schema version.
        /// </summary>
        /// <value>
        /// The current schema version.
        /// </value>
        public Version CurrentSchemaVersion
        {
            get
            {
                // The value is resolved once and cached; later reads return the stored value until
                // a setter call replaces it.
                if (currentSchemaVersion == null)
                {
                    currentSchemaVersion = Assembly.GetExecutingAssembly().GetName().Version;
                }

                return currentSchemaVersion;
            }

            set
            {
                // Every lookup keyed by CurrentSchemaVersion (Exists, GetEngineeringLibraryTypes
                // and both registration methods) uses this value, so set it before registering
                // anything under another version.
                currentSchemaVersion = value;
            }
        }
        #endregion

        #region HmKernel Methods
        /// <summary>
        /// Drop an EngineeringLibrary Type from the Registry/Db.
        /// </summary>
        /// <param name="engineeringLibraryTypeName"></param>
        /// <param name="products"></param>
        /// <param name="version"></param>
        public void DropEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products,
                                                   Version version)
        {
            string versionString = version.ToString();
            // Deletes the type rows with this name and version under each listed product; the
            // affected row count is not checked, so a product without such a row is passed over
            // without error.
            using (SQLiteCommand checkProductID = new SQLiteCommand(
                @"DELETE FROM HMIEngineeringLibraryType WHERE " +
                "ProductID = @ProductID AND " +
                "EngineeringLibraryTypeName = @EngineeringLibraryTypeName AND " +
                "SchemaVersion = @SchemaVersion;",
                Connection))
            {
                // One command is prepared once and rerun for each product; only @ProductID changes
                // between runs, while the name and version stay bound.
                checkProductID.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                checkProductID.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String,
                                                                    engineeringLibraryTypeName));
                checkProductID.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String, versionString));

                foreach (HmiProductBeta product in products)
                {
                    // The enum's integer value is the ProductID, the same value CheckProductsInDB
                    // inserts into HMIProduct.
                    checkProductID.Parameters["@ProductID"].Value = (int)product;

                    checkProductID.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the GUIDs of libraries linked to the type row for this name, product and
        /// version; the result is an empty array when nothing matches.
        /// </summary>
        public Guid[] EngineeringLibraries(string engineeringLibraryTypeName, HmiProductBeta product, Version version)
        {
            // Joins link rows to type rows on EngineeringLibraryTypeID so that the type name,
            // product and version filters apply to the links.
            using (SQLiteCommand getEngineeringLibraries = new SQLiteCommand(
                @"SELECT `Guid` FROM HMIEngineeringLibraryEngineeringLibraryType, HMIEngineeringLibraryType " +
                "WHERE HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = " +
                "      HMIEngineeringLibraryType.EngineeringLibraryTypeID AND " +
                "      HMIEngineeringLibraryType.EngineeringLibraryTypeName = @EngineeringLibraryTypeName AND " +
                "      HMIEngineeringLibraryType.ProductID = @ProductID AND " +
                "      HMIEngineeringLibraryType.SchemaVersion = @SchemaVersion;", Connection))
            {
                getEngineeringLibraries.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String));
                getEngineeringLibraries.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                getEngineeringLibraries.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String));

                getEngineeringLibraries.Parameters["@EngineeringLibraryTypeName"].Value =
                    engineeringLibraryTypeName;
                getEngineeringLibraries.Parameters["@ProductID"].Value = (int)product;
                // The version key is compared as text, so its component count must match the
                // stored string exactly.
                getEngineeringLibraries.Parameters["@SchemaVersion"].Value = version.ToString();

                List<Guid> guids = new List<Guid>();
                using (DbDataReader reader = getEngineeringLibraries.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        guids.Add(reader.GetGuid(0));
                    }
                }

                // The GUIDs come back in whatever order the reader yields; no ORDER BY is applied.
                return guids.ToArray();
            }
        }

        /// <summary>
        /// True when the library is linked to a type row of this product; the version is always
        /// CurrentSchemaVersion because the method takes no version argument.
        /// </summary>
        public bool Exists(Guid aguid, HmiProductBeta product)
        {
            using (SQLiteCommand exists =
                new SQLiteCommand(
                    @"SELECT 1 FROM HMIEngineeringLibraryType, HMIEngineeringLibraryEngineeringLibraryType WHERE " +
                    "HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = " +
                    "       HMIEngineeringLibraryType.EngineeringLibraryTypeID AND " +
                    "       HMIEngineeringLibraryType.ProductID = @ProductID AND " +
                    "       HMIEngineeringLibraryEngineeringLibraryType.Guid = @Guid AND " +
                    "       HMIEngineeringLibraryType.SchemaVersion = @SchemaVersion;",
                    Connection))
            {
                exists.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                exists.Parameters.Add(new SQLiteParameter("@Guid", DbType.Guid));
                exists.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String));

                exists.Parameters["@ProductID"].Value = (int)product;
                exists.Parameters["@Guid"].Value = aguid;
                // Uses the same version key that RegisterEngineeringLibrary uses to find the type
                // row, so both methods see the same set of links.
                exists.Parameters["@SchemaVersion"].Value = CurrentSchemaVersion.ToString();

                int? count = null;

                // The code treats a true result from ExecuteInt32 as a matching row being found;
                // the count value itself is never read.
                return (exists.ExecuteInt32(ref count));
            }
        }

        /// <summary>
        /// Finds the name of the type row that links this GUID for the given product and version,
        /// and throws ArgumentException when no row matches.
        /// </summary>
        public string GetEngineeringLibraryTypeName(Guid guid, HmiProductBeta product, Version version)
        {
            using (SQLiteCommand checkProductTypeID = new SQLiteCommand(
                @"SELECT EngineeringLibraryTypeName FROM HMIEngineeringLibraryType, HMIEngineeringLibraryEngineeringLibraryType WHERE " +
                "HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = " +
                "       HMIEngineeringLibraryType.EngineeringLibraryTypeID AND " +
                "       HMIEngineeringLibraryType.ProductID = @ProductID AND " +
                "       HMIEngineeringLibraryEngineeringLibraryType.Guid = @Guid AND " +
                "       HMIEngineeringLibraryType.SchemaVersion = @SchemaVersion;",
                Connection))
            {
                checkProductTypeID.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                checkProductTypeID.Parameters.Add(new SQLiteParameter("@Guid", DbType.Guid));
                checkProductTypeID.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String));

                checkProductTypeID.Parameters["@ProductID"].Value = (int)product;
                checkProductTypeID.Parameters["@Guid"].Value = guid;
                checkProductTypeID.Parameters["@SchemaVersion"].Value = version.ToString();

                // ExecuteScalar returns null when the query yields no row, which is the
                // not-registered case handled below.
                object name = checkProductTypeID.ExecuteScalar();

                if (name == null)
                {
                    throw new ArgumentException();
                }

                return (string)name;
            }
        }

        /// <summary>
        /// Counts link rows for the product across every schema version, because the query has no
        /// SchemaVersion filter; a library linked under two versions counts twice.
        /// </summary>
        public int GetEngineeringLibraryCount(HmiProductBeta product)
        {
            using (SQLiteCommand checkLibCountOnProduct =
                new SQLiteCommand(
                    @"SELECT COUNT(*) FROM HMIEngineeringLibraryEngineeringLibraryType, HMIEngineeringLibraryType WHERE " +
                    "HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID AND " +
                    "HMIEngineeringLibraryType.ProductID = @ProductID;",
                    Connection))
            {
                checkLibCountOnProduct.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));

                checkLibCountOnProduct.Parameters["@ProductID"].Value = (int)product;

                int? count = null;

                // COUNT(*) always produces one row, so a product with no links still gives a row
                // holding 0; a false result from ExecuteInt32 is turned into ArgumentException.
                if (!checkLibCountOnProduct.ExecuteInt32(ref count))
                {
                    throw new ArgumentException();
                }

                return count.Value;
            }
        }

        /// <summary>
        /// Lists the type names registered for the product under CurrentSchemaVersion only; the
        /// result is an empty array when there are none.
        /// </summary>
        public string[] GetEngineeringLibraryTypes(HmiProductBeta product)
        {
            using (SQLiteCommand getProductTypeByProductAndSchema = new SQLiteCommand(
                @"SELECT EngineeringLibraryTypeName FROM HMIEngineeringLibraryType " +
                "WHERE HMIEngineeringLibraryType.ProductID = @ProductID " +
                "AND HMIEngineeringLibraryType.SchemaVersion = @SchemaVersion;",
                Connection))
            {
                getProductTypeByProductAndSchema.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                getProductTypeByProductAndSchema.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String));

                getProductTypeByProductAndSchema.Parameters["@ProductID"].Value = (int)product;
                getProductTypeByProductAndSchema.Parameters["@SchemaVersion"].Value = CurrentSchemaVersion.ToString();

                List<string> strings = new List<string>();
                using (DbDataReader reader = getProductTypeByProductAndSchema.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        strings.Add(reader.GetString(0));
                    }
                }

                return strings.ToArray();
            }
        }

        /// <summary>
        /// Returns every schema version recorded for this type name and product, oldest first. The
        /// product is matched by name through HMIProduct, using the same ToString() text that
        /// CheckProductsInDB stores as Name.
        /// </summary>
        public Version[] GetVersionsInRegistrySorted(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            using (SQLiteCommand getVersionsCommand = new SQLiteCommand(
                @"SELECT SchemaVersion FROM HMIEngineeringLibraryType, HMIProduct " +
                "WHERE HMIEngineeringLibraryType.ProductID = HMIProduct.ProductID " +
                "AND Name = @Name AND EngineeringLibraryTypeName = @EngineeringLibraryTypeName " +
                "ORDER BY SchemaVersion;", Connection))
            {
                // Values are bound when the parameters are created, because the command runs only
                // once.
                getVersionsCommand.Parameters.Add(new SQLiteParameter("@Name", DbType.String, product.ToString()));
                getVersionsCommand.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String,
                                                                      engineeringLibraryTypeName));

                using (DbDataReader reader = getVersionsCommand.ExecuteReader())
                {
                    List<Version> versions = new List<Version>();
                    while (reader.Read())
                    {
                        // new Version(string) throws on any string that is not two to four
                        // dot-separated numbers, so one such stored value makes the whole call
                        // fail.
                        versions.Add(new Version(reader.GetString(0)));
                    }

                    versions.Sort();

                    return versions.ToArray();
                }
            }
        }

        /// <summary>
        /// Loads the schema description stored as a blob on the matching type row, the same bytes
        /// SetEngineeringLibraryTypeInfo writes.
        /// </summary>
        public SchemaVersion GetSchemaInfo(string engineeringLibraryTypeName, HmiProductBeta product,
                                           Version requestedVersion)
        {
            using (SQLiteCommand getSchemaInfo = new SQLiteCommand(
                @"SELECT SchemaInfo FROM HMIEngineeringLibraryType " +
                "WHERE ProductID = @ProductID " +
                "AND EngineeringLibraryTypeName = @EngineeringLibraryTypeName " +
                "AND SchemaVersion = @SchemaVersion;",
                Connection))
            {
                getSchemaInfo.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                getSchemaInfo.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String));
                getSchemaInfo.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String));

                getSchemaInfo.Parameters["@ProductID"].Value = (int)product;
                getSchemaInfo.Parameters["@EngineeringLibraryTypeName"].Value = engineeringLibraryTypeName;
                getSchemaInfo.Parameters["@SchemaVersion"].Value = requestedVersion.ToString();

                // Returned as constructed when no blob is found, so callers get an empty
                // SchemaVersion rather than null.
                SchemaVersion schemaVersion = new SchemaVersion();

                object result = getSchemaInfo.ExecuteScalar();
                // The type test also handles a null scalar (no matching row) and a DBNull column;
                // both skip the read.
                if (result is byte[])
                {
                    byte[] bytes = (byte[])result;
                    using (MemoryStream memoryStream = new MemoryStream(bytes))
                    {
                        using (BinaryReader reader = new BinaryReader(memoryStream))
                        {
                            // SchemaVersion.Read fills the object from the blob's bytes through
                            // the BinaryReader.
                            schemaVersion.Read(reader);
                        }
                    }
                }

                return schemaVersion;
            }
        }
        #endregion

        #region IEngineeringLibraryServiceDataBroker Methods
        /// <summary>
        /// Unregisters the library.
        /// </summary>
        /// <param name="aguid">The aguid.</param>
        /// <param name="product">The product.</param>
        /// <param name="version">The version.</param>
        public void UnRegisterLibrary(Guid aguid, HmiProductBeta product, Version version)
        {
            // The link delete, the remaining-link count and the library delete run in one
            // transaction, so a failure leaves the tables as they were before the call.
            DbTransaction transaction = Connection.BeginTransaction();
            try
            {
                // Deletes only the links of this GUID whose type row belongs to the given product
                // and version; @Guid1 and @Guid2 both carry the same GUID.
                using (SQLiteCommand deleteEngineeringLibraryEngineeringLibraryTypeCommand =
                    new SQLiteCommand(
                        @"DELETE FROM HMIEngineeringLibraryEngineeringLibraryType " +
                        "WHERE Guid = @Guid1 " +
                        "AND EngineeringLibraryTypeID IN " +
                        "(SELECT HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID " +
                        " FROM HMIEngineeringLibraryEngineeringLibraryType, HMIEngineeringLibraryType WHERE " +
                        "      HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID " +
                        "      AND HMIEngineeringLibraryType.ProductID = @ProductID " +
                        "      AND HMIEngineeringLibraryEngineeringLibraryType.Guid = @Guid2 " +
                        "      AND HMIEngineeringLibraryType.SchemaVersion = @SchemaVersion);",
                        Connection))
                {
                    // Counts the links of this GUID still present under the same version for any
                    // product, measured after the delete above.
                    using (SQLiteCommand getRemainderLibraries =
                        new SQLiteCommand(
                            @"SELECT COUNT(*) FROM HMIEngineeringLibraryEngineeringLibraryType, HMIEngineeringLibraryType WHERE " +
                            "HMIEngineeringLibraryEngineeringLibraryType.EngineeringLibraryTypeID = HMIEngineeringLibraryType.EngineeringLibraryTypeID " +
                            "AND HMIEngineeringLibraryEngineeringLibraryType.Guid = @Guid " +
                            "AND SchemaVersion = @SchemaVersion;",
                            Connection))
                    {
                        // The library row is removed only when that count is zero, so a library
                        // still linked for another product keeps its row.
                        using (SQLiteCommand deleteEngineeringLibrary =
                            new SQLiteCommand(
                                @"DELETE FROM HMIEngineeringLibrary WHERE Guid = @Guid;",
                                Connection))
                        {
                            deleteEngineeringLibraryEngineeringLibraryTypeCommand.Parameters.Add(
                                new SQLiteParameter("@Guid1", DbType.Guid, aguid));
                            deleteEngineeringLibraryEngineeringLibraryTypeCommand.Parameters.Add(
                                new SQLiteParameter("@ProductID", DbType.Int32, (int)product));
                            deleteEngineeringLibraryEngineeringLibraryTypeCommand.Parameters.Add(
                                new SQLiteParameter("@Guid2", DbType.Guid, aguid));
                            deleteEngineeringLibraryEngineeringLibraryTypeCommand.Parameters.Add(
                                new SQLiteParameter("@SchemaVersion", DbType.String, version.ToString()));
                            deleteEngineeringLibraryEngineeringLibraryTypeCommand.ExecuteNonQuery();

                            getRemainderLibraries.Parameters.Add(
                                new SQLiteParameter("@Guid", DbType.Guid, aguid));
                            getRemainderLibraries.Parameters.Add(
                                new SQLiteParameter("@SchemaVersion", DbType.String, version.ToString()));
                            // Example: a library linked for products A and B at 3.1.0.0.
                            // Unregistering A leaves a count of 1 and keeps the library row;
                            // unregistering B then gives 0 and deletes it.
                            int numLibraries = (int)getRemainderLibraries.ExecuteScalar();

                            if (numLibraries == 0)
                            {
                                deleteEngineeringLibrary.Parameters.Add(
                                    new SQLiteParameter("@Guid", DbType.Guid, aguid));
                                deleteEngineeringLibrary.ExecuteNonQuery();
                            }
                        }
                    }
                }

                transaction.Commit();
            }
            catch (Exception e)
            {
                // Rolls back and rethrows, so RegistryModified is left unchanged when any step
                // fails.
                transaction.Rollback();
                throw e;
            }

            // Set only after a successful commit; it makes Dispose back up and compact the file.
            RegistryModified = true;
        }

        /// <summary>
        /// Registers the EngineeringLibrary.
        /// </summary>
        /// <param name="aguid">The GUID of the EngineeringLibrary.</param>
        /// <param name="source">The source file location of the EngineeringLibrary.</param>
        /// <param name="engineeringLibraryTypeName">Name of the EngineeringLibrary type.</param>
        /// <param name="products">The products.</param>
        public void RegisterEngineeringLibrary(Guid aguid, string source, string engineeringLibraryTypeName,
                                               HmiProductBeta[] products)
        {
            // Inserts any missing HMIProduct rows first. This runs before the transaction begins,
            // so those inserts remain even if the registration later rolls back.
            CheckProductsInDB(products);

            // One transaction covers the work for all products; it is committed only after the
            // last product succeeds.
            DbTransaction transaction = Connection.BeginTransaction();

            // Check to see if our new library is of a known version.

            string selectCommandString =
                              @"SELECT EngineeringLibraryTypeID FROM HMIEngineeringLibraryType WHERE " +
                              "ProductID = @ProductID " +
                              "AND EngineeringLibraryTypeName = @EngineeringLibraryTypeName " +
                              "AND SchemaVersion = @SchemaVersion;";

            #region Register EngineeringLibraryType

            // getProductTypeID finds a product's type row under CurrentSchemaVersion, and
            // setProductTypeInfoCommand inserts a link row to it; both commands are prepared once
            // and reused for each product.
            using (SQLiteCommand getProductTypeID = new SQLiteCommand(selectCommandString, Connection))
            {
                using (SQLiteCommand setProductTypeInfoCommand = new SQLiteCommand(
                    @"INSERT INTO HMIEngineeringLibraryEngineeringLibraryType " +
                        "(Guid, EngineeringLibraryTypeID) VALUES (@Guid, @EngineeringLibraryTypeID);",
                        Connection))
                {
                    getProductTypeID.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                    getProductTypeID.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String,
                                                                        engineeringLibraryTypeName));
                    getProductTypeID.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String,
                                                                        CurrentSchemaVersion.ToString()));
                    setProductTypeInfoCommand.Parameters.Add(new SQLiteParameter("@Guid", DbType.Guid));
                    setProductTypeInfoCommand.Parameters.Add(
                        new SQLiteParameter("@EngineeringLibraryTypeID", DbType.Int32));

                    for (int i = 0; i < products.Length; i++)
                    {
                        getProductTypeID.Parameters["@ProductID"].Value = (int)products[i];

                        try
                        {
                            int? engineeringLibraryTypeId = 0;
                            // A missing type row is an error here: SetEngineeringLibraryTypeInfo
                            // must already have created the row for this name, product and
                            // CurrentSchemaVersion.
                            if (!getProductTypeID.ExecuteInt32(ref engineeringLibraryTypeId))
                            {
                                throw new ArgumentException();
                            }
                            

                                #region Register EngineeringLibrary

                            // All products share one library row. On the first product, GetSource
                            // returns null and the row is inserted; later products find that row
                            // and update Source only when it differs.
                            string registeredSource = GetSource(aguid);
                            if (registeredSource == null)
                            {
                                // Register the EngineeringLibrary
                                using (SQLiteCommand registerEngineeringLibraryCommand =
                                    new SQLiteCommand(
                                                      @"INSERT INTO HMIEngineeringLibrary " +
                                                          "(Guid, Source) VALUES " +
                                                          "(@Guid, @Source);", Connection))
                                {
                                    registerEngineeringLibraryCommand.Parameters.Add(
                                        new SQLiteParameter("@Guid", DbType.Guid, aguid));
                                    registerEngineeringLibraryCommand.Parameters.Add(
                                        new SQLiteParameter("@Source", DbType.String, source ?? string.Empty));

                                    if (1 != registerEngineeringLibraryCommand.ExecuteNonQuery())
                                    {
                                        throw new ArgumentException();
                                    }
                                }
                            }
                            else if (registeredSource != source)
                            {
                                // Update the EngineeringLibraryregistrykey source information
                                // to be in sync with the new source.
                                using (SQLiteCommand updateEngineeringLibrarySource = new SQLiteCommand(
                                                  @"UPDATE HMIEngineeringLibrary SET Source = @Source " +
                                                      "WHERE Guid = @Guid;", Connection))
                                {
                                    updateEngineeringLibrarySource.Parameters.Add(
                                        new SQLiteParameter("@Source", DbType.String, source ?? string.Empty));
                                    updateEngineeringLibrarySource.Parameters.Add(
                                        new SQLiteParameter("@Guid", DbType.Guid, aguid));
                                    if (1 != updateEngineeringLibrarySource.ExecuteNonQuery())
                                    {
                                        throw new ArgumentException();
                                    }
                                }
                            }

                            #endregion

                            // Adds the link between this library and the product's type row,
                            // unless the library is already registered for the product.
                            setProductTypeInfoCommand.Parameters["@Guid"].Value = aguid;
                            setProductTypeInfoCommand.Parameters["@EngineeringLibraryTypeID"].Value =
                                engineeringLibraryTypeId.Value;
                            // Exists is checked first so that a product already linked to this
                            // library gets no duplicate row; the insert runs only when Exists is
                            // false, and it must affect exactly one row.
                            if (!Exists(aguid, products[i]) && 1 != setProductTypeInfoCommand.ExecuteNonQuery())
                            {
                                throw new ArgumentException();
                            }

                            // The commit happens inside the loop, on the last index: with three
                            // products, iterations 0 and 1 leave the transaction open and
                            // iteration 2 commits it.
                            if (i == products.Length - 1)
                            {
                                transaction.Commit();
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure for any product rolls back everything done so far,
                            // including a library row inserted on an earlier iteration.
                            transaction.Rollback();
                            throw e;
                        }
                    }
                }
            }

            #endregion

            // Marks the registry so that Dispose backs it up and compacts it.
            RegistryModified = true;
        }

        /// <summary>
        /// Updates the EngineeringLibrary info Sets the EngineeringLibrary info.
        /// </summary>
        /// <param name="engineeringLibraryTypeName">Name of the EngineeringLibrary type.</param>
        /// <param name="products">The products.</param>
        /// <param name="schemaBuffer">The schema buffer.</param>
        public void SetEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products,
                                                  byte[] schemaBuffer)
        {
            // Makes sure each product has an HMIProduct row before any type row references its ID.
            CheckProductsInDB(products);

            // Check to see if our new library is of a known version.
            string selectCommandString =
                              @"SELECT EngineeringLibraryTypeID FROM HMIEngineeringLibraryType WHERE " +
                              "ProductID = @ProductID " +
                              "AND EngineeringLibraryTypeName = @EngineeringLibraryTypeName " +
                              "AND SchemaVersion = @SchemaVersion;";

            // No transaction is used here, so under SQLite's autocommit each product's insert or
            // update is committed as it runs, and a failure partway keeps the earlier products'
            // changes.
            using (SQLiteCommand getProductTypeID = new SQLiteCommand(selectCommandString, Connection))
            {
                using (SQLiteCommand setProductTypeInfoCommand = new SQLiteCommand(
                    @"UPDATE HMIEngineeringLibraryType SET SchemaInfo = @SchemaInfo " +
                       "WHERE EngineeringLibraryTypeID = @EngineeringLibraryTypeID;",
                        Connection))
                {
                    getProductTypeID.Parameters.Add(new SQLiteParameter("@ProductID", DbType.Int32));
                    getProductTypeID.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String,
                                                                        engineeringLibraryTypeName));
                    getProductTypeID.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String,
                                                                        CurrentSchemaVersion.ToString()));
                    setProductTypeInfoCommand.Parameters.Add(new SQLiteParameter("@SchemaInfo", DbType.Binary));
                    setProductTypeInfoCommand.Parameters.Add(
                        new SQLiteParameter("@EngineeringLibraryTypeID", DbType.Int32));

                    for (int i = 0; i < products.Length; i++)
                    {
                        getProductTypeID.Parameters["@ProductID"].Value = (int)products[i];

                        int? engineeringLibraryTypeId = null;
                        // No existing row means a new type name or version for this product, so a
                        // row is inserted with the buffer; otherwise the existing row's SchemaInfo
                        // is replaced.
                        if (!getProductTypeID.ExecuteInt32(ref engineeringLibraryTypeId))
                        {
                            // The product ID is formatted into the SQL text as an integer using
                            // the invariant culture; the other values are passed as parameters.
                            using (SQLiteCommand newRowCommand = new SQLiteCommand(
                                string.Format(CultureInfo.InvariantCulture,
@"INSERT INTO HMIEngineeringLibraryType (ProductID, EngineeringLibraryTypeName, SchemaVersion, SchemaInfo) " +
    "VALUES ({0}, @EngineeringLibraryTypeName, @SchemaVersion, @SchemaInfo);",
(int)products[i]), Connection))
                            {
                                newRowCommand.Parameters.Add(new SQLiteParameter("@EngineeringLibraryTypeName", DbType.String, engineeringLibraryTypeName));
                                newRowCommand.Parameters.Add(new SQLiteParameter("@SchemaVersion", DbType.String, CurrentSchemaVersion.ToString()));
                                newRowCommand.Parameters.Add(new SQLiteParameter("@SchemaInfo", DbType.Binary, schemaBuffer));

                                if (1 != newRowCommand.ExecuteNonQuery())
                                {
                                    throw new ApplicationException();
                                }

                                // Skips the update below because the new row already holds the
                                // buffer; the using block still disposes the insert command.
                                continue;
                            }
                        }

                        setProductTypeInfoCommand.Parameters["@EngineeringLibraryTypeID"].Value =
                            engineeringLibraryTypeId.Value;
                        setProductTypeInfoCommand.Parameters["@SchemaInfo"].Value = schemaBuffer;
                        // The update by EngineeringLibraryTypeID must change exactly one row, or
                        // ArgumentException is thrown.
                        if (1 != setProductTypeInfoCommand.ExecuteNonQuery())
                        {
                            throw new ArgumentException();
                        }
                    }
                }
            }


            // Marks the registry for backup and compaction when Dispose runs.
            RegistryModified = true;
        }

        public void UpgradeExistingLibraries(string engineeringLibraryTypeName, HmiProductBeta product)
        {
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns></returns>
        public string GetLabel(Guid guid)
        {
            // Returns the Label of the library row; ExecuteScalar yields null when no row has this
            // GUID, so an unknown GUID gives null.
            using (SQLiteCommand getEngineeringLibraryLabel =
                new SQLiteCommand(
                    @"SELECT Label FROM HMIEngineeringLibrary WHERE Guid = @GUID;",
                    Connection))
            {
                getEngineeringLibraryLabel.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid));

                getEngineeringLibraryLabel.Parameters["@GUID"].Value = guid;

                return (string)getEngineeringLibraryLabel.ExecuteScalar();
            }
        }

        /// <summary>
        /// Sets the label.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="label">The label.</param>
        public void SetLabel(Guid guid, string label)
        {
            // A null label is stored as an empty string; an update that changes no row, such as
            // for an unregistered GUID, throws ArgumentException.
            using (SQLiteCommand setEngineeringLibraryLabel =
                new SQLiteCommand(
                    @"UPDATE HMIEngineeringLibrary SET Label = @Label " +
                                    "WHERE Guid = @GUID;", Connection))
            {
                setEngineeringLibraryLabel.Parameters.Add(new SQLiteParameter("@Label", DbType.String, label ?? string.Empty));
                setEngineeringLibraryLabel.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid, guid));

                if (1 != setEngineeringLibraryLabel.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns></returns>
        public string GetSource(Guid guid)
        {
            // RegisterEngineeringLibrary relies on the null result for an unknown GUID to choose
            // between inserting and updating the library row.
            using (SQLiteCommand getEngineeringLibrarySource =
                new SQLiteCommand(
                    @"SELECT Source FROM HMIEngineeringLibrary WHERE Guid = @GUID;",
                    Connection))
            {
                getEngineeringLibrarySource.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid));

                getEngineeringLibrarySource.Parameters["@GUID"].Value = guid;

                return (string)getEngineeringLibrarySource.ExecuteScalar();
            }
        }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="source">The source.</param>
        public void SetSource(Guid guid, string source)
        {
            // Follows the same rule as SetLabel: null becomes an empty string and exactly one row
            // must change. RegistryModified is not set here.
            using (SQLiteCommand setEngineeringLibrarySource = new SQLiteCommand(
                @"UPDATE HMIEngineeringLibrary SET Source = @Source " +
                                    "WHERE Guid = @GUID;", Connection))
            {
                setEngineeringLibrarySource.Parameters.Add(new SQLiteParameter("@Source", DbType.String, source ?? string.Empty));
                setEngineeringLibrarySource.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid, guid));

                if (1 != setEngineeringLibrarySource.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Gets the notes.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns></returns>
        public string GetNotes(Guid guid)
        {
            // Returns null when no library row has this GUID, as with GetLabel.
            using (SQLiteCommand getEngineeringLibraryNotes =
                new SQLiteCommand(
                    @"SELECT Notes FROM HMIEngineeringLibrary WHERE Guid = @GUID;",
                    Connection))
            {
                getEngineeringLibraryNotes.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid));

                getEngineeringLibraryNotes.Parameters["@GUID"].Value = guid;

                return (string)getEngineeringLibraryNotes.ExecuteScalar();
            }
        }

        /// <summary>
        /// Sets the notes.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="notes">The notes.</param>
        public void SetNotes(Guid guid, string notes)
        {
            // Null notes are stored as an empty string; an unknown GUID changes no row and throws
            // ArgumentException.
            using (SQLiteCommand setEngineeringLibraryNotes =
                new SQLiteCommand(
                    @"UPDATE HMIEngineeringLibrary SET Notes = @Notes " +
                                    "WHERE Guid = @GUID;", Connection))
            {
                setEngineeringLibraryNotes.Parameters.Add(new SQLiteParameter("@Notes", DbType.String, notes ?? string.Empty));
                setEngineeringLibraryNotes.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid, guid));

                if (1 != setEngineeringLibraryNotes.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Gets the additional info.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns></returns>
        public string GetAdditionalInfo(Guid guid)
        {
            // Returns null when no library row has this GUID.
            using (SQLiteCommand getEngineeringLibraryAdditionalInfo =
                new SQLiteCommand(
                    @"SELECT AdditionalInfo FROM HMIEngineeringLibrary WHERE Guid = @GUID;",
                    Connection))
            {
                getEngineeringLibraryAdditionalInfo.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid));

                getEngineeringLibraryAdditionalInfo.Parameters["@GUID"].Value = guid;

                return (string)getEngineeringLibraryAdditionalInfo.ExecuteScalar();
            }
        }

        /// <summary>
        /// Sets the additional info.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="addinfo">The addinfo.</param>
        public void SetAdditionalInfo(Guid guid, string addinfo)
        {
            // Null becomes an empty string, and exactly one library row must be updated or
            // ArgumentException is thrown.
            using (SQLiteCommand setEngineeringLibraryAdditionalInfo = new SQLiteCommand(
                @"UPDATE HMIEngineeringLibrary SET AdditionalInfo = @AdditionalInfo " +
                                    "WHERE Guid = @GUID;", Connection))
            {
                setEngineeringLibraryAdditionalInfo.Parameters.Add(new SQLiteParameter("@AdditionalInfo", DbType.String, addinfo ?? string.Empty));
                setEngineeringLibraryAdditionalInfo.Parameters.Add(new SQLiteParameter("@GUID", DbType.Guid, guid));

                if (1 != setEngineeringLibraryAdditionalInfo.ExecuteNonQuery())
                {
                    throw new ArgumentException();
                }
            }
        }

        /// <summary>
        /// Gets the registered products.
        /// </summary>
        /// <returns></returns>
        public HmiProductBeta[] GetRegisteredProducts()
        {
            // Reads every HMIProduct row and casts each ProductID back to HmiProductBeta,
            // reversing the (int) cast that CheckProductsInDB applies on insert.
            using (SQLiteCommand getProducts = new SQLiteCommand(
                @"SELECT ProductID FROM HMIProduct", Connection))
            {
                using (DbDataReader reader = getProducts.ExecuteReader())
                {
                    List<HmiProductBeta> products = new List<HmiProductBeta>();
                    while (reader.Read())
                    {
                        products.Add((HmiProductBeta)reader.GetInt32(0));
                    }

                    return products.ToArray();
                }
            }
        }
        #endregion
    }
}
#endregion
