/*
 * Totals the inflow of a node or link together with its laterally connected nodes and their
 * catchments. Element IDs are gathered through the factory's lateral connection finder. Each ID's
 * domain element type then selects the inflow loader that supplies its Inflow value.
 */
using System;
using System.Collections.Generic;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixLoadConsolidator
    {
        public FenleLixLoadConsolidator(MDDataLoaderFactory factory)
        {
            _Factory = factory;
        }

        /// <summary>
        /// For example, node 5 with lateral node 7, where node 5 owns catchment 9, sums the inflows
        /// of 5, 7 and 9.
        /// </summary>
        public Double GetConsolidatedLoadForNode(Int32 nodeID)
        {
            IList<Int32> loadingElements = GetAssociatedLoadingElementsForNodeIncludingNode(nodeID);
            return GetTotalLoadForElements(loadingElements);
        }

        /// <summary>
        /// Unlike the node case, the link itself is not added; only its lateral nodes and their
        /// catchments contribute.
        /// </summary>
        public Double GetLateralConnectedLoadForLink(Int32 linkID)
        {
            List<Int32> loadingIDs = new List<Int32>();
            loadingIDs.AddRange(Finder.GetAllLaterallyConnectedNodesForLink(linkID));
            loadingIDs.AddRange(GetAllAssociatedCatchmentsForNodes(loadingIDs));
            return GetTotalLoadForElements(loadingIDs);
        }

        private Double GetTotalLoadForElements(IList<Int32> loadingElementIDs)
        {
            // IDs are not de-duplicated, so an ID that appears twice is summed twice. An empty
            // list yields 0.
            Double total = 0;
            foreach (Int32 id in loadingElementIDs)
            {
                total += GetFlowForElement(id);
            }

            return total;
        }

        /// <summary>
        /// Catchments are collected for both the node and every lateral node, because the catchment
        /// lookup runs after both are already in the list.
        /// </summary>
        private IList<Int32> GetAssociatedLoadingElementsForNodeIncludingNode(Int32 nodeID)
        {
            List<Int32> associatedNodes = new List<Int32>();
            associatedNodes.Add(nodeID);
            associatedNodes.AddRange(Finder.GetAllLaterallyConnectedNodesForNode(nodeID));
            associatedNodes.AddRange(GetAllAssociatedCatchmentsForNodes(associatedNodes));
            return associatedNodes;
        }

        private IList<Int32> GetAllAssociatedCatchmentsForNodes(IList<Int32> nodeIDs)
        {
            List<Int32> catchmentIDs = new List<Int32>();
            foreach (Int32 id in nodeIDs)
            {
                catchmentIDs.AddRange(Finder.GetAllCatchmentsForNode(id));
            }

            return catchmentIDs;
        }

        private Double GetFlowForElement(Int32 id)
        {
            DomainElementType domType = _Factory.DataManager.GetDomainElementTypeForID(id);
            return GetFlowForElement(id, domType);
        }

        private Double GetFlowForElement(Int32 id, DomainElementType domType)
        {
            return _Factory.GetInflowLoaderForDomainElementType(domType).GetElement(id).Inflow;
        }

        private LateralConnectionFinder Finder
        {
            get { return _Factory.Finder; }
        }

        private MDDataLoaderFactory _Factory; 
    }
}
