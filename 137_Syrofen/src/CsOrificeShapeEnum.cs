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
        // Members that 076's input creators and validation name.
        TYPE_CIRCULAR = 76000,
        CircularOrifice = 76001
}
