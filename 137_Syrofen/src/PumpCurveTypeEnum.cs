/// <summary>
/// Summary description for PumpCurveTypeEnum.
/// </summary>
public enum PumpCurveTypeEnum
{
	/// <summary>
	/// Enumerated value "OfflineVolumeFlowType".
	/// </summary>
	OfflineVolumeFlowType = 0,
	/// <summary>
	/// Enumerated value "InlineDepthFlowType".
	/// </summary>
	InlineDepthFlowType = 1,
	/// <summary>
	/// Enumerated value "InlineHeadFlowType".
	/// </summary>
	InlineHeadFlowType = 2,
	/// <summary>
	/// Enumerated value "InlineVSDType".
	/// </summary>
	InlineVSDType = 3,
}
