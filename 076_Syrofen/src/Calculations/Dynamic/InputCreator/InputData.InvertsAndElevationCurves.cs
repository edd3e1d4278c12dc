/*
 * Derives geometric and elevation inputs for a dynamic network calculation from the domain data
 * set held by NetworkInput. Catalog conduit irregular closed sections are read as elevation–width
 * curves in feet and reduced to an equivalent circular diameter by trapezoidal integration. Invert
 * lookups for conduits and natural channels first try the link's own start and stop nodes. Failing
 * that, they search outfalls, elements of the generic type id and pond outlet structures at either
 * end that point at the requested node, and throw when nothing matches. Pond and manhole surface
 * storage tables are read into parallel arrays, with pond values scaled by void space. Problems
 * are reported as notifications added to userNotificationList for scenarioId, and the calculation
 * carries on.
 */
#region Using Directives

using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using ManholeElement = Syrofen.Domain.ModelingObjects.Dynamic.ManholeElement;
using PondElement = Syrofen.Domain.ModelingObjects.Dynamic.PondElement;
using CatalogConduitElement = Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement;
using UnitConversionManager = Syrofen.Support.Units.UnitConversionManager;
using IUnitizedField = Syrofen.Domain.IUnitizedField;
using IDomainElementManager = Syrofen.Domain.IDomainElementManager;
using ValidationUtility = Syrofen.Garvivik.Validation.ValidationUtility;
using IField = Syrofen.Support.Support.IField;

#endregion

namespace Syrofen.Calculations.Dynamic.InputCreator
{

    public partial class InputData : IDisposable
    {   

        /// <summary>
        /// Element type id compared against GetDomainElementType results and passed to
        /// DomainDataSet.DomainElementManager. Elements of this type are read through named fields
        /// such as "BoundaryConditionType", "BoundaryElementType_ElementID",
        /// "Physical_UpstreamPondID" and "Physical_InvertElevation", not through the typed input
        /// helpers used for outfalls and ponds.
        /// </summary>
        private const int GenericElementTypeId = 800;

        /// <summary>
        /// Returns the diameter of a circle whose area equals the area enclosed by the catalog
        /// conduit's elevation–width curve for the given row. Example: elevations 0, 2, 4 with
        /// widths 0, 2, 0 give trapezoids of (0+2)*2/2 = 2 and (2+0)*2/2 = 2, a total area of 4,
        /// and a diameter of 2*sqrt(4/π) ≈ 2.257.
        /// </summary>
        public double GetCatalogConduitIrregularClosedSectionDiameter(int catalogConduitId, ICollectionFieldListManager cflm, int rowID)
        {
            double[] elevations;
            double[] widths;
            // The curve arrays come back in feet, so the area is in square feet and the diameter
            // in feet.
            GetCatalogConduitIrregularClosedSectionElevationWidthCurve(catalogConduitId, cflm, rowID, out elevations, out widths);            

            // With fewer than two points only a notification is raised and the method carries on.
            // An empty curve or a single point gives a flow area of zero and so a diameter of
            // zero.
            if ( elevations.Length  < 2 )
            {
                ConduitValidation.CreateIrregularClosedSectionNoElevWidthCurveNotification( scenarioId, catalogConduitId,userNotificationList, true);
            }
           
            // Curve validation runs whatever the point count and only adds notifications to
            // userNotificationList. It does not stop the computation.
            ConduitValidation.ValidateIrregularClosedSectionElevWidthCurve( scenarioId, catalogConduitId,elevations,widths,userNotificationList, true);
            double maxFlowArea = 0.0;
            // The first point seeds the running trapezoid. The empty-array guards keep the seeds
            // at zero, and the loop below then does not run.
            double lastWidth = widths.Length > 0 ? widths[0] : 0.0;
            double lastElevation = elevations.Length > 0 ? elevations[0] : 0.0;
            // widths is indexed with each elevation index, so the width array must be at least as
            // long as the elevation array.
            for ( int i=1; i < elevations.Length; i++)
            {
                double currentElevation = elevations[i];
                double deltaHeight = currentElevation - lastElevation;
                double currentWidth = widths[i];
                // Trapezoid rule: the mean of adjacent widths times the elevation step. Where
                // elevations decrease, the step is negative and area is subtracted.
                maxFlowArea += ( ( lastWidth + currentWidth ) * deltaHeight ) / 2.0;

                lastElevation = currentElevation;
                lastWidth = currentWidth;
            }
            
            // A net negative area, such as one from descending elevations with positive widths, is
            // replaced by 1.0 so the square root below gets a non-negative argument. An area of
            // exactly zero is kept and yields a diameter of zero.
            if ( maxFlowArea < 0.0 ) maxFlowArea = 1.0;

            // Equivalent-area diameter: A = πD²/4, so D = 2·sqrt(A/π).
            double diameter = 2.0 * Math.Sqrt( ( maxFlowArea / Math.PI ) ); 

            return diameter;
        }

