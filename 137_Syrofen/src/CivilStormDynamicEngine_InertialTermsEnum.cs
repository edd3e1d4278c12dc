/// <summary>
/// Three ways to treat inertial terms, valued 0, 1 and 2.
/// </summary>
public enum CivilStormDynamicEngine_InertialTermsEnum
{
	 KeepType = 0,
	 DampenType = 1,
	 IgnoreType = 2,
}
