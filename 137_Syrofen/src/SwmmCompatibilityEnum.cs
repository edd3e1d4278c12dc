/// <summary>
/// The SWMM solver a storm-sewer calculation is made compatible with (the calculation option
/// "SwmmCalcOptionsType_SolverCompatibility"): the product's own SWMM 5 solver, EPA SWMM 5.1, or the
/// 0560 version whose input files are written in the PC SWMM layout.
/// </summary>
public enum SwmmCompatibilityEnum
{
	CurrentSwmmVersion = 0,
	SWMM_5_1 = 1,
	Compatible0560 = 2
}