        /// <summary>
        /// Reads the elevation and width columns of the row's "IrregClosedDepthWidthCurve" nested
        /// collection into two arrays. The row's field value must be an
        /// ICollectionFieldListManager. Otherwise the as-cast yields null and the following Field
        /// call throws.
        /// </summary>
        public void GetCatalogConduitIrregularClosedSectionElevationWidthCurve(int catalogConduitId,  ICollectionFieldListManager cflm, int rowID, out double[] elevations, out double[] widths)
        {
            CatalogConduitElement inputConduit =  NetworkInput.DomainDataSet.CatalogConduitElementManager.Element(catalogConduitId) as CatalogConduitElement;
            IField field = cflm.Field("IrregClosedDepthWidthCurve");
            ICollectionFieldListManager IrregClosedDepthWidthCurve = field.GetValue(rowID) as ICollectionFieldListManager;

            // Each column's working unit is set to feet before its values are read, which is what
            // puts the caller's area and diameter in feet.
            IField elevationField = IrregClosedDepthWidthCurve.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
            ((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; 
            IField widthField = IrregClosedDepthWidthCurve.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
            ((IUnitizedField)widthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; 

            // Both columns are read as dictionaries and converted to arrays by
            // ValidationUtility.GetValuesFromHashtable. The diameter calculation pairs the two
            // arrays by index.
            IDictionary elevationValues = elevationField.GetValues();
            IDictionary widthValues = widthField.GetValues();

            elevations = ValidationUtility.GetValuesFromHashtable( elevationValues );
            widths = ValidationUtility.GetValuesFromHashtable( widthValues );
        }

        /// <summary>
        /// Returns the invert elevation a conduit has at a node. Direct ends are checked first,
        /// stop before start, so a conduit whose two ends are the same node resolves as its stop
        /// end. Otherwise the node must be referenced by a boundary or pond outlet element sitting
        /// at one of the conduit's ends, and an exception is thrown when no such reference is
        /// found.
        /// </summary>
        public double GetConduitInvertAtNode( int conduitId , int nodeId)
        {
            // Table-section conduits take the node's own invert, skipping both the end rules and
            // the reference search below.
            if (NetworkInput.ConduitElementInput().ConduitShape( conduitId ) == ConduitShapeEnum.TableSectionShape)
            {
                return GetNodeInvert( nodeId );
            }

            int stopNodeId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(conduitId);

            // Downstream end. When the conduit is not set to take its invert from the node, its
            // own downstream invert is used. When it is, the node's invert is used unless the node
            // is a pond, in which case the conduit's downstream invert is still used.
            if (stopNodeId == nodeId)
            {   
                if (!NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(conduitId))
                    return NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(conduitId);

                DomainElementType dt = GetDomainElementType(nodeId);
                
                if (dt!=DomainElementType.PondElementManager)
                    return GetNodeInvert(nodeId);
                else 
                    return NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(conduitId);

            }

            int startNodeId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(conduitId);

            // Upstream end, mirroring the downstream rules with the set-to-upstream flag and the
            // upstream invert.
            if (startNodeId == nodeId)
            {
                if (!NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(conduitId))
                    return NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(conduitId);

                DomainElementType dt = GetDomainElementType(nodeId);
                if (dt!=DomainElementType.PondElementManager)
                    return GetNodeInvert(nodeId);
                else
                    return NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(conduitId);
            }

            // The node is not an end of the conduit. The checks below look for an element at an
            // end that refers to nodeId. Each check runs only while foundMatch is false, so the
            // first match fixes descendingInv. The order is: stop outfall, stop generic boundary,
            // start outfall, start generic boundary, start pond outlet, start generic pond
            // reference, stop pond outlet, stop generic pond reference.
            double descendingInv=0.0;
            bool foundMatch = false;
            // An outfall at the stop end counts only if it has the SpecifiedConstantNormalDepthBC
            // boundary condition and its boundary element id is nodeId.
            if (GetDomainElementType( stopNodeId) == DomainElementType.OutfallElementManager)
            {
                if (NetworkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    int outfallStopNodeId =  NetworkInput.OutfallElementInput().BoundaryElementType_ElementID( stopNodeId );
                    if (outfallStopNodeId == nodeId)
                    {
                        // With the set-to-downstream flag, the outfall's own invert is used (read
                        // for stopNodeId, not nodeId). Without it, the conduit's downstream invert
                        // is used.
                        if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(conduitId))
                            descendingInv = NetworkInput.GravityNodeInput().Physical_InvertElevation(stopNodeId);
                        else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(conduitId);
                        foundMatch = true;
                    }
                }
            }

            // This check is not guarded by foundMatch, but a stop node cannot be both an outfall
            // and the generic type, so it never overwrites a match found above.
            if (GetDomainElementType( stopNodeId) == (DomainElementType)GenericElementTypeId )
            {                  
                // The boundary condition field value is cast straight to the enum, so this field
                // must hold a value for the stop node.
                BoundaryConditionTypeEnum nodetype = (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(stopNodeId);
                if (nodetype == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    IDomainElementManager dom = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                    IField field = dom.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition" );
                    object boundaryNodeIdObj = field.GetValue(stopNodeId);
                    // A missing or non-integer boundary element id skips this case rather than
                    // throwing.
                    if (boundaryNodeIdObj != null && boundaryNodeIdObj is int)
                    {
                        int boundaryNodeId = (int) boundaryNodeIdObj;
                        if (boundaryNodeId == nodeId)
                        {
                            // The invert comes from the generic element's
                            // "Physical_InvertElevation" field, read as a double through
                            // IUnitizedField.
                            if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(conduitId))
                            {
                                IUnitizedField invert = (IUnitizedField) dom.DomainElementField("Physical_InvertElevation", "Physical" );
                                descendingInv = invert.GetDoubleValue(stopNodeId);

                            }
                            else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(conduitId);
                            foundMatch = true;
                        }
                    }
                }
            }


            // Same outfall rule applied to the start end, using the set-to-upstream flag and the
            // upstream invert.
            if (!foundMatch)
                if (GetDomainElementType(startNodeId) == DomainElementType.OutfallElementManager )
                {
                    if (NetworkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        int outfallStartNodeId =  NetworkInput.OutfallElementInput().BoundaryElementType_ElementID( startNodeId );
                        if (outfallStartNodeId == nodeId)
                        {
                            if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(conduitId))
                                descendingInv = NetworkInput.GravityNodeInput().Physical_InvertElevation(startNodeId);
                            else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(conduitId);
                            foundMatch = true;
                        }
                    }
                }


            // Generic boundary element at the start end. Its invert is read with a direct double
            // cast of the field value.
            if (!foundMatch)
                if (GetDomainElementType( startNodeId)  == (DomainElementType)GenericElementTypeId )
                {            
                    BoundaryConditionTypeEnum nodetype = (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(startNodeId);
                    if (nodetype == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        IDomainElementManager dom = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                        IField field = dom.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition" );
                        object boundaryNodeIdObj = field.GetValue(startNodeId);
                        if (boundaryNodeIdObj != null && boundaryNodeIdObj is int)
                        {
                            int boundaryNodeId = (int) boundaryNodeIdObj;
                            if (boundaryNodeId == nodeId)
                            {
                                if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(conduitId))
                                {
                                    descendingInv = (double) dom.DomainElementField("Physical_InvertElevation", "Physical" ).GetValue(startNodeId);
                                }
                                else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(conduitId);
                                foundMatch = true;
                            }
                        }
                    }
                }


            // A pond outlet structure at the start end matches when its upstream pond is nodeId.
            // The conduit's upstream invert is then used regardless of the set-to-upstream flag.
            if (!foundMatch)
                if (GetDomainElementType(startNodeId)  == DomainElementType.PondElementManager )
                {
                    int outaltPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(startNodeId);
                    if (outaltPondId == nodeId)
                    {
                        descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(conduitId);
                        foundMatch = true;
                    }
                }

            // A generic-type start node matches when its "Physical_UpstreamPondID" equals nodeId.
            // The upstream invert is then read by conduitId from the conduit element manager's
            // field.
            if (!foundMatch)
                if (GetDomainElementType(startNodeId) == (DomainElementType)GenericElementTypeId)
                {
                    IDomainElementManager domManager = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                    IField field = domManager.DomainElementField("Physical_UpstreamPondID", "Physical" );
                    object value = field.GetValue(startNodeId);
                    if (value != null && value is int)
                    {
                        int upstreamPondId = (int) value;
                        if (upstreamPondId == nodeId)
                        {
                            IUnitizedField ifiel = (IUnitizedField) NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_UpstreamInvert", "Physical" );
                            descendingInv = ifiel.GetDoubleValue(conduitId);
                            foundMatch = true;
                        }
                    }
                }

            // Same pond outlet test at the stop end, giving the conduit's downstream invert.
            if (!foundMatch)
                if (GetDomainElementType(stopNodeId) == DomainElementType.PondElementManager )
                {
                    int outaltPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(stopNodeId);
                    if (outaltPondId == nodeId)
                    {
                        descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(conduitId);
                        foundMatch = true;
                    }
                }


            // A generic-type stop node matches when it references nodeId as its upstream pond. A
            // missing or non-integer id skips the case.
            if (!foundMatch)
                if (GetDomainElementType(stopNodeId) == (DomainElementType)GenericElementTypeId )
                {
                    IDomainElementManager domManager = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                    IField field = domManager.DomainElementField("Physical_UpstreamPondID", "Physical" );
                    object value = field.GetValue(stopNodeId);
                    if (value != null && value is int)
                    {
                        int upstreamPondId = (int) value;
                        if (upstreamPondId == nodeId)
                        {
                            descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(conduitId);
                            foundMatch = true;
                        }
                    }
                }


            // Reaching the throw means nodeId is neither an end of the conduit nor referenced by
            // any element at an end.
            if (foundMatch)
                return descendingInv;
            else  //this condition is for outfall null
                throw new Exception("Calculation : InputData::GetConduitInvertAtNode : NodeId is not connected to the conduit and the downstream and upsteam nodes of the conduit don't reference the node.");
        }


        /// <summary>
        /// Returns a natural channel's invert at a node, using the same end rules and reference
        /// search as the conduit version, with two differences. Cross-section and generic-type
        /// nodes at an end supply their own invert. An end node of an unsupported type only adds a
        /// notification, then falls through to the start-end check and the reference search.
        /// </summary>
        public double GetNaturalChannelInvertAtNode(int channelId, int nodeId )
        {
            int stopNodeId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(channelId);

            if (stopNodeId == nodeId)
            {
                // Cross-section and generic-type end nodes return
                // GetInvertOfChannelCrossSectionNode, before the set-to-downstream flag is
                // consulted.
                if (GetDomainElementType( nodeId )== DomainElementType.CrossSectionElement || GetDomainElementType( nodeId ) == (DomainElementType)GenericElementTypeId ) 
                {
                    return GetInvertOfChannelCrossSectionNode(nodeId);
                }

                // Without the set-to-downstream flag, the channel's stored downstream invert is
                // used.
                if (!NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(channelId))
                    return NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(channelId);

                // Only general structures, manholes, outfalls and multi-structure manholes supply
                // a node invert here. Any other type, including a pond, gets the "invert not set"
                // notification with the "StopTitleCase" text, and execution continues below.
                DomainElementType dt = GetDomainElementType(nodeId);

                if (dt==DomainElementType.GeneralStructure)
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else if (dt==DomainElementType.ManholeElementManager)
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else if(dt == DomainElementType.OutfallElementManager )
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else if(dt == DomainElementType.MultiStructureManholeElement )
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else
                {
                    string name = Syrofen.Support.Support.TextManager.Current["StopTitleCase"];
                    LinkValidation.CreateLinkInvertNotSetNotification( scenarioId, channelId, name, userNotificationList, true );
                }
            }

            // This is also reached after the stop-end notification above. If the end node is still
            // unresolved, the reference search below decides the result or throws.
            int startNodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(channelId);
            if (startNodeId == nodeId)
            {
                // Same start-end rules as for the stop end, using the set-to-upstream flag, the
                // upstream invert and the "StartTitleCase" text.
                if (GetDomainElementType( nodeId)  == DomainElementType.CrossSectionElement || ( int ) GetDomainElementType( nodeId ) == GenericElementTypeId )
                {
                    return GetInvertOfChannelCrossSectionNode(nodeId);
                }
                if (!NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(channelId))
                    return NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(channelId);

                DomainElementType dt = GetDomainElementType(nodeId);
                if (dt==DomainElementType.GeneralStructure)
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else if (dt==DomainElementType.ManholeElementManager)
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else if(dt == DomainElementType.OutfallElementManager)
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else if(dt == DomainElementType.MultiStructureManholeElement)
                    return NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                else
                {
                    string name = Syrofen.Support.Support.TextManager.Current["StartTitleCase"];
                    LinkValidation.CreateLinkInvertNotSetNotification(scenarioId, channelId, name, userNotificationList, true);
                }
            }

            // Reference search in the same order as the conduit version. Each step runs only while
            // foundMatch is false.
            double descendingInv=0.0;
            bool foundMatch = false;

            // A stop-end outfall matches if it has SpecifiedConstantNormalDepthBC and its boundary
            // element id is nodeId.
            if (GetDomainElementType( stopNodeId) == DomainElementType.OutfallElementManager)
            {
                if (NetworkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    int outfallStopNodeId =  NetworkInput.OutfallElementInput().BoundaryElementType_ElementID( stopNodeId );
                    if (outfallStopNodeId == nodeId)
                    {
                        if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(channelId))
                        {
                            descendingInv = NetworkInput.GravityNodeInput().Physical_InvertElevation(stopNodeId);
                        }
                        else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(channelId);
                        foundMatch = true;
                    }
                }
            }

            // Cannot overwrite an outfall match found above, since the stop node has a single
            // element type.
            if (GetDomainElementType( stopNodeId )== (DomainElementType)GenericElementTypeId )
            {                  
                BoundaryConditionTypeEnum nodetype = (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(stopNodeId);
                if (nodetype == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    IDomainElementManager dom = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                    IField field = dom.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition" );
                    object boundaryNodeIdObj = field.GetValue(stopNodeId);
                    if (boundaryNodeIdObj != null && boundaryNodeIdObj is int)
                    {
                        int boundaryNodeId = (int) boundaryNodeIdObj;
                        if (boundaryNodeId == nodeId)
                        {
                            if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(channelId))
                            {
                                descendingInv = (double) dom.DomainElementField("Physical_InvertElevation", "Physical" ).GetValue(stopNodeId);
                            }
                            else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(channelId);
                            foundMatch = true;
                        }
                    }
                }
            }


            if (!foundMatch)
                if (GetDomainElementType( startNodeId) == DomainElementType.OutfallElementManager )
                {
                    if (NetworkInput.OutfallElementInput().BoundaryConditionType( startNodeId ) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        int outfallStartNodeId =  NetworkInput.OutfallElementInput().BoundaryElementType_ElementID( startNodeId );
                        if (outfallStartNodeId == nodeId)
                        {
                            if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(channelId))
                                descendingInv = NetworkInput.GravityNodeInput().Physical_InvertElevation(startNodeId);
                            else descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(channelId);
                            foundMatch = true;
                        }
                    }
                }


