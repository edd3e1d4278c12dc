/*
 * Plain managed containers for subnetwork results. A base class holds node and edge id collections
 * and a read-only type tag. Gravity and pressure subclasses set that tag in their constructors and
 * add an outfall list, connected gravity nodes, and flow and infiltration values. A link-data
 * class exposes a link type, two node ids and a diversion link list, and the constructor sets none
 * of them.
 */
using System;
using Syrofen.Support.Support;
namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiZendadexSubNetwork.
	/// </summary>
	public class HmiZendadexSubNetwork
	{
		/// <summary>
		/// Both collections start empty and are handed out by reference for callers to fill.
		/// </summary>
		public HmiZendadexSubNetwork()
		{
			m_subNetworkNodes = new HmIDCollection();
			m_subNetworkEdges = new HmIDCollection();
		}
		
		public HmIDCollection SubNetworkNodes 
		{
			get 
			{
				return m_subNetworkNodes;
			}
		}

		public HmIDCollection SubNetworkEdges 
		{
			get 
			{
				return m_subNetworkEdges;
			}
		}

		public HmiZendadexSubNetworkTypes SubNetworkType 
		{
			get 
			{
				return m_subNetworkType;
			}
		}
		
		protected HmIDCollection        m_subNetworkNodes;
		protected HmIDCollection        m_subNetworkEdges;
		/// <summary>
		/// Set only by the subclass constructors. A direct base instance keeps the enum's default
		/// value.
		/// </summary>
		protected HmiZendadexSubNetworkTypes   m_subNetworkType;
	}

	public partial class HmiZendadexGravitySubNetwork : HmiZendadexSubNetwork
	{
		public HmiZendadexGravitySubNetwork()
		{
			// Starts empty and is filled by callers through OutfallNodeList.
			m_outfallNodeList = new HmIDCollection();
			
			// Type
			m_subNetworkType = HmiZendadexSubNetworkTypes.GravitySubNetwork;
		}
		
		public HmIDCollection OutfallNodeList 
		{
			get 
			{
				return m_outfallNodeList;
			}
		}

		private HmIDCollection m_outfallNodeList;
	}

	public partial class HmiZendadexPressureSubNetwork : HmiZendadexSubNetwork
	{
		/// <summary>
		/// Flow totals and infiltration start at zero, and the two arrays start null rather than
		/// empty.
		/// </summary>
		public HmiZendadexPressureSubNetwork()
		{
			m_connectedGravityNodes = new HmIDCollection();
			
			// Type.
			m_subNetworkType = HmiZendadexSubNetworkTypes.PressureSubNetwork;

			// Flow totals.
			m_dryWeatherFlow = 0;
			m_wetWeatherFlow = 0;
			m_knownFlow = 0;
             
			// Unit Base Flows and Counts.
			m_systemUnitBaseFlows = null;
			// Readers must check for null before indexing, since nothing allocates these arrays
			// here.
			m_systemUnitCounts = null;
			
			// Modeled Inflow.
			m_systemInfiltration = 0;
			m_systemAdditionalInfiltration = 0;
		}
		
		public HmIDCollection ConnectedGravityNodes 
		{
			get 
			{
				return m_connectedGravityNodes;
			}
		}

		public double DryWeatherFlow 
		{
			get 
			{
				return m_dryWeatherFlow;
			}
			
			set 
			{
				m_dryWeatherFlow = value;
			}
		}

		public double WetWeatherFlow 
		{
			get 
			{
				return m_wetWeatherFlow;
			}
			
			set 
			{
				m_wetWeatherFlow = value;
			}
		}

		public double KnownFlow 
		{
			get 
			{
				return m_knownFlow;
			}
			
			set 
			{
				m_knownFlow = value;
			}
		}

		/// <summary>
		/// The array is stored and returned by reference, so changing its elements after set or get
		/// changes this object's data.
		/// </summary>
		public double [] SystemUnitBaseFlows 
		{
			get 
			{
				return m_systemUnitBaseFlows;
			}
			
			set 
			{
				m_systemUnitBaseFlows = value;
			}
		}

		public double [] SystemUnitCounts 
		{
			get 
			{
				return m_systemUnitCounts;
			}
			
			set 
			{
				m_systemUnitCounts = value;
			}
		}

		public double SystemInfiltration 
		{
			get 
			{
				return m_systemInfiltration;
			}
			
			set 
			{
				m_systemInfiltration = value;
			}
		}

		public double SystemAdditionalInfiltration 
		{
			get 
			{
				return m_systemAdditionalInfiltration;
			}
			
			set 
			{
				m_systemAdditionalInfiltration = value;
			}
		}

		private HmIDCollection m_connectedGravityNodes;
		private double		 m_dryWeatherFlow;		    // Flow totals.
		private double		 m_wetWeatherFlow;			// Flow totals.
		private double		 m_knownFlow;               // Flow totals.
		private double[]	m_systemUnitBaseFlows;		// Unit Base Flows and Counts.
		private double[]	m_systemUnitCounts;			// Unit Base Flows and Counts.
		private double		 m_systemInfiltration;		// Modeled Inflow.
		private double		 m_systemAdditionalInfiltration; // Modeled Inflow.
	}

	public partial class HmiZendadexSubNetworkGraphLinkData
	{
		/// <summary>
		/// Leaves every field at its default value.
		/// </summary>
		public HmiZendadexSubNetworkGraphLinkData()
		{
		}

		public HmiZendadexSubNetworkLinkTypes SubNetworkGraphLinkType 
		{
			get 
			{
				return m_linkType;
			}
		}

		/// <summary>
		/// Returns zero until the field is assigned.
		/// </summary>
		public int GetPressureToGravityReceivingNodeId() 
		{
			return m_pressureToGravityReceivingNode;
		}

		public int GetGravityToPressureWetWellId() 
		{
			return m_gravityToPressureWetWellId;
		}

		/// <summary>
		/// Returns the stored collection itself, which is null until assigned.
		/// </summary>
		public HmIDCollection GetDiversionLinks() 
		{
			return m_diversionLinks;
		}

		/// <summary>
		/// Read by the getters above, and no code in this class writes them.
		/// </summary>
		private HmiZendadexSubNetworkLinkTypes m_linkType;
		private int								m_pressureToGravityReceivingNode;
		private int								m_gravityToPressureWetWellId;
		private HmIDCollection						m_diversionLinks;
	}
}
