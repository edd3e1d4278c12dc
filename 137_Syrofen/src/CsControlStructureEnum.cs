/// <summary>
/// Summary description for CSControlStructureEnum.
/// </summary>
public enum CsControlStructureEnum
{
	/// <summary>
	/// Enumerated value "CsOrificeStructureType".
	/// </summary>
	CsOrificeStructureType = 0,
	/// <summary>
	/// Enumerated value "CsWeirStructureType".
	/// </summary>
	CsWeirStructureType = 1,
	/// <summary>
	/// Enumerated value "CsOutletRatingCurveType".
	/// </summary>
	CsOutletRatingCurveType = 2,
	/// <summary>
	/// Enumerated value "CsConduitControlFunctionType".
	/// </summary>
	CsConduitControlFunctionType = 3,
}
