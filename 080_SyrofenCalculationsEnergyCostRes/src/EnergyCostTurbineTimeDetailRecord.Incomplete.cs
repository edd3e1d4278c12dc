/*
 * Holds one turbine's results for a single timestep: the step index, time values, flow, volume
 * passed, wire power, energy generated and energy benefit. Each value is a plain field behind a
 * get/set property, with no validation or derivation.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using Syrofen.Support.Storage;

	/// <summary>
	/// The concrete EnergyCost element
	/// </summary>
	public class EnergyCostTurbineTimeDetailRecord : IEnergyCostTurbineTimeDetailRecord
	{
		#region fields
		private int m_timeStepIndex;
		private double m_timeInSeconds;
		private double m_timeDelta;
		private double m_turbineFlow;
		private double m_incrementalVolumePassed;
		private double m_cumulativeVolumePassed;
		private double m_wirePower;
		private double m_incrementalEnergyGenerated;
		private double m_cumulativeEnergyGenerated;
		private double m_incrementalEnergyBenefit;
		private double m_cumulativeEnergyBenefit;
		#endregion

		#region properties
		/// <summary>
		/// The index is fixed here but can be changed later through TimeStepIndex; the doubles all
		/// start at 0.
		/// </summary>
		public EnergyCostTurbineTimeDetailRecord(int timeStepIndex)
		{
			m_timeStepIndex = timeStepIndex;
		}

		public int TimeStepIndex
		{
			get { return m_timeStepIndex; }
			set { m_timeStepIndex = value; }
		}

		public double TimeInSeconds
		{
			get { return m_timeInSeconds; }
			set { m_timeInSeconds = value; }
		}

		/// <summary>
		/// TimeDelta is stored on its own, not worked out from TimeInSeconds.
		/// </summary>
		public double TimeDelta
		{
			get { return m_timeDelta; }
			set { m_timeDelta = value; }
		}

		public double TurbineFlow
		{
			get { return m_turbineFlow; }
			set { m_turbineFlow = value; }
		}

		/// <summary>
		/// Incremental and cumulative values are independent fields. Setting
		/// IncrementalVolumePassed does not add to CumulativeVolumePassed, and the same holds for
		/// energy generated and energy benefit.
		/// </summary>
		public double IncrementalVolumePassed
		{
			get { return m_incrementalVolumePassed; }
			set { m_incrementalVolumePassed = value; }
		}

		public double CumulativeVolumePassed
		{
			get { return m_cumulativeVolumePassed; }
			set { m_cumulativeVolumePassed = value; }
		}

		public double WirePower
		{
			get { return m_wirePower; }
			set { m_wirePower = value; }
		}

		public double IncrementalEnergyGenerated
		{
			get { return m_incrementalEnergyGenerated; }
			set { m_incrementalEnergyGenerated = value; }
		}

		public double CumulativeEnergyGenerated
		{
			get { return m_cumulativeEnergyGenerated; }
			set { m_cumulativeEnergyGenerated = value; }
		}

		public double IncrementalEnergyBenefit
		{
			get { return m_incrementalEnergyBenefit; }
			set { m_incrementalEnergyBenefit = value; }
		}

		public double CumulativeEnergyBenefit
		{
			get { return m_cumulativeEnergyBenefit; }
			set { m_cumulativeEnergyBenefit = value; }
		}
		#endregion
	}
}
