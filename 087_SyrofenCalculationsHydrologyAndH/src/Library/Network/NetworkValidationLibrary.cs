/*
 * Finds active nodes in the active scenario's network that no active link touches, and returns one
 * warning per such node. Element types are split into nodes and links by shape, and element IDs
 * are grouped by type. The topology alternative supplies each link's endpoints, from which a
 * node-to-attached-links map is built. An orphaned node is excused when a catchment drains to it
 * or an outfall names it as its boundary element. A node with no active flag counts as inactive
 * and is never reported.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Network
{
    public static class NetworkValidationLibrary
    {
        private const double MINIMUM = 0d;

        /// <summary>
        /// The whole check runs in one pass: all lookup tables are built first, then each node is
        /// tested in turn, and finally warnings are created in the order the orphans were found.
        /// </summary>
        public static IList<IUserNotification> ValidateForOrphanedNodes(IDomainDataSet domainDataSet)
        {
            IList<IUserNotification> result = new List<IUserNotification>();
            HmIDCollection orphanedNodes = new HmIDCollection();
            HmIDCollection linkTypes = GetLinkElementTypeIDs(domainDataSet);
            HmIDCollection nodeTypes = GetNodeElementTypeIDs(domainDataSet);

            IDictionary<int, HmIDCollection> elementTypesToElementIDMap;
            IHmIDToObjectDictionary elementToElementTypeMap;
            GetDomainElementMapForAllElementTypes(domainDataSet, nodeTypes, linkTypes, out elementTypesToElementIDMap, out elementToElementTypeMap);

            // Node IDs are collected type by type, in the order GetNodeElementTypeIDs returned the
            // types.
            HmIDCollection allNodes = GetIDsForTypes(nodeTypes, elementTypesToElementIDMap, false);

            IDictionary<int, int> linkIDToStartNodeID;
            IDictionary<int, int> linkIDToStopNodeID;
            IDictionary<int, HmIDCollection> nodeIDToAttachedLinkIDs;
            GetTopologyForAllNodesAndLinks(domainDataSet, linkTypes, out linkIDToStartNodeID, out linkIDToStopNodeID, out nodeIDToAttachedLinkIDs);

            IDictionary<int, bool> isActiveForNodes = GetIsActiveForAllNodes(domainDataSet, nodeTypes);

            IDictionary<int, bool> isActiveForLinks = GetIsActiveForAllLinks(domainDataSet, linkTypes);

            IField outflowNodeField = domainDataSet.FieldManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic", "Catchment");
            IField outfallElementIDField = domainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall");
            IField outfallBoundaryConditionTypeField = domainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");

            // One filter context is reused for every query and cleared before each one, so
            // conditions from a previous node never carry over to the next.
            FilterContextCollection filterContext = new FilterContextCollection();
            IDomainElementManager catchmentManager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IDomainElementManager outfallManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            for (int i = 0; i < allNodes.Count; i++)
            {
                int nodeIDForExamination = allNodes[i];
                bool isActive = false;
                // Nodes with no entry in the active map keep isActive false and are skipped.
                if (isActiveForNodes.ContainsKey(nodeIDForExamination))
                {
                    isActive = isActiveForNodes[nodeIDForExamination];
                }
                if (isActive)
                {
                    // A node that no link names as an endpoint gets an empty list, so the lookup
                    // below succeeds and the empty-count test marks the node orphaned.
                    if (!nodeIDToAttachedLinkIDs.ContainsKey(nodeIDForExamination))
                    {
                        nodeIDToAttachedLinkIDs.Add(nodeIDForExamination, new HmIDCollection());
                    }

                    bool isOrphaned = false;
                    HmIDCollection attachedToNodeLinks = nodeIDToAttachedLinkIDs[nodeIDForExamination];
                    if (attachedToNodeLinks == null || attachedToNodeLinks.Count == 0)
                    {
                        orphanedNodes.Add(nodeIDForExamination);
                        isOrphaned = true;
                    }
                    else
                    {
                        int numActive = 0;
                        // Every attached link must have an active flag, because the dictionary
                        // indexer throws KeyNotFoundException for a link ID missing from
                        // isActiveForLinks.
                        for (int j = 0; j < attachedToNodeLinks.Count; j++)
                        {
                            int attachedLinkID = attachedToNodeLinks[j];
                            isActive = isActiveForLinks[attachedLinkID];
                            if (isActive)
                            {
                                numActive++;
                            }
                        }
                        // A node whose links are all inactive is orphaned just like one with no
                        // links, and a single active link is enough to keep it.
                        if (numActive == 0)
                        {
                            orphanedNodes.Add(nodeIDForExamination);
                            isOrphaned = true;
                        }
                    }

                    if (isOrphaned)
                    {
                        // The exceptions are checked only for the node just appended, so RemoveAt
                        // on the last index always removes this node.
                        filterContext.Clear();
                        filterContext.Add(
                            outflowNodeField,
                            ComparisonOperator.EqualTo,
                            nodeIDForExamination);
                        // A node that some catchment names as its outflow node is dropped from the
                        // orphan list.
                        using (HmIDCollection considerRemoving =
                            (HmIDCollection)catchmentManager.SelectElementIDs(new SortContextCollection(), filterContext))
                        {
                            bool shouldRemove = false;
                            if (considerRemoving.Count > 0)
                            {
                                orphanedNodes.RemoveAt(orphanedNodes.Count - 1);
                                shouldRemove = true;
                            }
                            if (!shouldRemove)
                            {
                                // The second exception needs both conditions at once: an outfall
                                // whose boundary condition is the boundary-element type, and whose
                                // element ID field equals this node.
                                filterContext.Clear();
                                filterContext.Add(
                                    outfallBoundaryConditionTypeField,
                                    ComparisonOperator.EqualTo,
                                    (int)BoundaryConditionTypeEnum.BoundaryElementType);
                                filterContext.Add(
                                    outfallElementIDField,
                                    ComparisonOperator.EqualTo,
                                    nodeIDForExamination);
                                using (HmIDCollection considerRemovingBecauseOutfall =
                                    (HmIDCollection)outfallManager.SelectElementIDs(new SortContextCollection(), filterContext))
                                {
                                    if (considerRemovingBecauseOutfall.Count > 0)
                                    {
                                        orphanedNodes.RemoveAt(orphanedNodes.Count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            IHmIDToObjectDictionary idLabelMap = (IHmIDToObjectDictionary)domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0).GetValues(orphanedNodes);

            for (int i = 0; i < orphanedNodes.Count; i++)
            {
                int orphanedNodeID = orphanedNodes[i];

                // One warning is created per remaining orphan, tagged with the node's element
                // type, its ID and the active scenario ID.
                IUserNotification warning = new CalculationUserNotification(
                    domainDataSet.DomainElementTypeID(orphanedNodeID),
                    NotificationLevel.Warning,
                    "NetworkOrphanNode",
                    "PreCalculationSource",
                    orphanedNodeID, 
                    string.Empty,
                    domainDataSet.ScenarioManager.ActiveScenarioID);
                result.Add(warning);
            }

            return result;
        }

        /// <summary>
        /// Concatenates the element IDs of the listed types; types absent from the map, or mapped
        /// to null, add nothing. With types [3, 4] and the map {3: [5, 8], 4: [9]}, the result is
        /// [5, 8, 9].
        /// </summary>
        private static HmIDCollection GetIDsForTypes(
            HmIDCollection elementTypeIDs,
            IDictionary<int, HmIDCollection> elementTypeIDToElementIDsMap,
            bool includeNonConnectiveNodeTypes)
        {
            HmIDCollection result = new HmIDCollection();

            for (int i = 0; i < elementTypeIDs.Count; i++)
            {
                int id = elementTypeIDs[i];

                if (elementTypeIDToElementIDsMap.ContainsKey(id))
                {
                    HmIDCollection toAdd = elementTypeIDToElementIDsMap[id];
                    if (toAdd != null)
                    {
                        result.AddRange(toAdd);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inverts the data set's element-to-type dictionary into type-to-elements lists, creating
        /// each list the first time its type appears. Elements 5 and 8 of type 3 and element 9 of
        /// type 4 give {3: [5, 8], 4: [9]}.
        /// </summary>
        private static void GetDomainElementMapForAllElementTypes(IDomainDataSet domainDataSet,
            HmIDCollection nodeTypeIDs,
            HmIDCollection linkTypeIDs,
            out IDictionary<int, HmIDCollection> elementTypeIDToElementIDsMap,
            out IHmIDToObjectDictionary elementIDToElementTypeIDMap)
        {
            elementIDToElementTypeIDMap = domainDataSet.DomainElementTypeIDs();

            elementTypeIDToElementIDsMap = new Dictionary<int, HmIDCollection>();
            IHmIDToObjectDictionaryEnumerator idMapEnumerator = elementIDToElementTypeIDMap.GetEnumerator();
            while (idMapEnumerator.MoveNext())
            {
                int elementTypeID = (int)idMapEnumerator.Value;
                if (!elementTypeIDToElementIDsMap.ContainsKey(elementTypeID))
                {
                    elementTypeIDToElementIDsMap.Add(elementTypeID, new HmIDCollection());
                }
                elementTypeIDToElementIDsMap[elementTypeID].Add(idMapEnumerator.Int32Key);
            }

        }

        /// <summary>
        /// Link endpoints are read from the topology alternative of the active scenario. Each link
        /// is recorded under both of its endpoint nodes, so a link whose start and stop are the
        /// same node appears twice in that node's list.
        /// </summary>
        private static void GetTopologyForAllNodesAndLinks(IDomainDataSet domainDataSet,
            HmIDCollection linkTypeIDs,
            out IDictionary<int, int> linkIDToStartNodeIDMap,
            out IDictionary<int, int> linkIDToStopNodeIDMap,
            out IDictionary<int, HmIDCollection> nodeIDToAttachedLinkIDsMap)
        {
            linkIDToStartNodeIDMap = new Dictionary<int, int>();
            linkIDToStopNodeIDMap = new Dictionary<int, int>();
            nodeIDToAttachedLinkIDsMap = new Dictionary<int, HmIDCollection>();

            //Get Alternative Topology
            int scenarioID = domainDataSet.ScenarioManager.ActiveScenarioID;
            int alternativeID = ((IScenario)domainDataSet.ScenarioManager.Element(scenarioID)).AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
            IAlternative topologyAlternative = (IAlternative)domainDataSet.AlternativeManager("HMIDataSetTopology").Element(alternativeID);

            string[] fieldNames = new string[2] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };

            HmIDCollection registeredDomainDataSetIDs = new HmIDCollection(linkTypeIDs.Count);
            for (int i = 0; i < linkTypeIDs.Count; i++)
            {
                //Get All Top level Element Types

                int linkTypeID = linkTypeIDs[i];
                int parentID;
                // Climbs the type hierarchy until the parent is the data set root, and the type
                // just below the root is the one whose alternative record is read. If type A's
                // parent is B and B's parent is the root, A maps to B; a type directly under the
                // root maps to itself after one pass.
                do
                {
                    parentID = domainDataSet.DomainDataSetType().DomainElementType(linkTypeID).ParentID;
                    if (parentID != (int)DomainElementType.DomainDataSetRoot)
                    {
                        linkTypeID = parentID;
                    }
                }
                while (parentID != (int)DomainElementType.DomainDataSetRoot);

                // Link types that share a top-level type register it only once, so each topology
                // record is read only once.
                if (registeredDomainDataSetIDs.IndexOf(linkTypeID) < 0)
                {
                    registeredDomainDataSetIDs.Add(linkTypeID);
                }
            }

            for (int i = 0; i < registeredDomainDataSetIDs.Count; i++)
            {
                int domainDataSetID = registeredDomainDataSetIDs[i];
                // Only the two endpoint columns are requested, and the reader is closed and
                // disposed once both maps have been fetched.
                IAlternativeRecordDataReader topologyRecordDataReader = topologyAlternative.AlternativeRecord(domainDataSetID).GetDataReader(fieldNames);
                IHmIDToObjectDictionary startNodeIDMap = (IHmIDToObjectDictionary)topologyRecordDataReader.GetValues("HMITopologyStartNodeID");
                IHmIDToObjectDictionary stopNodeIDMap = (IHmIDToObjectDictionary)topologyRecordDataReader.GetValues("HMITopologyStopNodeID");
                topologyRecordDataReader.Close();
                topologyRecordDataReader.Dispose();

                IHmIDToObjectDictionaryEnumerator startNodeEnumerator = startNodeIDMap.GetEnumerator();
                while (startNodeEnumerator.MoveNext())
                {
                    if (startNodeEnumerator.Value != null) //Not all link types index every value, weir has no dead values for instance, so just ones with values
                    {
                        int linkElementID = startNodeEnumerator.Int32Key;
                        int nodeElementID = (int)startNodeEnumerator.Value;
                        // Dictionary.Add throws if the same link ID appears with a start node in
                        // more than one record.
                        linkIDToStartNodeIDMap.Add(linkElementID, nodeElementID);
                        if (!nodeIDToAttachedLinkIDsMap.ContainsKey(nodeElementID))
                        {
                            nodeIDToAttachedLinkIDsMap.Add(nodeElementID, new HmIDCollection());
                        }
                        nodeIDToAttachedLinkIDsMap[nodeElementID].Add(linkElementID);
                    }
                }

                // The enumerator variable is reused for the stop-node map, and stop nodes feed the
                // same attached-link lists as start nodes.
                startNodeEnumerator = stopNodeIDMap.GetEnumerator();
                while (startNodeEnumerator.MoveNext())
                {
                    if (startNodeEnumerator.Value != null) //Not all link types index every value, weir has no dead values for instance, so just ones with values
                    {
                        int linkElementID = startNodeEnumerator.Int32Key;
                        int nodeElementID = (int)startNodeEnumerator.Value;
                        linkIDToStopNodeIDMap.Add(linkElementID, nodeElementID);
                        if (!nodeIDToAttachedLinkIDsMap.ContainsKey(nodeElementID))
                        {
                            nodeIDToAttachedLinkIDsMap.Add(nodeElementID, new HmIDCollection());
                        }
                        nodeIDToAttachedLinkIDsMap[nodeElementID].Add(linkElementID);
                    }
                }
            }
        }

        /// <summary>
        /// Merges each type's active-topology flags into one dictionary keyed by element ID. An
        /// element ID repeated across types makes Add throw, and a null flag fails the bool cast.
        /// </summary>
        private static IDictionary<int, bool> GetIsActiveForGivenElementTypes(IDomainDataSet domainDataSet, HmIDCollection elementTypeIDs)
        {
            IDictionary<int, bool> result = new Dictionary<int, bool>();
            for (int i = 0; i < elementTypeIDs.Count; i++)
            {
                int elementTypeID = elementTypeIDs[i];
                IHmIDToObjectDictionary isActiveMap = (IHmIDToObjectDictionary)domainDataSet.FieldManager.DomainElementField(
                    "HMIActiveTopologyIsActive",
                    (int)ModelingElementType.DomainElement, elementTypeID).GetValues();
                IHmIDToObjectDictionaryEnumerator enumerator = isActiveMap.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    result.Add(enumerator.Int32Key, (bool)enumerator.Value);
                }
            }
            return result;
        }

        private static HmIDCollection GetNodeElementTypeIDs(IDomainDataSet domainDataSet)
        {
            return GetElementTypeIDsOfGivenShape(domainDataSet, BasicElementShapeType.Node);
        }

        /// <summary>
        /// Coarse shape categories, matched against the domain's shape types by IsSameShape.
        /// </summary>
        private enum BasicElementShapeType
        {
            Node = 0,
            Link = 1,
            Polygon = 2
        }

        private static HmIDCollection GetLinkElementTypeIDs(IDomainDataSet domainDataSet)
        {
            return GetElementTypeIDsOfGivenShape(domainDataSet, BasicElementShapeType.Link);
        }

        /// <summary>
        /// Filters the data set's element types with IsSameShape and returns the IDs of the
        /// matching types.
        /// </summary>
        private static HmIDCollection GetElementTypeIDsOfGivenShape(IDomainDataSet domainDataSet, BasicElementShapeType shapeType)
        {
            HmIDCollection result = new HmIDCollection();
            DomainElementTypeCollection domainElementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
            for (int i = 0; i < domainElementTypes.Count; i++)
            {
                IDomainElementType elementType = domainElementTypes[i];
                if (IsSameShape(elementType.DomainElementShapeType(), shapeType))
                {
                    result.Add(elementType.Id);
                }
            }

            return result;
        }

        private static bool IsSameShape(DomainElementShapeType domainShapeType, BasicElementShapeType shapeType)
        {
            bool result = false;

            // Links are exactly the polyline types. Any other requested shape, Polygon included,
            // goes through the node test below, which accepts point, directed-node and
            // reference-node types.
            if (shapeType == BasicElementShapeType.Link)
            {
                result = domainShapeType == DomainElementShapeType.Polyline;
            }
            else
            {
                switch (domainShapeType)
                {
                    case DomainElementShapeType.Point:
                    case DomainElementShapeType.DirectedNode:
                    case DomainElementShapeType.ReferenceNode:
                        result = true;
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Link and node flags use the same lookup; these wrappers differ only in which type list
        /// they pass.
        /// </summary>
        private static IDictionary<int, bool> GetIsActiveForAllLinks(IDomainDataSet domainDataSet, HmIDCollection linkTypeIDs)
        {
            return GetIsActiveForGivenElementTypes(domainDataSet, linkTypeIDs);
        }

        private static IDictionary<int, bool> GetIsActiveForAllNodes(IDomainDataSet domainDataSet, HmIDCollection nodeTypeIDs)
        {
            return GetIsActiveForGivenElementTypes(domainDataSet, nodeTypeIDs);
        }
    }
}
