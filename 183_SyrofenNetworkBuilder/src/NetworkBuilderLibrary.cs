/*
 * Classifies how a headwall connects to the network and returns a HeadwallNetworkConnectionType as
 * an int. It reads the headwall's upstream pond and boundary condition. It then queries the base
 * link manager for links that start at the headwall and links that stop at it, and checks whether
 * any of each is active. Those two flags, together with whether the headwall sits next to an
 * active pond, choose the result. Anything that is not an existing headwall yields
 * InvalidConnection.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
namespace Syrofen.NetworkBuilder
{
    /// <summary>
    /// NetworkBuilderLibrary.
    /// </summary>
    public static class NetworkBuilderLibrary
    {
        /// <summary>
        /// Returns the IDs of elements of manager whose field equals val, with no sort order.
        /// Callers dispose the returned collection through using.
        /// </summary>
        private static IHmIDDelayedCollection GetElementIDsForFieldValue(
            IField field,
            object val,
            IDomainElementManager manager)
        {
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(field, ComparisonOperator.EqualTo, val);
            SortContextCollection sort = new SortContextCollection();
            IHmIDDelayedCollection boundaryLinks
                        = manager.SelectElementIDs(sort, filters);
            return boundaryLinks;
        }
        
        /// <summary>
        /// GetHeadwallNetworkConnectionType
        /// </summary>
        /// <param name="domainDataSet">IDomainDataSet</param>
        /// <param name="elementID">int</param>
        /// <param name="scenarioID">int</param>
        /// <returns>int</returns>
        public static int GetHeadwallNetworkConnectionType(
                    IDomainDataSet domainDataSet,
                    int elementID,
                    int scenarioID)
        {
            IScenario scenario = ((IScenario)(domainDataSet.ScenarioManager.Element(scenarioID)));
            IDomainElementManager headwallManager = domainDataSet.DomainElementManager(((int)(DomainElementType.Headwall)));
            IDomainElementManager topologyManager = domainDataSet.DomainElementManager(((int)(DomainElementType.BaseLinkElementManager)));
            IField startNodeField = topologyManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeField = topologyManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            IField pondIdField = headwallManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            IField boundaryTypeField = headwallManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
            IField boundaryConditionTypeField = headwallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            IDomainElementManager catchmentManager = domainDataSet.DomainElementManager(((int)(DomainElementType.CatchmentElementManager)));
            IField outflowNodeField = catchmentManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
            bool isNextToPond = false;
            // Only a positive ID of an existing headwall is classified. Anything else falls
            // through to the final InvalidConnection.
            if (((elementID > 0) 
                        && (domainDataSet.Exists(elementID) 
                        && (domainDataSet.DomainElementTypeID(elementID) 
                        == ((int)(DomainElementType.Headwall)))))) {
                object pondIdObj = pondIdField.GetValue(elementID);
                int pondId = 0;
                // A missing or non-integer pond reference leaves pondId at 0, which counts as no
                // pond.
                if ((!(pondIdObj == null) && (pondIdObj is int))) {
                    pondId = ((int)(pondIdObj));
                }
                
                DomainElementBoundaryConditionTypes boundaryConditionType = ((DomainElementBoundaryConditionTypes)(boundaryConditionTypeField.GetValue(elementID)));
                // The headwall counts as next to a pond only when that pond exists and its active
                // topology flag is true.
                if (((pondId > 0) 
                            && (domainDataSet.Exists(pondId)))) {
                    IDomainElementManager pondManager = domainDataSet.DomainElementManager(domainDataSet.DomainElementTypeID(pondId));
                    IField isActiveField = pondManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    if (((bool)(isActiveField.GetValue(pondId)))) {
                        isNextToPond = true;
                    }
                }
                
                // A BoundaryElement condition decides the result before any link is examined.
                if ((boundaryConditionType == DomainElementBoundaryConditionTypes.BoundaryElement)) {
                    return ((int)(HeadwallNetworkConnectionType.Outlet));
                }
                IDomainElementManager startTopologyManager = domainDataSet.DomainElementManager(((int)(DomainElementType.BaseLinkElementManager)));
                IField startIsActiveField = startTopologyManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                bool isStartTopolocyActive = false;
                // These are the links whose start node is the headwall. The IDs are copied to an
                // array before the collection is disposed.
                using (IHmIDDelayedCollection startTopologyLinks = GetElementIDsForFieldValue(startNodeField, elementID, topologyManager)) {
                    int[] startTopologys = new int[startTopologyLinks.Count];
                    startTopologyLinks.CopyTo(startTopologys, 0);
                    foreach (int topologyId in startTopologys) {
                        if (((bool)(startIsActiveField.GetValue(topologyId)))) {
                            isStartTopolocyActive = true;
                            break;
                        }
                    }
                }
                
                bool isStopTopolocyActive = false;
                using (IHmIDDelayedCollection stopTopologyLinks = GetElementIDsForFieldValue(stopNodeField, elementID, topologyManager)) {
                    int[] stopTopologys = new int[stopTopologyLinks.Count];
                    stopTopologyLinks.CopyTo(stopTopologys, 0);
                    foreach (int topologyId in stopTopologys) {
                        // Reads the same base link active field as the start loop, so it covers
                        // any link type.
                        if (((bool)(startIsActiveField.GetValue(topologyId)))) {
                            isStopTopolocyActive = true;
                            break;
                        }
                    }
                }
                
                // Let S mean an active link starts here, T mean an active link stops here, and P
                // mean next to an active pond. The branches give Inlet for S and T, PondInlet for
                // S without T or P, and PondOutlet for P without T. Every other combination gives
                // InvalidConnection. Example: no active links and an active pond reach the final
                // checks and give PondOutlet.
                if (isStartTopolocyActive) {
                    if (isStopTopolocyActive) {
                        return ((int)(HeadwallNetworkConnectionType.Inlet));
                    }
                    else {
                        if (!isNextToPond) {
                            return ((int)(HeadwallNetworkConnectionType.PondInlet));
                        }
                    }
                }
                else {
                    if (!isStopTopolocyActive) {
                        if (!isNextToPond) {
                            return ((int)(HeadwallNetworkConnectionType.InvalidConnection));
                        }
                    }
                }
                
                if (((isNextToPond && isStopTopolocyActive) 
                            && !isStartTopolocyActive)) {
                    return ((int)(HeadwallNetworkConnectionType.InvalidConnection));
                }
                else {
                    if (isNextToPond) {
                        return ((int)(HeadwallNetworkConnectionType.PondOutlet));
                    }
                }
                
                return ((int)(HeadwallNetworkConnectionType.InvalidConnection));
            }
            return ((int)(HeadwallNetworkConnectionType.InvalidConnection));
        }
    }
    
    /// <summary>
    /// GetHeadwallNetworkConnectionType returns the first five values as ints, and the Zendadex
    /// builder casts a headwall result field value back to this enum, so renumbering changes how
    /// those values are read.
    /// </summary>
    public enum HeadwallNetworkConnectionType
    {
        PondInlet = 0,
        
        PondOutlet = 2,
        
        Inlet = 3,
        
        Outlet = 1,
        
        InvalidConnection = 4,
        // The headwall boundary kinds 097's sewer readers name.
        Free = 97001, JunctionOrOutlet = 97002, FreeOutfallElement = 97003, StageBasedOutletElement = 97004
    }
}
