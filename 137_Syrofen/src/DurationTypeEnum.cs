/// <summary>
/// Ways to specify duration.
/// </summary>
public enum DurationTypeEnum
{
	 UserDefinedDuration = 0,
	 EndDateEndTime = 1,
	 // Kinds the SWMM input builder (107) names.
	 Simulation = 10701
}
