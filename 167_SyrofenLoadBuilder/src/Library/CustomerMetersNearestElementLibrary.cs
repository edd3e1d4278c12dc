/*
 * Builds the filter delegates that a CustomerMeterNearestLinkEngine uses to decide which
 * customer-meter nodes, pipe links and link end nodes take part in a nearest-link search. Each
 * public method reads the field value maps it needs from the domain data set up front and captures
 * them in anonymous delegates that it hands to the engine's Set...Validation methods. The engine
 * then calls those delegates with element IDs. SetCustomerMetersValidation also fills the engine's
 * ConnectedCustomerMeterDataList with meters already joined by a lateral, and counts rejected
 * meters on an optional CustomerNearestPipe.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using System.Collections;
using Syrofen.LoadBuilder.Domain;

namespace Syrofen.LoadBuilder.Library
{
    public static class CustomerMetersNearestElementLibrary
    {
        /// <summary>
        /// Registers the node filter for customer meters. The delegate accepts a node only when
        /// three things hold: it is present and true in the active map; it is not already assigned
        /// to an existing element when ProcessUnassignedCustomerOnly is set; and it is not the end
        /// node of any lateral. A meter at a lateral end is always rejected, but first it is
        /// recorded as connected data when the far end qualifies.
        /// </summary>
        public static void SetCustomerMetersValidation(CustomerMeterNearestLinkEngine retVal, IDomainDataSet domainDataSet, 
            bool ProcessUnassignedCustomerOnly, CustomerNearestPipe customerNearestPipe)
        {
            IDomainElementManager customerMeterDEM = domainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
            IField associatedElementField = customerMeterDEM.DomainElementField("Demand_AssociatedElement", "Demand");
            IField customerMetersIsActiveField = customerMeterDEM.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            // Both maps are indexed by nodeId inside the delegate, so they are read once here
            // rather than on every call.
            IDictionary customerMetersIsActiveMap = customerMetersIsActiveField.GetValues();
            IDictionary associatedElementMap = associatedElementField.GetValues();
            
            IDomainElementManager lateralDEM = domainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager);            
            IField startNodeIDField = lateralDEM.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeIDField = lateralDEM.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            
            IDictionary startNodeLateralMap = startNodeIDField.GetValues();
            IDictionary stopNodeLateralMap = stopNodeIDField.GetValues();

            // Inverts the lateral start and stop maps into node ID to lateral ID, so one lookup
            // shows whether a meter ends a lateral. When a node ends several laterals, the last
            // one enumerated wins, and stop-node entries overwrite start-node entries.
            IDictionaryEnumerator endLateralMapEnumerator = startNodeLateralMap.GetEnumerator();
            IDictionary<int, int> validNodeIDs = new Dictionary<int, int>(); //NodeID, LateralID
            while (endLateralMapEnumerator.MoveNext())
            {             
                validNodeIDs[(int)endLateralMapEnumerator.Value] = (int)endLateralMapEnumerator.Key;      
            }

            endLateralMapEnumerator = stopNodeLateralMap.GetEnumerator();
            while (endLateralMapEnumerator.MoveNext())
            {
                validNodeIDs[(int)endLateralMapEnumerator.Value] = (int)endLateralMapEnumerator.Key;        
            }

            IDomainElementManager TapDEM = domainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
            IField tapReferenceLinkField = TapDEM.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            IDictionary tapAssociatedElementMap = tapReferenceLinkField.GetValues();

            IDictionary<int, bool> validEndNodeTypeIds = GetValidEndNodeTypeIds();

            retVal.SetNodeLayerValidation(delegate(int nodeId)
            {
                // A node that is missing from the active map, or marked inactive, is rejected
                // before the counter below, so inactive meters are never counted as unprocessed.
                if (!customerMetersIsActiveMap.Contains(nodeId))
                {
                    return false;
                }
                bool isActive = (bool)customerMetersIsActiveMap[nodeId];

                if (!isActive)
                {
                    return false;
                }

                bool isValid = true;

                // With ProcessUnassignedCustomerOnly set, a meter whose associated element is an
                // int ID naming an element that still exists is treated as already assigned and
                // rejected; a non-int value, or an ID whose element no longer exists, lets it
                // through.
                if (ProcessUnassignedCustomerOnly)
                {
                    bool isInt = associatedElementMap[nodeId] is int;
                    if (isInt && domainDataSet.Exists((int)(associatedElementMap[nodeId])))
                    {
                        isValid = false;
                    }
                }
                if (isValid && validNodeIDs.ContainsKey(nodeId))
                {
                    int validateLatId = validNodeIDs[nodeId];
                    int firstNodeId, secondNodeId;

                    firstNodeId = (int)startNodeLateralMap[validateLatId];
                    secondNodeId = (int)stopNodeLateralMap[validateLatId];
                    // Picks the lateral's other end: for lateral 7 running from node 10 to node
                    // 20, meter 20 gives compareNodeId 10 and meter 10 gives 20.
                    int compareNodeId = firstNodeId == nodeId ? secondNodeId : firstNodeId;

                    int lastConnectedNodeTypeId = domainDataSet.DomainElementTypeID(compareNodeId);
                    // Type ID 26 takes the tap path: the far node's reference link, read from the
                    // tap map, must be an int naming an existing element, otherwise no record is
                    // added.
                    if (lastConnectedNodeTypeId == 26)
                    {
                        object connectedLinkId = tapAssociatedElementMap[compareNodeId];
                        int validLinkId = 0;
                        if (connectedLinkId is int)
                        {
                            int linkId = (int)connectedLinkId;
                            if (domainDataSet.Exists(linkId))
                            {
                                validLinkId = linkId; 
                            }
                        }
                        if (validLinkId == 0)
                        {
                            isValid = false;
                        }
                        else
                        {
                            retVal.ConnectedCustomerMeterDataList.Add(new ConnectedCustomerMetersDataWithTap(nodeId, validLinkId, compareNodeId));
                        }
                    }
                    else if (validEndNodeTypeIds.ContainsKey(lastConnectedNodeTypeId))
                    {
                        // Any other far-end type is recorded only when it is a key of
                        // GetValidEndNodeTypeIds; types not listed add nothing.
                        retVal.ConnectedCustomerMeterDataList.Add(new ConnectedCustomerMetersDataWithDemandNode(nodeId, compareNodeId));
                    }
                    // Every meter at a lateral end fails the filter here, whichever branch above
                    // ran and whether or not a record was added.
                    isValid = false;
                }

                // Counts each rejected active meter on the optional CustomerNearestPipe; when it
                // is null, nothing is counted.
                if (!isValid && customerNearestPipe != null)
                {
                    customerNearestPipe.UnprocessedCustomerCount++;
                }
                return isValid;
            });
        }    

        /// <summary>
        /// Registers two link filters. The first accepts a link when either end node is a key of
        /// the map the engine passes in. The second accepts a pipe that is active and has at least
        /// one end node whose element type is in validNodeElementTypeIDs.
        /// </summary>
        public static void SetLinkLayerValidation(CustomerMeterNearestLinkEngine retVal, IDomainDataSet domainDataSet, HmIDCollection validNodeElementTypeIDs)
        {
            IDomainElementManager pipeDEM = domainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);

            IField pipeIsActiveField = pipeDEM.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField startNodeIdField = pipeDEM.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeIdField = pipeDEM.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

            IDictionary pipesIsActiveMap = pipeIsActiveField.GetValues();
            IDictionary startNodeIdMap = startNodeIdField.GetValues();
            IDictionary stopNodeIdMap = stopNodeIdField.GetValues();

            // Copies the ID collection into a dictionary once, so each delegate call does a hash
            // lookup; duplicate IDs collapse to one key.
            IDictionary<int, bool> dicValidNodesElementTypeIDs = new Dictionary<int, bool>();
            for (int i = 0; i < validNodeElementTypeIDs.Count; i++)
            {
                dicValidNodesElementTypeIDs[validNodeElementTypeIDs[i]] = true;
            }

            retVal.SetLinksWithNodesLayerValidation(delegate(int linkId, IDictionary<int, bool> validLinksNodeIDsMap)
            {
                int startNodeId = (int)startNodeIdMap[linkId];
                int stopNodeId = (int)stopNodeIdMap[linkId];

                return validLinksNodeIDsMap.ContainsKey(startNodeId) ||
                    validLinksNodeIDsMap.ContainsKey(stopNodeId);
            });

            retVal.SetLinkLayerValidation(delegate(int linkId)
            {
                if (!pipesIsActiveMap.Contains(linkId))
                {
                    return false;
                }

                bool isActive = (bool)pipesIsActiveMap[linkId];

                if (!isActive)
                {
                    return false;
                }

                int startNodeId = (int)startNodeIdMap[linkId];
                int stopNodeId = (int)stopNodeIdMap[linkId];

                int startNodeElementTypeID = domainDataSet.DomainElementTypeID(startNodeId);
                int stopNodeElementTypeID = domainDataSet.DomainElementTypeID(stopNodeId);

                // Either end is enough: for a pipe joining a node of type A to a node of type B,
                // listing only A or only B accepts it.
                return dicValidNodesElementTypeIDs.ContainsKey(startNodeElementTypeID) ||
                    dicValidNodesElementTypeIDs.ContainsKey(stopNodeElementTypeID);
            }
            );

        }

        /// <summary>
        /// Registers the end-node filter: a node passes only if it exists in the data set and its
        /// own element type's IsActive value is true.
        /// </summary>
        public static void SetLinkNodesValidation(CustomerMeterNearestLinkEngine retVal, IDomainDataSet domainDataSet)
        {
            // Maps each element type ID to that type's IsActive value map. It is filled lazily on
            // the first node of each type and captured by the delegate, so each type's field is
            // read once for this registration.
            IDictionary<int, IDictionary> domainElementTypeIDToIsActiveFieldMap = new Dictionary<int, IDictionary>();
            retVal.SetLinksNodeLayerValidation(delegate(int nodeId)
            {
                if (!domainDataSet.Exists(nodeId))
                {
                    return false;
                }
                int domainElementTypeID = domainDataSet.DomainElementTypeID(nodeId);
                IDictionary isActiveFieldMap = null;
                if (!domainElementTypeIDToIsActiveFieldMap.ContainsKey(domainElementTypeID))
                {
                    IDomainElementManager domainElementManager = domainDataSet.DomainElementManager(domainElementTypeID);
                    IField isActiveField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    domainElementTypeIDToIsActiveFieldMap[domainElementTypeID] = isActiveField.GetValues();
                }
                isActiveFieldMap = domainElementTypeIDToIsActiveFieldMap[domainElementTypeID];
                bool isActive = (bool)isActiveFieldMap[nodeId];
                return isActive;
            }
            );
        }

        /// <summary>
        /// Builds a new set of far-end element type IDs that earn a demand-node record; callers
        /// test only the keys, and the true values carry nothing.
        /// </summary>
        private static IDictionary<int, bool> GetValidEndNodeTypeIds()
        {
            IDictionary<int, bool> validEndNodeTypeIDs = new Dictionary<int, bool>();
            validEndNodeTypeIDs[53] = true;
            validEndNodeTypeIDs[55] = true;
            validEndNodeTypeIDs[52] = true;
            validEndNodeTypeIDs[54] = true;
            validEndNodeTypeIDs[308] = true;

            return validEndNodeTypeIDs;
        }
    }
}
