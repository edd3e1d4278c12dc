/*
 * Gathers the catchments that feed a node or a link, and merges several catchments into one. The
 * factory's Finder supplies catchment IDs, and its CatchmentLoader turns each ID into a
 * FenleLixCatchment. ConsolidateCatchments then combines a list of them into a single equivalent
 * catchment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixCatchmentConsolidator
    {
        #region Creation

        public FenleLixCatchmentConsolidator(MDDataLoaderFactory factory)
        {
            _Factory = factory;
        }

        #endregion

        #region Catchment consolidation
        public List<FenleLixCatchment> FindAllCatchmentsAssignedToNode(int nodeID)
        {
            // IDs are not de-duplicated, so a catchment found through two nodes is loaded and
            // listed twice.
            return FindAllCatchmentIDsAssignedToNode(nodeID).Select(catID => _Factory.CatchmentLoader.GetElement(catID)).ToList();
        }

        public List<FenleLixCatchment> FindAllCatchmentsLaterallyConnectedToLink(int linkID)
        {
            return FindAllCatchmentIDsLaterallyConnectedToLink(linkID).Select(catID => _Factory.CatchmentLoader.GetElement(catID)).ToList();
        }

        /// <summary>
        /// Only nodes that the Finder reports as laterally connected to the link contribute. Their
        /// catchments are appended in node order.
        /// </summary>
        private List<int> FindAllCatchmentIDsLaterallyConnectedToLink(int linkID)
        {
            IList<int> connectedNodeIDs = _Factory.Finder.GetAllLaterallyConnectedNodesForLink(linkID);
            var catchmentIDs = new List<int>();

            foreach (int connectedNodeID in connectedNodeIDs)
            {
                catchmentIDs.AddRange(_Factory.Finder.GetAllCatchmentsForNode(connectedNodeID));
            }

            return catchmentIDs;
        }

        /// <summary>
        /// The node's own catchments come first, followed by those of each laterally connected
        /// node.
        /// </summary>
        private List<int> FindAllCatchmentIDsAssignedToNode(int nodeID)
        {
            var catchmentIDs = new List<int>();
            catchmentIDs.AddRange(_Factory.Finder.GetAllCatchmentsForNode(nodeID));
            foreach (int nid in _Factory.Finder.GetAllLaterallyConnectedNodesForNode(nodeID))
            {
                catchmentIDs.AddRange(_Factory.Finder.GetAllCatchmentsForNode(nid));
            }
            return catchmentIDs;
        }

        /// <summary>
        /// A single catchment is returned as the same instance, not a copy. A call with no
        /// catchments returns null.
        /// </summary>
        public FenleLixCatchment ConsolidateCatchments(params FenleLixCatchment[] cats)
        {
            if (cats.Length > 1)
            {
                return ConsolidateCatchmentList(cats);
            }
            else if (cats.Length == 1)
            {
                return cats[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Areas add up, Cv becomes the area-weighted mean and Tc the largest value. For areas 2
        /// and 3 with Cv 0.5 and 0.8, the result has area 5 and Cv (1 + 2.4) / 5 = 0.68. If the
        /// areas sum to zero, Cv comes out as NaN or infinite.
        /// </summary>
        private FenleLixCatchment ConsolidateCatchmentList(IEnumerable<FenleLixCatchment> cats)
        {
            double maxTc = double.MinValue;
            double totalArea = 0;
            double totalCvA = 0;

            foreach (FenleLixCatchment cat in cats)
            {
                totalArea += cat.Area;
                totalCvA += cat.Cv * cat.Area;
                maxTc = Math.Max(maxTc, cat.Tc);
            }

            // The merged catchment has no label, outflow node or geometry, and its ID stays at
            // ID_NOT_SET.
            return new FenleLixCatchment { Cv = totalCvA / totalArea, Area = totalArea, Tc = maxTc };
        }
        #endregion

        #region private data

        private MDDataLoaderFactory _Factory;

        #endregion
    }
}
