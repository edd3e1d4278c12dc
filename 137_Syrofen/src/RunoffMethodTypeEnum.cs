/// <summary>
/// Summary description for RunoffMethodTypeEnum.
/// </summary>
public enum RunoffMethodTypeEnum
{
	/// <summary>
	/// Enumerated value "UnitHydrographTypeType".
	/// </summary>
	UnitHydrographTypeType = 0,
	/// <summary>
	/// Enumerated value "EpaSwmmRunoffMethodType".
	/// </summary>
	EpaSwmmRunoffMethodType = 1,
	/// <summary>
	/// Enumerated value "UserDefinedHydrographType".
	/// </summary>
	UserDefinedHydrographType = 2,
	/// <summary>
	/// Enumerated value "NoRunoffMethodType".
	/// </summary>
	NoRunoffMethodType = 3,
	/// <summary>
	/// Enumerated value "RationalMethodType".
	/// </summary>
	RationalMethodType = 0x00000004,
	/// <summary>
	/// The modified rational method, which the catchment updater tells apart from the rational one.
	/// </summary>
	ModifiedRationalMethodType = 0x00000005,
	// Kinds the SWMM input builder (107) names.
	ScsTrLcc = 10701, Synthetic = 10702, Time = 10703, ContinuousSimulation = 10704,
	// Names 204's storm-sewer editors use: the rational and unit hydrograph methods above, and the
	// time-area rational, WSDOT, permeable pavement, USGS regression, kinematic wave, SCS TR-55,
	// prismatic channel and RTK unit hydrograph methods.
	RATIONAL = RationalMethodType, USER_HYDROGRAPH = UnitHydrographTypeType,
	RATIONAL_TIMEAREA = 20401, WSDOT = 20402, PERMEABLE_PAVEMENT = 20403, USGS_21028 = 20404, SANTADEL_KINEMATIC_WAVE = 20405,
	SCS_TR_55 = 20406, Prismatic_Channel = 20407, RtkUnitHydrograph = 20408
}
