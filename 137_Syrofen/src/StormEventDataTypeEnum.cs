/// <summary>
/// Summary description for StormEventDataTypeEnum.
/// </summary>
public enum StormEventDataTypeEnum
{
	/// <summary>
	/// Enumerated value "IntensityStormEventType".
	/// </summary>
	IntensityStormEventType = 0,
	/// <summary>
	/// Enumerated value "DepthStormEventType".
	/// </summary>
	DepthStormEventType = 1,
	/// <summary>
	/// Enumerated value "IDFStormEventType".
	/// </summary>
	IDFStormEventType = 0x00000002,
}
