/// <summary>
/// Summary description for CxDataTypeEnum.
/// </summary>
public enum CxDataTypeEnum
{
	/// <summary>
	/// Enumerated value "TrapizoidalCxType".
	/// </summary>
	TrapizoidalCxType = 0,
	/// <summary>
	/// Enumerated value "GenericCxType".
	/// </summary>
	GenericCxType = 1,
}
