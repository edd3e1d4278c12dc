/*
 * Static helpers that sort a project's element types into node, link and polygon groups by shape.
 * They bulk-load per-type field values into ID-keyed dictionaries: downstream links, point and
 * polyline geometry, link start and stop topology, and active flags. Callers usually fetch a group
 * of type IDs first, then pass it to a loader. Each loader merges the per-type results into one
 * map, and when an ID recurs, the later type's value overwrites the earlier one.
 * Scenario-dependent loaders either take a scenario ID or fall back to the active scenario.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// The private constructor below leaves only the static members usable.
    /// </summary>
    public sealed class QuerySupportLibrary
    {
        // Technically these are not Basic Element Shape Types.
        // They are types of shapes we want to work with.
        private enum BasicElementShapeType
        {
            /// <summary>
            /// In IsSameShape, Node accepts Point, DirectedNode and ReferenceNode, Link accepts
            /// Polyline, and Polygon accepts Polygon.
            /// </summary>
            Node,
            Link,
            Polygon
        };

        private QuerySupportLibrary()
        {
        }

        #region Public Methods

        /// <summary>
        /// This is narrower than GetNodeElementTypeIDs: only DirectedNode shapes are kept, and
        /// Point and ReferenceNode types are left out.
        /// </summary>
        public static HmIDCollection GetDirectedNodeElementTypeIDs(IDomainProject project)
        {
            HmIDCollection nodeTypeIds = new HmIDCollection();

            DomainElementTypeCollection domainElementTypes = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);

            for(int i = 0; i < domainElementTypes.Count; i++)
            {
                IDomainElementType domainElementType = domainElementTypes[i];
                DomainElementShapeType domainShapeType = domainElementType.DomainElementShapeType();

                if(domainShapeType == DomainElementShapeType.DirectedNode)
                {
                    nodeTypeIds.Add(domainElementType.Id);
                }
            }

            return nodeTypeIds;
        }

        public static IHmIDToObjectDictionary GetDownstreamLinkIDsForAllDirectedNodes(IDomainProject project)
        {
            HmIDCollection nodeTypeIds = GetDirectedNodeElementTypeIDs(project);
            return (GetDownstreamLinkIDsForDirectedNodes(project, nodeTypeIds));
        }

        /// <summary>
        /// For each given type, the HMITopologyDownstreamLinkID field is read on the topology
        /// alternative. Its values are copied into one node ID keyed map as returned, without
        /// casting. An empty type list gives an empty map.
        /// </summary>
        public static IHmIDToObjectDictionary GetDownstreamLinkIDsForDirectedNodes(IDomainProject project, HmIDCollection nodeTypeIds)
        {
            IHmIDToObjectDictionary nodeToDownstreamLinkIdsMap = new HmIDToObjectHashtable();
            for(int i = 0; i < nodeTypeIds.Count; i++)
            {
                int nodeTypeId = nodeTypeIds[i];
                IField field = project.DomainDataSet.FieldManager.DomainElementField("HMITopologyDownstreamLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, nodeTypeId);

                IHmIDToObjectDictionary fieldValues = (IHmIDToObjectDictionary)field.GetValues();
                IHmIDToObjectDictionaryEnumerator fieldValuesEnumerator = fieldValues.GetEnumerator();

                while(fieldValuesEnumerator.MoveNext())
                {
                    nodeToDownstreamLinkIdsMap[fieldValuesEnumerator.Int32Key] = fieldValuesEnumerator.Value;
                }
            }
            return nodeToDownstreamLinkIdsMap;
        }

        public static HmIDCollection GetNodeElementTypeIDs(IDomainProject project)
        {
            return GetElementTypeIDsOfGivenShape(project, BasicElementShapeType.Node);
        }

        public static ArrayList GetNodeElementTypeNames(IDomainProject project)
        {
            return GetElementTypeNamesOfGivenShape(project, BasicElementShapeType.Node);
        }

        public static HmIDCollection GetLinkElementTypeIDs(IDomainProject project)
        {
            return GetElementTypeIDsOfGivenShape(project, BasicElementShapeType.Link);
        }

        public static ArrayList GetLinkElementTypeNames(IDomainProject project)
        {
            return GetElementTypeNamesOfGivenShape(project, BasicElementShapeType.Link);
        }

        public static HmIDCollection GetPolygonElementTypeIDs(IDomainProject project)
        {
            return GetElementTypeIDsOfGivenShape(project, BasicElementShapeType.Polygon);
        }

        public static ArrayList GetPolygonElementTypeNames(IDomainProject project)
        {
            return GetElementTypeNamesOfGivenShape(project, BasicElementShapeType.Polygon);
        }

        /// <summary>
        /// The element-to-type map is taken whole from the data set. It is then inverted so each
        /// type ID maps to a collection of its element IDs. For example, {10→3, 11→3, 12→5} becomes
        /// {3→[10, 11], 5→[12]}.
        /// </summary>
        public static void GetDomainElementMapForAllElementTypes(IDomainProject project, HmIDCollection nodeTypeIds, HmIDCollection linkTypeIds, out IHmIDToObjectDictionary elementTypeIdToElementIdsMap, out IHmIDToObjectDictionary elementIdToElementTypeIdMap)
        {
            elementIdToElementTypeIdMap = project.DomainDataSet.DomainElementTypeIDs();

            elementTypeIdToElementIdsMap = new HmIDToObjectHashtable();
            IHmIDToObjectDictionaryEnumerator iter = elementIdToElementTypeIdMap.GetEnumerator();
            while(iter.MoveNext())
            {
                int elementTypeId = (int)iter.Value;
                // A type's collection is created on the first element seen with that type, so only
                // types that have elements appear as keys.
                if(!elementTypeIdToElementIdsMap.Contains(elementTypeId))
                {
                    elementTypeIdToElementIdsMap[elementTypeId] = new HmIDCollection();
                }

                HmIDCollection elementIds = (HmIDCollection)elementTypeIdToElementIdsMap[elementTypeId];
                elementIds.Add(iter.Int32Key);
            }
        }

        /// <summary>
        /// Each node type's HMIGeometry field on the geometry alternative is cast to a point field.
        /// Its values, which are node coordinates, are merged into one map keyed by node ID.
        /// </summary>
        public static IHmIDToObjectDictionary GetGeometryForAllNodes(IDomainProject project, HmIDCollection nodeTypeIds)
        {
            IHmIDToObjectDictionary nodeIdToCoordinatesMap = new HmIDToObjectHashtable();
            for(int i = 0; i < nodeTypeIds.Count; i++)
            {
                IGeometryPointField geometryPointField
                    = (IGeometryPointField)project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, nodeTypeIds[i]);

                IHmIDToObjectDictionary fieldValues = (IHmIDToObjectDictionary)geometryPointField.GetValues();
                IHmIDToObjectDictionaryEnumerator fieldValuesEnumerator = fieldValues.GetEnumerator();

                while(fieldValuesEnumerator.MoveNext())
                {
                    nodeIdToCoordinatesMap[fieldValuesEnumerator.Int32Key] = fieldValuesEnumerator.Value;
                }
            }
            return nodeIdToCoordinatesMap;
        }

        /// <summary>
        /// This works like GetGeometryForAllNodes, but it casts to a polyline field, so each value
        /// is the link's vertex list.
        /// </summary>
        public static IHmIDToObjectDictionary GetGeometryForAllLinks(IDomainProject project, HmIDCollection linkTypeIds)
        {
            IHmIDToObjectDictionary linkIdToCoordinatesListMap = new HmIDToObjectHashtable();
            for(int i = 0; i < linkTypeIds.Count; i++)
            {
                IGeometryPolylineField geometryPolylineField
                    = (IGeometryPolylineField)project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, linkTypeIds[i]);

                IHmIDToObjectDictionary fieldValues = (IHmIDToObjectDictionary)geometryPolylineField.GetValues();
                IHmIDToObjectDictionaryEnumerator fieldValuesEnumerator = fieldValues.GetEnumerator();

                while(fieldValuesEnumerator.MoveNext())
                {
                    linkIdToCoordinatesListMap[fieldValuesEnumerator.Int32Key] = fieldValuesEnumerator.Value;
                }
            }
            return linkIdToCoordinatesListMap;
        }

        /// <summary>
        /// Start and stop node IDs are read from the base alternative of the HMIDataSetTopology
        /// manager for the active scenario. The three out maps are built together: link to start
        /// node, link to stop node, and node to attached links.
        /// </summary>
        public static void GetTopologyForAllNodesAndLinks(IDomainProject project, HmIDCollection linkTypeIds, out IHmIDToObjectDictionary linkIdToStartNodeIdMap, out IHmIDToObjectDictionary linkIdToStopNodeIdMap, out IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap)
        {
            linkIdToStartNodeIdMap = new HmIDToObjectHashtable();
            linkIdToStopNodeIdMap = new HmIDToObjectHashtable();
            nodeIdToAttachedLinkIdsMap = new HmIDToObjectHashtable();

            int activeScenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(activeScenarioId);

            int baseAlternativeId = scenario.AlternativeID((int)AlternativeSubType.Base);
            IAlternative baseAlternative = (IAlternative)project.DomainDataSet.AlternativeManager("HMIDataSetTopology").Element(baseAlternativeId);

            string[] fieldLabels = { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };

            HmIDCollection topLevelLinkTypeIds = new HmIDCollection(linkTypeIds.Count);
            // With two or more link types, each is replaced by its top-level ancestor, and
            // duplicates are dropped. For example, types 7 and 8, both with parent 4 whose parent
            // is 0, collapse to [4], which is read once. A single type is used as given, without
            // walking up.
            if(linkTypeIds.Count > 1)
            {
                for(int i = 0; i < linkTypeIds.Count; ++i)
                {
                    int linkTypeId = linkTypeIds[i];

                    // Loop until we get to the top level parent
                    while(true)
                    {
                        // A ParentID of 0 ends the walk and marks the current type as top level.
                        int parentTypeId = project.DomainDataSet.DomainDataSetType().DomainElementType(linkTypeId).ParentID;
                        if(parentTypeId == 0)
                        {
                            break;
                        }
                        linkTypeId = parentTypeId;
                    }

                    if(topLevelLinkTypeIds.IndexOf(linkTypeId) < 0)
                    {
                        topLevelLinkTypeIds.Add(linkTypeId);
                    }
                }
            }
            else
            {
                topLevelLinkTypeIds.AddRange(linkTypeIds);
            }

            for (int i = 0; i < topLevelLinkTypeIds.Count; i++)
            {
                int linkTypeId = topLevelLinkTypeIds[i];

                // One reader fetches both topology fields for the type. Both value maps are taken
                // before the reader is closed and disposed.
                IAlternativeRecordDataReader dataReader = baseAlternative.AlternativeRecord(linkTypeId).GetDataReader(fieldLabels);

                IHmIDToObjectDictionary linkIdToStartNodeIdMapForLinkType = (IHmIDToObjectDictionary)dataReader.GetValues("HMITopologyStartNodeID");
                IHmIDToObjectDictionary linkIdToStopNodeIdMapForLinkType = (IHmIDToObjectDictionary)dataReader.GetValues("HMITopologyStopNodeID");

                dataReader.Close();
                dataReader.Dispose();
                dataReader = null;

                IHmIDToObjectDictionaryEnumerator enumerator = linkIdToStartNodeIdMapForLinkType.GetEnumerator();
                while(enumerator.MoveNext())
                {
                    // Links with a null start node are skipped. They get no start entry and are
                    // not attached to any node through their start.
                    if(enumerator.Value != null)
                    {
                        int linkId = enumerator.Int32Key;
                        int startNodeId = (int)enumerator.Value;

                        linkIdToStartNodeIdMap[linkId] = startNodeId;

                        // A node's link collection is created on first use. A link whose start and
                        // stop are the same node is added to that node's collection twice.
                        if(!nodeIdToAttachedLinkIdsMap.Contains(startNodeId))
                        {
                            nodeIdToAttachedLinkIdsMap[startNodeId] = new HmIDCollection();
                        }
                        ((HmIDCollection)nodeIdToAttachedLinkIdsMap[startNodeId]).Add(linkId);
                    }
                }

                enumerator = linkIdToStopNodeIdMapForLinkType.GetEnumerator();
                while(enumerator.MoveNext())
                {
                    if(enumerator.Value != null)
                    {
                        int linkId = enumerator.Int32Key;
                        int stopNodeId = (int)enumerator.Value;

                        linkIdToStopNodeIdMap[linkId] = stopNodeId;

                        if(!(nodeIdToAttachedLinkIdsMap.Contains(stopNodeId)))
                        {
                            nodeIdToAttachedLinkIdsMap[stopNodeId] = new HmIDCollection();
                        }
                        ((HmIDCollection)nodeIdToAttachedLinkIdsMap[stopNodeId]).Add(linkId);
                    }
                }
            }
        }

        /// <summary>
        /// This overload uses the active scenario from project.ScenarioManager and delegates to the
        /// scenario-specific version.
        /// </summary>
        public static IHmIDToObjectDictionary GetIsActiveForAllNodes(IDomainProject project, HmIDCollection nodeTypeIds)
        {
            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            return (GetIsActiveForAllNodes(project, activeScenarioId, nodeTypeIds));
        }

        public static IHmIDToObjectDictionary GetIsActiveForAllNodes(IDomainProject project, int scenarioId, HmIDCollection nodeTypeIds)
        {
            IHmIDToObjectDictionary nodeIdToIsActiveMap = GetIsActiveForGivenElementTypes(project, scenarioId, nodeTypeIds);
            return nodeIdToIsActiveMap;
        }

        /// <summary>
        /// This overload uses the active scenario from project.ScenarioManager and delegates to the
        /// scenario-specific version.
        /// </summary>
        public static IHmIDToObjectDictionary GetIsActiveForAllLinks(IDomainProject project, HmIDCollection linkTypeIds)
        {
            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            return (GetIsActiveForAllLinks(project, activeScenarioId, linkTypeIds));
        }

        public static IHmIDToObjectDictionary GetIsActiveForAllLinks(IDomainProject project, int scenarioId, HmIDCollection linkTypeIds)
        {
            IHmIDToObjectDictionary linkIdToIsActiveMap = GetIsActiveForGivenElementTypes(project, scenarioId, linkTypeIds);
            return linkIdToIsActiveMap;
        }

        /// <summary>
        /// This overload uses the active scenario from project.ScenarioManager and delegates to the
        /// scenario-specific version.
        /// </summary>
        public static IHmIDToObjectDictionary GetIsActiveForAllPolygons(IDomainProject project, HmIDCollection polygonTypeIds)
        {
            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            return (GetIsActiveForAllPolygons(project, activeScenarioId, polygonTypeIds));
        }

        public static IHmIDToObjectDictionary GetIsActiveForAllPolygons(IDomainProject project, int scenarioId, HmIDCollection polygonTypeIds)
        {
            IHmIDToObjectDictionary polygonIdToIsActiveMap = GetIsActiveForGivenElementTypes(project, scenarioId, polygonTypeIds);
            return polygonIdToIsActiveMap;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Link and Polygon are checked explicitly. Any other BasicElementShapeType value falls
        /// through to the node test, which accepts only the three listed point-like shapes.
        /// </summary>
        private static bool IsSameShape(DomainElementShapeType domainShapeType, BasicElementShapeType shapeType)
        {
            bool sameShape = false;
            if(shapeType == BasicElementShapeType.Link)
            {
                sameShape = (domainShapeType == DomainElementShapeType.Polyline);
            }
            else if(shapeType == BasicElementShapeType.Polygon)
            {
                sameShape = (domainShapeType == DomainElementShapeType.Polygon);
            }
            else
            {
                switch(domainShapeType)
                {
                    case DomainElementShapeType.Point:
                    case DomainElementShapeType.DirectedNode:
                    case DomainElementShapeType.ReferenceNode:
                        sameShape = true;
                        break;
                }
            }

            return sameShape;
        }

        /// <summary>
        /// It scans every domain element type of the data set type and keeps the IDs whose shape
        /// passes IsSameShape, in the collection's order.
        /// </summary>
        private static HmIDCollection GetElementTypeIDsOfGivenShape(IDomainProject project, BasicElementShapeType shapeType)
        {
            HmIDCollection elementTypeIDs = new HmIDCollection();

            DomainElementTypeCollection domainElementTypes = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);

            for(int i = 0; i < domainElementTypes.Count; i++)
            {
                IDomainElementType domainElementType = domainElementTypes[i];
                DomainElementShapeType domainShapeType = domainElementType.DomainElementShapeType();

                if(IsSameShape(domainShapeType, shapeType))
                {
                    elementTypeIDs.Add(domainElementType.Id);
                }
            }

            return elementTypeIDs;
        }

        /// <summary>
        /// It uses the same scan and shape test as GetElementTypeIDsOfGivenShape, but collects each
        /// matching type's Name into an untyped ArrayList.
        /// </summary>
        private static ArrayList GetElementTypeNamesOfGivenShape(IDomainProject project, BasicElementShapeType shapeType)
        {
            ArrayList elementTypeIDs = new ArrayList();

            DomainElementTypeCollection domainElementTypes = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);

            for(int i = 0; i < domainElementTypes.Count; i++)
            {
                IDomainElementType domainElementType = domainElementTypes[i];
                DomainElementShapeType domainShapeType = domainElementType.DomainElementShapeType();

                if(IsSameShape(domainShapeType, shapeType))
                {
                    elementTypeIDs.Add(domainElementType.Name);
                }
            }
            return elementTypeIDs;
        }

        /// <summary>
        /// The active-topology alternative ID is resolved once from the given scenario and used for
        /// every type in the list.
        /// </summary>
        private static IHmIDToObjectDictionary GetIsActiveForGivenElementTypes(IDomainProject project, int scenarioId, HmIDCollection elementTypeIds)
        {
            IScenario scenario = (IScenario)project.ScenarioManager.Element(scenarioId);
            int activeTopologyAlternativeId = scenario.AlternativeID((int)AlternativeSubType.ActiveTopology);
            IHmIDToObjectDictionary elementIdToIsActiveMap = new HmIDToObjectHashtable();

            for(int i = 0; i < elementTypeIds.Count; i++)
            {
                int elementTypeId = elementTypeIds[i];
                // For BaseValveElementManager and CirclePolygon types, no active flag is read.
                // Every element ID found in their ElementID field is mapped to true.
                if((elementTypeId == (int)DomainElementType.BaseValveElementManager) || 
                    (elementTypeId == (int)DomainElementType.CirclePolygon))
                {
                    IField field
                        = project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.Alternative, elementTypeId);

                    IHmIDToObjectDictionary fieldValues = (IHmIDToObjectDictionary)field.GetValues();
                    IHmIDToObjectDictionaryEnumerator fieldValuesEnumerator = fieldValues.GetEnumerator();

                    while(fieldValuesEnumerator.MoveNext())
                    {
                        elementIdToIsActiveMap[fieldValuesEnumerator.Int32Key] = true;
                    }
                }
                else
                {
                    // Other types read HMIActiveTopologyIsActive from the scenario's
                    // active-topology alternative. The values are stored as returned, so an
                    // element's flag follows that alternative rather than the base one.
                    IAlternativeField field
                        = (IAlternativeField)project.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)ModelingElementType.Alternative, elementTypeId, activeTopologyAlternativeId);

                    IHmIDToObjectDictionary fieldValues = (IHmIDToObjectDictionary)field.GetValues();
                    IHmIDToObjectDictionaryEnumerator fieldValuesEnumerator = fieldValues.GetEnumerator();

                    while(fieldValuesEnumerator.MoveNext())
                    {
                        elementIdToIsActiveMap[fieldValuesEnumerator.Int32Key] = fieldValuesEnumerator.Value;
                    }
                }
            }

            return elementIdToIsActiveMap;
        }
        #endregion
    }
}