            if (!foundMatch)
                if (GetDomainElementType( startNodeId) == (DomainElementType)GenericElementTypeId )
                {            
                    BoundaryConditionTypeEnum nodetype = (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(startNodeId);
                    if (nodetype == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        IDomainElementManager dom = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                        IField field = dom.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition" );
                        object boundaryNodeIdObj = field.GetValue(startNodeId);
                        if (boundaryNodeIdObj != null && boundaryNodeIdObj is int)
                        {
                            int boundaryNodeId = (int) boundaryNodeIdObj;
                            if (boundaryNodeId == nodeId)
                            {
                                // With the set-to-upstream flag, the generic element's invert is
                                // read by direct cast. Without it, the channel's upstream invert
                                // is read from the channel element manager's field.
                                if (NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(channelId))
                                {
                                    descendingInv = (double) dom.DomainElementField("Physical_InvertElevation", "Physical" ).GetValue(startNodeId);
                                }
                                else
                                {
                                    IUnitizedField ifiel = ( IUnitizedField ) NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).DomainElementField("Physical_UpstreamInvert", "Physical" );
                                    descendingInv = ifiel.GetDoubleValue(channelId);
                                }
                                foundMatch = true;
                            }
                        }
                    }
                }


            // A pond outlet at the start end whose upstream pond is nodeId gives the channel's
            // upstream invert.
            if (!foundMatch)
                if (GetDomainElementType(startNodeId) == DomainElementType.PondElementManager )
                {
                    int outaltPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(startNodeId);
                    if (outaltPondId == nodeId)
                    {
                        descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_UpstreamInvert(channelId);
                        foundMatch = true;
                    }
                }

