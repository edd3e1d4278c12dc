/// <summary>
/// Summary description for StartControlStructureTypeEnum.
/// </summary>
public enum StartControlStructureTypeEnum
{
	/// <summary>
	/// Enumerated value "SideType".
	/// </summary>
	SideType = 0,
	/// <summary>
	/// Enumerated value "InlineType".
	/// </summary>
	InlineType = 1,
}
