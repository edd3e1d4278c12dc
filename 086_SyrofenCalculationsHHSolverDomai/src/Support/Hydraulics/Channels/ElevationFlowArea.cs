/*
 * Holds one row of an elevation, flow and area table. Unlike ElevationFlow, its properties have
 * public setters, so a row can still be edited after it is added to a collection.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ElevationFlowArea : IElevationFlowArea
	{
		// ************************************************************************
		#region Autoproperties

		public double Elevation { get; set; }
		public double Flow { get; set; }
		public double Area { get; set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public ElevationFlowArea(double elevation, double flow, double area)
		{
			Elevation = elevation;
			Flow = flow;
			Area = area;
		}

		#endregion
	}
}
