/*
 * Walks a parsed network downstream from StartNode and collects the nodes and links it reaches,
 * exposed as DownstreamNodes and DownstreamPipes. RunTrace first builds the shared branch, loop
 * and pump maps. It then follows each branch node by node to its downstream end and carries on
 * into the next branch. Nodes where loops start open those loops, and pump suction nodes restart
 * the search at the pump's downstream nodes. CorrectElementOrder reorders the collected results at
 * the end.
 */
#region Header

#region Using Directives

using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Network;
using Syrofen.Support.Support;
using System;
using System.Collections;

#endregion

#endregion
namespace Syrofen.StormSewerProduct.Support.Network
{
	public class StormDownstreamSearch : StormSewerProductTraceSearchBase, IDownstreamSearch
	{

		#region Constructors

		public StormDownstreamSearch( IDomainDataSet domainDataSet, IDomainApplicationModel appModel )
			: base( domainDataSet, appModel )
		{
		}
	
		#endregion


		#region Properties

		/// <summary>
		/// Returns the base class's traced-node collection; DownstreamPipes likewise returns the
		/// traced links.
		/// </summary>
		public HmIDCollection DownstreamNodes
		{
			get { return TracedNodes; }
		}

		public HmIDCollection DownstreamPipes
		{
			get { return TracedLinks; }
		}
		
		#endregion


		#region Overridden Methods
	
		protected override void RunTrace( IHFLDNetworkParser networkParser )
		{
			FindDownstreamElements( networkParser );
		}

		#endregion


		#region Helper Methods
		
		protected virtual void FindDownstreamElements( IHFLDNetworkParser networkParser )
		{
			// The maps must exist before the walk, because every step consults
			// NodeIdBranchIndexMap, LoopStartNodeLoopIndexListMap and
			// PumpSuctionNodeIdDownstreamNodeListMap.
			CreateNodeBrancheAndLoopMaps( networkParser );
			
			// The start node is added here as well, so if it lies in no branch or loop it is the
			// only node traced.
			AddTracedNode( StartNode );
			SearchDownstreamElementsFromNode( StartNode, networkParser );
			CorrectElementOrder( );
		}

		private void SearchDownstreamElementsFromNode( int startNodeId, IHFLDNetworkParser networkParser )
		{
			//1.Search the Branch, where node i belongs to. If not found, go to 2.
			//2.Search the Loop, where node i belongs to, if not found, return.
			//Note: all nodes are unique in NodeIdBranchIndexMap and nodes in the same branch will be searched if i is found in NodeIdBranchIndexMap.
			//Nodes in the same loop will be searched only when i is found in LoopStartNodeLoopIndexListMap.In this condition, each loop's branch will be searched iteratively.

			if ( NodeIdBranchIndexMap.Contains( startNodeId ) )
			{
				//if found node is included in NodeIdBranchIndexMap
				int branchIndex = ( int ) NodeIdBranchIndexMap[startNodeId];
				SearchInOneBranchFromOneNode( startNodeId, branchIndex, networkParser );
			}
			else
			{
				// Reached only for nodes outside every branch; -1 means the node is in no loop
				// either, and nothing further is traced from it.
				int startLoopIndex = FindLoopBranchIndexThatContainsNodeId( startNodeId, networkParser );
				if ( startLoopIndex > -1 )
				{
					SearchStartingLoopElementsFromOneLoopBranch( startNodeId, startLoopIndex, networkParser );
				}
			}
		}

