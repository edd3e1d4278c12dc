/// <summary>
/// Summary description for ConstituentInflowTypeEnum.
/// </summary>
public enum ConstituentInflowTypeEnum
{
	/// <summary>
	/// Enumerated value "MassType".
	/// </summary>
	MassType = 0,
	/// <summary>
	/// Enumerated value "ConcentrationType".
	/// </summary>
	ConcentrationType = 1,
}
