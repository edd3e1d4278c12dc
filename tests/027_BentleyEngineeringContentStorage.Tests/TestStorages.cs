/*
 * In-memory working storage that records what happened to each instance since its change history
 * was last cleared. Instances are held by instance id, and a second map gives each id a New,
 * Modified or Deleted state. PopulateInstance marks ids New unless tracking is suspended. Modify
 * marks only ids that have no state yet, so an added instance stays New. Delete removes the
 * instance but keeps a reference to it. ExecuteStateQuery walks the state map and returns a cursor
 * that yields live instances for New and Modified ids and the kept references for Deleted ones.
 * ClearChangeHistory empties both maps.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.StorageTranslation.Tests
{
    /// <summary>
    /// The test's working storage (the host's part): instances kept in memory with the state each got since
    /// it was populated (new, modified, deleted), so a translation can post them.
    /// </summary>
    internal class MemoryWorkingStorage : ECStorage, IECObjectToWorkingStorage, IECChangeTrackedStorage, IECIterableStorage
    {
        public readonly Dictionary<string, IECInstance> Instances = new Dictionary<string, IECInstance>();
        private readonly Dictionary<string, ECWorkingDataStates> m_states = new Dictionary<string, ECWorkingDataStates>();
        private readonly Dictionary<string, IECInstanceReference> m_deleted = new Dictionary<string, IECInstanceReference>();
        /// <summary>
        /// A counter rather than a flag, so suspend and resume calls can nest; tracking is on only
        /// at zero.
        /// </summary>
        private int m_suspended;

        public void SuspendChangeTracking() { m_suspended++; }
        public void ResumeChangeTracking() { m_suspended--; }

        public void PopulateInstance(IECInstance instance)
        {
            Instances[instance.InstanceId] = instance;
            // While suspended, the instance is stored but gets no state, so a state query does not
            // report it as new.
            if (m_suspended == 0)
                m_states[instance.InstanceId] = ECWorkingDataStates.New;
        }

        public void PopulateInstance(IECInstance instance, bool locked, IECLockInfo lockInfo)
        {
            PopulateInstance(instance);
        }

        public void Modify(IECInstance instance)
        {
            Instances[instance.InstanceId] = instance;
            // An id that already has a state keeps it: a New instance that is modified is still
            // reported as New. This check ignores the suspend counter.
            if (!m_states.ContainsKey(instance.InstanceId))
                m_states[instance.InstanceId] = ECWorkingDataStates.Modified;
        }

        public void Delete(IECInstance instance)
        {
            Instances.Remove(instance.InstanceId);
            // Deleted overwrites any earlier state. The reference is kept because the instance has
            // left Instances, and the state query must still report it.
            m_states[instance.InstanceId] = ECWorkingDataStates.Deleted;
            m_deleted[instance.InstanceId] = new ECInstanceReference(instance.InstanceId, instance.ClassDefinition);
        }

        public IECWorkingStateInstanceCursor ExecuteStateQuery(ECWorkingDataStates states)
        {
            return ExecuteStateQuery(states, null, ECCursorModifiers.None);
        }

        public IECWorkingStateInstanceCursor ExecuteStateQuery(ECWorkingDataStates states, IECCriteria criteria, ECCursorModifiers modifiers)
        {
            List<IECInstance> instances = new List<IECInstance>();
            List<IECInstanceReference> references = new List<IECInstanceReference>();
            foreach (KeyValuePair<string, ECWorkingDataStates> state in m_states)
            {
                // The requested states act as flags; an entry matches when it shares any bit with
                // them, so asking for New or Modified returns both kinds.
                if ((state.Value & states) == 0)
                    continue;
                // Deleted ids are read from m_deleted because their instance is gone; this relies
                // on Delete filling both maps.
                if (state.Value == ECWorkingDataStates.Deleted)
                    references.Add(m_deleted[state.Key]);
                else
                    instances.Add(Instances[state.Key]);
            }
            return new ListStateCursor(instances, references);
        }

        public IECInstanceReference InstanceRequiresResynchronization(IECInstance instance)
        {
            return null;
        }

        public void ReplaceInstance(IECInstanceReference instanceRef, IECInstance instance)
        {
            // The entry is removed under the old id first, so a replacement under a new id leaves
            // no stale entry. The state map is not touched.
            Instances.Remove(instanceRef.InstanceId);
            Instances[instance.InstanceId] = instance;
        }

        public void RemoveInstance(IECInstanceReference instanceRef)
        {
            Instances.Remove(instanceRef.InstanceId);
        }

        public void ClearChangeHistory()
        {
            // After this, no id has a state, so the next Modify marks an id as Modified again.
            m_states.Clear();
            m_deleted.Clear();
        }

        public IECInstanceCursor GetInstanceCursor()
        {
            return new SimpleListInstanceCursor(new List<IECInstance>(Instances.Values));
        }

        private class ListStateCursor : SimpleECWorkingStateInstanceCursor
        {
            private readonly Queue<IECInstance> m_instances;
            private readonly Queue<IECInstanceReference> m_references;
            /// <summary>
            /// Fixed at construction as the total of instances and references; it does not shrink
            /// as items are read.
            /// </summary>
            private readonly int m_count;

            public ListStateCursor(List<IECInstance> instances, List<IECInstanceReference> references)
            {
                m_instances = new Queue<IECInstance>(instances);
                m_references = new Queue<IECInstanceReference>(references);
                m_count = instances.Count + references.Count;
            }

            protected override void DoClose() { }
            protected override IECInstance DoRead() { return m_instances.Count > 0 ? m_instances.Dequeue() : null; }

            protected override IECInstanceReference DoReadReference()
            {
                if (m_references.Count > 0)
                    return m_references.Dequeue();
                // When no references remain, reading a reference falls through to the instances
                // and builds a reference from the next one. Deleted references therefore come
                // first, then the rest, and null is returned once both queues are empty.
                IECInstance instance = DoRead();
                return null == instance ? null : new ECInstanceReference(instance.InstanceId, instance.ClassDefinition);
            }

            protected override int GetResultCount() { return m_count; }
        }
    }
}
