/*
 * Reads a GEMS database through DAO wrapper objects. Open must run first, and Close releases
 * everything. The ID methods bind parameters on query definitions, most of them built on first use
 * and kept in fields, and read the resulting IDs through GetElementIDsBasic. Field values come
 * from tables that GetTable opens once and caches by name; each read Seeks the shared table to the
 * element's row. Collection fields are read in one of two ways: a per-element query in
 * GetFieldValueForCollectionBasic, or a sorted snapshot that
 * GetAlternativeFieldValueForCollectionBasic keeps in m_crossCollectionRecordsetPair and walks
 * from call to call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

using DaoInterop = Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataExchange.Gems
{
    using Library = Syrofen.Support.Library;
    using Support = Syrofen.Support.Support;

    public abstract partial class GemsImporterDataSourceBase : ImporterDataSourceBase
    {
        #region Fields

        /// <summary>
        /// Set by Open and used by every query. Close closes it and sets it to null, so any later
        /// call needs a fresh Open first, or the first member access throws NullReferenceException.
        /// </summary>
        private DaoInterop.DaoDatabase m_database;
        /// <summary>
        /// These query definitions are created on first use and kept until Close. Later calls only
        /// rebind parameter values, so the SQL is built once per instance.
        /// </summary>
        private DaoInterop.DaoQueryDef m_alternativeIDsQueryDef;
        private DaoInterop.DaoQueryDef m_baseAlternativeIDsQueryDef;
        private DaoInterop.DaoQueryDef m_alternativeChildrenIDsQueryDef;
        private DaoInterop.DaoQueryDef m_scenarioChildrenIDsQueryDef;
        private DaoInterop.DaoQueryDef m_domainElementIDsQueryDef;
        private DaoInterop.DaoQueryDef m_elementIDsQueryDef;
        /// <summary>
        /// Shared by ModelingElementIDs and the string overload of SupportElementIDs. Both create
        /// it with identical SQL, so whichever runs first builds it for the other.
        /// </summary>
        private DaoInterop.DaoQueryDef m_modelingElementIDsQueryDef;
        private DaoInterop.DaoQueryDef m_baseScenarioIDsQueryDef;
        /// <summary>
        ///<para> 
        /// Pair.First = name of collection table
        /// Pair.Second = DaoRecordset
        ///</para>
        /// </summary>
        private Support.Pair m_crossCollectionRecordsetPair;
        /// <summary>
        /// Maps a table name to the open table recordset returned by GetTable. Close disposes each
        /// value and clears the map.
        /// </summary>
        private IDictionary m_recordsetDic;
        private IDictionary<int, object> m_parentAlternativeDic;
        /// <summary>
        /// Keyed by the alternative type string. Only a null entry triggers a query, so an empty
        /// result is cached too. Close does not clear these caches.
        /// </summary>
        private IDictionary m_alternativeIDsCache; // alternativeType/Support.HmIDCollection
        private IDictionary m_baseAlternativeIDsCache; // alternativeType/Support.HmIDCollection
        private IDictionary<int, object> m_IdToFieldsDic; // id/fields

        private string fieldTypeNameCached;

        #endregion // Fields


        #region Construction

        /// <summary>
        /// The caches start empty; the database is opened by Open.
        /// </summary>
        protected GemsImporterDataSourceBase()
        {
            // Hashtable returns null for a missing key instead of throwing. GetTable and both
            // alternative caches rely on that null to detect a first use.
            m_recordsetDic = new Hashtable();
            m_alternativeIDsCache = new Hashtable();
            m_baseAlternativeIDsCache = new Hashtable();
            m_parentAlternativeDic = new Dictionary<int, object>();
            m_IdToFieldsDic = new Dictionary<int, object>();
            // First and Second stay null until the first cross-collection read builds the
            // snapshot.
            m_crossCollectionRecordsetPair = new Support.Pair();
        }

        #endregion


        #region Methods

        /// <summary>
        /// The calculation options of a GEMS scenario, which has one set for its one engine; 0
        /// when the scenario names none.
        /// </summary>
        public override int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName)
        {
            // Unlike the cached queries, this definition is created on every call and closed in
            // the finally block.
            DaoInterop.DaoQueryDef queryDef = m_database.CreateQueryDef(@"PARAMETERS [@ScenarioID] Long; SELECT CalculationOptionsID FROM HMIScenario WHERE ScenarioID = [@ScenarioID];");
            try
            {
                // The parameter name includes the brackets, exactly as it is declared in the
                // PARAMETERS clause.
                queryDef.SetParameterValue("[@ScenarioID]", sourceScenarioID);
                using (DaoInterop.DaoRecordset recordset = queryDef.OpenRecordset(DaoInterop.RecordsetType.OpenSnapshot))
                {
                    // A scenario with no row yields 0, and so does a row whose
                    // CalculationOptionsID is NULL. For example, scenario 12 with a NULL column
                    // returns 0.
                    if (recordset.EOF)
                        return 0;
                    object optionsID = recordset.GetFieldValue(0);
                    return optionsID == null || optionsID == DBNull.Value ? 0 : Convert.ToInt32(optionsID);
                }
            }
            finally
            {
                // Runs after the using block has disposed the recordset, so the recordset is
                // released before its query definition.
                queryDef.Close();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // Each query definition is closed and set to null so the lazy creators build it again
            // after a later Open.
            if (m_scenarioChildrenIDsQueryDef != null)
            {
                m_scenarioChildrenIDsQueryDef.Close();
                m_scenarioChildrenIDsQueryDef = null;
            }
            if (m_alternativeChildrenIDsQueryDef != null)
            {
                m_alternativeChildrenIDsQueryDef.Close();
                m_alternativeChildrenIDsQueryDef = null;
            }
            if (m_baseScenarioIDsQueryDef != null)
            {
                m_baseScenarioIDsQueryDef.Close();
                m_baseScenarioIDsQueryDef = null;
            }
            if (m_modelingElementIDsQueryDef != null)
            {
                m_modelingElementIDsQueryDef.Close();
                m_modelingElementIDsQueryDef = null;
            }
            if (m_elementIDsQueryDef != null)
            {
                m_elementIDsQueryDef.Close();
                m_elementIDsQueryDef = null;
            }
            if (m_domainElementIDsQueryDef != null)
            {
                m_domainElementIDsQueryDef.Close();
                m_domainElementIDsQueryDef = null;
            }
            if (m_alternativeIDsQueryDef != null)
            {
                m_alternativeIDsQueryDef.Close();
                m_alternativeIDsQueryDef = null;
            }
            if (m_baseAlternativeIDsQueryDef != null)
            {
                m_baseAlternativeIDsQueryDef.Close();
                m_baseAlternativeIDsQueryDef = null;
            }
            // Dispose data tables.
            IDictionaryEnumerator rsEnumerator = m_recordsetDic.GetEnumerator();

            // MoveNext is called before the do loop so that an empty map is skipped. Every cached
            // table recordset is then disposed.
            if (rsEnumerator.MoveNext())
            {
                do
                {
                    ((IDisposable)rsEnumerator.Value).Dispose();
                }

                while (rsEnumerator.MoveNext());
            }

            // Clearing the map makes GetTable reopen tables after the database is reopened.
            m_recordsetDic.Clear();
            if (m_crossCollectionRecordsetPair.Second != null)
            {
                ((IDisposable)m_crossCollectionRecordsetPair.Second).Dispose();
            }
            // The database is closed only if it is open. Open assigns m_database before opening,
            // so a failed open can leave an unopened object here.
            if (m_database.IsOpen)
            {
                m_database.Close();
            }
            m_database = null;
        }

        /// <summary>Gets the alternativeChildrenIDs.</summary>
        public override Support.HmIDCollection GetAlternativeChildrenIDs(int baseID)
        {
            if (m_alternativeChildrenIDsQueryDef == null)
            {
                // Returns only the direct children: alternatives whose ParentID equals baseID.
                m_alternativeChildrenIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@ParentElementID] Long; SELECT ElementID FROM HMIModelingElement INNER JOIN HMIAlternative ON HMIModelingElement.ElementID = HMIAlternative.AlternativeID WHERE HMIAlternative.ParentID = [@ParentElementID];");
            }
            m_alternativeChildrenIDsQueryDef.SetParameterValue("[@ParentElementID]", baseID);

            // Returns a new collection on every call. Children are not cached, unlike
            // AlternativeIDs.
            return GetElementIDsBasic(m_alternativeChildrenIDsQueryDef);
        }

        /// <summary>
        /// Gets the scenarioChildrenIDs.
        /// </summary>
        public override Support.HmIDCollection GetScenarioChildrenIDs(int baseID)
        {
            if (m_scenarioChildrenIDsQueryDef == null)
            {
                // The scenario counterpart of the alternative-children query, joining HMIScenario
                // on ScenarioID and filtering on ParentID.
                m_scenarioChildrenIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@ParentElementID] Long; SELECT ElementID FROM HMIModelingElement INNER JOIN HMIScenario ON HMIModelingElement.ElementID = HMIScenario.ScenarioID WHERE HMIScenario.ParentID = [@ParentElementID];");
            }
            m_scenarioChildrenIDsQueryDef.SetParameterValue("[@ParentElementID]", baseID);

            return GetElementIDsBasic(m_scenarioChildrenIDsQueryDef);
        }

        /// <summary>
        /// Checks if an alternative type is supported. Return true if it is, false if it is not
        /// </summary>
        /// <param name="alternativeType">alternativeType to test</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SupportsAlternativeType(string alternativeType)
        {
            // A GEMS alternative code of 0 means the type has no mapping, and any other code
            // counts as supported. The MarshalAs attribute makes interop callers receive the bool
            // as one byte.
            return (GemsLibrary.GetGemsAlternativeTypeFor(alternativeType) == 0) ? false : true;
        }

        /// <summary>Gets the alternativeIDs of all the alternatives.</summary>
        /// <param name="alternativeType">Optional alt type to filter by.  Required				if parent type is specified.
        /// </param>
        public override Support.HmIDCollection AlternativeIDs(string alternativeType)
        {
            // The first call for a given type string runs the query; later calls return the cached
            // collection. For example, calling AlternativeIDs("X") twice queries once.
            Support.HmIDCollection idsForType = (Support.HmIDCollection)m_alternativeIDsCache[alternativeType];
            if (idsForType == null)
            {
                if (m_alternativeIDsQueryDef == null)
                {
                    m_alternativeIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@AlternativeTypeID] Long; SELECT ElementID FROM HMIModelingElement INNER JOIN HMIAlternative ON HMIModelingElement.ElementID = HMIAlternative.AlternativeID WHERE HMIAlternative.AlternativeType = [@AlternativeTypeID];");
                }
                // The schema type string is translated to its GEMS alternative code before it is
                // bound.
                m_alternativeIDsQueryDef.SetParameterValue("[@AlternativeTypeID]", GemsLibrary.GetGemsAlternativeTypeFor(alternativeType));

                idsForType = GetElementIDsBasic(m_alternativeIDsQueryDef);
                m_alternativeIDsCache[alternativeType] = idsForType;
            }

            return idsForType;
        }

        /// <summary>
        /// Gets BaseAlternative ids
        /// </summary>
        /// <param name="alternativeType"></param>
        public override Support.HmIDCollection BaseAlternativeIDs(string alternativeType)
        {
            Support.HmIDCollection idsForType = (Support.HmIDCollection)m_baseAlternativeIDsCache[alternativeType];
            if (idsForType == null)
            {
                if (m_baseAlternativeIDsQueryDef == null)
                {
                    // Same as the AlternativeIDs query plus IsNull(ParentID), so only root
                    // alternatives of the type are returned.
                    m_baseAlternativeIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@AlternativeTypeID] Long; SELECT ElementID FROM HMIModelingElement INNER JOIN HMIAlternative ON HMIModelingElement.ElementID = HMIAlternative.AlternativeID WHERE HMIAlternative.AlternativeType = [@AlternativeTypeID] AND IsNull(HMIAlternative.ParentID);");
                }
                m_baseAlternativeIDsQueryDef.SetParameterValue("[@AlternativeTypeID]", GemsLibrary.GetGemsAlternativeTypeFor(alternativeType));

                idsForType = GetElementIDsBasic(m_baseAlternativeIDsQueryDef);
                m_baseAlternativeIDsCache[alternativeType] = idsForType;
            }
            return idsForType;
        }

        /// <summary>
        /// Gets all domain element ids
        /// </summary>
        /// <param name="domainElementType"></param>
        public override Support.HmIDCollection DomainElementIDs(DomainElementType domainElementType)
        {
            if (m_domainElementIDsQueryDef == null)
            {
                m_domainElementIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@ModelingElementType] Long, [@DomainElementTypeID] Long; SELECT HMIModelingElement.ElementID FROM HMIModelingElement INNER JOIN HMIElement ON HMIModelingElement.ElementID = HMIElement.ElementID WHERE HMIModelingElement.ElementType = [@ModelingElementType] AND HMIElement.ElementType = [@DomainElementTypeID];");
                // The modeling element type is constant, so it is bound once when the definition
                // is built. Only the domain type is rebound on each call.
                m_domainElementIDsQueryDef.SetParameterValue("[@ModelingElementType]", hmiModelingElementType.hmiDomainElement);
            }
            // The domain element type is translated to its GEMS code, which filters on
            // HMIElement.ElementType.
            m_domainElementIDsQueryDef.SetParameterValue("[@DomainElementTypeID]", GemsLibrary.GetGemsDomainElementTypeFor(domainElementType));

            return GetElementIDsBasic(m_domainElementIDsQueryDef);
        }

        /// <summary>Gets the base scenario ids</summary>
        public override Support.HmIDCollection BaseScenarioIDs()
        {
            if (m_baseScenarioIDsQueryDef == null)
            {
                // Has no parameters. It returns the scenarios whose ParentID is NULL, meaning the
                // base scenarios.
                m_baseScenarioIDsQueryDef = m_database.CreateQueryDef(@"SELECT ElementID FROM HMIModelingElement INNER JOIN HMIScenario ON HMIModelingElement.ElementID = HMIScenario.ScenarioID WHERE IsNull(HMIScenario.ParentID);");
            }

            return GetElementIDsBasic(m_baseScenarioIDsQueryDef);
        }

        /// <summary>
        /// Gets all engineering element ids
        /// </summary>
        /// <param name="type">Modeling element type</param>
        /// <param name="subTypeID">Optional subtype (i.e. BaseflowMethod, NetworkCalcOptionsSet, etc. )</param>        
        public override Support.HmIDCollection ModelingElementIDs(
            ModelingElementType type, int subTypeID)
        {
            // Unknown is handled separately: the query returns elements of the mapped type that
            // some scenario names as its CalculationOptionsID. The FROM clause lists two tables
            // with the match in WHERE, so an element referenced by several scenarios yields one
            // row per scenario.
            if (type == ModelingElementType.Unknown)
            {
                DaoInterop.DaoQueryDef elementIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@ElementTypeID] Long; SELECT HMIModelingElement.ElementID FROM HMIModelingElement, HMIScenario WHERE HMIModelingElement.ElementType = [@ElementTypeID] AND HMIScenario.CalculationOptionsID = HMIModelingElement.ElementID;");
                try
                {
                    elementIDsQueryDef.SetParameterValue("[@ElementTypeID]", GemsLibrary.GetGemsModelingElementTypeFor(ModelingElementType.Unknown));
                    return GetElementIDsBasic(elementIDsQueryDef);
                }
                finally
                {
                    // This temporary definition is closed even when the bind or the load throws.
                    elementIDsQueryDef.Close();
                }
            }

            if (m_modelingElementIDsQueryDef == null)
            {
                m_modelingElementIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@ElementTypeID] Long; SELECT ElementID FROM HMIModelingElement WHERE HMIModelingElement.ElementType = [@ElementTypeID];");
            }
            // Every other modeling type uses the shared single-table query, filtered on
            // ElementType alone.
            m_modelingElementIDsQueryDef.SetParameterValue("[@ElementTypeID]", GemsLibrary.GetGemsModelingElementTypeFor(type));

            return GetElementIDsBasic(m_modelingElementIDsQueryDef);
        }

        protected Support.HmIDCollection SupportElementIDs(string type)
        {            
            // Filled by the ref argument of GetGemsSupportElementTypeFor alongside the element
            // type it returns.
            int libraryType = 0;
            int elementType = GemsLibrary.GetGemsSupportElementTypeFor(type, ref libraryType);

            // A library type of 0 means the element type alone identifies the elements, so the
            // shared single-table query is enough.
            if (libraryType == 0)
            {
                if (m_modelingElementIDsQueryDef == null)
                {
                    m_modelingElementIDsQueryDef = m_database.CreateQueryDef(@"PARAMETERS [@ElementTypeID] Long; SELECT ElementID FROM HMIModelingElement WHERE HMIModelingElement.ElementType = [@ElementTypeID];");
                }
                m_modelingElementIDsQueryDef.SetParameterValue("[@ElementTypeID]", elementType);
                return GetElementIDsBasic(m_modelingElementIDsQueryDef);
            }

            // Otherwise the query joins HMIEngineeringObject to filter on LibraryType as well. It
            // is created per call and disposed in the finally block.
            DaoInterop.DaoQueryDef queryDef =
                m_database.CreateQueryDef(@"PARAMETERS [@ElementTypeID] Long, [@LibraryType] Long; SELECT ElementID FROM HMIModelingElement INNER JOIN HMIEngineeringObject ON HMIModelingElement.ElementID = HMIEngineeringObject.EngineeringObjectID WHERE HMIModelingElement.ElementType = [@ElementTypeID] AND HMIEngineeringObject.LibraryType = [@LibraryType]");
            try
            {
                queryDef.SetParameterValue("[@ElementTypeID]", elementType);
                queryDef.SetParameterValue("[@LibraryType]", libraryType);

                return GetElementIDsBasic(queryDef);
            }
            finally
            {
                queryDef.Dispose();
            }
        }
        /// <summary>
        /// Gets all support element ids for a support element type
        /// </summary>
        /// <param name="managerAttributes">attributes holding the support element type</param>
        public override Support.HmIDCollection SupportElementIDs(IDictionary managerAttributes)
        {
            // The support element type is taken from the "type" entry of the manager attributes
            // and passed to the string overload.
            string supportElementString = (string)managerAttributes["type"];
            return SupportElementIDs(supportElementString);
        }

        /// <summary>
        /// Gets the database field value
        /// </summary>
        /// <param name="sourceElementID"></param>
        /// <param name="fieldAttributes"></param>
        public override object GetModelingElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
        {
            // The named table comes from the GetTable cache. Its cursor is shared with every other
            // reader of that table, which is why each path below positions it before reading.
            string sourceTable = (string)fieldAttributes["sourcetable"];
            DaoInterop.DaoRecordset dataTable = GetTable(sourceTable);
            // Only the presence of the "sourcemultiplefields" key matters. The column names come
            // from the comma-separated "sourcefields" value and are trimmed: "X, Y" becomes ["X",
            // "Y"] and the result is object[] { valueX, valueY }.
            // GemsGeometryPointDataTransformation reads that two-element array.
            if (fieldAttributes.Contains("sourcemultiplefields"))
            {
                string sourceFieldsString = (string)fieldAttributes["sourcefields"];
                string[] sourceFields = Library.StringLibrary.GetTokens(sourceFieldsString, new char[] { ',' });
                int length, i = 0;
                if (0 < sourceFields.Length)
                {
                    do
                    {
                        sourceFields[i] = sourceFields[i].Trim();
                        ++i;
                    }
                    while (i < sourceFields.Length);
                }

                // A missing row gives null, as it does for a single field.
                dataTable.Seek(sourceElementID);
                if (dataTable.NoMatch)
                {
                    return null;
                }
                length = sourceFields.Length;
                object[] values = new object[length];
                i = 0;
                if (0 < length)
                {
                    do
                    {
                        // Values are copied raw, so a DBNull column stays DBNull here. The
                        // single-field path below turns DBNull into null.
                        values[i] = dataTable.GetFieldValue(sourceFields[i]);
                        ++i;
                    }
                    while (i < sourceFields.Length);
                }

                return values;
            }
            string sourceField = (string)fieldAttributes["sourcefield"];
            if (fieldAttributes.Contains("sourcecollection"))
            {
                // Collection fields use the element ID both as the element and as the record key
                // in the collection table.
                return GetFieldValueForCollectionBasic(sourceElementID, fieldAttributes, dataTable, sourceElementID);
            }

            bool found = false;
            // With "sourceusefirstrow", the first row is read whatever the ID. Any exception from
            // MoveFirst leaves found false, so the method returns null.
            if (fieldAttributes.Contains("sourceusefirstrow"))
            {
                try
                {
                    dataTable.MoveFirst();
                    found = true;
                }
                catch (Exception) { }
            }
            else
            {
                // Seek positions the cached table on the row keyed by the element ID, and NoMatch
                // reports whether such a row exists.
                dataTable.Seek(sourceElementID);
                found = !dataTable.NoMatch;
            }

            if (found == false)
            {
                return null;
            }

            object tempValue = dataTable.GetFieldValue(sourceField);
            // DBNull is mapped to null so that callers see a single "no value" marker.
            if (tempValue == System.DBNull.Value)
            {
                return null;
            }
            return tempValue;
        }

        /// <summary>
        /// Opens the Gems database
        /// </summary>
        /// <param name="fileName">file that this object is pointing to</param>
        public override void Open(string fileName)
        {
            // m_database is assigned before OpenDatabase runs. If the open throws, Close still
            // finds the object and checks IsOpen before closing it.
            DaoInterop.DaoDatabase db = new DaoInterop.DaoDatabase();
            m_database = db;
            db.OpenDatabase(fileName, false);
        }

        #region Utilities

        /// <summary>
        /// <para>
        /// Gets a crossRef datatable by name, opening and caching it on first use.
        /// </para>
        /// </summary>
        public DaoInterop.DaoRecordset GetTable(string name)
        {
            // A missing name gives null from the Hashtable. The table is then opened once and
            // cached for the rest of the session.
            object oRS = m_recordsetDic[name];
            if (oRS == null)
            {
                oRS = m_database.OpenTable(name);
                m_recordsetDic[name] = oRS;
            }
            // The same recordset instance goes to every caller, so its current row is whatever the
            // last caller left it on.
            return (DaoInterop.DaoRecordset)oRS;
        }

        /// <summary>
        /// Only the query definition is released here. The returned recordset belongs to the
        /// caller, who must dispose it, as GetAlternativeFieldValueForCollectionBasic does through
        /// DisposeCrossCollection.
        /// </summary>
        public DaoInterop.DaoRecordset GetFromQuery(string sql, DaoInterop.RecordsetType recordsetType)
        {
            DaoInterop.DaoQueryDef queryDef = null;
            try
            {
                queryDef = m_database.CreateQueryDef(sql);
                return queryDef.OpenRecordset(recordsetType);
            }
            finally
            {
                queryDef.Dispose();
            }
        }

        public DaoInterop.DaoRecordset GetFromQuery(string sql)
        {
            // Defaults to a forward-only recordset, which allows a single pass in order.
            return GetFromQuery(sql, DaoInterop.RecordsetType.OpenForwardOnly);
        }

        #endregion

        /// <summary>Get all ids from this queryDef</summary>        
        /// <param name="queryDef">DaoQueryDef that has been compiled</param>
        protected Support.HmIDCollection GetElementIDsBasic(DaoInterop.DaoQueryDef queryDef)
        {
            // The caller's query definition is left open so that cached definitions can be rebound
            // and reused. Only the recordset opened here is disposed.
            DaoInterop.DaoRecordset dataTable = null;
            Support.HmIDCollection queryIDs = new Support.HmIDCollection();
            try
            {
                dataTable = queryDef.OpenRecordset(DaoInterop.RecordsetType.OpenForwardOnly);
                // BulkLoadData fills the new collection from the recordset's rows.
                dataTable.BulkLoadData(queryIDs);
            }
            finally
            {
                dataTable.Dispose();
            }
            return queryIDs;
        }

        /// <summary>
        /// Gets the field value
        /// </summary>
        protected object GetAlternativeFieldValueForBasic(IDictionary fieldAttributes,
            DaoInterop.DaoRecordset dataTable, int recordID)
        {
            string[] sourceFields;
            string sourceField = null;
            // Seek on the given record ID must succeed before any field is read; a missing row
            // returns null.
            dataTable.Seek(recordID);
            if (dataTable.NoMatch)
            {
                return null;
            }

            // This branch has the same trimming and copying as the multiple-field path in
            // GetModelingElementFieldValueFor. Raw DBNull values are kept.
            if (fieldAttributes.Contains("sourcemultiplefields"))
            {
                string sourceFieldsString = (string)fieldAttributes["sourcefields"];
                sourceFields = Library.StringLibrary.GetTokens(sourceFieldsString, new char[] { ',' });
                int length, i = 0;
                if (0 < sourceFields.Length)
                {
                    do
                    {
                        sourceFields[i] = sourceFields[i].Trim();
                        ++i;
                    }
                    while (i < sourceFields.Length);
                }

                length = sourceFields.Length;
                object[] values = new object[length];
                int j = 0;
                if (0 < length)
                {
                    do
                    {
                        values[j] = dataTable.GetFieldValue(sourceFields[j]);
                        ++j;
                    }
                    while (j < sourceFields.Length);
                }
                return values;
            }
            else
            {
                try
                {
                    // When "sourcefield" is absent, the target field name is used as the source
                    // column name.
                    sourceField = (string)fieldAttributes["sourcefield"];
                    if (sourceField == null)
                    {
                        sourceField = (string)fieldAttributes["targetfieldname"];
                    }
                    return dataTable.GetFieldValue(sourceField);
                }
                catch (Exception e)
                {
                    // If "sourceoptional" has any non-null value, a failed read gives DBNull.Value
                    // instead of throwing. Other callers of this method therefore see DBNull, not
                    // null.
                    if (((string)fieldAttributes["sourceoptional"]) != null) return DBNull.Value;
                    throw e;
                }
            }
        }

        /// <summary>FieldValueFor Alternative collection.</summary>
        protected object GetAlternativeFieldValueForCollectionBasic(int elementID, int alternativeID,
            IDictionary fieldAttributes, DaoInterop.DaoRecordset dataTable, int recordID)
        {
            string sourceField = null;
            // When the count column reports no rows, an empty list is returned and no search is
            // made. The check may Seek dataTable.
            if (GetCollectionHasElements(fieldAttributes, dataTable, recordID) == false)
            {
                return new ArrayList(); //no need to search the collection
            }
            string sourceCollectionTable = (string)fieldAttributes["sourcecollectiontable"];
            // Only one snapshot is kept, for one collection table at a time. Asking for a
            // different table disposes it, and it is rebuilt below.
            Support.Pair pair = m_crossCollectionRecordsetPair;
            DaoInterop.DaoRecordset dataTable2 = (DaoInterop.DaoRecordset)pair.Second;
            if (dataTable2 != null && sourceCollectionTable.Equals(pair.First) == false)
            {
                DisposeCrossCollection();
                dataTable2 = null;
            }
            string crossCollectionTableIDField = (string)fieldAttributes["sourcecollectiontableidfield"];
            if (dataTable2 == null)
            {
                // Only the comma-joined select list written into sourceField is used here; the
                // returned name array is discarded.
                GetCollectionFieldNames(fieldAttributes, ref sourceField);
                DaoInterop.DaoRecordset dataTable3 = GetTable(sourceCollectionTable);                
                // Column 0 of the collection table is taken as the owner ID and column 1 as the
                // order within an owner. For example, a table T with columns OwnerID and Seq and
                // source field V gives "SELECT OwnerID, V FROM T ORDER BY OwnerID, Seq".
                string[] stringArray = new string[] { sourceField, sourceCollectionTable, dataTable3.get_Fields(0).Name, dataTable3.get_Fields(1).Name };
                string queryString = string.Format(CultureInfo.InvariantCulture, "SELECT {2}, {0} FROM {1} ORDER BY {2}, {3}", stringArray);
                dataTable2 = GetFromQuery(queryString, DaoInterop.RecordsetType.OpenSnapshot);
                m_crossCollectionRecordsetPair.First = sourceCollectionTable;
                m_crossCollectionRecordsetPair.Second = dataTable2;
            }
            int currentIndex = 0;
            bool forwardDirection = true;
            // When the cursor already sits on a row of recordID, no search is needed. currentIndex
            // is assigned only if the cursor is on a row, because the || operator short-circuits.
            if (dataTable2.EOF || dataTable2.BOF || (currentIndex = dataTable2.GetInt32FieldValue(0)) != recordID)
            {
                string[] searchCriteria = new string[2] { crossCollectionTableIDField, recordID.ToString() };
                // The search direction comes from the current row's ID. For example, at 40 looking
                // for 50, FindNext searches forward. At 60 looking for 50, 60 > 25, so
                // FindPrevious searches backward and lands on the group's last row. With positive
                // IDs, FindFirst runs only when the cursor is at EOF or BOF, or sits on ID 0.
                if (dataTable2.EOF == false && dataTable2.BOF == false && currentIndex != 0 && currentIndex < recordID)
                {
                    dataTable2.FindNext(string.Format("{0} = {1}", searchCriteria));
                }
                else if (dataTable2.EOF == false && dataTable2.BOF == false && currentIndex > recordID / 2)
                {
                    dataTable2.FindPrevious(string.Format("{0} = {1}", searchCriteria));
                    forwardDirection = false;
                }
                else
                {
                    dataTable2.FindFirst(string.Format("{0} = {1}", searchCriteria));
                }
            }

            ArrayList results = new ArrayList();

            // Rows are collected only while column 0 equals recordID. A search that finds nothing,
            // or lands on another owner, therefore gives an empty list.
            if (dataTable2.BOF == false)
            {
                while (dataTable2.EOF == false && dataTable2.GetInt32FieldValue(0) == recordID)
                {
                    // Each row becomes an array of the selected source columns; the owner ID
                    // column 0 is dropped.
                    object[] nextValue = new object[dataTable2.FieldCount - 1];
                    int nextField = 0;
                    if (0 < nextValue.Length)
                    {
                        do
                        {
                            nextValue[nextField] = dataTable2.GetFieldValue((short)(nextField + 1));
                            nextField++;
                        }
                        while (nextField < nextValue.Length);
                    }
                    results.Add(nextValue);
                    if (forwardDirection)
                    {
                        dataTable2.MoveNext();
                    }
                    else
                    {
                        dataTable2.MovePrevious();
                    }
                    // A backward scan that steps before the first row stops here, because there is
                    // no row to read.
                    if (dataTable2.BOF)
                    {
                        break;
                    }
                }
            }

            // After a backward scan the cursor is moved onto the first row of the group it read.
            if (forwardDirection == false && results.Count > 0)
            {
                // The backward scan ends one row before the group, so one MoveNext returns the
                // cursor to the group's first row.
                dataTable2.MoveNext();
            }

            // A backward scan reads rows in descending order of column 1. They are reversed to
            // match the forward order, and a single row needs no reversal.
            if (forwardDirection == false && results.Count > 1)
            {
                IList reversedResults = results;
                results = new ArrayList(results.Count);
                int i = reversedResults.Count - 1;
                if (i >= 0)
                {
                    do
                    {
                        results.Add(reversedResults[i]);
                        --i;
                    }
                    while (i >= 0);
                }
            }

            return results;
        }

        /// <summary>
        /// Gets the contents of the collection
        /// </summary>
        protected object GetFieldValueForCollectionBasic(int sourceElementID, IDictionary fieldAttributes,
            DaoInterop.DaoRecordset dataTable, int recordID)
        {
            string fieldNamesString = null;
            DaoInterop.DaoQueryDef queryDef = null;
            DaoInterop.DaoRecordset recordset = null;
            IList fieldData = new ArrayList();
            // An element without rows returns an empty list, with no header entry even if one is
            // configured.
            if (GetCollectionHasElements(fieldAttributes, dataTable, recordID))
            {
                try
                {
                    try
                    {
                        string[] fieldNames = GetCollectionFieldNames(
                            fieldAttributes, ref fieldNamesString);                    
                        // With "hascollectionheadervalues", the first list item is an
                        // IDictionary[] header, one slot per field name, and the data rows follow
                        // it.
                        if (fieldAttributes.Contains("hascollectionheadervalues"))
                        {
                            IDictionary[] header = new IDictionary[fieldNames.Length];
                            GetCollectionFieldValuesHeader(fieldAttributes, fieldNames, header);
                            fieldData.Add(header);
                        }

                        string sourceCollectionTable = (string)fieldAttributes["sourcecollectiontable"];
                        string crossCollectionTableIDField = (string)fieldAttributes["sourcecollectiontableidfield"];
                        // The query selects the field list for this record's rows only; recordID
                        // is formatted straight into the SQL.
                        queryDef = m_database.CreateQueryDef(
                            string.Format("SELECT {0} FROM {1} WHERE {2} = {3}",
                                          new string[] { fieldNamesString, sourceCollectionTable, crossCollectionTableIDField, recordID.ToString() }));
                        recordset = queryDef.OpenRecordset(DaoInterop.RecordsetType.OpenForwardOnly);
                        while (recordset.EOF == false)
                        {
                            object[] nextValue = new object[fieldNames.Length];
                            int nextField = 0;
                            short column = 0;
                            while (nextField < fieldNames.Length)
                            {
                                // A field with no sourcefield leaves its slot null. The column
                                // index counts only named fields, so it follows the select list.
                                if (fieldNames[nextField] != null)
                                {
                                    nextValue[nextField] = recordset.GetFieldValue(column++);
                                }
                                nextField++;
                            }
                            fieldData.Add(nextValue);
                            recordset.MoveNext();
                        }
                    }
                    finally
                    {
                        // The recordset is disposed before the query definition, which the outer
                        // finally disposes.
                        recordset.Dispose();
                    }
                }
                finally
                {
                    queryDef.Dispose();
                }
            }
            return fieldData;
        }

        /// <summary>
        /// <para>
        /// Returns the sourceFields if they exist, otherwise create them
        /// and return them.
        /// </para>
        /// </summary>
        protected string[] GetCollectionFieldNames(IDictionary fieldAttributes, ref string fieldNamesString)
        {
            string[] collectionFieldNames;
            // When "sourcefields" is given, its tokens are the names and the raw string is the
            // select list. Tokens are not trimmed here.
            string fieldNames = (string)fieldAttributes["sourcefields"];
            if (fieldNames != null)
            {
                collectionFieldNames = Library.StringLibrary.GetTokens(fieldNames, new char[] { ',' });                
            }
            else
            {
                // Otherwise the list is built from "fields", whose items are Pairs with an
                // attribute dictionary in Second.
                IList collectionFields = (IList)fieldAttributes["fields"];
                collectionFieldNames = new string[collectionFields.Count];
                System.Text.StringBuilder fieldNamesBuilder = new System.Text.StringBuilder();
                int i = 0;
                if (0 < collectionFieldNames.Length)
                {
                    do {
                        IDictionary collectionField = (IDictionary)((Support.Pair)collectionFields[i]).Second;
                        // A field without a sourcefield gets a null name and is left out of the
                        // select list. For example, fields A, (none) and C give ["A", null, "C"]
                        // and the list "A, C".
                        collectionFieldNames[i] = (string)collectionField["sourcefield"];
                        if (collectionFieldNames[i] != null)
                        {
                            fieldNamesBuilder.Append(string.Format("{0}, ", collectionFieldNames[i]));
                        }
                        i++;
                    }
                    while (i < collectionFieldNames.Length);
                }

                // Removes the trailing ", ". At least one field must have a sourcefield; with an
                // empty builder, Remove gets a negative start and throws
                // ArgumentOutOfRangeException.
                fieldNamesBuilder.Remove((fieldNamesBuilder.Length - 2), 2);
                fieldNames = fieldNamesBuilder.ToString();
            }
            fieldNamesString = fieldNames;
            return collectionFieldNames;
        }

        /// <summary>
        /// <para>
        /// The columns in a collection from Gems are ID, Name, Value.  The user
		/// may wish that their headers use a combination of Name and Value.  They
		/// set this up in their ICD transformation xml using
		/// "<c>collectionheaderfieldvalues</c>".  We need to create a structure that
		/// held this header.	
        /// </para>
        /// </summary>
        protected void GetCollectionFieldValuesHeader
            (IDictionary fieldAttributes, string[] fieldNames, IDictionary[] header)
        {
            // Each header slot collects the column names of every field that reads that source
            // column. For example, with fieldNames ["Name", "Value"] and a field "Flow" whose
            // sourcefield is "Value", header[1]["Flow"] becomes true.
            IList collectionFields = (IList)fieldAttributes["fields"];
            int collectionIndex;
            int collectionCount = collectionFields.Count;
            for (int i = 0; i < collectionCount; i++)
            {
                string columnName;
                string headerInfo;
                IDictionary collectionField;
                Support.Pair collectionFieldInfo = (Support.Pair)collectionFields[i];
                object collectionFieldValue = collectionFieldInfo.First;
                columnName = collectionFieldValue as string;
                if (columnName == null)
                {
                    // Pair.First holds either a plain name or an IField, whose Name is used
                    // instead.
                    columnName = ((Support.IField)collectionFieldValue).Name;
                }

                collectionField = (IDictionary)collectionFieldInfo.Second;
                headerInfo = collectionField["sourcefield"] as string;
                if (headerInfo != null)
                {
                    // The match is exact, so the name must equal the sourcefield string character
                    // for character, including any spaces kept in untrimmed tokens.
                    collectionIndex = System.Array.IndexOf<string>(fieldNames, headerInfo);
                    if (collectionIndex >= 0)
                    {
                        if (header[collectionIndex] == null)
                        {
                            // The slot's dictionary is created on first use, so fields sharing a
                            // source column add to the same dictionary.
                            header[collectionIndex] = new System.Collections.Hashtable();
                        }
                        header[collectionIndex][columnName] = true;
                    }
                }

                // Enumerated members are walked recursively. Each member's value is treated as a
                // full attribute dictionary and must carry its own "fields" list.
                IDictionary enumMembers = (IDictionary)collectionField["enummembers"];
                if (enumMembers != null)
                {
                    IDictionaryEnumerator enumeratedFieldNames = enumMembers.GetEnumerator();

                    if (enumeratedFieldNames.MoveNext())
                    {
                        do
                        {
                            IDictionary collectionFieldAttributes =
                                (IDictionary)enumeratedFieldNames.Value;
                            GetCollectionFieldValuesHeader(collectionFieldAttributes, fieldNames, header);
                        }
                        while (enumeratedFieldNames.MoveNext());
                    }
                }
            }
        }

        /// <summary>
        /// Whether the element's collection has rows: with a sourcecollectioncountfield attribute,
        /// that column of the element's row holds the count; without one the collection table is
        /// searched.
        /// </summary>
        protected bool GetCollectionHasElements(IDictionary fieldAttributes, DaoInterop.DaoRecordset dataTable, int recordID)
        {
            // Without a count column the method returns true, leaving the caller to search the
            // collection table.
            string countField = (string)fieldAttributes["sourcecollectioncountfield"];
            if (countField == null)
                return true;
            // This Seek moves the shared cursor of the element's cached table, and a missing row
            // counts as empty.
            dataTable.Seek(recordID);
            if (dataTable.NoMatch)
                return false;
            object count = dataTable.GetFieldValue(countField);
            // A NULL or non-positive count means no rows: a count of 3 gives true, while 0 or
            // DBNull gives false.
            return count != null && count != DBNull.Value && Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// Disposess the cross collection dao object
        /// </summary>        
        protected void DisposeCrossCollection()
        {
            // Only the recordset is disposed; the pair keeps its entries. The caller in
            // GetAlternativeFieldValueForCollectionBasic overwrites both after rebuilding the
            // snapshot.
            Support.Pair pair = m_crossCollectionRecordsetPair;
            if (pair.Second != null)
            {
                ((IDisposable)pair.Second).Dispose();
            }
        }

        #endregion // Methods

        #region Properties

        /// <summary>
        /// Gives subclasses the open database. It is null before Open and after Close.
        /// </summary>
        protected DaoInterop.DaoDatabase Database
        {
            get { return m_database; }
        }

        #endregion //Properties

    }
}
