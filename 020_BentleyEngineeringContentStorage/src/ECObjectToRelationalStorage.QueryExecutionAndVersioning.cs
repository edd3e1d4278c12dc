namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Data;
    using System.Text;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Bentley.Collections;
    using Bentley.Exceptions;
    using Bentley.ECObjects;
    using Bentley.ECObjects.XML;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Geometry;

    using Bentley.EngineeringContent.TopologyPosting;
    using Bentley.Geospatial;
    using Bentley.Geospatial.Support;
    using Bentley.Ogc.Geometry;
    using Bentley.EngineeringContent.Utility;



    /// <summary>
    /// ECObjectToRelationalStorage, and IECStorage implementation that is backed by a IECObjectToRelationalStorage object.
    /// </summary>
    public partial class ECObjectToRelationalStorage : ECStorage, IECObjectToRelationalStorage
    {
        #region IECTopologyStorageSession Members

        private void GetTopoLayerList()
        {
            IECTopologyStorageSession topoSession = RelationalStorageSession as IECTopologyStorageSession;
            if (null == topoSession)
            {
                return;
            }
            m_topoLayerTables = new System.Collections.Hashtable();
            IECTopologyInfo[] topoInfo = topoSession.GetTopologyInfo();
            if (null != topoInfo && 0 != topoInfo.Length)
            {
                foreach (IECTopologyInfo topo in topoInfo)
                {
                    IECTopoLayerInfo[] topoLayerInfo = topo.GetTopoLayerInfo();
                    foreach (IECTopoLayerInfo topoLayer in topoLayerInfo)
                    {
                        m_topoLayerTables.Add(topoLayer.LayerTableOwner + "." + topoLayer.LayerTableName, topo.Name);
                    }
                }
            }
        }

        private bool ExistsTopology(string topoName)
        {
            IECTopologyStorageSession topoSession = RelationalStorageSession as IECTopologyStorageSession;
            if (null == topoSession)
            {
                return false;
            }
            IECTopologyInfo[] topoInfo = topoSession.GetTopologyInfo();
            if (null == topoInfo)
            {
                return false;
            }
            foreach (IECTopologyInfo topo in topoInfo)
            {
                if (0 == topoName.ToUpper().Trim().CompareTo(topo.Name.ToUpper().Trim()))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsTopoQueryDef(IECQueryDefinition queryDef)
        {
            IECTopologyStorageSession topoSession = RelationalStorageSession as IECTopologyStorageSession;
            if (null == topoSession)
            {
                return false;
            }
            if (null == m_topoLayerTables)
            {
                GetTopoLayerList();
            }
            foreach (string tab in queryDef.Tables)
            {
                if (m_topoLayerTables.Contains(tab))
                {
                    return true;
                }
            }
            return false;

        }

        private IList GetTopoQueryList(IList queryList)
        {
            IECTopologyStorageSession topoSession = RelationalStorageSession as IECTopologyStorageSession;
            if (null == topoSession)
            {
                return new System.Collections.ArrayList();
            }

            return FilterQueryList(queryList, true);
        }

        private IList GetFeatureQueryList(IList queryList)
        {
            return FilterQueryList(queryList, false);
        }

        private IList FilterQueryList(IList queryList, bool topo)
        {
            System.Collections.ArrayList retList = new ArrayList();
            foreach (IECQueryDefinition queryDef in queryList)
            {
                if (IsTopoQueryDef(queryDef) && topo != false)
                {
                    retList.Add(queryDef);
                    continue;
                }
                if (!IsTopoQueryDef(queryDef) && topo == false)
                {
                    retList.Add(queryDef);
                    continue;
                }
            }
            return retList;
        }

        private IDictionary GetFeatureTopoMap(IList queryList)
        {
            Hashtable retTable = new Hashtable();
            foreach (IECQueryDefinition queryDef in queryList)
            {
                foreach (string tab in queryDef.Tables)
                {
                    if (m_topoLayerTables.Contains(tab))
                    {
                        if (!retTable.Contains(tab))
                        {
                            retTable.Add(tab, m_topoLayerTables[tab]);
                        }
                    }
                }
            }
            return retTable;
        }

        #endregion // IECTopologyStorageSession Members //

        #region IECQueryableStorage Members

        #region ExecuteQuery

        /// <summary>
        /// Executes the query using the RelationalStorageSession and
        /// builds a ECInstanceCursor out of the data.
        /// </summary>
        /// <param name="criteria">query to execute</param>
        /// <returns>IECInstanceCursor for the results of the query</returns>
        public IECInstanceCursor ExecuteQuery(IECCriteria criteria)
        {
            return ExecuteQuery(criteria, ECCursorModifiers.None);
        }

        /// <summary>
        /// Executes the query using the RelationalStorageSession and
        /// builds a ECInstanceCursor out of the data.
        /// </summary>
        /// <param name="criteria">query to execute</param>
        /// <param name="modifiers">query modifies</param>
        /// <returns>IECInstanceCursor for the results of the query</returns>
        public IECInstanceCursor ExecuteQuery(IECCriteria criteria, ECCursorModifiers modifiers)
        {
            return ExecuteQuery(criteria, modifiers, null);
        }

        /// <summary>
        /// Executes the query using the RelationalStorageSession and
        /// builds a ECInstanceCursor out of the data.
        /// </summary>
        /// <param name="criteria">query to execute</param>
        /// <param name="modifiers">query modifies</param>
        /// <param name="extendedParameters">extended parameters</param>
        /// <returns>IECInstanceCursor for the results of the query</returns>
        public IECInstanceCursor ExecuteQuery(IECCriteria criteria, ECCursorModifiers modifiers, IExtendedParameters extendedParameters)
        {
            bool cancelExecution = false;
            IECInstanceCursor retCursor = null;

            ExecutionController executionController = null;

            bool cancelRequestedSubscribed = false;
            if (null != extendedParameters)
            {
                ExecutionControllerAccessor.TryGetFrom(extendedParameters, out executionController);
                if (null != executionController)
                {
                    if (executionController.IsCancelRequested)
                    {
                        return ECInstanceCursor.Empty;
                    }
                    executionController.OperationSupportsCancellation = true;
                    executionController.CancelRequested += new EventHandler<CancelRequestedEventArgs>(HandleCancelRequested);
                    cancelRequestedSubscribed = true;
                }
            }

            try
            {

                if (null != ae)
                {
                    ECExecutingQueryEventArgs e = new ECExecutingQueryEventArgs(criteria);
                    ae(this, e);
                    cancelExecution = e.Cancel;
                    retCursor = e.Cursor;
                }

                if (!cancelExecution)
                {
                    IECCriteria localCriteria = criteria.Clone();
                    ECDbSupport.CriteriaSimplifyForExecution(localCriteria);
                    IECCompoundCriteria localCompoundCriteria = localCriteria as IECCompoundCriteria;

                    if (m_useMultiThreadedInstanceCursor && null != localCompoundCriteria
                        && localCompoundCriteria.CombinationOperator == ECCombinationOperations.COMBO_Or)
                    {
                        retCursor = DoExecuteParallelQuery(localCompoundCriteria, executionController, modifiers);
                    }
                    else
                    {
                        retCursor = DoExecuteQuery(localCriteria, executionController, modifiers);
                    }
                }

                if (null != af)
                {
                    ECExecutedQueryEventArgs e = new ECExecutedQueryEventArgs(criteria, retCursor);
                    af(this, e);
                }

                if (null != executionController && executionController.IsCancelRequested)
                {
                    return ECInstanceCursor.Empty;
                }

                return retCursor;
            }
            finally
            {
                if (cancelRequestedSubscribed)
                {
                    executionController.CancelRequested -= new EventHandler<CancelRequestedEventArgs>(HandleCancelRequested);
                }
            }
        }

        /// <summary>
        /// private method for executing the query.
        /// </summary>
        /// <param name="compoundCriteria">query to be executed</param>
        /// <param name="executionController">execution controller (can be null)</param>
        /// <param name="modifiers">query modifiers</param>
        /// <returns>IECInstanceCursor for the <paramref name="compoundCriteria">criteria</paramref></returns>
        private IECInstanceCursor DoExecuteParallelQuery(IECCompoundCriteria compoundCriteria, ExecutionController executionController, ECCursorModifiers modifiers)
        {
            ECMultiClassInstanceCursor retCursor = new ECMultiClassInstanceCursor(modifiers);

            foreach (IECCriteria localCriteria in compoundCriteria.CriteriaList)
            {
                IECInstanceCursor thisCursor = DoExecuteQuery(localCriteria, executionController, modifiers);
                if (thisCursor != ECInstanceCursor.Empty)
                {
                    retCursor.StartCursor(thisCursor);
                }
            }
            return retCursor;
        }

        /// <summary>
        /// private method for executing the query.
        /// </summary>
        /// <param name="localCriteria">query to be executed</param>
        /// <param name="executionController">execution controller (can be null)</param>
        /// <param name="modifiers">query modifiers</param>
        /// <returns>IECInstanceCursor for the <paramref name="localCriteria">criteria</paramref></returns>
        private IECInstanceCursor DoExecuteQuery(IECCriteria localCriteria, ExecutionController executionController, ECCursorModifiers modifiers)
        {
            #region Handle Temporal Queries

            IECTemporalStorageSession tss = RelationalStorageSession as IECTemporalStorageSession;
            if (null != tss)
            {
                bool hasHistory = false;
                bool hasValidTime = false;
                IsTemporalQuery(localCriteria, out hasHistory, out hasValidTime);
                if (hasValidTime)
                {
                    tss.QueryAtValidDate(tss.StorageDate);
                }
                else if (hasHistory)
                {
                    tss.QueryAtTransactionDate(tss.StorageDate);
                }
            }

            #endregion

            IList queryList = CreateQueriesForSimplifiedCriteria(localCriteria, m_schema, m_mappedClasses, m_relationalStorageSession, modifiers);
            if (null == queryList || 0 >= queryList.Count) // is there anything to execute queries for?
            {
                // the criteria doesn't return any rows.
                return ECInstanceCursor.Empty;
            }

            // handle the seperation of queries into features (regular queries) and topology (ie queries on a topology layer
            System.Collections.IList topoQueries = GetTopoQueryList(queryList);
            System.Collections.IList featureQueries = GetFeatureQueryList(queryList);
            System.Collections.IList sourceFeatureList = new System.Collections.ArrayList();
            System.Collections.IDictionary topoFeatureLibraryMap = GetFeatureTopoMap(topoQueries);
            IECTopologyStorageSession topoSession = RelationalStorageSession as IECTopologyStorageSession;
            if (null != topoSession)
            {
                // get the new feature queries to execute
                System.Collections.IList newQueries = topoSession.ExecuteTopoQuery(topoFeatureLibraryMap, topoQueries, sourceFeatureList);
                // add to the features that need to be returned
                foreach (IECQueryDefinition queryDef in newQueries)
                {
                    featureQueries.Add(queryDef);
                }
            }

            if (null != executionController && executionController.IsCancelRequested)
            {
                return ECInstanceCursor.Empty;
            }
            if (0 != (modifiers & ECCursorModifiers.GetResultCount))
            {
                ECCursorModifiers newModifiers = ECCursorModifiers.GetResultCount;
                int resultCount = 0;

                foreach (IECQueryDefinition queryDef in featureQueries)
                {
                    if (null != executionController && executionController.IsCancelRequested)
                    {
                        return ECInstanceCursor.Empty;
                    }
                    IECDataRowCursor dataRowCursor = null;
                    dataRowCursor = RelationalStorageSession.ExecuteQuery(queryDef, newModifiers);
                    if (null != dataRowCursor)
                    {
                        try
                        {
                            if (0 < dataRowCursor.ResultCount)
                            {
                                resultCount += dataRowCursor.ResultCount;
                            }
                        }
                        finally
                        {
                            dataRowCursor.Close();
                        }
                    }
                }
                foreach (IECQueryDefinition queryDef in sourceFeatureList)
                {
                    if (null != executionController && executionController.IsCancelRequested)
                    {
                        return ECInstanceCursor.Empty;
                    }
                    if (!featureQueries.Contains(queryDef))
                    {
                        IECDataRowCursor dataRowCursor = null;
                        try
                        {
                            dataRowCursor = RelationalStorageSession.ExecuteQuery(queryDef, newModifiers);
                            if (null != dataRowCursor && 0 < dataRowCursor.ResultCount)
                            {
                                resultCount += dataRowCursor.ResultCount;
                            }
                        }
                        finally
                        {
                            if (null != dataRowCursor)
                            {
                                dataRowCursor.Close();
                            }
                        }
                    }
                }

                if (null != executionController && executionController.IsCancelRequested)
                {
                    return ECInstanceCursor.Empty;
                }

                return new ECInstanceCursor(this, featureQueries, sourceFeatureList, modifiers & ~ECCursorModifiers.GetResultCount, resultCount, executionController);
            }
            else
            {
                if (null != executionController && executionController.IsCancelRequested)
                {
                    return ECInstanceCursor.Empty;
                }
                return new ECInstanceCursor(this, featureQueries, sourceFeatureList, modifiers, executionController);
            }
        }

        /// <summary>
        /// Checks to see what <paramref name="criteria">criteria</paramref> is directly querying from, whether
        /// IsHistory, or ValidTime...Neither true value for hasHistory or hasValidTime is an indiction that
        /// the class is not temporal
        /// </summary>
        /// <param name="criteria"><see cref="ECClassCriteria">ECClassCriteria</see> to check</param>
        /// <param name="hasHistory">The passed in criteria class has IsHistory</param>
        /// <param name="hasValidTime">The passed in criteria class has ValidTime</param>
        /// <remarks>If the the class pointed to by <paramref name="criteria">criteria</paramref> is not
        /// a temporal class, then the out parameters will not be set - ie; there is no way to tell
        /// through this method if the class is temporal or not</remarks>
        private void IsTemporalQuery(IECCriteria criteria, out bool hasHistory, out bool hasValidTime)
        {
            IECClassCriteria classCriteria = criteria as IECClassCriteria;
            IECInstanceReferenceCriteria instCriteria = criteria as IECInstanceReferenceCriteria;
            ECInstanceIdInListCriteria idListCriteria = criteria as ECInstanceIdInListCriteria;
            hasHistory = false;
            hasValidTime = false;
            IECClass classDefinition = null;
            if (null != classCriteria)
            {
                classDefinition = classCriteria.ClassDefinition;
            }
            else if (null != instCriteria)
            {
                classDefinition = instCriteria.InstanceReference.ClassDefinition;
            }
            else if (null != idListCriteria)
            {
                classDefinition = idListCriteria.ClassDefinition;
            }

            if (null != classDefinition) // is this class criteria or inst-ref criteria
            {
                ECDbMappingInfo dbInfo = new ECDbMappingInfo();
                ECDbMappedClass.ExtractDbMappingInfoFromCustomAttributes(dbInfo, classDefinition);
                if (dbInfo.TemporalSupport == "None")// not temporal
                {
                    return;
                }
                else if (dbInfo.TemporalSupport == "History") // is history
                {
                    hasHistory = true;
                }
                else // is ValidTime
                {
                    hasValidTime = true;
                }
            }
            else // if it isn't class criteria, then try for compound criteria
            {
                IECCompoundCriteria comCriteria = criteria as IECCompoundCriteria;
                if (null == comCriteria)
                {
                    return; // can't handle any other types, not a temporal class
                }
                bool hasHis;
                bool hasVal;
                foreach (IECCriteria localCriteria in comCriteria.CriteriaList)
                {
                    IsTemporalQuery(localCriteria, out hasHis, out hasVal);
                    if (hasVal) // if one has valid time, return
                    {
                        hasValidTime = true;
                        return;
                    }
                    else if (hasHis)
                    {
                        hasHistory = true;
                    }
                }
            }
        }

        #endregion

        #endregion // IECQueryableStorage Members

        #region IDump Members

        /// <summary>
        /// Dumps the state of this object.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public virtual void Dump(TextWriter output, string linePrefix)
        {
            output.WriteLine(linePrefix + "IECObjectToRelationalStorage.RelationalStorageSession:");
            this.RelationalStorageSession.Dump(output, linePrefix + "  ");
        }

        #endregion // IDump members

        #region IECVersionedStorageSession

        #region Definitions

        /// <summary>
        /// The current version of the storage
        /// </summary>
        public string Version
        {
            get
            {
                IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
                if (null != session)
                {
                    return session.Version;
                }
                return "DEFAULT";
            }
            set
            {
                IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
                if (null != session)
                {
                    session.Version = value;
                }
            }
        }

        /// <summary>
        /// Indicates if the storage only uses temporary locks for versioning
        /// </summary>
        /// <returns></returns>
        public bool OnlyTemporaryLocks
        {
            get
            {
                IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
                if (null == session)
                {
                    return true;
                }
                return session.OnlyTemporaryLocks;
            }
        }

        /// <summary>
        /// Indicates if the class's items use temporary/permanent locks
        /// </summary>
        /// <param name="classDef">The <see cref="IECClass">IECClass</see> to check</param>
        /// <returns><c>true</c> - if this item uses temporary locks</returns>
        public bool UsesTemporaryLocks(IECClass classDef)
        {
            return (this.OnlyTemporaryLocks || !IsVersionEnabled(classDef));
        }

        /// <summary>
        /// Indicates if the class is enabled for versioning
        /// </summary>
        /// <param name="classDef"></param>
        /// <returns><c>true</c> - if the class is enabled for Versioning</returns>
        public bool IsVersionEnabled(IECClass classDef)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession; ;
            if (null == session)
            {
                return false;
            }

            ECDbMappedClass dbMappedClass = this.GetDbMappedClass(classDef);
            if (null == dbMappedClass || null == dbMappedClass.PrimaryTable || string.IsNullOrEmpty(dbMappedClass.PrimaryTable.TableName))
            {
                return false;
            }

            return session.VersionEnabledTables.Contains(dbMappedClass.PrimaryTable.TableName);
        }

        #endregion

        #region Functions

        #region Versioning Functions

        /// <summary>
        /// Creates a version with the given <paramref name="versionName">Name</paramref>
        /// and a <paramref name="versionDescription">Description</paramref>, and a link
        /// to a <paramref name="parentVersionName">Parent version</paramref>
        /// </summary>
        /// <param name="versionName">Name for the version</param>
        /// <param name="versionDescription">Descriptive information</param>
        /// <param name="parentVersionName">Name of the parent version</param>
        /// <returns><c>true</c> - if created successfully</returns>
        public bool VersionCreate(string versionName, string versionDescription, string parentVersionName)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession; ;
            if (null == session)
            {
                return false;
            }

            return session.VersionCreate(versionName, versionDescription, parentVersionName);
        }

        /// <summary>
        /// Refresh the version to the parent
        /// </summary>
        /// <param name="versionName">The name of the version to refresh</param>
        /// <returns><c>true</c> - if successful, <c>false</c> otherwise</returns>
        public bool VersionRefresh(string versionName)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
            if (null == session)
            {
                return false;
            }

            return session.VersionRefresh(versionName);
        }

        /// <summary>
        /// Deletes the version with the given <paramref name="versionName">Name</paramref>
        /// </summary>
        /// <param name="versionName">Name of the version to delete</param>
        /// <returns><c>true</c> - if successful</returns>
        public bool VersionDelete(string versionName)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession; ;
            if (null == session)
            {
                return false;
            }

            return session.VersionDelete(versionName);
        }

        /// <summary>
        /// Commits data for the given version to it's parent version
        /// </summary>
        /// <param name="versionName">The name of the version to commit</param>
        /// <returns><c>true</c> - if successful</returns>
        public bool VersionCommit(string versionName)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
            if (null == session)
            {
                return false;
            }

            return session.VersionCommit(versionName);
        }

        #endregion

        #region Adding Conflict Functions

        /// <summary>
        /// Retrieves a list of versions and returns them in a <see cref="IECVersion">IECVersion</see> object
        /// </summary>
        /// <returns>An <see cref="IECVersion">IECVersion</see> object</returns>
        public IECVersion RetrieveVersions()
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession; ;
            if (null == session)
            {
                return null;
            }

            return session.RetrieveVersions();
        }

        /// <summary>
        /// Retrieves a list of versions and returns them in a <see cref="IECVersion">IECVersion</see> object
        /// </summary>
        /// <param name="versionName"></param>
        /// <returns>An <see cref="IECVersion">IECVersion</see> object</returns>
        public IECVersion RetrieveVersions(string versionName)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession; ;
            if (null == session)
            {
                return null;
            }

            return session.RetrieveVersions(versionName);
        }

        #endregion

        #region Locking

        /// <summary>
        /// Get's all the locking information for this storage.
        /// </summary>
        /// <returns>a <see cref="IList">IList</see> of <see cref="IECInstanceReference">IECInstanceReference</see></returns>
        public IList RetrieveLockInfo()
        {
            IList retList = null;
            foreach (IECClass ecClass in m_schema.GetDomainClasses())
            {
                IList tmpRet = RetrieveLockInfo(ecClass);
                if (null != tmpRet)
                {
                    if (null == retList)
                    {
                        retList = tmpRet;
                    }
                    else
                    {
                        // the two lists need to be joined
                        MergeLockInfo(retList, tmpRet);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// merges list-to-merge-from into list-to-merge-into.
        /// </summary>
        /// <param name="listToMergeInto">List that all versions from listToMergeFrom</param>
        /// <param name="listToMergeFrom">List of versions whose information will be moved to listToMergeInto</param>
        /// <remarks>Moves all information from listToMergeFrom to listToMergeInto - the null state of listToMergeFrom is
        /// unknown because all versions are removed</remarks>
        private void MergeLockInfo(IList listToMergeInto, IList listToMergeFrom)
        {
            foreach (ECVersionLockInfo oldInfo in listToMergeInto)
            {
                ECVersionLockInfo newInfo = null;
                foreach (ECVersionLockInfo tmp in listToMergeFrom)
                {
                    if (oldInfo.VersionName == tmp.VersionName)
                    {
                        newInfo = tmp;
                        break;
                    }
                }

                if (null != newInfo) // we need to merge information
                {
                    listToMergeFrom.Remove(newInfo);
                    // now the full list is not in order unfortunately..
                    // ..we need to merge values in from newInfo in oldInfo with out adding again...
                    MergeLockInfo(oldInfo, newInfo);
                }
            }

            foreach (ECVersionLockInfo newInfo in listToMergeFrom)
            {
                listToMergeInto.Add(newInfo);
            }
        }

        /// <summary>
        /// merges versionToMergeFrom into versionToMergeInto.
        /// </summary>
        /// <param name="versionToMergeInto">Version that all user from versionToMergeInto</param>
        /// <param name="versionToMergeFrom">Version whose user information will be moved to versionToMergeInto</param>
        /// <remarks>Moves all information from versionToMergeFrom to versionToMergeInto - the null state of versionToMergeFrom is
        /// unknown because all versions are removed</remarks>
        private void MergeLockInfo(ECVersionLockInfo versionToMergeInto, ECVersionLockInfo versionToMergeFrom)
        {
            foreach (ECUserLockInfo oldInfo in versionToMergeInto)
            {
                ECUserLockInfo newInfo = null;
                foreach (ECUserLockInfo tmp in versionToMergeFrom)
                {
                    if (oldInfo.Owner == tmp.Owner)
                    {
                        newInfo = tmp;
                        break;
                    }
                }

                if (null != newInfo) // we need to merge information
                {
                    versionToMergeFrom.UserLockInfo.Remove(newInfo);
                    // now the full list is not in order unfortunately..
                    // ..we need to merge values in from newInfo in oldInfo with out adding again...
                    foreach (ECInstanceLockInfo info in newInfo)
                    {
                        oldInfo.InstanceLockInfo.Add(info);
                    }
                }
            }

            foreach (ECUserLockInfo newInfo in versionToMergeFrom.UserLockInfo)
            {
                versionToMergeInto.UserLockInfo.Add(newInfo);
            }
        }

        /// <summary>
        /// Gets the locks information for a given <paramref name="ecClass">ecClass</paramref>
        /// </summary>
        /// <param name="ecClass">The class to check for locks on</param>
        /// <returns>a <see cref="IList">IList</see> of <see cref="IECInstanceReference">IECInstanceReference</see></returns>
        public IList RetrieveLockInfo(IECClass ecClass)
        {
            IList ret = new ArrayList();

            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession; ;
            if (null == session)
            {
                return ret;
            }

            ECDbMappedClass dbMappedClass = this.GetDbMappedClass(ecClass);
            if (null == dbMappedClass || null == dbMappedClass.PrimaryTable
                || null == dbMappedClass.PrimaryTable.ObjectKeyColumnDefinition
                || !session.VersionEnabledTables.Contains(dbMappedClass.PrimaryTable.TableName))
            {
                return ret;
            }
            string tableName = dbMappedClass.PrimaryTable.TableName;
            int count = dbMappedClass.PrimaryTable.ObjectKeyColumnDefinition.Count;
            string[] objectIdColumnNamesList = new string[count];
            for (int i = 0; i < count; ++i)
            {
                objectIdColumnNamesList[i] = dbMappedClass.PrimaryTable.ObjectKeyColumnDefinition[i].ColumnName;
            }

            IDictionary retInfo = session.QueryLockInfo(tableName, objectIdColumnNamesList);
            if (null == retInfo)
            {
                return ret;
            }

            string delimiter = InstanceIdConverter.Default.Delimiter;

            foreach (DictionaryEntry de in retInfo)
            {
                string version = de.Key as string;
                IDictionary IDictionary = de.Value as IDictionary;
                if (null != IDictionary)
                {
                    ECVersionLockInfo versionInfo = new ECVersionLockInfo();
                    versionInfo.VersionName = version;
                    foreach (DictionaryEntry de2 in IDictionary)
                    {
                        string user = de2.Key as string;
                        IList listOfIds = de2.Value as IList;
                        if (null != listOfIds)
                        {
                            ECUserLockInfo userInfo = new ECUserLockInfo();
                            userInfo.Owner = user;

                            foreach (IList localIds in listOfIds)
                            {
                                int count2 = localIds.Count;
                                if (1 <= count2)
                                {
                                    StringWriter sw = new StringWriter();
                                    bool writeDelimiter = false;
                                    foreach (string str in localIds)
                                    {
                                        if (writeDelimiter)
                                        {
                                            sw.Write(delimiter + str);
                                        }
                                        else
                                        {
                                            writeDelimiter = true;
                                            sw.Write(str);
                                        }
                                    }
                                    string instanceId = sw.ToString();
                                    if (null != instanceId && string.Empty != instanceId)
                                    {
                                        ECInstanceLockInfo instanceInfo = new ECInstanceLockInfo();

                                        instanceInfo.InstanceRef = new ECInstanceReference(instanceId, ecClass);

                                        userInfo.InstanceLockInfo.Add(instanceInfo);
                                    }
                                }
                            }
                            if (1 <= userInfo.InstanceLockInfo.Count)
                            {
                                versionInfo.UserLockInfo.Add(userInfo);
                            }
                        }
                    }
                    if (versionInfo.UserLockInfo.Count >= 1)
                    {
                        ret.Add(versionInfo);
                    }
                }
            }

            return ret;

        }

        #endregion

        /// <summary>
        /// Constructs a list of locked extents for the given class and property name.
        /// Each item in the returned <see cref="IDictionary">IDictionary</see> will
        /// contain a <see cref="String">String</see> with the class name, a
        /// <see cref="String">String</see> with the version, and a object[][3] with
        /// XMin, YMin, XMax, YMax as the array of four values
        /// </summary>
        /// <param name="ecClass">The class to create a extents list for</param>
        /// <param name="property">The property to create an extents list from</param>
        /// <returns></returns>
        public IDictionary ConstructLockedExtents(IECClass ecClass, IECProperty property)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
            if (null == session) // versioning is not enabled
            {
                return null;
            }
            
            ECDbMappingInfo basicMapInfo = new ECDbMappingInfo();
            ECDbMappingInfo spatialMapInfo = new ECDbMappingInfo();

            ECDbMappedClass.ExtractDbMappingInfoFromCustomAttributes(basicMapInfo, ecClass);
            ECDbMappedClass.ExtractDbMappingInfoFromCustomAttributes(spatialMapInfo, property);

            if (!spatialMapInfo.IsSpatial)
            {
                return null;
            }

            IDictionary extDic = null;

            // here is where we need to check for topo layer vs table
            IECTopologyStorageSession tpSession = session as IECTopologyStorageSession;
            // is it a topo column, and is topology supported
            if ((null != tpSession) && property.Type is ECTopoComplexRef)
            {
                // no test for topo layer needed
                extDic = tpSession.ConstructTopologyLockedExtents(basicMapInfo.TableName, spatialMapInfo.ColumnName);
            }
            else
            {
                extDic = session.ConstructLockedExtents(basicMapInfo.TableName, spatialMapInfo.ColumnName);
            }
            foreach (IDictionary itemDic in extDic.Values)
            {
                if (itemDic != null)
                {
                    itemDic.Add("Class", ecClass.Name);
                }
            }
            return extDic;
        }

        #endregion

        #region Conflict resolution

        /// <summary>
        /// Begins a "Resolve Conflict" unit of work.
        /// </summary>
        /// <param name="version">version that is to be resolved - is the destination version after resolving.</param>
        /// <returns></returns>
        public IECConflictResolutionSession BeginResolveConflicts(IECVersion version)
        {
            IList conflicts = new ArrayList();
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
            if (null == session) // versioning is not enabled
            {
                return new ECConflictResolutionSession(conflicts);
            }

            IList conflictingClassRefs = new ArrayList();

            // get a list of tables that have conflicts.
            string origVersion = session.Version;
            session.Version = version.Name;
            StringCollection conflictingTables = session.GetConflictingTables();
            foreach (string tableName in conflictingTables)
            {
                IList mappedClasses = this.GetMappedClassesForTable(tableName);
                if (0 >= mappedClasses.Count)
                {
                    continue;
                }

                IList classIdColumns = new ArrayList();

                ECDbMappedClass sampleClass = (ECDbMappedClass)mappedClasses[0];
                ECDbTableInfo dbTable = (ECDbTableInfo)(sampleClass.Tables[tableName]);
                if (null == dbTable) // not sure if this will ever happen, just in case.
                {
                    string tableNameTmp = tableName.Substring(tableName.LastIndexOf('.') + 1);
                    dbTable = (ECDbTableInfo)(sampleClass.Tables[tableNameTmp]);
                }

                if (null != dbTable.ContainerKeyColumnDefinition)
                {
                    foreach (IECColumnDefinition container in dbTable.ContainerKeyColumnDefinition)
                    {
                        classIdColumns.Add(container);
                    }
                }
                else if (null != dbTable.ObjectKeyColumnDefinition)
                {
                    foreach (IECColumnDefinition objKey in dbTable.ObjectKeyColumnDefinition)
                    {
                        classIdColumns.Add(objKey);
                    }
                }

                if (1 == mappedClasses.Count) // one class allowed in table - primary table
                {
                    classIdColumns.Add(new ECColumnInfo(string.Empty, "'" + sampleClass.ClassDefinition.Name + "'", ECRelationalDataTypes.RELDATATYPE_String));
                }
                else // potentially multiple classes allowed in a table - a primary table.
                {
                    if (null == dbTable.ClassKeyColumnDefinition)
                    {
                        string fmt = ObjectToRelationalStorage.StringResourceManager.GetString("PrimaryTableHasNoClassKey");
                        string msg = string.Format(fmt, tableName);
                        throw new System.ApplicationException(msg);
                    }
                    else
                    {
                        classIdColumns.Add(dbTable.ClassKeyColumnDefinition);
                    }
                }

                IECDataRowCursor rowCursor = session.ExecuteConflictQuery(tableName, classIdColumns);
                if (null != rowCursor)
                {
                    try
                    {
                    IECDataRow currRow = rowCursor.Read();

                    while (null != currRow)
                    {
                        string className;
                        string instanceId;
                        ECInstanceCursor.TryExtractClassNameAndId(currRow, out instanceId, out className);
                        IECClass currClass = m_schema.GetClass(className);
                        IECInstanceReference newClassRef = new ECInstanceReference(instanceId, currClass);
                        bool foundMatch = false;
                        foreach (IECInstanceReference localRef in conflictingClassRefs)
                        {
                            if (localRef.InstanceId == newClassRef.InstanceId && 
                                ECClassHelper.AreEqual(localRef.ClassDefinition, newClassRef.ClassDefinition)
                                )
                            {
                                foundMatch = true;
                                break;
                            }
                        }

                        if (!foundMatch)
                        {
                            // need to return three instances
                            // first: instance as it exists in the current version
                            IECInstance current = this.RetrieveObject(newClassRef);

                            // second: instance as it existed in the base version
                            session.UseVersionBase();
                            IECInstance theBase = this.RetrieveObject(newClassRef);

                            // third: the instance as it exists in the parent version
                            this.Version = version.Parent.Name;
                            IECInstance parent = this.RetrieveObject(newClassRef);

                            IECConflict singleConflict = new ECConflict(current, theBase, parent);
                            conflicts.Add(singleConflict);
                            conflictingClassRefs.Add(newClassRef);
                        }
                        session.Version = version.Name;
                        currRow = rowCursor.Read();
                    }
                    }
                    finally
                    {
                        rowCursor.Close();
                    }
                }
            }

            session.Version = origVersion;
            session.BeginResolveConflicts(version);
            return new ECConflictResolutionSession(conflicts);
        }

        /// <summary>
        /// Calls into the underlying storage's resolveConflict(...) method for each
        /// conflict used in resolving the conflicts for a given class.
        /// </summary>
        /// <param name="version">the version whose conflicts need to be resolved</param>
        /// <param name="conflicts">List of conflicts</param>
        /// <param name="retain">indicates which side (current or parent) to retain in the absence of a merge policy</param>
        public void ResolveConflicts(IECVersion version, IList conflicts, ECConflictRetain retain)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
            if (null == session) // versioning is not enabled
            {
                return;
            }

            foreach (IECConflict conflict in conflicts)
            {
                ECDbMappedClass dbMappedClass;
                IECInstance inst = conflict.Base;
                if (null == inst)
                {
                    inst = conflict.ChangedBase;
                }
                dbMappedClass = GetDbMappedClass(inst.ClassDefinition);

                IDictionary<string, IDictionary> decomposedRowsDictionary = null;
                dbMappedClass.DecomposeInstanceToRelationalRows(out decomposedRowsDictionary, inst);

                Array decomposedRows = GetDecomposedRowsAsArray(decomposedRowsDictionary);
                StartLogicalGroup();
                try
                {
                    ECRowSelectionData rowSelectionData = new ECRowSelectionData();
                    foreach (ECDbDecomposedDataRows rowDescriptor in decomposedRows)
                    {
                        ECDbTableInfo dbTable = rowDescriptor.Table;
                        IList<IECColumnDefinition> objectKeyColumnDefinition = dbTable.ObjectKeyColumnDefinition;

                        if (dbTable.IsSingleton)
                        {
                            string idClause = ConstructIDClauseWithLiteralValues(objectKeyColumnDefinition, rowDescriptor.SingletonRow);
                            session.ResolveConflicts(version, rowDescriptor.Table.TableName, idClause, retain);
                        }
                        else if(objectKeyColumnDefinition != null)
                        {
                            foreach (IECDataRow currRow in rowDescriptor.NonSingletonRows)
                            {
                                string idClause = ConstructIDClauseWithLiteralValues(objectKeyColumnDefinition, currRow);
                                session.ResolveConflicts(version, rowDescriptor.Table.TableName, idClause, retain);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    AbortLogicalGroup();
                    throw exc;
                }
                EndLogicalGroup();
            }
        }

        #region copied methods

        private static string ConstructIDClauseWithLiteralValues(IList<IECColumnDefinition> objectKeyColumnDefinition, IECDataRow currRow)
        {
            StringBuilder idClause = new StringBuilder();

            if (objectKeyColumnDefinition != null)
            {
                int count = 0;
                bool first = false;
                foreach (IECColumnDefinition colDef in objectKeyColumnDefinition)
                {
                    if (first)
                    {
                        idClause.Append(" AND ");
                    }
                    else
                    {
                        idClause.Append("(");
                        first = true;
                    }
                    idClause.Append(colDef.ColumnName);
                    idClause.Append(" = ");
                    idClause.Append("'" + (currRow.GetString(colDef.ColumnName) ?? string.Empty).Replace("'", "''") + "'");
                    count++;
                }
                if (0 < count)
                    idClause.Append(")");
            }

            return idClause.ToString();
        }

        /// <summary>
        /// Ends a "Resolve Conflict" unit of work
        /// </summary>
        /// <param name="version">the version whose conflicts were being resolved</param>
        /// <param name="commit"><c>true</c> if changes made should be commited</param>
        public void EndResolveConflicts(IECVersion version, bool commit)
        {
            IECVersionedStorageSession session = RelationalStorageSession as IECVersionedStorageSession;
            if (null == session) // versioning is not enabled
            {
                return;
            }
            session.EndResolveConflicts(version, commit);
        }
        #endregion

        #endregion // Functions

        #endregion // IECVersionedStorageSession
    }
}
