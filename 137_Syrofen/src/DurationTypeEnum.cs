/// <summary>
/// Ways to specify duration.
/// </summary>
public enum DurationTypeEnum
{
	 UserDefinedDuration = 0,
	 EndDateEndTime = 1,
}
