/// <summary>
/// Summary description for ConduitPhysical_RoughnessTypeEnum.
/// </summary>
public enum ConduitPhysical_RoughnessTypeEnum
{
	/// <summary>
	/// Enumerated value "ConduitPhysical_SingleNType".
	/// </summary>
	ConduitPhysical_SingleNType = 0,
	/// <summary>
	/// Enumerated value "ConduitPhysical_NdepthType".
	/// </summary>
	ConduitPhysical_NdepthType = 0x00000001,
	/// <summary>
	/// Enumerated value "ConduitPhysical_NflowType".
	/// </summary>
	ConduitPhysical_NflowType = 0x00000002,
	/// <summary>
	/// Enumerated value "ConduitPhysical_HorizontalSegmentType".
	/// </summary>
	ConduitPhysical_HorizontalSegmentType = 0x00000003,
	/// <summary>
	/// Enumerated value "ConduitPhysical_BankChannelType".
	/// </summary>
	ConduitPhysical_BankChannelType = 0x00000004,
}
