// Stand-in for the maker's Design Sync instance comparer: the exchange comparer, which hosts
// derive from to change how their instances are compared.
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Differencing
{
    public class DesignSyncInstanceComparer : InstanceComparer
    {
        public DesignSyncInstanceComparer()
            : base()
        {
        }
    }
}
