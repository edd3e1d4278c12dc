/// <summary>
/// Summary description for BldupNormalizerEnum.
/// </summary>
public enum BldupNormalizerEnum
{
	/// <summary>
	/// Enumerated value "AreaNormalizerType".
	/// </summary>
	AreaNormalizerType = 0,
	/// <summary>
	/// Enumerated value "CurbNormalizerType".
	/// </summary>
	CurbNormalizerType = 1,
}
