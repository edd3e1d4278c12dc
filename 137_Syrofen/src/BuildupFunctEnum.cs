/// <summary>
/// Summary description for BuildupFunctEnum.
/// </summary>
public enum BuildupFunctEnum
{
	/// <summary>
	/// Enumerated value "NoBuildupFunctType".
	/// </summary>
	NoBuildupFunctType = 0,
	/// <summary>
	/// Enumerated value "PowerBuildupFunctType".
	/// </summary>
	PowerBuildupFunctType = 1,
	/// <summary>
	/// Enumerated value "ExponentialBuildupFunctType".
	/// </summary>
	ExponentialBuildupFunctType = 2,
	/// <summary>
	/// Enumerated value "SaturationBuildupFunctType".
	/// </summary>
	SaturationBuildupFunctType = 3,
}
