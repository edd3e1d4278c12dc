/*
 * Resolves the start-node, stop-node and active-flag fields for gutter links once in the
 * constructor, then answers each GetTopologyForID call by storing the requested ID in _GutterID
 * and letting the helpers read it. Incoming gutters are the active gutter links entering the start
 * node, outgoing ones the active gutter links leaving the stop node; the data set's search
 * interface supplies the link lists.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Tools.GutterNavigation
{
    /// <summary>
    /// Builds gutter topology from the start and stop nodes of a gutter, keeping only active
    /// gutters joined at catch basins.
    /// </summary>
    public class GutterTopologyFactory : IGutterTopologyFactory
    {
        /// <summary>
        /// Gutter currently being resolved; GetTopologyForID sets it before any helper reads it, so
        /// the helpers give meaningful results only inside that call.
        /// </summary>
        private int _GutterID;
        private IField _StartNodeField;
        private IField _StopNodeField;
        private IField _IsActiveField;
        private IDomainDataSet _DataSet;

        public GutterTopologyFactory(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
            _StartNodeField = dataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)ModelingElementProperty.PhysicalProperty, (int)DomainElementType.GutterLinkElementManager);
            _StopNodeField = dataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)ModelingElementProperty.PhysicalProperty, (int)DomainElementType.GutterLinkElementManager);
            _IsActiveField = dataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)ModelingElementProperty.InformationProperty, (int)DomainElementType.GutterLinkElementManager);
        }

        public IGutterTopology GetTopologyForID(int gutterID)
        {
            _GutterID = gutterID;
            // Incoming gutters are gathered before outgoing ones, both for the ID just stored.
            return new GutterTopology(_GutterID, GetAllIncomingGutters(), GetAllOutgoingGutters());
        }

        private int GetStartNodeID()
        {
            return (int)_StartNodeField.GetValue(_GutterID);
        }

        private int GetStopNodeID()
        {
            return (int)_StopNodeField.GetValue(_GutterID);
        }

        private IList<int> GetAllIncomingGutters()
        {
            int startNode = GetStartNodeID();

            // Only a catch basin links gutters together; any other end node gives an empty list.
            if (IsElementType(startNode, DomainElementType.CatchBasinElementManager))
            {
                return GetGutterIDs(Search.GetIncomingLinkIDsToNode(startNode).ToArray());
            }
            else
            {
                return new List<int>(0);
            }
        }

        private IList<int> GetAllOutgoingGutters()
        {
            int stopNode = GetStopNodeID();

            if (IsElementType(stopNode, DomainElementType.CatchBasinElementManager))
            {
                return GetGutterIDs(Search.GetOutcomingLinkIDsFromNode(stopNode).ToArray());
            }
            else
            {
                return new List<int>(0);
            }
        }

        private IList<int> GetGutterIDs(int[] allIds)
        {
            // Keeps only links whose element type is a gutter link and whose active flag is true;
            // IDs [4, 9, 12] where 9 is another element type and 12 is inactive give [4].
            return allIds.Where( id => IsElementType(id, DomainElementType.GutterLinkElementManager) && IsActive(id) ).ToList();
        }

        private bool IsActive(int id)
        {
            return (bool)_IsActiveField.GetValue(id);
        }

        private bool IsElementType(int id, DomainElementType elementType)
        {
            // Compares the element's type ID in the data set with the enum value of the requested
            // manager type.
            return _DataSet.DomainElementTypeID(id) == (int)elementType;
        }

        private IDomainDataSetSearch Search
        {
            get
            {
                return _DataSet as IDomainDataSetSearch;
            }
        }
    }
}
