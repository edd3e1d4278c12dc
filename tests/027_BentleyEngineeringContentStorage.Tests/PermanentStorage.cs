/*
 * Turns the EC storage interfaces into four hooks that a subclass fills in: Insert, Update, Delete
 * and ReadAll. Each public write builds the "-ing" arguments and raises that event if anyone
 * listens. It returns early when Cancel was set; otherwise it calls the hook and then raises the
 * "-ed" event. Queries and retrieval load every row through ReadAll and filter in memory.
 * Logical-group calls do nothing unless overridden.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.StorageTranslation.Tests
{
    /// <summary>
    /// The test's permanent storage (the host's part): raises the storage events before and after each
    /// write, as a permanent storage does, and leaves out a write whose "-ing" event was cancelled. Where
    /// the rows are kept is the subclass's business.
    /// </summary>
    internal abstract class PermanentStorage : ECStorage, IECObjectToPermanentStorage, IECQueryableStorage, IECInsertableStorage,
        IECUpdateableStorage, IECDeleteableStorage, IECRetrieveableStorage, IECLogicalGroupHandler
    {
        public event ECInsertingObjectEventHandler InsertingObject;
        public event ECInsertedObjectEventHandler InsertedObject;
        public event ECUpdatingObjectEventHandler UpdatingObject;
        public event ECUpdatedObjectEventHandler UpdatedObject;
        public event ECDeletingObjectEventHandler DeletingObject;
        public event ECDeletedObjectEventHandler DeletedObject;

        /// <summary>
        /// Called only from the public write methods, after the "-ing" event went uncancelled;
        /// overrides need not raise events themselves.
        /// </summary>
        protected abstract void Insert(IECInstance instance);
        protected abstract void Update(IECInstance instance);
        protected abstract void Delete(IECInstanceReference reference);
        /// <summary>
        /// Public, and called afresh on each query or retrieval, so it must return every stored
        /// instance every time.
        /// </summary>
        public abstract IList<IECInstance> ReadAll();

        public virtual void StartLogicalGroup() { }
        public virtual void EndLogicalGroup() { }
        public virtual void AbortLogicalGroup() { }

        /// <summary>
        /// Claims every class and criteria type, so a policy read from this storage reports it
        /// queryable for all of them; the in-memory evaluator does the actual matching.
        /// </summary>
        public bool IsQueryable(Bentley.ECObjects.Schema.IECClass ecClass) { return true; }
        public bool SupportsQueryType(Type criteriaType) { return true; }

        /// <summary>
        /// Keeps ReadAll's order; when nothing matches, the cursor holds an empty list.
        /// </summary>
        public IECInstanceCursor ExecuteQuery(IECCriteria criteria)
        {
            ECCriteriaEvaluator evaluator = ECCriteriaEvaluator.CreateFromECCriteria(criteria);
            List<IECInstance> found = new List<IECInstance>();
            foreach (IECInstance instance in ReadAll())
                if (evaluator.Match(instance))
                    found.Add(instance);
            return new SimpleListInstanceCursor(found);
        }

        /// <summary>
        /// Modifiers are ignored: a request for a count or for no data still gets full instances.
        /// </summary>
        public IECInstanceCursor ExecuteQuery(IECCriteria criteria, ECCursorModifiers modifiers)
        {
            return ExecuteQuery(criteria);
        }

        /// <summary>
        /// Linear scan by InstanceId only; the reference's class is not compared, so the first
        /// instance read with that id wins. Returns null when there is none.
        /// </summary>
        public IECInstance RetrieveObject(IECInstanceReference reference)
        {
            foreach (IECInstance instance in ReadAll())
                if (instance.InstanceId == reference.InstanceId)
                    return instance;
            return null;
        }

        public void InsertObject(IECInstance newObject)
        {
            ECInsertingObjectEventArgs args = new ECInsertingObjectEventArgs(newObject);
            // An event with no subscribers is null, hence the check.
            if (null != InsertingObject)
                InsertingObject(this, args);
            // Cancel is read after every handler has run; any one of them setting it skips both
            // the write and the "-ed" event.
            if (args.Cancel)
                return;
            // If the hook throws, the "-ed" event is not raised.
            Insert(newObject);
            if (null != InsertedObject)
                InsertedObject(this, new ECInsertedObjectEventArgs(newObject));
        }

        public void UpdateObject(IECInstance updatedObject)
        {
            ECUpdatingObjectEventArgs args = new ECUpdatingObjectEventArgs(updatedObject);
            if (null != UpdatingObject)
                UpdatingObject(this, args);
            if (args.Cancel)
                return;
            Update(updatedObject);
            if (null != UpdatedObject)
                UpdatedObject(this, new ECUpdatedObjectEventArgs(updatedObject));
        }

        public void DeleteObject(IECInstanceReference instanceToDelete)
        {
            ECDeletingObjectEventArgs args = new ECDeletingObjectEventArgs(instanceToDelete);
            if (null != DeletingObject)
                DeletingObject(this, args);
            if (args.Cancel)
                return;
            Delete(instanceToDelete);
            if (null != DeletedObject)
                DeletedObject(this, new ECDeletedObjectEventArgs(instanceToDelete));
        }
    }
}
