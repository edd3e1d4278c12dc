namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Summary description for GarvivikCalculationOptionFieldNames.
	/// </summary>
	public struct GarvivikCalculationOptionFieldNames
	{
		/// <summary>
		/// const string "CivilStormDynamicEngine".
		/// </summary>
		public const string CivilStormDynamicEngine = "CivilStormDynamicEngine";
		/// <summary>
		/// const string "CivilStormDynamicEngine_OutputIncrement".
		/// </summary>
		public const string CivilStormDynamicEngine_OutputIncrement = "CivilStormDynamicEngine_OutputIncrement";
		/// <summary>
		/// const string "CivilStormDynamicEngine_TotalSimulationTime".
		/// </summary>
		public const string CivilStormDynamicEngine_TotalSimulationTime = "CivilStormDynamicEngine_TotalSimulationTime";
		/// <summary>
		/// const string "CivilStormDynamicEngine_CalcTimeStep".
		/// </summary>
		public const string CivilStormDynamicEngine_CalcTimeStep = "CivilStormDynamicEngine_CalcTimeStep";
		/// <summary>
		/// const string "CivilStormDynamicEngine_HydrologicCalcTimeStep".
		/// </summary>
		public const string CivilStormDynamicEngine_HydrologicCalcTimeStep = "CivilStormDynamicEngine_HydrologicCalcTimeStep";
		/// <summary>
		/// const string "CivilStormDynamicEngine_ReceedingLimbMultiplier".
		/// </summary>
		public const string CivilStormDynamicEngine_ReceedingLimbMultiplier = "CivilStormDynamicEngine_ReceedingLimbMultiplier";
		/// <summary>
		/// const string "CivilStormDynamicEngine_BaseDate".
		/// </summary>
		public const string CivilStormDynamicEngine_BaseDate = "CivilStormDynamicEngine_BaseDate";
		/// <summary>
		/// const string "CivilStormDynamicEngine_AnalysisStartTime".
		/// </summary>
		public const string CivilStormDynamicEngine_AnalysisStartTime = "CivilStormDynamicEngine_AnalysisStartTime";
		/// <summary>
		/// const string "EngineType".
		/// </summary>
		public const string EngineType = "EngineType";
		/// <summary>
		/// const string "FloodwaveOptionsType_YIterationTolerance".
		/// </summary>
		public const string FloodwaveOptionsType_YIterationTolerance = "FloodwaveOptionsType_YIterationTolerance";
		/// <summary>
		/// const string "FloodwaveOptionsType_LPICoefficient".
		/// </summary>
		public const string FloodwaveOptionsType_LPICoefficient = "FloodwaveOptionsType_LPICoefficient";
		/// <summary>
		/// const string "FloodwaveOptionsType_NRWeightingCoefficient".
		/// </summary>
		public const string FloodwaveOptionsType_NRWeightingCoefficient = "FloodwaveOptionsType_NRWeightingCoefficient";
		/// <summary>
		/// const string "FloodwaveOptionsType_RelaxationWeightingCoefficient".
		/// </summary>
		public const string FloodwaveOptionsType_RelaxationWeightingCoefficient = "FloodwaveOptionsType_RelaxationWeightingCoefficient";
		/// <summary>
		/// const string "FloodwaveOptionsType_ComputationDistance".
		/// </summary>
		public const string FloodwaveOptionsType_ComputationDistance = "FloodwaveOptionsType_ComputationDistance";
		/// <summary>
		/// const string "SwmmCalcOptionsType_AllowPondingAtJunctions".
		/// </summary>
		public const string SwmmCalcOptionsType_AllowPondingAtJunctions = "SwmmCalcOptionsType_AllowPondingAtJunctions";
		/// <summary>
		/// const string "SwmmCalcOptionsType_AntecedantDryPeriod".
		/// </summary>
		public const string SwmmCalcOptionsType_AntecedantDryPeriod = "SwmmCalcOptionsType_AntecedantDryPeriod";
		/// <summary>
		/// const string "SwmmCalcOptionsType_UseVariableTimeStep".
		/// </summary>
		public const string SwmmCalcOptionsType_UseVariableTimeStep = "SwmmCalcOptionsType_UseVariableTimeStep";
		/// <summary>
		/// const string "SwmmCalcOptionsType_TimeStepMultiplier".
		/// </summary>
		public const string SwmmCalcOptionsType_TimeStepMultiplier = "SwmmCalcOptionsType_TimeStepMultiplier";
		/// <summary>
		/// const string "SwmmCalcOptionsType_ConduitLengthTimeStep".
		/// </summary>
		public const string SwmmCalcOptionsType_ConduitLengthTimeStep = "SwmmCalcOptionsType_ConduitLengthTimeStep";
		/// <summary>
		/// const string "SwmmCalcOptionsType_MinSurfaceArea".
		/// </summary>
		public const string SwmmCalcOptionsType_MinSurfaceArea = "SwmmCalcOptionsType_MinSurfaceArea";
		/// <summary>
		/// const string "SwmmDefaultInfiltration".
		/// </summary>
		public const string SwmmDefaultInfiltration = "SwmmDefaultInfiltration";
		/// <summary>
		/// const string "SwmmRoutingMethod".
		/// </summary>
		public const string SwmmRoutingMethod = "SwmmRoutingMethod";
		/// <summary>
		/// const string "IntegrationMethod".
		/// </summary>
		public const string IntegrationMethod = "IntegrationMethod";
		/// <summary>
		/// const string "InertialTerms".
		/// </summary>
		public const string InertialTerms = "InertialTerms";
		/// <summary>
		/// const string "CompatibilityMode".
		/// </summary>
		public const string CompatibilityMode = "CompatibilityMode";
	}
}
