/*
 * Holds the names of the storm sewer ribbon button groups as string constants, prefixed by ribbon
 * area such as Home, Tools, Analysis, Layout, Select, ElementTables and Results. The value of
 * every constant here equals the constant's own name, so the name seen in code is the exact key
 * string. Because the fields are const, the compiler copies their values into each referencing
 * assembly, and changing a value means rebuilding those assemblies.
 */
namespace Syrofen.StormSewerProduct.UI.Integration
{
	/// <summary>
	/// A struct with only const members holds no instance data and serves only as a container for
	/// the keys.
	/// </summary>
	public struct StormSewerRibbonButtonGroupNames
	{
		public const string Home_ComputeButtonGroup = "Home_ComputeButtonGroup";

		/// <summary>
		/// Numbered suffixes only make the names distinct. No code here reads or orders by the
		/// numbers.
		/// </summary>
		public const string Tools_ButtonGroup1 = "Tools_ButtonGroup1";
		public const string Tools_ButtonGroup2 = "Tools_ButtonGroup2";
		public const string Tools_ButtonGroup3 = "Tools_ButtonGroup3";
		public const string Tools_ButtonGroup4 = "Tools_ButtonGroup4";
		public const string Tools_ButtonGroup5 = "Tools_ButtonGroup5";
		public const string Tools_ButtonGroup6 = "Tools_ButtonGroup6";

		/// <summary>
		/// The Compute and Component series share the Analysis_ prefix but are separate keys, so
		/// Analysis_ComputeGroup1 and Analysis_ComponentGroup1 never match each other.
		/// </summary>
		public const string Analysis_ComputeGroup1 = "Analysis_ComputeGroup1";
		public const string Analysis_ComputeGroup2 = "Analysis_ComputeGroup2";
		public const string Analysis_ComputeGroup3 = "Analysis_ComputeGroup3";
		public const string Analysis_ComponentGroup1 = "Analysis_ComponentGroup1";
		public const string Analysis_ComponentGroup2 = "Analysis_ComponentGroup2";
		public const string Analysis_ComponentGroup3 = "Analysis_ComponentGroup3";
		public const string Analysis_ComponentGroup4 = "Analysis_ComponentGroup4";

		public const string Catalog_Group1 = "Catalog_Group1";

		public const string ResultsGroup1 = "ResultsGroup1";

		public const string LayoutGroup1 = "LayoutGroup1";
		/// <summary>
		/// The a-suffixed names are full strings of their own. LayoutGroup0a is not equal to
		/// LayoutGroup0 in an exact comparison, and it is not grouped with it in any way.
		/// </summary>
		public const string LayoutGroup0 = "LayoutGroup0";
		public const string LayoutGroup0a = "LayoutGroup0a";
		public const string LayoutGroup2 = "LayoutGroup2";
		public const string LayoutGroup2a = "LayoutGroup2a";
		public const string LayoutGroup3 = "LayoutGroup3";
		public const string LayoutGroup4 = "LayoutGroup4";
		public const string LayoutGroup4a = "LayoutGroup4a";
		public const string LayoutGroup5 = "LayoutGroup5";
		public const string LayoutGroup6 = "LayoutGroup6";
		public const string LayoutGroup7 = "LayoutGroup7";
		/// <summary>
		/// Layout_ViewGroup1 uses an underscore after Layout, whereas the numbered LayoutGroup keys
		/// do not, so the two forms cannot be derived from one another.
		/// </summary>
		public const string Layout_ViewGroup1 = "Layout_ViewGroup1";
		public const string SelectByElementGroup1 = "SelectByElementGroup1";
		public const string SelectByElementGroup2 = "SelectByElementGroup2";
		public const string SelectByElementGroup3 = "SelectByElementGroup3";
		public const string SelectByElementGroup4 = "SelectByElementGroup4";
		public const string SelectByElementGroup5 = "SelectByElementGroup5";
		public const string SelectByAttributeGroup1 = "SelectByAttributeGroup1";
		public const string SelectByAttributeGroup2 = "SelectByAttributeGroup2";
		public const string SelectByAttributeGroup3 = "SelectByAttributeGroup3";
		public const string SelectByAttributeGroup4 = "SelectByAttributeGroup4";
		public const string SelectByAttributeGroup5 = "SelectByAttributeGroup5";
		public const string ElementTablesGroup1 = "ElementTablesGroup1";
		public const string ElementTablesGroup2 = "ElementTablesGroup2";
		public const string ElementTablesGroup3 = "ElementTablesGroup3";
		public const string ElementTablesGroup4 = "ElementTablesGroup4";
		public const string ElementTablesGroup4a = "ElementTablesGroup4a";
		public const string ElementTablesGroup5 = "ElementTablesGroup5";
		/// <summary>
		/// These two keys continue the SelectByElement and SelectByAttribute series above. Where a
		/// const is declared has no effect on its value.
		/// </summary>
		public const string SelectByElementGroup6 = "SelectByElementGroup6";
		public const string SelectByAttributeGroup6 = "SelectByAttributeGroup6";

		/// <summary>
		/// From here on the keys mix area prefixes and continue earlier series, such as
		/// Analysis_ComputeGroup4 and ResultsGroup2. Search by name rather than by position when
		/// looking for a group.
		/// </summary>
		public const string Home_Layout_Group1 = "Home_Layout_Group1";
		public const string Home_AnalysisGroup_Group1 = "Home_AnalysisGroup_Group1";
		public const string Home_AnalysisGroup_Group5 = "Home_AnalysisGroup_Group5";
		public const string Analysis_ComputeGroup4 = "Analysis_ComputeGroup4";
		public const string Analysis_ComputeGroup5 = "Analysis_ComputeGroup5";
		public const string Home_Tools_Group1 = "Home_Tools_Group1";
		public const string Home_Tools_Group2 = "Home_Tools_Group2";
		public const string Home_Tools_Group3 = "Home_Tools_Group3";
		/// <summary>
		/// LayoutGroup3a is a separate key from LayoutGroup3 and LayoutGroup3 is declared earlier
		/// in the struct.
		/// </summary>
		public const string LayoutGroup3a = "LayoutGroup3a";
		public const string Analysis_AnalysisGroup1 = "Analysis_AnalysisGroup1";
		public const string Analysis_AnalysisGroup2 = "Analysis_AnalysisGroup2";
		public const string Analysis_SCADAGroup1 = "Analysis_SCADAGroup1";
		public const string ResultsGroup2 = "ResultsGroup2";
		public const string Home_CommonComponents_Group1 = "Home_CommonComponents_Group1";
		public const string Analysis_ComputeTools_Group1 = "Analysis_ComputeTools_Group1";
		/// <summary>
		/// The Tools_Tools_ keys are distinct from Tools_ButtonGroup keys and from Home_Tools_ keys
		/// even though all three relate by name to tools.
		/// </summary>
		public const string Tools_Tools_Group1 = "Tools_Tools_Group1";
		public const string Tools_Tools_Group2 = "Tools_Tools_Group2";
		public const string Components_Operational_Group1 = "Components_Operational_Group1";
		public const string Components_Catalog_Group1 = "Components_Catalog_Group1";
		public const string ResultsGroup3 = "ResultsGroup3";
		public const string ResultsGroup4 = "ResultsGroup4";
		public const string Tools_Tools_Group3 = "Tools_Tools_Group3";
		public const string Tools_Tools_Group4 = "Tools_Tools_Group4";
	}
}
