/// <summary>
/// Summary description for WeirTypeEnum.
/// </summary>
public enum WeirTypeEnum
{
	/// <summary>
	/// Enumerated value "VNotchWeirType".
	/// </summary>
	VNotchWeirType = 0,
	/// <summary>
	/// Enumerated value "IrregularWeirType".
	/// </summary>
	IrregularWeirType = 1,
	/// <summary>
	/// Enumerated value "RectangularWeirType".
	/// </summary>
	RectangularWeirType = 2,
}
