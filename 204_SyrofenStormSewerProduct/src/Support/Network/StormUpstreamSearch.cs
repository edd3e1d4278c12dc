using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Calculations.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;

namespace Syrofen.StormSewerProduct.Support.Network
{
    /// <summary>
    /// Finds elements that are upstream of a given compatibility link.
    /// </summary>
    public class StormUpstreamSearch : StormSewerProductTraceSearchBase, IUpstreamSearch
    {
        /// <summary>
        /// Constructor requiring the domain data set and the domain application model. 
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="appModel"></param>
        public StormUpstreamSearch(IDomainDataSet domainDataSet, IDomainApplicationModel appModel) : base(domainDataSet, appModel) 
        {
        }

        #region Interface IUpstreamSearch Members

        /// <summary>
        /// Gets the nodes upstream of the user provided link.
        /// </summary>
        /// <returns>A collection of domain ids of each node found upstraem of the provided link.</returns>
        public HmIDCollection UpstreamNodes
        {
            get { return TracedNodes; }
        }

        /// <summary>
        /// Gets the links upstream of the user provided link.
        /// </summary>
        /// <returns>A collection of domain ids of each link found upstraem of the provided link.</returns>
        public HmIDCollection UpstreamPipes
        {
            get { return TracedLinks; }
        }

        #endregion

        #region StormSewerProductTraceSearchBase overrides

        /// <summary>
        /// Searches upstream elements
        /// </summary>
        /// <param name="networkParser"></param>
        protected override void RunTrace(IHFLDNetworkParser networkParser)
        {
            FindUpstreamElements(networkParser);
        }


        #endregion

        #region Network Parser Recursion

        /// <summary>
        /// Finds all elements upstraem of the provided link.
        /// </summary>
        /// <param name="networkParser">A parser used to search for upstream elements.</param>
        protected virtual void FindUpstreamElements(IHFLDNetworkParser networkParser)
        {
            CreateNodeBrancheAndLoopMaps(networkParser);

            // The start node is recorded here, so it is part of the result even when it lies on no
            // branch or loop.
            AddTracedNode(StartNode);
            
            //START THE RECURSION!!!!!
            SearchUpstreamElementsFromNode(StartNode, networkParser);
        }

        /// <summary>
        /// Recursion for the upstream search begins at a node, and ends at a node.
        /// </summary>
        /// <param name="startNodeId">Node Id where the search begins.</param>
        /// <param name="networkParser"></param>
        private void SearchUpstreamElementsFromNode(int startNodeId, IHFLDNetworkParser networkParser)
        {
            // Branch membership wins. A loop is tried only for a node that lies on no branch, and
            // a node on neither adds nothing more.
            if (NodeIdBranchIndexMap.Contains(startNodeId))
            {
                int branchIndex = (int)NodeIdBranchIndexMap[startNodeId];

                SearchInOneBranchFromOneNode(startNodeId, branchIndex, networkParser);
            }
            else
            {
                int loopIndex = FindLoopBranchIndexThatContainsNodeId(startNodeId, networkParser);
                if (loopIndex > -1)
                {
                    //add all nodes and pipes contained within the loop and include the stop node
                    SearchTributaryLoopElementsFromOneLoopBranch(startNodeId, loopIndex, networkParser);
                }
            }
        }

