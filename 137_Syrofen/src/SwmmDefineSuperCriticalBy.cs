/// <summary>
/// Ways to test for supercritical flow: Froude and slope together is 0, slope alone 1, Froude alone
/// 2.
/// </summary>
public enum SwmmDefineSuperCriticalBy
{
	FroudeAndSlope,
	Slope,
	Froude
}
