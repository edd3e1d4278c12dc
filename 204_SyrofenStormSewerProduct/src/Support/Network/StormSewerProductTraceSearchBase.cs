/*
 * Runs a trace over a parsed drainage network and records the nodes and links it reaches. Run
 * builds a network parser through the helper from NewDWNetworkHelper and hands it to the
 * subclass's RunTrace. A trace can call CreateNodeBrancheAndLoopMaps to index the parser's
 * branches, loops and pump links into hashtables keyed by node id, and
 * FindLoopBranchIndexThatContainsNodeId to look up a loop for a node. AddTracedNode and
 * AddTracedLink record each id once, in the order first seen, and CorrectElementOrder reverses
 * both lists. The maps are created lazily on first access and are never cleared, so results build
 * up across runs of one instance.
 */
using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Network;
using Syrofen.Domain;
using Syrofen.Calculations.Dynamic;
using Syrofen.Support.Support;
using Syrofen.DWNetworkParserBuilder;

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// Subclasses supply RunTrace; everything else here is shared bookkeeping for that trace.
	/// </summary>
	public abstract class StormSewerProductTraceSearchBase
	{
		#region Private Data Members
		private IDomainDataSet m_DomainDataSet;
		private IDomainApplicationModel m_ApplicationModel;
		/// <summary>
		/// Node ids in first-added order; SearchedNodesMap keeps duplicates out.
		/// </summary>
		private HmIDCollection m_TracedNodes = new HmIDCollection();
		private HmIDCollection m_TracedLinks = new HmIDCollection();

		/// <summary>
		/// Set by the caller through StartNode; nothing in this class reads it except that
		/// property.
		/// </summary>
		private int m_StartNode;

		private IDictionary m_nodeIdBranchIndexMap;
		private IDictionary m_nodeIdTributaryBranchIndexListMap;
		private IDictionary m_loopStartNodeLoopIndexListMap;
		private IDictionary m_loopStopNodeLoopIndexListMap;
		private IDictionary m_searchedNodesMap;
		private IDictionary m_searchedLinksMap;
		/// <summary>
		/// Initial capacity for NodeIdBranchIndexMap; it stays 1 unless
		/// CreateNodeBrancheAndLoopMaps runs before that map is first touched.
		/// </summary>
		private int m_numOfNodes = 1;

		/// <summary>
		/// Keyed by a pump's upstream node id, giving a list of the downstream node ids of the
		/// pumps starting there; the next map is the same relation in reverse.
		/// </summary>
		private IDictionary m_pumpSuctionNodeIdDownstreamNodeListMap;
		private IDictionary m_downstreamIdPumpSuctionNodeListMap;
		#endregion


		#region constructors
		public StormSewerProductTraceSearchBase(IDomainDataSet domainDataSet, IDomainApplicationModel appModel)
		{
			m_DomainDataSet = domainDataSet;
			m_ApplicationModel = appModel;
		}
		#endregion

		protected abstract void RunTrace(IHFLDNetworkParser networkParser);

		#region overridables

		public virtual void Run()
		{
			this.Run(true);
		}

		/// <summary>
		/// Any parsing result other than CorrectParsing throws ApplicationException with localized
		/// text, so RunTrace only ever sees a correctly parsed network.
		/// </summary>
		public virtual void Run(bool removeNonDomainElementsFromResults)
		{
			//Construct the DataHandler
			StormDWNetworkHelper dwNetworkHelper = NewDWNetworkHelper();
			IHFLDNetworkParser networkParser;

			ParsingResultTypeEnum parsingResult = 
				dwNetworkHelper.CreateDWNetworkParser(m_DomainDataSet, out networkParser);

			if (parsingResult != ParsingResultTypeEnum.CorrectParsing)
			{
				throw new ApplicationException(TextManager.Current["DWNetworkParserError"]);
			}
			
			this.RunTrace(networkParser);
		}

		public int StartNode
		{
			get 
			{
				return m_StartNode; 
			}
			set 
			{
				m_StartNode = value; 
			}
		}

		
		#endregion

		#region protected members

		/// <summary>
		/// For each branch, every node but the last maps to that branch. The last node maps to it
		/// only if no entry exists yet; otherwise the branch index joins that node's tributary
		/// list. Example: branch 0 = [5,6,7] and branch 1 = [8,9,6] give 5,6,7→0 and 8,9→1, and
		/// node 6's tributary list becomes [1].
		/// </summary>
		protected void CreateNodeBrancheAndLoopMaps(IHFLDNetworkParser networkParser)
		{
			// Set before the first access to NodeIdBranchIndexMap, so the lazily built hashtable
			// gets the parser's node count as its capacity.
			this.m_numOfNodes = networkParser.NumberOfNodes;
			//Create NodeIdBranchIndexMap and NodeIdTributaryBranchIndexListMap
			int numOfBranches = networkParser.NumberOfBranches;
			for (int branchIndex = 0; branchIndex < numOfBranches; branchIndex++)
			{
				IHBranch currentBranch = networkParser.GetBranch(branchIndex);
				int numOfBranchNodes = currentBranch.NumberOfNodes;

				for (int branchNodeIndex = 0; branchNodeIndex < numOfBranchNodes; branchNodeIndex++)
				{
					int currentNodeId = currentBranch.GetNodeID(branchNodeIndex);
					
					// Indexer assignment overwrites, so a non-last node that appears in several
					// branches ends up mapped to the highest branch index.
					if (branchNodeIndex != numOfBranchNodes - 1)
					{
						//Not the tributary most node, simply add to the map
						NodeIdBranchIndexMap[currentNodeId] = branchIndex;
						continue;
					}
					
					//We are dealing with the tributary most node, if we already have
					//added an entry to the Node to Branch map for this node, then we
					//instead want to add this node to the branch tributary map
					if (!NodeIdBranchIndexMap.Contains(currentNodeId))
					{
						NodeIdBranchIndexMap[currentNodeId] = branchIndex;
						continue;
					}
					else
					{
						//we need to add this branch to the main branch, however we already have
						//a map entry for the node, therefore, we will add the main branch to the
						//NodeIdTributaryBranchIndexListMap;
						if (NodeIdTributaryBranchIndexListMap.Contains(currentNodeId))
						{
							IList tmpList = (IList)NodeIdTributaryBranchIndexListMap[currentNodeId];
							tmpList.Add(branchIndex);
							continue;
						}
						else
						{
							IList newList = new ArrayList();
							newList.Add(branchIndex);
							NodeIdTributaryBranchIndexListMap.Add(currentNodeId, newList);
							continue;
						}
					}
				}
			}

			//Create LoopStartNodeLoopIndexListMap and LoopStopNodeLoopIndexListMap
			int numOfLoops = networkParser.NumberOfLoops;
			// A loop's first node keys the start map and its last node keys the stop map; a node
			// shared by several loops collects all their indices in ascending order.
			for (int loopIndex = 0; loopIndex < numOfLoops; loopIndex++)
			{
				IHBranch currentBranch = networkParser.GetLoop(loopIndex);
				int numberOfLoopNodes = currentBranch.NumberOfNodes;
				int startLoopNodeId = currentBranch.GetNodeID(0);
				int stopLoopNodeId = currentBranch.GetNodeID(numberOfLoopNodes - 1);
				
				//Add this loop to the LoopStartNodeLoopIndexListMap
				if (this.LoopStartNodeLoopIndexListMap.Contains(startLoopNodeId))
				{
					IList tmpList = (IList)LoopStartNodeLoopIndexListMap[startLoopNodeId];
					tmpList.Add(loopIndex);
				}
				else
				{
					IList newList = new ArrayList();
					newList.Add(loopIndex);
					LoopStartNodeLoopIndexListMap[startLoopNodeId] = newList;
				}

				//Add this loop to the LoopStopNodeLoopIndexListMap
				if (this.LoopStopNodeLoopIndexListMap.Contains(stopLoopNodeId))
				{
					IList tmpList = (IList)this.LoopStopNodeLoopIndexListMap[stopLoopNodeId];
					tmpList.Add(loopIndex);
				}
				else
				{
					IList newList = new ArrayList();
					newList.Add(loopIndex);
					this.LoopStopNodeLoopIndexListMap[stopLoopNodeId] = newList;
				}
			}

			//Create PumpSuctionNodeIdDownstreamNodeListMap and DownstreamIdPumpSuctionNodeListMap
			int numOfPumps = networkParser.NumberOfPumpLinks;
			// Each pump adds its downstream node under its upstream node and the reverse. Two
			// pumps between the same pair of nodes give duplicate list entries.
			for (int pumpIndex = 0; pumpIndex < numOfPumps; pumpIndex++)
			{
				IHPumpLink currentPump = networkParser.GetPumpLink(pumpIndex);
				int upstreamNodeId = currentPump.UpStreamNodeID;
				int downStreamNodeId = currentPump.DownStreamNodeID;

				{
					IList downstreamNodes;
					if (PumpSuctionNodeIdDownstreamNodeListMap.Contains(upstreamNodeId)) 
					{
						downstreamNodes = (IList)PumpSuctionNodeIdDownstreamNodeListMap[upstreamNodeId];
					}
					else
					{
						downstreamNodes = new ArrayList();
					}
					downstreamNodes.Add(downStreamNodeId);
					PumpSuctionNodeIdDownstreamNodeListMap[upstreamNodeId] = downstreamNodes;
				}

				{
					IList upstreamNodes;
					if (DownstreamIdPumpSuctionNodeListMap.Contains(downStreamNodeId)) 
					{
						upstreamNodes = (IList)DownstreamIdPumpSuctionNodeListMap[downStreamNodeId];
					}
					else
					{
						upstreamNodes = new ArrayList();
					}
					upstreamNodes.Add(upstreamNodeId);
					DownstreamIdPumpSuctionNodeListMap[downStreamNodeId] = upstreamNodes;
				}
				
			}

		}

		/// <summary>
		/// Scans loops in index order, skipping each loop's first node. It returns the first loop
		/// that contains nodeId, or whose last node has no NodeIdBranchIndexMap entry yet,
		/// whichever comes first. It returns -1 when nothing matches, including when there are no
		/// loops.
		/// </summary>
		protected int FindLoopBranchIndexThatContainsNodeId(int nodeId, IHFLDNetworkParser networkParser)
		{
			//only used if the node has not already been added to the NodeIdBranchIndexMap
			int numOfBranches = networkParser.NumberOfLoops;
			for (int branchIndex = 0; branchIndex < numOfBranches; branchIndex++)
			{
				IHBranch currentLoop = networkParser.GetLoop(branchIndex);
				int numNodes = currentLoop.NumberOfNodes;
				for (int loopNodeIndex = 1; loopNodeIndex < numNodes; loopNodeIndex++)
				{
					int currentNodeId = currentLoop.GetNodeID(loopNodeIndex);
					
					// When this test passes, that loop is returned whether or not nodeId is in it.
					if (loopNodeIndex == numNodes - 1)  //we are at the tributary most node
					{
						//if we have not yet added an entry to the Node to Branch map for this node,
						//this loop is the one we are looking for
						if (!NodeIdBranchIndexMap.Contains(currentNodeId))
						{
							return branchIndex;
						}
					}
					
					if (currentNodeId == nodeId)
					{
						return branchIndex;
					}
				}
			}

			//not found
			return -1;
		}

		/// <summary>
		/// Creates the helper used to build the network parser for the trace.
		/// </summary>
		/// <returns>A new DW-Network-Helper</returns>
		protected virtual StormDWNetworkHelper NewDWNetworkHelper()
		{
			return new StormDWNetworkHelper(m_ApplicationModel);
		}
	
		/// <summary>
		/// Only the first add of an id counts; later adds of the same id change nothing. Being
		/// virtual, a subclass can filter or extend what gets recorded.
		/// </summary>
		protected virtual void AddTracedNode(int nodeId)
		{
			if (!this.SearchedNodesMap.Contains(nodeId)) 
			{
				this.SearchedNodesMap.Add(nodeId, 1);
				m_TracedNodes.Add(nodeId);
			}
		}

		protected virtual void AddTracedLink(int linkId)
		{		
			if (!this.SearchedLinksMap.Contains(linkId)) 
			{
				SearchedLinksMap.Add(linkId, 1);
				m_TracedLinks.Add(linkId);
			}
		}

		/// <summary>
		/// Reverses in place, so a second call brings back the original order.
		/// </summary>
		protected void CorrectElementOrder()
		{
			m_TracedNodes.ReverseInPlace();
			m_TracedLinks.ReverseInPlace();
		}
		#endregion properties

		#region protected properties

		/// <summary>
		/// Created on first access; the capacity comes from m_numOfNodes at that moment.
		/// </summary>
		protected IDictionary NodeIdBranchIndexMap
		{
			get
			{
				if (m_nodeIdBranchIndexMap == null) m_nodeIdBranchIndexMap = new Hashtable(this.m_numOfNodes);
				return m_nodeIdBranchIndexMap;
			}
		}

		protected IDictionary NodeIdTributaryBranchIndexListMap
		{
			get
			{
				if (m_nodeIdTributaryBranchIndexListMap == null) m_nodeIdTributaryBranchIndexListMap = new Hashtable();
				return m_nodeIdTributaryBranchIndexListMap; 
			}
		}

		protected IDictionary LoopStartNodeLoopIndexListMap
		{
			get
			{
				if (m_loopStartNodeLoopIndexListMap == null) m_loopStartNodeLoopIndexListMap = new Hashtable();
				return m_loopStartNodeLoopIndexListMap; 
			}
		}

		protected IDictionary LoopStopNodeLoopIndexListMap
		{
			get
			{
				if (m_loopStopNodeLoopIndexListMap == null) m_loopStopNodeLoopIndexListMap = new Hashtable();
				return m_loopStopNodeLoopIndexListMap; 
			}
		}

		/// <summary>
		/// AddTracedNode stores 1 as each value; only whether a key is present is checked here.
		/// </summary>
		protected IDictionary SearchedNodesMap
		{
			get
			{
				if (this.m_searchedNodesMap == null) m_searchedNodesMap = new Hashtable();
				return m_searchedNodesMap;
			}
		}

		protected IDictionary SearchedLinksMap
		{
			get
			{
				if (this.m_searchedLinksMap == null) m_searchedLinksMap = new Hashtable();
				return m_searchedLinksMap;
			}
		}

		/// <summary>
		/// Returns the live collection, so callers see and can change the trace results directly.
		/// </summary>
		protected HmIDCollection TracedNodes
		{
			get { return m_TracedNodes; }
		}

		protected HmIDCollection TracedLinks
		{
			get { return m_TracedLinks; }
		}

		protected IDomainApplicationModel ApplicationModel
		{
			get { return m_ApplicationModel; }
		}

		protected IDictionary PumpSuctionNodeIdDownstreamNodeListMap
		{
			get
			{
				if (m_pumpSuctionNodeIdDownstreamNodeListMap == null) 
				{
					m_pumpSuctionNodeIdDownstreamNodeListMap = new Hashtable();
				}
				
				return m_pumpSuctionNodeIdDownstreamNodeListMap;
			}
		}

		protected IDictionary DownstreamIdPumpSuctionNodeListMap
		{
			get
			{
				if (m_downstreamIdPumpSuctionNodeListMap == null) 
				{
					m_downstreamIdPumpSuctionNodeListMap = new Hashtable();
				}
				return m_downstreamIdPumpSuctionNodeListMap;
			}
		}
		#endregion		
	}
}
