/*
 * Which pond or pipe dimension is chosen, with None as zero.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum PondDimensionType
	{
        None = 0,
		PondDepth = 1,
		PondArea = 2,
		PipeLength = 3,
		PipeDiamter = 4
	}
}
