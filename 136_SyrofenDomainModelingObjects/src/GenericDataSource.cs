/*
 * Data source for a generic domain model kept either in a Jet database file or a SQLite file,
 * chosen by the ConnectionType connection property. NewDataConnection builds the matching
 * connection from the connection properties, and the base uses the other factory overrides to
 * create the data set type and data set manager. The expected schema version comes from a binary
 * file beside the calling assembly, named by connection type. InitializedDataSet lazily finds or
 * creates the working data set once the source is open, and Dispose drops it. After a schema
 * reload, UI metadata is merged from a neighbouring file when its version window covers the
 * current schema.
 */
using System;
using System.IO;
using System.Reflection;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public class GenericDataSource : DataSourceBase
    {
        /// <summary>
        /// Null until first read or set; the getter fills it once from the connection type and
        /// keeps it.
        /// </summary>
        private string expectedSchemaVersionFileName;
        /// <summary>
        /// Cached by InitializedDataSet and cleared by Dispose.
        /// </summary>
        private IDomainDataSet initializedDataSet;

        #region Constructors

        public GenericDataSource()
        {}

        #endregion


        #region Public Members

        public virtual string ExpectedDomainDataSetTypeName
        {
            get
            {
                // Only the first data set type id the broker returns is used; any others are
                // ignored.
                HmIDCollection idCollection = DataConnection.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
                return DataConnection.DomainDataSetTypeDataBroker.GetName(idCollection[0]);
            }
        }


        public virtual string ExpectedSchemaVersionFileName
        {
            get 
            {
                if (expectedSchemaVersionFileName == null)
                {
                    // Computed once; a later change of connection type does not recompute it
                    // unless the setter is used.
                    expectedSchemaVersionFileName = DefaultExpectedSchemaVersionFileName((ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType));
                }
                return expectedSchemaVersionFileName;
            }
            set { expectedSchemaVersionFileName = value; }
        }

        #endregion


        #region Private Members

        /// <summary>
        /// Linear search over the supported data set types by exact name; on a match it makes that
        /// type active, then returns its first data set, or adds one named "Default Project" when
        /// it has none. Returns null when no type matches.
        /// </summary>
        protected virtual IDomainDataSet GetDataSetByName(string astringName)
        {
            DomainDataSetTypeCollection domains = DomainDataSetManager.DataSource.SupportedDataSetTypes();
            for (int i = 0; i < domains.Count; i++)
            {
                IDomainDataSetType domain = domains[i];
                if (domain.Name.Equals(astringName))
                {
                    DomainDataSetManager.DataSource.ActiveDataSetTypeID = domain.Id;

                    DomainDataSetCollection sets = DomainDataSetManager.DomainDataSets(domain.Id);
                    if (sets.Count == 0)
                    {
                        return DomainDataSetManager.AddDomainDataSet(domain.Id, "Default Project"); 
                    }
                    else
                    {
                        return sets[0];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The model of the store: the first data set of the expected type (made when the store has
        /// none) with a base scenario, base alternatives and calculation options, and an active
        /// scenario. Null while the source is closed.
        /// </summary>
        protected IDomainDataSet InitializedDataSet
        {
            get
            {
                // A closed source returns null without touching the cached data set.
                if (!IsOpen())
                {
                    return null;
                }
                if (initializedDataSet == null)
                {
                    initializedDataSet = GetDataSetByName(ExpectedDomainDataSetTypeName);
                    // Verification runs with the main numerical engine type name of the data set's
                    // own type, before the active scenario is checked.
                    VerifyInitializedDataSet(initializedDataSet, initializedDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
                    // A base scenario just made is not active yet.
                    if (initializedDataSet.ScenarioManager.ActiveScenarioID == 0)
                    {
                        // The first scenario ID the manager lists becomes active.
                        initializedDataSet.ScenarioManager.ActiveScenarioID = initializedDataSet.ScenarioManager.ElementIDs()[0];
                    }
                }
                return initializedDataSet;
            }
        }

        #endregion


        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // Dropped before the base disposes, so a later open builds the data set again.
            initializedDataSet = null;
            base.Dispose(disposing);
        }

        protected override IDomainDataSetType NewDomainDataSetType(int id)
        {
            return new GenericDomainDataSetType(id, this, DataConnection.DomainDataSetTypeDataBroker);
        }

        protected override IDataConnection NewDataConnection()
        {
            IDataConnection newConnection;
            // Each branch copies only the properties its connection uses: Jet also takes the
            // database and workspace credentials and EnableSchemaUpdate, while SQLite does not.
            ConnectionType connectionType = (ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType);
            switch (connectionType)
            {
                case ConnectionType.Jet4pt0:
                    var daoDataSet = new DaoGenericDataConnection();
                    daoDataSet.FileName = (string)GetConnectionProperty(ConnectionProperty.FileName);
                    daoDataSet.DatabasePassword = (string)GetConnectionProperty(ConnectionProperty.DatabasePassword);
                    daoDataSet.DaoWorkspaceUserName = (string)GetConnectionProperty(ConnectionProperty.JetWorkspaceUserName);
                    daoDataSet.DaoWorkspacePassword = (string)GetConnectionProperty(ConnectionProperty.JetWorkspacePassword);
                    daoDataSet.ShouldUpdateCounters = (bool)GetConnectionProperty(ConnectionProperty.ShouldUpdateCounters);
                    daoDataSet.EnableSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableSchemaUpdate);
                    daoDataSet.EnableCoreSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableCoreSchemaUpdate);
                    daoDataSet.CheckSuccessfulCloseFlag = (bool) GetConnectionProperty(ConnectionProperty.CheckSuccessfulCloseFlag);

                    newConnection = daoDataSet;
                    break;
                case ConnectionType.Sqlite:
                    var sqliteDataSet = new SqliteGenericDataConnection();
                    sqliteDataSet.FileName = (string)GetConnectionProperty(ConnectionProperty.FileName);
                    sqliteDataSet.ShouldUpdateCounters = (bool)GetConnectionProperty(ConnectionProperty.ShouldUpdateCounters);
                    sqliteDataSet.EnableCoreSchemaUpdate = (bool)GetConnectionProperty(ConnectionProperty.EnableCoreSchemaUpdate);
                    sqliteDataSet.CheckSuccessfulCloseFlag = (bool) GetConnectionProperty(ConnectionProperty.CheckSuccessfulCloseFlag);

                    newConnection = sqliteDataSet;
                    break;
                default:
                    // Any connection type other than Jet4pt0 or Sqlite cannot be opened.
                    throw new NotSupportedException();
            }
            return newConnection;
        }

        protected override IDomainDataSetManager NewDomainDataSetManager()
        {
            return new GenericDomainDataSetManager(DataConnection.DomainDataSetDataBroker, this);
        }

        protected override Version GetExpectedSchemaVersionImpl(string domainDataSetTypeName)
        {
            // The name check is skipped when the expected type name is empty; otherwise any other
            // name is rejected with a localized message.
            if (ExpectedDomainDataSetTypeName != string.Empty && domainDataSetTypeName != ExpectedDomainDataSetTypeName)
            {
                throw new ApplicationException(TextManager.Current["domainUnknownDataSetType"]);
            }

            string fileName = ExpectedSchemaVersionFileName;
            if (!File.Exists(fileName))
            {
                return new Version("0.0.0.0");
            }

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    // The file starts with a length-prefixed string, as BinaryReader.ReadString
                    // reads it, and that string is parsed as the version.
                    return new Version(br.ReadString());
                }
            }
        }

        protected override SchemaVersion GetExpectedSchema(string domainDataSetTypeName)
        {
            // Unlike GetExpectedSchemaVersionImpl, this does not check that the file exists, so a
            // missing file makes the FileStream constructor throw.
            string fileName = ExpectedSchemaVersionFileName;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    SchemaVersion schemaLoad = new SchemaVersion();
                    schemaLoad.ReadWithHumanReadableHeader(br);
                    return schemaLoad;
                }
            }
        }

        protected override void HandleActiveDataSetTypeIDChanged(object sender, EventArgs e)
        {
            IDomainDataSetType dataSetType = DomainDataSetType(ActiveDataSetTypeID);
            // Data set types other than the expected one never reach the base handler.
            if (dataSetType.Name == ExpectedDomainDataSetTypeName)
            {
                base.HandleActiveDataSetTypeIDChanged(sender, e);
            }
        }

        protected override void HandleReloadingCurrentSchemaVersion(object sender, EventArgs e)
        {
            // UI metadata is reloaded only for connections in the default (not schema-edit) mode.
            if (DataConnection.ConnectionMode != ConnectionMode.Default)
            {
                return;
            }

            if (!File.Exists(ExpectedSchemaVersionFileName))
            {
                return;
            }

            // The UI metadata file must sit in the same folder as the schema version file.
            string maybeMetaDataBinPath = Path.Combine(Path.GetDirectoryName(ExpectedSchemaVersionFileName), "Syrofen.Domain.UIMetaData.bin");
            if (!File.Exists(maybeMetaDataBinPath))
            {
                return;
            }

            Version fileVersion;
            using (FileStream fs = new FileStream(maybeMetaDataBinPath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    // Only the leading version string is read here; the file is opened again below
                    // so the full read starts from its beginning.
                    fileVersion = new Version(br.ReadString());
                }
            }

            Version currentVersion = DataConnection.CurrentSchemaVersion.ToVersion();
            // Metadata made for a newer schema than the open one is not loaded.
            if (fileVersion > currentVersion)
            {
                return;
            }

            SchemaVersion resultingSchema = new SchemaVersion();
            using (FileStream fs = new FileStream(maybeMetaDataBinPath, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    resultingSchema.ReadWithHumanReadableHeader(br);
                }
            }

            Version expiringVersion = new Version((string)resultingSchema.ExtendedProperties["HMIUIMetaDataExpiringVersion"]);
            // Metadata expires once the current schema passes its expiring version: with expiring
            // 2.0 and current 2.1 it is skipped, with current 2.0 it is loaded. Together with the
            // check above, loading happens only when the file version is at most the current
            // version and the current version is at most the expiring one.
            if (expiringVersion < currentVersion)
            {
                return;
            }

            SchemaVersion currentSchema = DataConnection.CurrentSchemaVersion;

            // Only the UI metadata of the file's schema is merged into the current schema.
            currentSchema.LoadUIMetaDataOnly(resultingSchema);
        }

        #endregion

        /// <summary>
        /// Builds the expected schema version file path beside the assembly that calls this method,
        /// falling back to the executing assembly's location when CodeBase is null.
        /// </summary>
        public static string DefaultExpectedSchemaVersionFileName(ConnectionType connectionType)
        {
            // The calling assembly's code base is a file URI; its local path is kept.
            var dataSourceAssemblyCodeBase = Assembly.GetCallingAssembly().CodeBase;
            
            if(dataSourceAssemblyCodeBase != null)
            {
                dataSourceAssemblyCodeBase = new Uri(dataSourceAssemblyCodeBase).LocalPath;
            }
            else
            {
                dataSourceAssemblyCodeBase = Assembly.GetExecutingAssembly().Location;
            }
            
            // Access uses "Syrofen.Domain.SchemaVersion.bin"; any other type adds its name, e.g.
            // "Syrofen.Domain.SchemaVersion.Sqlite.bin".
            string expectedSchemaVersionFileName = "Syrofen.Domain.SchemaVersion." + (connectionType == ConnectionType.Jet4pt0 ? "" : connectionType.ToString() + ".") + "bin";
            // Only the directory of the assembly path is kept, then joined with the file name.
            return Path.Combine(Path.GetDirectoryName(dataSourceAssemblyCodeBase), expectedSchemaVersionFileName);
        }
    }
}
