/*
 * Stores and maintains alternatives of one alternative type in DAO tables. Each alternative gets a
 * row in HMIAlternative (parent link, type, data set, deleted flag) and a row in a type-specific
 * table, on top of what the base manager writes. Adding or copying an alternative also creates one
 * record per supported domain or prototype element through per-element-type record brokers, plus a
 * system record when the type defines system record fields. Parent links form a tree whose roots
 * have a null ParentID, and re-parenting either makes records local or redirects them inside one
 * transaction. Tables and query definitions open lazily and are closed in Dispose, and base and
 * child ID lists are cached only while the data set broker reports a Load bulk operation.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
    /// <summary>
    /// Each instance is bound to the single alternative type given to its constructor, and its
    /// queries and record-broker lookups are selected by that type ID.
    /// </summary>
    public class DaoAlternativeManagerDataBroker : DaoTreeElementManagerDataBrokerBase, IAlternativeManagerDataBroker
    {
        #region Constants

        /// <summary>
        /// Reads one alternative's ParentID; a null result means the alternative is a root, or
        /// base, alternative.
        /// </summary>
        private const string SelectParentIDQueryText =
            @"PARAMETERS [@AlternativeID] Long;
            SELECT ParentID FROM HMIAlternative WHERE AlternativeID=[@AlternativeID];";

        /// <summary>
        /// Lists root alternatives of the bound type in one data set, leaving out soft-deleted
        /// rows; BaseIDs binds both parameters before each run.
        /// </summary>
        private const string SelectBaseIDsQueryText =
            @"PARAMETERS [@DomainDataSetID] Long, [@AlternativeTypeID] Long;
            SELECT AlternativeID FROM HMIAlternative WHERE HMIAlternative.ParentID Is NULL AND DomainDataSetID=[@DomainDataSetID] AND HMIAlternative.AlternativeTypeID=[@AlternativeTypeID] AND IsDeleted = False;";

        /// <summary>
        /// Lists root alternatives of a type across all data sets, joined to HMIModelingElement so
        /// that only alternatives with a modeling element row are returned.
        /// </summary>
        private const string SelectBaseAlternativeIDsQueryText =
            @"PARAMETERS [@AlternativeTypeID] Long;
            SELECT AlternativeID FROM HMIModelingElement INNER JOIN " +
            "HMIAlternative ON HMIModelingElement.ElementID=HMIAlternative.AlternativeID WHERE " +
            "HMIAlternative.ParentID IS NULL AND " +
            "HMIAlternative.AlternativeTypeID=[@AlternativeTypeID];";

        /// <summary>
        /// Lists scenario IDs linked to an alternative through HMIScenarioAlternative, joined to
        /// HMIScenario and limited to rows where IsDeleted is false; GetReferencedScenarioIDs runs
        /// it.
        /// </summary>
        private const string ReferencedScenarioIDsQueryText =
            @"PARAMETERS [@AlternativeID] Long;
             SELECT HMIScenarioAlternative.ScenarioID FROM HMIScenario INNER " +
            "JOIN HMIScenarioAlternative ON HMIScenario.ScenarioID = HMIScenarioAlternative.ScenarioID WHERE " +
            "HMIScenarioAlternative.AlternativeID = [@AlternativeID] AND IsDeleted = False;";

        private const string UpdateAlternativeTypeIDQueryText =
            @"PARAMETERS [@AlternativeID] Long;
            UPDATE HMIAlternative SET AlternativeTypeID=@AlternativeTypeID WHERE AlternativeID=[@AlternativeID];";

        /// <summary>
        /// Counts the non-deleted direct children of one parent; ChildCount reads the single
        /// COUNT(*) column.
        /// </summary>
        private const string SelectChildCountQueryText =
            @"PARAMETERS [@ParentID] Long;
            SELECT COUNT(*) FROM HMIAlternative WHERE HMIAlternative.ParentID=[@ParentID] AND IsDeleted = False;";

        #endregion

        //////////////////////////////////////////
        // PUBLIC METHODS

        #region Overrides

        public override Int32 Add(String label, Int32 domainDataSetID, Int32 typeID)
        {
            // Int32.MinValue is the sentinel for "no parent", so this override always creates a
            // root alternative.
            return Add(label, domainDataSetID, typeID, Int32.MinValue);
        }

        /// <summary>
        /// The base class adds the shared element row and returns the new ID, then the
        /// HMIAlternative and type-specific rows are written, then records are created. Example: if
        /// two supported element types have 3 and 2 elements (domain plus prototype) in the data
        /// set, 5 records are inserted, all as child records when a parent is given and all as base
        /// records otherwise.
        /// </summary>
        public Int32 Add(String label, Int32 domainDataSetID, Int32 typeID, Int32 alternativeParentId)
        {
            // Any value other than Int32.MinValue, including 0, is taken as a parent ID.
            Boolean alternativeHasParent = (alternativeParentId != Int32.MinValue);

            if (alternativeHasParent)
            {
                // A new child changes its parent's child list, so the ChildIDs cache is dropped
                // rather than left stale.
                childIDsDic = null;
            }

            // The ID comes from the base class and is reused as the key of both rows written
            // below, so this call must come first.
            Int32 alternativeID = base.Add(label, domainDataSetID, typeID);

            AlternativeTable.AddNew();
            AlternativeTable.SetFieldValue("AlternativeID", alternativeID);
            // Root alternatives store DBNull in ParentID, which is what BaseIDs and GetParentID
            // test for.
            AlternativeTable.SetFieldValue("ParentID", (alternativeHasParent ? alternativeParentId : DBNull.Value));
            // The type column is filled from the type this broker was constructed with; the typeID
            // argument only goes to the base Add.
            AlternativeTable.SetFieldValue("AlternativeTypeID", AlternativeTypeID);
            AlternativeTable.SetFieldValue("DomainDataSetID", domainDataSetID);
            AlternativeTable.Update();

            AlternativeSpecificTable.AddNew();
            AlternativeSpecificTable.SetFieldValue("AlternativeID", alternativeID);
            AlternativeSpecificTable.Update();

            // For every element type the alternative type supports, each existing element in the
            // data set gets a record in the new alternative.
            HmIDCollection modelingElementTypeIDs = DataConnection.AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(AlternativeTypeID);

            for (Int32 i = 0; i < modelingElementTypeIDs.Count; i++)
            {
                Int32 modelingElementTypeID = modelingElementTypeIDs[i];

                HmIDCollection elementIDs = DataConnection.DomainElementManagerDataBroker(modelingElementTypeID).ElementIDs(domainDataSetID);
                // Prototype element IDs are appended to the same list, so both kinds get records;
                // if the list is empty, the inner loop is skipped for that type.
                elementIDs.AddRange(DataConnection.PrototypeDomainElementManagerDataBroker(modelingElementTypeID).ElementIDs(domainDataSetID));
                // One record broker per alternative-type and element-type pair, fetched once per
                // element type and reused for all of its elements.
                IAlternativeRecordDataBroker db = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, modelingElementTypeID);

                for (Int32 u = 0; u < elementIDs.Count; u++)
                {
                    Int32 elementID = elementIDs[u];

                    // Alternatives with a parent get child records and roots get base records; the
                    // broker decides what each kind holds.
                    if (alternativeHasParent)
                    {
                        db.InsertChildRecord(elementID, alternativeID);
                    }
                    else
                    {
                        db.InsertBaseRecord(elementID, alternativeID);
                    }
                }
            }

            // System records are kept per alternative, not per element, and are only created when
            // the alternative type defines at least one system record field type.
            if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
            {
                if (alternativeHasParent)
                {
                    DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID).InsertChildRecord(alternativeID);
                }
                else
                {
                    DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID).InsertBaseRecord(alternativeID);
                }
            }

            return alternativeID;
        }


        /// <summary>
        /// The base class copies the shared element data and returns the new ID. The source's
        /// HMIAlternative row is then written again under that ID with the same parent, type and
        /// data set, so the copy becomes a sibling of the source.
        /// </summary>
        public override Int32 Copy(Int32 id, Int32 elementTypeID)
        {
            Int32 newElementID = base.Copy(id, elementTypeID);

            // Seek positions the table on the source row, and the three values must be read before
            // AddNew moves to a new record.
            AlternativeTable.Seek(id);
            object parentID = AlternativeTable.GetFieldValue("ParentID");
            object domainDataSetID = AlternativeTable.GetFieldValue("DomainDataSetID");
            object modelingElementTypeID = AlternativeTable.GetFieldValue("AlternativeTypeID");

            AlternativeTable.AddNew();
            AlternativeTable.SetFieldValue("AlternativeID", newElementID);
            AlternativeTable.SetFieldValue("ParentID", parentID);
            AlternativeTable.SetFieldValue("AlternativeTypeID", modelingElementTypeID);
            AlternativeTable.SetFieldValue("DomainDataSetID", domainDataSetID);
            AlternativeTable.Update();

            AlternativeSpecificTable.AddNew();
            AlternativeSpecificTable.SetFieldValue("AlternativeID", newElementID);
            AlternativeSpecificTable.Update();

            int domainDataSetIDInt = (int)domainDataSetID;
            // A copy of a child alternative is itself a child, since ParentID was copied
            // unchanged.
            Boolean alternativeIsChild = (parentID != System.DBNull.Value);
            HmIDCollection modelingElementTypeIDs = DataConnection.AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(AlternativeTypeID);

            for (Int32 i = 0; i < modelingElementTypeIDs.Count; i++)
            {
                Int32 modelingElementTypeIDInt = modelingElementTypeIDs[i];

                HmIDCollection elementIDs = DataConnection.DomainElementManagerDataBroker(modelingElementTypeIDInt).ElementIDs(domainDataSetIDInt);
                elementIDs.AddRange(DataConnection.PrototypeDomainElementManagerDataBroker(modelingElementTypeIDInt).ElementIDs(domainDataSetIDInt));
                IAlternativeRecordDataBroker dataBroker = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, modelingElementTypeIDInt);

                for (Int32 u = 0; u < elementIDs.Count; u++)
                {
                    Int32 elementID = elementIDs[u];

                    if (alternativeIsChild)
                    {
                        dataBroker.InsertChildRecord(elementID, newElementID);

                        // A child copy's record is made local and filled from the source only when
                        // the source's record for this element is local; otherwise it stays a
                        // plain child record like those Add creates.
                        if (dataBroker.IsRecordLocal(elementID, id))
                        {
                            dataBroker.MakeRecordLocal(elementID, newElementID, false);
                            // Copies the same element's record from the source alternative id to
                            // the new alternative, with the same two flags as the base branch.
                            dataBroker.CopyRecord(elementID, id, elementID, newElementID, true, false);
                        }
                    }
                    else
                    {
                        // Base copies always copy every record's values from the source after
                        // inserting them.
                        dataBroker.InsertBaseRecord(elementID, newElementID);
                        dataBroker.CopyRecord(elementID, id, elementID, newElementID, true, false);
                    }
                }
            }

            // The system record follows the same rule as the per-element records: always copied
            // for base copies, and for child copies only when the source's system record is local.
            if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
            {
                ISystemAlternativeRecordDataBroker dataBroker = DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID);

                if (alternativeIsChild)
                {
                    dataBroker.InsertChildRecord(newElementID);

                    if (dataBroker.IsRecordLocal(id))
                    {
                        dataBroker.MakeRecordLocal(newElementID);
                        dataBroker.CopyRecord(id, newElementID);
                    }
                }
                else
                {
                    dataBroker.InsertBaseRecord(newElementID);
                    dataBroker.CopyRecord(id, newElementID);
                }
            }

            return newElementID;
        }


        /// <summary>
        /// Soft delete: IsDeleted is set only after the base class reports success, so a failed
        /// base delete leaves the HMIAlternative row untouched and returns false. Queries here that
        /// filter on IsDeleted then stop returning the alternative.
        /// </summary>
        public override Boolean Delete(int id, int typeID)
        {
            if (base.Delete(id, typeID))
            {
                AlternativeTable.Seek(id);
                AlternativeTable.Edit();
                AlternativeTable.SetFieldValue("IsDeleted", true);
                AlternativeTable.Update();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of Delete: IsDeleted is cleared only when the base restore succeeds.
        /// </summary>
        public override Boolean Restore(int id, int typeID)
        {
            if (base.Restore(id, typeID))
            {
                AlternativeTable.Seek(id);
                AlternativeTable.Edit();
                AlternativeTable.SetFieldValue("IsDeleted", false);
                AlternativeTable.Update();

                return true;
            }

            return false;
        }


        /// <summary>
        /// Moves an alternative in the tree. A parentID of 0 makes it a root: each per-element
        /// record and the system record it does not already hold locally is made local, then
        /// ParentID is set to null. Any other parentID redirects the records of every supported
        /// element type to the new parent and stores that parent.
        /// </summary>
        public override void SetParentID(Int32 elementID, Int32 parentID)
        {
            AlternativeTable.Seek(elementID);

            try
            {
                Database.BeginTrans();

                // Edit is entered before the record-broker calls and Update only after them, so
                // the HMIAlternative row is written once, at the end, inside the transaction.
                AlternativeTable.Edit();

                // 0 is the value GetParentID returns for a root, so passing it back makes the
                // alternative a root.
                if (parentID == 0)
                {
                    HmIDCollection modelingElementTypeIDs = DataConnection.AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(AlternativeTypeID);

                    for (Int32 i = 0; i < modelingElementTypeIDs.Count; i++)
                    {
                        int modElementTypeID = modelingElementTypeIDs[i];

                        IAlternativeRecordDataBroker dataBroker = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, modElementTypeID);
                        // Both domain elements and prototype elements are visited here, and
                        // the data set is looked up from the alternative itself.
                        HmIDCollection elementIDs = DataConnection.DomainElementManagerDataBroker(modElementTypeID).ElementIDs(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(elementID));
                        elementIDs.AddRange(DataConnection.PrototypeDomainElementManagerDataBroker(modElementTypeID).ElementIDs(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(elementID)));

                        for (Int32 u = 0; u < elementIDs.Count; u++)
                        {
                            Int32 elementIDInt = elementIDs[u];

                            // Only records that are not yet local are converted, so records that
                            // are already local are left as they are.
                            if (!dataBroker.IsRecordLocal(elementIDInt, elementID))
                            {
                                dataBroker.MakeRecordLocal(elementIDInt, elementID);
                            }
                        }
                    }

                    if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
                    {
                        ISystemAlternativeRecordDataBroker dataBroker = DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID);

                        if (!dataBroker.IsRecordLocal(elementID))
                        {
                            dataBroker.MakeRecordLocal(elementID);
                        }
                    }

                    AlternativeTable.SetFieldValue("ParentID", DBNull.Value);
                }
                else
                {
                    HmIDCollection modelingElementTypeIDs = DataConnection.AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(AlternativeTypeID);

                    for (int i = 0; i < modelingElementTypeIDs.Count; i++)
                    {
                        int modElementTypeID = modelingElementTypeIDs[i];
                        IAlternativeRecordDataBroker dataBroker = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, modElementTypeID);
                        // Redirection is done once per element type, with no per-element loop and
                        // no system record step in this branch.
                        dataBroker.RedirectRecords(elementID, parentID);
                    }

                    AlternativeTable.SetFieldValue("ParentID", parentID);
                }

                AlternativeTable.Update();

                Database.CommitTrans();
            }
            catch (System.Exception exp)
            {
                // On any exception the transaction is rolled back and the exception is rethrown to
                // the caller.
                Database.RollbackTrans();
                throw exp;
            }
        }
        
        /// <summary>
        /// Returns 0 for a root alternative whose ParentID is null, matching the 0 that SetParentID
        /// accepts for making a root.
        /// </summary>
        public override Int32 GetParentID(Int32 elementID)
        {
            AlternativeTable.Seek(elementID);
            Object parentID = AlternativeTable.GetFieldValue("ParentID");

            if (parentID == DBNull.Value)
            {
                return 0;
            }

            return (Int32)parentID;
        }


        /// <summary>
        /// Caching depends on the data set broker's bulk operation state. In Load state the first
        /// result is stored and later calls return it directly; the cache holds one list and is not
        /// keyed by domainDataSetID. In None state the cache is discarded, and any other state
        /// neither reads nor writes it.
        /// </summary>
        public override HmIDCollection BaseIDs(Int32 domainDataSetID)
        {
            BulkOperationType operationType = DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState;

            if (operationType == BulkOperationType.Load)
            {
                if (cachedBaseIDs != null) return cachedBaseIDs;
            }

            SelectBaseIDsQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
            SelectBaseIDsQuery.SetParameterValue("[@AlternativeTypeID]", AlternativeTypeID);

            HmIDCollection result = new HmIDCollection();

            using (DaoRecordset rs = SelectBaseIDsQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
                rs.BulkLoadData(result);
            }

            if (operationType == BulkOperationType.None)
            {
                // This is to ensure that when we exit a full scan mode we flush our cached data.
                if (cachedBaseIDs != null) cachedBaseIDs = null;
            }
            else if (operationType == BulkOperationType.Load)
            {
                cachedBaseIDs = result;
            }

            return result;
        }

        /// <summary>
        /// Uses the same caching scheme as BaseIDs, but keyed by parent ID. Example: during Load,
        /// ChildIDs(7) runs the query once and stores the list under 7, and a second ChildIDs(7)
        /// returns that same collection object without querying.
        /// </summary>
        public override HmIDCollection ChildIDs(Int32 elementID)
        {
            BulkOperationType operationType = DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState;

            if (operationType == BulkOperationType.Load)
            {
                if (childIDsDic != null && childIDsDic.Contains(elementID))
                {
                    return (HmIDCollection)childIDsDic[elementID];
                }
            }

            // IsDeleted is bound to false so that only live children are listed, matching what
            // ChildCount counts.
            SelectChildIDsQuery.SetParameterValue("[@IsDeleted]", false);
            SelectChildIDsQuery.SetParameterValue("[@ParentID]", elementID);

            HmIDCollection result = new HmIDCollection();

            using (DaoRecordset rs = SelectChildIDsQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
                rs.BulkLoadData(result);
            }

            if (operationType == BulkOperationType.None)
            {
                // This is to ensure that when we exit a full scan mode we flush our cached data.
                if (childIDsDic != null) childIDsDic = null;
            }
            else if (operationType == BulkOperationType.Load)
            {
                // The dictionary is created on the first store, since Add and Dispose set it to
                // null.
                if (childIDsDic == null)
                {
                    childIDsDic = new HmIDToObjectHashtable();
                }

                childIDsDic[elementID] = result;
            }


            return result;
        }

        /// <summary>
        /// No caching here. COUNT(*) always yields one row, so field 0 is read directly, and a
        /// parent with no children gives 0.
        /// </summary>
        public override Int32 ChildCount(Int32 elementID)
        {
            SelectChildCountQuery.SetParameterValue("[@ParentID]", elementID);

            using (DaoRecordset rs = SelectChildCountQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
                return rs.GetInt32FieldValue(0);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the type column of one alternative straight through the HMIAlternative table;
        /// this broker's own type and existing records are not touched.
        /// </summary>
        public virtual void SetAlternativeTypeID(int alternativeID, int alternativeTypeID)
        {
            AlternativeTable.Seek(alternativeID);
            AlternativeTable.Edit();
            AlternativeTable.SetFieldValue("AlternativeTypeID", alternativeTypeID);
            AlternativeTable.Update();
        }


        /// <summary>
        /// Reads the stored type of any alternative, which may differ from the type this broker was
        /// constructed for.
        /// </summary>
        public virtual int GetAlternativeTypeID(int alternativeID)
        {
            AlternativeTable.Seek(alternativeID);

            return (int)AlternativeTable.GetFieldValue("AlternativeTypeID");
        }


        /// <summary>
        /// An alternative used by no scenario yields an empty collection.
        /// </summary>
        public HmIDCollection GetReferencedScenarioIDs(int alternativeID)
        {
            ReferencedScenarioIDsQuery.SetParameterValue("[@AlternativeID]", alternativeID);
            HmIDCollection result = new HmIDCollection();

            using (DaoRecordset rs = ReferencedScenarioIDsQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
                rs.BulkLoadData(result);
            }

            return result;
        }

        #endregion

        //////////////////////////////////////////
        // SEMI-PUBLIC METHODS

        #region Constructor

        public DaoAlternativeManagerDataBroker(IDaoDataConnection dataConnection, Int32 alternativeTypeID) 
            : base(dataConnection)
        {
            // The type is fixed for the broker's lifetime and read through the AlternativeTypeID
            // property.
            this.alternativeTypeID = alternativeTypeID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Opened on first access and reused by every method above until Dispose closes it; callers
        /// position it with Seek or AddNew before reading or writing.
        /// </summary>
        protected DaoRecordset AlternativeTable
        {
            get
            {
                if (alternativeTable == null)
                {
                    alternativeTable = OpenTable("HMIAlternative");
                }

                return alternativeTable;
            }
        }

        protected DaoRecordset AlternativeSpecificTable
        {
            get
            {
                if (alternativeSpecificTable == null)
                {
                    // The table name is the name the alternative type broker reports for this
                    // broker's type, so each alternative type keeps its specific data in its own
                    // table.
                    String tableName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
                    alternativeSpecificTable = OpenTable(tableName);
                }

                return alternativeSpecificTable;
            }
        }

        #endregion

        #region Fields

        private readonly Int32 alternativeTypeID;

        private DaoRecordset alternativeTable = null;
        private DaoRecordset alternativeSpecificTable = null;

        private DaoQueryDef referencedScenarioIDsQuery;
        private DaoQueryDef selectBaseIDsQuery;
        private DaoQueryDef selectChildIDsQuery;
        private DaoQueryDef selectChildCountQuery;
        private DaoQueryDef selectBaseAlternativeIDsQuery;
        private DaoQueryDef updateAlternativeTypeIDQuery;
        private DaoQueryDef selectAlternativeTypeIDQuery;

        /// <summary>
        /// Holds the base-ID list only while a Load bulk operation runs; null means nothing is
        /// cached.
        /// </summary>
        private HmIDCollection cachedBaseIDs = null;
        /// <summary>
        /// Maps parent ID to child-ID list for ChildIDs; null means nothing is cached, and Add
        /// resets it when a child is added.
        /// </summary>
        private IHmIDToObjectDictionary childIDsDic;

        #endregion

        #region Methods

        #region Implementation

        /// <summary>
        /// The base class is disposed first. Each lazily opened table and query definition is then
        /// closed and its field nulled, so the lazy properties would open a new one on a later
        /// access.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);

            if (alternativeTable != null)
            {
                alternativeTable.Close();
                alternativeTable = null;
            }

            if (selectBaseIDsQuery != null)
            {
                selectBaseIDsQuery.Close();
                selectBaseIDsQuery = null;
            }

            if (selectChildIDsQuery != null)
            {
                selectChildIDsQuery.Close();
                selectChildIDsQuery = null;
            }

            if (selectChildCountQuery != null)
            {
                selectChildCountQuery.Close();
                selectChildCountQuery = null;
            }

            if (selectBaseAlternativeIDsQuery != null)
            {
                selectBaseAlternativeIDsQuery.Close();
                selectBaseAlternativeIDsQuery = null;
            }

            if (updateAlternativeTypeIDQuery != null)
            {
                updateAlternativeTypeIDQuery.Close();
                updateAlternativeTypeIDQuery = null;
            }

            if (selectAlternativeTypeIDQuery != null)
            {
                selectAlternativeTypeIDQuery.Close();
                selectAlternativeTypeIDQuery = null;
            }

            if (alternativeSpecificTable != null)
            {
                alternativeSpecificTable.Close();
                alternativeSpecificTable = null;
            }

            if (referencedScenarioIDsQuery != null)
            {
                referencedScenarioIDsQuery.Close();
                referencedScenarioIDsQuery = null;
            }

            this.childIDsDic = null;
        }

        /// <summary>
        /// Adds the type filter and a false IsDeleted to the parameters the base class binds, so
        /// shared value queries only see live alternatives of this type.
        /// </summary>
        protected override void AssignGetValuesQueryParameters(Int32 domainDataSetID, DaoQueryDef command)
        {
            base.AssignGetValuesQueryParameters(domainDataSetID, command);

            command.SetParameterValue("[@AlternativeTypeID]", AlternativeTypeID);
            command.SetParameterValue("[@IsDeleted]", false);
        }

        /// <summary>
        /// Adds the alternative type filter to the parameters the base class binds for element-ID
        /// queries.
        /// </summary>
        protected override void AssignSelectElementIDsQueryParameters(Int32 domainDataSetID, DaoQueryDef command)
        {
            base.AssignSelectElementIDsQueryParameters(domainDataSetID, command);
            command.SetParameterValue("[@AlternativeTypeID]", AlternativeTypeID);
        }

        /// <summary>
        /// Adds the alternative type filter to the parameters the base class binds for the
        /// element-count query.
        /// </summary>
        protected override void AssignSelectElementCountQueryParameters(Int32 domainDataSetID, DaoQueryDef command)
        {
            base.AssignSelectElementCountQueryParameters(domainDataSetID, command);
            command.SetParameterValue("[@AlternativeTypeID]", AlternativeTypeID);
        }

        /// <summary>
        /// The base class identifies elements by this type ID, which for alternatives is the
        /// alternative type itself.
        /// </summary>
        protected override Int32 ElementTypeID
        {
            get
            {
                return AlternativeTypeID;
            }
        }

        protected override ModelingElementType ModelingElementTypeImpl
        {
            get
            {
                return Syrofen.Domain.ModelingElementType.Alternative;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Because the property is virtual, an override changes the type used by every query
        /// parameter, table name and record-broker lookup in this class, since none of them read
        /// the field directly.
        /// </summary>
        protected virtual Int32 AlternativeTypeID
        {
            get
            {
                return alternativeTypeID;
            }
        }

        /// <summary>
        /// Each query definition is built once from its text and reused, with parameters rebound
        /// before every run.
        /// </summary>
        protected DaoQueryDef SelectBaseIDsQuery
        {
            get
            {
                if (selectBaseIDsQuery == null)
                {
                    selectBaseIDsQuery = NewQuery(SelectBaseIDsQueryText);
                }

                return selectBaseIDsQuery;
            }
        }

        protected DaoQueryDef SelectChildIDsQuery
        {
            get
            {
                if (selectChildIDsQuery == null)
                {
                    selectChildIDsQuery = NewQuery(SelectChildIDsQueryText);
                }

                return selectChildIDsQuery;
            }
        }

        protected DaoQueryDef SelectBaseAlternativeIDsQuery
        {
            get
            {
                if (selectBaseAlternativeIDsQuery == null)
                {
                    selectBaseAlternativeIDsQuery = NewQuery(SelectBaseAlternativeIDsQueryText);
                }

                return selectBaseAlternativeIDsQuery;
            }
        }

        protected DaoQueryDef UpdateAlternativeTypeIDQuery
        {
            get
            {
                if (updateAlternativeTypeIDQuery == null)
                {
                    updateAlternativeTypeIDQuery = NewQuery(UpdateAlternativeTypeIDQueryText);
                }

                return updateAlternativeTypeIDQuery;
            }
        }

        protected DaoQueryDef SelectChildCountQuery
        {
            get
            {
                if (selectChildCountQuery == null)
                {
                    selectChildCountQuery = NewQuery(SelectChildCountQueryText);
                }

                return selectChildCountQuery;
            }
        }

        protected DaoQueryDef ReferencedScenarioIDsQuery
        {
            get
            {
                if (referencedScenarioIDsQuery == null)
                {
                    referencedScenarioIDsQuery = NewQuery(ReferencedScenarioIDsQueryText);
                }

                return referencedScenarioIDsQuery;
            }
        }

        /// <summary>
        /// Takes IsDeleted as a parameter rather than a literal; ChildIDs always binds it to false.
        /// </summary>
        protected override String SelectChildIDsQueryText
        {
            get
            {
                return @"PARAMETERS [@ParentID] Long, [@IsDeleted] Bit;
                SELECT AlternativeID FROM HMIAlternative WHERE IsDeleted = [@IsDeleted] AND ParentID=[@ParentID];";
            }
        }

        /// <summary>
        /// The alternative ID is returned both as the element ID and as the attribute value.
        /// </summary>
        protected override String SelectAllElementIDsQueryText
        {
            get
            {
                return @"PARAMETERS [@AlternativeTypeID] Long, [@DomainDataSetID] Long, 
                [@ElementType] Long, [@IsDeleted] Bit;
                SELECT AlternativeID AS ElementID, AlternativeID AS AttributeValue FROM HMIAlternative WHERE AlternativeTypeID=[@AlternativeTypeID] 
                AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted];";
            }
        }

        /// <summary>
        /// Labels come from HMIModelingElement, matched to alternatives by ID and filtered by type,
        /// data set and deletion flag.
        /// </summary>
        protected override String SelectAllLabelsQueryText
        {
            get
            {
                return @"PARAMETERS [@AlternativeTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit;
                SELECT ElementID, Label AS AttributeValue FROM HMIModelingElement INNER JOIN
				HMIAlternative ON HMIModelingElement.ElementID = HMIAlternative.AlternativeID WHERE
                AlternativeTypeID=[@AlternativeTypeID] AND HMIAlternative.DomainDataSetID=[@DomainDataSetID] AND HMIAlternative.IsDeleted = [@IsDeleted];";
            }
        }

        /// <summary>
        /// Notes are joined the same way from HMIModelingElementNotes; being an inner join,
        /// alternatives without a notes row are absent from the result.
        /// </summary>
        protected override String SelectAllNotesQueryText
        {
            get
            {
                return @"PARAMETERS [@AlternativeTypeID] Long, [@DomainDataSetID] Long, [@ElementType] Long, [@IsDeleted] Bit;
                SELECT HMIModelingElementNotes.ElementID, Notes AS AttributeValue FROM HMIModelingElementNotes INNER JOIN
                HMIAlternative ON HMIModelingElementNotes.ElementID = HMIAlternative.AlternativeID WHERE HMIAlternative.AlternativeTypeID=[@AlternativeTypeID]
                AND HMIAlternative.DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted];";
            }
        }

        /// <summary>
        /// Counts alternatives of this type in a data set with the given deletion flag; the
        /// parameter order differs from the other queries, which is harmless since values are bound
        /// by name.
        /// </summary>
        protected override String SelectElementCountQueryText
        {
            get
            {
                return
                @"PARAMETERS [@ElementType] Long, [@DomainDataSetID] Long, [@IsDeleted] Bit, [@AlternativeTypeID] Long; SELECT COUNT(*) FROM
                HMIAlternative WHERE AlternativeTypeID=[@AlternativeTypeID] AND DomainDataSetID=[@DomainDataSetID] AND IsDeleted = [@IsDeleted];";
            }
        }

        #endregion

        #endregion
    }
}
