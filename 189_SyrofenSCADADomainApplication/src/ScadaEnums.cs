namespace Syrofen.SCADA.Domain.Application
{
	#region Enums

	public enum ScadaDatasourceType
	{
		Citect,
		Database,
		OPCHistorical,
		OPCRealTime,
		// A file source, a kind of its own that the SCADA forms (190) tell apart (its value follows the tree's signal node).
		File = 5
	}

	public enum RelationalOperator
	{
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual,
		Default
	}

	/// <summary>
	/// Status types tell the adapter which rules turn raw readings into status values.
	/// </summary>
	public enum ScadaValueType
	{
		Normal,
		PipeStatus,
		PumpStatus,
		ValveStatus,
		GPVStatus,
		// The kinds that the SCADA results (095) ask for besides the above: a link's reading, its
		// flow, and a node's EFH and groundwater head.
		Link,
		LinkFlow,
		NodeEFH,
		NodeGroundWaterHead
	}

	public enum TransformType
	{
		NoTransform,
		ThresholdTransform,
		SubstituteTransform		
	}

	#region SpecializedTransform

	public enum TransformTargetElementType
	{
		/// <summary>
		/// Explicit values stand for the target element type; changing them breaks data already
		/// stored.
		/// </summary>
		Valve = 58,
		Pump = 59,
		Pipe = 68
	}

	public enum TransformPipeStatus
	{
		Open,
		Closed
	}

	public enum TransformPumpStatus
	{
		PumpOn,
		PumpOff
	}

	public enum TransformValveStatus
	{
		Active,
		Inactive,
		Closed
	}

	#endregion
	#endregion Enums
}
