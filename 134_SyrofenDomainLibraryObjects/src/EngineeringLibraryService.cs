/*
 * Keeps a process-wide registry of engineering libraries and turns its entries into live
 * IEngineeringLibrary objects. A lazily opened data broker (appSettings) records each library's
 * Guid, source, type name, products and schema version. Every registry call goes through the
 * AppSettings property, which opens the broker on first use, so ConnectionType and ProductName
 * must be set before that first access: OpenImpl fixes the file path and broker class from them.
 * Library objects come from builders cached per type name in two Hashtables, one for sources
 * IsProjectWiseSource accepts and one for all others. Schema info read from the registry always
 * passes through the builder's ProcessSchema before it is used to create, open or identify a
 * library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.ProjectWiseFacade;

using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

using Syrofen.SQLite;

namespace Syrofen.Domain.LibraryObjects
{
    public sealed class EngineeringLibraryService
    {
        /// <summary>
        /// Base name of the registry file; InitializeConfigFileName and OpenImpl append the
        /// extension that belongs to the current ConnectionType.
        /// </summary>
        public static readonly string ConfigFileNameWithoutExtension = "EngineeringLibraries";

        /// <summary>
        /// Repeated calls keep the broker that is already open; only the first call, or the first
        /// after Close, resolves the file path and creates a broker.
        /// </summary>
        public static void Open()
        {
            if (appSettings == null)
            {
                OpenImpl();
            }
        }

        public static bool IsServiceRunning()
        {
            return appSettings != null;
        }

        /// <summary>
        /// Nulls the field after disposing, so IsServiceRunning reports false and the next
        /// AppSettings access reopens through Open; the cached builders and schema updaters survive
        /// a close.
        /// </summary>
        public static void Close()
        {
            if (appSettings != null)
            {
                ((IDisposable)appSettings).Dispose();
                appSettings = null;
            }
        }

        /// <summary>
        /// Takes the builder that fits the source from the shared cache, creates the library
        /// storage with the schema registered for product, then records the returned Guid with
        /// source and type name for that single product.
        /// </summary>
        public static Guid CreateAndRegisterEngineeringLibrary(string source, string engineeringLibraryTypeName, HmiProductBeta product)
        {
            Guid guid;

            IEngineeringLibraryBuilder libBuilder = EngineeringLibraryBuilder(engineeringLibraryTypeName, source);
            guid = libBuilder.CreateEngineeringLibrary(source, GetEngineeringLibraryTypeSchema(libBuilder, product, AppSettings.CurrentSchemaVersion));
            AppSettings.RegisterEngineeringLibrary(guid, source, engineeringLibraryTypeName,
                new HmiProductBeta[] { product });

            return guid;
        }

        /// <summary>
        /// Always uses a fresh GenericEngineeringLibraryBuilder with the generic XML broker type,
        /// whatever kind of source is given, and neither caches that builder nor registers the
        /// result, so the library is not listed by EngineeringLibraries until
        /// RegisterEngineeringLibrary is called.
        /// </summary>
        public static Guid CreateEngineeringLibrary(string source, string engineeringLibraryTypeName, HmiProductBeta product)
        {
            IEngineeringLibraryBuilder libBuilder = new GenericEngineeringLibraryBuilder(engineeringLibraryTypeName, typeof(GenericXmlEngineeringLibraryDataBroker));
            libBuilder.MessageQuestionHandler = MessageQuestionHandler;
            return libBuilder.CreateEngineeringLibrary(source, GetEngineeringLibraryTypeSchema(libBuilder, product, AppSettings.CurrentSchemaVersion));
        }

        public static int GetEngineeringLibraryCount(HmiProductBeta product)
        {
            return AppSettings.GetEngineeringLibraryCount(product);
        }
        
        public static EngineeringLibraryCollection EngineeringLibraries(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            return EngineeringLibraries(engineeringLibraryTypeName, product, AppSettings.CurrentSchemaVersion);
        }

        /// <summary>
        /// Opens one library object per registered Guid, then keeps a single library per source,
        /// comparing sources case-insensitively via ToLower. Example: Guid A with source
        /// "C:\Lib.xml" and Guid B with "c:\lib.xml" land in one list; if B implements
        /// IEngineeringLibraryEx and its persisted Guid equals B, B is returned, otherwise A, the
        /// first read, is. No sorting is applied here.
        /// </summary>
        public static EngineeringLibraryCollection EngineeringLibraries(string engineeringLibraryTypeName, HmiProductBeta product, Version version)
        {
            Guid[] guids = AppSettings.EngineeringLibraries(engineeringLibraryTypeName, product, version);

            Dictionary<string, List<IEngineeringLibrary>> dictEngineeringLibraries = 
                new Dictionary<string, List<IEngineeringLibrary>>(guids.Length);
            string lowerCaseSource;

            for (int i = 0; i < guids.Length; i++)
            {
                // Every Guid is opened, including those later dropped as duplicates of a source.
                IEngineeringLibrary engineeringLibrary = NewEngineeringLibrary(guids[i], engineeringLibraryTypeName, product, version);
                
                lowerCaseSource = engineeringLibrary.Source.ToLower();
                List<IEngineeringLibrary> engineeringLibraries;

                if (!dictEngineeringLibraries.TryGetValue(lowerCaseSource, out engineeringLibraries))
                {
                    engineeringLibraries = new List<IEngineeringLibrary>(1);
                    dictEngineeringLibraries.Add(lowerCaseSource, engineeringLibraries);
                }
                
                engineeringLibraries.Add(engineeringLibrary);
            }

            EngineeringLibraryCollection sortedEngineeringLibraries = new EngineeringLibraryCollection();

            foreach (KeyValuePair<string, List<IEngineeringLibrary>> pair in dictEngineeringLibraries)
            {
                IEngineeringLibrary engineeringLibrary = pair.Value[0];

                // A source with only one library keeps it without checking its persisted Guid.
                if (pair.Value.Count > 1)
                {
                    foreach (IEngineeringLibrary tempLibrary in pair.Value)
                    {
                        // Prefers the library whose stored Guid matches its registry Guid; a
                        // library without IEngineeringLibraryEx is only ever picked as the
                        // fallback first entry.
                        if (tempLibrary is IEngineeringLibraryEx && ((IEngineeringLibraryEx)tempLibrary).GetPersistedGuid() == tempLibrary.Guid)
                        {
                            engineeringLibrary = tempLibrary;
                            break;
                        }
                    }
                }

                sortedEngineeringLibraries.Add(engineeringLibrary);
            }

            return sortedEngineeringLibraries;
        }

        public static IEngineeringLibrary EngineeringLibrary(Guid guid, HmiProductBeta product)
        {
            return EngineeringLibrary(guid, product, AppSettings.CurrentSchemaVersion);
        }

        /// <summary>
        /// The registered type name selects the builder, so callers need not know which type the
        /// Guid belongs to.
        /// </summary>
        public static IEngineeringLibrary EngineeringLibrary(Guid guid, HmiProductBeta product, Version version)
        {
            return NewEngineeringLibrary(guid, AppSettings.GetEngineeringLibraryTypeName(guid, product, version), product, version);
        }

        public static string[] EngineeringLibraryTypeNames(HmiProductBeta product)
        {
            return AppSettings.GetEngineeringLibraryTypes(product);
        }

        /// <summary>
        /// Compares the registered schema version with the version the standard schema builder
        /// expects; the field types that FieldTypeCollectionFor returns are discarded. Example:
        /// registered 1.2 against expected 1.3 gives true.
        /// </summary>
        public static bool IsOldSchemaVersion(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            Version version = GetRegisteredSchemaVersion(engineeringLibraryTypeName, product);
            Version actualVersion;
            FieldTypeCollectionFor(engineeringLibraryTypeName, out actualVersion);

            return version < actualVersion;
        }

        public static Version GetRegisteredSchemaVersion(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            return GetEngineeringLibraryTypeSchema(engineeringLibraryTypeName, product).ToVersion();
        }

        /// <summary>
        /// Registers the standard field types for the type name under every given product, at the
        /// version the standard schema builder reports.
        /// </summary>
        public static void SetEngineeringLibraryTypeInfo(string standardEngineeringLibraryTypeName, HmiProductBeta[] products)
        {
            Version version;
            FieldTypeCollection fieldTypes = FieldTypeCollectionFor(standardEngineeringLibraryTypeName, out version);       
            SetEngineeringLibraryTypeInfo(standardEngineeringLibraryTypeName, products, fieldTypes, version);
        }

        /// <summary>
        /// products needs at least one element; only products[0] is read to find the schema already
        /// present, and that one comparison decides for all products. An equal schema version is
        /// rewritten, not skipped.
        /// </summary>
        public static void SetEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products,
            FieldTypeCollection fieldTypes, Version schemaVersion)
        {
            SchemaVersion presentSchema = GetEngineeringLibraryTypeSchema(engineeringLibraryTypeName, products[0]);
            SchemaVersion newSchema = new SchemaVersion(schemaVersion);
          
            // We are going to assume the DB's are backwards compatible and drop out if the newer
            // product has already upgraded the database.
            if (presentSchema > newSchema)
            {
                return;
            }

            byte[] schemaData;

            // The schema returned by SupportLibrary.InitializeSchema is serialized with a
            // BinaryWriter, and the bytes become the type's stored schema info.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(memoryStream))
                {
                    SchemaVersion baseClassFieldTypes = SupportLibrary.InitializeSchema(
                        engineeringLibraryTypeName, fieldTypes, schemaVersion);

                    baseClassFieldTypes.Write(bw);
                }

                schemaData = memoryStream.GetBuffer();
            }

            AppSettings.SetEngineeringLibraryTypeInfo(engineeringLibraryTypeName, products, schemaData);
        }

        public static void DropEngineeringLibraryTypeInfo(string engineeringLibraryTypeName, HmiProductBeta[] products)
        {
            AppSettings.DropEngineeringLibraryTypeInfo(engineeringLibraryTypeName, products, AppSettings.CurrentSchemaVersion);
        }

        public static void UpgradeExistingLibraries(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            AppSettings.UpgradeExistingLibraries(engineeringLibraryTypeName, product);
        }
   
        /// <summary>
        /// Asks the builder for the Guid of the library that already exists at source, without
        /// creating storage, and records it for product.
        /// </summary>
        public static Guid RegisterEngineeringLibrary(string source, string engineeringLibraryTypeName, HmiProductBeta product)
        {
            IEngineeringLibraryBuilder libBuilder = EngineeringLibraryBuilder(engineeringLibraryTypeName, source);
            Guid guid = libBuilder.GetEngineeringLibraryGuid(
                source, GetEngineeringLibraryTypeSchema(libBuilder, product, AppSettings.CurrentSchemaVersion));
            
            AppSettings.RegisterEngineeringLibrary(guid, source, engineeringLibraryTypeName, 
                new HmiProductBeta[] { product });

            return guid;
        }

        public static void UnregisterEngineeringLibrary(Guid guid, HmiProductBeta product)
        {
            UnregisterEngineeringLibrary(guid, product, AppSettings.CurrentSchemaVersion);
        }
        
        /// <summary>
        /// Type name and source are read from the registry first, since choosing the builder
        /// depends on both; the builder then releases the source before the registry entry is
        /// dropped.
        /// </summary>
        public static void UnregisterEngineeringLibrary(Guid guid, HmiProductBeta product, Version version)
        {
            string libraryTypeName = AppSettings.GetEngineeringLibraryTypeName(guid, product, version);
            string source = AppSettings.GetSource(guid);

            IEngineeringLibraryBuilder libBuilder = EngineeringLibraryBuilder(libraryTypeName, source);
            libBuilder.Release(source);

            AppSettings.UnRegisterLibrary(guid, product, version);
        }

        /// <summary>
        /// A non-null updater must report the same type name it is stored under, otherwise
        /// ArgumentException; null is stored as is, and XmlEngineeringLibrarySchemaUpdater then
        /// returns null just as for an unset type.
        /// </summary>
        public static void SetXmlEngineeringLibrarySchemaUpdater(string engineeringLibraryTypeName, IXmlEngineeringLibrarySchemaUpdater schemaUpdater)
        {
            if (schemaUpdater != null && schemaUpdater.EngineeringLibraryTypeName != engineeringLibraryTypeName)
            {
                throw new ArgumentException();
            }

            xmlLibrarySchemaUpdaters[engineeringLibraryTypeName] = schemaUpdater;
        }

        /// <summary>
        /// A builder set here is used as is by EngineeringLibraryBuilder, which only creates a
        /// default for a null entry, so its MessageQuestionHandler is not assigned here.
        /// </summary>
        public static void SetEngineeringLibraryBuilder(string engineeringLibraryTypeName, IEngineeringLibraryBuilder libraryBuilder)
        {
            libraryBuilders[engineeringLibraryTypeName] = libraryBuilder;
        }

        /// <summary>
        /// Same as SetEngineeringLibraryBuilder, but for the cache used with sources that
        /// IsProjectWiseSource accepts.
        /// </summary>
        public static void SetPWEngineeringLibraryBuilder(string engineeringLibraryTypeName, IEngineeringLibraryBuilder libraryBuilder)
        {
            pwLibraryBuilders[engineeringLibraryTypeName] = libraryBuilder;
        }

        public static bool Exists(Guid guid, HmiProductBeta product)
        {
            return AppSettings.Exists(guid, product);
        }

        public static Guid GetEngineeringLibraryGuid(string source, string engineeringLibraryTypeName, HmiProductBeta product)
        {
            IEngineeringLibraryBuilder libBuilder = EngineeringLibraryBuilder(engineeringLibraryTypeName, source);
            return libBuilder.GetEngineeringLibraryGuid(
                source, GetEngineeringLibraryTypeSchema(libBuilder, product, AppSettings.CurrentSchemaVersion));   
        }

        public static void CloseLibraries(HmiProductBeta product)
        {
            CloseLibraries(product, true);
        }

        /// <summary>
        /// Same walk as CloseLibraries, but each library's Close gets allowPrompt false.
        /// </summary>
        public static void RefreshLibraries(HmiProductBeta product)
        {
            CloseLibraries(product, false);
        }

        public static Version[] GetVersionsInRegistrySorted(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            return AppSettings.GetVersionsInRegistrySorted(engineeringLibraryTypeName, product);
        }

        #region Static Constructors
       
        /// <summary>
        /// Static field initializers, including connectionType, run before this body, so the
        /// default connection type already decides the initial file name.
        /// </summary>
        static EngineeringLibraryService()
        {
            InitializeConfigFileName();
        }

        #endregion

        #region Constructors

        private EngineeringLibraryService()
        {
        }

        #endregion

        #region Private Methods

        private static void InitializeConfigFileName()
        {
            // Only a bare file name; OpenImpl later turns it into a full path.
            ConfigFilename = ConfigFileNameWithoutExtension + "." + ConnectionPropertyHelper.DefaultFileExtension(ConnectionType);
        }

        /// <summary>
        /// Strips the extension from ConfigFilename and rebuilds it as a full path for ProductName
        /// and ConnectionType; since GetFileNameWithoutExtension also drops a directory, a later
        /// reopen yields the same path. Only Jet4pt0 and Sqlite are handled; any other type throws
        /// ArgumentException and leaves appSettings null.
        /// </summary>
        private static void OpenImpl()
        {
            ConfigFilename = GetRegistryFileName(System.IO.Path.GetFileNameWithoutExtension(ConfigFilename),
                ProductName, ConnectionType);

            switch (ConnectionType)
            {
                case ConnectionType.Jet4pt0:
                    appSettings = new JetAppSettings(ConfigFilename);
                    break;
                case ConnectionType.Sqlite:
                    appSettings = new SqliteAppSettings(ConfigFilename);
                    break;
                default:
                    throw new ArgumentException();
            }
        } 

        /// <summary>
        /// The first registry call in this class opens the service lazily through here.
        /// </summary>
        private static IEngineeringLibraryServiceDataBroker AppSettings
        {
            get
            {
                if (appSettings == null)
                {
                    Open();
                }

                return appSettings;
            }
        }
    
        /// <summary>
        /// Reads the raw schema info for the builder's type name, product and version and lets the
        /// builder turn it into a SchemaVersion.
        /// </summary>
        private static SchemaVersion GetEngineeringLibraryTypeSchema(IEngineeringLibraryBuilder libBuilder, HmiProductBeta product, Version version)
        {
            return libBuilder.ProcessSchema(AppSettings.GetSchemaInfo(libBuilder.EngineeringLibraryTypeName, product, version));
        }

        private static IEngineeringLibrary NewEngineeringLibrary(Guid guid, string engineeringLibraryTypeName, 
            HmiProductBeta product, Version version)
        {
            string source = AppSettings.GetSource(guid);
            IEngineeringLibraryBuilder libBuilder = EngineeringLibraryBuilder(engineeringLibraryTypeName, source);
            return libBuilder.NewEngineeringLibrary(guid,
                GetEngineeringLibraryTypeSchema(libBuilder, product, version), AppSettings);
        }

        /// <summary>
        /// Chooses the cache by source kind and creates one builder per type name on first request;
        /// a missing Hashtable key reads as null. A new builder gets the MessageQuestionHandler
        /// current at that moment, and the other kind also the current ProjectWiseManager and close
        /// handler; later changes to those properties do not reach builders already cached.
        /// </summary>
        private static IEngineeringLibraryBuilder EngineeringLibraryBuilder(string engineeringLibraryTypeName, string source)
        {
            if (IsProjectWiseSource(source))
            {
                if (pwLibraryBuilders[engineeringLibraryTypeName] == null)
                {
                    IEngineeringLibraryBuilder builder =
                        new ProjectWiseEngineeringLibraryBuilder(engineeringLibraryTypeName, typeof(ProjectWiseXmlEngineeringLibraryDataBrokerBase), ProjectWiseManager, pwCloseQuestionHandler);
                    builder.MessageQuestionHandler = MessageQuestionHandler;
                    pwLibraryBuilders[engineeringLibraryTypeName] = builder;
                }

                return (IEngineeringLibraryBuilder)pwLibraryBuilders[engineeringLibraryTypeName];              
            }
            else
            {
                if (libraryBuilders[engineeringLibraryTypeName] == null)
                {
                    IEngineeringLibraryBuilder builder =
                        new GenericEngineeringLibraryBuilder(engineeringLibraryTypeName, typeof(GenericXmlEngineeringLibraryDataBroker));
                    builder.MessageQuestionHandler = MessageQuestionHandler;
                    libraryBuilders[engineeringLibraryTypeName] = builder;
                }

                return (IEngineeringLibraryBuilder)libraryBuilders[engineeringLibraryTypeName];
            }
        }

        /// <summary>
        /// Uses the single shared StandardEngineeringTypeSchemaBuilder; expectedVersion receives
        /// the version it reports for the type.
        /// </summary>
        private static FieldTypeCollection FieldTypeCollectionFor(string standardEngineeringLibraryTypeName, out Version expectedVersion)
        {
            return standardTypeSchemaBuilder.FieldTypeCollectionFor(standardEngineeringLibraryTypeName, out expectedVersion);
        }

        private static bool IsProjectWiseSource(string source)
        {
            return SyrofenDocumentSpecificationFactory.DetermineDeserializedType(source) == SyrofenDocumentSpecificationType.ProjectWise;
        }

        /// <summary>
        /// Walks every registered type of product, opens its libraries through EngineeringLibraries
        /// and closes each one, passing allowPrompt through.
        /// </summary>
        private static void CloseLibraries(HmiProductBeta product, bool allowPrompt)
        {
            foreach (string s in EngineeringLibraryTypeNames(product))
            {
                EngineeringLibraryCollection libraries = EngineeringLibraries(s, product);

                for (int i = 0; i < libraries.Count; i++)
                {
                    libraries[i].Close(allowPrompt);
                }
            }
        }

        #endregion

        #region Public Constants

        /// <summary>
        /// Holds a bare file name until OpenImpl runs and a full path afterwards.
        /// </summary>
        public static string ConfigFilename
        {
            get { return m_configFilename; }
            set { m_configFilename = value; }
        }

        /// <summary>
        /// Setting it resets ConfigFilename to a bare name with the new extension; a broker already
        /// open keeps its file until Close and reopen.
        /// </summary>
        public static ConnectionType ConnectionType
        {
            get { return connectionType; }
            set
            {
                connectionType = value;
                InitializeConfigFileName();
            }
        }

        public static IMessageQuestionHandler MessageQuestionHandler
        {
            get { return messageQuestionHandler; }
            set { messageQuestionHandler = value; }
        }

        public static IProjectCloseQuestionHandler ProjectWiseCloseQuestionHandler
        {
            get { return pwCloseQuestionHandler; }
            set { pwCloseQuestionHandler = value; }
        }

        public static ProjectWiseManager ProjectWiseManager
        {
            get { return projectWiseManager; }
            set { projectWiseManager = value; }
        }

        public static string ProductName
        {
            get { return m_stringProductName; }
            set { m_stringProductName = value; }
        }

        /// <summary>
        /// Combines the local application data folder "EngineeringLibraries", a subfolder named
        /// productName when it is not null or empty, and the file name with the extension for
        /// connectionType. Example: product "Alpha" places the file inside the Alpha subfolder; an
        /// empty product name places it directly in EngineeringLibraries.
        /// </summary>
        public static string GetRegistryFileName(string registryFileNameWithNoExtension, string productName, ConnectionType connectionType)
        {
            string productDirectoryName = string.IsNullOrEmpty(productName) ? string.Empty : System.IO.Path.DirectorySeparatorChar + productName;

            // Note, this method will create the directory, if it doesn't exist already.
            string baseDirectory = ApplicationLibrary.GetLocalApplicationDataPath("EngineeringLibraries" 
                + productDirectoryName , true);
           
            string registryFileName = registryFileNameWithNoExtension + "." + ConnectionPropertyHelper.DefaultFileExtension(connectionType);
            return System.IO.Path.Combine(baseDirectory, registryFileName);
        }

        #endregion

        #region Public Methods

        public static HmiProductBeta[] GetRegisteredProducts()
        {
            return AppSettings.GetRegisteredProducts();
        }

        /// <summary>
        /// Reads the schema stored for the type and product at the current schema version.
        /// </summary>
        public static SchemaVersion GetEngineeringLibraryTypeSchema(string engineeringLibraryTypeName, HmiProductBeta product)
        {
            IEngineeringLibraryBuilder libBuilder = EngineeringLibraryBuilder(engineeringLibraryTypeName, string.Empty);
            return GetEngineeringLibraryTypeSchema(libBuilder, product, AppSettings.CurrentSchemaVersion);
        }

        /// <summary>
        /// Returns null when no updater was set for the type name.
        /// </summary>
        public static IXmlEngineeringLibrarySchemaUpdater XmlEngineeringLibrarySchemaUpdater(string engineeringLibraryTypeName)
        {
            return (IXmlEngineeringLibrarySchemaUpdater)xmlLibrarySchemaUpdaters[engineeringLibraryTypeName];
        }

        #endregion

        #region Private Constants

        /// <summary>
        /// Initialized from the connection property default; the static constructor derives
        /// ConfigFilename from it.
        /// </summary>
        private static ConnectionType connectionType = (ConnectionType)Syrofen.Domain.ModelingObjects.ConnectionPropertyHelper.DefaultValue(Syrofen.Domain.ConnectionProperty.ConnectionType);

        private static string m_configFilename;
        private static IEngineeringLibraryServiceDataBroker appSettings;
        /// <summary>
        /// Builder cache keyed by type name for sources not accepted by IsProjectWiseSource; filled
        /// by EngineeringLibraryBuilder or SetEngineeringLibraryBuilder.
        /// </summary>
        private static IDictionary libraryBuilders = new Hashtable();
        /// <summary>
        /// Schema updaters keyed by type name; each value's own type name matches its key.
        /// </summary>
        private static IDictionary xmlLibrarySchemaUpdaters = new Hashtable();
        private static IDictionary pwLibraryBuilders = new Hashtable();

        private static StandardEngineeringTypeSchemaBuilder standardTypeSchemaBuilder = new StandardEngineeringTypeSchemaBuilder();
        private static IMessageQuestionHandler messageQuestionHandler;
        private static IProjectCloseQuestionHandler pwCloseQuestionHandler;
        private static ProjectWiseManager projectWiseManager;
        private static string m_stringProductName;

        #endregion
    }
}
