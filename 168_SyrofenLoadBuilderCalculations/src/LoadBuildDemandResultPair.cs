namespace Syrofen.LoadBuilder.Calculations
{
	public class LoadBuildDemandResultPair
	{
		/// <summary>
		/// demandTypeIndex must be a valid index into the owning result's DemandTypes, because
		/// Demand looks it up there.
		/// </summary>
		public LoadBuildDemandResultPair ( double demand, int demandTypeIndex, int nodeID, LoadBuildResult buildResult )
		{
			m_nodeID = nodeID;
			m_demand = demand;
			m_demandTypeIndex = demandTypeIndex;
			m_patternID = 0;
			m_buildResult = buildResult;
		}

		public int NodeID
		{
			get
			{
				return m_nodeID;
			}
		}

		/// <summary>
		/// gets the demand adjusted by multipliers.
		/// </summary>
		public double Demand
		{
			get
			{
				LoadBuildDemandResult rBuildResult = m_buildResult as LoadBuildDemandResult;
				// Example: stored demand 10, type multiplier 2, global multiplier 1.5 gives 30.
				// The value is recomputed on every read, so changing a multiplier updates it
				// without a rebuild.
				return rBuildResult.DemandTypes[m_demandTypeIndex].Multiplier * rBuildResult.DemandTypeManager.GlobalMultiplier * m_demand;
			}
		}

		/// <summary>
		/// gets the demand typew index. This is usually the index into the demand type list.
		/// </summary>
		public int DemandTypeIndex
		{
			get
			{
				return m_demandTypeIndex;
			}
		}

		public int PatternID
		{
			get
			{
				return m_patternID;
			}
			set
			{
				m_patternID = value;
			}
		}

		/// <summary>
		/// gets the base demand.
		/// </summary>
		public double LocalDemand
		{
			get
			{
				return m_demand;
			}
			set
			{
				m_demand = value;
			}
		}

		int m_nodeID;
		double m_demand;
		int m_demandTypeIndex;
		int m_patternID;
		LoadBuildResult m_buildResult;
	}
}
