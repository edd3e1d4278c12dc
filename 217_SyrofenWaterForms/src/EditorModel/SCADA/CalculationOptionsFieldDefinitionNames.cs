/*
 * Holds string constants that name calculation options fields; each value is the constant's name
 * without the _AttributeName suffix.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA
{
	/// <summary>
	/// The names of the EPANET calculation options fields the SCADA simulator's options property
	/// grid shows (the grid names this class). Each
	/// is the field's name, as the same file and the simulator's form model write them out in full
	/// ("SCADASimulationMode", "EpaNetEngine_BaseDate", "SCADANormalDemandAdjustmentsCollection").
	/// </summary>
	public static class CalculationOptionsFieldDefinitionNames
	{
		/// <summary>
		/// Most features are named in a group of three: the collection, its count and its type
		/// option.
		/// </summary>
		public const string ControlOverridesCollection_AttributeName = "ControlOverridesCollection";
		public const string ControlOverridesCollectionCount_AttributeName = "ControlOverridesCollectionCount";
		public const string ControlOverridesType_AttributeName = "ControlOverridesType";
		/// <summary>
		/// The EpaNetEngine_ prefix is part of the field name itself, so these two values keep it.
		/// </summary>
		public const string EpaNetEngine_AnalysisStartTime_AttributeName = "EpaNetEngine_AnalysisStartTime";
		public const string EpaNetEngine_BaseDate_AttributeName = "EpaNetEngine_BaseDate";
		public const string EpsType_Duration_AttributeName = "EpsType_Duration";
		public const string LiveAutoType_AutoComputeInterval_AttributeName = "LiveAutoType_AutoComputeInterval";
		/// <summary>
		/// PipeBreakType, PipeBreakCollection, QuickFireDemandType and QuickAddFireDemandCollection
		/// are also spelled out in SCADADemandAdjustmentFields, so a rename here must be matched
		/// there.
		/// </summary>
		public const string PipeBreakCollection_AttributeName = "PipeBreakCollection";
		public const string PipeBreakCollectionCount_AttributeName = "PipeBreakCollectionCount";
		public const string PipeBreakType_AttributeName = "PipeBreakType";
		/// <summary>
		/// Power outages have only a collection and a type name here, with no count name.
		/// </summary>
		public const string PowerOutageCollection_AttributeName = "PowerOutageCollection";
		public const string PowerOutageType_AttributeName = "PowerOutageType";
		/// <summary>
		/// The fire demand collection and count use the QuickAdd prefix, while the type option
		/// below uses QuickFire, so the two spellings are not interchangeable.
		/// </summary>
		public const string QuickAddFireDemandCollection_AttributeName = "QuickAddFireDemandCollection";
		public const string QuickAddFireDemandCollectionCount_AttributeName = "QuickAddFireDemandCollectionCount";
		public const string QuickFireDemandType_AttributeName = "QuickFireDemandType";
		public const string SCADACalculationType_AttributeName = "SCADACalculationType";
		/// <summary>
		/// Normal and unit demand adjustments each follow the collection, count and type pattern
		/// under their own SCADA prefix.
		/// </summary>
		public const string SCADANormalDemandAdjustmentsCollection_AttributeName = "SCADANormalDemandAdjustmentsCollection";
		public const string SCADANormalDemandAdjustmentsCollectionCount_AttributeName = "SCADANormalDemandAdjustmentsCollectionCount";
		public const string SCADANormalDemandAdjustmentsType_AttributeName = "SCADANormalDemandAdjustmentsType";
		/// <summary>
		/// SCADASimulationMode and SCADACalculationType stand alone, with no collection or count.
		/// </summary>
		public const string SCADASimulationMode_AttributeName = "SCADASimulationMode";
		public const string SCADAUnitDemandAdjustmentsCollection_AttributeName = "SCADAUnitDemandAdjustmentsCollection";
		public const string SCADAUnitDemandAdjustmentsCollectionCount_AttributeName = "SCADAUnitDemandAdjustmentsCollectionCount";
		public const string SCADAUnitDemandAdjustmentsType_AttributeName = "SCADAUnitDemandAdjustmentsType";
		public const string ShutdownCollection_AttributeName = "ShutdownCollection";
		public const string ShutdownCollectionCount_AttributeName = "ShutdownCollectionCount";
		public const string ShutdownType_AttributeName = "ShutdownType";
	}
}
