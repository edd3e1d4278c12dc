/// <summary>
/// Summary description for BoundaryConditionTypeEnum.
/// </summary>
public enum BoundaryConditionTypeEnum
{
	/// <summary>
	/// Enumerated value "FreeOutfallType".
	/// </summary>
	FreeOutfallType = 0,
	/// <summary>
	/// Enumerated value "TimeElevationType".
	/// </summary>
	TimeElevationType = 1,
	/// <summary>
	/// Enumerated value "UserDefinedTwType".
	/// </summary>
	UserDefinedTwType = 2,
	/// <summary>
	/// Enumerated value "ElevationFlowCurveType".
	/// </summary>
	ElevationFlowCurveType = 0x00000003,
	/// <summary>
	/// Enumerated value "BoundaryElementType".
	/// </summary>
	BoundaryElementType = 0x00000004,
	/// <summary>
	/// Enumerated value "BoundaryNormalType".
	/// </summary>
	BoundaryNormalType = 0x00000005,
	/// <summary>
	/// Enumerated value "BoundaryTidalType".
	/// </summary>
	BoundaryTidalType = 0x00000006,
	/// <summary>
	/// The outfall holds the water at the crown of its outlet pipe (GVF solver).
	/// </summary>
	Crown = 7,
	/// <summary>
	/// The outfall is a culvert: the profile starts at the crown of its outlet pipe (GVF solver).
	/// </summary>
	Culvert = 8,
	/// <summary>
	/// The profile starts at critical depth at the outfall (the outfall readers of 103 and 100).
	/// </summary>
	CriticalDepth = 9,
	// The head-watershed boundary that the SWMM export (107) writes as a free outfall; placed away from the others.
	HeadWatershed = 70,
}
