/// <summary>
/// Summary description for TcMethodTypeEnum.
/// </summary>
public enum TcMethodTypeEnum
{
	/// <summary>
	/// Enumerated value "UserDefinedTcType".
	/// </summary>
	UserDefinedTcType = 0,
	/// <summary>
	/// Enumerated value "CarterType".
	/// </summary>
	CarterType = 1,
	/// <summary>
	/// Enumerated value "EaglesonType".
	/// </summary>
	EaglesonType = 2,
	/// <summary>
	/// Enumerated value "FAAType".
	/// </summary>
	FAAType = 0x00000003,
	/// <summary>
	/// Enumerated value "KerbyHathawayType".
	/// </summary>
	KerbyHathawayType = 0x00000004,
	/// <summary>
	/// Enumerated value "KirpichTNType".
	/// </summary>
	KirpichTNType = 0x00000005,
	/// <summary>
	/// Enumerated value "LengthAndVelocityType".
	/// </summary>
	LengthAndVelocityType = 0x00000006,
	/// <summary>
	/// Enumerated value "ScsLagType".
	/// </summary>
	ScsLagType = 0x00000007,
	/// <summary>
	/// Enumerated value "Tr55SheetFlowType".
	/// </summary>
	Tr55SheetFlowType = 0x00000008,
	/// <summary>
	/// Enumerated value "Tr55ShallowConcentratedFlowType".
	/// </summary>
	Tr55ShallowConcentratedFlowType = 0x00000009,
	/// <summary>
	/// Enumerated value "Tr55ChannelFlowType".
	/// </summary>
	Tr55ChannelFlowType = 0x0000000A,
	/// <summary>
	/// Enumerated value "EspeyWinslowType".
	/// </summary>
	EspeyWinslowType = 0x0000000B,
	/// <summary>
	/// Enumerated value "KirpichPAType".
	/// </summary>
	KirpichPAType = 0x0000000C,
	// Methods 204's subarea Tc editor lays out.
	BibleType_ApwaAl = 20401, BibleType_Rational = 20402, ChowType_KinematicWave = 20403, FoaType = 20404, HecType_1992Erosion = 20405, HecType_Retired1992Overland = 20406, HecType_Retired1992Rational = 20407, HecType_Retired1992ShallowConcentrated = 20408, KirpichType_1940KyFaaAdaptation = 20409, UserDefinedFlowType = 20410, SheroffMitchellType = 20411, Tr55Type = 20412, Type_UserEntered = 20413, Uk_ShallowChannelFlow = 20414, ChowType_KinematicWaveOverland = 20415,
}
