/*
 * Groups one turbine's id with its array of per-timestep detail records; both are plain settable
 * values with no checks.
 */
namespace Syrofen.Calculations.EnergyCost.ResultsReader
{
	using Syrofen.Support.Storage;

	/// <summary>
	/// The concrete EnergyCost element
	/// </summary>
	public class EnergyCostTurbineRecord : IEnergyCostTurbineRecord
	{
		#region fields
		private IEnergyCostTurbineTimeDetailRecord[] m_turbineTimeDetailRecords;
		private int m_turbineId = -1;
		#endregion

		#region properties
		/// <summary>
		/// TurbineTimeDetailRecords stays null after this constructor until it is set.
		/// </summary>
		public EnergyCostTurbineRecord(int turbineId)
		{
			m_turbineId = turbineId;
		}

		public EnergyCostTurbineRecord(int turbineId, IEnergyCostTurbineTimeDetailRecord[] turbineTimeDetailRecords) : this(turbineId)
		{
			m_turbineTimeDetailRecords = turbineTimeDetailRecords;
		}

		public IEnergyCostTurbineTimeDetailRecord[] TurbineTimeDetailRecords
		{
			get { return m_turbineTimeDetailRecords; }
			set { m_turbineTimeDetailRecords = value; }
		}

		public int TurbineId
		{
			get { return m_turbineId; }
			set { m_turbineId = value; }
		}
		#endregion
	}
}
