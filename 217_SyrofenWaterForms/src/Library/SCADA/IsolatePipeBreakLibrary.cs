/*
 * Chooses the node at which leakage from a broken pipe is modeled. GetLeakageNodeId reads the
 * broken pipe and the break offset from a pipe break collection row and locates the break on the
 * pipe's geometry. It then decides between the pipe's start and stop nodes using IsFireFlowNode,
 * IsValve and the operable isolation valves returned by GetISOValveIDs. The result is -1 when no
 * rule picks a node.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Library.SCADA
{
    /// <summary>
    /// Library of utility method that
    /// are used to isolate pipe breaks and help 
    /// calculate size of leakage hydrants that
    /// mimic broken pipes.
    /// </summary>
    public static class IsolatePipeBreakLibrary
    {
        #region Methods

        /// <summary>
        /// Locates the node at which the
        /// water leakage due to the pipe break is modeled.
        /// </summary>
        public static int GetLeakageNodeId(IDomainDataSet domainDataSet, ICollectionFieldListManager cflm, int rowId) {
            // A missing or empty collection gives -1 before any field is looked up.
            if( cflm == null || cflm.Count == 0 )
                return -1;

            IField geomField = domainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IField startNodeField = domainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField endNodeField = domainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            // The broken pipe ID is read through a ReferenceField wrapped around the collection's
            // edit field and then cast to int.
            IField brokenPipeIdField = new ReferenceField(cflm.Field("PipeBreakCollection_BrokenPipeID") as IEditField);
            IField distanceField = cflm.Field("PipeBreakCollection_OffsetDistanceFromStartNode");

            int brokenPipeId = (int)brokenPipeIdField.GetValue(rowId);
            GeometryPoint[] points = (GeometryPoint[])geomField.GetValue(brokenPipeId);
            double distance = (double)distanceField.GetValue(rowId);
            // The break point pt is found at the offset distance along the pipe geometry; grnStart
            // and grnEnd then give its distance measured from each end, and the comparisons below
            // use those distances.
            GeometryReferenceNode grn = new GeometryReferenceNode(distance, 0, false, true);
            GeometryPoint pt = GeometryLibraryEx.GetReferenceNodeGeometry(points, grn);
            GeometryReferenceNode grnStart = GeometryLibraryEx.GetGeometryReferenceNode(points, pt, true);
            GeometryReferenceNode grnEnd = GeometryLibraryEx.GetGeometryReferenceNode(points, pt, false);

            int nodeRt = -1;

            int nodeIdStart = (int)startNodeField.GetValue(brokenPipeId);
            int nodeIdEnd = (int)endNodeField.GetValue(brokenPipeId);

            // Only isolation valves that reference this pipe and are operable count here.
            HmIDCollection valveRef = GetISOValveIDs(domainDataSet, brokenPipeId);

            // When both end nodes are fire-flow types, no valve means the nearer end wins, with a
            // tie going to the start node. Exactly one valve decides by its position, and two or
            // more valves leave the result at -1.
            if( IsFireFlowNode(domainDataSet, nodeIdStart) && IsFireFlowNode(domainDataSet, nodeIdEnd) ) {

                //check to see if the valve set is empty and just take the nearest node
                if( valveRef.Count == 0 ) {

                    //pick the node this is nearest to
                    if( grnStart.DistanceFromRefPoint <= grnEnd.DistanceFromRefPoint ) {
                        nodeRt = nodeIdStart;
                    } else {
                        nodeRt = nodeIdEnd;
                    }

                } else {
                    //the valve reference is not empty check to see if it has any valves
                    IUnitizedField vuf = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry", "PressureIsolationValve") as IUnitizedField;
                    IField isRefStartPoint = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeIsRefStartPoint", "HmiDataSetGeometry", "PressureIsolationValve");
                    IField isLeft = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeIsLeft", "HmiDataSetGeometry", "PressureIsolationValve");
                    IUnitizedField vufOffsetDistance = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeOffsetDistance", "HmiDataSetGeometry", "PressureIsolationValve") as IUnitizedField;

                    //pick the node this is nearest to
                    if( valveRef.Count == 1 ) {
                        double valveDistance = vuf.GetDoubleValue(valveRef[0]);
                        bool valveIsRef = (bool)isRefStartPoint.GetValue(valveRef[0]);
                        bool valveIsLeft = (bool)isLeft.GetValue(valveRef[0]);
                        double valveOffsetDistance = vufOffsetDistance.GetDoubleValue(valveRef[0]);

                        //if the distance from the reference point is great pick the end node
                        if( valveIsRef ? grnStart.DistanceFromRefPoint >= valveDistance : grnEnd.DistanceFromRefPoint <= valveDistance ) {
                            // The end node is chosen when the break lies past the valve. For a
                            // valve measured from the start point at 30, a break 40 from the start
                            // picks the end node. For a valve measured the other way at 30, a
                            // break 20 from the end also picks the end node.
                            nodeRt = nodeIdEnd;
                        } else {
                            nodeRt = nodeIdStart;
                        }
                    }

                }

            } else if( IsFireFlowNode(domainDataSet, nodeIdStart) && !IsFireFlowNode(domainDataSet, nodeIdEnd) ) {
                // The start node is the default here. It changes only when there is exactly one
                // valve and the end node is one of the control valve types in IsValve, and then
                // the same position test as above decides.
                nodeRt = nodeIdStart;

                if( valveRef.Count == 1 && IsValve(domainDataSet, nodeIdEnd) ) {
                    IUnitizedField vuf = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry", "PressureIsolationValve") as IUnitizedField;
                    IField isRefStartPoint = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeIsRefStartPoint", "HmiDataSetGeometry", "PressureIsolationValve");
                    double targetRef = vuf.GetDoubleValue(valveRef[0]);
                    bool valveIsRef = (bool)isRefStartPoint.GetValue(valveRef[0]);

                    //if the distance from the reference point is great pick the end node
                    if( valveIsRef ? grnStart.DistanceFromRefPoint >= targetRef : grnEnd.DistanceFromRefPoint <= targetRef ) {
                        nodeRt = nodeIdEnd;
                    } else {//otherwise the start node
                        nodeRt = nodeIdStart;
                    }
                }
            } else if( IsFireFlowNode(domainDataSet, nodeIdEnd) && !IsFireFlowNode(domainDataSet, nodeIdStart) ) {
                // Mirror of the previous branch: the end node is the default, and it is re-decided
                // only with exactly one valve and a control valve at the start node.
                nodeRt = nodeIdEnd;

                if( valveRef.Count == 1 && IsValve(domainDataSet, nodeIdStart) ) {
                    IUnitizedField vuf = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeDistanceFromEndPoint", "HmiDataSetGeometry", "PressureIsolationValve") as IUnitizedField;
                    IField isRefStartPoint = domainDataSet.FieldManager.DomainElementField("HMIGeometryReferenceNodeIsRefStartPoint", "HmiDataSetGeometry", "PressureIsolationValve");
                    double targetRef = vuf.GetDoubleValue(valveRef[0]);
                    bool valveIsRef = (bool)isRefStartPoint.GetValue(valveRef[0]);

                    //if the distance from the reference point is great pick the end node
                    if( valveIsRef ? grnStart.DistanceFromRefPoint >= targetRef : grnEnd.DistanceFromRefPoint <= targetRef ) {
                        nodeRt = nodeIdEnd;
                    } else {//otherwise the start node
                        nodeRt = nodeIdStart;
                    }
                }
            }

            // This is still -1 when neither end node is a fire-flow type, or when both are and
            // more than one valve references the pipe.
            return nodeRt;
        }

        /// <summary>
        /// True for the six control valve types listed; isolation valves and every other element
        /// type return false.
        /// </summary>
        private static bool IsValve(IDomainDataSet domainDataSet, int nodeId) {
            int type = domainDataSet.DomainElementTypeID(nodeId);
            DomainElementType detype = (DomainElementType)type;
            switch( detype ) 
            {
                case DomainElementType.GPVElementManager:
                case DomainElementType.FCVElementManager:
                case DomainElementType.TCVElementManager:
                case DomainElementType.PRVElementManager:
                case DomainElementType.PSVElementManager:
                case DomainElementType.PBVElementManager:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Selects the IDs of pressure isolation valves whose reference link equals the broken pipe
        /// and whose operable flag is true, using an empty sort.
        /// </summary>
        private static HmIDCollection GetISOValveIDs(IDomainDataSet domainDataSet, int brokenPipeId) {
            IDomainElementManager dem = domainDataSet.DomainElementManager((int)DomainElementType.PressureIsolationValveElementManager);

            IField referenceValve = dem.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            IField operableState = dem.DomainElementField("Physical_IsOperable", "Physical");

            FilterContextCollection filterFCC = new FilterContextCollection();
            filterFCC.Add(referenceValve, ComparisonOperator.EqualTo, brokenPipeId);
            filterFCC.Add(operableState, ComparisonOperator.EqualTo, true);

            try {
                // The IDs are copied into a new collection before the using block disposes the
                // delayed one. Any exception, including a failed cast or query, falls through to
                // an empty collection, which GetLeakageNodeId treats as no valves.
                using( IHmIDDelayedCollection idc = dem.SelectElementIDs(new SortContextCollection(), filterFCC) ) {
                    return new HmIDCollection((HmIDCollection)idc);
                }
            } catch {
            }

            return new HmIDCollection();
        }

        /// <summary>
        /// Hydrant flow, hydrant and plant flow elements are the three types counted as fire-flow
        /// nodes.
        /// </summary>
        private static bool IsFireFlowNode(IDomainDataSet domainDataSet, int nodeId) {
            int nodeType = domainDataSet.DomainElementTypeID(nodeId);
            return nodeType == (int)DomainElementType.HydrantFlow ||
                   nodeType == (int)DomainElementType.IdahoHydrantElementManager ||
                   nodeType == (int)DomainElementType.PlantFlow;
        }

        #endregion Methods
    }
}
