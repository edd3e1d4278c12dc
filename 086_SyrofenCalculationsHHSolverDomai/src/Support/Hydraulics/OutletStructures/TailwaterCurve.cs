/*
 * A series of doubles tagged with the tailwater elevation it belongs to. EQTWCurveSeries stores
 * flows in it and writes the elevation into its table's header row.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class TailwaterCurve : Series<double>, ITailwaterCurve
	{
		// ************************************************************************
		#region autoproperties

		public double TailwaterElevation { get; private set; }

		#endregion

		// ************************************************************************
		#region constructors

		public TailwaterCurve(double tw)
		{
			TailwaterElevation = tw;
		}

		#endregion
	}
}
