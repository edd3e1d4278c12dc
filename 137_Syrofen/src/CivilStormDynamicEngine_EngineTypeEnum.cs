/// <summary>
/// Dynamic engine choices, numbered from 0.
/// </summary>
public enum CivilStormDynamicEngine_EngineTypeEnum
{
	 FloodwaveOptionsType = 0,
	 SwmmCalcOptionsType = 1,
}
