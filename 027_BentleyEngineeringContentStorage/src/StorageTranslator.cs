using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.StorageTranslation
{
    public class StorageTranslator : System.MarshalByRefObject
    {
        #region Private Constants
        private const int POSTING_CHUNK_SIZE = 100;
        #endregion
        #region Private Attributes
        private IECObjectToWorkingStorage m_workingStorage;
        private IECObjectToPermanentStorage m_permanentStorage;

        /// <summary>
        /// TranslatingWorkingToPermanent
        /// </summary>
        TranslatingWorkingToPermanent m_translatingWorkingToPermanent;

        /// <summary>
        /// TranslatedWorkingToPermanent
        /// </summary>
        TranslatedWorkingToPermanent m_translatedWorkingToPermanent;
        /// <summary>
        /// TranslatingPermanentToWorking
        /// </summary>
        TranslatingPermanentToWorking m_translatingPermanentToWorking;
        /// <summary>
        /// TranslatedPermanentToWorking
        /// </summary>
        TranslatedPermanentToWorking m_translatedPermanentToWorking;
        /// <summary>
        /// WorkingToPermanentNewInstanceException
        /// </summary>
        WorkingToPermanentNewInstanceException m_workingToPermanentNewInstanceException;
        /// <summary>
        /// WorkingToPermanentUpdatedInstanceException
        /// </summary>
        WorkingToPermanentUpdatedInstanceException m_workingToPermanentUpdatedInstanceException;

        /// <summary>
        /// WorkingToPermanentDeletedInstanceException
        /// </summary>
        WorkingToPermanentDeletedInstanceException m_workingToPermanentDeletedInstanceException;

        /// <summary>
        /// Amount of memory used by the process when we started.  This is used
        /// as a performance optimization in our CheckMemroy method.
        /// </summary>
        private long m_baselineMem;
        #endregion

        #region Public Events
        /// <summary>
        /// TranslatingWorkingToPermanent
        /// </summary>
        public event TranslatingWorkingToPermanent TranslatingWorkingToPermanent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_translatingWorkingToPermanent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_translatingWorkingToPermanent -= value;
            }
        }
        /// <summary>
        /// TranslatedWorkingToPermanent
        /// </summary>
        public event TranslatedWorkingToPermanent TranslatedWorkingToPermanent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_translatedWorkingToPermanent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_translatedWorkingToPermanent -= value;
            }
        }
        /// <summary>
        /// TranslatingPermanentToWorking
        /// </summary>
        public event TranslatingPermanentToWorking TranslatingPermanentToWorking
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_translatingPermanentToWorking += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_translatingPermanentToWorking -= value;
            }
        }
        /// <summary>
        /// TranslatedPermanentToWorking
        /// </summary>
        public event TranslatedPermanentToWorking TranslatedPermanentToWorking
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_translatedPermanentToWorking += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_translatedPermanentToWorking -= value;
            }
        }
        /// <summary>
        /// WorkingToPermanentNewInstanceException
        /// </summary>
        public event WorkingToPermanentNewInstanceException WorkingToPermanentNewInstanceException
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_workingToPermanentNewInstanceException += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_workingToPermanentNewInstanceException -= value;
            }
        }
        /// <summary>
        /// WorkingToPermanentUpdatedInstanceException
        /// </summary>
        public event WorkingToPermanentUpdatedInstanceException WorkingToPermanentUpdatedInstanceException
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_workingToPermanentUpdatedInstanceException += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_workingToPermanentUpdatedInstanceException -= value;
            }
        }


        /// <summary>
        /// WorkingToPermanentDeletedInstanceException
        /// </summary>
        public event WorkingToPermanentDeletedInstanceException WorkingToPermanentDeletedInstanceException
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_workingToPermanentDeletedInstanceException += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_workingToPermanentDeletedInstanceException -= value;
            }
        }

        #endregion

        #region Public Properties
        public IECObjectToPermanentStorage PermanentStorage
        {
            get
            {
                return m_permanentStorage;
            }
        }

        public IECObjectToWorkingStorage WorkingStorage
        {
            get
            {
                return m_workingStorage;
            }
        }

        #endregion
        public StorageTranslator(IECObjectToPermanentStorage permanentStorage, IECObjectToWorkingStorage workingStorage)
        {
            m_permanentStorage = permanentStorage;
            m_workingStorage = workingStorage;

            //
            // We have observed that the much slower calls to GetTotalMemory(true) are required to stabilize the memory usage
            // over time.  Assuming that we call CheckMem prior to creating our initial objects and then only ponce again when
            // we are done, we will have cleared out any of the junk allocated by the startup process.
            //
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            m_baselineMem = System.GC.GetTotalMemory(false);
        }

        /// <summary>
        /// This method is called repeatedly throughout the PermanentToWorking and WorkingToPermanent procedures
        /// to ensure that heap memory usage does not grow excessively.  The amount of memory allowed to grow
        /// between iterations is configurable.  Smaller values will yield less overall memory usage at the expense
        /// of slighlty longer translations.
        /// </summary>
        private void CheckMem(long maxDelta)
        {
            long i = System.GC.GetTotalMemory(false);
            if (i - m_baselineMem < maxDelta)
                return;

            //
            // This path is only taken when we have grown the heap memory by a large enough amount to warrant the call to GC.Collect
            // to clean it up.  This path may be taken once or twice during the Permanent to Working process.
            //
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            m_baselineMem = System.GC.GetTotalMemory(false);
        }

        public void CheckMem()
        {
            this.CheckMem(4 << 20);
        }

        // Do not "time out" this instance
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void PermanentToWorking(IECCriteria criteria)
        {
            ECCursorModifiers modifiers = 0;
            this.PermanentToWorking(criteria, modifiers, false);
        }

        public void PermanentToWorking(IECCriteria criteria, ECCursorModifiers modifiers, bool useModifiers)
        {
            if (m_translatingPermanentToWorking != null)
            {
                TranslatePermanentToWorkingEventArgs TranslatingWorkingToPermanentEventArgs = new TranslatePermanentToWorkingEventArgs(m_workingStorage, m_permanentStorage, criteria);
                m_translatingPermanentToWorking(this, TranslatingWorkingToPermanentEventArgs);
            }

            ((IECChangeTrackedStorage)m_workingStorage).SuspendChangeTracking();
            try
            {
                IECInstanceCursor cursor;
                if (useModifiers)
                {
                    ECCursorModifiers newModifiers = modifiers;

                    //
                    // We only actually need to retrieve the locking information from the permanent storage when
                    // one or both of the MarkTemporaryLock or ClearModified modifiers are specified.  The else
                    // path is optimized for the case when the IECLockingPermanentStorage object is being used but
                    // the locking information is not required.
                    //
                    if ((modifiers & (ECCursorModifiers.MarkTemporaryLock | ECCursorModifiers.ClearModified)) != 0)
                    {
                        newModifiers |= ECCursorModifiers.IncludeLockingInfo;
                    }

                    cursor = ((IECQueryableStorage)m_permanentStorage).ExecuteQuery(criteria, newModifiers);
                }
                else
                {
                    cursor = ((IECQueryableStorage)m_permanentStorage).ExecuteQuery(criteria);
                }

                try
                {
                    this.CheckMem();

                    IECInstance instance = cursor.Read();
                    while (instance != null)
                    {
                        this.CheckMem();

                        if (useModifiers && (modifiers & (ECCursorModifiers.MarkTemporaryLock | ECCursorModifiers.ClearModified)) != 0)
                        {
                            IECLockInfo info = cursor.LockInfo;
                            if (ECLockState.Locked != info.LockState || info.IsTemporaryLock)
                            {
                                ((IECChangeTrackedStorage)m_workingStorage).PopulateInstance(instance);
                            }
                            else
                            {
                                m_workingStorage.PopulateInstance(instance, true, info);
                            }
                        }
                        else
                        {
                            ((IECChangeTrackedStorage)m_workingStorage).PopulateInstance(instance);
                        }

                        instance = null;

                        this.CheckMem();

                        instance = cursor.Read();
                    }
                }
                finally
                {
                    cursor.Close();
                }
            }
            finally
            {
                ((IECChangeTrackedStorage)m_workingStorage).ResumeChangeTracking();
            }
            if (m_translatedPermanentToWorking != null)
            {
                TranslatePermanentToWorkingEventArgs TranslatedPermanentToWorkingEventArgs = new TranslatePermanentToWorkingEventArgs(m_workingStorage, m_permanentStorage, criteria);
                m_translatedPermanentToWorking(this, TranslatedPermanentToWorkingEventArgs);
            }
        }

        public void WorkingToPermanent(bool resynchWorkingStorage)
        {
            this.WorkingToPermanent(resynchWorkingStorage, null);
        }

        public void WorkingToPermanent(bool resynchWorkingStorage, IECCriteria criteria)
        {
            ArrayList itemsToRemoveFromWorking = null;
            //
            // Key = instance being replaced, Value = string value to store in itemsToRemoveWorking
            // Note that we store the string value in this collection because calling GetEnumerator over and over
            // during the resync process is expensive, and storing the string value in this collection is both
            // inexpensive and convenient.
            //
            IDictionary itemMap = null;
            bool failTranslationDueToExceptions = false;
            Exception failingException = null;    //  The exception we throw in the event the TranslationException feature is enabled
            bool continueTranslation = true;

            IECWorkingStateInstanceCursor updateCursor = null;
            IECWorkingStateInstanceCursor insertCursor = null;
            IECWorkingStateInstanceCursor deleteCursor = null;

            if (resynchWorkingStorage)
            {
                itemsToRemoveFromWorking = new ArrayList();
                itemMap = new Hashtable();
            }

            if (m_translatingWorkingToPermanent != null)
                m_translatingWorkingToPermanent(this, new TranslationEventArgs(m_workingStorage, m_permanentStorage));
            ((IECLogicalGroupHandler)m_permanentStorage).StartLogicalGroup();
            try
            {
                {
                    bool failTrans = false;
                    Exception failExc = null;

                    insertCursor = ((IECChangeTrackedStorage)m_workingStorage).ExecuteStateQuery(ECWorkingDataStates.New, criteria, ECCursorModifiers.None);
                    this.ProcessInsertsToPermanent(insertCursor, out failTrans, out continueTranslation, out failExc, itemsToRemoveFromWorking, itemMap, resynchWorkingStorage);
                    if (failTrans)
                    {
                        failTranslationDueToExceptions = true;
                        if (null == failingException)
                            failingException = failExc;
                    }
                }

                if (continueTranslation)
                {
                    bool failTrans = false;
                    Exception failExc = null;

                    updateCursor = ((IECChangeTrackedStorage)m_workingStorage).ExecuteStateQuery(ECWorkingDataStates.Modified, criteria, ECCursorModifiers.None);
                    this.ProcessUpdatesInPermanent(updateCursor, out failTrans, out continueTranslation, out failExc, itemsToRemoveFromWorking, resynchWorkingStorage);
                    if (failTrans)
                    {
                        failTranslationDueToExceptions = true;
                        if (null == failingException)
                            failingException = failExc;
                    }
                }

                if (continueTranslation)
                {
                    bool failTrans = false;
                    Exception failExc = null;

                    deleteCursor = ((IECChangeTrackedStorage)m_workingStorage).ExecuteStateQuery(ECWorkingDataStates.Deleted, criteria  , ECCursorModifiers.None);
                    this.ProcessDeletesFromPermanent(deleteCursor, out failTrans, out continueTranslation, out failExc);
                    if (failTrans)
                    {
                        failTranslationDueToExceptions = true;
                        if (null == failingException)
                            failingException = failExc;
                    }
                }

                if (continueTranslation)
                {
                    this.ProcessTopologyChangesInPermanent(itemMap);
                }

                if (resynchWorkingStorage && !failTranslationDueToExceptions)
                {
                    IECLogicalGroupHandler workingHandler = m_workingStorage as IECLogicalGroupHandler;
                    if (null != workingHandler)
                        workingHandler.StartLogicalGroup();
                    try
                    {
                        foreach (IECInstanceReference reference in itemsToRemoveFromWorking)
                        {
                            object o = itemMap[reference.InstanceId];
                            string s;
                            if (null == o)
                            {
                                s = reference.InstanceId;
                            }
                            else
                            {
                                s = o as string;
                            }
                            ECInstanceReference newReference = new ECInstanceReference (s, reference.ClassDefinition);
                            IECInstance instance = ((IECRetrieveableStorage)m_permanentStorage).RetrieveObject(newReference);
                            if (null != instance)
                                ((IECChangeTrackedStorage)m_workingStorage).ReplaceInstance(reference, instance);
                            else
                                ((IECChangeTrackedStorage)m_workingStorage).RemoveInstance(reference);
                        }	//  foreach
                        if (null != workingHandler)
                        {
                            workingHandler.EndLogicalGroup();
                            workingHandler = null;
                        }
                    }
                    finally
                    {
                        if (null != workingHandler)
                            workingHandler.AbortLogicalGroup();
                    }

                    //
                    // The working storage GetInstanceCursor function is really IECChangeTrack storage, and has an option to leave
                    // the history of the cursor behind.  In the case where we are requiring a resynch, we use the cursor interface to
                    // remove all the dirty instances from the cursor, but we then discard the history altogether by calling
                    // ClearChangeHistory on the working storage directly.  This will free up all references
                    // that might be held by the cursor and allow ourselves to release any memory used to support working storage.
                    //
                    if (null != insertCursor)
                        insertCursor.ClearChangeHistory();
                    if (null != updateCursor)
                        updateCursor.ClearChangeHistory();
                    if (null != deleteCursor)
                        deleteCursor.ClearChangeHistory();
                }

                if (!failTranslationDueToExceptions)
                    ((IECLogicalGroupHandler)m_permanentStorage).EndLogicalGroup();
                else
                    throw failingException;
            }
            catch (Exception exception)
            {
                try
                {
                    ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                }
                catch
                {
                }
                throw new ApplicationException(exception.Message, exception);
            }
            finally
            {
                if (null != insertCursor)
                    insertCursor.Close();
                if (null != updateCursor)
                    updateCursor.Close();
                if (null != deleteCursor)
                    deleteCursor.Close();

                if (m_translatedWorkingToPermanent != null)
                    m_translatedWorkingToPermanent(this, new TranslationEventArgs(m_workingStorage, m_permanentStorage));
            }
        }

        private void ProcessTopologyChangesInPermanent (IDictionary itemMap)
        {
            IECInstanceCursor cursor = ((IECChangeTrackedStorage)m_workingStorage).ExecuteStateQuery(ECWorkingDataStates.PostingOperation);
            if (null == cursor)
                return;
            try
            {
                IECInstance instance = cursor.Read();
                if (null == instance)
                    return;

                // insert of the topo feature may have occurred in the same session in which we're doing the updates
                ((IECLogicalGroupHandler)m_permanentStorage).StartLogicalGroup();
                while (null != instance)
                {
                    ECTopoRelationUpdatePostingOperation update = instance as ECTopoRelationUpdatePostingOperation;
                    if (null != update)
                    {
                        string newId = null == itemMap ? null : itemMap[update.FeatureRef.InstanceId] as string;
                        if (newId != null && newId != string.Empty)
                            update.FeatureRef.InstanceId = newId;
                        ((IECUpdateableStorage)m_permanentStorage).UpdateObject(update);
                    }
                    else
                        ((IECUpdateableStorage)m_permanentStorage).UpdateObject(instance);

                    instance = cursor.Read();
                }
                ((IECLogicalGroupHandler)m_permanentStorage).EndLogicalGroup();
            }
            catch (Exception excep)
            {
                try
                {
                    ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                }
                catch (Exception)
                {
                    //  Dont allow the abort exceptions to mask the original exception
                }
                throw new ApplicationException(string.Empty, excep);
            }
            finally
            {
                cursor.Close();
            }
        }


        /// <summary>
        /// Processes the updates of the specified cursor
        /// as they are being made to the permanent storage
        /// facility.  First, we commit as many objects
        /// as possible on the permanent storage facility,
        /// and when one fails we "remember" that it failed
        /// and go back to load the objects that were successfully
        /// committed on the permanent storage so that these
        /// objects will be removed from the working storage
        /// id list.  Then we throw that exception.
        /// </summary>
        private void ProcessUpdatesInPermanent(IECWorkingStateInstanceCursor cursor, out bool failTranslationDueToExceptions, out bool continueTranslation, out Exception failingException, IList itemsToRemoveFromWorking, bool resynchWorkingStorage)
        {
            failTranslationDueToExceptions = false;
            failingException = null;
            continueTranslation = true;
            if (null == cursor)
                return;
            IECInstance instance = cursor.Read();
            while (null != instance)
            {
                // need to commit in chunks of 100, reasoning:
                // we don't want to insert all instances if failure will occur on the 1001th item
                ((IECLogicalGroupHandler)m_permanentStorage).StartLogicalGroup();
                bool logicalGroupTerminatedSuccessfully  = false;
                ArrayList objectsUpdated = null;
                try
                {
                    objectsUpdated = new ArrayList(POSTING_CHUNK_SIZE);
                    while (objectsUpdated.Count < POSTING_CHUNK_SIZE && instance != null)
                    {
                        objectsUpdated.Add(instance);
                        try
                        {
                            ((IECUpdateableStorage)m_permanentStorage).UpdateObject(instance);
                            if (resynchWorkingStorage)
                            {
                                IECInstanceReference reference = ((IECChangeTrackedStorage)m_workingStorage).InstanceRequiresResynchronization(instance);
                                if (null != reference)
                                    itemsToRemoveFromWorking.Add(reference);
                            }
                        }
                        catch (Exception e)
                        {
                            if (null != m_workingToPermanentUpdatedInstanceException)
                            {
                                TranslationExceptionEventArgs eventArgs = new TranslationExceptionEventArgs(m_workingStorage, m_permanentStorage, e, false);
                                eventArgs.ExceptionInstance = instance;
                                m_workingToPermanentUpdatedInstanceException(this, eventArgs);
                                if (eventArgs.FailTranslation)
                                {
                                    failTranslationDueToExceptions = true;
                                    failingException = eventArgs.TranslationException;
                                }
                                if (eventArgs.Cancel)
                                {
                                    continueTranslation = false;
                                    instance = null;
                                    break;
                                }
                                else if (eventArgs.RetainChangeHistory)
                                {
                                    cursor.RetainChangeHistory(eventArgs.ExceptionInstance);
                                }
                            }
                            else throw;
                        }
                        instance = cursor.Read();
                    }
                    if (!failTranslationDueToExceptions)
                    {
                        logicalGroupTerminatedSuccessfully = true;
                        ((IECLogicalGroupHandler)m_permanentStorage).EndLogicalGroup();
                    }
                    else
                    {
                        ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                    }
                }
                catch (Exception exception)
                {
                    try
                    {
                        ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                    }
                    catch (Exception)
                    {
                        //  Dont allow the abort exceptions to mask the original exception
                    }
                    if (logicalGroupTerminatedSuccessfully && null != objectsUpdated)
                    {
                        foreach (IECInstance aInstance in objectsUpdated)
                        {
                            ((IECUpdateableStorage)m_permanentStorage).UpdateObject(aInstance);
                        }
                    }
                    throw new ApplicationException(string.Empty, exception);
                }
            }
        }

        /// <summary>
        /// Processes the deletes of the specified cursor
        /// as they are being made to the permanent storage
        /// facility.  First, we commit as many objects
        /// as possible on the permanent storage facility,
        /// and when one fails we "remember" that it failed
        /// and go back to load the objects that were successfully
        /// committed on the permanent storage so that these
        /// objects will be removed from the working storage
        /// id list.  Then we throw that exception.
        /// </summary>
        private void ProcessDeletesFromPermanent(IECWorkingStateInstanceCursor cursor,  out bool failTranslationDueToExceptions, out bool continueTranslation, out Exception failingException)
        {
            failTranslationDueToExceptions = false;
            failingException = null;
            continueTranslation = true;
            if (null == cursor)
                return;
            IECInstanceReference reference = cursor.ReadReference();
            while (null != reference)
            {
                // need to commit in chunks of 100, reasoning:
                // we don't want to insert all instances if failure will occur on the 1001th item
                ((IECLogicalGroupHandler)m_permanentStorage).StartLogicalGroup();
                bool logicalGroupTerminatedSuccessfully  = false;
                ArrayList objectsDeleted = null;
                try
                {
                    objectsDeleted = new ArrayList(POSTING_CHUNK_SIZE);
                    while (objectsDeleted.Count < POSTING_CHUNK_SIZE && reference != null)
                    {
                        objectsDeleted.Add(reference);
                        try
                        {
                            ((IECDeleteableStorage)m_permanentStorage).DeleteObject(reference);
                        }
                        catch (Exception e)
                        {
                            if (null != m_workingToPermanentDeletedInstanceException)
                            {
                                TranslationExceptionEventArgs eventArgs = new TranslationExceptionEventArgs(m_workingStorage, m_permanentStorage, e, false);
                                eventArgs.ExceptionReference = reference;
                                m_workingToPermanentDeletedInstanceException(this, eventArgs);
                                if (eventArgs.FailTranslation)
                                {
                                    failTranslationDueToExceptions = true;
                                    failingException = eventArgs.TranslationException;
                                }
                                if (eventArgs.Cancel)
                                {
                                    continueTranslation = false;
                                    reference = null;
                                    break;
                                }
                                else if (eventArgs.RetainChangeHistory)
                                {
                                    cursor.RetainChangeHistory(eventArgs.ExceptionReference);
                                }
                            }
                            else throw;
                        }
                        reference = cursor.ReadReference();
                    }
                    if (!failTranslationDueToExceptions)
                    {
                        logicalGroupTerminatedSuccessfully = true;
                        ((IECLogicalGroupHandler)m_permanentStorage).EndLogicalGroup();
                    }
                    else
                    {
                        ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                    }
                }
                catch (Exception exception)
                {
                    try
                    {
                        ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                    }
                    catch (Exception)
                    {
                        //  Dont allow the abort exceptions to mask the original exception
                    }
                    if (logicalGroupTerminatedSuccessfully && null != objectsDeleted)
                    {
                        foreach (IECInstanceReference aReference in objectsDeleted)
                        {
                            ((IECDeleteableStorage)m_permanentStorage).DeleteObject(aReference);
                        }
                    }
                    throw new ApplicationException(string.Empty, exception);
                }
            }
        }

        /// <summary>
        /// Manages inserts to permanent storage in a similar manner
        /// to the processing of updates.
        /// </summary>
        private void ProcessInsertsToPermanent(IECWorkingStateInstanceCursor cursor, out bool failTranslationDueToExceptions, out bool continueTranslation, out Exception failingException, IList itemsToRemoveFromWorking, IDictionary itemMap, bool resynchWorkingStorage)
        {
            failTranslationDueToExceptions = false;
            failingException = null;
            continueTranslation = true;
            if (null == cursor)
                return;
            IECInstance instance = cursor.Read();
            if (null != instance)
            {
                IECTemporalStorage temporalStorage = m_permanentStorage as IECTemporalStorage;
                if (null != temporalStorage)
                {
                    temporalStorage.StartDate = temporalStorage.StorageDate;
                    temporalStorage.EndDate = DateTime.MaxValue;
                    temporalStorage.MakeSequencedChanges = true;
                }
            }
            while (instance != null)
            {
                // need to commit in chunks of 100, reasoning:
                // we don't want to insert all instances if failure will occur on the 1001th item
                ((IECLogicalGroupHandler)m_permanentStorage).StartLogicalGroup();
                bool logicalGroupTerminatedSuccessfully  = false;
                ArrayList objectsInserted = null;
                Hashtable instanceMap = new Hashtable();
                try
                {
                    instanceMap.Clear();
                    objectsInserted = new ArrayList(POSTING_CHUNK_SIZE);
                    for (; (objectsInserted.Count < POSTING_CHUNK_SIZE) && (instance != null); instance = cursor.Read())
                    {
                        objectsInserted.Add(instance);
                        try
                        {
                            string oldId = instance.InstanceId;
                            ((IECInsertableStorage)m_permanentStorage).InsertObject(instance);
                            if (resynchWorkingStorage)
                            {
                                // note: since we're still in the loop (to process the next instance), we don't
                                // yet know if the object will be inserted successfully.  So we need to postpone
                                // deleting the instance from working storage until all instances in the logical
                                // group have successfully been inserted.  For now, store the info and wait.
                                instanceMap.Add(instance, oldId);
                                itemsToRemoveFromWorking.Add(new ECInstanceReference(oldId, instance.ClassDefinition));
                            }
                        }
                        catch (Exception e)
                        {
                            if (null != m_workingToPermanentNewInstanceException)
                            {
                                TranslationExceptionEventArgs eventArgs = new TranslationExceptionEventArgs(m_workingStorage, m_permanentStorage, e, false);
                                TranslationExceptionEventArgs TranslatingWorkingToPermanentExceptionEventArgs = eventArgs;
                                TranslatingWorkingToPermanentExceptionEventArgs.ExceptionInstance = instance;
                                m_workingToPermanentNewInstanceException(this, TranslatingWorkingToPermanentExceptionEventArgs);
                                if (eventArgs.FailTranslation)
                                {
                                    failTranslationDueToExceptions = true;
                                    failingException = eventArgs.TranslationException;
                                }
                                if (eventArgs.Cancel)
                                {
                                    continueTranslation = false;
                                    instance = null;
                                    break;
                                }
                                else if (eventArgs.RetainChangeHistory)
                                {
                                    cursor.RetainChangeHistory(eventArgs.ExceptionInstance);
                                }
                            }
                            else throw;
                        }
                    }
                    if (!failTranslationDueToExceptions)
                    {
                        logicalGroupTerminatedSuccessfully = true;
                        ((IECLogicalGroupHandler)m_permanentStorage).EndLogicalGroup();
                    }
                    else
                    {
                        ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                    }
                    // note: even in the failure case above, we've managed to get through the
                    // entire batch (of 100 or less), so we should obey the resync instruction
                    // for the ones that succeeded.
                    if (resynchWorkingStorage)
                    {
                        foreach (IECInstance newInstance in instanceMap.Keys)
                        {
                            string oldId = instanceMap[newInstance] as string;
                            if (oldId.CompareTo(newInstance.InstanceId) != 0)
                            {
                                itemMap.Add(oldId, newInstance.InstanceId);
                            }
                        }
                    }

                }
                catch (Exception exception)
                {
                    try
                    {
                        ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                    }
                    catch (Exception)
                    {
                        //  Dont allow the abort exceptions to mask the original exception
                    }
                    if (logicalGroupTerminatedSuccessfully && null != objectsInserted)
                    {
                        foreach (IECInstance aInstance in objectsInserted)
                        {
                            ((IECInsertableStorage)m_permanentStorage).InsertObject(aInstance);
                        }
                    }
                    throw new ApplicationException(string.Empty, exception);
                }
            }
        }

        public void WorkingToPermanentAsNew()
        {
            if (m_translatingWorkingToPermanent != null)
            {
                TranslationEventArgs TranslatingWorkingToPermanentEventArgs = new TranslationEventArgs(m_workingStorage, m_permanentStorage);
                m_translatingWorkingToPermanent(this, TranslatingWorkingToPermanentEventArgs);
            }
            ((IECLogicalGroupHandler)m_permanentStorage).StartLogicalGroup();
            try
            {
                IECInstanceCursor cursor = ((IECIterableStorage)m_workingStorage).GetInstanceCursor();
                if (null != cursor)
                {
                    IECInstance instance = cursor.Read();
                    while (instance != null)
                    {
                        ((IECInsertableStorage)m_permanentStorage).InsertObject(instance);
                        instance = cursor.Read();
                    }
                }
                ((IECChangeTrackedStorage)m_workingStorage).ClearChangeHistory();
                ((IECLogicalGroupHandler)m_permanentStorage).EndLogicalGroup();
            }
            catch (Exception exception)
            {
                ((IECLogicalGroupHandler)m_permanentStorage).AbortLogicalGroup();
                throw new ApplicationException(string.Empty, exception);
            }
            finally
            {
                if (m_translatedWorkingToPermanent != null)
                {
                    TranslationEventArgs TranslatedWorkingToPermanentEventArgs = new TranslationEventArgs(m_workingStorage, m_permanentStorage);
                    m_translatedWorkingToPermanent(this, TranslatedWorkingToPermanentEventArgs);
                }
            }
        }
    }
}
