/// <summary>
/// Summary description for CSOrificeShapeEnum.
/// </summary>
public enum CsOrificeShapeEnum
{
	/// <summary>
	/// Enumerated value "CsCircleOrificeType".
	/// </summary>
	CsCircleOrificeType = 0,
	/// <summary>
	/// Enumerated value "CsRectangleOrificeType".
	/// </summary>
	CsRectangleOrificeType = 1,
}
