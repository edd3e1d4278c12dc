/*
 * Pairs an elevation with a flow. Both values are set once by the constructor and cannot be
 * changed from outside, because the setters are private.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ElevationFlow : IElevationFlow
	{
		// ************************************************************************
		#region Autoproperties

		public double Elevation { get; private set; }
		public double Flow { get; private set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public ElevationFlow(double elevation, double flow)
		{
			Elevation = elevation;
			Flow = flow;
		}

		#endregion
	}
}
