/// <summary>
/// Dynamic engine choices, numbered from 0.
/// </summary>
public enum CivilStormDynamicEngine_EngineTypeEnum
{
	 FloodwaveOptionsType = 0,
	 SwmmCalcOptionsType = 1,
        // Members that 076's input creators and validation name.
        DynamicEngine_EngineType_Explicit = 76000,
        CivilStormDynamicEngine_EngineTypeEnum_Dynamic = 76001,
        CivilStormDynamicEngine_EngineTypeEnum_Pressure = 76002,
        CivilStorm = 76003
}
