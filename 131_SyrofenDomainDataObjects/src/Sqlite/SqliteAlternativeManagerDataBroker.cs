/*
 * Keeps alternatives of a single alternative type in the HMIAlternative table, next to the common
 * modeling-element rows that the base class manages, as a parent/child tree with a stored Level
 * column. Add and Copy first call the base class for the element id, then write the HMIAlternative
 * row, then create per-element records through the record brokers for every domain and prototype
 * element of the data set, plus system-field records when the type defines any. SetParentID moves
 * records between an alternative and its parent and then rewrites Level down the subtree through
 * ChildIDs. cachedBaseIDs and childIDsDic are filled only while a Load bulk operation is running
 * and are dropped once a query runs with no bulk operation. The ancestor-chain cache is memoized
 * per alternative and is cleared only in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.SQLite;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Every query, insert and generated SQL here is limited to the alternative type given to the
    /// constructor, so one instance serves one alternative type.
    /// </summary>
    public class SqliteAlternativeManagerDataBroker : SqliteTreeElementManagerDataBrokerBase, IAlternativeManagerDataBroker, ISqliteAlternativeManagerDataBroker
    {
        #region Fields (4)

        /// <summary>
        /// Fixed at construction and read through the virtual AlternativeTypeID property, which
        /// becomes the ElementTypeID the base class uses.
        /// </summary>
        private readonly int alternativeTypeID;
        /// <summary>
        /// Result of the last BaseIDs query made during a Load bulk operation; it is not keyed by
        /// data set.
        /// </summary>
        private HmIDCollection cachedBaseIDs;
        /// <summary>
        /// Child id lists keyed by parent alternative id, filled only during a Load bulk operation;
        /// Add sets it to null whenever a child alternative is created.
        /// </summary>
        private Dictionary<int, HmIDCollection> childIDsDic;
        /// <summary>
        /// Maps an alternative id to its chain of ancestors, starting with itself; created on first
        /// use by AlternativeParentIDsCache.
        /// </summary>
        private Dictionary<int, HmIDCollection> alternativeParentIDsCache;

        #endregion Fields

        #region Constructors (1)

        public SqliteAlternativeManagerDataBroker(ISqliteDataConnection dataConnection, int alternativeTypeID)
            : base(dataConnection)
        {
            this.alternativeTypeID = alternativeTypeID;
        }

        #endregion Constructors

        #region Properties (5)

        /// <summary>
        /// Lets Count and ElementIDs filter on the alternative type instead of on a generic element
        /// type.
        /// </summary>
        protected override int ElementTypeID
        {
            get { return AlternativeTypeID; }
        }
        protected override ModelingElementType ModelingElementTypeImpl
        {
            get { return Syrofen.Domain.ModelingElementType.Alternative; }
        }
        /// <summary>
        /// Virtual, so derived brokers can redirect every type-scoped query and insert in this
        /// class.
        /// </summary>
        protected virtual int AlternativeTypeID
        {
            get { return alternativeTypeID; }
        }
        protected override string MainModelingElementTypeTableName
        {
            get { return "HMIAlternative"; }
        }
        /// <summary>
        /// Lazily creates the dictionary, so GetAlternativeParentIDs still works after Dispose has
        /// set the field to null.
        /// </summary>
        Dictionary<int, HmIDCollection> AlternativeParentIDsCache
        {
            get
            {
                if (alternativeParentIDsCache == null)
                {
                    alternativeParentIDsCache = new Dictionary<int, HmIDCollection>();
                }

                return alternativeParentIDsCache;
            }
        }


        #endregion Properties

        #region Methods (21)

        // Public Methods (15) 

        public int Add(string label, int domainDataSetID, int typeID, int alternativeParentId)
        {
            // int.MinValue is the sentinel for "no parent"; the two-argument Add passes it to
            // create a top-level alternative.
            bool hasParent = (alternativeParentId != int.MinValue);

            // The base class creates the shared modeling-element row, and its returned id is
            // reused as AlternativeID.
            int id = base.Add(label, domainDataSetID, typeID);

            // Top-level alternatives have level 1, and each ancestor adds one. Example: the parent
            // P is top-level, so the loop runs once and gives level 2. If P's parent is Q and Q is
            // top-level, the loop runs twice and gives level 3.
            int level = 1;
            if (hasParent)
            {
                // A new child makes any cached child list for its parent out of date, so the whole
                // bulk-load child cache is dropped.
                childIDsDic = null;

                int currentParentID = alternativeParentId;
                do
                {
                    level++;
                    // GetParentID returns 0 for a NULL ParentID, which ends the walk at the
                    // top-level ancestor.
                    currentParentID = GetParentID(currentParentID);
                } while (currentParentID != 0);
            }

            // Values are formatted into the SQL text with the invariant culture; the parent column
            // gets the literal NULL for a top-level alternative.
            using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
                @"INSERT INTO HMIAlternative (AlternativeID, ParentID, AlternativeTypeID, DomainDataSetID, Level) " +
                @"VALUES ({0}, {1}, {2}, {3}, {4})", id, hasParent ? alternativeParentId : "NULL", AlternativeTypeID, domainDataSetID, level)))
            {
                // Exactly one row must be inserted, otherwise the add fails with
                // ArgumentException.
                if (1 != command.ExecuteNonQuery())
                    throw new ArgumentException();

                DomainElementChangeLogger.WriteAlternativeAdd(id, alternativeParentId, typeID, hasParent);
            }

            IAlternativeRecordDataBroker record;
            int modelElementID;

            //Add new record to our alternative children
            HmIDCollection alternativeChildTypes = DataConnection.AlternativeTypeDataBroker
              .SupportedDomainElementTypeIDs(AlternativeTypeID);

            // Loop through all the domain modeler object types managed by this alternative type
            for (int i = 0; i < alternativeChildTypes.Count; i++)
            {
                int alternativeChildType = alternativeChildTypes[i];

                // Both regular and prototype elements of the data set need a record under the new
                // alternative, so the two id lists are joined.
                HmIDCollection domainElementIds = (DataConnection.DomainElementManagerDataBroker(alternativeChildType)).ElementIDs(domainDataSetID);
                domainElementIds.AddRange((DataConnection.PrototypeDomainElementManagerDataBroker(alternativeChildType)).ElementIDs(domainDataSetID));

                record = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, alternativeChildType);
                for (int j = 0; j < domainElementIds.Count; j++)
                {
                    modelElementID = domainElementIds[j];
                    // A child alternative gets child records that can defer to its parent, while a
                    // top-level alternative gets full base records.
                    if (hasParent)
                    {
                        record.InsertChildRecord(modelElementID, id);
                    }
                    else
                    {
                        record.InsertBaseRecord(modelElementID, id);
                    }
                }
            }

            //Check if alternative type contains system fields
            if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
            {
                // System-field records are created only when the alternative type defines at least
                // one system field, with the same child or base split as above.
                if (hasParent)
                {
                    DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID).InsertChildRecord(id);
                }
                else
                {
                    DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID).InsertBaseRecord(id);
                }
            }

            return id;
        }
        public override int Add(string label, int domainDataSetID, int typeID)
        {
            // Delegates with the no-parent sentinel, so this overload always creates a top-level
            // alternative.
            return Add(label, domainDataSetID, typeID, int.MinValue);
        }

        public override int Copy(int id, int elementTypeID)
        {
            // The base class duplicates the shared element row and returns the new id.
            int newId = base.Copy(id, elementTypeID);

            // Copies ParentID, type, data set and Level from the source row, so the copy sits
            // beside the source under the same parent and at the same level.
            using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
                @"INSERT INTO HMIAlternative (AlternativeID, ParentID, AlternativeTypeID, DomainDataSetID, Level) " +
                @"SELECT {0}, ParentID, AlternativeTypeID, DomainDataSetID, Level FROM HMIAlternative WHERE AlternativeID = {1};", newId, id)))
            {
                if (1 != command.ExecuteNonQuery())
                    throw new ArgumentException();

                // The logged parent is the source's parent, which is also the copy's parent.
                DomainElementChangeLogger.WriteAlternativeDuplicated(newId, elementTypeID, GetParentID(id));
            }

            // The data set is read from the source id; the copy belongs to the same one.
            int domainDataSetId = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(id);

            // GetParentID maps a NULL parent to 0, so this is false for a top-level source.
            bool hasParent = (GetParentID(id) != 0);

            IAlternativeRecordDataBroker record;
            int alternativeChildType;
            int modelElementID;

            /*Add new record to our alternative children*/
            HmIDCollection alternativeChildTypes = DataConnection.AlternativeTypeDataBroker
              .SupportedDomainElementTypeIDs(AlternativeTypeID);

            // Loop through all the domain modeler object types managed by this alternative type
            for (int i = 0; i < alternativeChildTypes.Count; i++)
            {
                alternativeChildType = alternativeChildTypes[i];

                HmIDCollection domainElementIds = (DataConnection.DomainElementManagerDataBroker(alternativeChildType)).ElementIDs(domainDataSetId);
                domainElementIds.AddRange((DataConnection.PrototypeDomainElementManagerDataBroker(alternativeChildType)).ElementIDs(domainDataSetId));

                record = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, alternativeChildType);
                for (int j = 0; j < domainElementIds.Count; j++)
                {
                    modelElementID = domainElementIds[j];

                    // A child copy first gets a default child record and then takes over only the
                    // values the source held locally, so values the source inherited stay
                    // inherited in the copy.
                    if (hasParent)
                    {
                        record.InsertChildRecord(modelElementID, newId);
                        if (record.IsRecordLocal(modelElementID, id))
                        {
                            record.CopyRecord(modelElementID, id, modelElementID, newId, true, false);
                        }
                    }
                    else
                    {
                        // A top-level source has full records, so every element's record is copied
                        // to the new alternative.
                        record.CopyRecord(modelElementID, id, modelElementID, newId, true, false);
                    }
                }
            }

            //Check if alternative type contains system fields
            if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
            {
                ISystemAlternativeRecordDataBroker systemAlternativeRecord = DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID);
                if (hasParent)
                {
                    // System records follow the same rule: a child copy takes only local values,
                    // and a top-level copy gets a base record that is then filled from the source.
                    systemAlternativeRecord.InsertChildRecord(newId);
                    if (systemAlternativeRecord.IsRecordLocal(id))
                    {
                        systemAlternativeRecord.CopyRecord(id, newId);
                    }
                }
                else
                {
                    systemAlternativeRecord.InsertBaseRecord(newId);
                    systemAlternativeRecord.CopyRecord(id, newId);
                }
            }

            return newId;
        }

        public override int Count(int domainDataSetID)
        {
            SQLiteCommand command;
            // The prepared command is cached under this key; parameters are added only when it is
            // first created, and their values are set again on each call.
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.Count",
              @"SELECT COUNT(*) FROM HMIAlternative WHERE DomainDataSetID = @DomainDataSetID AND " + 
              @"IsDeleted = @IsDeleted AND AlternativeTypeID = @AlternativeTypeID;", out command))
            {
                AddParameter(command, "@DomainDataSetID", DbType.Int32);
                AddParameter(command, "@IsDeleted", DbType.Boolean);
                AddParameter(command, "@AlternativeTypeID", DbType.Int32);
            }

            command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
            command.Parameters["@IsDeleted"].Value = false;
            command.Parameters["@AlternativeTypeID"].Value = ElementTypeID;

            int? count = null;
            // Throws ArgumentException when the query yields no integer, so callers never get a
            // null count.
            if (!command.ExecuteInt32(ref count)) { throw new ArgumentException(); }
            return count.Value;
        }

        public override bool Delete(int id, int typeID)
        {
            // Soft delete: the HMIAlternative row is flagged only when the base class has already
            // deleted the shared element row, and the row is never removed.
            if (base.Delete(id, typeID))
            {
                using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
                @"UPDATE HMIAlternative SET IsDeleted = {0} WHERE AlternativeID = {1};",
                SqliteLibrary.TrueKeyword, id)))
                {
                    bool result = (1 == command.ExecuteNonQuery());

                    if (result)
                    {
                        // Logging is skipped only when the current context is Guid.Empty; a null
                        // context still logs the delete.
                        Guid? context = DomainElementChangeLogger.CurrentContext;
                        if (context == null || context != Guid.Empty)
                        {
                            DomainElementChangeLogger.WriteAlternativeDelete(id, typeID);
                        }
                    }

                    return result;
                }
            }
            else
            {
                return false;
            }
        }

        public override bool Restore(int id, int typeID)
        {
            // Mirrors Delete: the IsDeleted flag is cleared only after the base restore succeeds,
            // and the restore is logged only when one row changed.
            if (base.Restore(id, typeID))
            {
                using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
                @"UPDATE HMIAlternative SET IsDeleted = {0} WHERE AlternativeID = {1};",
                SqliteLibrary.FalseKeyword, id)))
                {
                    bool result = (1 == command.ExecuteNonQuery());

                    if (result)
                    {
                        DomainElementChangeLogger.WriteAlternativeRestore(id, typeID);
                    }

                    return result;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the ids of non-deleted alternatives of this type in the data set, whether
        /// top-level or child.
        /// </summary>
        public override HmIDCollection ElementIDs(int domainDataSetID)
        {
            SQLiteCommand command;
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.ElementIDs",
              @"SELECT AlternativeID FROM HMIAlternative WHERE DomainDataSetID = @DomainDataSetID AND IsDeleted = @IsDeleted AND AlternativeTypeID = @AlternativeTypeID;", out command))
            {
                AddParameter(command, "@DomainDataSetID", DbType.Int32);
                AddParameter(command, "@IsDeleted", DbType.Boolean);
                AddParameter(command, "@AlternativeTypeID", DbType.Int32);
            }

            command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
            command.Parameters["@IsDeleted"].Value = false;
            command.Parameters["@AlternativeTypeID"].Value = ElementTypeID;

            return SqliteLibrary.GetHmIDCollection(command);
        }

        public override void SetParentID(int elementID, int parentID)
        {
            // Stays 0 for a promotion, so the promoted alternative's level is rewritten to 1 at
            // the end.
            int parentLevel = 0;

            if (parentID == 0)
            {
                //Alternative is promoted to be a top level alternative
                //Move all records from parent to alternative being promoted

                HmIDCollection alternativeChildTypes = DataConnection.AlternativeTypeDataBroker
                  .SupportedDomainElementTypeIDs(AlternativeTypeID);
                for (int i = 0; i < alternativeChildTypes.Count; i++)
                {
                    IAlternativeRecordDataBroker record = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, alternativeChildTypes[i]);
                    HmIDCollection elements = (DataConnection.DomainElementManagerDataBroker(alternativeChildTypes[i])
                      .ElementIDs(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(elementID)));
                    elements.AddRange((DataConnection.PrototypeDomainElementManagerDataBroker(alternativeChildTypes[i])).ElementIDs(DataConnection.DomainDataSetDataBroker.GetDomainDataSetID(elementID)));
                    for (int j = 0; j < elements.Count; j++)
                    {
                        // Before the alternative loses its parent, every record it inherited is
                        // made local, so it keeps the values it was showing until now.
                        if (!record.IsRecordLocal(elements[j], elementID))
                        {
                            record.MakeRecordLocal(elements[j], elementID);
                        }
                    }
                }

                if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
                {
                    ISystemAlternativeRecordDataBroker recordSystemFields = DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID);
                    // System-field records get the same treatment, and only when the type defines
                    // system fields.
                    if (!(recordSystemFields.IsRecordLocal(elementID)))
                    {
                        recordSystemFields.MakeRecordLocal(elementID);
                    }
                }

                using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
                @"UPDATE HMIAlternative SET ParentID = NULL WHERE AlternativeID = {0};", elementID)))
                {
                    if (1 != command.ExecuteNonQuery())
                        throw new ArgumentException();
                }
            }
            else
            {
                //Alternative is demoted to be a child of an alternative
                HmIDCollection alternativeChildTypes = DataConnection.AlternativeTypeDataBroker
                  .SupportedDomainElementTypeIDs(AlternativeTypeID);
                // When demoting, records are redirected from elementID to the new parent before
                // ParentID is written.
                for (int i = 0; i < alternativeChildTypes.Count; i++)
                    DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, alternativeChildTypes[i]).RedirectRecords(elementID, parentID);

                using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture, @"UPDATE HMIAlternative SET ParentID = {0} WHERE AlternativeID = {1};",
                  parentID, elementID)))
                {
                    if (1 != command.ExecuteNonQuery())
                        throw new ArgumentException();
                }

                // The parent's Level is read after the update and must exist, otherwise
                // ApplicationException is thrown.
                using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture, @"SELECT Level FROM HMIAlternative WHERE AlternativeID = {0};", parentID)))
                {
                    int? result = null;
                    if (!command.ExecuteInt32(ref result))
                    {
                        throw new ApplicationException();
                    }

                    parentLevel = result.Value;
                }
            }

            DomainElementChangeLogger.WriteAlternativeParentChanged(elementID, AlternativeTypeID, parentID);

            // The moved alternative gets parentLevel + 1 and its descendants follow. Example:
            // demoting under a level-2 parent sets the alternative to 3 and its children to 4.
            UpdateAlternativeLevelRecursively(elementID, parentLevel + 1);
        }

        public override int GetParentID(int elementID)
        {
            SQLiteCommand command;
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.GetParentID",
              @"SELECT ParentID FROM HMIAlternative WHERE AlternativeID = @AlternativeID;", out command))
            {
                AddParameter(command, "@AlternativeID", DbType.Int32);
            }

            command.Parameters["@AlternativeID"].Value = elementID;

            // A NULL ParentID comes back as the default 0, which is why 0 means "no parent"
            // throughout this class.
            return (int)SqliteLibrary.ExecuteNullableScalar(command, 0);
        }

        public override HmIDCollection BaseIDs(int domainDataSetID)
        {
            // Optimization for reading the current base IDs repeatadly (during bulk reads)
            BulkOperationType currentBulkOperation = DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState;
            // During a Load bulk operation the first result is reused for every later call,
            // whatever domainDataSetID is passed.
            if ((currentBulkOperation == BulkOperationType.Load) && (cachedBaseIDs != null))
            {
                return cachedBaseIDs;
            }

            SQLiteCommand command;
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.BaseIDs",
              @"SELECT AlternativeID FROM HMIAlternative WHERE ParentID IS NULL AND IsDeleted = @IsDeleted AND DomainDataSetID = @DomainDataSetID AND AlternativeTypeID = @AlternativeTypeID;", out command))
            {
                // We need to add in our alternativeType so we don't show as well
                AddParameter(command, "@IsDeleted", DbType.Boolean, false);
                AddParameter(command, "@DomainDataSetID", DbType.Int32);
                AddParameter(command, "@AlternativeTypeID", DbType.Int32);
            }
            
            command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
            command.Parameters["@IsDeleted"].Value = false;
            command.Parameters["@AlternativeTypeID"].Value = AlternativeTypeID;

            // Top-level alternatives are those whose ParentID IS NULL, limited to non-deleted rows
            // of this type in the data set.
            HmIDCollection result = SqliteLibrary.GetHmIDCollection(command);

            // Stop caching
            if ((currentBulkOperation == BulkOperationType.None) && (cachedBaseIDs != null))
            {
                cachedBaseIDs = null;
            }

            // Cache the collection if we need to 
            else if (currentBulkOperation == BulkOperationType.Load)
            {
                cachedBaseIDs = result;
            }

            return result;
        }

        public override int ChildCount(int elementID)
        {
            SQLiteCommand command;
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.ChildCount",
              @"SELECT Count(*) FROM HMIAlternative WHERE ParentID = @ParentID AND IsDeleted = @IsDeleted;",
              out command))
            {
                AddParameter(command, "@ParentID", DbType.Int32);
                AddParameter(command, "@IsDeleted", DbType.Boolean, false);
            }

            DbParameter parentParameter = command.Parameters["@ParentID"];
            // 0, the value used for "no parent", is bound as DBNull instead of the integer 0.
            parentParameter.Value = elementID == 0 ? DBNull.Value : elementID;

            int? result = null;
            // Throws ArgumentException instead of returning null when the count cannot be read.
            if (!command.ExecuteInt32(ref result)) { throw new ArgumentException(); }
            return result.Value;
        }

        public virtual void SetAlternativeTypeID(int alternativeID, int alternativeTypeID)
        {
            // Changes only the type column; no records are moved or created for the new type.
            using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
            @"UPDATE HMIAlternative SET AlternativeTypeID = {0} WHERE AlternativeID = {1};", alternativeTypeID, alternativeID)))
            {
                if (1 != command.ExecuteNonQuery()) { throw new ArgumentException(); }
            }
        }

        public virtual int GetAlternativeTypeID(int alternativeID)
        {
            SQLiteCommand command;
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.GetAlternativeTypeID",
              @"SELECT AlternativeTypeID FROM HMIAlternative WHERE AlternativeID = @AlternativeID;", 
              out command))
            {
                AddParameter(command, "@AlternativeID", DbType.Int32);
            }

            command.Parameters["@AlternativeID"].Value = alternativeID;

            int? result = null;
            // Throws ArgumentException when the alternative id has no row.
            if (!command.ExecuteInt32(ref result)) { throw new ArgumentException(); }
            return result.Value;
        }

        public HmIDCollection GetReferencedScenarioIDs(int alternativeID)
        {
            // The join with HMIScenario leaves out scenarios that are marked deleted.
            using (SQLiteCommand command = NewCommand(String.Format(CultureInfo.InvariantCulture,
              @"SELECT HMIScenarioAlternative.ScenarioID FROM HMIScenario, HMIScenarioAlternative WHERE "
              + "HMIScenarioAlternative.AlternativeID = {0} AND IsDeleted = {1} AND HMIScenario.ScenarioID = HMIScenarioAlternative.ScenarioID;", alternativeID, SqliteLibrary.FalseKeyword)))
            {
                return SqliteLibrary.GetHmIDCollection(command);
            }
        }

        //Added to speed up alternative record lookups
        public HmIDCollection GetAlternativeParentIDs(int alternativeID)
        {
            HmIDCollection retval;

            // Results are memoized per alternative and are not refreshed later in this class, so a
            // chain built before a reparent stays as it was.
            if (!AlternativeParentIDsCache.TryGetValue(alternativeID, out retval))
            {
                // The collection is stored in the cache before it is filled; the loop then adds to
                // that same instance.
                retval = new HmIDCollection(2);
                AlternativeParentIDsCache.Add(alternativeID, retval);

                int currentID = alternativeID;
                // The chain includes the alternative itself and ends at its top-level ancestor.
                // Example: C under B under top-level A gives C, B, A.
                do
                {
                    retval.Add(currentID);
                    currentID = GetParentID(currentID);
                } while (currentID != 0);
            }

            return retval;
        }

        // Protected Methods (6) 

        protected override HmIDCollection ChildIDs(int elementID, bool markedAsDeletedOnly)
        {
            // Optimization for reading the current childIDs in bulk, repeatadly
            BulkOperationType currentBulkOperation = DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState;
            HmIDCollection cachedValue;
            // A cached list is returned only during a Load bulk operation, and the key is
            // elementID alone.
            if ((currentBulkOperation == BulkOperationType.Load) && (childIDsDic != null) && childIDsDic.TryGetValue(elementID, out cachedValue))
            {
                return cachedValue;
            }

            SQLiteCommand command;
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.ChildIDs",
              @"SELECT AlternativeID FROM HMIAlternative WHERE ParentID = @ParentID AND IsDeleted = @IsDeleted;",
              out command))
            {
                AddParameter(command, "@ParentID", DbType.Int32);
                AddParameter(command, "@IsDeleted", DbType.Boolean);
            }

            command.Parameters["@ParentID"].Value = elementID;
            // true returns only deleted children, false only non-deleted ones.
            command.Parameters["@IsDeleted"].Value = markedAsDeletedOnly;

            HmIDCollection result = SqliteLibrary.GetHmIDCollection(command);

            // Stop caching
            if ((currentBulkOperation == BulkOperationType.None) && (childIDsDic != null))
            {
                childIDsDic = null;
            }

            // Cache the collection if we need to 
            else if (currentBulkOperation == BulkOperationType.Load)
            {
                if (childIDsDic == null)
                {
                    childIDsDic = new Dictionary<int, HmIDCollection>();
                }

                // Add is reached only after the lookup above has missed, so during Load the same
                // key is not added twice.
                childIDsDic.Add(elementID, result);
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, then both lookup caches are released.
            base.Dispose(disposing);

            childIDsDic = null;
            alternativeParentIDsCache = null;
        }

        protected void UpdateAlternativeLevelRecursively(int alternativeID, int level)
        {
            SQLiteCommand command;
            // Sets one alternative's Level and then recurses depth-first into its children; the
            // row must exist, otherwise ApplicationException is thrown.
            if (!CachedCommand("SqliteAlternativeManagerDataBroker.UpdateAlternativeLevel", 
              "UPDATE HMIAlternative SET Level = @Level WHERE AlternativeID = @AlternativeID;", out command))
            {
                command.Parameters.Add(NewParameter("@Level", DbType.Int32));
                command.Parameters.Add(NewParameter("@AlternativeID", DbType.Int32));
            }

            command.Parameters["@Level"].Value = level;
            command.Parameters["@AlternativeID"].Value = alternativeID;

            if (1 != command.ExecuteNonQuery())
            {
                throw new ApplicationException();
            }

            // Each generation is one deeper. Example: a call with level 2 on B gives B's children
            // level 3 and their children level 4.
            level++;

            foreach (int childAlternativeID in ChildIDs(alternativeID))
            {
                UpdateAlternativeLevelRecursively(childAlternativeID, level);
            }
        }

        protected override string GetValuesCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
        {
            // The context must be a FieldIDDomainDataSetIDCommandTextContext; any other type
            // throws InvalidCastException.
            FieldIDDomainDataSetIDCommandTextContext casted = (FieldIDDomainDataSetIDCommandTextContext)context;

            // All values are written into the SQL text, so the command needs no parameters.
            parameters = null;
            // Returns each non-deleted alternative of this type in the data set with the value of
            // the requested field column.
            return String.Format(CultureInfo.InvariantCulture,
              @"SELECT AlternativeID, {0} FROM HMIModelingElement, HMIAlternative WHERE " +
              @"HMIModelingElement.ElementID = HMIAlternative.AlternativeID AND HMIModelingElement.IsDeleted = {1} " +
              @"AND HMIModelingElement.DomainDataSetID = {2} AND AlternativeTypeID = {3};",
              FieldTypeName(casted.FieldID), SqliteLibrary.FalseKeyword, casted.DomainDataSetID, AlternativeTypeID);
        }

        protected override string GetUniqueValuesTextDelegate(CommandTextContext context)
        {
            FieldIDDomainDataSetIDCommandTextContext casted = (FieldIDDomainDataSetIDCommandTextContext)context;

            // Same join and filter as GetValuesCommandTextDelegate, but returns only the distinct
            // values of the field.
            return String.Format(CultureInfo.InvariantCulture,
              @"SELECT DISTINCT {0} FROM HMIModelingElement, HMIAlternative WHERE " +
              @"HMIModelingElement.ElementID = HMIAlternative.AlternativeID AND HMIModelingElement.IsDeleted = {1} " +
              @"AND HMIModelingElement.DomainDataSetID = {2} AND AlternativeTypeID = {3};",
              FieldTypeName(casted.FieldID), SqliteLibrary.FalseKeyword, casted.DomainDataSetID, AlternativeTypeID);
        }

        protected override SqliteFilterContextSQLGenerator NewFilterContextSQLGenerator()
        {
            // The filter SQL generator gets the alternative type id, so filters too are limited to
            // this broker's type.
            return new SqliteFilterContextAlternativeSQLGenerator(MainModelingElementTypeTableName,
              ElementTypeName, CollectionAttributeForeignKeyFieldName, AlternativeTypeID);
        }

        #endregion Methods
    }
}
