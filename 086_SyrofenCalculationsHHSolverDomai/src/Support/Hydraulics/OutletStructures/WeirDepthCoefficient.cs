/*
 * Pairs a depth with a coefficient as one row of a weir depth-coefficient table. Both values are
 * fixed by the constructor through private setters.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class WeirDepthCoefficient : IWeirDepthCoefficient
	{
		// ************************************************************************
		#region Autoproperties

		public double Depth { get; private set; }
		public double Coefficient { get; private set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public WeirDepthCoefficient(double depth, double coefficient)
		{
			Depth = depth;
			Coefficient = coefficient;
		}

		#endregion
	}
}
