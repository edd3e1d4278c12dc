/*
 * Persists and queries mapped EC instances across several named databases. It keeps one SQLAdapter
 * for each database that has a connection string and creates one SQLStatementBuilder per database
 * on first use. Queries start at GetInstances, GetRelationshipInstances or InstancesCount: class
 * names resolve to class maps, instance-id and property where clauses become column-level token
 * sequences, and overridable factory methods produce readers or counters bound to the class map's
 * database. Inserts, updates and deletes go through an ISQLInstanceConverter to a SQLInstance and
 * then to a fresh writer. Values of properties mapped to several columns are converted either by
 * delegates registered per class and property or by named ITableColumnProcessor implementations.
 */
using System;
using System.Collections.Generic;
using Bentley.EC.SchemaMapping;
using Bentley.EC.DBStructure;
using System.Globalization;
using Bentley.EC.SchemaMapping.SQLBuilder;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.SQLAdapter
{
    /// <summary>
    /// Owns the adapters it creates, keyed by database name, and releases them in Dispose. It also
    /// implements IPrimaryKeyGenerator itself. Readers and writers made by its factory methods
    /// receive this instance as a constructor argument.
    /// </summary>
    [CLSCompliant(false)]
    public class SQLPersistenceProvider : IDisposable, IPrimaryKeyGenerator
    {
        /// <summary>
        /// Sentinel processor name. When a MultiFieldMap's TableColumnProcessor equals this string,
        /// ProcessAfterSelect and ProcessBeforeCommit use the delegates registered in this class
        /// instead of looking up an ITableColumnProcessor by name. The class-map overloads of
        /// SetAfterSelectDelegate and SetBeforeCommitDelegate stamp it onto every property they
        /// register.
        /// </summary>
        private const string UpperLayerPluginProcessorName = "Upper-Layer Plug-in";

        #region [ Multi-DB properties ]

        /// <summary>
        /// Required; the protected constructor rejects null. GetClassMap, GetInstances and
        /// ActualizeWhereTokenSequence all resolve class names through its ClassMaps.
        /// </summary>
        private readonly ECSchemaMap _schemaMap;
        /// <summary>
        /// Passed to every SQLStatementBuilder the base CreateSQLBuilder makes. The writer
        /// factories also index it by name to hand each writer its database entry.
        /// </summary>
        private readonly DatabaseCollection _databases;

        /// <summary>
        /// Maps database name to adapter. The public constructor adds an entry only for databases
        /// whose connection string is non-empty, so a database can be listed in _databases yet have
        /// no adapter. GetSQLAdapter then throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        protected Dictionary<string, SQLAdapter> _sqlAdapters = new Dictionary<string, SQLAdapter>();
        /// <summary>
        /// Lazy cache filled by GetSQLBuilder. An entry can only be created for a database that has
        /// an adapter, because creation reads that adapter's DatabaseOptions. Cached builders keep
        /// any delegates set on them for the provider's lifetime.
        /// </summary>
        protected Dictionary<string, SQLStatementBuilder> _sqlBuilders = new Dictionary<string, SQLStatementBuilder>();

        /// <summary>
        /// May be null. In that case InstanceExists accepts only SQLInstance arguments,
        /// CommitInstance and the instance-delegate setters throw, and instance ids are turned into
        /// strings with ToString instead of FromSQLInstanceID.
        /// </summary>
        protected ISQLInstanceConverter _instanceConverter;

        #region SubstituteTableNameDelegate Setter

        #region single DB version
        /// <summary>
        /// GetSQLBuilder creates and caches the builder when needed, so the delegate stays in
        /// effect for later statements. The named database must have an adapter or the lookup
        /// throws.
        /// </summary>
        public void SetSubstituteTableNameDelegate(SubstituteTableName substituteTableNameDelegate, string database)
        {
            SQLStatementBuilder sql = GetSQLBuilder(database);
            sql.SubstituteTableNameDelegate = substituteTableNameDelegate;
        }
        #endregion

        #region All DBs version
        public void SetSubstituteTableNameDelegate(SubstituteTableName substituteTableNameDelegate)
        {
            // Iterates adapter keys rather than cached builders, so every database with a
            // connection gets a builder if it lacks one and receives the delegate. Databases
            // constructed without a connection string are skipped.
            foreach (string key in _sqlAdapters.Keys)
            {
                SetSubstituteTableNameDelegate(substituteTableNameDelegate, key);
            }
        }
        #endregion
        #endregion
        #region ModifyWhereClause Setter

        #region not bound..

        private ModifyWhereClause m_modifyWhereClauseDelegate;

        public ModifyWhereClause ModifyWhereClauseDelegate
        {
            get { return m_modifyWhereClauseDelegate; }
            set { m_modifyWhereClauseDelegate = value; }
        }
        #endregion


        #endregion
        #region ModifyTokenSequence Setter

        #region bound
        /// <summary>
        /// Same pattern as the other per-database setters: the builder is obtained or created
        /// through GetSQLBuilder and the delegate is assigned on it.
        /// </summary>
        public void SetModifyTokenSequenceDelegate(ModifyTokenSequence modifyTokenSequenceDelegate, string database)
        {
            SQLStatementBuilder sql = GetSQLBuilder(database);
            sql.ModifyTokenSequenceDelegate = modifyTokenSequenceDelegate;
        }

        /// <summary>
        /// Applies the delegate to the builder of each database that has an adapter, one call per
        /// key.
        /// </summary>
        public void SetModifyTokenSequenceDelegate(ModifyTokenSequence modifyTokenSequenceDelegate)
        {
            foreach (string key in _sqlAdapters.Keys)
            {
                SetModifyTokenSequenceDelegate(modifyTokenSequenceDelegate, key);
            }
        }
        #endregion

        #endregion
        #region AdditionalWhereClause Setter

        #region bound
        /// <summary>
        /// Assigns the delegate on the named database's builder, creating the builder first if this
        /// is the first request for that database.
        /// </summary>
        public void SetAdditionalWhereClauseDelegate(AdditionalWhereClause additionalWhereClauseDelegate, string database)
        {
            SQLStatementBuilder sql = GetSQLBuilder(database);
            sql.AdditionalWhereClauseDelegate = additionalWhereClauseDelegate;
        }

        /// <summary>
        /// Fans out to every database that has an adapter; a later per-database call can replace
        /// the delegate for one database.
        /// </summary>
        public void SetAdditionalWhereClauseDelegate(AdditionalWhereClause additionalWhereClauseDelegate)
        {
            foreach (string key in _sqlAdapters.Keys)
            {
                SetAdditionalWhereClauseDelegate(additionalWhereClauseDelegate, key);
            }
        }
        #endregion

        #endregion
        #region AdditionalColumns Setter

        #region bound version
        /// <summary>
        /// The builder is created on demand. An unknown database name fails in GetSQLAdapter before
        /// anything is assigned.
        /// </summary>
        public void SetAdditionalColumnsDelegate(AdditionalColumns additionalColumnsDelegate, string database)
        {
            SQLStatementBuilder sql = GetSQLBuilder(database);
            sql.AdditionalColumnsDelegate = additionalColumnsDelegate;
        }

        /// <summary>
        /// Applies the delegate to each adapter-backed database in turn.
        /// </summary>
        public void SetAdditionalColumnsDelegate(AdditionalColumns additionalColumnsDelegate)
        {
            foreach (string key in _sqlAdapters.Keys)
            {
                SetAdditionalColumnsDelegate(additionalColumnsDelegate, key);
            }
        }
        #endregion

        #endregion

        #region [ ModifyInstanceAfterSelectDelegate SETTER ]
        /// <summary>
        /// The delegate is stored on the converter, not on a builder, so one delegate covers all
        /// databases. Without a converter the call throws SQLPersistenceProviderException.
        /// </summary>
        public void SetModifyInstanceAfterSelectDelegate(ModifyInstanceAfterSelect modifyInstanceAfterSelectDelegate)
        {
            if (_instanceConverter == null)
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoInstanceConverterProvidedButItIsNeededToSetADelegate));

            _instanceConverter.ModifyInstanceAfterSelectDelegate = modifyInstanceAfterSelectDelegate;
        }
        #endregion

        #region [ ModifyInstanceBeforeCommitDelegate SETTER ]
        /// <summary>
        /// Same guard as the after-select setter: the converter must exist, and the delegate it
        /// receives applies regardless of database.
        /// </summary>
        public void SetModifyInstanceBeforeCommitDelegate(ModifyInstanceBeforeCommit modifyInstanceBeforeCommitDelegate)
        {
            if (_instanceConverter == null)
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoInstanceConverterProvidedButItIsNeededToSetADelegate));
            _instanceConverter.ModifyInstanceBeforeCommitDelegate = modifyInstanceBeforeCommitDelegate;
        }
        #endregion


        #region MappingConflictResolutionDelegate

        private MappingConflictResolution m_mappingConflictResolutionDelegate;

        public MappingConflictResolution MappingConflictResolutionDelegate
        {
            get { return m_mappingConflictResolutionDelegate; }
            set { m_mappingConflictResolutionDelegate = value; }
        }
        #endregion

        #region [ AfterSelectDelegates ]

        /// <summary>
        /// Signature used when a map carries the sentinel processor name. It receives the map's
        /// columns, the values read for them in the same order and the map's processor parameters,
        /// and returns the single property value built from them.
        /// </summary>
        public delegate object AfterSelectDelegate(ListOfColumns columns, List<object> columnValues, Dictionary<string, String> parameters);

        /// <summary>
        /// Two-level registry from class name to property name to delegate. Lookups use the class
        /// name exactly as passed to ProcessAfterSelect, while the ECClassMap overload of
        /// SetAfterSelectDelegate registers under ECClassName.
        /// </summary>
        private readonly Dictionary<string /*Class*/, Dictionary<string /*Property*/, AfterSelectDelegate>> m_afterSelectDelegates = new Dictionary<string, Dictionary<string, AfterSelectDelegate>>();

        /// <summary>
        /// Exposes the live registry, so callers can add or remove entries directly without the
        /// duplicate check in SetAfterSelectDelegate.
        /// </summary>
        public Dictionary<string, Dictionary<string, AfterSelectDelegate>> AfterSelectDelegates
        {
            get { return m_afterSelectDelegates; }
        }

        /// <summary>
        /// Succeeds only when both the class bucket and the property entry exist. A missing class
        /// and a missing property raise the same SQLPersistenceProviderException.
        /// </summary>
        private AfterSelectDelegate GetAfterSelectDelegate(string className, string propertyName)
        {
            Dictionary<string, AfterSelectDelegate> classDelegates;
            AfterSelectDelegate afterSelectDelegate;

            if (m_afterSelectDelegates.TryGetValue(className, out classDelegates) && classDelegates.TryGetValue(propertyName, out afterSelectDelegate))
            {
                return afterSelectDelegate;
            }

            throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.AfterSelectDelegateForClass0AndProperty1IsNotRegistered, className, propertyName));
        }

        /// <summary>
        /// Calls GetAfterSelectDelegate and treats any exception as absence, so no exception
        /// escapes.
        /// </summary>
        public bool IsAfterSelectDelegateSet(string className, string propertyName)
        {
            try
            {
                GetAfterSelectDelegate(className, propertyName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the class bucket on first use. Registering a property that already has a
        /// delegate throws ArgumentException instead of replacing it. RemoveAfterSelectDelegate
        /// must run first, or the ECClassMap overload can be used, which overwrites.
        /// </summary>
        public void SetAfterSelectDelegate(string className, string propertyName, AfterSelectDelegate afterSelectDelegate)
        {
            if (!m_afterSelectDelegates.ContainsKey(className))
            {
                m_afterSelectDelegates.Add(className, new Dictionary<string, AfterSelectDelegate>());
            }

            if (m_afterSelectDelegates[className].ContainsKey(propertyName))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Property0OfClass1AlreadyHasARegisteredAfterInsertDelegate, propertyName, className));
            }

            m_afterSelectDelegates[className].Add(propertyName, afterSelectDelegate);
        }

        /// <summary>
        /// Registers one delegate for every property map of the class, replacing existing entries
        /// instead of throwing. It also sets the sentinel processor name on each property's
        /// MultiFieldMap so ProcessAfterSelect sends those properties here. Example: for a class
        /// map with properties A and B where A already had a delegate, both A and B end up pointing
        /// at the new one.
        /// </summary>
        public void SetAfterSelectDelegate(ECClassMap classMap, AfterSelectDelegate afterSelectDelegate)
        {
            if (!m_afterSelectDelegates.ContainsKey(classMap.ECClassName))
            {
                m_afterSelectDelegates.Add(classMap.ECClassName, new Dictionary<string, AfterSelectDelegate>());
            }

            foreach (ECPropertyMap p in classMap.PropertyMaps)
            {
                MultiFieldMap mfm = p;
                mfm.TableColumnProcessor = UpperLayerPluginProcessorName;

                if (m_afterSelectDelegates[classMap.ECClassName].ContainsKey(p.ECPropertyName))
                    m_afterSelectDelegates[classMap.ECClassName][p.ECPropertyName] = afterSelectDelegate;
                else
                    m_afterSelectDelegates[classMap.ECClassName].Add(p.ECPropertyName, afterSelectDelegate);
            }
        }

        /// <summary>
        /// Removes only the property entry; the class bucket stays even if it becomes empty.
        /// Removing an entry that was never registered throws SQLPersistenceProviderException.
        /// </summary>
        public void RemoveAfterSelectDelegate(string className, string propertyName)
        {
            Dictionary<string, AfterSelectDelegate> classDelegates;
            AfterSelectDelegate afterSelectDelegate;

            if (m_afterSelectDelegates.TryGetValue(className, out classDelegates) && classDelegates.TryGetValue(propertyName, out afterSelectDelegate))
            {
                classDelegates.Remove(propertyName);
                return;
            }

            throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.AfterSelectDelegateForClass0AndProperty1IsNotRegistered, className, propertyName));
        }
        #endregion

        #region [ BeforeCommitDelegates ]

        /// <summary>
        /// Inverse of AfterSelectDelegate: turns one property value into the list of values for the
        /// map's columns, in column order. The result is used for writing and for building
        /// multi-column where clauses.
        /// </summary>
        public delegate List<object> BeforeCommitDelegate(ListOfColumns columns, object value, Dictionary<string, String> parameters);

        /// <summary>
        /// Same two-level class and property registry as the after-select delegates, consulted by
        /// ProcessBeforeCommit.
        /// </summary>
        private readonly Dictionary<string /*Class*/, Dictionary<string /*Property*/, BeforeCommitDelegate>> m_beforeCommitDelegates = new Dictionary<string, Dictionary<string, BeforeCommitDelegate>>();

        /// <summary>
        /// Does not Support Multi-DB yet
        /// </summary>
        public Dictionary<string, Dictionary<string, BeforeCommitDelegate>> BeforeCommitDelegates
        {
            get { return m_beforeCommitDelegates; }
        }

        /// <summary>
        /// Throws SQLPersistenceProviderException unless both levels of the registry have an entry.
        /// </summary>
        private BeforeCommitDelegate GetBeforeCommitDelegate(string className, string propertyName)
        {
            Dictionary<string, BeforeCommitDelegate> classDelegates;
            BeforeCommitDelegate beforeCommitDelegate;

            if (m_beforeCommitDelegates.TryGetValue(className, out classDelegates) && classDelegates.TryGetValue(propertyName, out beforeCommitDelegate))
            {
                return beforeCommitDelegate;
            }

            throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.BeforeCommitDelegateForClass0AndProperty1IsNotRegistered, className, propertyName));
        }

        /// <summary>
        /// Any exception from the lookup is reported as false.
        /// </summary>
        public bool IsBeforeCommitDelegateSet(string className, string propertyName)
        {
            try
            {
                GetBeforeCommitDelegate(className, propertyName);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The class bucket is created first if missing. A second registration for the same class
        /// and property throws ArgumentException.
        /// </summary>
        public void SetBeforeCommitDelegate(string className, string propertyName, BeforeCommitDelegate beforeCommitDelegate)
        {
            if (!m_beforeCommitDelegates.ContainsKey(className))
            {
                m_beforeCommitDelegates.Add(className, new Dictionary<string, BeforeCommitDelegate>());
            }

            if (m_beforeCommitDelegates[className].ContainsKey(propertyName))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Property0OfClass1AlreadyHasARegisteredBeforeCommitDelegate, propertyName, className));
            }

            m_beforeCommitDelegates[className].Add(propertyName, beforeCommitDelegate);
        }

        /// <summary>
        /// Overwrites existing entries for each property of the class and stamps the sentinel name
        /// on each property's MultiFieldMap, like the after-select class-map overload. If a
        /// property is stamped by only one of the two overloads, the other direction throws in its
        /// registry lookup.
        /// </summary>
        public void SetBeforeCommitDelegate(ECClassMap classMap, BeforeCommitDelegate beforeCommitDelegate)
        {
            if (!m_beforeCommitDelegates.ContainsKey(classMap.ECClassName))
            {
                m_beforeCommitDelegates.Add(classMap.ECClassName, new Dictionary<string, BeforeCommitDelegate>());
            }

            foreach (ECPropertyMap p in classMap.PropertyMaps)
            {
                MultiFieldMap mfm = p;
                mfm.TableColumnProcessor = UpperLayerPluginProcessorName;
  
                if (m_beforeCommitDelegates[classMap.ECClassName].ContainsKey(p.ECPropertyName))
                    m_beforeCommitDelegates[classMap.ECClassName][p.ECPropertyName] = beforeCommitDelegate;
                else
                    m_beforeCommitDelegates[classMap.ECClassName].Add(p.ECPropertyName, beforeCommitDelegate);
            }
        }

        /// <summary>
        /// Deletes the property entry and keeps the class bucket; throws when nothing was
        /// registered.
        /// </summary>
        public void RemoveBeforeCommitDelegate(string className, string propertyName)
        {
            Dictionary<string, BeforeCommitDelegate> classDelegates;
            BeforeCommitDelegate beforeCommitDelegate;

            if (m_beforeCommitDelegates.TryGetValue(className, out classDelegates) && classDelegates.TryGetValue(propertyName, out beforeCommitDelegate))
            {
                classDelegates.Remove(propertyName);
                return;
            }

            throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.BeforeCommitDelegateForClass0AndProperty1IsNotRegistered, className, propertyName));
        }
        #endregion

        #region [ ITableColumnProcessor Support ]

        /// <summary>
        /// Turns the raw column values of one property back into a single property value. A map
        /// with no processor name throws SQLStatementBuilderException, and the sentinel name
        /// dispatches to the registered after-select delegate. Any other name is resolved through
        /// the InterfaceImplementationsManager singleton, and a missing implementation throws.
        /// Example: a two-column map tagged with the sentinel calls the delegate for that class and
        /// property with both column values.
        /// </summary>
        public object ProcessAfterSelect(string className, string propertyName, MultiFieldMap map, List<object> columnValues)
        {
            if (map.TableColumnProcessor == null)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Property0OfClass1DoesnTHaveTheValuesProcessor, propertyName, className));

            // The sentinel is checked before the implementation lookup, so that name is never
            // resolved as an implementation.
            if (map.TableColumnProcessor == UpperLayerPluginProcessorName)
            {
                AfterSelectDelegate dlg = GetAfterSelectDelegate(className, propertyName);
                return dlg(map.Columns, columnValues, map.ProcessorParameters);
            }
            ITableColumnProcessor processor = InterfaceImplementationsManager<ITableColumnProcessor>.Instance.GetImplementationInstance(map.TableColumnProcessor);
            if (processor == null)
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ValueProcessor0IsNotFound, map.TableColumnProcessor));

            return processor.ProcessAfterSelect(map.Columns, columnValues, map.ProcessorParameters);
        }

        /// <summary>
        /// Mirror of ProcessAfterSelect for writing: returns one value per mapped column.
        /// BuildWhereForProperty also calls it, so multi-column where clauses need the same
        /// processor or delegate to be available.
        /// </summary>
        public List<object> ProcessBeforeCommit(string className, string propertyName, MultiFieldMap map, object value)
        {
            if (map.TableColumnProcessor == null)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Property0DoesnTHaveTheValuesProcessor, propertyName));

            if (map.TableColumnProcessor == UpperLayerPluginProcessorName)
            {
                BeforeCommitDelegate dlg = GetBeforeCommitDelegate(className, propertyName);
                return dlg(map.Columns, value, map.ProcessorParameters);
            }

            ITableColumnProcessor processor = InterfaceImplementationsManager<ITableColumnProcessor>.Instance.GetImplementationInstance(map.TableColumnProcessor);
            if (processor == null)
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ValueProcessor0IsNotFound, map.TableColumnProcessor));
            return processor.ProcessBeforeCommit(map.Columns, value, map.ProcessorParameters);
        }
        #endregion

        #endregion

        #region SQLBuilders

        /// <summary>
        /// Returns the cached builder, or creates one through the overridable CreateSQLBuilder with
        /// the adapter's DatabaseOptions and caches it. Example: the first call for database "A"
        /// builds and stores a builder. Every later call returns that same object, so delegates
        /// assigned earlier stay in effect.
        /// </summary>
        public SQLStatementBuilder GetSQLBuilder(string database)
        {
            if (_sqlBuilders.ContainsKey(database))
                return _sqlBuilders[database];

            SQLStatementBuilder builder = CreateSQLBuilder(database, GetSQLAdapter(database).DatabaseOptions);
            _sqlBuilders.Add(database, builder);
            return builder;
        }

        /// <summary>
        /// Plain dictionary lookup. A name without an adapter, such as a database given an empty
        /// connection string, raises KeyNotFoundException.
        /// </summary>
        public SQLAdapter GetSQLAdapter(string dataBase)
        {
            return _sqlAdapters[dataBase];
        }

        #endregion

        #region properties

        public ECSchemaMap SchemaMap
        {
            get { return _schemaMap; }
        }

        public DatabaseCollection Databases
        {
            get { return _databases; }
        }
        #endregion

        /// <summary>
        /// Stores the maps and the converter without creating adapters, so _sqlAdapters stays
        /// empty. A subclass using this constructor has to add adapters before any reader, counter,
        /// writer or builder is requested, since each of those calls GetSQLAdapter.
        /// </summary>
        protected SQLPersistenceProvider(ECSchemaMap schemaMap, ISQLInstanceConverter instanceConverter, DatabaseCollection databases)
        {
            if (schemaMap == null)
                throw new ArgumentNullException("schemaMap", "SQLPersistenceProvider needs ECSchemaMap.");

            _schemaMap = schemaMap;
            _databases = databases;
            _instanceConverter = instanceConverter;
        }

        /// <summary>
        /// Pairs databases and connection strings by position: databases[i] gets an adapter from
        /// connectionStrings[i]. A count mismatch throws ArgumentException, and a null or empty
        /// string leaves that database without an adapter. Example: three databases with strings
        /// "cs1", "" and "cs3" give adapters for the first and third only.
        /// </summary>
        public SQLPersistenceProvider(ECSchemaMap schemaMap, ISQLInstanceConverter instanceConverter, DatabaseCollection databases, string[] connectionStrings)
            : this(schemaMap, instanceConverter, databases)
        {
            if (databases.Count != connectionStrings.Length)
                throw new ArgumentException(LocalizedStrings.NumberOfProvidedDataBasesAndConnectionStringsIsNotTheSame);

            // If an adapter constructor throws, or two databases share a name so Add throws, every
            // adapter created so far is disposed before the exception is rethrown.
            try
            {
                for (int i = 0; i < databases.Count; i++)
                {
                    string connectionString = connectionStrings[i];
                    if (!string.IsNullOrEmpty(connectionString))
                    {
                        SQLAdapter adapter = new SQLAdapter(connectionString);
                        _sqlAdapters.Add(databases[i].Name, adapter);
                    }
                }
            }
            catch
            {
                foreach (SQLAdapter value in _sqlAdapters.Values)
                {
                    value.Dispose();
                }
                throw;
            }
        }

        /// <summary>
        /// Returns false for foreign-key relationship classes without querying. Otherwise it counts
        /// rows whose instance id matches and reports whether the count is above zero. When a
        /// converter is present it is used even for SQLInstance arguments; without one the argument
        /// must already be a SQLInstance or the call throws.
        /// </summary>
        public bool InstanceExists(object ecInstance)
        {
            if(!(ecInstance is SQLInstance)&&_instanceConverter == null)
                throw new SQLPersistenceProviderException(LocalizedStrings.CannotCheckExistenceOfNonSQLInstanceWithoutAnyIIsntanceConverterProvided);
            SQLInstance instance = _instanceConverter != null ? _instanceConverter.ToSQLInstance(ecInstance) : (SQLInstance)ecInstance;
            ECClassMap classMap = GetClassMap(instance.FullName);
            ECRelationshipMap relClassMap = classMap as ECRelationshipMap;
            if (relClassMap != null && relClassMap.IsFKRelationship) return false;

            // Existence means a count above zero for the one instance ID, after converting it back
            // through the converter when there is one.
            return (InstancesCount(BuildInstanceIdWhereClause(classMap, new string[] { _instanceConverter != null ? _instanceConverter.FromSQLInstanceID(instance.ID) : instance.ID.ToString() }), instance.FullName) > 0);
        }

        /// <summary>
        /// Looks up the stored instance with the same id and returns the first one the converter
        /// turns into a non-null object. It returns null when none is found or the class is a
        /// foreign-key relationship. The converter is needed both to read the id and to convert
        /// results back.
        /// </summary>
        public object ExistingInstance(object ecInstance)
        {
            SQLInstance instance = _instanceConverter.ToSQLInstance(ecInstance);
            ECClassMap classMap = GetClassMap(instance.FullName);
            ECRelationshipMap relClassMap = classMap as ECRelationshipMap;
            if (relClassMap != null && relClassMap.IsFKRelationship) return null;
            // GetInstances gets a null property clause and one id here, so the where clause is
            // only the instance-id filter.
            foreach (IInstanceReader reader in GetInstances(null, new object[] { instance.ID }, instance.FullName))
            {
                foreach (SQLInstance i in reader)
                {
                    object originalInstance = _instanceConverter.FromSQLInstance(i);
                    if(originalInstance != null) return originalInstance;
                }
            }
            return null;
        }


        #region GetInstanceCount
        /// <summary>
        /// Returns the number of instances of all the specified classes (according to the optional rootWhereTokenSequence)
        /// </summary>
        /// <param name="rootWhereTokenSequence">
        /// A ITokenSequence conatining SQL code for the WHERE clause that limits the number of instances.
        /// This clause is used with all the queried classes, that is, a property of a class that is not present in a queried class will be ignored.
        /// All the PropertyMappingTokens in the toke sequence will be replaced with correct column names. 
        /// If <c>null</c> is provided, the number of instances of queried classes will be returned without any WHERE clause.
        /// </param>
        /// <param name="mappedClasses">
        /// An array of class full names.
        /// </param>
        /// <returns>
        /// Count of instances found according to the specified criteria.
        /// </returns>
        /// <remarks>
        /// If two or more classes are provided then the returned number will be a sum of all found instances of queried classes.
        /// </remarks>
        public int InstancesCount(TokenSequence rootWhereTokenSequence, params string[] mappedClasses)
        {
            int count = 0;
            // A null class list yields 0. A class name without a mapping throws from GetClassMap,
            // and the same where sequence is given to each class's counter.
            if (null != mappedClasses)
            {
                foreach (string cls in mappedClasses)
                {
                    IInstanceCounter ic = GetInstanceCounter(GetClassMap(cls), rootWhereTokenSequence);
                    count += ic.Count;
                }
            }
            return count;
        }

        #endregion

        #region GetInstances()
        #region variant with mapped joins
        /// <summary>
        /// Builds one reader per class map, or a single reader when the classes collapse into a
        /// polymorphic map. For each map the instance-id filter is joined to the property clause
        /// and join conditions are resolved and translated. The clause is then turned into column
        /// terms and a reader is made through CreateInstanceReader.
        /// </summary>
        public List<IInstanceReader> GetInstances(TokenSequence propertyWhereClause, ICollection<IECProperty> propertiesToSelect, object[] instanceIDs, Dictionary<string, Dictionary<string, TokenSequence>> mappedJoins, params string[] classes)
        {
            // A null class array throws ArgumentNullException; an empty array yields an empty
            // reader list.
            if (classes == null)
                throw new ArgumentNullException("classes", "Specify class names for retrieving.");

            List<ECClassMap> classMaps = new List<ECClassMap>(classes.Length);

            foreach (string s in classes)
            {
                classMaps.Add(SchemaMap.ClassMaps[s]);
            }

            // With several classes and the optimization enabled, the classes are replaced by one
            // polymorphic map named from their sorted, concatenated names. An existing map under
            // the schema full name plus ":" plus that name is reused; otherwise a new one is
            // created and registered when CanCreatePolymorphicMapping allows it. Example: Valve
            // and Pipe give the key "<schema>:PipeValve". If neither branch applies, the classes
            // are read separately.
            if (classMaps.Count > 1 && SQLConfig.EnablePolymorphicOptimization)
            {
                string className = GetPolymorphicMappingName(classMaps);

                if (SchemaMap.ClassMaps.ContainsMap(SchemaMap.ECSchemaFullName + ":" + className))
                {
                    classMaps.Clear();
                    classMaps.Add(SchemaMap.ClassMaps[SchemaMap.ECSchemaFullName + ":" + className]);
                }
                else if (ECPolymorphicClassMap.CanCreatePolymorphicMapping(classMaps))
                {
                    ECPolymorphicClassMap classMap = new ECPolymorphicClassMap(className, classMaps,Databases);
                    // Registering the new map in the shared schema map lets later queries for the
                    // same set of classes reuse it through the ContainsMap branch.
                    SchemaMap.ClassMaps.Add(classMap);
                    classMaps.Clear();
                    classMaps.Add(classMap);
                }
            }

            List<IInstanceReader> readers = new List<IInstanceReader>();
            foreach (ECClassMap classMap in classMaps)
            {

                // When ids are given they are joined with AND to the property clause through
                // AppendInstanceIdWhereClause.
                if (instanceIDs != null && instanceIDs.Length > 0)
                {
                    propertyWhereClause = AppendInstanceIdWhereClause(classMap, propertyWhereClause, instanceIDs);
                }

                // Join resolution runs only when mappedJoins is given; otherwise the reader
                // receives null for its joins.
                Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> mappedJoinClasses = null;
                if (mappedJoins != null)
                {
                    mappedJoinClasses = new Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>>();
                    GetMappedClassesForJoins(classMap, mappedJoins, mappedJoinClasses);
                }
                // Property references in the combined clause are replaced by column-level
                // comparisons for this class map, in a newly built sequence.
                TokenSequence actualizedPropertyWhereClause = ActualizeWhereTokenSequence(classMap, propertyWhereClause);

                IInstanceReader reader = CreateInstanceReader(classMap, mappedJoinClasses, actualizedPropertyWhereClause, propertiesToSelect);

                readers.Add(reader);
            }

            return readers;
        }

        /// <summary>
        /// Walks the join graph starting at key. mappedJoins maps a class full name to the full
        /// names of the classes joined to it and their join conditions. Each reached class with its
        /// own entry is added to results, with conditions translated against the joined class and
        /// null conditions kept as null. The ContainsKey check stops revisits, so cycles end.
        /// Example: if A joins B and B joins A, A and B are added and the nested visit of A returns
        /// at once.
        /// </summary>
        private void GetMappedClassesForJoins(ECClassMap key, Dictionary<string, Dictionary<string, TokenSequence>> mappedJoins, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> results)
        {
            if (results.ContainsKey(key)) return;
            Dictionary<string, TokenSequence> joinColumns;
            if (mappedJoins.TryGetValue(key.FullName, out joinColumns))
            {
                Dictionary<ECClassMap, TokenSequence> joins = new Dictionary<ECClassMap, TokenSequence>();
                results.Add(key, joins);
                foreach (KeyValuePair<string, TokenSequence> kvp in joinColumns)
                {
                    // Joined classes are looked up by full name in the schema map.
                    ECClassMap joinClass = SchemaMap.ClassMaps[kvp.Key];
                    if (kvp.Value != null)
                        joins.Add(joinClass, ActualizeWhereTokenSequence(joinClass, kvp.Value));
                    else
                        joins.Add(joinClass, null);
                    GetMappedClassesForJoins(joinClass, mappedJoins, results);
                }
            }
        }
        #endregion
        #region this variant do not use Polymorphism

        /// <summary>
        /// Convenience overload that selects all properties and uses no joins. It calls the full
        /// overload, so the polymorphic step still runs when several classes are passed.
        /// </summary>
        public List<IInstanceReader> GetInstances(TokenSequence propertyWhereClause, object[] instanceIDs, params string[] classes)
        {
            return GetInstances(propertyWhereClause, null, instanceIDs, null, classes);
        }

        #endregion
        #endregion

        #region GetRelationshipInstances()
        /// <summary>
        /// Used to get relationship instances from the provider. The instances will be columns from the relationship and 
        /// the source classs (depending on the direction). The directionality of the relationship determines
        /// the direction used for the retrieval (this will alter the source/target order of the instance)
        /// </summary>
        /// <param name="relationshipClass"></param>
        /// <param name="querySourceClass"></param>
        /// <param name="queryTargetClass"></param>
        /// <param name="propertyWhereClause"></param>
        /// <param name="isForward">Forward will always try to match the querySource with the source of the relationship</param>
        /// <param name="propertiesToSelect"></param>
        /// <param name="sourceInstanceIDs"></param>
        /// <returns></returns>
        public IInstanceReader GetRelationshipInstances(string relationshipClass, string querySourceClass, string queryTargetClass, TokenSequence propertyWhereClause, bool isForward, ICollection<IECProperty> propertiesToSelect, params object[] sourceInstanceIDs)
        {
            // Same as the full overload with no joined classes.
            return GetRelationshipInstances(relationshipClass, querySourceClass, queryTargetClass, null, propertyWhereClause, isForward, propertiesToSelect, sourceInstanceIDs);
        }

        /// <summary>
        /// Used to get relationship instances from the provider. The instances will be columns from the relationship and
        /// the source classs (depending on the direction). The directionality of the relationship determines
        /// the direction used for the retrieval (this will alter the source/target order of the instance)
        /// </summary>
        /// <param name="relationshipClass"></param>
        /// <param name="querySourceClass"></param>
        /// <param name="queryTargetClass"></param>
        /// <param name="mappedJoins"></param>
        /// <param name="propertyWhereClause"></param>
        /// <param name="isForward"></param>
        /// <param name="propertiesToSelect"></param>
        /// <param name="sourceInstanceIDs"></param>
        /// <returns></returns>
        public IInstanceReader GetRelationshipInstances(string relationshipClass, string querySourceClass, string queryTargetClass, Dictionary<string, Dictionary<string, TokenSequence>> mappedJoins, TokenSequence propertyWhereClause, bool isForward, ICollection<IECProperty> propertiesToSelect, params object[] sourceInstanceIDs)
        {
            // The as cast gives null for a class that is not a relationship map. When isForward is
            // false, the query's source and target class maps are swapped here and
            // AppendRelationshipInstanceIdWhereClause swaps the key maps again. As a result the
            // ids are matched against the key GetTargetKey returns for the query's source class.
            ECRelationshipMap relationshipMap = GetClassMap(relationshipClass) as ECRelationshipMap;
            ECClassMap sourceMap = GetClassMap(isForward ? querySourceClass : queryTargetClass);
            ECClassMap targetMap = GetClassMap(isForward ? queryTargetClass : querySourceClass);
            Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> mappedJoinClasses = null;
            if (mappedJoins != null)
            {
                mappedJoinClasses = new Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>>();
                GetMappedClassesForJoins(relationshipMap, mappedJoins, mappedJoinClasses);
            }
            // The where clause is built directly from propertyWhereClause; unlike GetInstances, no
            // ActualizeWhereTokenSequence pass is applied to it here.
            TokenSequence whereClause = AppendRelationshipInstanceIdWhereClause(relationshipMap, sourceMap, targetMap, propertyWhereClause, isForward, sourceInstanceIDs);
            return CreateRelationshipReader(relationshipMap, sourceMap, targetMap, mappedJoinClasses, whereClause, propertiesToSelect);
        }

        #endregion
        #region [ Polymorphism Support ]

        /// <summary>
        /// Sorting makes the name independent of the order in which classes were requested, and the
        /// names are joined with no separator. Example: Valve and Pipe, in either order, give
        /// "PipeValve".
        /// </summary>
        private static string GetPolymorphicMappingName(ICollection<ECClassMap> classMaps)
        {
            List<string> names = new List<string>(classMaps.Count);
            foreach(ECClassMap cls in classMaps)
            {
                names.Add(cls.ECClassName);
            }
            names.Sort();
            string className = string.Empty;
            foreach (string s in names)
            {
                className += s;
            }
            return className;
        }

        #endregion

        #region Save/Delete instances

        /// <summary>
        /// Insert, update and delete differ only in which writer method CommitInstance calls.
        /// </summary>
        public void InsertInstance(object ecInstance)
        {
            CommitInstance(ecInstance, CommitOperationType.Insert);
        }

        public void UpdateInstance(object ecInstance)
        {
            CommitInstance(ecInstance, CommitOperationType.Update);
        }

        public void DeleteInstance(object ecInstance)
        {
            CommitInstance(ecInstance, CommitOperationType.Delete);
        }

        /// <summary>
        /// Requires a converter; otherwise it throws with the instance's type name. A converted
        /// SQLRelationshipInstance gets a relationship writer built with the class maps of its
        /// source and target, and anything else gets an instance writer. A new writer is created on
        /// every call and bound to the class map's database.
        /// </summary>
        private void CommitInstance(object ecInstance, CommitOperationType type)
        {
            if (_instanceConverter == null)
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture,LocalizedStrings.NoInstanceConverterProvidedToConvertType0ToSQLInstance, ecInstance.GetType().Name));
            SQLInstance instance = _instanceConverter.ToSQLInstance(ecInstance);
            ECClassMap classMap = GetClassMap(instance.FullName);
            SQLRelationshipInstance relationshipInstance = instance as SQLRelationshipInstance;
            IInstanceWriter writer;
            if (relationshipInstance != null)
            {
                ECClassMap sourceClassMap = GetClassMap(relationshipInstance.Source.FullName);
                // Both ends of a relationship instance must be mapped classes, or GetClassMap
                // throws before any writer exists.
                ECClassMap targetClassMap = GetClassMap(relationshipInstance.Target.FullName);
                writer = CreateRelationshipWriter(classMap as ECRelationshipMap, sourceClassMap, targetClassMap);
            }
            else
            {
                writer = CreateInstanceWriter(classMap);
            }
            switch (type)
            {
                case CommitOperationType.Insert:
                    writer.InsertInstance(instance);
                    break;
                case CommitOperationType.Update:
                    writer.UpdateInstance(instance);
                    break;
                case CommitOperationType.Delete:
                    writer.DeleteInstance(instance);
                    break;
            }
        }

        #endregion
        #region TokenSequence operations (convert,filter)

        /// <summary>
        /// A null or empty id array returns an empty sequence, meaning no filter. Otherwise the
        /// class must have a mapped instance-id column or SQLStatementBuilderException is thrown.
        /// Null ids are skipped and the rest become strings through the converter, or ToString
        /// without one, compared with EqualsValueList, which BuildWhereForProperty narrows to
        /// EqualsValue for a single id. If every id is null, only the first id column and the
        /// operator are emitted.
        /// </summary>
        private TokenSequence BuildInstanceIdWhereClause(ECClassMap classMap, object[] instanceIDs)
        {

            TokenSequence whereClause = new TokenSequence();
            
            if (instanceIDs == null || instanceIDs.Length == 0) return whereClause;

            if (classMap.Instance.ID.Empty)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotSelectSpecifiedInstanceOfClass0BecauseItsInstanceIDColumnAreNotMapped, classMap.ECClassName));

            List<object> instanceIDsToTest = new List<object>();

            for (int index = 0; index < instanceIDs.Length; index++)
            {
                if (instanceIDs[index] == null) 
                    continue;

                string instanceId = _instanceConverter != null ? _instanceConverter.FromSQLInstanceID(instanceIDs[index]) : instanceIDs[index].ToString();
                instanceIDsToTest.Add(instanceId);
            }
            return BuildWhereForProperty(classMap.ECClassName, "InstanceID", classMap.Instance.ID, ValueComparisonOperation.EqualsValueList, instanceIDsToTest);
        }

        /// <summary>
        /// Translates a sequence of property references into one of column references for classMap.
        /// Each PropertyMappingReferenceToken must be followed by a RelationalOperatorToken and,
        /// except for IsNull and IsNotNull, a ValuesListToken. That group is replaced by a
        /// bracketed clause from BuildWhereForProperty, and all other tokens are copied unchanged
        /// into a new sequence.
        /// </summary>
        public TokenSequence ActualizeWhereTokenSequence(ECClassMap classMap, TokenSequence wts)
        {
            if (classMap == null)
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotConvertWhereClause0IntoSQLBecauseNoClassMappingHasBeenProvided, wts));

            TokenSequence tsResult = new TokenSequence();

            string errorMessageForAllErrors = LocalizedStrings.CannotConvertWhereClause0ForTheMappingOfTheClass2IntoSQLBecause;

            for (int index = 0; index < wts.Length; index++)
            {
                if (wts[index] is PropertyMappingReferenceToken)
                {
                    PropertyMappingReferenceToken token = wts[index] as PropertyMappingReferenceToken;

                    string propertyName = token.PropertyName;
                    ECClassMap currentClassMap;
                    // A colon after the first character marks a qualified name: the part before
                    // the last colon is a class full name and the rest is the property. Example:
                    // "S:Pipe:Diameter" resolves to the map "S:Pipe" and the property "Diameter".
                    int colonPos = propertyName.LastIndexOf(':');
                    if (0 < colonPos)
                    {
                        string currentNamespace = propertyName.Substring(0, colonPos);
                        propertyName = propertyName.Substring(colonPos + 1);
                        currentClassMap = _schemaMap.ClassMaps[currentNamespace];
                    }
                    else
                    {
                        currentClassMap = classMap;
                    }

                    string currrentClassName = currentClassMap.ECClassName;

                    // Each error message is the shared prefix plus a specific suffix, formatted
                    // with the whole sequence, the property name and the class name.
                    if (index + 1 >= wts.Length)
                        throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, errorMessageForAllErrors + LocalizedStrings.ReferenceToThe1PropertyIsNotFollowedByARelationalOperator, wts, propertyName, currrentClassName));

                    RelationalOperatorToken op = wts[index + 1] as RelationalOperatorToken;
                    ValuesListToken values = wts[index + 2] as ValuesListToken;

                    if (op == null)
                        throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, errorMessageForAllErrors + LocalizedStrings.ReferenceToThe1PropertyIsNotFollowedByARelationalOperator, wts, propertyName, currrentClassName));

                    if ((values == null) && (op.Operator != ValueComparisonOperation.IsNull && op.Operator != ValueComparisonOperation.IsNotNull))
                        throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, errorMessageForAllErrors + LocalizedStrings.RelationalOperatorAfterReferenceToThe1PropertyIsNotFollowedByAListOfValues, wts, propertyName, currrentClassName));

                    MultiFieldMap map = null;

                    // The reserved name INSTANCE_ID selects the instance-id mapping instead of a
                    // property map. Any other name must be an active property mapping of the
                    // resolved class.
                    if (propertyName == "INSTANCE_ID")
                    {
                        map = currentClassMap.Instance.ID;
                    }
                    else if (currentClassMap.PropertyMaps.ContainsMap(propertyName))
                    {
                        ECPropertyMap propertyMap = currentClassMap.PropertyMaps[propertyName];

                        if (propertyMap.State == States.Inactive)
                            throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, errorMessageForAllErrors + LocalizedStrings.TheMappingOfThe1PropertyIsNotActive, wts, propertyName, currrentClassName));

                        map = propertyMap;
                    }
                    else
                    {
                        throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, errorMessageForAllErrors + LocalizedStrings.TheMappingOfThe1PropertyIsNotDefined, wts, propertyName, currrentClassName));
                    }

                    tsResult.AppendOpenBracket();
                    tsResult.AppendSequence(BuildWhereForProperty(currrentClassName, propertyName, map, op.Operator, values==null?null:values.Values));
                    tsResult.AppendCloseBracket();
                    // Together with the loop increment, this moves past the operator and the
                    // value-list position.
                    index += 2;
                }
                else
                {
                    tsResult.AppendToken(wts[index]);
                }
            }

            return tsResult;
        }

        /// <summary>
        /// Builds the column-level clause for one property comparison. With no values, only the
        /// first column and the operator are emitted, as for IsNull, and a single value narrows
        /// list operators to their single-value forms. A one-column map goes to
        /// BuildWhereForOneColumn. A multi-column map accepts only equality and inequality
        /// operators and joins the per-value clauses with OR. Example: a one-column map with
        /// EqualsValueList and values [7] gives column, EqualsValue, 7.
        /// </summary>
        public TokenSequence BuildWhereForProperty(string className, string propertyName, MultiFieldMap map, ValueComparisonOperation op, List<object> values)
        {
            if (values==null || values.Count==0) return BuildWhereForOneColumn(map.Columns[0], op);

            TokenSequence result = new TokenSequence();
            if (values.Count == 1)
            {
                switch(op)
                {
                    case ValueComparisonOperation.EqualsValueList:
                        op = ValueComparisonOperation.EqualsValue;
                        break;
                    case ValueComparisonOperation.NotEqualsValueList:
                        op = ValueComparisonOperation.NotEqualsValue;
                        break;
                }
            }

            if (map.Columns.Count == 1)
            {
                result.AppendSequence(BuildWhereForOneColumn(map.Columns[0], op, values));
                return result;
            }

            if (ValueComparisonOperation.EqualsValueList != op
                && ValueComparisonOperation.NotEqualsValueList != op
                && ValueComparisonOperation.EqualsValue != op
                && ValueComparisonOperation.NotEqualsValue != op)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.RelationalOperator0IsNotSupportedForMultiFieldMappingsPropertyName1, op, propertyName));

            // Each value is split into column values with ProcessBeforeCommit, the same conversion
            // used for writing, before SQLBuilderHelper builds its clause.
            foreach (object value in values)
            {
                List<object> transformedValues = ProcessBeforeCommit(className, propertyName, map, value);

                result.OrWhere(SQLBuilderHelper.BuildWhereForMultiFieldMapping(map, transformedValues));
            }

            return result;
        }

        /// <summary>
        /// More than one value is allowed only with EqualsValueList or NotEqualsValueList. List
        /// operators append every value; other operators append only values[0]. Example:
        /// EqualsValue with [3] gives column, operator, 3, while EqualsValue with [3, 4] throws
        /// SQLStatementBuilderException.
        /// </summary>
        public static TokenSequence BuildWhereForOneColumn(TableColumn tc, ValueComparisonOperation op, List<object> values)
        {
            TokenSequence result = new TokenSequence();
            if (values.Count > 1 && ValueComparisonOperation.EqualsValueList != op && ValueComparisonOperation.NotEqualsValueList!=op)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Operator0IsNotApplicableToCompareWithMoreThanOneValue, op));
            result.AppendTableColumn(tc);
            result.AppendRelationalOperator(op);
            if (ValueComparisonOperation.EqualsValueList != op && ValueComparisonOperation.NotEqualsValueList!=op)
            {
                result.AppendValue(values[0]);
            }
            else
                result.AppendValues(values.GetEnumerator());
            return result;
        }

        /// <summary>
        /// Column and operator with no operand. BuildWhereForProperty uses it when there are no
        /// values, as with IsNull or IsNotNull.
        /// </summary>
        public static TokenSequence BuildWhereForOneColumn(TableColumn tc, ValueComparisonOperation op)
        {
            TokenSequence result = new TokenSequence();
            result.AppendTableColumn(tc);
            result.AppendRelationalOperator(op);
            return result;
        }

        /// <summary>
        /// Joins the caller's clause and the instance-id clause with AND. When both are non-empty,
        /// the id clause is appended onto the caller's own sequence object, which is returned.
        /// Otherwise whichever one has content is returned, or the caller's sequence when neither
        /// has.
        /// </summary>
        private TokenSequence AppendInstanceIdWhereClause(ECClassMap classMap, TokenSequence whereTokenSequence, object[] instanceIDs)
        {
            TokenSequence instanceIdWhereClause = BuildInstanceIdWhereClause(classMap, instanceIDs);

            if (whereTokenSequence != null && whereTokenSequence.Length > 0 && instanceIdWhereClause != null && instanceIdWhereClause.Length > 0)
            {
                whereTokenSequence.AppendLogicalOperator("AND");
                whereTokenSequence.AppendSequence(instanceIdWhereClause);
                return whereTokenSequence;
            }
            else if (instanceIdWhereClause != null && instanceIdWhereClause.Length > 0)
            {
                return instanceIdWhereClause;
            }
            return whereTokenSequence;
        }

        /// <summary>
        /// Builds the source key compared with the ids, then AND IS NOT NULL for each column of the
        /// target key, then AND the caller's clause if non-empty. One id uses EqualsValue and
        /// several use EqualsValueList. A multi-column source key sends each id through
        /// ProcessBeforeCommit under the relationship class name and the property name SourceKey.
        /// Example: ids [10, 11] and a one-column target key give the source column with
        /// EqualsValueList over 10 and 11, AND the target column IS NOT NULL.
        /// </summary>
        private TokenSequence AppendRelationshipInstanceIdWhereClause(ECRelationshipMap relMap, ECClassMap sourceMap, ECClassMap targetMap, TokenSequence relationshipWhereTokenSequence, bool forward, params object[] sourceInstanceIDs)
        {
            TokenSequence whereClause = new TokenSequence();

            MultiFieldMap source = SQLBuilderHelper.GetSourceKey(relMap, sourceMap);
            MultiFieldMap target = SQLBuilderHelper.GetTargetKey(relMap, targetMap);

            // Reverse queries exchange the two key maps, so the ids are matched on the other end
            // of the relationship.
            if (!forward) //flip the query
            {
                MultiFieldMap temp = source;
                source = target;
                target = temp;
            }
            List<object> whereParams = new List<object>();
            whereParams.AddRange(sourceInstanceIDs);
            ValueComparisonOperation comparison = whereParams.Count > 1 ? ValueComparisonOperation.EqualsValueList : ValueComparisonOperation.EqualsValue;
            
            whereClause.AppendSequence(BuildWhereForProperty(relMap.ECClassName, "SourceKey", source, comparison, whereParams));
            
            foreach (TableColumn tc in target.Columns)
            {
                whereClause.AppendLogicalOperator("AND");
                whereClause.AppendTableColumn(tc);
                whereClause.AppendRelationalOperator(ValueComparisonOperation.IsNotNull);
            }

            if (relationshipWhereTokenSequence != null && relationshipWhereTokenSequence.Length > 0)
            {
                whereClause.AppendLogicalOperator("AND");
                whereClause.AppendSequence(relationshipWhereTokenSequence);
            }

            return whereClause;
        }

        #endregion
        #region InstanceReader/Counter/Writer helpers 
        /// <summary>
        /// Resolves a class full name in the schema map. Unlike the direct ClassMaps indexer used
        /// in GetInstances, a null map collection or a missing name here gives a
        /// SQLPersistenceProviderException naming the class.
        /// </summary>
        public ECClassMap GetClassMap(string clsFullName)
        {
            if (null == SchemaMap.ClassMaps || !SchemaMap.ClassMaps.ContainsMap(clsFullName))
                throw new SQLPersistenceProviderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotFindMappingForClass0, clsFullName));

            return SchemaMap.ClassMaps[clsFullName];
        }

        /// <summary>
        /// Thin wrapper around the overridable CreateInstanceCounter.
        /// </summary>
        private IInstanceCounter GetInstanceCounter(ECClassMap classMap, TokenSequence rootWhereTokenSequence)
        {
            return CreateInstanceCounter(classMap, rootWhereTokenSequence);
        }

        #endregion
        #region IPrimaryKeyGenerator Members

        /// <summary>
        /// get's a non-conflicting primary key
        /// </summary>
        /// <param name="caller">the SQLPersistenceProvider instance - passed in from the SQL ECPlugin layer</param>
        /// <param name="classMap">for reference</param>
        /// <param name="table">the table from which the SELECT aggregation is to be executed.</param>
        /// <param name="columns">the columns to use in generating the "new id"</param>
        /// <returns>column / value pairs of non-conflicting columns to insert</returns>
        /// <remarks>
        /// For concurrency/locking guaranteen's within a transaction it is recommended not to SELECT 
        /// from the table containing possibly conflicting rows but rather SELECT the current
        /// MAX(IdOrNextId) from a seperate Instance table that is maintained via triggers / transactional code 
        /// to contain the highest used identity across a range of/all tables. The identity can then be incremented
        /// within a serialized transaction.
        /// </remarks>
        public virtual Dictionary<string, object> GetNewPK(SQLPersistenceProvider caller, ECClassMap classMap, string table, params string[] columns)
        {
            // The base implementation always throws NotImplementedException with the class and
            // table names; a derived provider supplies key generation by overriding this method.
            throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.BaseSQLECPluginPrimaryKeyGenerationFunction, classMap.ECClassName, table));
        }
        #endregion


        /// <summary>
        /// Factory hook called once per database by GetSQLBuilder. The base builder uses the shared
        /// database collection and the adapter's options.
        /// </summary>
        protected virtual SQLStatementBuilder CreateSQLBuilder(string dataBase, DBOptions options)
        {
            return new SQLStatementBuilder(_databases, options);
        }

        /// <summary>
        /// Forwards with no joined classes.
        /// </summary>
        protected virtual IInstanceReader CreateInstanceReader(ECClassMap classMap, TokenSequence whereTokenSequence, ICollection<IECProperty> propertiesToSelect)
        {
            return CreateInstanceReader(classMap, null, whereTokenSequence, propertiesToSelect);
        }

        /// <summary>
        /// Chooses PolymorphicInstanceReader for a polymorphic map and InstanceReader otherwise,
        /// both bound to the adapter and builder of the class map's database. The property
        /// collection becomes a name-keyed dictionary, which is null when no properties are given.
        /// </summary>
        protected virtual IInstanceReader CreateInstanceReader(ECClassMap classMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, TokenSequence whereTokenSequence, ICollection<IECProperty> propertiesToSelect)
        {
            IDictionary<string, IECProperty> propertiesToSelectDictionary = CreateNameKeyedDictionary(propertiesToSelect);
            if (classMap is ECPolymorphicClassMap)
                return new PolymorphicInstanceReader(this,classMap,joinClassMaps,GetSQLAdapter(classMap.DatabaseName),GetSQLBuilder(classMap.DatabaseName),whereTokenSequence, propertiesToSelectDictionary);

            return new InstanceReader(this,classMap,joinClassMaps,GetSQLAdapter(classMap.DatabaseName),GetSQLBuilder(classMap.DatabaseName),whereTokenSequence, propertiesToSelectDictionary);
        }

        /// <summary>
        /// Returns null, not an empty dictionary, for a null or empty collection. Two properties
        /// with the same name make Dictionary.Add throw ArgumentException.
        /// </summary>
        private static IDictionary<string, IECProperty> CreateNameKeyedDictionary(ICollection<IECProperty> propertiesToSelect)
        {
            if (propertiesToSelect == null) return null;

            int count = propertiesToSelect.Count;
            if (0 >= count) return null;

            IDictionary<string, IECProperty> propertiesToSelectDictionary = new Dictionary<string, IECProperty>(count);

            foreach (IECProperty o in propertiesToSelect)
            {
                propertiesToSelectDictionary.Add(o.Name, o);
            }
            return propertiesToSelectDictionary;
        }

        /// <summary>
        /// Counters are bound to the database named by the class map, so counts for classes in
        /// different databases run against different adapters.
        /// </summary>
        protected virtual IInstanceCounter CreateInstanceCounter(ECClassMap classMap, TokenSequence rootWhereTokenSequence)
        {
            return new InstanceCounter(classMap,GetSQLAdapter(classMap.DatabaseName),GetSQLBuilder(classMap.DatabaseName),rootWhereTokenSequence);
        }

        /// <summary>
        /// Forwards with no joined classes.
        /// </summary>
        protected virtual IInstanceReader CreateRelationshipReader(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap, TokenSequence whereTokenSequence, ICollection<IECProperty> propertiesToSelect)
        {
            return CreateRelationshipReader(relationshipMap, sourceMap, targetMap, null, whereTokenSequence, propertiesToSelect);
        }

        /// <summary>
        /// The adapter and builder come from the relationship map's database, not from the source
        /// or target map's database.
        /// </summary>
        protected virtual IInstanceReader CreateRelationshipReader(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, TokenSequence whereTokenSequence, ICollection<IECProperty> propertiesToSelect)
        {
            IDictionary<string, IECProperty> propertiesToSelectDictionary = CreateNameKeyedDictionary(propertiesToSelect);
            return new RelationshipReader(relationshipMap, sourceMap, targetMap, joinClassMaps, this, GetSQLAdapter(relationshipMap.DatabaseName), GetSQLBuilder(relationshipMap.DatabaseName), whereTokenSequence, propertiesToSelectDictionary);
        }

        /// <summary>
        /// Writers get the provider, the class map, that database's adapter and builder, and the
        /// database entry found under the same name.
        /// </summary>
        protected virtual IInstanceWriter CreateInstanceWriter(ECClassMap classMap)
        {
            return new InstanceWriter(this, classMap, GetSQLAdapter(classMap.DatabaseName), GetSQLBuilder(classMap.DatabaseName), Databases[classMap.DatabaseName]);
        }

        /// <summary>
        /// Relationship writers also receive the source and target class maps; the adapter, builder
        /// and database entry still follow the relationship map's database.
        /// </summary>
        protected virtual IInstanceWriter CreateRelationshipWriter(ECRelationshipMap classMap, ECClassMap sourceMap, ECClassMap targetMap)
        {
            return new InstanceWriter(this, classMap, sourceMap, targetMap, GetSQLAdapter(classMap.DatabaseName), GetSQLBuilder(classMap.DatabaseName), Databases[classMap.DatabaseName]);
        }

        /// <summary>
        /// Disposes each adapter. Cached builders are left as they are and the adapter dictionary
        /// is not cleared, so a second call disposes the same adapters again.
        /// </summary>
        public void Dispose()
        {
            foreach (SQLAdapter sqlAdapter in _sqlAdapters.Values)
            {
                sqlAdapter.Dispose();
            }
        }
    }
}
