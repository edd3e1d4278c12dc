// Stand-in for the maker's object set comparer: matches a changed set of instances with the
// original set by hash value and lists what was added, modified and deleted.
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange
{
    /// <summary>One difference: Changed is null for a deletion, Original for an insertion.</summary>
    public class InstanceDifference
    {
        public InstanceDifference(ChangeSetElementState state, IECInstance original, IECInstance changed)
        {
            State = state;
            Original = original;
            Changed = changed;
        }

        public ChangeSetElementState State { get; private set; }
        public IECInstance Original { get; private set; }
        public IECInstance Changed { get; private set; }
    }

    public class ObjectSetComparer
    {
        public ObjectSetComparer(IList<IECInstance> changed, IList<IECInstance> original, InstanceHasher hasher, InstanceComparer comparer)
        {
            Differences = new List<InstanceDifference>();

            var originals = new Dictionary<string, IECInstance>();
            foreach (IECInstance instance in original)
                originals[hasher.GetHashValue(instance)] = instance;

            foreach (IECInstance instance in changed)
            {
                string hash = hasher.GetHashValue(instance);
                IECInstance match;
                if (!originals.TryGetValue(hash, out match))
                {
                    Differences.Add(new InstanceDifference(ChangeSetElementState.InsertNew, null, instance));
                    continue;
                }
                originals.Remove(hash);
                if (!comparer.Compare(match, instance))
                    Differences.Add(new InstanceDifference(ChangeSetElementState.Modified, match, instance));
            }

            foreach (IECInstance instance in original)
            {
                if (originals.ContainsValue(instance))
                    Differences.Add(new InstanceDifference(ChangeSetElementState.Deleted, instance, null));
            }
        }

        public List<InstanceDifference> Differences { get; private set; }
    }
}
