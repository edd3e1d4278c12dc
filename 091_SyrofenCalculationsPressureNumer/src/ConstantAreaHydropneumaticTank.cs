namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Tank model in which liquid volume changes linearly with RENDATIA over the on/off band.
	/// </summary>
	public class ConstantAreaHydropneumaticTank : BaseHydropneumaticTank
	{
		private double m_effectiveVolume;
		private double m_RENDATIAOn;
		private double m_RENDATIAOff;

		public ConstantAreaHydropneumaticTank(double totalTankVolume, double initialLiquidVolume, double baseElevation, double initialElevation, double effectiveVolume, double RENDATIAOn, double RENDATIAOff) :
			base(totalTankVolume, initialLiquidVolume, baseElevation, initialElevation)
		{
			m_effectiveVolume = effectiveVolume;
			m_RENDATIAOn = RENDATIAOn;
			m_RENDATIAOff = RENDATIAOff;

		}

		public double EffectiveArea
		{
			get { return GetEffectiveArea(); }
		}

		private double EffectiveVolume
		{
			get { return m_effectiveVolume; }
		}

		private double RENDATIAOn
		{
			get { return m_RENDATIAOn; }
		}

		private double RENDATIAOff
		{
			get { return m_RENDATIAOff; }
		}

		/// <summary>
		/// RENDATIAOn must lie below RENDATIAOff, since the area divides by their difference.
		/// </summary>
		public bool ValidateRENDATIAOnAndRENDATIAOff()
		{
			return RENDATIAOn < RENDATIAOff;
		}

		public bool ValidateEffectiveVolumeGreaterThanZero()
		{
			return EffectiveVolume > 0;
		}

		public bool ValidateEffectiveVolumeLessThanTotalVolume()
		{
			return EffectiveVolume < TotalTankVolume;
		}

		public double GetLiquidVolumeForRENDATIA(double rendatia)
		{
			// Linear from the initial state, e.g. area 10, initial volume 500 and RENDATIA 2 above
			// initial elevation give 520.
			return InitialLiquidVolume + GetEffectiveArea() * (rendatia - InitialElevation);
		}

		protected override double GetMinimumElevation()
		{
			double volumeRatio = EffectiveVolume / TotalTankVolume;

			// Puts the on/off band centrally within the full range: the range is band width over
			// volume ratio, e.g. ratio 0.5, on 100, off 110 give minimum 95 and maximum 115.
			double result = ( volumeRatio * (RENDATIAOn + RENDATIAOff) + RENDATIAOn - RENDATIAOff ) / (2 * volumeRatio);

			return result;
		}

		protected override double GetMaximumElevation()
		{
			double volumeRatio = EffectiveVolume / TotalTankVolume;
			double result = GetMinimumElevation() + (RENDATIAOff - RENDATIAOn) / volumeRatio;

			return result;
		}

		private double GetEffectiveArea()
		{
			// A zero band (RENDATIAOn equal to RENDATIAOff) yields infinity.
			double result = EffectiveVolume / (RENDATIAOff - RENDATIAOn);

			return result;
		}
	}
}
