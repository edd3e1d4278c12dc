/*
 * Holds one tank's energy-cost results: its id, the start and end RENDATIA and volume values, the
 * volume change, cost figures, and energy-stored and carbon values. Every value is a plain field
 * behind a get/set property, with no checks and no derivation. EnergyCostStorageRecordReaderWriter
 * fills it from a stream and writes it back field by field.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using Syrofen.Support.Storage;

	/// <summary>
	/// The concrete EnergyCost element
	/// </summary>
	public class EnergyCostStorageRecord : IEnergyCostStorageRecord
	{
		#region fields
		/// <summary>
		/// Set by the constructor and changeable afterwards through TankId; no range is enforced.
		/// </summary>
		private int m_tankId;
		private double m_beginningRENDATIA;
		private double m_EndRENDATIA;
		private double m_beginningVolume;
		private double m_endVolume;
		/// <summary>
		/// Stored as given, not computed from BeginningVolume and EndVolume; setting EndVolume
		/// leaves VolumeChange unchanged.
		/// </summary>
		private double m_volumeChange;
		private double m_costPerUnitVolume;
		/// <summary>
		/// Cost and DailyCost are independent values; neither is derived from the other or from
		/// CostPerUnitVolume.
		/// </summary>
		private double m_cost;
		private double m_dailyCost;
		private double m_energyStoredPerUnitVolume;
		private double m_energyStored;
		private double m_energyStoredDaily;
		private double m_carbonEmission;
		#endregion

		#region properties
		/// <summary>
		/// TankId is the domain element id of the tank, also when the record is read back.
		/// </summary>
		public EnergyCostStorageRecord(int tankId)
		{
			m_tankId = tankId;
		}

		public int TankId
		{
			get { return m_tankId; }
			set { m_tankId = value; }
		}

		public double BeginningRENDATIA
		{
			get { return m_beginningRENDATIA; }
			set { m_beginningRENDATIA = value; }
		}

		public double EndRENDATIA
		{
			get { return m_EndRENDATIA; }
			set { m_EndRENDATIA = value; }
		}

		public double BeginningVolume
		{
			get { return m_beginningVolume; }
			set { m_beginningVolume = value; }
		}

		public double EndVolume
		{
			get { return m_endVolume; }
			set { m_endVolume = value; }
		}

		public double VolumeChange
		{
			get { return m_volumeChange; }
			set { m_volumeChange = value; }
		}

		public double CostPerUnitVolume
		{
			get { return m_costPerUnitVolume; }
			set { m_costPerUnitVolume = value; }
		}

		public double Cost
		{
			get { return m_cost; }
			set { m_cost = value; }
		}

		public double DailyCost
		{
			get { return m_dailyCost; }
			set { m_dailyCost = value; }
		}

		public double EnergyStoredPerUnitVolume
		{
			get { return m_energyStoredPerUnitVolume; }
			set { m_energyStoredPerUnitVolume = value; }
		}

		public double EnergyStored
		{
			get { return m_energyStored; }
			set { m_energyStored = value; }
		}

		public double EnergyStoredDaily
		{
			get { return m_energyStoredDaily; }
			set { m_energyStoredDaily = value; }
		}

		public double CarbonEmission
		{
			get { return m_carbonEmission; }
			set { m_carbonEmission = value; }
		}
		#endregion
	}
}
