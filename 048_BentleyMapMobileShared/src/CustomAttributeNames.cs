/*
 * String names for custom attributes, covering search, suggestions, instance labels, feature
 * categories, zoom limits, property values, images, default monikers, class and property
 * priorities, assemblies and database class hints. Because CustomAttribute compares by name, each
 * of these strings serves as the identity of an attribute within a list.
 */
namespace Bentley.Map.Mobile.Shared
{
    public static class CustomAttributeNames
    {
        public const string SEARCHABLE = "Searchable";
        public const string SEARCH_SUGGESTION = "SearchSuggestion";
        public const string INSTANCE_LABEL_SPEC = "InstanceLabelSpecification";
        public const string PROPERTY_NAME = "PropertyName";
        public const string FEATURE_CATEGORY = "FeatureCategory";
        public const string FEATURE_ZOOM_MIN = "FeatureZoomMin";
        public const string FEATURE_ZOOM_MAX = "FeatureZoomMax";
        public const string PROPERTY_VALUE = "PropertyValue";
        public const string CUSTOM_IMAGE_SPECIFICATION = "CustomImageSpecification";
        public const string PROPERTY_MONIKER_DEFAULT = "Moniker_Default";
        public const string CLASS_PRIORITY = "ClassPriority";
        public const string PROPERTY_PRIORITY = "Priority";
        public const string NAMED_GROUP_IS_ASSEMBLY = "NamedGroupIsAssembly";
        public const string DB_CLASS_HINT = "ECDbClassHint";
    }
}
