using Syrofen.Support.Units;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// The names of the sewer schema's element types and alternatives that the sewer pressure
	/// adapter reads (the type names of the data set's schema tables).
	/// </summary>
	public static class DomainElementTypes
	{
		public const string AirValve = "AirValve";
		// 139's pump (the sewer's directed node) is a gravity node, which holds its Physical_InvertElevation.
		public const string BaseDirectedNode = "GravityNode";
		public const string CatchBasin = "CatchBasin";
		public const string GravityNode = "GravityNode";
		public const string InfiltrationAndInflow = "InfiltrationAndInflow";
		public const string JunctionChamber = "JunctionChamber";
		public const string Manhole = "Manhole";
		public const string Outfall = "Outfall";
		public const string PressureJunction = "PressureJunction";
		public const string PressurePipe = "PressurePipe";
		public const string PressureSystemNode = "PressureSystemNode";
		public const string SanitaryLoading = "SanitaryLoading";
		public const string WetWell = "WetWell";
	}

	public static class SupportElementTypes
	{
		public const string IdahoControl = "IdahoControl";
	}

	/// <summary>The names of the schema fields that the sewer pressure adapter reads.</summary>
	public static class DomainFieldNames
	{
		public const string DarcyWeisbachType_KinematicViscosity = "DarcyWeisbachType_KinematicViscosity";
		public const string ElementID = "ElementID";
		public const string EpaNetEngine_LiquidSpecificGravity = "EpaNetEngine_LiquidSpecificGravity";
		public const string EpaNetEngine_MinPossiblePressure = "EpaNetEngine_MinPossiblePressure";
		public const string FixedLoadType_FixedLoad = "FixedLoadType_FixedLoad";
		public const string HMITopologyDownstreamLinkID = "HMITopologyDownstreamLinkID";
		public const string HMITopologyStartNodeID = "HMITopologyStartNodeID";
		public const string HMITopologyStopNodeID = "HMITopologyStopNodeID";
		public const string HydrographLoadType_HydrographIndex = "HydrographLoadType_HydrographIndex";
		public const string InflowList = "InflowList";
		public const string InflowPatternType_BaseInflow = "InflowPatternType_BaseInflow";
		public const string InflowPatternType_InflowPattern = "InflowPatternType_InflowPattern";
		public const string InflowType = "InflowType";
		public const string LoadDefinition = "LoadDefinition";
		public const string Physical_AirValveElevation = "Physical_AirValveElevation";
		public const string Physical_InvertElevation = "Physical_InvertElevation";
		public const string Physical_PressureJunctionElevation = "Physical_PressureJunctionElevation";
		public const string SanitaryHydrographType_HydrographIndex = "SanitaryHydrographType_HydrographIndex";
		public const string SanitaryLoads = "SanitaryLoads";
		public const string SanitaryPatternLoadType_PatternID = "SanitaryPatternLoadType_PatternID";
		public const string SanitaryPatternLoadType_SanitaryBaseFlow = "SanitaryPatternLoadType_SanitaryBaseFlow";
		public const string SanitaryUnitLoadType_LoadingUnitNumber = "SanitaryUnitLoadType_LoadingUnitNumber";
		public const string SanitaryUnitLoadType_UnitSanitaryLoadId = "SanitaryUnitLoadType_UnitSanitaryLoadId";
	}

	/// <summary>The units in which the sewer pressure adapter loads elevations and flows.</summary>
	public static class DomainUnitIndices
	{
		public const UnitConversionManager.UnitIndex Elevation = UnitConversionManager.UnitIndex.Meters;
		public const UnitConversionManager.UnitIndex Flow = UnitConversionManager.UnitIndex.CubicMetersPerDay;
	}

	/// <summary>The message map ids that the sewer pressure adapter reports under.</summary>
	public static class MessageKeyMapIDs
	{
		public const int PressureEngineSuctionSideVSPControlNodeMustBeTankMessageKeyMapID = 41796;
		public const int PressureEngineVSPBMultipointCurveMessageKeyMapID = 41816;
		public const int PressureEngineTanksMessageKeyMapID = 41943;
		public const int MessageParametersDefaultMessageKeyMapID = 41775;
	}
}
