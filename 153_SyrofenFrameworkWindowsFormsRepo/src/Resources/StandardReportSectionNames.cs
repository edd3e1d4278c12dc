/*
 * Defines string constants that name standard report sections, each value spelled exactly like its
 * identifier and grouped under the existing comments. Because they are const, their values are
 * copied into any assembly that references them when it compiles, so a changed value only takes
 * effect there after that assembly is rebuilt.
 */
using Syrofen.Framework.Windows.Forms.Reporting.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.Resources
{
	#region Struct StandardReportSectionNames

	/// <summary>
	/// Holds only constants, so no instance is needed; the names are read as
	/// StandardReportSectionNames.Name.
	/// </summary>
	public struct StandardReportSectionNames
	{
		#region Constants

		// Test reporting
		public const string ProjectPropertiesSection			= "ProjectPropertiesSection";
		public const string ScenarioSummarySection				= "ScenarioSummarySection";

		// Simple Reporting
		public const string GeometrySection						= "GeometrySection";
		public const string ElevationsSection					= "ElevationsSection";
		public const string TwHydraulicsSection					= "TwHydraulicsSection";
		public const string SystemFlowSection					= "SystemFlowSection";
		/// <summary>
		/// Unlike its neighbours, this value has no Section suffix, so callers must use the exact
		/// string.
		/// </summary>
		public const string DesignConstraints					= "DesignConstraints";
		public const string UserDefinedAttributesSection		= "UserDefinedAttributesSection";
		public const string ElementDetailsSection				= "ElementDetailsSection";
		public const string MultipleElementReport				= "MultipleElementReport";
		//SewerCAD specific
		public const string PipeCharacteristicsSection			= "PipeCharacteristicsSection";
		public const string HydraulicSummarySection				= "HydraulicSummarySection";
		public const string ElevationsDepthsTableSection		= "ElevationsDepthsTableSection";
		public const string PipeDesignOptionsSection			= "PipeDesignOptionsSection";
		public const string PipeDesignConstraintsSection		= "PipeDesignConstraintsSection";
		/// <summary>
		/// ElevationsDepthsSection and ElevationsDepthsTableSection are separate values, so
		/// matching on a prefix would not tell them apart.
		/// </summary>
		public const string ElevationsDepthsSection				= "ElevationsDepthsSection";
		public const string AlternativeSummaryReport			= "AlternativeSummaryReport";
		public const string LibraryStatusSection				= "LibraryStatusSection";
		public const string DomainElementInventorySection		= "DomainElementInventorySection";
		public const string SupportElementInventorySection		= "SupportElementInventorySection";

		// StormCAD
		public const string UpstreamPipedFlowSummary			= "UpstreamPipedFlowSummary";
		public const string ExternalPipeFlowSummary				= "ExternalPipeFlowSummary";
		public const string InletCharacteristicsSection			= "InletCharacteristicsSection";
		public const string InletFlowSummary					= "InletFlowSummary";
		public const string HeadlossSection						= "HeadlossSection";
		public const string CatchmentCharacteristics			= "CatchmentCharacteristics";
		public const string CatchmentFlowSummary				= "CatchmentFlowSummary";
		public const string ConduitPipeInventory				= "ConduitPipeInventory";

		// WaterCAD
		public const string PressurePipesInventory				= "PressurePipesInventory";
		public const string LateralInventory					= "LateralInventory";
		/// <summary>
		/// ScenarioSummaryReport is a different string from ScenarioSummarySection in the test
		/// group.
		/// </summary>
		public const string ScenarioSummaryReport				= "ScenarioSummaryReport";
		public const string DemandSummarySection				= "DemandSummarySection";
		public const string GlobalAdjustmentsSummary			= "GlobalAdjustmentsSummary";
		public const string CalculatedResultsSummary			= "CalculatedResultsSummary";
		public const string OperatingRangeSummary				= "OperatingRangeSummary";
		public const string StorageSummary						= "StorageSummary";
		#endregion // Constants
	}

	#endregion // Struct StandardReportSectionNames
}
