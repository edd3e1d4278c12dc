/*
 * Stores one point of a unit hydrograph table: a time ratio and time, a mass curve ratio, a
 * discharge ratio and a discharge, each fixed by the constructor with no check between them.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph
{
	public class UnitHydrographCoordinate
	{
		#region Constructor

		public UnitHydrographCoordinate(double timeRatio, double time, double massCurveRatio, double dischargeRatio, 
			double discharge)
		{
			TimeRatio = timeRatio;
			Time = time;
			MassCurveRatio = massCurveRatio;
			DischargeRatio = dischargeRatio;
			Discharge = discharge;
		}

		#endregion

		#region Properties

		public double TimeRatio { get; private set; }
		public double Time { get; private set; }
		public double MassCurveRatio { get; private set; }
		public double DischargeRatio { get; private set; }
		public double Discharge { get; private set; }
		
		#endregion
	}
}
