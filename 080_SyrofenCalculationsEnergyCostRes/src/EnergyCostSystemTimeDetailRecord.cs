/*
 * Holds the system results for one timestep: its index and time, the pump-side discharge, power,
 * volume, energy and cost values, and the turbine flow, volume, energy and benefit values. Each
 * value is a plain field with no checks or derivation.
 * EnergyCostSystemTimeDetailRecordReaderWriter fills it from a stream in an order that differs
 * from the declaration order here.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using Syrofen.Support.Storage;

	/// <summary>
	/// The concrete EnergyCost element
	/// </summary>
	public class EnergyCostSystemTimeDetailRecord : IEnergyCostSystemTimeDetailRecord
	{
		#region fields
		/// <summary>
		/// Set by the constructor; unlike the doubles it is not written to the stream, because the
		/// reader-writer rebuilds it from the storage key.
		/// </summary>
		private int m_timeStepIndex;
		private double m_timeInSeconds;
		private double m_timeDelta;
		private double m_discharge;
		private double m_incrementalVolumePumped;
		/// <summary>
		/// Incremental and cumulative values are stored separately; setting an incremental value
		/// does not update its cumulative partner.
		/// </summary>
		private double m_cumulativeVolumePumped;
		private double m_wirePower;
		private double m_incrementalEnergyUsed;
		private double m_cumulativeEnergyUsed;
		private double m_incrementalEnergyCost;
		private double m_cumulativeEnergyCost;
		private double m_turbinesFlow;
		private double m_incrementalVolumePassed;
		private double m_cumulativeVolumePassed;
		private double m_turbineWirePower;
		private double m_incrementalEnergyGenerated;
		private double m_cumulativeEnergyGenerated;
		private double m_incrementalEnergyBenefit;
		private double m_cumulativeEnergyBenefit;
		#endregion

		#region properties
		/// <summary>
		/// When read from storage, TimeStepIndex receives the timestep of the lookup. For example,
		/// timestep 3, stored as 1000003, reads back as 3.
		/// </summary>
		public EnergyCostSystemTimeDetailRecord(int timeStepIndex)
		{
			m_timeStepIndex = timeStepIndex;
		}

		public int TimeStepIndex
		{
			get { return m_timeStepIndex; }
			set { m_timeStepIndex = value; }
		}

		/// <summary>
		/// TimeInSeconds and TimeDelta are independent; TimeDelta is not computed from consecutive
		/// TimeInSeconds values here.
		/// </summary>
		public double TimeInSeconds
		{
			get { return m_timeInSeconds; }
			set { m_timeInSeconds = value; }
		}

		public double TimeDelta
		{
			get { return m_timeDelta; }
			set { m_timeDelta = value; }
		}

		public double Discharge
		{
			get { return m_discharge; }
			set { m_discharge = value; }
		}

		public double IncrementalVolumePumped
		{
			get { return m_incrementalVolumePumped; }
			set { m_incrementalVolumePumped = value; }
		}

		public double CumulativeVolumePumped
		{
			get { return m_cumulativeVolumePumped; }
			set { m_cumulativeVolumePumped = value; }
		}

		/// <summary>
		/// WirePower and TurbineWirePower are separate values, written and read as distinct
		/// doubles.
		/// </summary>
		public double WirePower
		{
			get { return m_wirePower; }
			set { m_wirePower = value; }
		}

		public double IncrementalEnergyUsed
		{
			get { return m_incrementalEnergyUsed; }
			set { m_incrementalEnergyUsed = value; }
		}

		public double CumulativeEnergyUsed
		{
			get { return m_cumulativeEnergyUsed; }
			set { m_cumulativeEnergyUsed = value; }
		}

		public double IncrementalEnergyCost
		{
			get { return m_incrementalEnergyCost; }
			set { m_incrementalEnergyCost = value; }
		}

		public double CumulativeEnergyCost
		{
			get { return m_cumulativeEnergyCost; }
			set { m_cumulativeEnergyCost = value; }
		}
		

		/// <summary>
		/// The turbine values from here on are filled only from records stored at version 2 or
		/// later; older records leave them at 0.
		/// </summary>
		public double TurbinesFlow
		{
			get { return m_turbinesFlow; }
			set { m_turbinesFlow = value; }
		}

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

		public double TurbineWirePower
		{
			get { return m_turbineWirePower; }
			set { m_turbineWirePower = value; }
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
