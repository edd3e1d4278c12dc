/*
 * Element holding a dimensionless unit hydrograph as a unitized series of points.
 */
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDimensionlessUnitHydrograph : IHHElement
	{
		IUnitizedSeries<Point> DimensionlessUnitHydrographTable
		{
			get;
		}
	}
}
