/// <summary>
/// Summary description for OrificeTypeEnum.
/// </summary>
public enum OrificeTypeEnum
{
	/// <summary>
	/// Enumerated value "CircularOrificeType".
	/// </summary>
	CircularOrificeType = 0,
	/// <summary>
	/// Enumerated value "AreaOrificeType".
	/// </summary>
	AreaOrificeType = 1,
}
