/// <summary>
/// Summary description for CSStructureWeirTypeEnum.
/// </summary>
public enum CsStructureWeirTypeEnum
{
	/// <summary>
	/// Enumerated value "CsTransverseWeirType".
	/// </summary>
	CsTransverseWeirType = 0,
	/// <summary>
	/// Enumerated value "CsSideFlowWeirType".
	/// </summary>
	CsSideFlowWeirType = 1,
	/// <summary>
	/// Enumerated value "CsVNotchWeirType".
	/// </summary>
	CsVNotchWeirType = 2,
	/// <summary>
	/// Enumerated value "CsTrapezoidalWeirType".
	/// </summary>
	CsTrapezoidalWeirType = 3,
	/// <summary>
	/// A road surface weir, which the conduit control structure updater maps to.
	/// </summary>
	CsRoadWeirType = 4,
        // Members that 076's input creators and validation name.
        TYPE_TRAVERSE = 76000,
        DropFlapWeir = 76001,
        TraverseWeir = 76002,
        // The custom weir 097's sewer readers name.
        Custom = 97001
}
