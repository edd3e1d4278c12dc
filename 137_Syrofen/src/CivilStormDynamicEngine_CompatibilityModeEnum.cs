/// <summary>
/// Three compatibility modes, numbered 0 to 2 in declaration order.
/// </summary>
public enum CivilStormDynamicEngine_CompatibilityModeEnum
{
	 Swmm3Type = 0,
	 Swmm4Type = 1,
	 Swmm5Type = 2,
}
