/*
 * Looks up features in a list by exact name, or as a sub-feature as decided by
 * PublisherPersistenceStrategy.IsSubFeature. Each lookup first stores the name in m_searchString,
 * then passes MatchesName or MatchesSubFeature to List.Find, which returns the first match or
 * null. The static entry points reuse one lazily created shared instance, so the search string is
 * set again on every call.
 */
using System.Collections.Generic;
using Bentley.Map.Mobile.Shared;

namespace Bentley.Map.Mobile.DgnECPlugin
{
    class FeatureListHelper
    {
        private string m_searchString = null;

        public bool MatchesName(Bentley.Map.Mobile.Shared.Feature feature)
        {
            return feature.Name == m_searchString;
        }

        public bool MatchesSubFeature(Bentley.Map.Mobile.Shared.Feature feature)
        {
            // The search string goes in as the first argument and the candidate feature's name as
            // the second.
            return PublisherPersistenceStrategy.IsSubFeature(m_searchString, feature.Name);
        }

        public Bentley.Map.Mobile.Shared.Feature FindByName(List<Bentley.Map.Mobile.Shared.Feature> features, string featureName)
        {
            m_searchString = featureName;
            return features.Find(MatchesName);
        }

        public Bentley.Map.Mobile.Shared.Feature FindBySubFeatureName(List<Bentley.Map.Mobile.Shared.Feature> features, string featureName)
        {
            m_searchString = featureName;
            return features.Find(MatchesSubFeature);
        }

        public static bool ContainsNameOrSubFeatureName(List<Bentley.Map.Mobile.Shared.Feature> features, string featureName)
        {
            if (s_instance == null) s_instance = new FeatureListHelper();
            FeatureListHelper me = s_instance;
            me.m_searchString = featureName;
            // Exact names are tried first; the sub-feature scan runs only when no exact match
            // exists.
            return (features.Find(me.MatchesName) != null) || (features.Find(me.MatchesSubFeature) != null);
        }

        public unsafe static Bentley.Map.Mobile.Shared.Feature FindFeatureByName(List<Bentley.Map.Mobile.Shared.Feature> features, DataExportFeatureDefinition* featureDefP)
        {
            string featureName = PublisherPersistenceStrategy.GetFeatureName(featureDefP);
            // A null name read from the native definition yields null without any search.
            if (featureName != null)
            {
                return FindFeatureByName(features, featureName);
            }
            return null;
        }

        public static Bentley.Map.Mobile.Shared.Feature FindFeatureByName(List<Bentley.Map.Mobile.Shared.Feature> features, string featureName)
        {
            if (s_instance == null) s_instance = new FeatureListHelper();
            FeatureListHelper me = s_instance;
            me.m_searchString = featureName;
            return features.Find(me.MatchesName);
        }

        private static FeatureListHelper s_instance = null;
    }
}
