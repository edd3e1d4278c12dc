/// <summary>
/// Summary description for CatalogPipe_RoughnessTypeEnum.
/// </summary>
public enum CatalogPipe_RoughnessTypeEnum
{
	/// <summary>
	/// Enumerated value "CatalogPipe_SingleNType".
	/// </summary>
	CatalogPipe_SingleNType = 0,
	/// <summary>
	/// Enumerated value "CatalogPipe_NdepthType".
	/// </summary>
	CatalogPipe_NdepthType = 1,
	/// <summary>
	/// Enumerated value "CatalogPipe_NflowType".
	/// </summary>
	CatalogPipe_NflowType = 2,
	/// <summary>
	/// Enumerated value "CatalogPipe_HorizontalSegmentType".
	/// </summary>
	CatalogPipe_HorizontalSegmentType = 0x00000003,
	/// <summary>
	/// Enumerated value "CatalogPipe_BankChannelType".
	/// </summary>
	CatalogPipe_BankChannelType = 0x00000004,
}
