namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
  /// <summary>
  /// Names and versions of the custom attribute schemas looked up when publishing; a name together
  /// with its major and minor version identifies one schema.
  /// </summary>
  public static class SchemaNames
  {
    public const string STANDARD_CUSTOM_ATTRIBUTES_SCHEMA_NAME = "Bentley_Standard_CustomAttributes";
    /// <summary>
    /// Together these give version 1.5 of the standard custom attributes schema.
    /// </summary>
    public const int STANDARD_CUSTOM_ATTRIBUTES_SCHEMA_VERSION_MAJOR = 1;
    public const int STANDARD_CUSTOM_ATTRIBUTES_SCHEMA_VERSION_MINOR = 5;

    public const string EDITOR_CUSTOM_ATTRIBUTES_SCHEMA_NAME = "EditorCustomAttributes";
    /// <summary>
    /// Together these give version 1.0 of the editor custom attributes schema.
    /// </summary>
    public const int EDITOR_CUSTOM_ATTRIBUTES_SCHEMA_VERSION_MAJOR = 1;
    public const int EDITOR_CUSTOM_ATTRIBUTES_SCHEMA_VERSION_MINOR = 0;
  }

  /// <summary>
  /// Attribute and property names are matched by these exact strings, so renaming a value here
  /// changes which attributes are found.
  /// </summary>
  public static class CustomAttributes
  {
    /// <summary>
    /// Custom attribute used to determine if a feature is searchable or not from a user interface standpoint.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_SEARCHABLE = "Searchable";

    /// <summary>
    /// Custom attribute used to determine if the feature should be displayed in a search suggestion or not.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_SEARCH_SUGGESTION = "SearchSuggestion";

    /// <summary>
    /// Custom attribute containing specification to use for generating the label information.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_INSTANCE_LABEL_SPEC = "InstanceLabelSpecification";

    /// <summary>
    /// Custom attribute used to determine the property name used by the property criteria below.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_PROPERTY_NAME = "PropertyName";

    /// <summary>
    /// Custom attribute used to specify the 'Category' of the feature, which will be used to lookup the moniker for rendering.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_FEATURE_CATEGORY = "FeatureCategory";

    /// <summary>
    /// Custom attribute used to specify the minimum zoom level at which the feature should be displayed.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_FEATURE_ZOOM_MIN = "FeatureZoomMin";

    /// <summary>
    /// Custom attribute used to specify the maximum zoom level at which the feature should be displayed.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_FEATURE_ZOOM_MAX = "FeatureZoomMax";

    /// <summary>
    /// Custom attribute used to determine the value of the property used for moniker symbol criteria below.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_PROPERTY_VALUE = "PropertyValue";

    /// <summary>
    /// Custom attribute containing the specification to use to custom find the image to be used for this element.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_CUSTOM_IMAGE_SPECIFICATION = "CustomImageSpecification";

    /// <summary>
    /// Custom attribute used to determine the default moniker symbol value for the triplet of criteria
    /// property name, property value, and symbol name.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_PROPERTY_MONIKER_DEFAULT = "Moniker_Default";

    /// <summary>
    /// Custom attribute used to determine the ordering value for the class display.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_CLASS_PRIORITY = "ClassPriority";

    /// <summary>
    /// Custom attribute used to determine the ordering value for a property.
    /// </summary>
    public const string CUSTOM_ATTRIBUTE_PROPERTY_PRIORITY = "Priority";
  }
}
