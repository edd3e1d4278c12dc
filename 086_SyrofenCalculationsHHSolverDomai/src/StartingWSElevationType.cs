/*
 * Whether the starting elevation is the pond invert or a user-defined value.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum StartingWSElevationType
	{
		PondInvert = 0,
		UserDefined
	}
}
