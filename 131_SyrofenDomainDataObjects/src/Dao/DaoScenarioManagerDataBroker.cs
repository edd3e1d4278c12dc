/*
 * Stores a tree of scenarios in DAO tables and keeps, for each scenario, one alternative per
 * alternative type and one calculation-options record per numerical engine type, each marked local
 * or inherited. The Add, Copy, Delete, Restore and SetParentID overrides first let the base class
 * handle its own rows, then maintain the HMIScenario row and these per-type assignment rows. When
 * a scenario's alternative or calculation options change, the new value is pushed recursively down
 * to every non-deleted child whose row is not local. Alternative IDs are read through an in-memory
 * cache that a timer clears 1.5 seconds after its first entry, and SetAlternativeID clears it at
 * once. Active time steps, time increments and engine-type names are kept only in memory, and all
 * recordsets and queries are opened on first use and closed in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Timers;

using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
    /// <summary>
    /// Each scenario method works through three lazily opened table recordsets. Each recordset has
    /// a single cursor, so any Seek moves the row that later GetFieldValue, Edit and Update calls
    /// act on.
    /// </summary>
    public class DaoScenarioManagerDataBroker : DaoTreeElementManagerDataBrokerBase, IScenarioManagerDataBroker
    {
        /// <summary>
        /// Active time steps per scenario ID are kept only in memory and are lost when the broker
        /// is discarded.
        /// </summary>
        private IDictionary activeTimeSteps = new Hashtable();
        /// <summary>
        /// Active time increments per scenario ID have no default entry; the getter returns
        /// int.MinValue until a value is set.
        /// </summary>
        private IDictionary activeTimeIncrements = new Hashtable();
        private DaoRecordset scenarioTable;
        private DaoRecordset scenarioAlternativeTable;
        /// <summary>
        /// Selects the non-deleted root scenarios (ParentID NULL) of a single domain data set.
        /// </summary>
        private const string SelectBaseIDsQueryText = "PARAMETERS [@DomainDataSetID] Long; SELECT ScenarioID FROM HMIScenario WHERE IsDeleted = False AND HMIScenario.ParentID IS NULL AND DomainDataSetID=[@DomainDataSetID]";
        /// <summary>
        /// Counts children of a parent with no IsDeleted condition. The extra OR clause lets a NULL
        /// parameter match root rows, because "ParentID = NULL" alone is never true in SQL.
        /// </summary>
        private const string SelectChildCountQueryText = "PARAMETERS [@ParentID] Long; SELECT COUNT(*) FROM HMIScenario WHERE HMIScenario.ParentID=[@ParentID] OR ([@ParentID] IS NULL AND HMIScenario.ParentID IS NULL)";
        private DaoQueryDef selectBaseIDsQuery;
        private DaoQueryDef selectChildIDsQuery;
        private DaoQueryDef selectChildCountQuery;
        private DaoRecordset scenarioCalculationOptionTable;
        /// <summary>
        /// Maps scenario ID to an inner table that maps result record type name to engine type
        /// name. It is created on first use by ActiveNumericalEngineTypeNames.
        /// </summary>
        private IDictionary activeNumericalEngineTypeNames;

        /// <summary>
        /// Maps a (scenario, alternative type) Pair to an alternative ID. It is locked on every
        /// access because the timer clears it from another thread.
        /// </summary>
        private IDictionary scenarioAlternativeIDCache;
        /// <summary>
        /// This is the cache key object, reused while the same scenario and alternative type are
        /// asked for and replaced with a new Pair when either changes.
        /// </summary>
        private Pair m_Pair = new Pair(1,1);
        private System.Timers.Timer timer;
        /// <summary>
        /// The whole alternative cache is cleared this long after the first entry is stored into an
        /// empty cache.
        /// </summary>
        private const double CacheTimerInterval = 1500;  // ms

        public DaoScenarioManagerDataBroker(IDaoDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        protected override ModelingElementType ModelingElementTypeImpl
        {
            get { return Syrofen.Domain.ModelingElementType.Scenario; }
        }

        /// <summary>
        /// The base row is created first because its ID becomes the ScenarioID of every row
        /// inserted here. A new scenario is always a root (ParentID NULL). It gets a local, empty
        /// (NULL) row per alternative type of its data set's type and per numerical engine type;
        /// for example, 3 alternative types and 2 engine types add 5 assignment rows.
        /// </summary>
        public override int Add(string label, int domainDataSetID, int classID)
        {
            int id = base.Add(label, domainDataSetID, classID);

            ScenarioTable.AddNew();
            ScenarioTable.SetFieldValue("ScenarioID", id);
            ScenarioTable.SetFieldValue("ParentID", DBNull.Value);
            ScenarioTable.SetFieldValue("DomainDataSetID", domainDataSetID);
            ScenarioTable.Update();

            int domainDataSetTypeID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetTypeID(domainDataSetID);
            HmIDCollection alternativeTypeIDs = DataConnection.AlternativeTypeDataBroker.AlternativeTypeIDs(domainDataSetTypeID);
            for (int i = 0; i < alternativeTypeIDs.Count; i++)
            {
                int alternativeTypeID = alternativeTypeIDs[i];
                InsertAlternativeID(id, alternativeTypeID, 0, true);
            }

            HmIDCollection numericalEngineTypeIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
            for (int i = 0; i < numericalEngineTypeIDs.Count; i++)
            {
                int numericalEngineTypeID = numericalEngineTypeIDs[i];
                InsertCalculationOptionsID(id, numericalEngineTypeID, 0, true);
            }

            return id;
        }


        /// <summary>
        /// The copy gets the same parent and data set as the source, so it becomes a sibling of the
        /// original.
        /// </summary>
        public override int Copy(int id, int elementTypeID)
        {
            int newid = base.Copy(id, elementTypeID);
            // Parent and data set are read before AddNew, because AddNew moves the shared cursor
            // off the source row.
            ScenarioTable.Seek(id);
            object parentID = ScenarioTable.GetFieldValue("ParentID");
            object domainDataSetID = ScenarioTable.GetFieldValue("DomainDataSetID");

            ScenarioTable.AddNew();
            ScenarioTable.SetFieldValue("ScenarioID", newid);
            ScenarioTable.SetFieldValue("ParentID", parentID);
            ScenarioTable.SetFieldValue("DomainDataSetID", domainDataSetID);
            ScenarioTable.Update();

            // Alternative types come from the connection's active data set type, not from the
            // source scenario's data set. Every copied assignment is marked local and keeps the
            // source's value, so a source value of 0 is stored as NULL.
            HmIDCollection alternativeTypeIDs = DataConnection.AlternativeTypeDataBroker.AlternativeTypeIDs(DataConnection.ActiveDataSetTypeID);
            for (int i = 0; i < alternativeTypeIDs.Count; i++)
            {
                InsertAlternativeID(newid, alternativeTypeIDs[i], GetAlternativeID(id, alternativeTypeIDs[i]), true);
            }


            HmIDCollection numericalEngineTypeIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
            for (int i = 0; i < numericalEngineTypeIDs.Count; i++)
            {
                InsertCalculationOptionsID(newid, numericalEngineTypeIDs[i], GetCalculationOptionsID(id, numericalEngineTypeIDs[i]), true);
            }

            return newid;
        }

        /// <summary>
        /// Deletion is soft: the row stays and only IsDeleted is set, which hides it from BaseIDs
        /// and ChildIDs. False is returned if the base delete fails or no scenario row matches the
        /// ID.
        /// </summary>
        public override bool Delete(int id, int typeID)
        {
            if (base.Delete(id, typeID))
            {
                ScenarioTable.Seek(id);
                if (ScenarioTable.NoMatch)
                {
                    return false;
                }
                else
                {
                    ScenarioTable.Edit();
                    ScenarioTable.SetFieldValue("IsDeleted", true);
                    ScenarioTable.Update();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reverses Delete by clearing IsDeleted, and returns false under the same two conditions.
        /// </summary>
        public override bool Restore(int id, int typeID)
        {
            if (base.Restore(id, typeID))
            {
                ScenarioTable.Seek(id);
                if (ScenarioTable.NoMatch)
                {
                    return false;
                }
                else
                {
                    ScenarioTable.Edit();
                    ScenarioTable.SetFieldValue("IsDeleted", false);
                    ScenarioTable.Update();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A parent ID of 0 means "no parent" and is stored as NULL, which GetParentID turns back
        /// into 0.
        /// </summary>
        public override void SetParentID(int elementID, int parentID)
        {
            ScenarioTable.Seek(elementID);
            ScenarioTable.Edit();
            if (parentID == 0)
            {
                ScenarioTable.SetFieldValue("ParentID", DBNull.Value);
            }
            else
            {
                ScenarioTable.SetFieldValue("ParentID", parentID);
            }

            ScenarioTable.Update();

            // On attaching to a parent, only assignments that are still empty (0) take the
            // parent's value. SetAlternativeID and SetCalculationOptionsID then also push that
            // value to this scenario's inherited children. IsLocal flags are left as they are.
            if (parentID != 0)
            {
                HmIDCollection alternativeTypeIDs = DataConnection.AlternativeTypeDataBroker.AlternativeTypeIDs(DataConnection.ActiveDataSetTypeID);

                for (int i = 0; i < alternativeTypeIDs.Count; i++)
                {
                    int currentAlternativeID = GetAlternativeID(elementID, alternativeTypeIDs[i]);
                    if (currentAlternativeID == 0)
                    {
                        SetAlternativeID(elementID, alternativeTypeIDs[i], GetAlternativeID(parentID, alternativeTypeIDs[i]));
                    }
                }

                HmIDCollection numericalEngineTypeIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
                for (int i = 0; i < numericalEngineTypeIDs.Count; i++)
                {
                    int currentNumericalEngineID = GetCalculationOptionsID(elementID, numericalEngineTypeIDs[i]);
                    if (currentNumericalEngineID == 0)
                    {
                        SetCalculationOptionsID(elementID, numericalEngineTypeIDs[i], GetCalculationOptionsID(parentID, numericalEngineTypeIDs[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the scenario's ParentID, turning NULL into 0 so it matches the convention used by
        /// SetParentID.
        /// </summary>
        public override int GetParentID(int elementID)
        {
            ScenarioTable.Seek(elementID);
            object parentID = ScenarioTable.GetFieldValue("ParentID");
            if (parentID == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (int)parentID;
            }
        }

        /// <summary>
        /// Compiled once on first use; the data set parameter is rebound on every BaseIDs call.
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
                    selectChildIDsQuery.SetParameterValue("[@IsDeleted]", false);
                }

                return selectChildIDsQuery;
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

        protected override string SelectChildIDsQueryText
        {
            get { return "PARAMETERS [@ParentID] Long, [@IsDeleted] Bit; SELECT ScenarioID FROM HMIScenario WHERE IsDeleted = [@IsDeleted] AND ParentID=[@ParentID]"; }
        }

        #region Dispose
        /// <summary>
        /// Base disposal runs first. Each recordset and query below is null-checked because it is
        /// opened lazily and may never have been used; it is nulled after closing so a later
        /// property access would reopen it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (scenarioTable != null)
            {
                scenarioTable.Close();
                scenarioTable = null;
            }
            if (scenarioAlternativeTable != null)
            {
                scenarioAlternativeTable.Close();
                scenarioAlternativeTable = null;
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
            if (scenarioCalculationOptionTable != null)
            {
                scenarioCalculationOptionTable.Close();
                scenarioCalculationOptionTable = null;
            }
        }
        #endregion

        /// <summary>
        /// The query object is shared, so parameters from a previous call are overwritten here. The
        /// forward-only recordset is disposed by the using block once its IDs have been
        /// bulk-loaded.
        /// </summary>
        public override HmIDCollection BaseIDs(int domainDataSetID)
        {
            SelectBaseIDsQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
            HmIDCollection ids = new HmIDCollection();
            using (DaoRecordset recordset = SelectBaseIDsQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
            {
                recordset.BulkLoadData(ids);
            }
            return ids;
        }

        /// <summary>
        /// Returns only non-deleted children, because of the IsDeleted binding made when the query
        /// was created. The recursive child updates below walk the tree through this method.
        /// </summary>
        public override HmIDCollection ChildIDs(int elementID)
        {
            SelectChildIDsQuery.SetParameterValue("[@ParentID]", elementID);
            HmIDCollection ids = new HmIDCollection();
            using (DaoRecordset recordset = SelectChildIDsQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
            {
                recordset.BulkLoadData(ids);
            }
            return ids;
        }

        public override int ChildCount(int elementID)
        {
            // Element 0 asks for base scenarios by binding NULL, which the query matches with
            // IS NULL.
            if (elementID == 0)
            {
                SelectChildCountQuery.SetParameterValue("[@ParentID]", DBNull.Value);
            }
            else
            {
                SelectChildCountQuery.SetParameterValue("[@ParentID]", elementID);
            }

            // COUNT(*) yields exactly one row, whose first field is the count.
            using (DaoRecordset recordset = SelectChildCountQuery.OpenRecordset(RecordsetType.OpenForwardOnly))
            {
                return (int)recordset.GetFieldValue(0);
            }
        }

        /// <summary>
        /// The first read of a scenario stores and returns 0, so later reads return that same entry
        /// until the setter replaces it.
        /// </summary>
        public int ActiveTimeStep(int scenarioID)
        {
            if (!activeTimeSteps.Contains(scenarioID))
            {
                // Initialize to first time step (0)
                activeTimeSteps[scenarioID] = 0;
            }

            return (int)activeTimeSteps[scenarioID];
        }

        public void ActiveTimeStep(int scenarioID, int newTimeStep)
        {
            activeTimeSteps[scenarioID] = newTimeStep;
        }

        /// <summary>
        /// int.MinValue marks "never set", because 0 could be a real increment.
        /// </summary>
        public int ActiveTimeIncrement(int scenarioID)
        {
            if (activeTimeIncrements.Contains(scenarioID))
            {
                return (int)activeTimeIncrements[scenarioID];
            }
            else
            {
                return int.MinValue;
            }
        }

        public void ActiveTimeIncrement(int scenarioID, int newTimeIncrement)
        {
            activeTimeIncrements[scenarioID] = newTimeIncrement;
        }

        /// <summary>
        /// True only when an assignment row exists for the pair. It moves the shared cursor to that
        /// row, or past it when there is no match.
        /// </summary>
        public bool HasAlternativeID(int scenarioID, int alternativeTypeID)
        {
            ScenarioAlternativeTable.Seek(scenarioID, alternativeTypeID);
            return !ScenarioAlternativeTable.NoMatch;
        }

        /// <summary>
        /// Appends a row without checking for an existing one, so callers such as
        /// UpdateChildAlternativeIDs check HasAlternativeID first. An alternative ID of 0 is stored
        /// as NULL, and readers map NULL back to 0.
        /// </summary>
        public virtual void InsertAlternativeID(int scenarioID, int alternativeTypeID, int alternativeID, bool isLocal)
        {
            ScenarioAlternativeTable.AddNew();
            ScenarioAlternativeTable.SetFieldValue("ScenarioID", scenarioID);
            ScenarioAlternativeTable.SetFieldValue("AlternativeTypeID", alternativeTypeID);
            if (alternativeID == 0)
            {
                ScenarioAlternativeTable.SetFieldValue("AlternativeID", DBNull.Value);
            }
            else
            {
                ScenarioAlternativeTable.SetFieldValue("AlternativeID", alternativeID);
            }

            ScenarioAlternativeTable.SetFieldValue("IsLocal", isLocal);
            ScenarioAlternativeTable.Update();
        }

        /// <summary>
        /// Seeks the shared calculation-options cursor and reports whether a row exists for the
        /// pair.
        /// </summary>
        public virtual bool IsCalculationOptionsIDInitialized(int scenarioID, int numericalEngineTypeID)
        {
            ScenarioCalculationOptionTable.Seek(scenarioID, numericalEngineTypeID);
            return !ScenarioCalculationOptionTable.NoMatch;
        }

        /// <summary>
        /// Same pattern as InsertAlternativeID: it adds a row without a check and stores 0 as NULL.
        /// </summary>
        public virtual void InsertCalculationOptionsID(int scenarioID, int numericalEngineTypeID, int calculationOptionsID, bool isLocal)
        {
            ScenarioCalculationOptionTable.AddNew();
            ScenarioCalculationOptionTable.SetFieldValue("ScenarioID", scenarioID);
            ScenarioCalculationOptionTable.SetFieldValue("NumericalEngineTypeID", numericalEngineTypeID);
            if (calculationOptionsID == 0)
            {
                ScenarioCalculationOptionTable.SetFieldValue("CalculationOptionsID", DBNull.Value);
            }
            else
            {
                ScenarioCalculationOptionTable.SetFieldValue("CalculationOptionsID", calculationOptionsID);
            }

            ScenarioCalculationOptionTable.SetFieldValue("IsLocal", isLocal);
            ScenarioCalculationOptionTable.Update();
        }

        /// <summary>
        /// Updates the row, then pushes the value to inherited descendants, then clears the
        /// alternative cache at once by calling the timer handler directly. Without that clear,
        /// GetAlternativeID could return the old value for this scenario or its children until the
        /// timer fired.
        /// </summary>
        public virtual void SetAlternativeID(int scenarioID, int alternativeTypeID, int alternativeID)
        {
            ScenarioAlternativeTable.Seek(scenarioID, alternativeTypeID);
            ScenarioAlternativeTable.Edit();
            ScenarioAlternativeTable.SetFieldValue("AlternativeID", alternativeID);
            ScenarioAlternativeTable.Update();

            UpdateChildAlternativeIDs(scenarioID, alternativeTypeID, alternativeID);

            HandleCacheTimerElapsed(this, null);
        }

        /// <summary>
        /// Recursive walk down non-deleted children. A local child keeps its value and also shields
        /// its whole subtree. For example, in A → B (inherited) → C (local) → D (inherited),
        /// setting A updates only B.
        /// </summary>
        private void UpdateChildAlternativeIDs(int scenarioID, int alternativeTypeID, int alternativeID)
        {
            HmIDCollection childIDs = ChildIDs(scenarioID);
            for (int i = 0; i < childIDs.Count; i++)
            {
                int childID = childIDs[i];
                // A child with no row gets one marked inherited (isLocal false), so the check
                // below passes and the child is updated and recursed into like the others.
                if (!HasAlternativeID(childID, alternativeTypeID))
                {
                    InsertAlternativeID(childID, alternativeTypeID, alternativeID, false);
                }

                if (!GetIsAlternativeLocal(childID, alternativeTypeID))
                {
                    // The row is sought again right before Edit, so the edit lands on this child's
                    // row wherever the earlier calls left the shared cursor.
                    ScenarioAlternativeTable.Seek(childID, alternativeTypeID);
                    ScenarioAlternativeTable.Edit();
                    ScenarioAlternativeTable.SetFieldValue("AlternativeID", alternativeID);
                    ScenarioAlternativeTable.Update();

                    UpdateChildAlternativeIDs(childID, alternativeTypeID, alternativeID);
                }
            }
        }

        /// <summary>
        /// Cached lookup: a hit returns without touching the table. On a miss, an existing row
        /// gives its AlternativeID with NULL read as 0; a missing row for an existing alternative
        /// type is created local and empty and yields 0.
        /// </summary>
        public virtual int GetAlternativeID(int scenarioID, int alternativeTypeID)
        {
            if ((scenarioID != (int)m_Pair.Key) || (alternativeTypeID != (int)m_Pair.Value))
            {
                m_Pair = new Pair(scenarioID, alternativeTypeID);
            }

            // The lock guards against HandleCacheTimerElapsed clearing the cache on a timer thread
            // in the middle of a lookup.
            lock (ScenarioAlternativeIDCache)
            {
                if (!ScenarioAlternativeIDCache.Contains(m_Pair))
                {
                    object retVal = DBNull.Value;

                    ScenarioAlternativeTable.Seek(scenarioID, alternativeTypeID);
                    if (ScenarioAlternativeTable.NoMatch && DataConnection.AlternativeTypeDataBroker.Exists(alternativeTypeID))
                    {
                        InsertAlternativeID(scenarioID, alternativeTypeID, 0, true);
                    }
                    else
                    {
                        retVal = ScenarioAlternativeTable.GetFieldValue("AlternativeID");
                    }

                    if (retVal == DBNull.Value)
                    {
                        retVal = 0;
                    }

                    int alternativeID = (int)retVal;

                    ScenarioAlternativeIDCache[m_Pair] = alternativeID;

                    // The timer is started only when it is idle, so later misses do not postpone
                    // the clear. Every entry is dropped about 1500 ms after the first one stored
                    // after a clear.
                    if (!ScenarioAlternativeIDCacheTimer.Enabled)
                    {
                        ScenarioAlternativeIDCacheTimer.Enabled = true;
                    }
                }

                return (int)ScenarioAlternativeIDCache[m_Pair];
            }
        }

        /// <summary>
        /// Casts IsLocal directly, so it expects an assignment row to exist for the pair.
        /// </summary>
        public virtual bool GetIsAlternativeLocal(int scenarioID, int alternativeTypeID)
        {
            ScenarioAlternativeTable.Seek(scenarioID, alternativeTypeID);
            return (bool)ScenarioAlternativeTable.GetFieldValue("IsLocal");
        }

        /// <summary>
        /// Same as GetIsAlternativeLocal, but for the calculation-options table.
        /// </summary>
        public virtual bool GetIsCalculationOptionsLocal(int scenarioID, int numericalEngineTypeID)
        {
            ScenarioCalculationOptionTable.Seek(scenarioID, numericalEngineTypeID);
            return (bool)ScenarioCalculationOptionTable.GetFieldValue("IsLocal");
        }

        /// <summary>
        /// Only the flag changes; the current alternative ID is kept and becomes this scenario's
        /// own value. From then on, updates from ancestors stop at this row.
        /// </summary>
        public virtual void MakeAlternativeLocal(int scenarioID, int alternativeTypeID)
        {
            ScenarioAlternativeTable.Seek(scenarioID, alternativeTypeID);
            ScenarioAlternativeTable.Edit();
            ScenarioAlternativeTable.SetFieldValue("IsLocal", true);
            ScenarioAlternativeTable.Update();
        }

        /// <summary>
        /// Only the flag changes; the calculation-options ID stays as it is.
        /// </summary>
        public virtual void MakeCalculationOptionsLocal(int scenarioID, int numericalEngineTypeID)
        {
            ScenarioCalculationOptionTable.Seek(scenarioID, numericalEngineTypeID);
            ScenarioCalculationOptionTable.Edit();
            ScenarioCalculationOptionTable.SetFieldValue("IsLocal", true);
            ScenarioCalculationOptionTable.Update();
        }

        /// <summary>
        /// Opened on first access and then reused, so every scenario-row method shares one cursor
        /// on HMIScenario.
        /// </summary>
        private DaoRecordset ScenarioTable
        {
            get
            {
                if (scenarioTable == null)
                {
                    scenarioTable = OpenTable("HMIScenario");
                }

                return scenarioTable;
            }
        }

        /// <summary>
        /// Shared cursor on the scenario/alternative assignment table, which the methods here seek
        /// by (scenarioID, alternativeTypeID).
        /// </summary>
        private DaoRecordset ScenarioAlternativeTable
        {
            get
            {
                if (scenarioAlternativeTable == null)
                {
                    scenarioAlternativeTable = OpenTable("HMIScenarioAlternative");
                }

                return scenarioAlternativeTable;
            }
        }

        /// <summary>
        /// Shared cursor on the calculation-options assignment table, which the methods here seek
        /// by (scenarioID, numericalEngineTypeID).
        /// </summary>
        private DaoRecordset ScenarioCalculationOptionTable
        {
            get
            {
                if (scenarioCalculationOptionTable == null)
                {
                    scenarioCalculationOptionTable = OpenTable("HMIScenarioCalculationOptions");
                }

                return scenarioCalculationOptionTable;
            }
        }

        /// <summary>
        /// The flag is cleared first. The following SetAlternativeID then copies the parent's
        /// value, pushes it to inherited children and clears the cache.
        /// </summary>
        public virtual void MakeAlternativeInherited(int scenarioID, int alternativeTypeID)
        {
            ScenarioAlternativeTable.Seek(scenarioID, alternativeTypeID);
            ScenarioAlternativeTable.Edit();
            ScenarioAlternativeTable.SetFieldValue("IsLocal", false);
            ScenarioAlternativeTable.Update();

            // For a base scenario the parent ID is 0 and there is no parent to inherit from, so
            // its current value is kept.
            int parentScenarioID = GetParentID(scenarioID);

            if (parentScenarioID != 0)
            {
                int alternativeID = GetAlternativeID(parentScenarioID, alternativeTypeID);
                SetAlternativeID(scenarioID, alternativeTypeID, alternativeID);
            }
        }

        /// <summary>
        /// Same steps as MakeAlternativeInherited. A root scenario (parent 0) only loses its local
        /// flag and keeps its calculation-options ID.
        /// </summary>
        public virtual void MakeCalculationOptionsInherited(int scenarioID, int numericalEngineTypeID)
        {
            ScenarioCalculationOptionTable.Seek(scenarioID, numericalEngineTypeID);
            ScenarioCalculationOptionTable.Edit();
            ScenarioCalculationOptionTable.SetFieldValue("IsLocal", false);
            ScenarioCalculationOptionTable.Update();

            int parentScenarioID = GetParentID(scenarioID);

            if (parentScenarioID != 0)
            {
                int calculationOptionsID = GetCalculationOptionsID(parentScenarioID, numericalEngineTypeID);
                SetCalculationOptionsID(scenarioID, numericalEngineTypeID, calculationOptionsID);
            }
        }

        /// <summary>
        /// Reads straight from the table on every call, with no cache. NULL becomes 0, matching how
        /// the insert and set methods store 0.
        /// </summary>
        public virtual int GetCalculationOptionsID(int scenarioID, int numericalEngineTypeID)
        {
            ScenarioCalculationOptionTable.Seek(scenarioID, numericalEngineTypeID);
            object calculationOptionsID = ScenarioCalculationOptionTable.GetFieldValue("CalculationOptionsID");
            if (calculationOptionsID == DBNull.Value)
            {
                calculationOptionsID = 0;
            }

            return (int)calculationOptionsID;
        }

        /// <summary>
        /// 0 is written as NULL. The value is then pushed to inherited children; with no cache for
        /// calculation options, there is nothing to clear.
        /// </summary>
        public virtual void SetCalculationOptionsID(int scenarioID, int numericalEngineTypeID, int calculationOptionsID)
        {
            ScenarioCalculationOptionTable.Seek(scenarioID, numericalEngineTypeID);
            ScenarioCalculationOptionTable.Edit();
            ScenarioCalculationOptionTable.SetFieldValue("CalculationOptionsID", (calculationOptionsID == 0) ? DBNull.Value : calculationOptionsID);
            ScenarioCalculationOptionTable.Update();

            UpdateChildCalculationOptionsIDs(scenarioID, numericalEngineTypeID, calculationOptionsID);
        }

        /// <summary>
        /// Recursive like UpdateChildAlternativeIDs, but it inserts no missing rows, so each
        /// non-deleted child is expected to already have a row for the engine type.
        /// </summary>
        private void UpdateChildCalculationOptionsIDs(int scenarioID, int numericalEngineTypeID, int calculationOptionsID)
        {
            HmIDCollection childIDs = ChildIDs(scenarioID);
            for (int i = 0; i < childIDs.Count; i++)
            {
                int childID = childIDs[i];
                if (!GetIsCalculationOptionsLocal(childID, numericalEngineTypeID))
                {
                    // The row is sought again so the Edit acts on this child's row, not on
                    // wherever GetIsCalculationOptionsLocal left the cursor.
                    ScenarioCalculationOptionTable.Seek(childID, numericalEngineTypeID);
                    ScenarioCalculationOptionTable.Edit();
                    ScenarioCalculationOptionTable.SetFieldValue("CalculationOptionsID", calculationOptionsID);
                    ScenarioCalculationOptionTable.Update();

                    UpdateChildCalculationOptionsIDs(childID, numericalEngineTypeID, calculationOptionsID);
                }
            }
        }

        /// <summary>
        /// Two-level in-memory map, created on first use and never written to the database.
        /// </summary>
        private IDictionary ActiveNumericalEngineTypeNames
        {
            get
            {
                if (activeNumericalEngineTypeNames == null)
                {
                    activeNumericalEngineTypeNames = new Hashtable();
                }

                return activeNumericalEngineTypeNames;
            }
        }

        /// <summary>
        /// A stored non-empty name is returned as is; an empty string is treated the same as no
        /// entry. Otherwise the active data set type's main engine is chosen if it supports the
        /// record type. Failing that, the first engine listed as supporting the record type is
        /// used, or the first of all engine types when none is listed. The choice is stored through
        /// SetActiveNumericalEngineTypeName so later calls return it directly.
        /// </summary>
        public string GetActiveNumericalEngineTypeName(int scenarioID, string resultRecordTypeName)
        {
            if (ActiveNumericalEngineTypeNames[scenarioID] == null)
            {
                ActiveNumericalEngineTypeNames[scenarioID] = new Hashtable();
            }

            string activeNumericalEngineTypeName = (string)((IDictionary)ActiveNumericalEngineTypeNames[scenarioID])[resultRecordTypeName];
            if (string.IsNullOrEmpty(activeNumericalEngineTypeName))
            {
                int resultRecordTypeID = DataConnection.ResultRecordTypeDataBroker.GetId(resultRecordTypeName);
                string mainNumericalEngineTypeName = DataConnection.DomainDataSetTypeDataBroker.GetMainNumericalEngineTypeName(DataConnection.ActiveDataSetTypeID);
                if (!string.IsNullOrEmpty(mainNumericalEngineTypeName))
                {
                    int mainNumericalEngineTypeID = DataConnection.NumericalEngineTypeDataBroker.GetId(mainNumericalEngineTypeName);
                    // IndexOf gives -1 when the record type's ID is absent from the main engine's
                    // supported list, which makes the fallback below run.
                    bool supportsResultRecordType = (DataConnection.NumericalEngineTypeDataBroker.SupportedResultRecordTypeIDs(mainNumericalEngineTypeID).IndexOf(resultRecordTypeID) > -1);
                    if (supportsResultRecordType)
                    {
                        activeNumericalEngineTypeName = mainNumericalEngineTypeName;
                    }
                }

                // This branch is reached when there is no main engine name, or when the main
                // engine does not support this result record type.
                if (string.IsNullOrEmpty(activeNumericalEngineTypeName))
                {
                    HmIDCollection resultRecordTypes = DataConnection.ResultRecordTypeDataBroker.SupportedNumericalEngineTypeIDs(resultRecordTypeID);
                    if (resultRecordTypes.Count == 0)
                    {
                        resultRecordTypes = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
                    }

                    activeNumericalEngineTypeName = DataConnection.NumericalEngineTypeDataBroker.GetName(resultRecordTypes[0]);
                }

                SetActiveNumericalEngineTypeName(scenarioID, resultRecordTypeName, activeNumericalEngineTypeName);
            }

            return activeNumericalEngineTypeName;
        }

        /// <summary>
        /// Overwrites any earlier choice for the scenario and record type. The inner table is keyed
        /// by the record type name string, not by the ID looked up here.
        /// </summary>
        public void SetActiveNumericalEngineTypeName(int scenarioID, string resultRecordTypeName, string numericalEngineTypeName)
        {
            int resultRecordTypeID = DataConnection.ResultRecordTypeDataBroker.GetId(resultRecordTypeName);

            if (ActiveNumericalEngineTypeNames[scenarioID] == null)
            {
                ActiveNumericalEngineTypeNames[scenarioID] = new Hashtable();
            }

            ((IDictionary)ActiveNumericalEngineTypeNames[scenarioID])[resultRecordTypeName] = numericalEngineTypeName;
        }

        /// <summary>
        /// Created on first use. HandleCacheTimerElapsed reads the field, not this property, so a
        /// clear never creates an empty cache.
        /// </summary>
        private IDictionary ScenarioAlternativeIDCache
        {
            get
            {
                if (scenarioAlternativeIDCache == null)
                {
                    scenarioAlternativeIDCache = new Hashtable();
                }

                return scenarioAlternativeIDCache;
            }
        }

        /// <summary>
        /// Created once with the 1.5 second interval, and the handler is attached only at creation,
        /// so it is never attached twice. A System.Timers.Timer without a synchronizing object
        /// raises Elapsed on a thread-pool thread.
        /// </summary>
        private System.Timers.Timer ScenarioAlternativeIDCacheTimer
        {
            get
            {
                if (timer == null)
                {
                    timer = new System.Timers.Timer(CacheTimerInterval);
                    timer.Elapsed += new ElapsedEventHandler(HandleCacheTimerElapsed);
                }

                return timer;
            }
        }

        /// <summary>
        /// Disabling the timer first makes each run a single shot; the next cache miss in
        /// GetAlternativeID starts it again. SetAlternativeID also calls this directly to clear the
        /// cache at once.
        /// </summary>
        private void HandleCacheTimerElapsed(object sender, ElapsedEventArgs e)
        {
            ScenarioAlternativeIDCacheTimer.Enabled = false;

            if (scenarioAlternativeIDCache != null)
            {
                lock (scenarioAlternativeIDCache)
                {
                    scenarioAlternativeIDCache.Clear();
                }
            }
        }
    }
}