        private void SearchInOneBranchFromOneNode(int startNodeId, int branchIndex, IHFLDNetworkParser networkParser)
        {
            IHBranch branch = networkParser.GetBranch(branchIndex);
            int nodeCount = branch.NumberOfNodes;

            bool StartNodeFound = false;
            int branchNodeIndex = 0;

            // startNodeId must be one of the branch's nodes. The walk begins at index 0 and ends
            // only when it reaches that node.
            while (!StartNodeFound)
            {
                int currentNodeId = branch.GetNodeID(branchNodeIndex);

                AddTracedNode(currentNodeId);

                //if the currentNodeId has any tributarys then traverse their branches as well,
                if (NodeIdTributaryBranchIndexListMap.Contains(currentNodeId))
                {
                    // Side branches are searched as soon as their junction is reached, before the
                    // walk moves on to the next node.
                    SearchTributaryBranchUpstreamNodesAndLinks(currentNodeId, networkParser);
                }

                if (LoopStopNodeLoopIndexListMap.Contains(currentNodeId))
                {
                    SearchTributaryLoops(currentNodeId, networkParser);
                }

                if (currentNodeId != startNodeId)
                {
                    // Pipes are recorded only for nodes before the start node, so the pipe at the
                    // start node's own index stays out of the trace.
                    int currentLinkId = branch.GetEdgeID(branchNodeIndex);
                    AddTracedLink(currentLinkId);
                }
                else
                {
                    StartNodeFound = true;
                }

                // This runs for the start node as well, so pumps that draw from the start node
                // itself are followed.
                if (DownstreamIdPumpSuctionNodeListMap.Contains(currentNodeId))
                {
                    IList suctionNodes = (IList)DownstreamIdPumpSuctionNodeListMap[currentNodeId];
                    for (int i = 0; i < suctionNodes.Count; i++)
                    {
                        int pumpSuctionNodeId = (int)suctionNodes[i];
                        SearchUpstreamElementsFromNode(pumpSuctionNodeId, networkParser);
                    }
                }

                branchNodeIndex++;
            }
        }

        private void SearchTributaryBranchUpstreamNodesAndLinks(int nodeId, IHFLDNetworkParser networkParser)
        {
            // The entry is removed before any branch is walked. If a loop or pump path leads back
            // to this node, its tributaries are not searched a second time, which stops the
            // recursion from revisiting them.
            IList tributaryBranches = (IList)NodeIdTributaryBranchIndexListMap[nodeId];

            //remove the reference to the list map since the node itself is being traversed.
            NodeIdTributaryBranchIndexListMap.Remove(nodeId);

            for (int i = 0; i < tributaryBranches.Count; i++)
            {
                int branchIndex = (int)tributaryBranches[i];
                SearchInOneBranchFromOneNode(nodeId, branchIndex, networkParser);
            }
        }

        private void SearchTributaryLoops(int nodeId, IHFLDNetworkParser networkParser)
        {
            // The entry is removed before any loop is walked. If the trace comes back to this
            // node, its loops are not searched again.
            IList loopIndices = (IList)LoopStopNodeLoopIndexListMap[nodeId];

            //remove the reference to the list map since the node itself is being traversed.
            LoopStopNodeLoopIndexListMap.Remove(nodeId);

            for (int i = 0; i < loopIndices.Count; i++)
            {
                int loopIndex = (int)loopIndices[i];
                SearchTributaryLoopElementsFromOneLoopBranch(nodeId, loopIndex, networkParser);
            }
        }

        private void SearchTributaryLoopElementsFromOneLoopBranch(int startNodeId, int loopIndex, IHFLDNetworkParser networkParser)
        {
            IHBranch branch = networkParser.GetLoop(loopIndex);
            int nodeCount = branch.NumberOfNodes;

            bool StartNodeFound = false;
            int branchNodeIndex = 0;

            // startNodeId must lie on this loop, since reaching it is the only exit.
            while (!StartNodeFound)
            {
                int currentNodeId = branch.GetNodeID(branchNodeIndex);

                AddTracedNode(currentNodeId);

                if (currentNodeId != startNodeId)
                {
                    int currentLinkId = branch.GetEdgeID(branchNodeIndex);
                    AddTracedLink(currentLinkId);
                }
                else
                {
                    StartNodeFound = true;
                }

                branchNodeIndex++;
            }

           // After reaching startNodeId, the trace carries on from the loop's first node, so
           // elements upstream of the loop are collected too.
           int openingId = branch.GetNodeID(0);
           SearchUpstreamElementsFromNode(openingId, networkParser);
        }

        
        #endregion

    }
}
