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
	// Kinds the SWMM input builder (107) names that no member above is; numbered away from the others.
	ScsTrLcc = 10701, Synthetic = 10702, Time = 10703, ContinuousSimulation = 10704
}
