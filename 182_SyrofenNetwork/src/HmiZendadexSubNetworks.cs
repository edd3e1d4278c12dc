/*
 * Checks a network's subnetworks for structural faults and, when none are found, builds managed
 * gravity and pressure subnetwork objects. Every public analysis method creates a fresh native
 * CZendadexSubNetworkFinder over the network, stores it in m_subNetworkFinder, runs one native
 * pass, and sets flags and fills element lists from it. CreateSubNetworks runs the full check in
 * priority order, while the Find methods run single checks. HasLoopsInGravityNetwork queries the
 * stored finder, so one of those methods must run first.
 */
using System;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiZendadexSubNetworks.
	/// </summary>
	public partial class HmiZendadexSubNetworks
	{
		private IList m_subNetworkList;
		private IList m_subNetworkLoopedLinkDataList;
		private IList m_connectedNetworElementsWithoutOutfallList;
		private HmiNetwork m_network;
		/// <summary>
		/// Null until an analysis method runs; each such method replaces it with a new finder, so
		/// queries reach the most recent pass.
		/// </summary>
		unsafe private CZendadexSubNetworkFinder *m_subNetworkFinder;
		/// <summary>
		/// Result flags. CreateSubNetworks resets all of them to false before checking, while the
		/// single-check Find methods only ever set their own flag to true.
		/// </summary>
		private bool m_hasGravityConduitConnectedToPressureNode;
		private bool m_noElementsInNetwork;
		private bool m_hasIsolatedGravityElements;
		private bool m_hasConnectedNetworkWithoutOutfall;
		private bool m_hasPressureSubNetworkWithoutReceivingNodes;
		private bool m_hasSubNetworkDirectedLoop;
		private bool m_hasGravitySubNetworkWithMoreThanOneWetWellOrOutfall;
		private bool m_hasDiversionLinkFromDownstreamToUpstream;
		//Elements which are not connected to a outfall or wetwell
		private HmIDCollection m_gravityNodesWithoutOutfallOrWetwell;
		private HmIDCollection m_gravityLinksWithoutOutfallOrWetwell;
		//Elements which are not connected to a Receiving gravity node
		private HmIDCollection m_pressureNodesWithoutReceivingGravityNodes;
		private HmIDCollection m_pressurePipesWithoutReceivingGravityNodes;
		//Collects the gravity conduits which are connected to a pressure node
		private HmIDCollection m_gravityConduitsConnectedToPressureNode;
		//Collects the gravity elements having more than one outfall or wetwell
		private HmIDCollection m_gravitySubNetworkElementsWithMoreThanOneWetWellOrOutfall;
		private HmIDCollection m_diversionLinkFromDownstreamToUpstream;
		/// <summary>
		/// Each entry is an HmIDCollection, as the flattening getter casts. The constructor does
		/// not create this list, so it stays null until assigned, and that getter allows for this.
		/// </summary>
		private IList m_gravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList;

		/// <summary>
		/// Records the network and creates only the subnetwork and looped-link lists; the other
		/// collections stay null until filled.
		/// </summary>
		unsafe public HmiZendadexSubNetworks(HmiNetwork network)
		{
			m_subNetworkFinder = null;  
			m_network = network;
			m_subNetworkList = new ArrayList();
			m_subNetworkLoopedLinkDataList = new ArrayList();
			m_hasConnectedNetworkWithoutOutfall = false;
			m_hasIsolatedGravityElements = false;
			m_hasPressureSubNetworkWithoutReceivingNodes = false;
			m_hasSubNetworkDirectedLoop = false;
			m_noElementsInNetwork = false;
			m_hasGravitySubNetworkWithMoreThanOneWetWellOrOutfall = false;
			m_hasDiversionLinkFromDownstreamToUpstream = false;
		}

		/// <summary>
		/// Runs only the native gravity subnetwork and loop pass. No flag or list here is updated,
		/// so read the result through HasLoopsInGravityNetwork.
		/// </summary>
		public unsafe void CreateGravitySubNetworksAndFindGravityLoops()
		{
			// Create and start subnetwork finder algorithm
			CZendadexSubNetworkFinder *subnetFinder;			

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());
		
			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FindGravitySubnetworksAndLoops() ;		
		}

		/// <summary>
		/// Full validation: FindAllSubNetworks on a fresh finder, then the flag checks, then
		/// subnetwork construction only if no fault was found.
		/// </summary>
		unsafe public void CreateSubNetworks()
		{		
			// Create and start subnetwork finder algorithm			
			CZendadexSubNetworkFinder *subnetFinder;

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());

			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FindAllSubNetworks() ;

			// Flags are reset so they describe only this run, but the element collections and
			// m_subNetworkList are not cleared here; read a collection only when its flag is true.
			m_noElementsInNetwork = false;
			m_hasGravityConduitConnectedToPressureNode = false;
			m_hasConnectedNetworkWithoutOutfall = false;
			m_hasIsolatedGravityElements = false;
			m_hasPressureSubNetworkWithoutReceivingNodes = false;
			m_hasGravitySubNetworkWithMoreThanOneWetWellOrOutfall = false;
			m_hasDiversionLinkFromDownstreamToUpstream = false;
			m_hasSubNetworkDirectedLoop = false;

			// The first three checks are exclusive and in priority order: an empty network stops
			// everything, then gravity conduits on pressure nodes, then a subnetwork without an
			// outlet. The later checks run only when none of these applies, and they can all fire
			// together.
			if( m_subNetworkFinder->NetWorkWithNoElements() )
			{
				m_noElementsInNetwork = true;				
			}
			else if( m_subNetworkFinder->GravityConduitsConnectedToPressureNodes())
			{
				m_hasGravityConduitConnectedToPressureNode = true;
				CreateGravityConduitListConnectedToPressureNode();
			}
				else if( m_subNetworkFinder->NoOutletInSubNetwork() )
				{
					m_hasConnectedNetworkWithoutOutfall = true;
					CreateConnectedNetworkWithoutOutfall();
				}
				else
				{
					// check for isolated gravity nodes
					if( m_subNetworkFinder->IsNonConnectedGravityElements() )
					{
						m_hasIsolatedGravityElements = true;
						CreateIsolatedGravityNodeLinkList();
					}

					// Find pressure nodes and conduits without gravity node link to receive gravity flow
					if( m_subNetworkFinder->IsUnConnectedPressureNodes() )
					{
						m_hasPressureSubNetworkWithoutReceivingNodes = true;
						CreatePressureNodesLinksWithoutReceivingGravityNodes();
					}

					//Find the gravity sub network with outfall more than one outfalls and wetwells.
					ValidateGravitySubNetworkWithMoreThanOneOutfallOrWetWell();

					//Find the diversion links with downstream to upstream
					if( m_subNetworkFinder->IsDiversionLinkFromDownStreamToUpStream())
					{
						m_hasDiversionLinkFromDownstreamToUpstream = true;
						CreateDiversionLinksFromDownstreamToUpstreamList();
					}

					//Here the subnetworks are created 
					if(!( m_subNetworkFinder->IsNonConnectedGravityElements() || 
						m_subNetworkFinder->IsUnConnectedPressureNodes() ||
						m_subNetworkFinder->HasLoopsInGravityNetwork() || 
						m_hasGravitySubNetworkWithMoreThanOneWetWellOrOutfall || 
						m_hasDiversionLinkFromDownstreamToUpstream))
					{
						//Find Subnetworks with loops
						if( !m_subNetworkFinder->HasSubNetworkCycles())
						{
							// Create disconnected network list 
							CreateSubNetworkList();
						}
						else
						{				
							//Find looped subnetworks and their loop starting elements
							m_hasSubNetworkDirectedLoop = true;
							// Subnetworks are built only if no isolated gravity elements,
							// unconnected pressure nodes, gravity loops, multi-outfall gravity
							// subnetworks or reversed diversion links were found. Then, if
							// directed cycles exist, the looped link data is collected here
							// instead of the plain subnetwork list.
							CreateSubNetworkLoopedLinkDataList();
						}
					}
				}
		}

		public int NumberOfSubNetworks
		{
			get 
			{ 
				// Counts only the subnetworks from the last fault-free CreateSubNetworks run. The
				// list is rebuilt by each such run.
				return m_subNetworkList.Count;				
			}		
		}

		/// <summary>
		/// Entries are HmiZendadexGravitySubNetwork or HmiZendadexPressureSubNetwork instances
		/// returned as HmiZendadexSubNetwork. The index must be within 0..NumberOfSubNetworks-1 or
		/// the ArrayList throws.
		/// </summary>
		public HmiZendadexSubNetwork GetSubNetwork(int index)
		{
			return (HmiZendadexSubNetwork)m_subNetworkList[index];
		}

		/// <summary>
		/// Runs the loop-flagging pass, then checks for isolated gravity elements. The flag is only
		/// raised, never cleared, so a true value from an earlier run persists.
		/// </summary>
		unsafe public void FindIsolatedGravityElements()
		{
			CZendadexSubNetworkFinder *subnetFinder;			

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());

			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FlagLoopLinksInSubNetworks() ;
			
			// check for isolated gravity nodes
			if( m_subNetworkFinder->IsNonConnectedGravityElements() )
			{
				m_hasIsolatedGravityElements = true;
				CreateIsolatedGravityNodeLinkList();
			}
		}

		/// <summary>
		/// Same pattern for pressure elements without a receiving gravity node: a fresh finder, the
		/// loop-flagging pass, and the flag raised only on a positive result.
		/// </summary>
		unsafe public void FindPressureElementsWithoutGravityReceivingNodes()
		{
			CZendadexSubNetworkFinder *subnetFinder;			

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());

			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FlagLoopLinksInSubNetworks() ;

			// Find pressure nodes and conduits without gravity node link to receive gravity flow
			if( m_subNetworkFinder->IsUnConnectedPressureNodes() )
			{
				m_hasPressureSubNetworkWithoutReceivingNodes = true;
				CreatePressureNodesLinksWithoutReceivingGravityNodes();
			}
		}

		/// <summary>
		/// An empty network returns before the cycle check, which leaves
		/// m_hasSubNetworkDirectedLoop and the looped link data as they were.
		/// </summary>
		unsafe public void FindLoopsInNetwork()        
		{
			CZendadexSubNetworkFinder *subnetFinder;			

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());

			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FindLoopsInSubNetworks() ;
			//Find Subnetworks with loops
			if( m_subNetworkFinder->NetWorkWithNoElements() )
				return;

			if( m_subNetworkFinder->HasSubNetworkCycles())
			{
				//Find looped subnetworks and their loop starting elements
				m_hasSubNetworkDirectedLoop = true;
				CreateSubNetworkLoopedLinkDataList();
			}	
		}

		/// <summary>
		/// Runs only the outlet pass; the flag and element list change only when a subnetwork
		/// without an outlet is found.
		/// </summary>
		unsafe public void FindConnectedNetworkWithoutOutfall()
		{
			CZendadexSubNetworkFinder *subnetFinder;			

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());

			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FindSubNetworksWithoutOutlet() ;
			if( m_subNetworkFinder->NoOutletInSubNetwork() )
			{
				m_hasConnectedNetworkWithoutOutfall = true;
				CreateConnectedNetworkWithoutOutfall();
			}
		}

		/// <summary>
		/// Runs the loop-flagging pass and then the multi-outfall validation, with no other checks.
		/// </summary>
		unsafe public void FindGravitySubnetworkWithMoreThanOneOutfallOrWetwell()        
		{
			CZendadexSubNetworkFinder *subnetFinder;			

			subnetFinder = CZendadexSubNetworkFinder.Create(m_network.GetNetworkObject());

			m_subNetworkFinder = subnetFinder ;
			m_subNetworkFinder->FlagLoopLinksInSubNetworks() ;
			ValidateGravitySubNetworkWithMoreThanOneOutfallOrWetWell();
		}

		public  bool HasGravityConduitConnectedToPressureNode
		{
			get { return m_hasGravityConduitConnectedToPressureNode; }
		}

		public bool HasConnectedNetworkWithoutOutfall
		{
			get { return m_hasConnectedNetworkWithoutOutfall; }
		}

		public bool HasIsolatedGravityElements
		{
			get { return m_hasIsolatedGravityElements; }
		}

		public bool HasPressureSubNetworkWithoutReceivingNodes
		{
			get { return m_hasPressureSubNetworkWithoutReceivingNodes; }
		}

		public bool NoElementsInNetwork
		{
			get { return m_noElementsInNetwork; }
		}

		/// <summary>
		/// Queries the current finder rather than a stored flag, so it dereferences
		/// m_subNetworkFinder and needs an analysis method to have run first.
		/// </summary>
		public unsafe bool HasLoopsInGravityNetwork
		{
			get { return m_subNetworkFinder->HasLoopsInGravityNetwork(); }
		}

		public bool HasGravitySubNetworkWithMoreThanOneWetWellOrOutfall
		{
			get { return m_hasGravitySubNetworkWithMoreThanOneWetWellOrOutfall; }
		}

		public bool HasDiversionLinkFromDownstreamToUpstream
		{
			get { return m_hasDiversionLinkFromDownstreamToUpstream; }
		}

		public IList ConnectedNetworkElementWithoutOutfallList
		{
			get { return m_connectedNetworElementsWithoutOutfallList;}
		}

		public HmIDCollection GravityConduitsConnectedToPressureNodes
		{ 
			get { return m_gravityConduitsConnectedToPressureNode; }		
		}

		public HmIDCollection GravityNodesWithoutOutfallOrWetwell
		{ 
			get { return m_gravityNodesWithoutOutfallOrWetwell; }		
		}

		public HmIDCollection GravityLinksWithoutOutfallOrWetwell
		{ 
			get { return m_gravityLinksWithoutOutfallOrWetwell; }		
		}

		public HmIDCollection PressureNodesWithoutReceivingGravityNodes
		{ 
			get { return m_pressureNodesWithoutReceivingGravityNodes;}			
		}

		public HmIDCollection PressurePipesWithoutReceivingGravityNodes
		{ 
			get { return m_pressurePipesWithoutReceivingGravityNodes;}			
		}

		public bool HasSubNetworkDirectedLoop
		{
			get { return m_hasSubNetworkDirectedLoop;}
		}

		public int NumberOfSubNetworkLoopedLinks
		{
			get { return m_subNetworkLoopedLinkDataList.Count; }
		}

		/// <summary>
		/// Builds one collection of gravity loop elements and directed loop elements. Gravity links
		/// are appended without a duplicate check, and directed loop ids are added only when
		/// absent. Example: nodes {1,2}, links {2,5} and directed {5,7} give {1,2,2,5,7}.
		/// </summary>
		public HmIDCollection ElementIdsInGravityAndDirectedLoops
		{ 
			get 
			{ 					
				HmIDCollection  gravityElementsInLoop;
				gravityElementsInLoop = GravityNodesInLoops;

				HmIDCollection  gravityLinksInLoops;
				gravityLinksInLoops = GravityLinksInLoops;				

				HmIDCollection  directedLoopElementIds;
				directedLoopElementIds = ElementIdsInDirectedLoops;
				int i;
				for(i = 0; i < gravityLinksInLoops.Count; i++)
				{
					gravityElementsInLoop.Add(gravityLinksInLoops[i]);			
				}

				int j;
				for (j = 0;j<directedLoopElementIds.Count;j++)
				{
					int directedElement;
					directedElement = directedLoopElementIds[j];
					if (!gravityElementsInLoop.Contains(directedElement))
					{
						gravityElementsInLoop.Add(directedElement);                        						
					}
				}	
					
				return gravityElementsInLoop;
			}			
		}

		public HmIDCollection DiversionLinksFromDownstreamToUpstream
		{ 
			get { return m_diversionLinkFromDownstreamToUpstream;}
		}
	
		/// <summary>
		/// Indexes into the looped link data built by the last run that found directed cycles;
		/// NumberOfSubNetworkLoopedLinks gives its size.
		/// </summary>
		unsafe public HmiZendadexSubNetworkGraphLinkData GetSubNetworkGraphLoopedLinkData(int index)
		{
			return (HmiZendadexSubNetworkGraphLinkData) m_subNetworkLoopedLinkDataList[index];
		}

		public IList GravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList
		{ 
			get { return m_gravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList; }
		}

		/// <summary>
		/// Flattens the per-subnetwork id collections into one new collection in list order and
		/// keeps repeats; a null list gives an empty result. Example: [{3,4},{4,9}] gives
		/// {3,4,4,9}.
		/// </summary>
		public HmIDCollection GravitySubNetowrkElementsWithMoreThanOneOutfallOrWetWell
		{ 
			get
			{
				int i, j;
				HmIDCollection idList;
				IList subNetworkList;
				HmIDCollection tmp = new HmIDCollection();

				subNetworkList = m_gravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList;
				if( subNetworkList != null)
				{
					for ( j = 0; j < subNetworkList.Count; j++)
					{

						idList = (HmIDCollection)m_gravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList[j];
						for (i = 0; i < idList.Count; i++)
							tmp.Add(idList[i]);	
					}
			
				}

				return tmp;
			}
			 
		}

		/// <summary>
		/// Rebuilds m_subNetworkList from the finder's subnetworks in native order.
		/// </summary>
		unsafe private void CreateSubNetworkList()
		{
			CZendadexSubNetwork *tmpSubNetwork;

			int numOfSubNetwork = m_subNetworkFinder->NumberOfSubNetworks();

			m_subNetworkList.Clear();

			for(int i = 0; i < numOfSubNetwork; i++)
			{
				tmpSubNetwork =  m_subNetworkFinder->GetSubNetwork(i);

				// NetworkType 1 selects the gravity wrapper, and every other value is treated as
				// pressure. Each wrapper gets the native subnetwork cast to its concrete type,
				// along with the dereferenced native network object.
				if( tmpSubNetwork->NetworkType() == 1)
				{
					HmiZendadexGravitySubNetwork tmpGravitySubNetwork = new HmiZendadexGravitySubNetwork();
					tmpGravitySubNetwork.CreateSubNetworkElementList((CZendadexGravitySubNetwork *)tmpSubNetwork, *m_network.GetNetworkObject());
					m_subNetworkList.Add(tmpGravitySubNetwork);
				}
				else
				{
					HmiZendadexPressureSubNetwork tmpPressureSubNetwork = new HmiZendadexPressureSubNetwork();
					tmpPressureSubNetwork.CreateSubNetworkElementList((CZendadexPressureSubNetwork *)tmpSubNetwork, *m_network.GetNetworkObject() );
					m_subNetworkList.Add(tmpPressureSubNetwork);
				}

				// Once the wrapper is built, the native subnetwork's graph memory is cleared and
				// the object is deleted, so the pointer from GetSubNetwork(i) is dead after this
				// iteration.
				if( tmpSubNetwork != null)
				{
					tmpSubNetwork->ClearGraphMemory();
					CZendadexSubNetwork.Delete(tmpSubNetwork);
				}
			}
		}

		/// <summary>
		/// Replaces the looped link data list with one managed HmiZendadexSubNetworkGraphLinkData
		/// per native graph loop, in native order. Unlike in CreateSubNetworkList, the native
		/// objects are not deleted here.
		/// </summary>
		unsafe private void CreateSubNetworkLoopedLinkDataList()
		{
			int i;

			// get number of subnetworkgraph looped link data list
			int numOfSNGraphLooped = m_subNetworkFinder->NumberOfSubNetworkGraphLoops();

			m_subNetworkLoopedLinkDataList.Clear();

			//Retreive and store each looped subnetwork graph link data
			for(i = 0; i < numOfSNGraphLooped; i++)
			{
				CZendadexSubNetworkGraphLinkData* snGraphLinkDataTmp = m_subNetworkFinder->GetSubNetworkGraphLinkData(i);
				HmiZendadexSubNetworkGraphLinkData tmpSNGraphLooped = new HmiZendadexSubNetworkGraphLinkData();
				tmpSNGraphLooped.CreateSubNetworkGraphLinkData(snGraphLinkDataTmp);	
				m_subNetworkLoopedLinkDataList.Add(tmpSNGraphLooped);
			}
		}
	}
}
