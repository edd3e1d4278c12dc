// Stand-in for the maker's change sets: instances, each marked as new, modified or deleted, to be
// written to a repository in one go.
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence
{
    public enum ChangeSetElementState
    {
        InsertNew,
        Modified,
        Deleted
    }

    public class ChangeSet : IEnumerable<IECInstance>, IDisposable
    {
        private readonly List<IECInstance> m_instances = new List<IECInstance>();
        private readonly List<ChangeSetElementState> m_states = new List<ChangeSetElementState>();

        /// <param name="ownsInstances">Whether Dispose lets go of the instances it holds.</param>
        public ChangeSet(bool ownsInstances)
        {
            OwnsInstances = ownsInstances;
        }

        public bool OwnsInstances { get; private set; }

        public int Count
        {
            get { return m_instances.Count; }
        }

        public void Add(IECInstance instance, ChangeSetElementState state)
        {
            m_instances.Add(instance);
            m_states.Add(state);
        }

        public void Add(IList<IECInstance> instances, ChangeSetElementState state)
        {
            foreach (IECInstance instance in instances)
                Add(instance, state);
        }

        public void Remove(IECInstance instance)
        {
            int index = m_instances.IndexOf(instance);
            if (index >= 0)
            {
                m_instances.RemoveAt(index);
                m_states.RemoveAt(index);
            }
        }

        public ChangeSetElementState GetElementState(IECInstance instance)
        {
            return m_states[m_instances.IndexOf(instance)];
        }

        public IEnumerator<IECInstance> GetEnumerator()
        {
            return m_instances.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            if (OwnsInstances)
            {
                m_instances.Clear();
                m_states.Clear();
            }
        }
    }
}
