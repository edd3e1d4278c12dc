/*
 * Stores and queries the domain elements of one domain element type in a Jet database through DAO,
 * on top of the generic modeling-element broker. Each element has a row in HMIDomainElement
 * holding its type, prototype flag, data set and deleted flag, and a row in its own type table. A
 * derived type hands Add and Copy to its parent type's broker, so each level of the type chain
 * adds its own type-table row and alternative records. Most other members build Jet SQL text,
 * either with PARAMETERS clauses filled later by the Assign overrides or with IDs written in as
 * literals. Two lazily opened recordsets stay open until Dispose.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao{
    #region Public Class DaoDomainElementManagerDataBrokerBase

    /******************************************************************************
    * Class:        DaoDomainElementManagerDataBrokerBase
    *
    /// <summary>
    /// Base class for all DAO DomainElementManagerDataBrokers
    /// </summary>
    /******************************************************************************/
    public abstract class DaoDomainElementManagerDataBrokerBase : DaoModelingElementManagerDataBrokerBase,
                                                           IDomainElementManagerDataBroker
    {
        #region Private Members

        /// <summary>
        /// Type this broker serves, fixed at construction; queries filter on it or on a list built
        /// from its child types.
        /// </summary>
        private readonly int domainElementTypeID;
        /// <summary>
        /// -1 means the parent type ID has not been read yet, and DomainElementTypeParentID loads
        /// it once. A loaded 0 marks a root type, which Add and Copy handle without a parent
        /// broker.
        /// </summary>
        private int domainElementTypeParentID = -1;

        /// <summary>
        /// Opened on first use by DomainElementTable and DomainElementManagerTable, and closed and
        /// nulled in Dispose.
        /// </summary>
        private DaoRecordset domainElementTable;
        private DaoRecordset domainElementManagerTable;
        /// <summary>
        /// Closed in Dispose when it has been set.
        /// </summary>
        private DaoQueryDef selectElementIDsQuery;
        /// <summary>
        /// Cached name of this type's table; null until TableName first reads it.
        /// </summary>
        private string tableName;

        /// <summary>
        /// Jet query returning the IDs of elements in one data set with the given type and
        /// prototype flag. The inner join to HMIModelingElement keeps only domain elements that
        /// also have a modeling element row.
        /// </summary>
        private const string SelectDomainElementIDsQueryText = "PARAMETERS [@DomainDataSetID] Long, [@DomainElementTypeID] Long, [@IsPrototype] Bit; " +
                                                               "SELECT DomainElementID " +
                                                               "FROM HMIDomainElement " +
                                                               "INNER JOIN HMIModelingElement ON HMIDomainElement.DomainElementID=HMIModelingElement.ElementID " +
                                                               "WHERE DomainDataSetID=[@DomainDataSetID] " +
                                                               "AND DomainElementTypeID=[@DomainElementTypeID] " +
                                                               "AND IsPrototype=[@IsPrototype]";
        #endregion

        /// <summary>
        /// Initializes an instance of DaoDomainElementManagerDataBrokerBase.
        /// </summary>
        public DaoDomainElementManagerDataBrokerBase(IDaoDataConnection dataConnection, int domainElementTypeID) : base(dataConnection)
        {
            // The constructor itself reads nothing from the database; the parent ID, table name
            // and recordsets are fetched on first use.
            this.domainElementTypeID = domainElementTypeID;
        }

        /// <summary>
        /// Supplied by each subclass. Queries, inserts and checks in this class use it as the
        /// IsPrototype value, so a broker works on either prototype elements or ordinary ones.
        /// </summary>
        protected abstract bool PrototypeValue
        {
            get;
        }

        /// <summary>
        /// Goes through the virtual DomainElementTypeID, so a subclass that overrides it also
        /// changes the element type the base class sees.
        /// </summary>
        protected override int ElementTypeID
        {
	        get { return DomainElementTypeID;}
        }

        /// <summary>
        /// Name of this type's own table, looked up from the type broker once and cached in
        /// tableName; DomainElementManagerTable opens its recordset by this name.
        /// </summary>
        protected virtual string TableName
        {
            get
            {
                if (tableName == null)
                    tableName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);
                return tableName;
            }
        }

        protected override ModelingElementType ModelingElementTypeImpl
        {
            get { return Syrofen.Domain.ModelingElementType.DomainElement; }
        }

        protected virtual int DomainElementTypeID
        {
            get { return domainElementTypeID; }
        }
        /// <summary>
        /// Looked up once, with -1 as the not-yet-read marker. Add and Copy take a result of 0 to
        /// mean that this type has no parent.
        /// </summary>
        protected int DomainElementTypeParentID
        {
            get
            {
                if (domainElementTypeParentID == -1)
                    domainElementTypeParentID = DataConnection.DomainElementTypeDataBroker.GetParentID(DomainElementTypeID);
                return domainElementTypeParentID;
            }
        }
        /// <summary>
        /// Elements of this broker are rooted in HMIDomainElement rather than in a per-type table.
        /// </summary>
        protected override string MainModelingElementTypeTableName
        {
            get { return "HMIDomainElement"; }
        }

        /// <summary>
        /// Statistic query over the attribute's table, joined to HMIDomainElement by
        /// DomainElementID. TableForFieldType chooses the table and falls back to this type's own
        /// table; the WHERE text comes from the override below.
        /// </summary>
        protected override string SelectStatisticValuesQueryText(StatisticType[] statTypes, int attributeTypeID, string attributeName, FilterContextCollection filterContexts)
        {
            DaoRecordset attTable = TableForFieldType(attributeTypeID, attributeName);
            return string.Format(CultureInfo.InvariantCulture,
                                 "SELECT {0} FROM {1} " +
                                 "INNER JOIN HMIDomainElement ON {1}.DomainElementID = HMIDomainElement.DomainElementID " +
                                 "WHERE {2};",
                                 SelectStatisticValuesQueryTextSelectClauseBasic(statTypes, attributeName),
                                 attTable.Name, SelectStatisticValuesQueryTextWhereClauseBasic(filterContexts));
        }

        /// <summary>
        /// Starts with the prototype and deleted filter. string.Format writes the bool as True or
        /// False, which Jet reads as literals, so for an ordinary-element broker the text is
        /// "IsPrototype = False AND IsDeleted = False ". An IdsToFilter of {4, 8} then adds " AND
        /// HMIDomainElement.DomainElementID IN (4,8)".
        /// </summary>
        protected override string SelectStatisticValuesQueryTextWhereClauseBasic(FilterContextCollection filterContexts)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(CultureInfo.InvariantCulture,
                                    "IsPrototype = {0} AND IsDeleted = False ", PrototypeValue));
            // The third argument is true here and in every other call in this class where a
            // condition already comes before the global filter text.
            AddGlobalWhereQueryText(filterContexts, sb, true);
            // An empty IN list is never produced. The trailing comma left after the last ID is
            // removed before the list is closed.
            if (filterContexts.IdsToFilter != null && filterContexts.IdsToFilter.Count > 0)
            {
                sb.Append(" AND HMIDomainElement.DomainElementID IN (");
                for (int i = 0; i < filterContexts.IdsToFilter.Count; i++)
                {
                    sb.Append(filterContexts.IdsToFilter[i]);
                    sb.Append(",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Fallback for when the base class has no query for the field. A field owned by domain
        /// elements is read from this type's table, keyed by DomainElementID; any other field is
        /// read from HMIModelingElement, keyed by ElementID. SelectNonAlternativeValuesQueryText
        /// picks the key column from that table name.
        /// </summary>
        protected override DaoQueryDef SelectValuesQueryForFieldType(int fieldTypeID)
        {
            DaoQueryDef query = base.SelectValuesQueryForFieldType(fieldTypeID);
            if (query == null)
            {
                if (DataConnection.ModelingElementFieldTypeDataBroker(Syrofen.Domain.ModelingElementType.All).ModelingElementType(fieldTypeID) == Syrofen.Domain.ModelingElementType.DomainElement)
                    query = NewQuery(SelectNonAlternativeValuesQueryText(DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID), FieldTypeName(fieldTypeID)));
                else
                {
                    query = NewQuery(SelectNonAlternativeValuesQueryText("HMIModelingElement", FieldTypeName(fieldTypeID)));
                }
            }
            return query;
        }

        /// <summary>
        /// Field names come from the domain element field type broker rather than from the generic
        /// one.
        /// </summary>
        protected override string FieldTypeName(int attributeTypeID)
        {
            return DataConnection.DomainElementFieldTypeDataBroker.GetName(attributeTypeID);
        }

        /// <summary>
        /// When the base class finds no table for the field, this type's own table is used and is
        /// opened on first access.
        /// </summary>
        protected override DaoRecordset TableForFieldType(int fieldTypeID, string fieldTypeName)
        {
            DaoRecordset table = base.TableForFieldType(fieldTypeID, fieldTypeName);
            if (table == null)
            {
                table = DomainElementManagerTable;
            }
            return table;
        }

        protected override void AssignGetValuesQueryParameters(int domainDataSetID, DaoQueryDef command)
        {
            base.AssignGetValuesQueryParameters(domainDataSetID, command);
            command.SetParameterValue("[@DomainElementTypeID]", DomainElementTypeID);
            command.SetParameterValue("[@IsDeleted]", false);
            command.SetParameterValue("[@IsPrototype]", PrototypeValue);
        }

        protected override void AssignSelectElementCountQueryParameters(int domainDataSetID, DaoQueryDef command)
        {
            base.AssignSelectElementCountQueryParameters(domainDataSetID, command);
            command.SetParameterValue("[@IsDeleted]", false);
            command.SetParameterValue("[@IsPrototype]", PrototypeValue);
            command.SetParameterValue("[@DomainElementTypeID]", DomainElementTypeID);
        }

        protected override void AssignSelectElementIDsQueryParameters(int domainDataSetID, DaoQueryDef command)
        {
            base.AssignSelectElementIDsQueryParameters(domainDataSetID, command);
            command.SetParameterValue("[@IsDeleted]", false);
            command.SetParameterValue("[@IsPrototype]", PrototypeValue);
            command.SetParameterValue("[@DomainElementTypeID]", DomainElementTypeID);
        }
        /// <summary>
        /// The base is disposed first. Each recordset is then closed and nulled, so a second
        /// Dispose finds nothing to close and the lazy properties open a new recordset instead of
        /// returning a closed one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (domainElementTable != null)
            {
                domainElementTable.Close();
                domainElementTable = null;
            }
            if (domainElementManagerTable != null)
            {
                domainElementManagerTable.Close();
                domainElementManagerTable = null;
            }
            if (selectElementIDsQuery != null)
            {
                selectElementIDsQuery.Close();
                selectElementIDsQuery = null;
            }
        }

        #region StaticMethods

        /// <summary>
        /// This method exists to intialize all the alternative data fields created through
        /// through the domain field relationships.
        /// </summary>
        /// <param name="domainElementID"></param>
        /// <param name="domainDataSetID"></param>
        /// <param name="domainElementTypeID"></param>
        protected virtual void CreateAlternativeRecords(int domainElementID, int domainDataSetID, int domainElementTypeID)
        {
            // Creates the alternative records of a new element. For an ordinary element whose type
            // has an active prototype, the prototype's non-alternative values and each base
            // alternative record are copied onto it. Prototypes, and types with no active
            // prototype, get default records only.
            HmIDCollection supportedAlternativeTypeIDs = DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(domainElementTypeID, true);
            int activePrototypeID = DataConnection.PrototypeDomainElementManagerDataBroker(domainElementTypeID).GetActivePrototypeID(domainElementTypeID);
            // A prototype is never seeded from another prototype, and an ID of 0 means that no
            // prototype is active.
            bool copyActivePrototypeID = (!PrototypeValue && activePrototypeID != 0);
            if(copyActivePrototypeID)
                CopyNonAlternativeRecord(activePrototypeID, domainElementID);
            // For each alternative type, every base alternative of the data set gets a record,
            // filled from the prototype when copying. InsertChildAlternativeRecords then adds the
            // whole child tree below it.
            for (int alternativeTypeIDIndex = 0; alternativeTypeIDIndex < supportedAlternativeTypeIDs.Count; ++alternativeTypeIDIndex)
            {
                int alternativeTypeID = supportedAlternativeTypeIDs[alternativeTypeIDIndex];
                IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
                IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);
                HmIDCollection alternativeIDs = alternativeManagerDataBroker.BaseIDs(domainDataSetID);
                for (int alternativeIndex = 0; alternativeIndex < alternativeIDs.Count; ++alternativeIndex)
                {
                    int baseAlternativeID = alternativeIDs[alternativeIndex];
                    // Order for each base alternative: insert the base record, copy it from the
                    // prototype when needed, then insert the child records.
                    alternativeRecordDataBroker.InsertBaseRecord(domainElementID, baseAlternativeID);
                    if (copyActivePrototypeID)
                        alternativeRecordDataBroker.CopyRecord(activePrototypeID, baseAlternativeID, domainElementID, baseAlternativeID, true, false);
                    InsertChildAlternativeRecords(alternativeRecordDataBroker, alternativeManagerDataBroker, baseAlternativeID, domainElementID);
                }
            }
        }

        protected virtual void CopyAlternativeRecords(int fromDomainElementID, int toDomainElementID, int domainDataSetID, int domainElementTypeID)
        {
            // Same walk as CreateAlternativeRecords, but the source is another element and copying
            // is unconditional. Non-alternative values are copied first.
            HmIDCollection supportedAlternativeTypeIDs = DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(domainElementTypeID, true);
            CopyNonAlternativeRecord(fromDomainElementID, toDomainElementID);
            for (int alternativeTypeIDIndex = 0; alternativeTypeIDIndex < supportedAlternativeTypeIDs.Count; ++alternativeTypeIDIndex)
            {
                int alternativeTypeID = supportedAlternativeTypeIDs[alternativeTypeIDIndex];
                IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
                IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);
                HmIDCollection alternativeIDs = alternativeManagerDataBroker.BaseIDs(domainDataSetID);
                for (int alternativeIndex = 0; alternativeIndex < alternativeIDs.Count; ++alternativeIndex)
                {
                    int baseAlternativeID = alternativeIDs[alternativeIndex];
                    alternativeRecordDataBroker.InsertBaseRecord(toDomainElementID, baseAlternativeID);
                    alternativeRecordDataBroker.CopyRecord(fromDomainElementID, baseAlternativeID, toDomainElementID, baseAlternativeID, true, false);
                    // Inserts default records for the whole subtree of this base alternative, then
                    // copies only the children that the source holds locally.
                    CopyChildAlternativeRecords(alternativeRecordDataBroker, alternativeManagerDataBroker, baseAlternativeID, fromDomainElementID, toDomainElementID);
                }
            }
        }

        /// <summary>
        /// Name of the alternative type that a field belongs to, found through the field's
        /// alternative type ID.
        /// </summary>
        protected virtual string AlternativeTypeName(int attributeTypeID)
        {
            return DataConnection.AlternativeTypeDataBroker.GetName(DataConnection.DomainElementFieldTypeDataBroker.GetAlternativeTypeID(attributeTypeID));
        }

        /// <summary>
        /// Broker for the parent type, which Add and Copy use to create the element at the parent
        /// level first. For a root type the parent ID is 0, and those methods check that before
        /// using this property.
        /// </summary>
        protected virtual IModelingElementManagerDataBroker ParentManagerDataBroker
        {
            get { return DataConnection.DomainElementManagerDataBroker(DomainElementTypeParentID); }
        }
        
        protected override void AssignSelectFilteredElementIDsQueryParameters(int domainDataSetID, DaoQueryDef selectFilteredElementIDsQuery)
        {
            base.AssignSelectFilteredElementIDsQueryParameters(domainDataSetID, selectFilteredElementIDsQuery);
            HmIDCollection childDomainElementTypes = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
            childDomainElementTypes.Add(domainElementTypeID);
            selectFilteredElementIDsQuery.SetParameterValue("[@IsPrototype]", PrototypeValue);
            if (childDomainElementTypes.Count == 1)
                selectFilteredElementIDsQuery.SetParameterValue("[@DomainElementTypeID]", DomainElementTypeID);
        }

        /// <summary>
        /// fieldIds[index] is paired with alternativeIDs[index], so alternativeIDs needs at least
        /// as many entries as fieldIds. For each field, the record pointer table and data table
        /// names are derived from type IDs that the type broker returns for the field's alternative
        /// type and for the field itself.
        /// </summary>
        protected override void CheckForLazyInitializedRowsImpl(int domainDataSetID, HmIDCollection fieldIds, HmIDCollection alternativeIDs)
        {
            string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID);
            for (int index = 0; index < fieldIds.Count; ++index)
            {
                int fieldTypeID = fieldIds[index];
                int alternativeTypeID = DataConnection.DomainElementFieldTypeDataBroker.GetAlternativeTypeID(fieldTypeID);
                string altTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
                int baseAltParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, alternativeTypeID);
                int baseFieldParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(DomainElementTypeID, fieldTypeID);
                string baseAltParentName = DataConnection.DomainElementTypeDataBroker.GetName(baseAltParentID);
                string altRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(baseAltParentName, altTypeName);
                string altDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(DataConnection.DomainElementTypeDataBroker.GetName(baseFieldParentID), altTypeName);
                IAlternativeRecordDataBroker altRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, DomainElementTypeID);
                string enumeratedRecordTableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName(fieldTypeID, DomainElementTypeID);
                // When the field's own table is the alternative data table, the query would join
                // that table to itself, so nothing is queried.
                if (enumeratedRecordTableName != altDataTableName)
                {
                    // Both using blocks close the query and the recordset even if GetValue throws.
                    // The forward-only recordset is read once, from start to end.
                    using (DaoQueryDef query = NewQuery(LazyInitializedRowsQueryText(domainDataSetID, alternativeIDs[index], altRecordTableName, altDataTableName, enumeratedRecordTableName)))
                    {
                        using (DaoRecordset rs =query.OpenRecordset(RecordsetType.OpenForwardOnly))
                        {
                            while (!rs.EOF)
                            {
                                // Column 0 holds the DomainElementID. The returned value is not
                                // used; only the GetValue call on each listed element matters.
                                altRecordDataBroker.GetValue(rs.GetInt32FieldValue(0), alternativeIDs[index], fieldTypeID);
                                rs.MoveNext();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The ElementID alias is what the outer query in SelectFilteredElementIDsQueryText reads
        /// as {0}.ElementID from each subquery.
        /// </summary>
        private void AddSelectClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb)
        {
            sb.Append("SELECT HMIDomainElement.DomainElementID AS ElementID, ");
            AddSelectClauseQueryTextBasic(filterContextCollection, sortContextCollection, sb);
        }

        /// <summary>
        /// Orders alternatives so each one comes after its ancestors. Depth counts GetParentID
        /// steps until reaching 0: base 10 (parent 0) gets 1, its child 11 gets 2, grandchild 12
        /// gets 3, and Array.Sort gives 10, 11, 12. Equal depths have no defined order. Every
        /// parent chain must end at 0, or the loop does not finish.
        /// </summary>
        private HmIDCollection GetAlternativeIDsSortedByHierarchy(HmIDCollection alternativeIds, IAlternativeManagerDataBroker alternativeManagerDataBroker)
        {
            // With zero or one ID there is nothing to order, so the same collection instance is
            // returned rather than a new one.
            if (alternativeIds.Count <= 1)
            {
                return alternativeIds;
            }
            int[] ids = alternativeIds.ToArray();
            int[] depth = new int[ids.Length];
            for (int idIndex = 0; idIndex < ids.Length; ++idIndex)
            {
                int id = ids[idIndex];
                int myDepth = 0;
                while (id != 0)
                {
                    id = alternativeManagerDataBroker.GetParentID(id);
                    ++myDepth;
                }
                depth[idIndex] = myDepth;
            }
            Array.Sort(depth, ids);
            return new HmIDCollection(ids);
        }

        /// <summary>
        /// Used after a single Restore. For each supported alternative type, every alternative of
        /// the element's data set without a record for the element gets one: a base record when it
        /// has no parent, a child record otherwise. Parents come before children because of the
        /// depth ordering.
        /// </summary>
        private void VerifyAndFixAlternativeRecords(int domainElementID, int domainElementTypeID)
        {
            int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(domainElementID);
            foreach (int alternativeTypeID in DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(domainElementTypeID, false))
            {
                IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
                IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);
                HmIDCollection alternativeIds = GetAlternativeIDsSortedByHierarchy(alternativeManagerDataBroker.ElementIDs(domainDataSetID), alternativeManagerDataBroker);
                foreach (int alternativeID in alternativeIds)
                {
                    if (!alternativeRecordDataBroker.IsRecordInitialized(domainElementID, alternativeID))
                    {
                        if (alternativeManagerDataBroker.GetParentID(alternativeID) == 0)
                        {
                            alternativeRecordDataBroker.InsertBaseRecord(domainElementID, alternativeID);
                        }
                        else
                        {
                            alternativeRecordDataBroker.InsertChildRecord(domainElementID, alternativeID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Batch form of the method above, used by Restore for many IDs. The data set is read from
        /// the first ID only, so all IDs are taken to share it. Empty input returns before
        /// domainElementIDs[0] would be read.
        /// </summary>
        private void BatchVerifyAndFixAlternativeRecords(HmIDCollection domainElementIDs, int domainElementTypeID)
        {
            if (domainElementIDs.Count == 0) { return; }
            int domainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(domainElementIDs[0]);
            foreach (int alternativeTypeID in DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(domainElementTypeID, false))
            {
                IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
                IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);
                HmIDCollection alternativeIds = GetAlternativeIDsSortedByHierarchy(alternativeManagerDataBroker.ElementIDs(domainDataSetID), alternativeManagerDataBroker);
                foreach (int alternativeID in alternativeIds)
                {
                    foreach (int domainElementId in domainElementIDs)
                    {
                        if (!alternativeRecordDataBroker.IsRecordInitialized(domainElementId, alternativeID))
                        {
                            if (alternativeManagerDataBroker.GetParentID(alternativeID) == 0)
                            {
                                alternativeRecordDataBroker.InsertBaseRecord(domainElementId, alternativeID);
                            }
                            else
                            {
                                alternativeRecordDataBroker.InsertChildRecord(domainElementId, alternativeID);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies each non-alternative field value from the source element to the target, one field
        /// at a time, through GetValue and SetValue.
        /// </summary>
        private void CopyNonAlternativeRecord(int activePrototypeID, int domainElementID)
        {
            HmIDCollection nonAlternativeFieldTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.NonAlternativeFieldTypeIDs(DomainElementTypeID);
            for (int fieldTypeIDIndex = 0; fieldTypeIDIndex < nonAlternativeFieldTypeIDs.Count; ++fieldTypeIDIndex)
            {
                int fieldTypeID = nonAlternativeFieldTypeIDs[fieldTypeIDIndex];
                SetValue(domainElementID, fieldTypeID, GetValue(activePrototypeID, fieldTypeID));
            }
        }

        /// <summary>
        /// Builds the grouping key (alternative type ID, enumerated member type ID), where 0 means
        /// none. A field that is neither an IDomainElementField nor an IAlternativeField gets
        /// alternative type 0, which later maps to the RHMIModelingElement alias.
        /// </summary>
        private Pair GetFieldPair(IField field)
        {
            int enumeratedMemberTypeId = 0;
            int alternativeTypeId = 0;
            if (field is IDomainElementField)
                alternativeTypeId = ((IDomainElementField)field).AlternativeType.Id;
            else if (field is IAlternativeField)
                alternativeTypeId = ((IAlternativeField)field).AlternativeType.Id;
            if (field is IDomainField)
            {
                IFieldType fieldType = ((IDomainField)field).FieldType;
                if (fieldType.IsEnumeratedMemberField)
                    enumeratedMemberTypeId = fieldType.ParentEnumeratedTypeMember.Id;
            }
            return new Pair(alternativeTypeId, enumeratedMemberTypeId);
        }

        public override string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, bool addParametersClause)
        {
            HmIDCollection childDomainElementTypes = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
            childDomainElementTypes.Add(domainElementTypeID);
            StringBuilder sb = new StringBuilder();
            if (addParametersClause)
            {
                if (childDomainElementTypes.Count == 1)
                    sb.Append("PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit, [@DomainElementTypeID] Long;");
                else
                    sb.Append("PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit;");
            }
            sb.Append(SelectFilteredElementIDsQueryText(sortContextCollection, filterContextCollection, childDomainElementTypes));
            return sb.ToString();
        }

        /// <summary>
        /// A null sort or filter collection is replaced by an empty one, which takes UseSmartLabels
        /// from the other collection when that one was given. With neither sorts nor filters, a
        /// single basic query is returned. Otherwise sorts and filters are grouped by GetFieldPair,
        /// each group becomes its own basic subquery, and the subqueries are matched on ElementID.
        /// </summary>
        private string SelectFilteredElementIDsQueryText(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, HmIDCollection childDomainElementTypes)
        {
            StringBuilder sb = new StringBuilder();
            bool createdSorterAndFilter = false;
            if (sortContextCollection == null)
            {
                createdSorterAndFilter = true;
                sortContextCollection = new SortContextCollection();
                if (filterContextCollection != null)
                {
                    sortContextCollection.UseSmartLabels = filterContextCollection.UseSmartLabels;
                }
            }
            if (filterContextCollection == null)
            {
                filterContextCollection = new FilterContextCollection();
                if (!createdSorterAndFilter)
                {
                    filterContextCollection.UseSmartLabels = sortContextCollection.UseSmartLabels;
                }
            }
            if (sortContextCollection.Count == 0 && filterContextCollection.Count == 0)
            {
                sb.Append(SelectFilteredElementIDsQueryTextBasic(sortContextCollection, filterContextCollection));
                AddGlobalWhereQueryText(filterContextCollection, sb, true);
            }
            else
            {
                // Both maps are keyed by field pair. Each sort also creates an empty filter group
                // for its pair, so the filter map holds every pair in use and is the map
                // enumerated below.
                IDictionary pairFilterContextCollection = new Hashtable();
                IDictionary pairSortContextCollection = new Hashtable();

                for (int sortIndex = 0; sortIndex < sortContextCollection.Count; ++sortIndex)
                {
                    ISortContext sortContext = sortContextCollection[sortIndex];
                    IField field = sortContext.Field;
                    Pair fieldPair = GetFieldPair(field);
                    if (!pairFilterContextCollection.Contains(fieldPair))
                    {
                        FilterContextCollection fc = new FilterContextCollection();
                        fc.UseSmartLabels = filterContextCollection.UseSmartLabels;
                        pairFilterContextCollection.Add(fieldPair, fc);
                    }
                    if (!pairSortContextCollection.Contains(fieldPair))
                    {
                        SortContextCollection sc = new SortContextCollection();
                        sc.UseSmartLabels = sortContextCollection.UseSmartLabels;
                        pairSortContextCollection.Add(fieldPair, sc);
                    }
                    ((SortContextCollection)pairSortContextCollection[fieldPair]).Add(sortContext);
                }
                for (int filterIndex = 0; filterIndex < filterContextCollection.Count; ++filterIndex)
                {
                    IFilterContext filterContext = filterContextCollection[filterIndex];
                    IField field = filterContext.Field;
                    Pair fieldPair = GetFieldPair(field);
                    if (!pairFilterContextCollection.Contains(fieldPair))
                    {
                        FilterContextCollection fc = new FilterContextCollection();
                        fc.UseSmartLabels = filterContextCollection.UseSmartLabels;
                        pairFilterContextCollection.Add(fieldPair, fc);
                    }
                    ((FilterContextCollection)pairFilterContextCollection[fieldPair]).Add(filterContext);
                }
                
                // {0} stands for the first subquery alias and is replaced at the end, once that
                // alias is known.
                sb.Append("SELECT {0}.ElementID FROM ");

                // Hashtable enumeration order is not defined, so which group becomes the first
                // table depends on it. Each later alias is tied to the first with an ElementID
                // equality in sbAlt.
                string firstRecordAlternativeTableName = null;
                IDictionaryEnumerator enumerator = pairFilterContextCollection.GetEnumerator();
                StringBuilder sbAlt = new StringBuilder();
                while(enumerator.MoveNext())
                {
                    Pair fieldPair = (Pair)enumerator.Key;
                    int alternativeTypeID = (int)fieldPair.First;
                    int enumeratedMemberTypeID = (int)fieldPair.Second;
                    
                    string recordAlternativeTableName;
                    // Alias for each group: alternative type 0 gives RHMIModelingElement;
                    // otherwise the alias is R, then the type name, an underscore and the
                    // enumerated member ID, so type X with member 0 gives RX_0. AddSortQueryText
                    // uses the same naming, so ORDER BY can refer to these aliases.
                    if(alternativeTypeID == 0)
                        recordAlternativeTableName = "RHMIModelingElement";
                    else
                    {
                        string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
                        recordAlternativeTableName = string.Format(CultureInfo.InvariantCulture, "R{0}_{1}", alternativeTypeName, enumeratedMemberTypeID);
                    }
                    if (firstRecordAlternativeTableName == null)
                        firstRecordAlternativeTableName = recordAlternativeTableName;
                    else
                        sbAlt.Append(string.Format(CultureInfo.InvariantCulture, "{0}.ElementID = {1}.ElementID AND ", firstRecordAlternativeTableName, recordAlternativeTableName));

                    // A pair that appears only in filters has no sort group, so an empty one is
                    // made for its subquery.
                    SortContextCollection sc = (SortContextCollection)pairSortContextCollection[enumerator.Key];
                    if (sc == null)
                    {
                        sc = new SortContextCollection();
                        sc.UseSmartLabels = sortContextCollection.UseSmartLabels;
                    }
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "({0}) AS {1}, ",
                                            SelectFilteredElementIDsQueryTextBasic(sc, (FilterContextCollection)enumerator.Value),
                                            recordAlternativeTableName));
                }
                // Removes the ", " after the last subquery.
                if (pairFilterContextCollection.Count > 0)
                    sb.Remove(sb.Length - 2, 2);
                sb.Append(" ");
                if (sbAlt.Length > 0)
                {
                    // Removes the final "AND " and keeps the space before it. For aliases A, B and
                    // C the result is "WHERE A.ElementID = B.ElementID AND A.ElementID =
                    // C.ElementID ".
                    sbAlt.Remove(sbAlt.Length - 4, 4);
                    sb.Append(string.Format(CultureInfo.InvariantCulture,"WHERE {0} ", sbAlt.ToString()));
                }
                // true only when the WHERE above was written, which needs at least two groups.
                AddGlobalWhereQueryText(filterContextCollection, sb, (sbAlt.Length > 0));
                AddSortQueryText(sortContextCollection, sb);
                // Fills in the first alias for the placeholder in the SELECT.
                sb.Replace("{0}", firstRecordAlternativeTableName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Single-table form: the SELECT, then the nested FROM from AddFromClauseQueryText, then a
        /// WHERE with one AlternativeID condition for each record table the FROM joined.
        /// </summary>
        protected override string SelectFilteredElementIDsQueryTextBasic(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            HmIDCollection childDomainElementTypes = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
            childDomainElementTypes.Add(domainElementTypeID);
            StringBuilder sb = new StringBuilder();
            AddSelectClauseQueryText(filterContextCollection, sortContextCollection, sb);
            IDictionary recordAltTables = AddFromClauseQueryText(
                DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID),
                sortContextCollection, filterContextCollection, sb);
            AddWhereClauseQueryText(recordAltTables, filterContextCollection, sb, childDomainElementTypes);
            return sb.ToString();
        }
        /// <summary>
        /// Each sort is written against the alias its field pair maps to, the same naming as the
        /// subqueries above. The final two characters are trimmed to drop the separator after the
        /// last item.
        /// </summary>
        protected override void AddSortQueryText(SortContextCollection sortContextCollection, StringBuilder sb)
        {
            if (sortContextCollection != null && sortContextCollection.Count > 0)
            {
                sb.Append("ORDER BY ");
                for (int i = 0; i < sortContextCollection.Count; i++)
                {
                    ISortContext sortContext = sortContextCollection[i];
                    IField field = sortContext.Field;
                    Pair fieldPair = GetFieldPair(field);
                    int alternativeTypeID = (int)fieldPair.First;
                    int enumeratedMemberTypeID = (int)fieldPair.Second;

                    string alternativeTable;
                    if (alternativeTypeID == 0)
                        alternativeTable = "RHMIModelingElement";
                    else
                    {
                        string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
                        alternativeTable = string.Format(CultureInfo.InvariantCulture, "R{0}_{1}", alternativeTypeName, enumeratedMemberTypeID);
                    }

                    AddSortQueryTextBasic(sb, sortContext, alternativeTable, field, sortContextCollection.UseSmartLabels);
                }
                sb.Remove(sb.Length - 2, 2);
            }
        }
        /// <summary>
        /// This method exists to insert a record with the correct default value
        /// for the current element into altRecDataBroker.  altRecDatBroker must be for all
        /// of the alternative AlternativeDataBroker to insert a default record for elementID.
        /// </summary>
        /// <param name="altRecDataBroker">AlternativeRecordDataBroker that owns records</param>
        /// <param name="alternativeManagerDataBroker">AlternativeManagerDataBroker used to get hierarchy of the alternativeID that altRecDataBroker manages.</param>
        /// <param name="alternativeID">AlternativeID</param>
        /// <param name="elementID">DomainElementID to make the record default for.</param>
        private void InsertChildAlternativeRecords(IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int elementID)
        {
            // Depth first: each child record is inserted before the records of its own children,
            // so every alternative under alternativeID gets a record for the element. A leaf has
            // no child IDs, which ends the recursion.
            HmIDCollection childIDs = alternativeManagerDataBroker.ChildIDs(alternativeID);
            foreach(int childID in childIDs)
            {
                altRecDataBroker.InsertChildRecord(elementID, childID);
                InsertChildAlternativeRecords(altRecDataBroker, alternativeManagerDataBroker, childID, elementID);
            }
        }

        private void CopyChildAlternativeRecords(IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int fromElementID, int toElementID)
        {
            // Every descendant first gets a default child record on the target. Only those the
            // source holds locally are then made local on the target and copied; the rest stay as
            // inserted.
            InsertChildAlternativeRecords(altRecDataBroker, alternativeManagerDataBroker, alternativeID, toElementID);
            CopyChildAlternativeRecordsBasic(altRecDataBroker, alternativeManagerDataBroker, alternativeID, fromElementID, toElementID);
        }

        private void CopyChildAlternativeRecordsBasic(IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int fromElementID, int toElementID)
        {
            HmIDCollection childIDs = alternativeManagerDataBroker.ChildIDs(alternativeID);
            foreach (int childID in childIDs)
            {
                // The recursion goes on below non-local children too, so local records deeper in
                // the tree are still copied.
                if(altRecDataBroker.IsRecordLocal(fromElementID,childID))
                {
                    altRecDataBroker.MakeRecordLocal(toElementID, childID);
                    altRecDataBroker.CopyRecord(fromElementID, childID, toElementID, childID);
                }
                CopyChildAlternativeRecordsBasic(altRecDataBroker, alternativeManagerDataBroker, childID, fromElementID, toElementID);
            }
        }
        
        /// <summary>
        /// Lists elements in one data set, not deleted, whose record pointer row for the
        /// alternative has a row in the data table but none in the enumerated table. The LEFT JOIN
        /// tested with IsNull on the enumerated RecordID finds those gaps. The placeholders are
        /// filled with Replace, and the numbers are written with the invariant culture.
        /// </summary>
        public static string LazyInitializedRowsQueryText(int domainDataSetID, int alternativeID, string recordPointerTableName, string dataTableName, string enumeratedTable)
        {
            const string tableTemplate = "SELECT {0}.DomainElementID FROM HMIModelingElement " +
                                            "INNER JOIN (({1} LEFT JOIN {2} ON " +
                                            "{1}.RecordID = {2}.RecordID) INNER JOIN " +
                                            "{0} ON {1}.RecordID = {0}.RecordID) ON " +
                                            "HMIModelingElement.ElementID = {0}.DomainElementID WHERE " +
                                            "((IsNull({2}.RecordID)=True) AND ((HMIModelingElement.IsDeleted)=False) AND ((HMIModelingElement.DomainDataSetID)={3})) AND ({0}.AlternativeID = {4});";
            StringBuilder sb = new StringBuilder();
            sb.Append(tableTemplate);
            sb.Replace("{0}", recordPointerTableName);
            sb.Replace("{1}", dataTableName);
            sb.Replace("{2}", enumeratedTable);
            sb.Replace("{3}", domainDataSetID.ToString(CultureInfo.InvariantCulture));
            sb.Replace("{4}", alternativeID.ToString(CultureInfo.InvariantCulture));
            return sb.ToString();
        }
        protected static string SelectNonAlternativeValuesQueryText(string domainElementTypeName, string fieldTypeName)
        {
            if (domainElementTypeName == "HMIModelingElement")
            {
                return string.Format(CultureInfo.InvariantCulture,
                                     "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit, [@DomainElementTypeID] Long; " +
                                     "SELECT [{0}].ElementID AS ElementID, [{0}].[{1}] FROM [{0}] INNER JOIN HMIDomainElement ON [{0}].ElementID = HMIDomainElement.DomainElementID " +
                                     "WHERE HMIDomainElement.IsDeleted = [@IsDeleted] AND HMIDomainElement.DomainDataSetID = [@DomainDataSetID] AND HMIDomainElement.IsPrototype = [@IsPrototype] " +
                                     "AND HMIDomainElement.DomainElementTypeID = [@DomainElementTypeID]",
                                     domainElementTypeName, fieldTypeName);
            }
            return string.Format(CultureInfo.InvariantCulture,
                                 "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit, [@DomainElementTypeID] Long; " +
                                 "SELECT [{0}].DomainElementID AS ElementID, [{0}].[{1}] FROM [{0}] INNER JOIN HMIDomainElement ON [{0}].DomainElementID = HMIDomainElement.DomainElementID " +
                                 "WHERE IsDeleted = [@IsDeleted] AND DomainDataSetID = [@DomainDataSetID] AND IsPrototype = [@IsPrototype]",
                                 domainElementTypeName, fieldTypeName);
        }

        /// <summary>
        /// Returns a delayed HmIDCollection of all element IDs owned by the element manager.
        /// </summary>
        public virtual IHmIDDelayedCollection ElementIDDelayedCollection(int domainDataSetID)
        {
            DaoQueryDef query = SelectValuesQueryForFieldType("ElementID");
            AssignSelectElementIDsQueryParameters(domainDataSetID, query);
            // A dynaset is opened so it can be counted, then passed, still open, to
            // DaoDelayedHmIDCollection, which reads the IDs later. It is not closed here.
            DaoRecordset valuesRecordset = query.OpenRecordset(RecordsetType.OpenDynaset);
            int totalCount = 0;
            if(!valuesRecordset.EOF)
            {
                // In DAO, RecordCount reflects only the rows visited so far. The cursor is moved
                // to the end for the full count, then back to the start for the collection.
                valuesRecordset.MoveLast();
                totalCount = valuesRecordset.RecordCount;
                valuesRecordset.MoveFirst();
            }
            return new DaoDelayedHmIDCollection(valuesRecordset, totalCount);
        }

        protected override string SelectAllElementIDsQueryText
        {
            get
            {
                HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
                if (childIDs.Count == 0)
                {
                    return "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit, [@DomainElementTypeID] Long; " +
                           "SELECT DomainElementID AS ElementID, DomainElementID AS AttributeValue " + 
                           "FROM HMIDomainElement WHERE DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND IsPrototype=[@IsPrototype] AND DomainElementTypeID = [@DomainElementTypeID]";
                }
                // This point is reached only with at least one child ID, so there is always a
                // trailing ", " to remove.
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < childIDs.Count; i++)
                {
                    sb.Append(childIDs[i].ToString(CultureInfo.InvariantCulture));
                    sb.Append(", ");
                }
                sb.Remove(sb.Length - 2, 2);

                return string.Format(CultureInfo.InvariantCulture,
                                     "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit, [@DomainElementTypeID] Long; " +
                                     "SELECT DomainElementID AS ElementID, DomainElementID AS AttributeValue " + 
                                     "FROM HMIDomainElement WHERE DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND IsPrototype=[@IsPrototype] AND DomainElementTypeID IN ({0});",
                                     sb.ToString());
            }
        }

        /// <summary>
        /// Same child-ID pattern as SelectAllElementIDsQueryText, returning each element's Label
        /// from HMIModelingElement as AttributeValue.
        /// </summary>
        protected override string SelectAllLabelsQueryText
        {
            get
            {
                HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
                if (childIDs.Count == 0)
                {
                    return "PARAMETERS [@DomainElementTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; " +
                           "SELECT DomainElementID AS ElementID, Label AS AttributeValue FROM HMIModelingElement INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID " + 
                           "WHERE DomainElementTypeID=[@DomainElementTypeID] AND HMIDomainElement.DomainDataSetID=[@DomainDataSetID] AND HMIDomainElement.IsDeleted = [@IsDeleted] AND IsPrototype = [@IsPrototype];";
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < childIDs.Count; i++)
                {
                    sb.Append(childIDs[i].ToString(CultureInfo.InvariantCulture));
                    sb.Append(", ");    
                }
                sb.Remove(sb.Length - 2, 2);

                return string.Format(CultureInfo.InvariantCulture,
                                     "PARAMETERS [@DomainElementTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; " +
                                     "SELECT DomainElementID AS ElementID, Label AS AttributeValue FROM HMIModelingElement INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID " +
                                     "WHERE DomainElementTypeID IN ({0}) AND HMIDomainElement.DomainDataSetID=[@DomainDataSetID] AND HMIDomainElement.IsDeleted = [@IsDeleted] AND IsPrototype = [@IsPrototype];",
                                     sb.ToString());
            }
        }

        /// <summary>
        /// Same pattern for notes. The inner join from HMIModelingElementNotes leaves out elements
        /// that have no notes row.
        /// </summary>
        protected override string SelectAllNotesQueryText
        {
            get
            {
                HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
                if (childIDs.Count == 0)
                {
                    return "PARAMETERS [@DomainElementTypeID] Long, [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; " +
                           "SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue FROM HMIModelingElementNotes " +
                           "INNER JOIN HMIDomainElement ON HMIModelingElementNotes.ElementID = HMIDomainElement.DomainElementID " +
                           "WHERE HMIDomainElement.DomainElementTypeID=[@DomainElementTypeID] AND HMIDomainElement.DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND IsPrototype = [@IsPrototype];";
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < childIDs.Count; i++)
                {
                    sb.Append(childIDs[i].ToString(CultureInfo.InvariantCulture));
                    sb.Append(", ");
                }
                sb.Remove(sb.Length - 2, 2);

                return string.Format(CultureInfo.InvariantCulture,
                    "PARAMETERS [@DomainElementTypeID] Long, [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit, [@IsPrototype] Bit; " +
                    "SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue FROM HMIModelingElementNotes " +
                    "INNER JOIN HMIDomainElement ON HMIModelingElementNotes.ElementID = HMIDomainElement.DomainElementID " +
                    "WHERE HMIDomainElement.DomainElementTypeID IN ({0}) AND HMIDomainElement.DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND IsPrototype = [@IsPrototype];",
                    sb.ToString());
            }
        }

        /// <summary>
        /// Counts only this exact type, without its child types, unlike the select-all queries
        /// above.
        /// </summary>
        protected override string SelectElementCountQueryText
        {
            get
            {
                return "PARAMETERS [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit, [@IsPrototype] Bit, [@DomainElementTypeID] Long; " +
                        "SELECT COUNT(*) FROM HMIDomainElement WHERE DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted] AND IsPrototype=[@IsPrototype] AND DomainElementTypeID=[@DomainElementTypeID]";
            }
        }

        /// <summary>
        /// Same counting and hand-over as the other overload, but the IDs come from ElementIDsBasic
        /// with sorting and filtering applied.
        /// </summary>
        public IHmIDDelayedCollection ElementIDDelayedCollection(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
        {
            DaoRecordset valueRs = ElementIDsBasic(domainDataSetID, sortContextCollection, filterContextCollection, RecordsetType.OpenDynaset);
            int count;
            if (valueRs.EOF)
                count = 0;
            else
            {
                valueRs.MoveLast();
                count = valueRs.RecordCount;
                valueRs.MoveFirst();
            }

            return new DaoDelayedHmIDCollection(valueRs, count);
        }

        #region Static Methods

        /// <summary>
        /// Name shared with DropDomainElementTable: parent HMIDomainElement and table X give
        /// "HMIDomainElement_X_FK1".
        /// </summary>
        public static string GetDomainElementTypeForeignKeyName(string parentTableName, string tableName)
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 "{0}_{1}_FK1", parentTableName, tableName);
        }

        /// <summary>
        /// Creates a table whose only column is the DomainElementID primary key, then links it to
        /// the parent table's DomainElementID under the name above. The table is created first
        /// because the key refers to it.
        /// </summary>
        public static void CreateEmptyDomainElementTable(DaoDatabase database, string tableName, string parentTableName)
        {
            database.Execute(CreateTableCommandText(tableName));
            database.CreateForeignKey(
                GetDomainElementTypeForeignKeyName(parentTableName, tableName),
                parentTableName, "DomainElementID",
                tableName, "DomainElementID");
        }

        /// <summary>
        /// Builds the name GetDomainElementTypeForeignKeyName gives for parent HMIDomainElement, so
        /// it finds keys only under that parent. The relation is dropped before the table, and each
        /// step checks that its target exists, so a second call does nothing.
        /// </summary>
        public static void DropDomainElementTable(DaoDatabase database, string tableName)
        {
            string foreignKeyName = "HMIDomainElement" + "_" + tableName + "_" + "FK1";
            if (DaoDataBrokerBase.RelationExists(database, foreignKeyName))
            {
                database.DropForeignKey(foreignKeyName);
            }
            if (DaoDataBrokerBase.TableExists(database, tableName))
            {
                DaoDataBrokerBase.DropTable(database, tableName);
            }
        }

        /// <summary>
        /// For table X this gives "CREATE TABLE `X` (`DomainElementID` LONG NOT NULL, constraint
        /// `X_PK` primary key (`DomainElementID`) );", with backticks quoting the names for Jet.
        /// </summary>
        private static string CreateTableCommandText(string tableName)
        {
            StringBuilder createTableCommandText = new StringBuilder("CREATE TABLE `");
            createTableCommandText.Append(tableName);
            createTableCommandText.Append("` ");
            createTableCommandText.Append("(");
            createTableCommandText.Append("`DomainElementID` LONG NOT NULL, ");
            createTableCommandText.Append("constraint `");
            createTableCommandText.Append(tableName);
            createTableCommandText.Append("_PK` primary key (`DomainElementID`) ");
            createTableCommandText.Append(");");
            return createTableCommandText.ToString();
        }

        private static string DropTableCommandText(string tableName)
        {
            StringBuilder dropTableCommandText = new StringBuilder("DROP TABLE `");
            dropTableCommandText.Append(tableName);
            dropTableCommandText.Append("`;");
            return dropTableCommandText.ToString();
        }

        /// <summary>
        /// Jet needs each join after the first wrapped in its own parentheses. The text therefore
        /// opens with "((", and each data table later inserts "(" at mainInnerJoinPos. The
        /// element's type table, HMIModelingElement and its notes are joined only when a sort or
        /// filter field needs them. The return value maps each joined record table to its
        /// alternative ID, for the WHERE clause.
        /// </summary>
        private static IDictionary AddFromClauseQueryText(string domainElementTypeName, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, StringBuilder sb)
        {
            sb.Append("FROM ((HMIDomainElement ");

            bool joinNotes = false, joinLabel = false, joinGIS = false, joinModelingElement = false;
            for (int sortIndex = 0; sortIndex < sortContextCollection.Count; ++sortIndex)
            {
                IField field = sortContextCollection[sortIndex].Field;
                if (field.Name == "Notes")
                    joinNotes = true;
                else if (field.Name == "Label")
                    joinLabel = true;
                else if (field.Name == "HMIModelingElementGISIDsCount")
                {
                    joinGIS = true;
                }
                if (field is IModelingElementField && ((IModelingElementField)field).SupportedModelingElementType == Syrofen.Domain.ModelingElementType.DomainElement)
                    joinModelingElement = true;
            }
            // When sorts have set all three name flags, the filters are skipped, and with them the
            // filter check for joinModelingElement.
            if (!joinNotes || !joinLabel || !joinGIS)
            {
                for (int filterIndex = 0; filterIndex < filterContextCollection.Count; ++filterIndex)
                {
                    IField field = filterContextCollection[filterIndex].Field;
                    if (field.Name == "Notes")
                        joinNotes = true;
                    else if (field.Name == "Label")
                        joinLabel = true;
                    else if (field.Name == "HMIModelingElementGISIDsCount")
                    {
                        joinGIS = true;
                    }
                    if (field is IModelingElementField && ((IModelingElementField)field).SupportedModelingElementType == Syrofen.Domain.ModelingElementType.DomainElement)
                        joinModelingElement = true;
                }
            }
            // Joins this type's table for modeling-element fields of domain elements, closing one
            // of the two opening parentheses.
            if (joinModelingElement)
                sb.Append(string.Format(CultureInfo.InvariantCulture, "INNER JOIN [{0}] ON [{0}].DomainElementID = HMIDomainElement.DomainElementID) ", domainElementTypeName));

            // Notes use a LEFT JOIN so elements without a notes row are kept; label and GIS fields
            // come from HMIModelingElement. When none is needed, a bare "INNER JOIN " is left for
            // the data tables.
            if (joinNotes && !joinLabel && !joinGIS)
                sb.Append("LEFT JOIN HMIModelingElementNotes ON HMIDomainElement.DomainElementID = HMIModelingElementNotes.ElementID) ");
            else if (((joinLabel) || ( joinGIS)) && !joinNotes)
                sb.Append("INNER JOIN HMIModelingElement ON HMIDomainElement.DomainElementID = HMIModelingElement.ElementID) ");
            else if (((joinLabel) || (joinGIS)) && joinNotes)
                sb.Append("INNER JOIN (HMIModelingElement LEFT JOIN HMIModelingElementNotes ON HMIModelingElement.ElementID = HMIModelingElementNotes.ElementID) ON HMIDomainElement.DomainElementID = HMIModelingElement.ElementID) ");
            else
                sb.Append("INNER JOIN ");

            IDictionary tableSet = new Hashtable();
            IDictionary recordAltTables = new Hashtable();
            // Insert point for the "(" each new data table adds, placed right after the join
            // keyword and ahead of every table joined later.
            int mainInnerJoinPos = sb.Length;
            string mainTable = null;
            if (sortContextCollection != null)
            {
                for (int sortIndex = 0; sortIndex < sortContextCollection.Count; ++sortIndex)
                {
                    IDomainElementField field = sortContextCollection[sortIndex].Field as IDomainElementField;
                    AddFromClauseDataTableText(tableSet, recordAltTables, sortContextCollection[sortIndex].AlternativeID,
                        field, domainElementTypeName, sb, mainInnerJoinPos);
                    // The first record table added becomes mainTable, the table HMIDomainElement
                    // is joined to by DomainElementID at the end.
                    if (mainTable == null && recordAltTables.Count == 1)
                    {
                        IDictionaryEnumerator enumerator = recordAltTables.GetEnumerator();
                        enumerator.MoveNext();
                        mainTable = (string)enumerator.Key;
                    }
                }
            }
            if (filterContextCollection != null)
            {
                for (int filterIndex = 0; filterIndex < filterContextCollection.Count; ++filterIndex)
                {
                    IDomainElementField field = filterContextCollection[filterIndex].Field as IDomainElementField;
                    AddFromClauseDataTableText(tableSet, recordAltTables, filterContextCollection[filterIndex].AlternativeID,
                        field, domainElementTypeName, sb, mainInnerJoinPos);
                    if (mainTable == null && recordAltTables.Count == 1)
                    {
                        IDictionaryEnumerator enumerator = recordAltTables.GetEnumerator();
                        enumerator.MoveNext();
                        mainTable = (string)enumerator.Key;
                    }
                }
            }
            // Closes the FROM clause. With no data tables and no flags, "FROM ((HMIDomainElement
            // INNER JOIN " loses its last 11 characters and gains ")" and then ") ", giving "FROM
            // ((HMIDomainElement )) ". With one data table D on record table R, the tail becomes
            // "([D] INNER JOIN [R] ON [D].RecordID = [R].RecordID)  ON
            // HMIDomainElement.DomainElementID = [R].DomainElementID) ) ".
            if (sb.ToString(sb.Length - 11, 11) == "INNER JOIN ")
            {
                sb.Remove(sb.Length - 11, 11);
                if (mainTable != null)
                    sb.Append(string.Format(CultureInfo.InvariantCulture, " ON HMIDomainElement.DomainElementID = [{0}].DomainElementID) ", mainTable));
                else
                    sb.Append(")");
            }
            else if (sb.ToString(sb.Length - 12, 12) == "INNER JOIN (" && mainTable != null)
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0}) ON HMIDomainElement.DomainElementID = [{0}].DomainElementID) ", mainTable));
            else
                sb.Append(")");
            // Otherwise one of the join texts above closes the second opening parenthesis; when
            // none was written, it is closed here.
            if (!joinNotes && !joinLabel && !joinModelingElement && !joinGIS)
                sb.Append(") ");

            return recordAltTables;
        }

        /// <summary>
        /// A field that is not an IDomainElementField arrives as null and adds nothing. An
        /// alternative ID of 0 on an alternative field is replaced by that field's active
        /// alternative.
        /// </summary>
        public static void AddFromClauseDataTableText(IDictionary tableSet, IDictionary recordAlternativeTables, int alternativeID, IDomainElementField field, string domainElementTypeName, StringBuilder sb, int mainInnerJoinPos)
        {
            if (field != null)
            {
                if (alternativeID == 0 && field is IAlternativeField)
                    alternativeID = ((IAlternativeField)field).ActiveAlternativeID;

                AddFromClauseDataTableText(tableSet, recordAlternativeTables, alternativeID, field.AlternativeType.Name, field.TableName,
                    field.OwnerDomainElementType.Name, domainElementTypeName, sb, mainInnerJoinPos);
            }
        }

        /// <summary>
        /// tableSet holds the data tables already joined, so a second sort or filter on the same
        /// table adds no text. Each new data table inserts one "(" at mainInnerJoinPos. The first
        /// data table on a record table joins it and stores that field's alternative ID; later data
        /// tables on the same record table join to it by RecordID. A data table that is its own
        /// record table adds only the "(".
        /// </summary>
        public static void AddFromClauseDataTableText(IDictionary tableSet, IDictionary recordAlternativeTables, int alternativeID, string alternativeTypeName, string fieldTableName, string fieldDomainElementTypeName, string domainElementTypeName, StringBuilder sb, int mainInnerJoinPos)
        {
            string dataTableName = fieldTableName;
            if (tableSet[dataTableName] == null)
            {
                string recordAlternativeTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(fieldDomainElementTypeName, alternativeTypeName);
                sb.Insert(mainInnerJoinPos, "(");
                if (recordAlternativeTables[recordAlternativeTableName] == null)
                {
                    recordAlternativeTables[recordAlternativeTableName] = alternativeID;
                    if (recordAlternativeTableName != dataTableName)
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "[{0}] INNER JOIN [{1}] ON [{0}].RecordID = [{1}].RecordID) INNER JOIN ", dataTableName, recordAlternativeTableName));
                }
                else
                {
                    // Fewer than five characters after the insert point means that only
                    // parentheses follow the join keyword so far. The '(' among the last five
                    // characters are counted and closed after the ON, keeping the nesting
                    // balanced.
                    if (mainInnerJoinPos > sb.Length - 5)
                    {
                        if (recordAlternativeTableName != dataTableName)
                        {
                            int parensCount = 0;
                            for (int index = sb.Length - 5; index < sb.Length; ++index)
                            {
                                if (sb[index] == '(')
                                    ++parensCount;
                            }
                            sb.Append(string.Format(CultureInfo.InvariantCulture, "[{0}] INNER JOIN [{1}] ON [{0}].RecordID = [{1}].RecordID{2} INNER JOIN ", dataTableName, recordAlternativeTableName, new string(')', parensCount)));
                        }
                    }
                    else
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "[{0}] ON [{0}].RecordID = [{1}].RecordID) INNER JOIN ", dataTableName, recordAlternativeTableName));
                }
            }
            tableSet[dataTableName] = true;
        }

        /// <summary>
        /// The fixed conditions come first: data set parameter, not deleted, prototype parameter.
        /// The type is matched by the parameter when there are no child types (count 1), otherwise
        /// by a literal list, so {7, 9, 3} gives "IN (7,9,3) ". Each joined record table then adds
        /// "AND [R].AlternativeID = n" with its stored ID, and GetFilteredWhereClause adds the
        /// filters last, keyed on DomainElementID.
        /// </summary>
        private static void AddWhereClauseQueryText(IDictionary recordAlternativeMap, FilterContextCollection filterContextCollection, StringBuilder sb, HmIDCollection childDomainElementTypes)
        {
            sb.Append("WHERE HMIDomainElement.DomainDataSetID=[@DomainDataSetID] AND HMIDomainElement.IsDeleted = False AND IsPrototype=[@IsPrototype] AND ");
            
            if (childDomainElementTypes.Count > 1)
            {
                sb.Append("HMIDomainElement.DomainElementTypeID IN (");
                for (int childDomainElementTypeIdIndex = 0; childDomainElementTypeIdIndex < childDomainElementTypes.Count; ++childDomainElementTypeIdIndex)
                {
                    sb.Append(childDomainElementTypes[childDomainElementTypeIdIndex].ToString());
                    sb.Append(",");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") ");
            }
            else
                sb.Append("HMIDomainElement.DomainElementTypeID = [@DomainElementTypeID] ");
            IDictionaryEnumerator enumerator = recordAlternativeMap.GetEnumerator();
            while (enumerator.MoveNext())
                sb.Append(string.Format(CultureInfo.InvariantCulture, "AND [{0}].AlternativeID = {1} ", enumerator.Key, enumerator.Value));

            sb.Append(DaoDataLibrary.GetFilteredWhereClause(filterContextCollection, "DomainElementID"));
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Opened on first access and kept open until Dispose. Add and Copy append a row here at
        /// every level of the type chain.
        /// </summary>
        private DaoRecordset DomainElementManagerTable
        {
            get
            {
                if (domainElementManagerTable == null)
                    domainElementManagerTable = OpenTable(TableName);
                return domainElementManagerTable;
            }
        }

        /// <summary>
        /// Opened lazily on HMIDomainElement in the same way; Seek on it positions on an element by
        /// ID.
        /// </summary>
        protected DaoRecordset DomainElementTable
        {
            get
            {
                if (domainElementTable == null)
                    domainElementTable = OpenTable("HMIDomainElement");
                return domainElementTable;
            }
        }

        #endregion  //Private Properties
        /// <summary>
        /// Static, so one value is shared by every broker; when it is set, CachedCount returns the
        /// base count directly.
        /// </summary>
        private static bool m_disableChangelist152733;
        public static bool DisableChangelist152733 { set { m_disableChangelist152733 = value; } }

        /// <summary>
        /// Runs in a transaction that is rolled back, with the exception rethrown, on any failure.
        /// For a root type (parent 0), the base class creates the element, the active prototype's
        /// notes are copied and the HMIDomainElement row is written. For a derived type, the parent
        /// broker's Add creates the rows up the chain. Each level then adds its type-table row and
        /// alternative records.
        /// </summary>
        public override int Add(string label, int domainDataSetID, int classID)
        {
            Database.BeginTrans();
            try
            {
                int newElementID;
                if (DomainElementTypeParentID == 0)
                {
                    newElementID = base.Add(label, domainDataSetID, classID);
                    int activePrototypeId = DataConnection.PrototypeDomainElementManagerDataBroker(DomainElementTypeID).GetActivePrototypeID(DomainElementTypeID);
                    // A notes row is copied only when a prototype is active (ID not 0) and has
                    // notes; Seek followed by NoMatch tells the two cases apart.
                    if (activePrototypeId != 0)
                    {
                        ModelingElementNotesTable.Seek(activePrototypeId);
                        if (!ModelingElementNotesTable.NoMatch)
                        {
                            string ProtNotes = (string)ModelingElementNotesTable.GetFieldValue("Notes");
                            ModelingElementNotesTable.AddNew();
                            ModelingElementNotesTable.SetFieldValue("ElementID", newElementID);
                            ModelingElementNotesTable.SetFieldValue("Notes", ProtNotes);
                            ModelingElementNotesTable.Update();
                        }
                    }
                    DomainElementTable.AddNew();
                    DomainElementTable.SetFieldValue("DomainElementID", newElementID);
                    DomainElementTable.SetFieldValue("DomainElementTypeID", DomainElementTypeID);
                    DomainElementTable.SetFieldValue("IsPrototype", PrototypeValue);
                    DomainElementTable.SetFieldValue("DomainDataSetID", domainDataSetID);
                    DomainElementTable.Update();
                }
                else
                {
                    //Set the active prototype id in base class Element Type.
                    DataConnection.PrototypeDomainElementManagerDataBroker(DomainElementTypeParentID).SetActivePrototypeID(DomainElementTypeParentID,
                        DataConnection.PrototypeDomainElementManagerDataBroker(DomainElementTypeID).GetActivePrototypeID(DomainElementTypeID));
                    // Because the parent type's active prototype was set to this type's just
                    // before, the parent level's prototype lookup returns the same prototype.
                    newElementID = ParentManagerDataBroker.Add(label, domainDataSetID, classID);
                    // The parent level wrote the HMIDomainElement row with its own type ID. This
                    // level seeks the row and overwrites the type, and since each level does this
                    // on the way back, the last write leaves the most derived type.
                    DomainElementTable.Seek(newElementID);
                    DomainElementTable.Edit();
                    DomainElementTable.SetFieldValue("DomainElementTypeID", DomainElementTypeID);
                    DomainElementTable.Update();
                }
                DomainElementManagerTable.AddNew();
                DomainElementManagerTable.SetFieldValue("DomainElementID", newElementID);
                DomainElementManagerTable.Update();
                // Each level creates alternative records for its own type ID.
                CreateAlternativeRecords(newElementID, domainDataSetID, DomainElementTypeID);
                Database.CommitTrans();
                return newElementID;
            }
            catch (Exception ex)
            {
                Database.RollbackTrans();
                throw ex;
            }
        }

        /// <summary>
        /// Same structure as Add. The source row's type, prototype flag and data set are read
        /// before base.Copy, and the copy keeps the source's type ID. For a root type, the
        /// HMIDomainElement row is written only when the source's prototype flag equals this
        /// broker's PrototypeValue.
        /// </summary>
        public override int Copy(int id, int typeID)
        {
            Database.BeginTrans();
            try
            {
                DomainElementTable.Seek(id);
                int newElementID;
                int domainElementTypeId = (int)DomainElementTable.GetFieldValue("DomainElementTypeID");
                bool prototype = (bool)DomainElementTable.GetFieldValue("IsPrototype");
                // Kept as object so the field's value is written back unchanged.
                object domainDataSetID = DomainElementTable.GetFieldValue("DomainDataSetID");
                if (DomainElementTypeParentID == 0)
                {
                    newElementID = base.Copy(id, typeID);
                    if (prototype == PrototypeValue)
                    {
                        DomainElementTable.AddNew();
                        DomainElementTable.SetFieldValue("DomainElementID", newElementID);
                        DomainElementTable.SetFieldValue("DomainElementTypeID", domainElementTypeId);
                        DomainElementTable.SetFieldValue("IsPrototype", PrototypeValue);
                        DomainElementTable.SetFieldValue("DomainDataSetID", domainDataSetID);
                        DomainElementTable.Update();
                    }
                }
                else
                {
                    newElementID = ParentManagerDataBroker.Copy(id, typeID);
                }
                DomainElementManagerTable.AddNew();
                DomainElementManagerTable.SetFieldValue("DomainElementID", newElementID);
                DomainElementManagerTable.Update();
                // The data set for the alternative copy is looked up from the source ID.
                CopyAlternativeRecords(id, newElementID, DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(id), DomainElementTypeID);
                Database.CommitTrans();
                return newElementID;
            }
            catch (Exception ex)
            {
                Database.RollbackTrans();
                throw ex;
            }
        }

        /// <summary>
        /// Soft delete: after the base succeeds, only IsDeleted is set and the row stays, which is
        /// what lets Restore bring it back.
        /// </summary>
        public override bool Delete(int id, int typeID)
        {
            if (base.Delete(id, typeID))
            {
                DomainElementTable.Seek(id);
                DomainElementTable.Edit();
                DomainElementTable.SetFieldValue("IsDeleted", true);
                DomainElementTable.Update();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears IsDeleted, then adds any alternative records the element lacks for the
        /// alternatives currently in its data set.
        /// </summary>
        public override bool Restore(int id, int typeID)
        {
            if (base.Restore(id, typeID))
            {
                DomainElementTable.Seek(id);
                DomainElementTable.Edit();
                DomainElementTable.SetFieldValue("IsDeleted", false);
                DomainElementTable.Update();
                VerifyAndFixAlternativeRecords(id, typeID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears IsDeleted with literal IN lists, in batches. Each pass cuts the builder back to
        /// the fixed prefix and takes IDs from startIndex up to, but not including, startIndex +
        /// MAX_IDS_IN_QUERY + 1, then moves ahead by MAX_IDS_IN_QUERY. With a limit of 2 and five
        /// IDs the lists are (1st,2nd,3rd), (3rd,4th,5th) and (5th); an ID that appears twice is
        /// set to False twice. Empty input runs no UPDATE.
        /// </summary>
        public override bool Restore(HmIDCollection ids, int typeID)
        {
            if (base.Restore(ids, typeID))
            {
                //Update the rest of them manually!
                string sqlCommand = "UPDATE HMIDomainElement SET IsDeleted = False WHERE DomainElementID IN (";
                StringBuilder builder = new StringBuilder(ids.Count * 3);
                builder.Append(sqlCommand);
                int startIndex = 0;
                while (startIndex < ids.Count)
                {
                    builder.Remove(sqlCommand.Length, builder.Length - sqlCommand.Length);
                    for (int i = startIndex; (i < Math.Min(ids.Count, startIndex + (DaoAlternativeRecordDataBrokerBase.MAX_IDS_IN_QUERY + 1))); ++i)
                    {
                        builder.Append(ids[i].ToString());
                        builder.Append(",");
                    }
                    builder.Remove(builder.Length - 1, 1);
                    builder.Append(");");
                    Database.Execute(builder.ToString());
                    startIndex += DaoAlternativeRecordDataBrokerBase.MAX_IDS_IN_QUERY;
                }

                BatchVerifyAndFixAlternativeRecords(ids, typeID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Seeks the element's HMIDomainElement row. An element whose prototype flag differs from
        /// this broker's raises InvalidOperationException instead of returning a type.
        /// </summary>
        public int GetDomainElementTypeID(int domainElementID)
        {
            DomainElementTable.Seek(domainElementID);
            if ((bool)DomainElementTable.GetFieldValue("IsPrototype") != PrototypeValue)
            {
                throw new InvalidOperationException();
            }
            return (int)DomainElementTable.GetFieldValue("DomainElementTypeID");
        }

        /// <summary>
        /// Makes the same prototype-flag check, but a mismatch returns without changing anything.
        /// </summary>
        public void SetDomainElementTypeID(int domainElementID, int domainElementTypeID)
        {
            DomainElementTable.Seek(domainElementID);
            if ((bool)DomainElementTable.GetFieldValue("IsPrototype") != PrototypeValue)
                return;
            DomainElementTable.Edit();
            DomainElementTable.SetFieldValue("DomainElementTypeID", domainElementTypeID);
            DomainElementTable.Update();
        }

        /// <summary>
        /// With child types, the result adds up the base counts of only those IDs from ChildIDs
        /// that have no children themselves; this type's own count and intermediate types are left
        /// out. If ChildIDs returns 5 and 6, and 5 has children while 6 has none, the result is
        /// base.CachedCount for 6 alone. With no child types, or with the static flag set, the base
        /// count is returned.
        /// </summary>
        public override int CachedCount(int domainDataSetID, int elementTypeID)
        {
            if (m_disableChangelist152733)
                return base.CachedCount(domainDataSetID, elementTypeID);


            HmIDCollection elemChildrenIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(elementTypeID, true);
            if (elemChildrenIDs.Count == 0)
                return base.CachedCount(domainDataSetID, elementTypeID);
            int count = 0;
            for (int i = 0; i < elemChildrenIDs.Count; ++i)
            {
                if (DataConnection.DomainElementTypeDataBroker.ChildIDs(elemChildrenIDs[i], false).Count <= 0)
                    count += base.CachedCount(domainDataSetID, elemChildrenIDs[i]);
            }
            return count;
        }
    }
    #endregion

}
