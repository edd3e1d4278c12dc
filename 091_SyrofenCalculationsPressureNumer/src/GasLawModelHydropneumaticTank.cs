/*
 * Models a tank whose gas cushion follows Boyle's law: gas volume times absolute head (elevation
 * above base plus atmospheric head) stays equal to a constant K fixed by the initial state. The
 * liquid volume at an elevation, the lowest elevation (where liquid volume reaches zero) and a
 * sampled volume-versus-level curve all derive from K. The curve is built on first access and then
 * reused.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class GasLawModelHydropneumaticTank : BaseHydropneumaticTank
	{
		private double m_atmosphericPressureHead;
		private double m_tankInitialLiquidVolume;
		private GasLawVolumeVersusLevelCurve m_gasLawVolumeVersusLevelCurve;

		public GasLawModelHydropneumaticTank(double totalTankVolume, double initialLiquidVolume, double baseElevation, double initialElevation, double atmosphericPressureHead) :
			base(totalTankVolume, initialLiquidVolume, baseElevation, initialElevation)
		{
			m_atmosphericPressureHead = atmosphericPressureHead;
			m_gasLawVolumeVersusLevelCurve = null;
		}

		public GasLawVolumeVersusLevelCurve VolumeVersusLevelCurve
		{
			get
			{
				if ( m_gasLawVolumeVersusLevelCurve == null )
				{
					m_gasLawVolumeVersusLevelCurve = new GasLawVolumeVersusLevelCurve(BaseElevation,
						MinimumElevation, MaximumElevation, AtmosphericPressureHead, GetBoylesLawK(), TotalTankVolume);
				}

				return m_gasLawVolumeVersusLevelCurve;
			}
		}

		private double AtmosphericPressureHead
		{
			get { return m_atmosphericPressureHead; }
		}

		public bool ValidateAtmosphericPressure()
		{
			return AtmosphericPressureHead > 0;
		}

		public bool ValidateAllInput()
		{
			return ( ValidateAtmosphericPressure() &&
				ValidateInitialLiquidVolumeGreaterThanZero() &&
				ValidateInitialLiquidVolumeLessThanTotalVolume() &&
				ValidateTotalTankVolume() );
		}

		public double GetVolumeForElevation(double elevation)
		{
			double result = TotalTankVolume - GetBoylesLawK() / (elevation - (BaseElevation - AtmosphericPressureHead));

			return result;
		}

		protected override double GetMinimumElevation()
		{
			double result = GetBoylesLawK() / TotalTankVolume + BaseElevation - AtmosphericPressureHead;

			return result;
		}

		protected override double GetMaximumElevation()
		{
			double minimumElevation =  GetMinimumElevation();

			// The minimum is floored at 50 before scaling, so the maximum is never below 1250.
			if (minimumElevation < 50)
			{
				minimumElevation = 50;
			}

			double result = 25 * minimumElevation;

			return result;
		}

		private double GetBoylesLawK()
		{
			// Gas volume times absolute head at the initial state, e.g. total 100, liquid 40,
			// atmospheric head 34 and initial elevation at the base give K = 60 * 34 = 2040.
			double result = ( TotalTankVolume - InitialLiquidVolume ) * ( AtmosphericPressureHead + InitialElevation - BaseElevation );

			return result;
		}
	}
}
