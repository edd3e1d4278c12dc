namespace Bentley.EC.SQLAdapter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Bentley.EC.SchemaMapping;
    using Bentley.EC.SchemaMapping.SQLBuilder;
    using Bentley.ECObjects.Schema;

    /// <summary>
    /// Retrieves instances of certain ECClass from database
    /// </summary>
    [CLSCompliant(false)]
    public class RelationshipReader : InstanceReader, IEnumerable<SQLRelationshipInstance>, IEnumerator<SQLRelationshipInstance>
    {
        /// <summary>
        /// Map of the source class
        /// </summary>
        protected ECClassMap m_sourceMap;

        /// <summary>
        /// Map of the target class
        /// </summary>
        protected ECClassMap m_targetMap;

        /// <summary>
        /// Initializes relationship reader
        /// </summary>
        /// <param name="relationshipMap">Map of the relationship class</param>
        /// <param name="sourceMap">Map of the source class</param>
        /// <param name="targetMap">Map of the target class</param>
        /// <param name="sqlPersistenceProvider">SQLPersistenceProvider for formatting SQL parameters</param>
        /// <param name="adapter">Database connection adapter</param>
        /// <param name="sqlBuilder">Builder of SQL statements</param>
        /// <param name="whereTokenSequence">SQL Token that should be used to evaluate a where clause to filter relationship instances</param>
        public RelationshipReader(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap, SQLPersistenceProvider sqlPersistenceProvider, SQLAdapter adapter,
                                  SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence)
            : this(relationshipMap, sourceMap, targetMap, null, sqlPersistenceProvider, adapter, sqlBuilder, whereTokenSequence)
        {
        }

        /// <summary>
        /// Initializes relationship reader
        /// </summary>
        /// <param name="relationshipMap">Map of the relationship class</param>
        /// <param name="sourceMap">Map of the source class</param>
        /// <param name="targetMap">Map of the target class</param>
        /// <param name="joinClassMaps"> </param>
        /// <param name="sqlPersistenceProvider">SQLPersistenceProvider for formatting SQL parameters</param>
        /// <param name="adapter">Database connection adapter</param>
        /// <param name="sqlBuilder">Builder of SQL statements</param>
        /// <param name="whereTokenSequence">SQL Token that should be used to evaluate a where clause to filter relationship instances</param>
        public RelationshipReader(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps,
                                  SQLPersistenceProvider sqlPersistenceProvider, SQLAdapter adapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence)
            : base(sqlPersistenceProvider, relationshipMap, joinClassMaps, adapter, sqlBuilder, whereTokenSequence)
        {
            // Both endpoint maps are required because FillProperties reads their ID columns,
            // processors and names for every row; a null here would only surface later as a
            // NullReferenceException during enumeration.
            if (sourceMap == null) throw new ArgumentNullException("sourceMap", LocalizedStrings.RelationshipReaderNeedsAMappingOfOneOfSourceClassDecendants);
            if (targetMap == null) throw new ArgumentNullException("targetMap", LocalizedStrings.RelationshipReaderNeedsAMappingOfOneOfTargetClassDecendants);

            // The endpoint maps are kept separately from the base class map so the select
            // statement and the expected columns can include the source and target key columns.
            m_sourceMap = sourceMap;
            m_targetMap = targetMap;
        }

        /// <summary>
        /// Initializes relationship reader
        /// </summary>
        /// <param name="relationshipMap">Map of the relationship class</param>
        /// <param name="sourceMap">Map of the source class</param>
        /// <param name="targetMap">Map of the target class</param>
        /// <param name="joinClassMaps"> </param>
        /// <param name="sqlPersistenceProvider">SQLPersistenceProvider for formatting SQL parameters</param>
        /// <param name="adapter">Database connection adapter</param>
        /// <param name="sqlBuilder">Builder of SQL statements</param>
        /// <param name="whereTokenSequence">SQL Token that should be used to evaluate a where clause to filter relationship instances</param>
        /// <param name="propertiesToSelect"> Instance properties that should be retrieved. If set to null all properties will be retrieved.</param>
        public RelationshipReader(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps,
                                  SQLPersistenceProvider sqlPersistenceProvider, SQLAdapter adapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence,
                                  IDictionary<string, Bentley.ECObjects.Schema.IECProperty> propertiesToSelect)
            : base(sqlPersistenceProvider, relationshipMap, joinClassMaps, adapter, sqlBuilder, whereTokenSequence, propertiesToSelect)
        {
            // Same precondition as the other constructor; this overload also narrows the selected
            // properties, and a null propertiesToSelect retrieves all of them.
            if (sourceMap == null) throw new ArgumentNullException("sourceMap", LocalizedStrings.RelationshipReaderNeedsAMappingOfOneOfSourceClassDecendants);
            if (targetMap == null) throw new ArgumentNullException("targetMap", LocalizedStrings.RelationshipReaderNeedsAMappingOfOneOfTargetClassDecendants);

            m_sourceMap = sourceMap;
            m_targetMap = targetMap;
        }

        /// <summary>
        /// Returns a statement and parameters that should be used to select relationship instances
        /// </summary>
        protected override StatementAndParams GetStatementAndParams
        {
            get
            {
                // The select is built from the relationship map plus both endpoint maps, so the
                // statement can return the endpoint key columns alongside the relationship's own
                // columns.
                return m_sqlBuilder.GetSelectStatement(m_classMap as ECRelationshipMap, m_sourceMap, m_targetMap, m_propertyCondition);
            }
        }

        /// <summary>
        /// Populates a list of ExpectedStdColumns and ExpectedExtColumns lists with the correct column names depending on the
        /// type of the class
        /// </summary>
        protected override void FillExpectedColumns()
        {
            // Standard columns depend on the endpoint maps as well, because the source and target
            // keys come back as part of each relationship row.
            m_expectedStdColumns = m_sqlBuilder.GetRelationshipMapStdColumns(m_classMap as ECRelationshipMap, m_sourceMap, m_targetMap);
            m_expectedExtColumns = m_sqlBuilder.GetClassMapExColumns(m_classMap);
        }

        /// <summary>
        /// Creates a new instance of a suitable type for a type of the class
        /// </summary>
        /// <returns>An instance of SQLInstance descendant</returns>
        protected override SQLInstance CreateNewInstance()
        {
            return new SQLRelationshipInstance();
        }

        /// <summary>
        /// Retrieves instance's properties depending on the reader's type and fills the instance's IDs
        /// </summary>
        /// <param name="resultInstance">Instance to be updated</param>
        protected override void FillProperties(SQLInstance resultInstance)
        {
            // The base fills the ordinary properties first; the endpoint IDs are then added on top
            // and do not overwrite them.
            base.FillProperties(resultInstance);

            SQLRelationshipInstance relInstance = resultInstance as SQLRelationshipInstance;

            ListOfColumns sourceColumns = new ListOfColumns();
            ECRelationshipMap relMap = m_classMap as ECRelationshipMap;
            if (relMap != null)
            {
                // An explicit SourceKey on the relationship map takes precedence; otherwise the
                // source class's own instance ID columns are read as the key.
                if (!relMap.SourceKey.Empty)
                {
                    sourceColumns.Add(relMap.SourceKey);
                }
                else
                {
                    sourceColumns.AddRange(m_sourceMap.Instance.ID.Columns);
                }
            }

            // The value processor and its parameters always come from the source class's ID
            // mapping, even when the columns come from SourceKey, so both must produce the same
            // number of parts.
            relInstance.Source.ID = GetValues("SourceKey", sourceColumns, m_sourceMap.Instance.ID.TableColumnProcessor, m_sourceMap.Instance.ID.ProcessorParameters);

            // The same list is reused for the target key, so it has to be cleared first or the
            // source columns would be read again.
            sourceColumns.Clear();
            if (relMap != null)
            {
                if (!relMap.TargetKey.Empty)
                {
                    sourceColumns.Add(relMap.TargetKey);
                }
                else
                {
                    sourceColumns.AddRange(m_targetMap.Instance.ID.Columns);
                }
            }

            // The target ID is decoded with the target class's processor, mirroring the source
            // side.
            relInstance.Target.ID = GetValues("TargetKey", sourceColumns, m_targetMap.Instance.ID.TableColumnProcessor, m_targetMap.Instance.ID.ProcessorParameters);
            // The endpoint class and schema names come from the maps given to the reader, not from
            // the row, so every instance from one reader reports the same endpoint classes.
            relInstance.Source.ClassName = m_sourceMap.ECClassName;
            relInstance.Source.SchemaName = m_sourceMap.SchemaName;

            relInstance.Target.ClassName = m_targetMap.ECClassName;
            relInstance.Target.SchemaName = m_targetMap.SchemaName;
        }

        /// <summary>
        /// Gets an enumerator of retrieved relationship instances. This method can be used in the foreach loop
        /// </summary>
        /// <returns>This instance of the RelationshipReader</returns>
        public new IEnumerator<SQLRelationshipInstance> GetEnumerator()
        {
            // The reader is its own enumerator, so it can be enumerated only once; a second
            // foreach continues from the current position instead of starting again.
            return this;
        }

        /// <summary>
        /// Retrieves relationship instance that Read() have read last. 
        /// </summary>
        public new SQLRelationshipInstance Current
        {
            get
            {
                // This yields null if the last read instance is not a SQLRelationshipInstance,
                // which CreateNewInstance never produces.
                return m_currentInstance as SQLRelationshipInstance;
            }
        }
    }
}
