/// <summary>
/// Summary description for OrificeOrientationEnum.
/// </summary>
public enum OrificeOrientationEnum
{
	/// <summary>
	/// Enumerated value "ParallelOrificeType".
	/// </summary>
	ParallelOrificeType = 0,
	/// <summary>
	/// Enumerated value "PerpendicularOrificeType".
	/// </summary>
	PerpendicularOrificeType = 1,
}