            if (!foundMatch)
                if (GetDomainElementType(startNodeId) == (DomainElementType)GenericElementTypeId )
                {
                    IDomainElementManager domManager = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                    IField field = domManager.DomainElementField("Physical_UpstreamPondID", "Physical" );
                    object value = field.GetValue(startNodeId);
                    // A missing or non-integer pond id leaves upstreamPondId at 0, and that 0 is
                    // still compared with nodeId.
                    int upstreamPondId = 0;
                    if (value != null && value is int)
                    {
                        upstreamPondId = (int) value;
                    }
                    if (upstreamPondId == nodeId)
                    {
                        IUnitizedField ifiel = ( IUnitizedField ) NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).DomainElementField("Physical_UpstreamInvert", "Physical" );
                        descendingInv = ifiel.GetDoubleValue(channelId);
                        foundMatch = true;
                    }
                }


            // A pond outlet at the stop end whose upstream pond is nodeId gives the channel's
            // downstream invert.
            if (!foundMatch)
                if (GetDomainElementType(stopNodeId) == DomainElementType.PondElementManager )
                {
                    int outaltPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(stopNodeId);
                    if (outaltPondId == nodeId)
                    {
                        descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(channelId);
                        foundMatch = true;
                    }
                }


            // Same generic pond reference test at the stop end, with the same 0 default for a
            // missing id.
            if (!foundMatch)
                if (GetDomainElementType(stopNodeId) == (DomainElementType)GenericElementTypeId )
                {
                    IDomainElementManager domManager = NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId );
                    IField field = domManager.DomainElementField("Physical_UpstreamPondID", "Physical" );
                    object value = field.GetValue(stopNodeId);

