/*
 * Read-only pair of a depth and the volume per unit length.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDepthVolumePerLength
	{
		double Depth { get; }
		double VolumePerLength { get; }
	}
}
