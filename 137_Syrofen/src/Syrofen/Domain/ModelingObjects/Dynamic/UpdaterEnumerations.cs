namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	// Choices of fields that the schema updaters set on the updated model and that no other
	// enumeration holds: a storm event of a storm event group, the rainfall climate adjustment
	// and the SWMM engine's pattern mode.

	public enum StormEventTypeEnum
	{
		Depth_And_Intensity,
		IDF_Table
	}

	public enum ClimateAdjustmentTypeEnum
	{
		NoClimateAdjustment,
		MonthlyClimateAdjustment
	}

	public enum SWMMPatternMode
	{
		Repeating,
		Stretching
	}
}
