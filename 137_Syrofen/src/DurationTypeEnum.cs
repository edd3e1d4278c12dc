/// <summary>
/// Ways to specify duration.
/// </summary>
public enum DurationTypeEnum
{
	 UserDefinedDuration = 0,
	 EndDateEndTime = 1,
	 // Kinds the SWMM input builder (107) names that no member above is; numbered away from the others.
	 Simulation = 10701
}
