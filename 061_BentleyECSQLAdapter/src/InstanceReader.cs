using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SchemaMapping.SQLBuilder;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// The instance reader
    /// </summary>
    [CLSCompliant(false)]
    public class InstanceReader : IInstanceReader
        {
        /// <summary>
        /// Creates an instance reader
        /// </summary>
        /// <param name="sqlPersistenceProvider">The SQLPersistenceProvider instance that used to obtain property mapping delegates</param>
        /// <param name="ecClassMap">The mapping for ec class to select from</param>
        /// <param name="sqlAdapter">The SQLAdapter instance that used to execute select statement</param>
        /// <param name="sqlBuilder">The SQLBuilder used to build select statement and retrieve additional information about class tables</param>
        /// <param name="whereTokenSequence">The token sequence with condition statement</param>
        public InstanceReader(SQLPersistenceProvider sqlPersistenceProvider, ECClassMap ecClassMap, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence)
            : this(sqlPersistenceProvider, ecClassMap, null, sqlAdapter, sqlBuilder, whereTokenSequence)
            { }

        /// <summary>
        /// Creates an instance reader
        /// </summary>
        /// <param name="sqlPersistenceProvider">The SQLPersistenceProvider instance that used to obtain property mapping delegates</param>
        /// <param name="ecClassMap">The mapping for ec class to select from</param>
        /// <param name="joinClassMaps">class maps to specify extra-table columns by, used in %ECInstanceID%</param>
        /// <param name="sqlAdapter">The SQLAdapter instance that used to execute select statement</param>
        /// <param name="sqlBuilder">The SQLBuilder used to build select statement and retrieve additional information about class tables</param>
        /// <param name="whereTokenSequence">The token sequence with condition statement</param>
        public InstanceReader(SQLPersistenceProvider sqlPersistenceProvider, ECClassMap ecClassMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence)
            {
            m_sqlPersistenceProvider = sqlPersistenceProvider;
            m_sqlAdapter = sqlAdapter;
            m_classMap = ecClassMap;
            m_joinClassMaps = joinClassMaps;
            m_selectedPropertiesByName = null;
	        m_sqlBuilder = sqlBuilder;
            m_propertyCondition = whereTokenSequence;
            }

        /// <summary>
        /// Creates an instance reader
        /// </summary>
        /// <param name="sqlPersistenceProvider">The SQLPersistenceProvider instance that used to obtain property mapping delegates</param>
        /// <param name="ecClassMap">The mapping for ec class to select from</param>
        /// <param name="joinClassMaps">class maps to specify extra-table columns by</param>
        /// <param name="sqlAdapter">The SQLAdapter instance that used to execute select statement</param>
        /// <param name="sqlBuilder">The SQLBuilder used to build select statement and retrieve additional information about class tables</param>
        /// <param name="whereTokenSequence">The token sequence with condition statement</param>
        /// <param name="propertiesToSelect">The class properties to select, used to choose columns for select, only properties present in the map will be get</param>
        public InstanceReader(SQLPersistenceProvider sqlPersistenceProvider, ECClassMap ecClassMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence, IDictionary<string, IECProperty> propertiesToSelect)
            {
            m_sqlPersistenceProvider = sqlPersistenceProvider;
            m_sqlAdapter = sqlAdapter;
            m_classMap = ecClassMap;
            m_joinClassMaps = joinClassMaps;
            m_selectedPropertiesByName = propertiesToSelect;
	        m_sqlBuilder = sqlBuilder;
            m_propertyCondition = whereTokenSequence;
            }

        /// <summary>
        /// Determines whether two instance readers can be merged
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool CanMerge ( InstanceReader a, InstanceReader b )
            {
            // Merging needs the same class map and the very same selected-properties dictionary
            // object; this is reference equality, so two equal but separate dictionaries do not
            // merge.
            return (a.m_classMap == b.m_classMap)
                && (a.m_selectedPropertiesByName == b.m_selectedPropertiesByName)
                ;
            }

        /// <summary>
        /// Merges two readers
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public InstanceReader ( InstanceReader a, InstanceReader b )
            {
            m_classMap = a.m_classMap;
            m_selectedPropertiesByName = a.m_selectedPropertiesByName;
            m_sqlAdapter = a.m_sqlAdapter;
            m_sqlPersistenceProvider = a.m_sqlPersistenceProvider   ;
            // With a null builder, the statement must already be set, so the lazy getter never
            // calls GetStatementAndParams or FillExpectedColumns on this reader.
            m_sqlBuilder = null;
            m_joinClassMaps = null;
            m_propertyCondition = null;

            // Reading StatementAndParams builds each statement and fills a's expected columns, so
            // reading it here lets the merged reader copy those column lists afterwards.
            StatementAndParams sna = a.StatementAndParams;
            StatementAndParams snb = b.StatementAndParams;

            // The combined SQL is a union of both selects, so both must return the same columns in
            // the same order; "union" also drops rows that occur in both results.
            string sql = sna.Statement + " union " + snb.Statement;
            List<object> parms = new List<object>();
            // Parameters go in a's order then b's, matching the order of placeholders in the
            // joined statement text.
            parms.AddRange( sna.Parameters );
            parms.AddRange( snb.Parameters );
            m_statementAndParams = new StatementAndParams( sql, sna.StatementType, sna.QueriedTable, parms );

            // The merged reader has no builder, so it never fills columns itself; it reuses a's
            // lists, which is sound only because CanMerge demanded the same class map and
            // selection.
            m_expectedStdColumns = a.m_expectedStdColumns;
            m_expectedExtColumns = a.m_expectedExtColumns;
            }

        /// <summary>
        /// Gets own or <see cref="GetStatementAndParams"/>'s statement and params 
        /// </summary>
        protected StatementAndParams StatementAndParams
            {
            get
                {
                // The statement is built once, and the expected column lists are filled at the
                // same time, so any code reading those lists must touch this property first.
                if (m_statementAndParams == null)
                    {
                    m_statementAndParams = GetStatementAndParams;
                    FillExpectedColumns();
                    }

                return m_statementAndParams;
                }
            }

        /// <summary>
        /// Virtual method that recalculates all mappings
        /// </summary>
        protected virtual void FillExpectedColumns()
            {
            // Standard columns come first in the select, then extension columns; index lookups in
            // GetValues and FillXData depend on that order. A null selection means all mapped
            // properties.
            m_expectedStdColumns = m_sqlBuilder.GetClassMapStdColumns(m_classMap, m_selectedPropertiesByName != null ? m_selectedPropertiesByName.Keys : null);
            m_expectedExtColumns = m_sqlBuilder.GetClassMapExColumns(m_classMap);
            }

        /// <summary>
        /// Virtual fuction that is called in <see cref="StatementAndParams"/> property
        /// </summary>
        protected virtual StatementAndParams GetStatementAndParams
            {
            get
                {
                if (m_selectedPropertiesByName == null)
                    return m_sqlBuilder.GetSelectStatement(m_classMap, m_joinClassMaps, m_propertyCondition);
                else
                    return m_sqlBuilder.GetSelectStatement(m_classMap, m_joinClassMaps, m_propertyCondition, m_selectedPropertiesByName.Keys, true);
                }
            }
        
        /// <summary>
        /// Gets the select statement with which this instance was created
        /// </summary>
        /// <returns>The select statement</returns>
        public string GetStatementPreview()
            {
            return StatementAndParams.GetStatementPreview();
            }

        /// <summary>
        /// Virtual methof that creates SQLInstance
        /// </summary>
        /// <returns></returns>
        protected virtual SQLInstance CreateNewInstance()
            {
            return new SQLInstance();
            }

        /// <summary>
        /// Retrieves and if needs processes a value from query results
        /// </summary>
        /// <param name="propertyName">The name of SQLInstance property that value is for (used for exception and log messages and as a parameter to work procesor</param>
        /// <param name="columns">The set of columns, in same order as query selects them, that should be used for multifield mapping</param>
        /// <param name="valueProcessor">The value processor guid</param>
        /// <param name="processorParameters">The value processor parameters</param>
        /// <returns></returns>
        protected object GetValues(string propertyName, ListOfColumns columns, string valueProcessor, Dictionary<string, string> processorParameters)
            {
            MultiFieldMap mfMap = new MultiFieldMap();
            mfMap.Columns.Add(columns);
            mfMap.TableColumnProcessor = valueProcessor;
            mfMap.ProcessorParameters = processorParameters;

            return GetValues(propertyName, mfMap);
            }

        /// <summary>
        /// Retrieves and if needs processes a value from query results
        /// </summary>
        /// <param name="propertyName">The name of SQLInstance property that value is for (used for exception and log messages and as a parameter to work procesor</param>
        /// <param name="mfMap">The multifield map described which columns, in what order as query selects them, should be used to retrieve final value</param>        /// <returns>A value from database, type and representation depends on edge adapter</returns>
        protected object GetValues(string propertyName, MultiFieldMap mfMap)
            {
            List<object> values = new List<object>();

            foreach (TableColumn column in mfMap.Columns)
                {
                // The column's position in the expected standard list is also its ordinal in the
                // data reader row, because the select lists them in that same order.
                int index = m_expectedStdColumns.IndexOf(column);
                if (index < 0)
                   throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Column0HasnTBeenSelectedForTheClass1, column, m_classMap));

                values.Add(m_dataReader[index]);
                }

            // Without a value processor, only a single column can be returned as-is; several
            // columns would have no rule to combine them.
            if (String.IsNullOrEmpty(mfMap.TableColumnProcessor))
                {
                if (mfMap.Columns.Count > 1)
                    throw new SQLPersistenceProviderException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoValueProcessorSetForMultiFieldMappingOfProperty0, propertyName));
                else
                    return values[0];
                }
            // With a processor, all column values in map order go to the provider, which turns
            // them into one property value.
            return m_sqlPersistenceProvider.ProcessAfterSelect(m_classMap.ECClassName, propertyName, mfMap, values);
            }

        /// <summary>
        /// Gets next instance.most cases reader doesnt need to
        /// make pre-checks before new instance will read
        /// </summary>
        protected virtual SQLInstance GetNextSQLInstance()
            {
            SQLInstance newInstance = CreateNewInstance();

            //get instacne id
            if (!m_classMap.Instance.ID.Empty)
                {
                try
                    {
                    newInstance.ID = GetValues("Instance ID", m_classMap.Instance.ID);
                    }
                catch (Exception e)
                    {
                    // The error is rethrown with the class map and the cause's type and message,
                    // so a failing row names the class.
                    throw new SQLPersistenceProviderException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.CanTRetrieveInstanceIDForClass0CaughtAnExceptionOfType1WithMessage2,
                        m_classMap, e.GetType().Name, e.Message));
                    }
                }

            newInstance.ClassName = m_classMap.ECClassName;
            newInstance.SchemaName = m_classMap.SchemaName;
            //get instance props
            FillProperties(newInstance);
            //get extra columns from instance
            FillXData(newInstance);
            return newInstance;
            }

        /// <summary>
        /// Fills the properties of an instance
        /// </summary>
        /// <param name="resultInstance">The instance</param>
        protected virtual void FillProperties(SQLInstance resultInstance)
            {
            foreach (ECPropertyMap propertyMap in m_classMap.PropertyMaps)
                {
                if (propertyMap == null || propertyMap.State != Bentley.EC.SchemaMapping.States.Mapped ) continue;
                string propertyName = propertyMap.ECPropertyName;
                
                //skip if that prop is not selected
                if (m_selectedPropertiesByName != null && !m_selectedPropertiesByName.ContainsKey(propertyName))
                    continue;

                try
                    {
                    resultInstance.Properties[propertyName] = this.GetValues(propertyName, propertyMap);
                    }
                catch (Exception e)
                    {
                    throw new SQLPersistenceProviderException(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.CanTRetrieveProperty0OfClass3CaughtAnExceptionOfType1WithMessage2,
                        propertyName, e.GetType().Name, e.Message, m_classMap.ECClassName));
                    }
                }
            }

        /// <summary>
        /// Fills the extra columns of an instance
        /// </summary>
        /// <param name="resultInstance">The instance</param>
        protected virtual void FillXData(SQLInstance resultInstance)
            {
            // If the row's field count differs from the expected standard plus extension count,
            // every field is copied by its reader name, standard ones included; the first value for
            // a duplicated name wins.
            if (m_expectedStdColumns.Count + m_expectedExtColumns.Count != m_dataReader.FieldCount)
                {
                for (int stdColumnsIndex = 0; stdColumnsIndex < m_dataReader.FieldCount; stdColumnsIndex++)
                    {
                    string stdExtraColName = m_dataReader.GetName(stdColumnsIndex);
                    if (!resultInstance.ExtraColumns.ContainsKey(stdExtraColName))
                        {
                        resultInstance.ExtraColumns.Add(stdExtraColName, m_dataReader[stdColumnsIndex]);
                        }
                    }
                return;
                }

            // Extension columns follow the standard ones, so their ordinal is offset by the
            // standard count; for example with 4 standard columns, extension 0 is field 4.
            for (int xColumnsIndex = 0; xColumnsIndex < m_expectedExtColumns.Count; xColumnsIndex++)
                {
                int index = xColumnsIndex + m_expectedStdColumns.Count;
                string extraColumnName = m_expectedExtColumns[xColumnsIndex].FullName;
                // A column already filled as a property or already added under the same full name
                // is not added again.
                if (!resultInstance.Properties.ContainsKey(extraColumnName) && !resultInstance.ExtraColumns.ContainsKey(extraColumnName))
                    {
                    resultInstance.ExtraColumns.Add(extraColumnName, m_dataReader[index]);
                    }
                }
            }

        /// <summary>
        /// Gets an invariant <see cref="CultureInfo"/> instance
        /// </summary>
        protected CultureInfo InvariantCultureInfo
            {
            get
                {
                // Created lazily with an empty name, which gives the invariant culture;
                // useCultureOverride is false so user settings do not apply.
                if (m_invariantCultureInfo == null)
                    m_invariantCultureInfo = new CultureInfo(String.Empty, false);

                return m_invariantCultureInfo;
                }
            set
                {
                m_invariantCultureInfo = value;
                }
            }

        /// <summary>
        /// Resets enumerator to the state before reading the instance
        /// </summary>
        public virtual void Reset()
            {
            // An open reader from an earlier run is closed before executing again, so each reset
            // restarts from the first row.
            if (m_dataReader != null && !m_dataReader.IsClosed)
                {
                m_dataReader.Close();
                }

            try
                {
                m_dataReader = m_sqlAdapter.ExecuteStatement(StatementAndParams.Statement, StatementAndParams.GetArrayOfParameters());
                }
            catch (Exception e)
                {
                // On failure the message includes the parameter-substituted statement when one can
                // be built, else only the raw statement text.
                var parms = StatementAndParams.GetArrayOfParameters();
                string fullyQualifiedStatement = SQLAdapter.GetFullyQualifiedSQLStatement(StatementAndParams.Statement, parms);
                if (!String.IsNullOrEmpty(fullyQualifiedStatement))
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.DatabaseHasFailedToExecuteParameterizedStatement0BecauseOfAnError1, StatementAndParams.Statement, fullyQualifiedStatement, e.Message));
                else
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.DatabaseHasFailedToExecuteStatement0BecauseOfAnError1, StatementAndParams.Statement, e.Message));
                }

            // Sanity check
            int num = m_expectedStdColumns.Count + m_expectedExtColumns.Count;
            // A field-count mismatch only writes a trace line; reading then carries on with
            // index-based lookups that may fail or read the wrong field.
            if ( m_dataReader.FieldCount != num )
                System.Diagnostics.Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.DatabaseReturnedUnexpectedNumberOfFields0InsteadOf1WhileSelectingAnInstaceOfTheClass2, m_dataReader.FieldCount, num, m_classMap.ECClassName));
            }

        /// <summary>
        /// Gets the current instance
        /// </summary>
        public object Current
            {
            get
                {
                return m_currentInstance;
                }
            }

        /// <summary>
        /// Moves to next instance reads it and returns true or makes cleanups and returns false.
        /// </summary>
        /// <returns></returns>
        public virtual bool MoveNext()
            {
            if ((m_dataReader != null) && (!m_dataReader.IsClosed))
                {
                // The loop body always returns, so this reads at most one row; once no rows remain
                // the reader is closed and further calls return false.
                while (m_dataReader.Read())
                    {
                    m_currentInstance = GetNextSQLInstance();
                    return true;
                    }
                m_dataReader.Close();
                }
            return false;
            }

        /// <summary>
        /// Returns the current instance
        /// </summary>
        SQLInstance System.Collections.Generic.IEnumerator<SQLInstance>.Current
            {
            get { return m_currentInstance; }
            }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator();
            }

        /// <summary>
        /// Gets the enumerator and resets it
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerator<SQLInstance> GetEnumerator()
            {
            // Each enumeration re-runs the query; the reader itself is returned, so two
            // enumerations at once share one cursor.
            this.Reset();
            return this;
            }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes
        /// </summary>
        public void Dispose()
            {
            // Only the data reader is closed; the reader object can be reset and enumerated again
            // afterwards.
            if ((m_dataReader != null) && (!m_dataReader.IsClosed))
                {
                m_dataReader.Close();
                }
            }

        #endregion

        protected SQLPersistenceProvider m_sqlPersistenceProvider;
        protected SQLAdapter m_sqlAdapter;
        protected ECClassMap m_classMap;
        protected Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> m_joinClassMaps;
        protected DataReader m_dataReader;
        protected SQLStatementBuilder m_sqlBuilder;
        protected StatementAndParams m_statementAndParams;
        protected TokenSequence m_propertyCondition;
        protected ListOfColumns m_expectedStdColumns;
        protected ListOfColumns m_expectedExtColumns;
        protected SQLInstance m_currentInstance;
        protected IDictionary<string, IECProperty> m_selectedPropertiesByName;

        private CultureInfo m_invariantCultureInfo;
        }
    }
