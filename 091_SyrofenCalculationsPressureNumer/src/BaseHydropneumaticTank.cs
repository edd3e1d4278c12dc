/*
 * Holds the fixed inputs shared by hydropneumatic tank models (total volume, initial liquid
 * volume, base elevation and initial elevation) and offers checks on them. Subclasses supply the
 * minimum and maximum elevation, and the MinimumElevation and MaximumElevation properties
 * recompute them on every read.
 */
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public abstract class BaseHydropneumaticTank
	{
		private double m_totalTankVolume;
		private double m_initialLiquidVolume;
		private double m_baseElevation;
		private double m_initialElevation;

		public BaseHydropneumaticTank(double totalTankVolume, double initialLiquidVolume, double baseElevation, double initialElevation)
		{
			m_totalTankVolume = totalTankVolume;
			m_initialLiquidVolume = initialLiquidVolume;
			m_baseElevation = baseElevation;
			m_initialElevation = initialElevation;
		}

		public double TotalTankVolume
		{
			get { return m_totalTankVolume; }
		}

		public double InitialLiquidVolume
		{
			get { return m_initialLiquidVolume; }
		}

		public double BaseElevation
		{
			get { return m_baseElevation; }
		}

		public double InitialElevation
		{
			get { return m_initialElevation; }
		}

		public double MinimumElevation
		{
			get { return GetMinimumElevation(); }
		}

		public double MaximumElevation
		{
			get { return GetMaximumElevation(); }
		}

		/// <summary>
		/// The constructor accepts any values, so callers must run these checks before relying on
		/// derived elevations or volumes.
		/// </summary>
		public bool ValidateTotalTankVolume()
		{
			return TotalTankVolume > 0;
		}

		public bool ValidateInitialLiquidVolumeGreaterThanZero()
		{
			return InitialLiquidVolume > 0;
		}

		public bool ValidateInitialLiquidVolumeLessThanTotalVolume()
		{
			return InitialLiquidVolume < TotalTankVolume;
		}

		/// <summary>
		/// Evaluated afresh each time the matching property is read; no result is cached here.
		/// </summary>
		protected abstract double GetMinimumElevation();
		protected abstract double GetMaximumElevation();
	}
}
