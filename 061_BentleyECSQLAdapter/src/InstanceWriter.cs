namespace Bentley.EC.SQLAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Bentley.EC.DBStructure;
    using Bentley.EC.SchemaMapping;
    using Bentley.EC.SchemaMapping.SQLBuilder;

    /// <summary>
    /// Is responsible for Inserting/Updating/Deleting instances of classes to the database
    /// </summary>
    [CLSCompliant(false)]
    public class InstanceWriter : IInstanceWriter
    {
        /// <summary>
        /// Relational mapping of an instance this class does operations on
        /// </summary>
        protected ECClassMap m_classMap;

        /// <summary>
        /// SQLAdapter used to connect to the database
        /// </summary>
        protected SQLAdapter m_sqlAdapter;

        /// <summary>
        /// SQLBuilder used to build SQL statements
        /// </summary>
        protected SQLStatementBuilder m_sqlBuilder;

        /// <summary>
        /// Database schema of the database the instance writer will commit the class instances to.
        /// </summary>
        protected Database m_database;

        /// <summary>
        /// SQLPersistenceProvider used to create this writer. Needs to perform user-defined data manipulation
        /// </summary>
        protected SQLPersistenceProvider m_sqlPersistenceProvider;

        /// <summary>
        /// Map of the source class
        /// </summary>
        protected ECClassMap m_sourceMap;

        /// <summary>
        /// Map of the target class
        /// </summary>
        protected ECClassMap m_targetMap;

        /// <summary>
        /// Initializes a new instance of the InstanceWriter class 
        /// </summary>
        /// <param name="sqlPersistenceProvider">SQLPersistenceProvider used to retrieve sql Parameters values</param>
        /// <param name="classMap">Relational mapping of a class whose instances should be worked with</param>
        /// <param name="sqlAdapter">SQLAdapter used to retrieve ad commit instances</param>
        /// <param name="sqlBuilder">SQLBuilder used to build SQL statements needed to insert instances</param>
        /// <param name="database">Database schema of the database the instance writer will commit the class instances to.</param>
        public InstanceWriter(SQLPersistenceProvider sqlPersistenceProvider, ECClassMap classMap, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, Database database)
        {
            // Every dependency is checked up front, so later commit code can use these fields
            // without null checks.
            if (sqlPersistenceProvider == null) throw new ArgumentNullException("sqlPersistenceProvider");
            if (classMap == null) throw new ArgumentNullException("classMap");
            if (sqlAdapter == null) throw new ArgumentNullException("sqlAdapter");
            if (sqlBuilder == null) throw new ArgumentNullException("sqlBuilder");
            if (database == null) throw new ArgumentNullException("database");

            m_classMap = classMap;
            m_sqlAdapter = sqlAdapter;
            m_sqlBuilder = sqlBuilder;
            m_database = database;

            m_sqlPersistenceProvider = sqlPersistenceProvider;
        }

        /// <summary>
        /// Initializes a new instance of the InstanceWriter class
        /// </summary>
        /// <param name="sqlPersistenceProvider">SQLPersistenceProvider used to retrieve sql Parameters values</param>
        /// <param name="classMap">Relationship class mapping whose instances should be worked with</param>
        /// <param name="sourceMap">Mapping of the class that is the source endpoint of the relationship</param>
        /// <param name="targetMap">Mapping of the class that is the target endpoint of the relationship</param>
        /// <param name="sqlAdapter">SQLAdapter used to retrieve ad commit instances</param>
        /// <param name="sqlBuilder">SQLBuilder used to build SQL statements needed to insert instances</param>
        /// <param name="database">Database schema of the database the instance writer will commit the class instances to.</param>
        public InstanceWriter(SQLPersistenceProvider sqlPersistenceProvider, ECRelationshipMap classMap, ECClassMap sourceMap, ECClassMap targetMap,
                      SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, Database database)
            : this(sqlPersistenceProvider, classMap, sqlAdapter, sqlBuilder, database)
        {
            // For relationships both endpoint maps are required; the single-class constructor
            // leaves them null, and GetStatementsByType receives null endpoints for plain classes.
            if (sourceMap == null) throw new ArgumentNullException("sourceMap");
            if (targetMap == null) throw new ArgumentNullException("targetMap");

            m_sourceMap = sourceMap;
            m_targetMap = targetMap;
        }

        #region IInstanceWriter Members

        /// <summary>
        /// Inserts an instance of a class into the database
        /// </summary>
        /// <param name="instance">SQL Instance to be inserted</param>
        public void InsertInstance(SQLInstance instance)
        {
            CommitInstance(instance, GetStatements(CommitOperationType.Insert));
        }

        /// <summary>
        /// Updates an instance in the database
        /// </summary>
        /// <param name="instance">SQL Instance to be updated</param>
        public void UpdateInstance(SQLInstance instance)
        {
            CommitInstance(instance, GetStatements(CommitOperationType.Update));
        }

        /// <summary>
        /// Deletes an instance of the class from the database
        /// </summary>
        /// <param name="instance">SQL Instance to be deleted</param>
        public void DeleteInstance(SQLInstance instance)
        {
            CommitInstance(instance, GetStatements(CommitOperationType.Delete));
        }

        #endregion

        /// <summary>
        /// returns a list of statements and parameters of the statements depending on the CommitOperation
        /// </summary>
        /// <param name="type">Type of the CommitOperation</param>
        /// <returns>List of statements</returns>
        private List<StatementAndParams> GetStatements(CommitOperationType type)
        {
            try
            {
                return m_sqlBuilder.GetStatementsByType(type, m_classMap, m_sourceMap, m_targetMap);
            }
            catch (Exception e)
            {
                // The format arguments are class name, exception type, message and operation type,
                // matching the placeholders {0} to {3} in the localized text.
                string error = string.Format(CultureInfo.InvariantCulture,
                                             LocalizedStrings.FailedToGenerate3StatementsForAnInstanceOfTheClass0BecauseOfAnExceptionOfTheType1WithTheMessage2, m_classMap.ECClassName,
                                             e.GetType().Name, e.Message, type);

                throw new SQLPersistenceProviderException(error);
            }
        }

        /// <summary>
        /// Executes commands needed to insert provided instance
        /// </summary>
        /// <param name="instance">Instance that should be inserted</param>
        /// <param name="statements">List of statements one of which is an Insert statement. Other are insert statements for the classes this class 
        /// inherits its properties (or is joined with in case of ECRelationshipConstraint)</param>
        protected void CommitInstance(SQLInstance instance, List<StatementAndParams> statements)
        {
            // One logical operation can run several statements, one for each table the class
            // spans, and each is executed in order. A failure throws midway, and statements
            // already run are not undone here.
            foreach (StatementAndParams statementAndParams in statements)
            {
                if (statementAndParams.StatementType == CommitOperationType.Insert)
                {
                    // Keys are generated before the values map is built, because generated keys
                    // are stored in ExtraColumns and picked up from there by BuildValuesMap.
                    GeneratePrimaryKeys(instance, statementAndParams.QueriedTable);
                    // Obligatory defaults are added after key generation, and only where the
                    // column is not already present, so generated or caller-supplied values win.
                    SetObligatoryColumns(instance, statementAndParams.QueriedTable);
                }

                List<object> parameters;
                try
                {
                    // The values map is rebuilt for every statement, so the ExtraColumns added for
                    // this table are included.
                    parameters = ResolveParametersReferences(statementAndParams.Parameters, BuildValuesMap(instance, statementAndParams.StatementType));
                }
                catch (Exception e)
                {
                    string error = string.Format(CultureInfo.InvariantCulture,
                                                 LocalizedStrings.FailedToExtractParametersFromAnInstanceOfTheClass0BecauseOfAnExceptionOfTheType1WithTheMessage2OnTheStatement3,
                                                 m_classMap.ECClassName, e.GetType().Name, e.Message, statementAndParams.Statement);
                    throw new SQLPersistenceProviderException(error);
                }

                int rowsAffected = 0;
                try
                {
                    rowsAffected = m_sqlAdapter.ExecuteCommand(statementAndParams.Statement, parameters.ToArray());
                }
                catch (Exception e)
                {
                    // The message shows the statement with its values filled in when possible, and
                    // falls back to a parameter count when that text is empty.
                    string cmdWtParams = SQLAdapter.GetFullyQualifiedSQLStatement(statementAndParams.Statement, parameters.ToArray());

                    string error = string.Format(CultureInfo.InvariantCulture,
                                                 LocalizedStrings.FailedToExecuteCommitStatement3ForAnInstanceOfClass0BecauseOfAnExceptionOfTheType1WithTheMessage2,
                                                 m_classMap.ECClassName, e.GetType().Name, e.Message, statementAndParams.Statement,
                                                 string.IsNullOrEmpty(cmdWtParams) ? @"[" + parameters.Count + @" parameter values]" : cmdWtParams,
                                                 instance.ID, instance.GlobalIdSpecificationProperty
                        );
                    throw new SQLPersistenceProviderException(error);
                }

                // Zero affected rows is treated as failure, for example an update or delete whose
                // key matched nothing. More than one row is accepted.
                if (rowsAffected < 1)
                {
                    string cmdWtParamsFailed = SQLAdapter.GetFullyQualifiedSQLStatement(statementAndParams.Statement, parameters.ToArray());

                    string exceptionMessage = string.Format(CultureInfo.InvariantCulture,
                                                            LocalizedStrings.CommitStatement0HasAffected1RowsWhileExpectedToAffectOnlyOne
                                                            , statementAndParams.GetStatementPreview(),
                                                            string.IsNullOrEmpty(cmdWtParamsFailed) ? "[" + parameters.Count + " parameter values]" : cmdWtParamsFailed,
                                                            rowsAffected);

                    throw new UnexpectedNumberOfRowsAffectedException(exceptionMessage, rowsAffected);
                }
            }
        }

        /// <summary>
        /// Provides map between instance columns and PropertyValues retrieved from an instance
        /// </summary>
        /// <param name="sqlInstance">Instance values are taken from</param>
        /// <param name="operation">Type of the operation the map is built for</param>
        /// <returns>Map between table columns and instance property values</returns>
        private Dictionary<TableColumn, object> BuildValuesMap(SQLInstance sqlInstance, CommitOperationType operation)
        {
            Dictionary<TableColumn, object> returnValue = new Dictionary<TableColumn, object>();

            // Processing each property map turns into returning a list of table columns with attached values

            // Fill in all IDs' values
            // For insert operation we will skip those IDs marked as read-only

            if (!m_classMap.Instance.ID.Empty)
            {
                // A read-only ID is left out of inserts, presumably filled by the database, but it
                // is still used for updates and deletes to locate the row.
                if (!m_classMap.Instance.ID.IsReadOnly || operation != CommitOperationType.Insert)
                {
                    AddValueIfMapped("Instance ID", sqlInstance.ID, m_classMap.Instance.ID, returnValue);

                    // Columns of joined tables that hold the same ID copy the value already mapped
                    // for their partner column. This needs the partner to have been added just
                    // before, or the indexer throws KeyNotFoundException.
                    foreach (TableColumn tableColumn in m_classMap.InstanceIDColumns)
                    {
                        if (!returnValue.ContainsKey(tableColumn))
                        {
                            returnValue.Add(tableColumn, returnValue[m_classMap.JoinedWithIDColumnsMap[tableColumn]]);
                        }
                    }
                }
            }

            SQLRelationshipInstance relInstance = sqlInstance as SQLRelationshipInstance;
            if (relInstance != null)
            {
                AddSourceTargetKeysValues(relInstance, returnValue);
            }

            // Then fill in all properties' values
            foreach (ECPropertyMap propertyMap in m_classMap.PropertyMaps)
            {
                // Only mapped, writable properties the instance actually carries are written.
                // Absent properties are skipped, not written as null.
                if (propertyMap.State == States.Mapped && !propertyMap.IsReadOnly && sqlInstance.Properties.ContainsKey(propertyMap.ECPropertyName))
                {
                    AddValueIfMapped(
                        propertyMap.ECPropertyName,
                        sqlInstance.Properties[propertyMap.ECPropertyName],
                        propertyMap,
                        returnValue
                        );
                }
            }

            // Extra data (not related to the ECProperties) will be processed with the default processor of class map with the column or columns provided in instance's dictionary
            MultiFieldMap exDataMfMap = new MultiFieldMap();
            // With no processor, each extra column takes its value unchanged, one value per
            // column.
            exDataMfMap.TableColumnProcessor = null;

            foreach (KeyValuePair<string, object> kvp in sqlInstance.ExtraColumns)
            {
                exDataMfMap.Columns.Clear();

                TableColumn newColumn;
                try
                {
                    // Keys that TableColumn cannot parse are silently skipped instead of failing
                    // the commit.
                    newColumn = new TableColumn(kvp.Key);
                }
                catch (Exception)
                {
                    continue;
                }

                exDataMfMap.Columns.Add(newColumn);

                AddValueIfMapped("ExtendedData", kvp.Value, exDataMfMap, returnValue);
            }


            return returnValue;
        }

        private void AddSourceTargetKeysValues(SQLRelationshipInstance instance, IDictionary<TableColumn, object> map)
        {
            ECRelationshipMap relMap = m_classMap as ECRelationshipMap;

            MultiFieldMap endpointKeyMap = new MultiFieldMap();
            if (relMap != null)
            {
                // This mirrors RelationshipReader: an explicit SourceKey takes precedence over the
                // source class's ID columns.
                if (relMap.SourceKey.Empty)
                {
                    endpointKeyMap.Fill(m_sourceMap.Instance.ID);
                }
                else
                {
                    endpointKeyMap.Fill(relMap.SourceKey);
                }
            }

            // The processor always comes from the endpoint class's ID map, even when the columns
            // come from SourceKey.
            endpointKeyMap.TableColumnProcessor = m_sourceMap.Instance.ID.TableColumnProcessor;
            AddValueIfMapped("SourceKey", instance.Source.ID, endpointKeyMap, map);

            // The map is reused for the target key, so it must be reset before it is refilled.
            endpointKeyMap.Reset();
            if (relMap != null)
            {
                if (relMap.TargetKey.Empty)
                {
                    endpointKeyMap.Fill(m_targetMap.Instance.ID.Columns);
                }
                else
                {
                    endpointKeyMap.Fill(relMap.TargetKey);
                }
            }

            endpointKeyMap.TableColumnProcessor = m_targetMap.Instance.ID.TableColumnProcessor;
            AddValueIfMapped("TargetKey", instance.Target.ID, endpointKeyMap, map);
        }

        private void AddValueIfMapped(string propertyName, object val, MultiFieldMap mfMap, IDictionary<TableColumn, object> valMap)
        {
            List<object> values = new List<object>();

            // Without a processor, a value can fill only one column, because there is no way to
            // split it.
            if (string.IsNullOrEmpty(mfMap.TableColumnProcessor))
            {
                if (mfMap.Columns.Count > 1)
                {
                    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                    string message = string.Format(culture, LocalizedStrings.NoValueProcessorSetForMultiFieldMappingOfProperty0, propertyName);
                    throw new SQLPersistenceProviderException(message);
                }
                values.Add(val);
            }
            else
            {
                values = m_sqlPersistenceProvider.ProcessBeforeCommit(m_classMap.ECClassName, propertyName, mfMap, val);
            }

            // A processor must return exactly one part per column. For example, two columns need a
            // two-element list, or the commit fails.
            if (mfMap.Columns.Count != values.Count)
            {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                string message = string.Format(culture, LocalizedStrings.ValueProcessor0SplittedValueIntoWrongNumberOfParts1While2Needed,
                                               mfMap.TableColumnProcessor, values.Count, mfMap.Columns.Count);

                throw new SQLPersistenceProviderException(message);
            }

            for (int partIndex = 0; partIndex < mfMap.Columns.Count; partIndex++)
            {
                // The first value added for a column wins. This is why IDs and endpoint keys,
                // which are added before properties and extra data, cannot be overridden by them.
                if (!valMap.ContainsKey(mfMap.Columns[partIndex]))
                {
                    valMap.Add(mfMap.Columns[partIndex], values[partIndex]);
                }
            }
        }

        /// <summary>
        /// Generates primary key values for the given table and stores them in the instance's extra columns
        /// </summary>
        /// <param name="instance">SQL instance the generated keys should be added to</param>
        /// <param name="tableName">Name of the table the primary keys are generated for</param>
        private void GeneratePrimaryKeys(SQLInstance instance, string tableName)
        {
            // The indexer is used without a Contains check, so the table name must exist in the
            // database schema.
            Table insertTable = m_database.Tables[tableName];

            // Tables without a primary key, and tables whose key the database generates, need no
            // client-side generation.
            if (null == insertTable.PrimaryKey)
                return;

            if (!m_classMap.InsertStatement.PrimaryKeyGenerators.ContainsKey(tableName) ||
                m_classMap.InsertStatement.PrimaryKeyGenerators[tableName] == SQLBuilderConstants.PKIsGeneratedByDatabase)
            {
                return;
            }

            String[] tableColumns = new string[insertTable.PrimaryKey.Columns.Names.Count];
            insertTable.PrimaryKey.Columns.Names.CopyTo(tableColumns, 0);

            string generator = null;
            if (m_classMap.InsertStatement.PrimaryKeyGenerators.ContainsKey(tableName))
            {
                generator = m_classMap.InsertStatement.PrimaryKeyGenerators[tableName];
            }

            // Obtaining a new primary key generator
            IPrimaryKeyGenerator gen = null;
            if (!string.IsNullOrEmpty(generator))
            {
                // The upper-layer marker hands generation to the persistence provider itself. Any
                // other name is looked up as a registered IPrimaryKeyGenerator implementation.
                if (generator == SQLBuilderConstants.PKIsGeneratedByUpperLayer)
                {
                    gen = m_sqlPersistenceProvider;
                }
                else
                {
                    gen = InterfaceImplementationsManager<IPrimaryKeyGenerator>.Instance.GetImplementationInstance(generator);
                }
            }
            else
            {
            	return;
            }

            if (gen == null)
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                                             LocalizedStrings.FailedToGeneratePrimaryKeyForTable0OfTheClass1BecauseFailedToGetAnInstanceOf2Generator,
                                             tableName, m_classMap.ECClassName, generator);

                throw new SQLPersistenceProviderException(error);
            }

            // Obtaining a new set of primary keys
            Dictionary<string, object> newKeys = gen.GetNewPK(m_sqlPersistenceProvider, m_classMap, tableName, tableColumns);
            // And merging it to the column-value collection 
            foreach (KeyValuePair<string, object> pair in newKeys)
            {
                // Generated keys are stored under the column's full name in ExtraColumns and
                // replace any value the caller put there.
                TableColumn tc = new TableColumn(tableName, pair.Key);

                if (instance.ExtraColumns.ContainsKey(tc.FullName))
                {
                    instance.ExtraColumns[tc.FullName] = pair.Value;
                }
                else
                {
                    instance.ExtraColumns.Add(tc.FullName, pair.Value);
                }
            }
        }

        private void SetObligatoryColumns(SQLInstance instance, string tableName)
        {
            // Defaults are applied only for the table being inserted now, and never replace a
            // value that is already present.
            foreach (TableColumnWithValue tableColumn in m_classMap.InsertStatement.ObligatoryDefaultValues.Values)
            {
                if (tableColumn.TableName == tableName && !instance.ExtraColumns.ContainsKey(tableColumn.FullName))
                {
                    instance.ExtraColumns.Add(tableColumn.FullName, tableColumn.Value);
                }
            }
        }

        private List<object> ResolveParametersReferences(ICollection<object> paramsWithReferences, IDictionary<TableColumn, object> valuesMap)
        {
            List<object> resolvedParameters = new List<object>(paramsWithReferences.Count);

            // The message starts as the localized template and is extended only on the failure
            // path that throws.
            String message = LocalizedStrings.UnableToGetTheValueForAParameterNamed0;
            foreach (object paramWithReference in paramsWithReferences)
            {
                // Only column-reference tokens are resolved; every other parameter passes through
                // unchanged.
                ColumnValueReferenceToken columnValueReferenceToken = paramWithReference as ColumnValueReferenceToken;
                if (null != columnValueReferenceToken)
                {
                    TableColumn column = columnValueReferenceToken.ReferencedColumn;

                    if (null == column || column.Empty)
                        throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.OneOfTheReferencesOnColumnValusIsNotSet));

                    object val;
                    if (!valuesMap.TryGetValue(column, out val))
                    {
                        message = string.Format(CultureInfo.InvariantCulture,
                                                message + LocalizedStrings.NoValueHaveBeenProvidedForThisColumn,
                                                column.FullName);

                        throw new SQLStatementBuilderException(message);
                    }

                    // Determine column type
                    Column dbSchemaColumn = null;
                    // The column must exist in the database schema so its type can convert the
                    // value; otherwise the commit fails rather than sending an unconverted value.
                    if (m_database.Tables.Contains(column.TableName))
                    {
                        Table dbSchemaTable = m_database.Tables[column.TableName];
                        if (dbSchemaTable.Columns.Contains(column.ColumnName))
                        {
                            dbSchemaColumn = dbSchemaTable.Columns[column.ColumnName];
                        }
                    }

                    if (null == dbSchemaColumn)
                    {
                        throw new SQLStatementBuilderException(
                            string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotDetermineTypeOfTheColumn0FromTheMappingOfTheClass1, column.FullName, m_classMap.ECClassName));
                    }

                    // Converting value to column's type 
                    resolvedParameters.Add(dbSchemaColumn.Type.ConvertValue(val));
                }
                else
                {
                    resolvedParameters.Add(paramWithReference);
                }
            }

            return resolvedParameters;
        }
    }
}
