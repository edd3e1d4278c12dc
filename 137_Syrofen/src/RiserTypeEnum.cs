/// <summary>
/// Summary description for RiserTypeEnum.
/// </summary>
public enum RiserTypeEnum
{
	/// <summary>
	/// Enumerated value "StandPipeType".
	/// </summary>
	StandPipeType = 0,
	/// <summary>
	/// Enumerated value "InletBoxType".
	/// </summary>
	InletBoxType = 1,
}
