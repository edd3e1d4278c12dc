// Stand-in for the maker's instance comparer: whether two matched instances hold the same data.
using System.Linq;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange.Differencing
{
    public class InstanceComparer
    {
        public InstanceComparer()
        {
        }

        /// <summary>True when both are of the same class and every property has the same value in both.</summary>
        public virtual bool Compare(IECInstance source, IECInstance target)
        {
            if (source.ClassDefinition.Name != target.ClassDefinition.Name)
                return false;
            foreach (string name in source.Concat(target).Select(v => v.AccessString).Distinct())
            {
                if (!Compare(source.GetPropertyValue(name), target.GetPropertyValue(name)))
                    return false;
            }
            return true;
        }

        /// <summary>True when both are null (or missing) or hold the same text.</summary>
        public virtual bool Compare(IECPropertyValue sourceValue, IECPropertyValue targetValue)
        {
            bool sourceNull = sourceValue == null || sourceValue.IsNull;
            bool targetNull = targetValue == null || targetValue.IsNull;
            if (sourceNull || targetNull)
                return sourceNull == targetNull;
            return sourceValue.StringValue == targetValue.StringValue;
        }
    }
}
