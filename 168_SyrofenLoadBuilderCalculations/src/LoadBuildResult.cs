/*
 * Defines the result contract and the demand result that engines fill. A run must call Begin, then
 * InitializeDemandTypes, then AddNodeResult once per node, then End. End replaces the growing
 * lists with the NodeResults and NodeDemandResults arrays. Each added pair's multiplied demand is
 * added to its type's consumption. The two list managers are built lazily from the arrays as they
 * stand on first access, so they belong after End. The meter ID maps are also created on first
 * use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Syrofen.Domain;

using Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{
	public abstract class LoadBuildResult : ILoadBuildResults
	{
		public abstract void MakeRunSuccessful		();
		public abstract bool IsRunSuccessful		{ [return: MarshalAs(UnmanagedType.U1)] get; }
		public abstract void Begin					();
		public abstract void End					();
		public abstract bool HasResults				{ [return: MarshalAs(UnmanagedType.U1)] get; }
	}

	public class LoadBuildDemandResult : LoadBuildResult, ILoadBuildResultLoad
	{
		/// <summary>
		/// The demands are in the given flow unit, which the demand type list shows them in.
		/// </summary>
		public LoadBuildDemandResult ( UnitConversionManager.UnitIndex flowUnit )
		{
			m_flowUnit = flowUnit;
		}

		internal void InitializeDemandTypes ( string[] demandTypes )
		{
			// Each DemandType gets its own array index, so a pair's DemandTypeIndex selects its
			// type in m_pDemandTypes.
			m_pDemandTypes = new DemandType[demandTypes.Length];
			for (int nIndex = 0; nIndex < m_pDemandTypes.Length; nIndex++)
				m_pDemandTypes[nIndex] = new DemandType(demandTypes[nIndex], 0.0, nIndex, this);
		}
		/// <summary>
		/// Only the names are copied. Consumption starts again at 0.0, and multipliers and pattern
		/// IDs go back to their defaults.
		/// </summary>
		public virtual void InitializeDemandTypes ( IDemandType[] demandTypes )
		{
			m_pDemandTypes = new DemandType[demandTypes.Length];
			for (int nIndex = 0; nIndex < demandTypes.Length; nIndex++)
				m_pDemandTypes[nIndex] = new DemandType(demandTypes[nIndex].DemandTypeName, 0.0, nIndex, this);
		}

		/// <summary>
		/// This needs Begin beforehand, since the lists it appends to exist only between Begin and
		/// End.
		/// </summary>
		public virtual void AddNodeResult ( LoadBuildNodeResult nodeResult )
		{
			m_pLoadingResults.Add( nodeResult );

			foreach ( LoadBuildDemandResultPair demandResult in nodeResult.DemandResults )
			{
				if ( demandResult != null )
				{
					m_pNodeDemandLoadingResults.Add( demandResult );
					// Reading Demand uses the current type and global multipliers. The first read
					// creates the DemandTypeListManager, which takes a copy of the types set at
					// that moment.
					m_pDemandTypes[demandResult.DemandTypeIndex].AddConsumption( demandResult.Demand );
				}
			}
		}

		public override void Begin()
		{
			m_pNodeDemandLoadingResults = new ArrayList();
			m_pLoadingResults = new ArrayList();
		}

		public override void End()
		{
            // Trailing null node results are trimmed, while nulls in the middle are kept. Example:
            // [A, B, null, null] gives an array of length 2, and an empty list gives length 0.
            int lastNonNullResultIndex = m_pLoadingResults.Count - 1;
            if ( lastNonNullResultIndex >= 0 )
            {
                while ( m_pLoadingResults[ lastNonNullResultIndex ] == null )
                {
                    lastNonNullResultIndex--;
                    if ( lastNonNullResultIndex < 0 ) 
                        break;
                }
            }

            int arraySize = lastNonNullResultIndex + 1;
			m_pNodeResults = new LoadBuildNodeResult[ arraySize ];
			for ( int counter = 0; counter < arraySize ;  counter++ )
				m_pNodeResults[counter] = (LoadBuildNodeResult)m_pLoadingResults[counter];

			m_pNodeDemandPairResults= new LoadBuildDemandResultPair[m_pNodeDemandLoadingResults.Count];
			for (int nIndex = 0; nIndex < m_pNodeDemandLoadingResults.Count; nIndex++)
				m_pNodeDemandPairResults[nIndex] = (LoadBuildDemandResultPair)m_pNodeDemandLoadingResults[nIndex];

			// Dropping the lists means that adding node results after End needs a new Begin first.
			m_pNodeDemandLoadingResults = null;
			m_pLoadingResults = null;
		}

		public override void MakeRunSuccessful()
		{
			m_isRunSuccessful = true;
		}

		public LoadBuildNodeResult[] NodeResults
		{
			get
			{
				return m_pNodeResults;
			}
		}

		public LoadBuildDemandResultPair[] NodeDemandResults
		{
			get
			{
				return m_pNodeDemandPairResults;
			}
		}

		public DemandType[] DemandTypes
		{
			get
			{
				return m_pDemandTypes;
			}
		}
		
		
		public DemandTypeListManager DemandTypeManager
		{
			get
			{
				// The manager is built once, and its element list holds the types present at its
				// first access.
				if (null == m_pDemandTypeListManager)
					m_pDemandTypeListManager = new DemandTypeListManager(this);
				return m_pDemandTypeListManager;
			}
		}

		public IObjectListManager LoadBuildResultListManager
		{
			get
			{
				// It is built on first access and copies NodeDemandResults, so accessing it before
				// End finds no pairs array to read.
				if (null == m_pNodeResultManager)
					m_pNodeResultManager = new NodeResultListManager(this);
				return m_pNodeResultManager;
			}
		}

		public override bool IsRunSuccessful
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_isRunSuccessful;
			}
		}
		
		public override bool HasResults
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// True only when there is at least one pair, the node-result list manager holds
				// elements and at least one node result survived End's trimming.
				if ( m_pNodeDemandPairResults.Length > 0 )
				{
					if (null == m_pNodeResultManager )
						m_pNodeResultManager = new NodeResultListManager(this);

					if ( ((IListManager)m_pNodeResultManager).Count > 0 && m_pNodeResults.Length > 0 )
						return true;
				}
				return false;
			}
		}

		public UnitConversionManager.UnitIndex FlowUnit 
		{ 
			get 
			{
				return m_flowUnit; 
			}
		}

		/// <summary>
		/// The engine stores boxed Int32 meter IDs. Dictionary compares object keys with Equals, so
		/// two boxes of the same value find the same entry.
		/// </summary>
		public IDictionary<object, int> MeterIDToNodeIDMap
		{
			get
			{
				if (m_meterIDToNodeIDMap == null)
					m_meterIDToNodeIDMap = new Dictionary<object, int>();
				return m_meterIDToNodeIDMap;
			}
		}

		public IDictionary<object, int> MeterIDToPipeIDMap
		{
			get
			{
				if (m_meterIDToPipeIDMap == null)
					m_meterIDToPipeIDMap = new Dictionary<object, int>();
				return m_meterIDToPipeIDMap;
			}
		}

		private LoadBuildNodeResult[] m_pNodeResults;
    
		private DemandType[] m_pDemandTypes;
    
		private LoadBuildDemandResultPair[] m_pNodeDemandPairResults;

		private DemandTypeListManager	m_pDemandTypeListManager;
		private NodeResultListManager	m_pNodeResultManager;

		private ArrayList	m_pNodeDemandLoadingResults;
		private ArrayList	m_pLoadingResults;
		
		private int			m_currentIndex;
		
		private bool		m_isRunSuccessful;

		private UnitConversionManager.UnitIndex m_flowUnit;

		private IDictionary<object, int> m_meterIDToNodeIDMap;
		private IDictionary<object, int> m_meterIDToPipeIDMap;
	}
}
