/*
 * A time of concentration method that takes a hydraulic length and a slope.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWallingfordTcMethod : ITcMethod
	{
		double HydraulicLength { get; set; }
		double Slope { get; set; }
	}
}
