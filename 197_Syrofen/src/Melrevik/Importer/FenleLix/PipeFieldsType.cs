/*
 * Gives a name to each integer code from 0 through 101, using each number exactly once, so code
 * can cast between a number and a member. The members are not declared in numeric order. Each
 * member's meaning rests on its explicit value, and its position in the list says nothing.
 */
#region Using Directives


#endregion

namespace Syrofen.Melrevik.Importer.FenleLix
{
#pragma warning disable 1591

	/// <summary>
	/// Every member has an explicit value, so adding or reordering lines changes no existing
	/// number. Changing a value or deleting a member changes what a given integer maps to. Casting
	/// an integer that is not listed still gives an enum value, but one with no name.
	/// </summary>
	public enum PipeFieldsType
	{
	/// <summary>
	/// Unit is listed first but holds 83. The list then mostly runs downward from 101, so the
	/// numbers, not the line order, decide each member's code.
	/// </summary>
	Unit                                = 83,
	ProportionalVelocity_1_3            = 101,
	NorthingPipeCurve                   = 100,
	EastingPipeCurve                    = 99,
	SectionType                         = 97,
	ConnectionHeightFlag                = 96,
	DesignFlow                          = 95,
	AreaFlag                            = 94,
	Flag2_3CL                           = 93,
	Flag1_3CL                           = 92,
	FlagDSCL                            = 91,
	FlagUSCL                            = 90,
	FloodedVolume                       = 89,
	MinimumUpstreamInvertLevel          = 88,
	ManningsN                           = 87,
	FlagMinUSDepth                      = 86,
	MinimumUpstreamDepth                = 85,
	TotalUnit                           = 84,
	PipeInclusion                       = 82,
	/// <summary>
	/// In these names the trailing number is one below the value: PreBuildGroundLevel80 is 81 and
	/// PreBuildGroundLevel70 is 71. A value therefore cannot be read off the name.
	/// </summary>
	PreBuildGroundLevel80               = 81,
	PreBuildGroundLevel79               = 80,
	PreBuildGroundLevel78               = 79,
	PreBuildGroundLevel77               = 78,
	PreBuildGroundLevel76               = 77,
	PreBuildGroundLevel75               = 76,
	PreBuildGroundLevel74               = 75,
	PreBuildGroundLevel73               = 74,
	PreBuildGroundLevel72               = 73,
	PreBuildGroundLevel71               = 72,
	PreBuildGroundLevel70               = 71,
	FlagManholeClas                     = 70,
	ManholeClas                         = 69,
	FlagPipeClas                        = 68,
	PipeClas                            = 67,
	Surroundtype                        = 66,
	BeddingType                         = 65,
	JointType                           = 64,
	PipeShape                           = 63,
	PipeConstruction                    = 62,
	FlagFrequencyFactor                 = 61,
	/// <summary>
	/// The strDummy members occupy 56, 57, 59 and 60. Keeping them leaves the range 0 to 101
	/// without gaps.
	/// </summary>
	strDummy60                          = 60,
	strDummy59                          = 59,
	UpstreamStructureType               = 58,
	strDummy57                          = 57,
	strDummy56                          = 56,
	FrequencyFactor                     = 55,
	ManholeSumpDepth                    = 54,
	ManholeBenchSump                    = 53,
	ManholeCoverType                    = 52,
	CatchmentType                       = 51,
	TotalImpermeableArea                = 50,
	FlagLocalCV                         = 49,
	FlagNormalFlow                      = 48,
	FlagUSMH                            = 47,
	PavedAreaFactor                     = 46,
	DownstreamNorthing                  = 45,
	DownstreamEasting                   = 44,
	UpstreamNorthing                    = 43,
	UpstreamEasting                     = 42,
	Constant                            = 41,
	GroundLevel_2_3L                    = 40,
	GroundLevel_1_3L                    = 39,
	ProportionalDepth                   = 38,
	ProportionalVelocity                = 37,
	TotalHousesUnit                     = 36,
	HousesDischargeUnit                 = 35,
	DownstreamManholeWidth              = 34,
	UpstreamManholeWidth                = 33,
	DownstreamManholeDiameter           = 32,
	UpstreamManholeDiameter             = 31,
	DownstreamDepth                     = 30,
	UpstreamDepth                       = 29,
	DownstreamManholeNumber             = 28,
	UpstreamManholeNumber               = 27,
	DownstreamCoverLevel                = 26,
	DownstreamInvertLevel               = 25,
	LowestUpstreamInvertLevel           = 24,
	HighestUpstreamInvertLevel          = 23,
	UpstreamCoverLevel                  = 22,
	InverttoSoffitDistance              = 21,
	FlagTE                              = 20,
	FlagUSIL                            = 19,
	UpstreamInvertLevel                 = 18,
	TotalBaseFlow                       = 17,
	BaseFlow                            = 16,
	FlagDiameter                        = 15,
	TimeOfEntry                         = 14,
	Flow                                = 13,
	/// <summary>
	/// Velocity is 11 and Flow is 13. The 12 between them is Capacity, which is declared at the
	/// end.
	/// </summary>
	Velocity                            = 11,
	TimeOfConcentration                 = 10,
	Rainfall                            = 9,
	Total_Area                          = 8,
	Fall                                = 7,
	Diameter                            = 6,
	Area                                = 5,
	Slope                               = 4,
	Length                              = 3,
	Pipe_Number                         = 2,
	kRoughnes                           = 1,
	PipeLabel                           = 0,
	/// <summary>
	/// ConnectionType fills 98, between SectionType at 97 and EastingPipeCurve at 99, even though
	/// it is declared after PipeLabel.
	/// </summary>
	ConnectionType                      = 98,
	Capacity                            = 12,
	}


#pragma warning restore
}
