namespace Syrofen.Water.Forms.Library
{
	/// <summary>
	/// Names of the fields of the water model's support elements that the editors read.
	/// </summary>
	public static class StandardSupportElementFieldID
	{
		public const string Label = "Label";

		// The unit demand element's fields, by the names the water domain reads them under
		// (138's AdjustedPopulationField: UnitDemandLoadType, PopulationEquivalent) and the unit
		// demand load library holds.
		public const string UnitDemandModeling_UnitDemandLoad_UnitLoad = "UnitDemandLoad_UnitLoad";
		public const string UnitDemandModeling_UnitDemandLoadType = "UnitDemandLoadType";
		public const string UnitDemandModeling_AreaBasedType_AreaUnit = "AreaBasedType_AreaUnit";
		public const string UnitDemandModeling_DischargeBasedType_DischargeUnit = "DischargeBasedType_DischargeUnit";
		public const string UnitDemandModeling_PopulationBasedType_PopulationUnit = "PopulationBasedType_PopulationUnit";
		public const string UnitDemandModeling_CountUnitType_CountLoadUnit = "CountUnitType_CountLoadUnit";
		public const string UnitDemandModeling_PopulationEquivalent = "PopulationEquivalent";
		public const string UnitDemandModeling_ReportPopEquivalent = "ReportPopEquivalent";
	}
}
