/// <summary>
/// Summary description for RectangularWeirTypeEnum.
/// </summary>
public enum RectangularWeirTypeEnum
{
	/// <summary>
	/// Enumerated value "SupressedType".
	/// </summary>
	SupressedType = 0,
	/// <summary>
	/// Enumerated value "ContractedType".
	/// </summary>
	ContractedType = 1,
}