                    int upstreamPondId = 0;
                    if (value != null && value is int)
                    {
                        upstreamPondId = (int) value;
                    }
                    if (upstreamPondId == nodeId)
                    {
                        descendingInv = NetworkInput.PhysicalLinkElementInput().Physical_DownstreamInvert(channelId);
                        foundMatch = true;
                    }
                }

            // The exception text names GetChannelInvertAtNode rather than this method's name.
            if (foundMatch)
                return descendingInv;
            else  //this condition is for outfall null
                throw new Exception("Calculation : InputData::GetChannelInvertAtNode : NodeId is not connected to the channel and the downstream and upsteam nodes of the channel don't reference the node.");
        }  

        /// <summary>
        /// Decides whether a link whose UI ends differ from the parser's downstream node is
        /// explained by a SpecifiedConstantNormalDepthBC outfall or generic boundary element at one
        /// of its ends. Returns false when the parser node is one of the ends, true when either end
        /// is such an element, and throws otherwise. The element's referenced node id is not
        /// compared with parserDownStreamNodeId.
        /// </summary>
        public bool LinkConnectToOutfallReferencingOtherNode(int linkId, int parserDownStreamNodeId)
        {
            // The link id's element type selects the topology input. Any type other than a channel
            // is read as a conduit.
            if (GetDomainElementType(linkId) == DomainElementType.ChannelElementManager )
            {
                int stopNodeId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(linkId);
                if (stopNodeId == parserDownStreamNodeId) return false;

                int startNodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(linkId);
                if (startNodeId == parserDownStreamNodeId) return false;

                // Checks run stop before start and outfall before generic type. The first hit
                // returns true.
                if (GetDomainElementType( stopNodeId) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    return true;
                }

                if (GetDomainElementType(startNodeId) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    return true;
                }

                // For the generic type, the boundary condition field is cast straight to the enum,
                // so it must hold a value for that node.
                if (GetDomainElementType( stopNodeId ) == (DomainElementType)GenericElementTypeId && (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(stopNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    return true;
                }

                if (GetDomainElementType( startNodeId) == (DomainElementType)GenericElementTypeId && (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(startNodeId) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                {
                    return true;
                }

                throw new Exception("InputData::LinkConnectOutfallReferencingOtherNode : DownStream node of the link in network parser is not consistent with nodes on UI and the the nodes in UI don't have outfall node referencing other node.");

            }



            // Conduit branch, with the same rules and check order as the channel branch above.
            int stopNodeId2 = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(linkId);
            if (stopNodeId2 == parserDownStreamNodeId) return false;
            else
            {
                int startNodeId2 = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(linkId);
                if (startNodeId2 == parserDownStreamNodeId) return false;
                else
                {
                    if (GetDomainElementType( stopNodeId2) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(stopNodeId2) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        return true;
                    }
                    else if (GetDomainElementType(startNodeId2) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(startNodeId2) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        return true;
                    }
                    else if (GetDomainElementType( stopNodeId2 ) == (DomainElementType)GenericElementTypeId && (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(stopNodeId2) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        return true;
                    }
                    else if (GetDomainElementType( startNodeId2) == (DomainElementType)GenericElementTypeId && (BoundaryConditionTypeEnum) NetworkInput.DomainDataSet.DomainElementManager( GenericElementTypeId ).DomainElementField("BoundaryConditionType", "BoundaryCondition" ).GetValue(startNodeId2) == BoundaryConditionTypeEnum.SpecifiedConstantNormalDepthBC)
                    {
                        return true;
                    }
                    else throw new Exception("InputData::LinkConnectOutfallReferencingOtherNode : DownStream node of the link in network parser is not consistent with nodes in UI and the the nodes in UI don't have outfall node referencing other node.");
                }
            }    
        }

        /// <summary>
        /// Reads a pond's elevation–area table into arrays in feet and square feet, scaling each
        /// area by its row's void space percentage. Fewer than two rows only adds a notification.
        /// The method still returns arrays of that length, which may be empty.
        /// </summary>
        public void GetPondElevationAreaData(int pondNodeId, out double [] elevations, out double [] areas)
        {
            PondElement pond = NetworkInput.DomainDataSet.PondElementManager.Element(pondNodeId) as PondElement;
            ICollectionFieldListManager cflm = pond.ElevationAreaListItem;
            int len = cflm.Count;
            if ( len < 2 )
            {
                PondValidation.CreateNoPondElevationAreaCurveNotification( scenarioId, pondNodeId, this, userNotificationList, numericFormatterMap, true);
            }
            // Both arrays are sized from the row count, so the loop below fills every slot.
            double[] tempElevations = new double[len] ;
            double[] tempAreas = new double[len];

            IField elevationField = cflm.Field("ElevationAreaListItem_PondElevation" );
            ((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; 

            IField areaField = cflm.Field("ElevationAreaListItem_PondArea");
            ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet; 

            // Void space has no working unit set and is read as a percentage.
            IField voidSpaceField = cflm.Field("ElevationAreaListItem_VoidSpace");

            for ( int i = 0; i < len; i++)
            {
                // The void space value must be boxed as a double, or the direct cast throws.
                double cumulativeVoidSpace = (double) voidSpaceField.GetValue(i);
                // Per-row validation runs only when validateDetailData is set. The scaling below
                // applies either way.
                if (validateDetailData)
                {   PondValidation.ValidateElevationAreaVoidSpace( scenarioId, pondNodeId, cumulativeVoidSpace, this, userNotificationList, numericFormatterMap, true );
                }
                
                // Converts percent to a fraction, using 1 for values of 100.001 and above.
                // Example: 40 gives 0.4, so an area of 1000 sq ft becomes 400. A value of 150
                // gives 1.0 and leaves the area unchanged. Values between 100 and 100.001 pass
                // through as slightly above 1.
                double percentVoidSpace =  ( cumulativeVoidSpace < 100.001 ) ? ( cumulativeVoidSpace / 100.0 ) : 1.0;
                
                tempElevations[i] = (double) elevationField.GetValue(i);
                tempAreas[i] = (double) areaField.GetValue(i) * percentVoidSpace;
            }
            elevations = tempElevations;
            areas = tempAreas;
        }


        /// <summary>
        /// Same as the elevation–area reader, but for the pond's elevation–volume table. Volumes
        /// are in cubic feet and scaled by void space.
        /// </summary>
        public void GetPondElevationVolumeData(int pondNodeId, out double [] elevations, out double [] volumes)
        {
            PondElement pond = NetworkInput.DomainDataSet.PondElementManager.Element(pondNodeId) as PondElement;
            ICollectionFieldListManager cflm = pond.ElevationVolumeListItem;
            int len = cflm.Count;
            if ( len < 2 )
            {
                PondValidation.CreateNoPondElevationVolumeCurveNotification( scenarioId, pondNodeId, this, userNotificationList, numericFormatterMap, true);
            }
            double[] tempElevations = new double[len] ;
            double[] tempVols = new double[len];

            IField elevationField = cflm.Field("ElevationVolumeListItem_PondElevation" );
            ((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet; 

            IField volumeField = cflm.Field("ElevationVolumeListItem_PondVolume");
            ((IUnitizedField)volumeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeet; 

            IField voidSpaceField = cflm.Field("ElevationVolumeListItem_VoidSpace");

            for ( int i = 0; i < len; i++)
            {
                double cumulativeVoidSpace = (double) voidSpaceField.GetValue(i);

                if (validateDetailData)
                {   PondValidation.ValidateElevationVolumeVoidSpace( scenarioId, pondNodeId, cumulativeVoidSpace, this, userNotificationList, numericFormatterMap, true );
                }

                // Same conversion as for areas: 40 turns a volume of 5000 cu ft into 2000, and
                // values of 100.001 and above leave the volume unchanged.
                double percentVoidSpace =  ( cumulativeVoidSpace < 100.001 ) ? ( cumulativeVoidSpace / 100.0 ) : 1.0;
                
                tempElevations[i] = (double) elevationField.GetValue(i);
                tempVols[i] = (double) volumeField.GetValue(i) * percentVoidSpace;
            }
            elevations = tempElevations;
            volumes = tempVols;
        }

        /// <summary>
        /// Reads a manhole's surface storage curve according to its surface storage type. The first
        /// output holds elevations only in name. The constant-area case fills it with 0 and 100,
        /// and the depth–area case returns depths in feet.
        /// </summary>
        public void GetManholeSurfaceElevationAreaData(int manholeNodeId, out double [] elevations, out double [] areas)
        {
            elevations = null;
            areas = null;

            // There is no default branch, so any other storage type leaves both outputs null as
            // set above.
            switch (NetworkInput.GravityStructureInput().SurfaceStorageType( manholeNodeId ))
            {
                // A constant area becomes a two-point flat curve, with the same area at 0 and at
                // 100.
                case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
                    elevations = new double[2];
                    areas = new double[2];
                    double constantArea = NetworkInput.GravityStructureInput().SurfaceConstantAreaType_SurfaceConstantArea( manholeNodeId );

                    // This size check only adds a notification. The area value used below is not
                    // changed.
                    SurfaceStorageValidation.ValidateIfConstantPondedAreaIsTooLarge( scenarioId, constantArea, manholeNodeId, this, userNotificationList, numericFormatterMap, true );

                    elevations[0] = 0.0;
                    elevations[1] = 100.0;
                    areas[0] = constantArea;
                    areas[1] = constantArea;
                    break;

                // Depth–area table read from the manhole element, in feet and square feet.
                case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
                    ManholeElement manEle = NetworkInput.DomainDataSet.ManholeElementManager.Element( manholeNodeId ) as ManholeElement;

                    ICollectionFieldListManager cflm = manEle.SurfaceDepthAreaList;
                    int len = cflm.Count;

                    // The curve check only reports problems. An empty table still yields empty
                    // arrays.
                    SurfaceStorageValidation.ValidateIfThereIsCurve( scenarioId, cflm, manholeNodeId, this, userNotificationList, numericFormatterMap, true );

                    double[] depths = new double[len] ;
                    double[] areaArray = new double[len];

                    IField depthField = cflm.Field("SurfaceDepthAreaList_Depth" );
                    ((IUnitizedField)depthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                    IField areaField = cflm.Field("SurfaceDepthAreaList_Area");
                    ((IUnitizedField)areaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

                    for ( int i = 0; i < len; i++)
                    {
                        depths[i] = (double) depthField.GetValue(i);
                        areaArray[i] =  (double) areaField.GetValue(i) ;
                    }
                    elevations = depths;
                    areas = areaArray;
                    break;
            }

        }

    }
}
