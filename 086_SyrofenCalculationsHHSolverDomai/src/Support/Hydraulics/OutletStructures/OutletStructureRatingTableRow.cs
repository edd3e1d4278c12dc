/*
 * Stores one row of an outlet rating table. Every value is fixed by the constructor and exposed
 * through read-only properties.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	public class OutletStructureRatingTableRow : IOutletStructureRatingTableRow
	{
		public OutletStructureRatingTableRow(double hw, double flow, double hwRENDATIA, double convergeDNHGL, double nextDNHGL, double downstreamRENDATIAError,
                                             double flowSumError, 
											 double tw, double error)
		{
			// Several parameters map to properties with different names. hw goes to
			// PondWaterSurfaceElevation, convergeDNHGL and nextDNHGL go to the two RENDATIA
			// properties, flowSumError goes to QSumError, and tw goes to TailwaterElevation.
			// Callers must pass the arguments in exactly this order.
			PondWaterSurfaceElevation = hw;
			Flow = flow;

			HeadwaterRENDATIA = hwRENDATIA;
			ConvergeDownstreamRENDATIA = convergeDNHGL;
			NextDownstreamRENDATIA = nextDNHGL;
			DownstreamRENDATIAError = downstreamRENDATIAError;

			QSumError = flowSumError;

			TailwaterElevation = tw;
			Error = error;
		}


		public double PondWaterSurfaceElevation { get; private set; }
		public double Flow { get; private set; }

		public double HeadwaterRENDATIA { get; private set; }
		public double ConvergeDownstreamRENDATIA { get; private set; }
		public double NextDownstreamRENDATIA { get; private set; }
		public double DownstreamRENDATIAError { get; private set; }

		public double QSumError { get; private set; }

		public double TailwaterElevation { get; private set; }
		public double Error { get; private set; }
	}
}
