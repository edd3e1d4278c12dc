/// <summary>
/// Two start types for a run, valued 0 and 1 in order.
/// </summary>
public enum CivilStormDynamicEngine_StartTypeEnum
{
	 WarmStartType = 0,
	 TransitionStartType = 1,
}
