/*
 * Read-only ground point: distance, depth and elevation.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IGroundElevationPoint
	{
		double Distance { get; }
		double Depth { get; }
		double Elevation { get; }
	}
}
