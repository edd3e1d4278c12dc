/*
 * Holds the string keys by which the result brokers look up result and model fields, each key
 * equal to its identifier, plus the AlertStatus enum of alert levels. The keys are const, so their
 * values are copied into each assembly that uses them when it compiles, and a changed value
 * reaches a caller only after that caller is rebuilt.
 */
namespace Syrofen.Calculations.Pressure.Domain
{
	/// <summary>The names of the water result fields that the result brokers serve.</summary>
	public static class WaterResultFields
	{
		/// <summary>
		/// Each key is a group name, an underscore and a field name, and its value repeats the
		/// identifier exactly, so nameof(IdahoFireFlowResults_AvailableFireFlow) and the constant
		/// give the same text.
		/// </summary>
		public const string IdahoFireFlowResults_AvailableFireFlow = "IdahoFireFlowResults_AvailableFireFlow";
		public const string IdahoFireFlowResults_CalculatedMinimumSystemPressure = "IdahoFireFlowResults_CalculatedMinimumSystemPressure";
		public const string IdahoFireFlowResults_CalculatedMinimumZonePressure = "IdahoFireFlowResults_CalculatedMinimumZonePressure";
		public const string IdahoFireFlowResults_CalculatedResidualPressure = "IdahoFireFlowResults_CalculatedResidualPressure";
		public const string IdahoFireFlowResults_FireFlowBalanced = "IdahoFireFlowResults_FireFlowBalanced";
		public const string IdahoFireFlowResults_FireFlowIterations = "IdahoFireFlowResults_FireFlowIterations";
		public const string IdahoFireFlowResults_MaxFireFlowVelcocityOfPipe = "IdahoFireFlowResults_MaxFireFlowVelcocityOfPipe";
		public const string IdahoFireFlowResults_MaxFireVelocityPipeID = "IdahoFireFlowResults_MaxFireVelocityPipeID";
		public const string IdahoFireFlowResults_MinimumSystemJunction = "IdahoFireFlowResults_MinimumSystemJunction";
		public const string IdahoFireFlowResults_MinimumZoneJunction = "IdahoFireFlowResults_MinimumZoneJunction";
		public const string IdahoFireFlowResults_SatisfiesFireFlowConstraints = "IdahoFireFlowResults_SatisfiesFireFlowConstraints";
		public const string IdahoFireFlowResults_TotalFireFlowUpperLimit = "IdahoFireFlowResults_TotalFireFlowUpperLimit";
		public const string IdahoFireFlowResults_TotalFlowAvailable = "IdahoFireFlowResults_TotalFlowAvailable";
		/// <summary>
		/// The needed and calculated keys are separate strings, for example
		/// TotalNeededResidualPressure against CalculatedResidualPressure, so each one addresses
		/// its own field.
		/// </summary>
		public const string IdahoFireFlowResults_TotalFlowNeeded = "IdahoFireFlowResults_TotalFlowNeeded";
		public const string IdahoFireFlowResults_TotalNeededMinimumZoneJunction = "IdahoFireFlowResults_TotalNeededMinimumZoneJunction";
		public const string IdahoFireFlowResults_TotalNeededMinimumZonePressure = "IdahoFireFlowResults_TotalNeededMinimumZonePressure";
		public const string IdahoFireFlowResults_TotalNeededResidualPressure = "IdahoFireFlowResults_TotalNeededResidualPressure";
		/// <summary>
		/// The hydro tank keys share the group IdahoHydroTankResults, and percent full, pressure
		/// and the two volumes are four separate lookups.
		/// </summary>
		public const string IdahoHydroTankResults_HydroTankCalculatedGasVolume = "IdahoHydroTankResults_HydroTankCalculatedGasVolume";
		public const string IdahoHydroTankResults_HydroTankCalculatedLiquidVolume = "IdahoHydroTankResults_HydroTankCalculatedLiquidVolume";
		public const string IdahoHydroTankResults_HydroTankCalculatedPercentFull = "IdahoHydroTankResults_HydroTankCalculatedPercentFull";
		public const string IdahoHydroTankResults_HydroTankCalculatedPressure = "IdahoHydroTankResults_HydroTankCalculatedPressure";
		/// <summary>
		/// The isolation valve keys read flow, pressure, velocity and RENDATIA as four fields of
		/// one group.
		/// </summary>
		public const string IdahoIsolationValveResults_IsoValveFlow = "IdahoIsolationValveResults_IsoValveFlow";
		public const string IdahoIsolationValveResults_IsoValvePressure = "IdahoIsolationValveResults_IsoValvePressure";
		public const string IdahoIsolationValveResults_IsoValveRENDATIA = "IdahoIsolationValveResults_IsoValveRENDATIA";
		public const string IdahoIsolationValveResults_IsoValveVelocity = "IdahoIsolationValveResults_IsoValveVelocity";
		public const string IdahoPipeFlushingResults_BaseMaximumVelocity = "IdahoPipeFlushingResults_BaseMaximumVelocity";
		public const string IdahoPipeFlushingResults_FlushingEventId = "IdahoPipeFlushingResults_FlushingEventId";
		public const string IdahoPipeFlushingResults_IsSatisfied = "IdahoPipeFlushingResults_IsSatisfied";
		public const string IdahoPipeFlushingResults_MaxAchievedVelocity = "IdahoPipeFlushingResults_MaxAchievedVelocity";
		public const string IdahoPipeFlushingResults_SatisfiesFlushingShearStress = "IdahoPipeFlushingResults_SatisfiesFlushingShearStress";
		public const string IdahoPipeFlushingResults_SatisfiesFlushingTarget = "IdahoPipeFlushingResults_SatisfiesFlushingTarget";
		public const string IdahoPipeFlushingResults_ShearStressMaximumAchieved = "IdahoPipeFlushingResults_ShearStressMaximumAchieved";
		/// <summary>
		/// The Study keys stand beside their plain forms, so StudyMaxAchievedVelocity and
		/// MaxAchievedVelocity never match the same field.
		/// </summary>
		public const string IdahoPipeFlushingResults_StudyFlushingEventId = "IdahoPipeFlushingResults_StudyFlushingEventId";
		public const string IdahoPipeFlushingResults_StudyMaxAchievedVelocity = "IdahoPipeFlushingResults_StudyMaxAchievedVelocity";
		public const string IdahoPipeFlushingResults_StudyShearStressMaximumAchieved = "IdahoPipeFlushingResults_StudyShearStressMaximumAchieved";
		public const string IdahoPipeFlushingResults_VelocityChange = "IdahoPipeFlushingResults_VelocityChange";
		/// <summary>
		/// The only key here with no field part: it is the bare group name, and the next key is
		/// that same name followed by _PipeUnifiedLength.
		/// </summary>
		public const string IdahoPipeLengthResults = "IdahoPipeLengthResults";
		public const string IdahoPipeLengthResults_PipeUnifiedLength = "IdahoPipeLengthResults_PipeUnifiedLength";
	}

