/// <summary>
/// Summary description for StormEventDepthTypeEnum.
/// </summary>
public enum StormEventDepthTypeEnum
{
	/// <summary>
	/// Enumerated value "IncrementalDepthType".
	/// </summary>
	IncrementalDepthType = 0,
	/// <summary>
	/// Enumerated value "CumulativeDepthType".
	/// </summary>
	CumulativeDepthType = 1,
}
