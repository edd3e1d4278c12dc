/// <summary>
/// Summary description for OutletStructureTypeEnum.
/// </summary>
public enum OutletStructureTypeEnum
{
	/// <summary>
	/// Enumerated value "OrificeType".
	/// </summary>
	OrificeType = 0,
	/// <summary>
	/// Enumerated value "RiserType".
	/// </summary>
	RiserType = 1,
	/// <summary>
	/// Enumerated value "WeirType".
	/// </summary>
	WeirType = 2,
	/// <summary>
	/// Enumerated value "RatingTableType".
	/// </summary>
	RatingTableType = 3,
}
