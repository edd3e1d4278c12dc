namespace Syrofen.Calculations.Dynamic.Domain
{
	// The names of the dynamic-wave results' records and fields that the result connection and its
	// brokers switch on. A record's name is its record type name and a field's name is the record's
	// name, an underscore and the field, as the brokers' own string names and the other engines'
	// brokers (098) have them ("BoundingVelocityResults_VelocityIn").

	/// <summary>
	/// Record and field names of the basic, bounding and energy grade results.
	/// </summary>
	public static class FLDElementRecordFieldTypeId
	{
		public const string BasicHydraulicGradeResults = "BasicHydraulicGradeResults";
		public const string BasicHydraulicGradeResults_HydraulicGrade = "BasicHydraulicGradeResults_HydraulicGrade";
		public const string BasicVelocityResults = "BasicVelocityResults";
		public const string BasicVelocityResults_Velocity = "BasicVelocityResults_Velocity";
		public const string BoundingEnergyGradeLineResults = "BoundingEnergyGradeLineResults";
		public const string BoundingEnergyGradeLineResults_EnergyGradeLineIn = "BoundingEnergyGradeLineResults_EnergyGradeLineIn";
		public const string BoundingEnergyGradeLineResults_EnergyGradeLineOut = "BoundingEnergyGradeLineResults_EnergyGradeLineOut";
		public const string BoundingFroudeResults = "BoundingFroudeResults";
		public const string BoundingFroudeResults_StartFroude = "BoundingFroudeResults_StartFroude";
		public const string BoundingFroudeResults_StopFroude = "BoundingFroudeResults_StopFroude";
		public const string BoundingHydraulicGradeResults = "BoundingHydraulicGradeResults";
		public const string BoundingHydraulicGradeResults_HydraulicGradeLineIn = "BoundingHydraulicGradeResults_HydraulicGradeLineIn";
		public const string BoundingHydraulicGradeResults_HydraulicGradeLineOut = "BoundingHydraulicGradeResults_HydraulicGradeLineOut";
		public const string BoundingVelocityResults = "BoundingVelocityResults";
		public const string BoundingVelocityResults_VelocityIn = "BoundingVelocityResults_VelocityIn";
		public const string BoundingVelocityResults_VelocityOut = "BoundingVelocityResults_VelocityOut";
	}

	/// <summary>
	/// Record names of the flow in and out, inflow node, pump and sectional link results.
	/// </summary>
	public static class ResultRecordSetNames
	{
		public const string FlowInResults = "FlowInResults";
		public const string FlowOutResults = "FlowOutResults";
		public const string InflowNodeResults = "InflowNodeResults";
		public const string PumpResults = "PumpResults";
		public const string SectionalLinkResults = "SectionalLinkResults";
	}

	/// <summary>
	/// Field names, one class per record.
	/// </summary>
	public static class ResultFieldNames
	{
		public static class FlowInResults
		{
			public const string TotalFlowIn = "FlowInResults_TotalFlowIn";
		}

		public static class FlowOutResults
		{
			public const string TotalFlowOut = "FlowOutResults_TotalFlowOut";
		}

		public static class InflowNodeResults
		{
			public const string HasLocalInflow = "InflowNodeResults_HasLocalInflow";
			public const string TotalOutflowResult = "InflowNodeResults_TotalOutflowResult";
		}

		public static class SectionalLinkResults
		{
			public const string StartSectionDischarge = "SectionalLinkResults_StartSection_Discharge";
		}
	}

	public static class BoundingVelocityResults
	{
		public const string ENTITY_NAME = "BoundingVelocityResults";
		public const string VelocityInFieldName = "BoundingVelocityResults_VelocityIn";
		public const string VelocityOutFieldName = "BoundingVelocityResults_VelocityOut";
	}

	public static class BoundingDepthResults
	{
		public const string ENTITY_NAME = "BoundingDepthResults";
		public const string DepthInFieldName = "BoundingDepthResults_DepthIn";
	}

	public static class BoundingTopWidthResults
	{
		public const string ENTITY_NAME = "BoundingTopWidthResults";
	}

	public static class CatchBasinGutterResults
	{
		public const string ENTITY_NAME = "CatchBasinGutterResults";
		public const string SpreadFieldName = "CatchBasinGutterResults_Spread";
	}

	public static class CatchbasinNodeResults
	{
		public const string DitchDepth = "CatchbasinNodeResults_DitchDepth";
		public const string DitchTopWidth = "CatchbasinNodeResults_DitchTopWidth";
		public const string GutterDepth = "CatchbasinNodeResults_GutterDepth";
		public const string GutterSpread = "CatchbasinNodeResults_GutterSpread";
	}

	/// <summary>
	/// Field names of the pressure junction and pressure node results.
	/// </summary>
	public static class FLDRecordDataBrokerTypeNames
	{
		public const string PressureJunctionResults_Pressure = "PressureJunctionResults_Pressure";
		public const string PressureJunctionResults_PressureHead = "PressureJunctionResults_PressureHead";
		public const string PressureNodeResults_NodePressure = "PressureNodeResults_NodePressure";
	}

	/// <summary>
	/// Field names of the sectional link results that the element tracking reads.
	/// </summary>
	public static class StormSewerElementTrackingResults
	{
		public const string SectionalLinkResults_StartSection_Velocity = "SectionalLinkResults_StartSection_Velocity";
		public const string SectionalLinkResults_StopSection_Velocity = "SectionalLinkResults_StopSection_Velocity";
	}
}
