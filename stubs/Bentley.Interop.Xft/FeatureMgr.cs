// Stand-in for the CAD host's feature (XFM) COM interop (Bentley.Interop.Xft): the feature
// manager and its feature and property definitions. There is no CAD host and no XFM project here,
// so the manager defines no feature: every lookup answers null.
namespace Bentley.Interop.Xft
{
    public class FeatureMgr
    {
        /// <summary>The definition of the named feature; null when no loaded project defines it.</summary>
        public virtual FeatureDef GetFeatureDefinition(string name)
        {
            return null;
        }
    }

    public class FeatureMgrClass : FeatureMgr
    {
    }

    public abstract class FeatureDef
    {
        public abstract string Name { get; }
        public abstract string DisplayName { get; }
        public abstract bool IsCollection { get; }
        public abstract int PropertyCount { get; }
        public abstract PropertyDef GetPropertyDefinition(int index);
    }

    public abstract class PropertyDef
    {
        public abstract string Name { get; }
    }
}
