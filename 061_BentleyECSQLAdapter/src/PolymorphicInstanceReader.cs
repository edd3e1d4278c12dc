using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SchemaMapping.SQLBuilder;
using Bentley.ECObjects.Schema;
using System.Collections;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// An instance reader that supports polymorphic instances
    /// </summary>
    internal class PolymorphicInstanceReader : InstanceReader
        {
        /// <summary>
        /// Creates a PolymorphicInstanceReader 
        /// </summary>
        /// <param name="sqlPersistenceProvider">The SQLPersistenceProvider instance that used to obtain property mapping delegates</param>
        /// <param name="ecClassMap">The mapping for ec class to select from</param>
        /// <param name="joinClassMaps">class maps to specify extra-table columns by, used in %ECInstanceID%</param>
        /// <param name="sqlAdapter">The SQLAdapter instance that used to execute select statement</param>
        /// <param name="sqlBuilder">The SQLBuilder used to build select statement and retrieve additional information about class tables</param>
        /// <param name="whereTokenSequence">The token sequence with condition statement</param>
        public PolymorphicInstanceReader(SQLPersistenceProvider sqlPersistenceProvider, ECClassMap ecClassMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence)
            : base(sqlPersistenceProvider, ecClassMap, joinClassMaps, sqlAdapter, sqlBuilder, whereTokenSequence) { }

        /// <summary>
        /// Creates a PolymorphicInstanceReader 
        /// </summary>
        /// <param name="sqlPersistenceProvider">The SQLPersistenceProvider instance that used to obtain property mapping delegates</param>
        /// <param name="ecClassMap">The mapping for ec class to select from</param>
        /// <param name="joinClassMaps"></param>
        /// <param name="sqlAdapter">The SQLAdapter instance that used to execute select statement</param>
        /// <param name="sqlBuilder">The SQLBuilder used to build select statement and retrieve additional information about class tables</param>
        /// <param name="whereTokenSequence">The token sequence with condition statement</param>
        /// <param name="propertiesToSelect">The class properties to select, used to choose columns for select, only properties present in the map will be get</param>
        public PolymorphicInstanceReader(SQLPersistenceProvider sqlPersistenceProvider, ECClassMap ecClassMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, SQLAdapter sqlAdapter, SQLStatementBuilder sqlBuilder, TokenSequence whereTokenSequence, IDictionary<string, IECProperty> propertiesToSelect)
            : base(sqlPersistenceProvider, ecClassMap, joinClassMaps, sqlAdapter, sqlBuilder, whereTokenSequence, propertiesToSelect)
            { }

        /// <summary>
        /// Overrides <see cref="InstanceReader.GetNextSQLInstance"/> method by choosing proper class map before
        /// getting instance(reclassifies instance)
        /// </summary>
        protected override SQLInstance GetNextSQLInstance()
            {
            ECPolymorphicClassMap polymorphicClassMap = m_classMap as ECPolymorphicClassMap;
            if (polymorphicClassMap == null)
                throw new Exception(LocalizedStrings.PolymorphicInstanceReaderIsUsedForNonPolymorphicClassMap);

            Dictionary<string, object> classSpecificationColumnValues = GetClassSpecificationColumnValues(polymorphicClassMap);
            // The row picks its concrete class map from its marker column values; m_classMap is
            // swapped for the base fill and must be put back before returning.
            m_classMap = InstanceReclassifier.GetBestSuitableClassMap(m_sqlPersistenceProvider, polymorphicClassMap, classSpecificationColumnValues);

            //we should skip this class since original mapping is proper not to select this instance
            if (m_classMap == null)
                {
                // No class matched this row, so the polymorphic map is restored and null tells the
                // caller to skip the row.
                m_classMap = polymorphicClassMap;
                return null;
                }

            SQLInstance newSqlInstance = base.GetNextSQLInstance();
            //return reader to treat polymorohic class map
            m_classMap = polymorphicClassMap;
            return newSqlInstance;
            }

        /// <summary>
        /// Overrides base .It is much more simple here because we should alwas select all columns
        /// for polymorphic class
        /// </summary>
        /// <param name="resultInstance">The instance</param>
        protected override void FillXData(SQLInstance resultInstance)
            {
            // Every standard column is also copied into the extra columns by full name, regardless
            // of which class the row was read as.
            for (int stdColumnsIndex = 0; stdColumnsIndex < m_expectedStdColumns.Count; stdColumnsIndex++)
                {
                string extraColumnName = m_expectedStdColumns[stdColumnsIndex].FullName;
                if (!resultInstance.ExtraColumns.ContainsKey(extraColumnName))
                    {
                    resultInstance.ExtraColumns.Add(extraColumnName, m_dataReader[stdColumnsIndex]);
                    }
                }
            }

        private Dictionary<string, object> GetClassSpecificationColumnValues(ECPolymorphicClassMap polymorphicClassMap)
            {
            Dictionary<string, object> classSpecificationColumnValues = new Dictionary<string, object>();
            foreach (KeyValuePair<string, ClassSpecificationColumn> csColumnPair in polymorphicClassMap.ClassSpecificationColumns)
                {
                // Marker columns are looked up in the standard list first, then in the extension
                // list, whose ordinals start after all standard columns.
                int index = m_expectedStdColumns.IndexOf(csColumnPair.Value);
                if (index < 0)
                    {
                    index = m_expectedExtColumns.IndexOf(csColumnPair.Value);
                    if (index < 0)
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Column0HasnTBeenSelectedForTheClass1, csColumnPair.Key, m_classMap));

                    index += m_expectedStdColumns.Count;
                    }
                classSpecificationColumnValues.Add(csColumnPair.Key, m_dataReader[index]);
                }

            return classSpecificationColumnValues;
            }

        /// <summary>
        /// Overrides<see cref="InstanceReader.MoveNext"/> method to move to the first record comformable to class spec columns
        /// </summary>
        /// <returns></returns>
        public override bool MoveNext()
            {
            // One row is read ahead so Current stays valid while the following suitable row is
            // fetched; rows whose markers match no class are skipped.
            if ((m_dataReader != null) && (!m_dataReader.IsClosed))
                {
                if (m_nextInstance == null)
                    {
                    m_nextInstance = GetSuitableSQLInstance();
                    // No suitable row at all: the reader has already been closed by
                    // GetSuitableSQLInstance.
                    if (m_nextInstance == null)
                        return false;
                    }

                m_currentInstance = m_nextInstance;
                // When this read-ahead finds nothing, the reader is closed, but true is still
                // returned for the current instance; the next call then sees a closed reader and
                // returns false.
                m_nextInstance = GetSuitableSQLInstance();

                return true;
                }
            return false;
            }

        private SQLInstance GetSuitableSQLInstance()
            {
            // Keeps reading until a row maps to some class, closing the reader when rows run out.
            while (m_dataReader.Read())
                {
                SQLInstance sqlInstance = this.GetNextSQLInstance();
                if (sqlInstance != null)
                    return sqlInstance;
                }
            m_dataReader.Close();
            return null;
            }

        private SQLInstance m_nextInstance;
        }
    }
