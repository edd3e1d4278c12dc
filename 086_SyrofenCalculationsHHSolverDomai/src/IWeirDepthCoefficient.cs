/*
 * One weir point pairing a depth with its coefficient.
 */
namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWeirDepthCoefficient {
		double Depth { get; }
		double Coefficient { get; }
	}
}
