// Stand-in for the maker's XFM working storage (Bentley.EngineeringContent.Storage.Xfm): the
// working storage that maps an EC schema to the host's XFM features. The host makes it over the
// schema of its XFM project; the default instance is the working storage made last (none until
// one is made: there is no XFM project here). A class's root feature name is the "RootFeatureName"
// of its ECXfm custom attribute.
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Storage.Xfm
{
    public partial class ECObjectToXfmWorkingStorage
    {
        private static ECObjectToXfmWorkingStorage s_default;

        public ECObjectToXfmWorkingStorage(IECSchema ecSchema)
        {
            ECSchema = ecSchema;
            s_default = this;
        }

        public IECSchema ECSchema { get; private set; }

        /// <summary>The working storage of the host's XFM project, or null when none was made.</summary>
        public static ECObjectToXfmWorkingStorage GetDefaultInstance(bool create, bool includeSessionFeatures)
        {
            return s_default;
        }

        /// <summary>The root feature name the class's ECXfm custom attribute gives, or null.</summary>
        public static string GetRootFeatureNameFromCustomAttribute(IECClass ecClass)
        {
            ECClass concrete = ecClass as ECClass;
            IECInstance attribute = concrete == null ? null : concrete.GetCustomAttributes("ECXfm");
            if (attribute == null)
                return null;
            IECPropertyValue value = attribute["RootFeatureName"];
            return value == null || value.IsNull ? null : value.StringValue;
        }
    }
}
