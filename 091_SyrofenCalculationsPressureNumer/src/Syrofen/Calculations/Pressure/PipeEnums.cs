namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// The side of a check valve's wye that its pipe leaves from (the schema's check valve wye
	/// field: 0 towards the wye, 1 away from it).
	/// </summary>
	public enum PressurePipeInletAlignment
	{
		AlignedWyeLeft = 0,
		AlignedWyeRight = 1
	}

	/// <summary>How a periodic head-flow element is treated in a transient run.</summary>
	public enum PressurePeriodicHeadFlowTransientBehavior
	{
		ConvertToConstant = 0,
		Fixed = 1
	}
}
