using System.Collections.Generic;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// The boundary elements (outfalls, headwalls) with wet-weather inflow, listed under the node
    /// they reference, so that the node's inflows take theirs in.
    /// </summary>
    public class BoundaryElementsWithInflowsMap
    {
        private readonly Dictionary<int, List<int>> _BoundaryIDsByNodeID = new Dictionary<int, List<int>>();

        public void AddBoundaryElementWithInflow(int boundaryID, int nodeID)
        {
            List<int> boundaryIDs;
            if (!_BoundaryIDsByNodeID.TryGetValue(nodeID, out boundaryIDs))
                _BoundaryIDsByNodeID[nodeID] = boundaryIDs = new List<int>();
            if (!boundaryIDs.Contains(boundaryID))
                boundaryIDs.Add(boundaryID);
        }

        public bool ContainsElement(int nodeID)
        {
            return _BoundaryIDsByNodeID.ContainsKey(nodeID);
        }

        public List<int> GetListsOfInflowNodesForBoundaryID(int nodeID)
        {
            List<int> boundaryIDs;
            return _BoundaryIDsByNodeID.TryGetValue(nodeID, out boundaryIDs) ? boundaryIDs : new List<int>();
        }
    }
}
