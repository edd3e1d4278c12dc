/*
 * Declares a tank pressure-versus-volume curve calculation from volumes, elevations and
 * atmospheric head. Two getters then return the pressure and volume arrays separately.
 */
namespace Syrofen.Calculations.Pressure.Domain {

	#region IHydropneumaticTankCurveGenerator

	public interface IHydropneumaticTankCurveGenerator {

		void CalculatePressureVersusVolumeCurve(double totalTankVolume, double initialLiquidVolume, 
			double baseElevation, double initialElevation, double atmosphericPressureHead);
		
		double[] GetPressureValues();
		double[] GetVolumeValues();
	}

	#endregion
}