		private void SearchInOneBranchFromOneNode( int startNodeId, int branchIndex, IHFLDNetworkParser networkParser )
		{
			IHBranch branch = networkParser.GetBranch( branchIndex );
			int nodeCount = branch.NumberOfNodes;
			// The branch's last node is the point where the walk stops.
			int downstreamEndNodeID = branch.GetNodeID( nodeCount - 1 );
			bool tracedToDownstreamEndNode = false;
			// If the node is not in this branch, the whole method adds nothing.
			int startNodeIndex = GetNodeIndexInBranch( startNodeId, branch );
			if ( startNodeIndex != -1 )
			{
				while ( !tracedToDownstreamEndNode )
				{
					// Position k adds node k and, unless it is the end node, edge k, the link
					// leaving node k. For example, starting at B in branch A,B,C adds B, edge 1
					// and C, then stops.
					int curNodeID = branch.GetNodeID( startNodeIndex );
					AddTracedNode( curNodeID );
					// Each loop starting here is searched once; SearchStartingLoops removes the
					// node's entry, so later visits skip these loops.
					if ( LoopStartNodeLoopIndexListMap.Contains( curNodeID ) )
					{
						SearchStartingLoops( curNodeID, networkParser );
					}
					if ( curNodeID == downstreamEndNodeID )
					{
						tracedToDownstreamEndNode = true;
					}
					else
					{
						int edgeID  = branch.GetEdgeID( startNodeIndex );
						AddTracedLink( edgeID );
					}
					// Each pump downstream node starts a fresh recursive search, and these
					// searches finish before the walk moves to the next node.
					if ( PumpSuctionNodeIdDownstreamNodeListMap.Contains( curNodeID ) )
					{
						IList pumpDownstreamNodeIDs = ( IList ) PumpSuctionNodeIdDownstreamNodeListMap[curNodeID];
						for ( int i = 0; i < pumpDownstreamNodeIDs.Count; i++ )
						{
							int pumpDownstreamNodeID = ( int ) pumpDownstreamNodeIDs[i];
							SearchDownstreamElementsFromNode( pumpDownstreamNodeID, networkParser );
						}
					}
					startNodeIndex++;
				}

				// The end node's entry names its branch. If that is another branch, the walk
				// continues there; if it is this same branch, the trace stops.
				int downstreamBranchIndex = ( int ) NodeIdBranchIndexMap[downstreamEndNodeID];
				if ( downstreamBranchIndex != branchIndex )
				{
					SearchInOneBranchFromOneNode( downstreamEndNodeID, downstreamBranchIndex, networkParser );
				}
			}
		}

		/// <summary>
		/// Linear scan that returns the first position of the node in the branch, or -1 if the node
		/// is absent.
		/// </summary>
		private int GetNodeIndexInBranch( int nodeId, IHBranch branch )
		{
			int nodeCount = branch.NumberOfNodes;
			for ( int i = 0; i < nodeCount; i++ )
			{
				int currentNodeID = branch.GetNodeID( i );
				if ( currentNodeID == nodeId )
				{
					return i;
				}
			}
			return -1;
		}

		private void SearchStartingLoops( int nodeId, IHFLDNetworkParser networkParser )
		{
			IList loopIndexes = ( IList ) LoopStartNodeLoopIndexListMap[nodeId];
			// The entry is removed before the loops are walked, so a later visit to this node,
			// including one reached through these loops, does not search them again.
			LoopStartNodeLoopIndexListMap.Remove( nodeId );
			for ( int i = 0; i < loopIndexes.Count; i++ )
			{
				int loopIndex = ( int ) loopIndexes[i];
				SearchStartingLoopElementsFromOneLoopBranch( nodeId, loopIndex, networkParser );
			}
		}

		private void SearchStartingLoopElementsFromOneLoopBranch( int startNodeId, int loopIndex, IHFLDNetworkParser networkParser )
		{
			IHBranch loopBranch = networkParser.GetLoop( loopIndex );
			int nodeCount = loopBranch.NumberOfNodes;
			int downstreamEndNodeID = loopBranch.GetNodeID( nodeCount - 1 );
			
			// A start equal to the loop's end node leaves nothing to walk.
			if ( startNodeId == downstreamEndNodeID )
			{
				//if loop contains only one branch, then no need to search the loop.
				return;
			}
			bool tracedToDownstreamEndNode = false;
			int startNodeIndex = GetNodeIndexInLoop( startNodeId, loopBranch );
			if ( startNodeIndex != -1 )
			{
				// Same walk as in a branch, adding node k and edge k until the end node, but
				// without the loop and pump checks.
				while ( !tracedToDownstreamEndNode )
				{
					int curNodeID = loopBranch.GetNodeID( startNodeIndex );
					AddTracedNode( curNodeID );
					if ( curNodeID == downstreamEndNodeID )
					{
						tracedToDownstreamEndNode = true;
					}
					else
					{
						int edgeID = loopBranch.GetEdgeID( startNodeIndex );
						AddTracedLink( edgeID );
					}
					startNodeIndex++;
				}
				// The search continues from the loop's end node, which may lie in a branch or in
				// another loop.
				SearchDownstreamElementsFromNode( downstreamEndNodeID, networkParser );
			}
		}

		/// <summary>
		/// Linear scan over the loop's nodes that returns the first match, or -1.
		/// </summary>
		private int GetNodeIndexInLoop( int startNodeId, IHBranch loopBranch )
		{
			int nodeCount = loopBranch.NumberOfNodes;
			for ( int i = 0; i < nodeCount; i++ )
			{
				int currentNodeID = loopBranch.GetNodeID( i );
				if ( currentNodeID == startNodeId )
				{
					return i;
				}
			}
			return -1;
		}

		#endregion
	}
}
