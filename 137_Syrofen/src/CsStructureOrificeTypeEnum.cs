/// <summary>
/// Summary description for CSStructureOrificeTypeEnum.
/// </summary>
public enum CsStructureOrificeTypeEnum
{
	/// <summary>
	/// Enumerated value "CsBottomOutletType".
	/// </summary>
	CsBottomOutletType = 0,
	/// <summary>
	/// Enumerated value "CsSideOutletType".
	/// </summary>
	CsSideOutletType = 1,
        // Members that 076's input creators and validation name.
        TYPE_CIRCULAR = 76000
}
