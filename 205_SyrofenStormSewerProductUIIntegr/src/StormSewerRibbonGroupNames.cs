/*
 * Defines the string names of storm sewer ribbon groups as compile-time constants, with each value
 * spelled exactly like its field name.
 */
namespace Syrofen.StormSewerProduct.UI.Integration
{
  /// <summary>
  /// The struct only holds constants, so any instance carries no state. Because the fields are
  /// const, their values are copied into calling assemblies when those are compiled, and callers
  /// must be rebuilt after a value changes.
  /// </summary>
  public struct StormSewerRibbonGroupNames
  {
    public const string HomeLayoutGroup = "HomeLayoutGroup";
    public const string Analysis_ComputeGroup = "Analysis_ComputeGroup";
    public const string Analysis_ComponentsGroup = "Analysis_ComponentsGroup";
    public const string Analysis_CatalogGroup = "Analysis_CatalogGroup";
    public const string ResultsGroup = "ResultsGroup";
    public const string SWMMExtensionsGroup = "SWMMExtensionsGroup";
    public const string Layout_ViewGroup = "Layout_ViewGroup";
    public const string FlexTablesButtonGroup = "FlexTablesButtonGroup";
    /// <summary>
    /// Unlike most entries, this value and the next two do not end in Group.
    /// </summary>
    public const string Layout_RunoffandPond = "Layout_RunoffandPond";
    public const string Layout_Pressure = "Layout_Pressure";
    public const string Analysis_SCADA = "Analysis_SCADA";
    public const string Analysis_ComputeToolsGroup = "Analysis_ComputeToolsGroup";
    public const string Components_CommonGroup = "Components_CommonGroup";
    public const string Components_OperationalGroup = "Components_OperationalGroup";
    public const string Components_CatalogGroup = "Components_CatalogGroup";
    public const string Components_OtherGroup = "Components_OtherGroup";
  }
}
