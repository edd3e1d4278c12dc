// Stand-in for the maker's instance hasher: the key under which an instance is matched with its
// counterpart in another set.
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Differencing
{
    public class InstanceHasher
    {
        public InstanceHasher()
        {
        }

        /// <summary>The instance's own id; hosts whose ids change between sets override this.</summary>
        public virtual string GetHashValue(IECInstance instance)
        {
            return instance.InstanceId;
        }
    }
}
