/*
 * Holds one demand type's name, its accumulated consumption, its multiplier and its pattern ID.
 * Setting PatternID copies the pattern onto this type's pair in each node result.
 */
using Syrofen.Support.Support;
namespace Syrofen.LoadBuilder.Calculations
{
	public class DemandType : IDemandType
	{
		public DemandType ( string demandType, double consumption, int demandTypeIndex, LoadBuildResult pResult )
		{
			m_demandType = demandType;
			m_consumption = consumption;
			// A multiplier of 1 leaves LoadBuildDemandResultPair.Demand unscaled by the type.
			m_multiplier = 1;
			m_patternID = 0;
			m_demandTypeIndex = demandTypeIndex;
			m_pResult = pResult;
		}
		public virtual string DemandTypeName { get { return m_demandType; } }
		public virtual double Consumption { get { return m_consumption; } }
		public virtual double Multiplier 
		{ 
			get { return m_multiplier; } 
			set { m_multiplier = value; }
		}
		public virtual int PatternID 
		{ 
			get { return m_patternID; } 
			set 
			{ 
				m_patternID = value;  
				
				LoadBuildDemandResult pDemandResult = m_pResult as LoadBuildDemandResult;
        
				// In each node, the first pair whose DemandTypeIndex matches gets the pattern, and
				// the inner loop then stops. In results built by Run, a node holds at most one
				// pair per type, since slot index equals type index.
				for ( int nRunner1 = 0; nRunner1 < pDemandResult.NodeResults.Length; nRunner1++ )
				{
					for ( int nRunner2 = 0; nRunner2 < pDemandResult.NodeResults[nRunner1].DemandResults.Length; nRunner2++ )
					{
						if ( pDemandResult.NodeResults[nRunner1].DemandResults[nRunner2] != null && pDemandResult.NodeResults[nRunner1].DemandResults[nRunner2].DemandTypeIndex == m_demandTypeIndex )
						{
							pDemandResult.NodeResults[nRunner1].DemandResults[nRunner2].PatternID = m_patternID;
							break;
						}
					}
				}
			}
		}
      
		/// <summary>
		/// LoadBuildDemandResult.AddNodeResult calls this with each pair's Demand, which already
		/// includes the type and global multipliers in force at that moment.
		/// </summary>
		internal void AddConsumption ( double consumption )
		{
			m_consumption = m_consumption + consumption;
		}
      

		string m_demandType;
		double m_consumption;
		double m_multiplier;
		int m_patternID;
		int	m_demandTypeIndex;
		LoadBuildResult m_pResult;
	}
}
