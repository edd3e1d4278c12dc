/*
 * Gathers help topic identifiers as string constants, extending StandardHelpIDs with the storm
 * sewer product's dialogs, editors and reports. Being const, each value is copied into calling
 * assemblies at compile time, so a changed value only reaches callers that are rebuilt. Several
 * names share one value and therefore open the same topic.
 */
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Support
{
	public class StormSewerProductHelpIDs : StandardHelpIDs
	{
		public const string CnAreaList = "35007";

		public const string ElevationArea = "35010";

		public const string ElevationFlow = "35015";

		public const string ElevationWidth = "35127";

		public const string ElevationVolume = "35011";

		public const string GenericUnitHydrograph = "35008";

		public const string HydrologicRatingCurve = "35016";

		public const string RainfallHydrograph = "35009";

		public const string SurfaceDepthArea = "35012";

		public const string GeometryPolylineVertices = "35028";

		public const string TidalElevation = "35014";

		public const string TimeOfConcentration = "35006";

		public const string InflowList = "35017";

		public const string GenericChannel = "35018";

		public const string ManningsList = "35026";

		public const string CompositeOutletStructure = "35024";

		public const string ConduitControlStructure = "35110";

		public const string CatalogPipe = "35023";

		public const string CumulativeRainfallCurves = "35106";

		public const string GeometryPolygonVertices = "35101";

		public const string GlobalRainfall = "35056";

		public const string ProfileGraph = "35053";

		public const string UsingGarvivik = "34990";

		public const string HowDoI = "34992";

		public const string RainfallCurveSettings = "35064";

		public const string RainfallCurveImportSettings = "35104";

		public const string IrregularWeirCrossSection = "35065";

		/// <summary>
		/// The new modifier hides the base class constant: code naming StandardHelpIDs.Unassigned
		/// gets the base value, and code naming this class gets this one.
		/// </summary>
		public new const string Unassigned = "10000";

		public const string PumpCurveDefinitions = "35083";

		public const string Pump_Curve_Manager = "35084";

		public const string Aquifer_DialogBox = "35086";

		public const string Pollutant_DialogBox = "35087";

		public const string Land_Use_DialogBox = "35088";

		public const string Land_Use_CollectionCatchmentGrid = "35089";

		public const string Control_Sets_DialogBox = "35090";

		public const string Evaporation_DialogBox = "35091";

		public const string Climatology_DialogBox = "60072";

		public const string SnowPack_DialogBox = "35093";

		public const string DimensionlessRainfallCurveLibraryElementEditor = "35105";

		/// <summary>
		/// CalcDetailedSummary carries the same value, so either name opens this topic.
		/// </summary>
		public const string CalculationDetailedSummary = "35113";

		/// <summary>
		/// Same value as CalcExecutiveSummary below; the two names are interchangeable.
		/// </summary>
		public const string CalculationExecutiveSummary = "35112";

		public const string ContinuitySummary = "35094";

		public const string CalcExecutiveSummary = "35112";

		public const string CalcDetailedSummary = "35113";

		public const string TextEditor = "35116";

		public const string PolylineArea = "35118";

		/// <summary>
		/// Shares its value with PolylineArea, so both names lead to one topic.
		/// </summary>
		public const string GlobalEdit = "35118";

		public const string PumpDefinitionEditor_EngLibraries = "35119";

		public const string RationalMethodIDFCurveDialogBox = "35121";

		public const string PumpCollection = "35123";

		public const string CivilStormCoverPage = "89997";

		public const string RealTimeKinematic_DialogBox = "40032";

		public const string Pollutographs = "40033";

		public const string PollutographsCollection = "40035";

		public const string PollutantsResults = "40036";

		public const string LandUses = "40037";

		public const string SWMMRTKUnitHydrographs = "60074";
	}
}