	/// <summary>The names of the water model fields that the result brokers read beside the results.</summary>
	public static class WaterFunctionalFields
	{
		/// <summary>
		/// These keys carry no Idaho group prefix; ConstAreaApproxType and GasLawModelType lead
		/// their names instead.
		/// </summary>
		public const string ConstAreaApproxType_EffectiveVolume = "ConstAreaApproxType_EffectiveVolume";
		public const string ConstAreaApproxType_RENDATIAOff = "ConstAreaApproxType_RENDATIAOff";
		public const string ConstAreaApproxType_RENDATIAOn = "ConstAreaApproxType_RENDATIAOn";
		public const string GasLawModelType_AtmosphericPressureHead = "GasLawModelType_AtmosphericPressureHead";
		/// <summary>
		/// VariableLevelCurve is a key on its own, and its two fields extend it with an underscore,
		/// the same shape as the pipe length keys.
		/// </summary>
		public const string VariableLevelCurve = "VariableLevelCurve";
		public const string VariableLevelCurve_EquivalentDiameter = "VariableLevelCurve_EquivalentDiameter";
		public const string VariableLevelCurve_LiquidLevel = "VariableLevelCurve_LiquidLevel";
	}

	/// <summary>An element's alert state at a time step.</summary>
	public enum AlertStatus
	{
		/// <summary>
		/// Values are set explicitly so the integer form stays fixed; None is 0, so a default
		/// AlertStatus field or a new array element reads as None rather than NoData.
		/// </summary>
		None = 0,
		NoData = 1,
		Low = 2,
		/// <summary>
		/// Casting an integer outside 0 to 3 to AlertStatus does not fail but gives a value that
		/// matches no member, so only the default branch of a switch sees it.
		/// </summary>
		High = 3
	}
}
