/// <summary>
/// Default SWMM infiltration methods, numbered from 0.
/// </summary>
public enum CivilStormDynamicEngine_SwmmDefaultInfiltrationEnum
{
	 SwmmHortonType = 0,
	 SwmmGreenAndAmptType = 1,
	 SwmmScsCnType = 2,
	 SwmmModifiedHortonType = 3,
	 SwmmModifiedGreenAndAmptType = 4,
}
