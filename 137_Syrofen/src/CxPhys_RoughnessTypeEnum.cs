/// <summary>
/// Summary description for CxPhys_RoughnessTypeEnum.
/// </summary>
public enum CxPhys_RoughnessTypeEnum
{
	/// <summary>
	/// Enumerated value "CxPhys_SingleNType".
	/// </summary>
	CxPhys_SingleNType = 0,
	/// <summary>
	/// Enumerated value "CxPhys_NdepthType".
	/// </summary>
	CxPhys_NdepthType = 1,
	/// <summary>
	/// Enumerated value "CxPhys_NflowType".
	/// </summary>
	CxPhys_NflowType = 2,
	/// <summary>
	/// Enumerated value "CxPhys_HorizontalSegmentType".
	/// </summary>
	CxPhys_HorizontalSegmentType = 0x00000003,
	/// <summary>
	/// Enumerated value "CxPhys_BankChannelType".
	/// </summary>
	CxPhys_BankChannelType = 0x00000004,
}
