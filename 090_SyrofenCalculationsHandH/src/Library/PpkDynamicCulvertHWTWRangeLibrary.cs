/*
 * Works out the lowest and highest water-surface elevations to use as headwater and tailwater
 * ranges for a conduit treated as a culvert. The headwater comes from the conduit's start node and
 * the tailwater from its stop node. Each public entry point looks up that node's element type and
 * hands it to a per-type helper, which reads elevations, depths or rating tables from the domain
 * data set. Outfall nodes may follow a reference to another element or fall back to the conduit's
 * own inverts. Separate helpers pick a step size for the range and widen the tailwater range out
 * to multiples of that step. The class keeps no state of its own, and every output starts as NaN
 * and stays NaN when a node type or data layout is not handled.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HandH.Library
{
    public static class PpkDynamicCulvertHWTWRangeLibrary
    {
        /// <summary>
        /// Tailwater range from the conduit's stop node. A stop node ID of 0, or one not present in
        /// the data set, returns with both values NaN. Manholes, catch basins, cross-section nodes,
        /// headwalls, outfalls, ponds and junction chambers each have their own branch. Any other
        /// element type leaves both values NaN.
        /// </summary>
        public static void GetTailwaterFromConduitAsCulvert(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            if (topology.StopNodeID == 0 || !domainDataSet.Exists(topology.StopNodeID))
            {
                return;
            }
            // The element type ID is cast straight to DomainElementType so that the switch can
            // route the node to the helper that knows its fields.
            DomainElementType parentType = (DomainElementType)domainDataSet.DomainElementTypeID(topology.StopNodeID);
            switch (parentType)
            {
                case DomainElementType.ManholeElementManager:
                    {
                        GetMinMaxFromManhole(domainDataSet, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.CatchBasinElementManager:
                    {
                        GetMinMaxFromCatchbasin(domainDataSet, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.CrossSectionNodeElementManager:
                    {
                        GetMinMaxFromCrossSectionNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.Headwall:
                    {
                        GetMinMaxFromHeadwallNode(domainDataSet, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.OutfallElementManager:
                    {
                        // The whole topology goes to the outfall helper because a free or normal
                        // outfall takes its range from the conduit's inverts rather than from the
                        // outfall itself.
                        GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.PondElementManager:
                    {
                        // A pond at the stop node is handled by the shared headwater/tailwater
                        // range library, not by this class's own pond helper.
                        PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange(domainDataSet, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.JunctionChamberElementManager:
                    {
                        GetMinMaxFromJunctionChamber(domainDataSet, topology.StopNodeID, out minimum, out maximum);
                        break;
                    }
            }
        }

        /// <summary>
        /// Headwater range from the conduit's start node. It uses the same early NaN return and the
        /// same dispatch as the tailwater method. The cases handled are manhole, catch basin,
        /// cross-section node, headwall, outfall and pond. A junction chamber, or any other type,
        /// at the start node leaves both values NaN.
        /// </summary>
        public static void GetHeadwaterFromConduitAsCulvert(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            if (topology.StartNodeID == 0 || !domainDataSet.Exists(topology.StartNodeID))
            {
                return;
            }
            DomainElementType parentType = (DomainElementType)domainDataSet.DomainElementTypeID(topology.StartNodeID);
            switch (parentType)
            {
                case DomainElementType.ManholeElementManager:
                    {
                        GetMinMaxFromManhole(domainDataSet, topology.StartNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.CatchBasinElementManager:
                    {
                        GetMinMaxFromCatchbasin(domainDataSet, topology.StartNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.CrossSectionNodeElementManager:
                    {
                        GetMinMaxFromCrossSectionNode(domainDataSet, topology.StartNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.Headwall:
                    {
                        GetMinMaxFromHeadwallNode(domainDataSet, topology.StartNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.OutfallElementManager:
                    {
                        GetMinMaxFromOutfallNode(domainDataSet, topology, topology.StartNodeID, out minimum, out maximum);
                        break;
                    }
                case DomainElementType.PondElementManager:
                    {
                        PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange(domainDataSet, topology.StartNodeID, out minimum, out maximum);
                        break;
                    }
            }
        }

        public static double AdjustTailwaterIncrement(double minimum, double maximum)
        {
            // Uses a limit of 11, so the increment returned lets fewer than 11 whole steps fit
            // between minimum and maximum.
            return AdjustTailwaterIncrement(minimum, maximum, 11);
        }

        /// <summary>
        /// Finds the smallest step, tried in 0.1 stages from 0.5 upward, for which fewer than
        /// aintLimit whole steps fit in the range. The do-while always adds at least once, so the
        /// smallest result is 0.5. For example, with min 100, max 110 and limit 11: 0.5 gives 20
        /// steps, 0.6 gives 16, 0.7 gives 14, 0.8 gives 12 and 0.9 gives 11. About 1.0 gives 10,
        /// which is under 11 and is returned. A zero or negative range stops at 0.5. The steps are
        /// summed in double arithmetic, so results are near, not exactly, tenths.
        /// </summary>
        public static double AdjustTailwaterIncrement(double minimum, double maximum, int aintLimit)
        {
            int count = 0;
            double increment = 0.4;
            double critIncrement = 0.10;
            do
            {
                // Look for round number
                increment = increment + critIncrement;
                // Floor counts only whole steps, so a partial step left at the top of the range
                // does not count toward the limit.
                count = (int)Math.Floor((maximum - minimum) / increment);
            } while (count >= aintLimit);
            return increment;
        }

        public static double AdjustHeadwaterIncrement(double minimum, double maximum)
        {
            return AdjustHeadwaterIncrement(minimum, maximum, 11);
        }

        /// <summary>
        /// Works exactly like the tailwater version: it starts at 0.4, adds 0.1 before each test
        /// and stops once floor((max - min) / increment) falls below aintLimit. With min 0, max 3
        /// and the default limit 11, it returns 0.5, because 3 / 0.5 = 6 steps.
        /// </summary>
        public static double AdjustHeadwaterIncrement(double minimum, double maximum, int aintLimit)
        {
            int count = 0;
            double increment = 0.4;
            double critIncrement = 0.10;
            do
            {
                // Look for round number
                increment = increment + critIncrement;
                count = (int)Math.Floor((maximum - minimum) / increment);
            } while (count >= aintLimit);
            return increment;
        }

        public static void RoundoffHeadwater(ref double minimum, ref double maximum, ref double increment)
        {
        }

        /// <summary>
        /// Widens the range outward to multiples of the increment. The minimum moves down only when
        /// it is not already a multiple, and the maximum moves up likewise. The increment itself is
        /// left as given. For example, with increment 0.5, a minimum of 101.3 becomes 101.0 and a
        /// maximum of 108.2 becomes 108.5, while 101.0 and 108.5 would stay unchanged.
        /// </summary>
        public static void RoundoffTailwater(ref double minimum, ref double maximum, ref double increment)
        {
            if (!IsStandard(minimum, increment))
            {
                double l_Elevation = minimum;
                double l_newElevation = NextElevationDown(l_Elevation, increment);
                minimum = l_newElevation;
            }

            if (!IsStandard(maximum, increment))
            {
                double l_Elevation = maximum;
                double l_newElevation = NextElevationUp(l_Elevation, increment);
                maximum = l_newElevation;
            }
        }

        /// <summary>
        /// Pond range chosen by the pond's volume definition type read from the Physical field
        /// group. Elevation–area and elevation–volume tables give their lowest and highest
        /// elevations. A pipe volume gives the invert span plus pipe height, and a volume function
        /// or the default volumetric type gives invert to invert plus maximum depth. Schematic,
        /// hydrograph and unlisted types leave both values NaN.
        /// </summary>
        private static void GetHeadwaterRangeImpl(IDomainDataSet domainDataSet, PpkDynamicFieldAccessorFromPond pondFieldAccessor, int elementID, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;

            IField pondTypeField = pondFieldAccessor.GetField("VolumeType", "Physical");
            VolumeTypeEnum currentVolumeType = (VolumeTypeEnum)pondTypeField.GetValue(elementID);
            switch (currentVolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    GetElevationAreaMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;

                case VolumeTypeEnum.ElevationVolumeType:
                    GetElevationVolumeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;

                case VolumeTypeEnum.PipeVolumeType:
                    GetPipeMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;

                case VolumeTypeEnum.VolumeFunctionType:
                case VolumeTypeEnum.DefaultVolumetric:
                    GetVolumeFunctionMinMax(pondFieldAccessor, elementID, out minimum, out maximum);
                    break;

                case VolumeTypeEnum.PondSchematic:
                case VolumeTypeEnum.Hydrograph:
                case VolumeTypeEnum.ExpansionSchematicHydrograph:
                default:
                    break;
            }
        }

        /// <summary>
        /// Both values need a table of at least two rows, or both come back as NaN. The row IDs are
        /// selected sorted ascending by pond elevation with no filter, so the first ID holds the
        /// lowest elevation and the last ID the highest, whatever order the rows were entered in.
        /// The ID collection is released once both values are read.
        /// </summary>
        private static void GetElevationAreaMinMax(PpkDynamicFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            IField elevationAreaField = pondFieldAccessor.GetField("ElevationAreaListItem", "Physical");
            ICollectionFieldListManager ListItemManager = elevationAreaField.GetValue(pondID) as ICollectionFieldListManager;

            if (ListItemManager.Count < 2)
            {
                minimum = double.NaN;
                maximum = double.NaN;
                return;
            }

            IUnitizedField itemField = (ListItemManager.Field("ElevationAreaListItem_PondElevation") as IUnitizedField);
            SortContextCollection sortContexts = new SortContextCollection();
            sortContexts.Add(itemField, SortOrder.Ascending);

            HmIDCollection elementIDs = (HmIDCollection)(ListItemManager as ISelectableManager).SelectElementIDs(sortContexts, new FilterContextCollection());
            minimum = itemField.GetDoubleValue(elementIDs[0]);
            maximum = itemField.GetDoubleValue(elementIDs[elementIDs.Count - 1]);
            DisposeLibrary.SafeDispose(ref elementIDs);
        }

        /// <summary>
        /// Same method as the elevation–area table, applied to the elevation–volume rows: fewer
        /// than two rows gives NaN, and otherwise the lowest and highest pond elevation after an
        /// ascending sort are returned.
        /// </summary>
        private static void GetElevationVolumeMinMax(PpkDynamicFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            IField elevationVolumeField = pondFieldAccessor.GetField("ElevationVolumeListItem", "Physical");
            ICollectionFieldListManager ListItemManager = elevationVolumeField.GetValue(pondID) as ICollectionFieldListManager;

            if (ListItemManager.Count < 2)
            {
                minimum = double.NaN;
                maximum = double.NaN;
                return;
            }

            IUnitizedField itemField = (ListItemManager.Field("ElevationVolumeListItem_PondElevation") as IUnitizedField);
            SortContextCollection sortContexts = new SortContextCollection();
            sortContexts.Add(itemField, SortOrder.Ascending);

            HmIDCollection elementIDs = (HmIDCollection)(ListItemManager as ISelectableManager).SelectElementIDs(sortContexts, new FilterContextCollection());
            minimum = itemField.GetDoubleValue(elementIDs[0]);
            maximum = itemField.GetDoubleValue(elementIDs[elementIDs.Count - 1]);
            DisposeLibrary.SafeDispose(ref elementIDs);
        }

        /// <summary>
        /// The minimum is the pond invert and the maximum is that invert plus the maximum depth. An
        /// invert of 120 and a depth of 3 give 120 to 123. Both fields are read in whatever working
        /// unit they already carry.
        /// </summary>
        private static void GetVolumeFunctionMinMax(PpkDynamicFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            IUnitizedField volumeElevationField = pondFieldAccessor.GetField("VolumeFunctionType_PondInvertElevation", "Physical") as IUnitizedField;
            IUnitizedField maxDepthField = pondFieldAccessor.GetField("VolumeFunctionType_PondMaxDepth", "Physical") as IUnitizedField;

            minimum = volumeElevationField.GetDoubleValue(pondID);
            maximum = maxDepthField.GetDoubleValue(pondID) + minimum;
        }

        /// <summary>
        /// Treats the pond as a sloped pipe: the minimum is the downstream invert and the maximum
        /// is the upstream invert plus the pipe's vertical height at that end.
        /// </summary>
        private static void GetPipeMinMax(PpkDynamicFieldAccessorFromPond pondFieldAccessor, int pondID, out double minimum, out double maximum)
        {
            IUnitizedField upstreamInvertField = pondFieldAccessor.GetField("PipeVolumeType_UpstreamInvert", "Physical") as IUnitizedField;
            IUnitizedField pipeDiameterField = pondFieldAccessor.GetField("PipeVolumeType_PipeDiameter", "Physical") as IUnitizedField;
            IUnitizedField downstreamInvertField = pondFieldAccessor.GetField("PipeVolumeType_DownstreamInvert", "Physical") as IUnitizedField;
            IUnitizedField lengthField = pondFieldAccessor.GetField("PipeVolumeType_Length", "Physical") as IUnitizedField;

            // All four fields are set to meters before reading so that inverts, diameter and
            // length share one unit in the geometry below.
            upstreamInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            pipeDiameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            downstreamInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            lengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            double elevationDiff = upstreamInvertField.GetDoubleValue(pondID) - downstreamInvertField.GetDoubleValue(pondID);
            // The horizontal run comes from Pythagoras, with the pipe length as the slope
            // distance. For example, a length of 5 and an invert drop of 1 give sqrt(25 - 1) ≈
            // 4.899.
            double aDiff = Math.Sqrt(Math.Pow(lengthField.GetDoubleValue(pondID), 2) - Math.Pow(elevationDiff, 2));

            double dx = 0;
            // A run of zero within 1e-6 means the pipe is vertical, so the grade cannot be formed
            // and no height is added above the upstream invert.
            if (MathLibrary.EqualsWithinAbsoluteTolerance(aDiff, 0.0, 1.0e-6))
            {
                dx = 0;
            }
            else
            {
                double grade2 = elevationDiff / aDiff;
                // dx = D / sqrt(1 + grade²), which is the diameter times the cosine of the slope
                // angle. With D = 1 and grade = 1 / 4.899 ≈ 0.204, dx ≈ 0.980. With inverts of 10
                // and 9, that gives a range of 9 to about 10.98.
                dx = Math.Sqrt(Math.Pow(pipeDiameterField.GetDoubleValue(pondID), 2) / (1 + Math.Pow(grade2, 2)));
            }
            minimum = downstreamInvertField.GetDoubleValue(pondID);
            maximum = upstreamInvertField.GetDoubleValue(pondID) + dx;
        }

        private static void GetOutfallMinMax(IDomainDataSet domainDataSet, int elementID, out double minimum, out double maximum)
        {
            IDomainElementManager outfallManager = domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            IField boundaryConditionField = outfallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            minimum = double.NaN;
            maximum = double.NaN;
            BoundaryConditionTypeEnum boundaryCondition = (BoundaryConditionTypeEnum)boundaryConditionField.GetValue(elementID);
            switch (boundaryCondition)
            {
                case BoundaryConditionTypeEnum.TimeElevationType:
                    GetTimeElevationMinMax(outfallManager, elementID, out minimum, out maximum);
                    break;

                case BoundaryConditionTypeEnum.ElevationFlowCurveType:
                    GetElevationFlowCurveMinMax(outfallManager, elementID, out minimum, out maximum);
                    break;
            }
        }

        private static void GetTimeElevationMinMax(IDomainElementManager outfallManager, int elementID, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;

            IField timeElevationListItem = outfallManager.DomainElementField("TimeElevationCurve", "BoundaryCondition");
            ICollectionFieldListManager ListItemManager = (ICollectionFieldListManager)timeElevationListItem.GetValue(elementID);
            IField itemField = ListItemManager.Field("TimeElevationCurve_TideElevation");

            SortContextCollection sortContexts = new SortContextCollection();
            sortContexts.Add(itemField, SortOrder.Ascending);
            HmIDCollection elementIDs = (HmIDCollection)(ListItemManager as ISelectableManager).SelectElementIDs(sortContexts, new FilterContextCollection());
            
            try
            {
                if (elementIDs.Count > 0)
                {
                    minimum = (itemField as IUnitizedField).GetDoubleValue(elementIDs[0]);
                    maximum = (itemField as IUnitizedField).GetDoubleValue(elementIDs[elementIDs.Count - 1]);
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref elementIDs);
            }
        }

        /// <summary>
        /// Range of an outfall's elevation–flow rating curve. The rows are sorted ascending by
        /// outlet elevation, and the first and last rows give the minimum and maximum. An empty
        /// curve leaves both values NaN. The finally block releases the ID collection even if
        /// reading a value throws.
        /// </summary>
        private static void GetElevationFlowCurveMinMax(IDomainElementManager outfallManager, int elementID, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;

            IField elevationFlowCurveListItem = outfallManager.DomainElementField("ElevationFlowCurveList", "BoundaryCondition");
            ICollectionFieldListManager ListItemManager = (ICollectionFieldListManager)elevationFlowCurveListItem.GetValue(elementID);
            IUnitizedField itemField = (ListItemManager.Field("ElevationFlowCurveList_OutletElevation") as IUnitizedField);

            SortContextCollection sortContexts = new SortContextCollection();
            sortContexts.Add(itemField, SortOrder.Ascending);
            HmIDCollection elementIDs = (HmIDCollection)(ListItemManager as ISelectableManager).SelectElementIDs(sortContexts, new FilterContextCollection());

            try
            {
                if (elementIDs.Count > 0)
                {
                    minimum = itemField.GetDoubleValue(elementIDs[0]);
                    maximum = itemField.GetDoubleValue(elementIDs[elementIDs.Count - 1]);
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref elementIDs);
            }
        }

        /// <summary>
        /// Outfall range by boundary condition type. nodeId chooses whose boundary data is read.
        /// The free and normal cases, however, read the topology's own stop and start nodes.
        /// Boundary condition types not listed below leave both values NaN.
        /// </summary>
        private static void GetMinMaxFromOutfallNode(IDomainDataSet domainDataSet, IOutletStructureTopologyData topology, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            IField boundaryConditionField = domainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
            BoundaryConditionTypeEnum boundaryCondition = (BoundaryConditionTypeEnum)boundaryConditionField.GetValue(nodeId);

            switch (boundaryCondition)
            {
                // A boundary-element outfall borrows the range of the element it references. A
                // parent ID of 0 or below, or one that is missing from the data set, leaves NaN.
                // Catch basins, cross-section nodes, manholes and ponds are followed, and any
                // other referenced type also leaves NaN.
                case BoundaryConditionTypeEnum.BoundaryElementType:
                    ReferenceField boundaryConditionElement = new ReferenceField(domainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as IEditField);
                    int parentID = (int)boundaryConditionElement.GetValue(nodeId);

                    if (parentID > 0 && domainDataSet.Exists(parentID))
                    {
                        DomainElementType parentType = (DomainElementType)domainDataSet.DomainElementTypeID(parentID);
                        switch (parentType)
                        {
                            case DomainElementType.CatchBasinElementManager:
                                GetMinMaxFromCatchbasin(domainDataSet, parentID, out minimum, out maximum);
                                break;
                            case DomainElementType.CrossSectionNodeElementManager:
                                GetMinMaxFromCrossSectionNode(domainDataSet, parentID, out minimum, out maximum);
                                break;
                            case DomainElementType.ManholeElementManager:
                                GetMinMaxFromManhole(domainDataSet, parentID, out minimum, out maximum);
                                break;
                            case DomainElementType.PondElementManager:
                                // A new pond field accessor is built for each call, and the pond
                                // is read through this class's own volume-type dispatch.
                                GetHeadwaterRangeImpl(domainDataSet, new PpkDynamicFieldAccessorFromPond(domainDataSet), parentID, out minimum, out maximum);
                                break;
                        }
                    }
                    break;
                case BoundaryConditionTypeEnum.ElevationFlowCurveType:
                    GetElevationFlowCurveMinMax(domainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager), nodeId, out minimum, out maximum);
                    break;
                case BoundaryConditionTypeEnum.FreeOutfallType:
                case BoundaryConditionTypeEnum.BoundaryNormalType:
                    // For free and normal outfalls the range is taken from the conduit itself: the
                    // downstream invert at the stop node is the minimum, and the upstream invert
                    // at the start node is the maximum.
                    minimum = GetDownstreamInvertFromNode(domainDataSet, topology.LinkId, topology.StopNodeID);
                    maximum = GetUpstreamInvertFromNode(domainDataSet, topology.LinkId, topology.StartNodeID);
                    break;

                case BoundaryConditionTypeEnum.TimeElevationType:
                    // Time–elevation boundary: the lowest and highest tide elevation in the table
                    // are read in meters through the shared range library.
                    IField timeElevationCurveListItem = domainDataSet.FieldManager.DomainElementField("TimeElevationCurve", "BoundaryCondition", "Outfall");
                    ICollectionFieldListManager timeElevationCurveManager = (ICollectionFieldListManager)timeElevationCurveListItem.GetValue(nodeId);

                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(nodeId, timeElevationCurveManager,
                        "TimeElevationCurve_TideElevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out minimum);
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(nodeId, timeElevationCurveManager,
                        "TimeElevationCurve_TideElevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out maximum);
                    break;

                case BoundaryConditionTypeEnum.BoundaryTidalType:
                    // Tidal boundary uses the cyclic time–elevation table and its cyclic elevation
                    // column instead of the plain tide table, again in meters.
                    IField cyclicTimeElevationListItem = domainDataSet.FieldManager.DomainElementField("CyclicTimeElevationCurve", "BoundaryCondition", "Outfall");
                    ICollectionFieldListManager cyclicTimeElevationManager = (ICollectionFieldListManager)cyclicTimeElevationListItem.GetValue(nodeId);

                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(nodeId, cyclicTimeElevationManager,
                        "CyclicTimeElevationCurve_CyclicElevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out minimum);
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(nodeId, cyclicTimeElevationManager,
                        "CyclicTimeElevationCurve_CyclicElevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out maximum);

                    break;

                case BoundaryConditionTypeEnum.UserDefinedTwType:
                    // A user-defined tailwater is a single elevation, so the range collapses to
                    // one value, with minimum equal to maximum.
                    IUnitizedField userDefinedField = domainDataSet.FieldManager.DomainElementField("UserDefinedTwType_UserDefinedTailwater", "BoundaryCondition", "Outfall") as IUnitizedField;
                    minimum = userDefinedField.GetDoubleValue(nodeId);
                    maximum = userDefinedField.GetDoubleValue(nodeId);
                    break;
            }
        }

        /// <summary>
        /// Downstream invert of the link in meters. When the link's set-invert-to-downstream flag
        /// is true and the node is a manhole or catch basin, the node's gravity-node invert is
        /// used. In every other case, including flagged links ending at other node types, the
        /// conduit's own stored downstream invert is returned.
        /// </summary>
        private static double GetDownstreamInvertFromNode(IDomainDataSet domainDataSet, int linkId, int nodeId)
        {
            IField downstreamInvertSettingField = domainDataSet.FieldManager.DomainElementField("Physical_SetInvertToDownstream", "Physical", "Conduit");
            IUnitizedField downstreamInvertField = domainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", "Physical", "Conduit") as IUnitizedField;
            // Meters is set before reading so that the returned invert has the same unit as the
            // other outfall ranges, which are also read in meters.
            downstreamInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            double invert = double.NaN;
            if ((bool)downstreamInvertSettingField.GetValue(linkId))
            {
                DomainElementType nodeType = (DomainElementType)domainDataSet.DomainElementTypeID(nodeId);
                if (nodeType == DomainElementType.ManholeElementManager || nodeType == DomainElementType.CatchBasinElementManager)
                {
                    IUnitizedField endNodeField = domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "GravityNode") as IUnitizedField;
                    endNodeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    invert = endNodeField.GetDoubleValue(nodeId);
                }
                else
                {
                    invert = downstreamInvertField.GetDoubleValue(linkId);
                }
            }
            else
            {
                invert = downstreamInvertField.GetDoubleValue(linkId);
            }

            return invert;
        }

        /// <summary>
        /// Mirror of the downstream lookup for the upstream end. It uses the link's
        /// set-invert-to-upstream flag and reads the start node's gravity-node invert only for
        /// manholes and catch basins. Otherwise it returns the conduit's stored upstream invert, in
        /// meters.
        /// </summary>
        private static double GetUpstreamInvertFromNode(IDomainDataSet domainDataSet, int linkId, int nodeId)
        {
            IField upstreamInvertSettingField = domainDataSet.FieldManager.DomainElementField("Physical_SetInvertToUpstream", "Physical", "Conduit");
            IUnitizedField upstreamInvertField = domainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", "Physical", "Conduit") as IUnitizedField;
            upstreamInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            double invert = double.NaN;
            if ((bool)upstreamInvertSettingField.GetValue(linkId))
            {
                DomainElementType nodeType = (DomainElementType)domainDataSet.DomainElementTypeID(nodeId);
                if (nodeType == DomainElementType.ManholeElementManager || nodeType == DomainElementType.CatchBasinElementManager)
                {
                    IUnitizedField endNodeField = domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "GravityNode") as IUnitizedField;
                    endNodeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    invert = endNodeField.GetDoubleValue(nodeId);
                }
                else
                {
                    invert = upstreamInvertField.GetDoubleValue(linkId);
                }
            }
            else
            {
                invert = upstreamInvertField.GetDoubleValue(linkId);
            }

            return invert;
        }

        /// <summary>
        /// Manhole range runs from the invert up to a top that depends on the surface storage type.
        /// Storage types not handled in the switch leave both values NaN.
        /// </summary>
        private static void GetMinMaxFromManhole(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            IField surfaceStorageTypeField = domainDataSet.FieldManager.DomainElementField("SurfaceStorageType", "Physical", "Manhole");
            IUnitizedField manholeInvertField = domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "Manhole") as IUnitizedField;

            double invertElevation = manholeInvertField.GetDoubleValue(nodeId);

            SurfaceStorageTypeEnum manholeType = (SurfaceStorageTypeEnum)surfaceStorageTypeField.GetValue(nodeId);

            switch (manholeType)
            {
                // With no storage, equation storage or constant-area storage, the top is the rim
                // elevation when the set-rim-to-ground flag is true and the ground elevation when
                // it is false.
                case SurfaceStorageTypeEnum.NoStorageType:
                case SurfaceStorageTypeEnum.DefaultStorageEquationType:
                case SurfaceStorageTypeEnum.SurfaceConstantAreaType:
                    IUnitizedField groundElevationField = domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "Manhole") as IUnitizedField;
                    IField setRimAlsoField = domainDataSet.FieldManager.DomainElementField("Physical_SetRimToGroundElevation", "Physical", "Manhole");
                    IUnitizedField manholeRimField = domainDataSet.FieldManager.DomainElementField("Physical_RimElevation", "Physical", "Manhole") as IUnitizedField;

                    minimum = invertElevation;
                    if ((bool)setRimAlsoField.GetValue(nodeId))
                    {
                        maximum = manholeRimField.GetDoubleValue(nodeId);
                    }
                    else
                    {
                        maximum = groundElevationField.GetDoubleValue(nodeId);
                    }
                    break;

                case SurfaceStorageTypeEnum.SurfaceDepthAreaType:
                    IField surfaceDepthAreaListItemField = domainDataSet.FieldManager.DomainElementField("SurfaceDepthAreaList", "Physical", "Manhole");
                    ICollectionFieldListManager surfaceDepthAreaListItemList = (ICollectionFieldListManager)surfaceDepthAreaListItemField.GetValue(nodeId);

                    // The depth–area table holds depths measured from the invert, so its smallest
                    // and largest depths are shifted by the invert. An invert of 50 with depths 0
                    // to 4 gives 50 to 54.
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(nodeId, surfaceDepthAreaListItemList,
                                     "SurfaceDepthAreaList_Depth",
                                     UnitConversionManager.UnitIndex.Meters,
                                     out minimum);
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(nodeId, surfaceDepthAreaListItemList,
                                     "SurfaceDepthAreaList_Depth",
                                     UnitConversionManager.UnitIndex.Meters,
                                     out maximum);
                    minimum = minimum + invertElevation;
                    maximum = maximum + invertElevation;
                    break;
            }

            // Keeps the range from inverting. If the top reads below the invert, for example an
            // invert of 100 with ground at 98, the maximum is raised to 100 and the range becomes
            // a single point. This is skipped while either value is NaN.
            if (!double.IsNaN(minimum) && !double.IsNaN((double)maximum) && maximum < minimum)
            {
                maximum = minimum;
            }
        }

        /// <summary>
        /// Catch basin range starts at the invert. A depth–area storage table adds its smallest and
        /// largest depths to the invert. Every other storage type uses the ground elevation as the
        /// top. Unlike the manhole, a ground elevation below the invert is returned as it is.
        /// </summary>
        private static void GetMinMaxFromCatchbasin(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            IField surfaceStorageTypeField = domainDataSet.FieldManager.DomainElementField("SurfaceStorageType", "Physical", "CatchBasin");
            IUnitizedField cathchbasinInvertField = domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "CatchBasin") as IUnitizedField;

            double invertElevation = cathchbasinInvertField.GetDoubleValue(nodeId);

            SurfaceStorageTypeEnum catchbasinType = (SurfaceStorageTypeEnum)surfaceStorageTypeField.GetValue(nodeId);

            if (catchbasinType == SurfaceStorageTypeEnum.SurfaceDepthAreaType)
            {
                IField surfaceDepthAreaListItemField = domainDataSet.FieldManager.DomainElementField("SurfaceDepthAreaList", "Physical", "CatchBasin");
                ICollectionFieldListManager surfaceDepthAreaListItemList = (ICollectionFieldListManager)surfaceDepthAreaListItemField.GetValue(nodeId);
                PpkDynamicHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(nodeId, surfaceDepthAreaListItemList, 
                    "SurfaceDepthAreaList_Depth", 
                    UnitConversionManager.UnitIndex.Meters,
                    out minimum);
                PpkDynamicHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(nodeId, surfaceDepthAreaListItemList, 
                    "SurfaceDepthAreaList_Depth", 
                    UnitConversionManager.UnitIndex.Meters,
                    out maximum);
                minimum = minimum + invertElevation;
                maximum = maximum + invertElevation;
            }
            else
            {
                IUnitizedField groundElevationField = domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "CatchBasin") as IUnitizedField;
                minimum = invertElevation;
                maximum = groundElevationField.GetDoubleValue(nodeId);
            }
        }

        /// <summary>
        /// Headwall range: the minimum is always the invert in meters. Without a cross section, the
        /// maximum is the ground elevation. A trapezoidal section takes the higher of the ground
        /// elevation and the invert plus channel depth. An irregular section adds the table's
        /// elevation span to the invert. Any other cross-section type leaves the maximum NaN.
        /// </summary>
        private static void GetMinMaxFromHeadwallNode(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            IField hasCrossSectionField = domainDataSet.FieldManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical", "Headwall");
            bool hasCrossSection = (bool)hasCrossSectionField.GetValue(nodeId);

            IUnitizedField headwallInvertField = domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "Headwall") as IUnitizedField;
            headwallInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            minimum = headwallInvertField.GetDoubleValue(nodeId);

            IUnitizedField headwallGroundElevationField = domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "Headwall") as IUnitizedField;
            // compute the maximum only if the Cross section's exist
            double downstreamMax = headwallGroundElevationField.GetDoubleValue(nodeId);
            if (!hasCrossSection)
            {
                maximum = downstreamMax;
                return;
            }

            IField headwallCxDataTypeField = domainDataSet.FieldManager.DomainElementField("CxDataType", "Physical", "Headwall");
            CxDataTypeEnum headwallCxType = (CxDataTypeEnum)headwallCxDataTypeField.GetValue(nodeId);
            switch (headwallCxType)
            {
                case CxDataTypeEnum.TrapizoidalCxType:
                    IUnitizedField headwallTrapezoidalChannelDepthField = domainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical", "Headwall") as IUnitizedField;
                    headwallTrapezoidalChannelDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    // Example: an invert of 10, a channel depth of 2 and ground at 11.5 give a
                    // maximum of max(11.5, 12) = 12.
                    maximum = Math.Max(downstreamMax, minimum + headwallTrapezoidalChannelDepthField.GetDoubleValue(nodeId));
                    break;
                case CxDataTypeEnum.GenericCxType:
                    IField headwallIrregularChannelListItemField = domainDataSet.FieldManager.DomainElementField("IrregularChannelCollection", "Physical", "Headwall");
                    ICollectionFieldListManager headwallIrregularChannelListItemList = (ICollectionFieldListManager)headwallIrregularChannelListItemField.GetValue(nodeId);
                    double minimumTableElevation;
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(nodeId, headwallIrregularChannelListItemList,
                        "IrregularChannelCollection_Elevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out minimumTableElevation);

                    double maximumTableElevation;
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(nodeId, headwallIrregularChannelListItemList,
                        "IrregularChannelCollection_Elevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out maximumTableElevation);

                    // Only the spread of the irregular section's elevations is used, so the table
                    // can sit at any datum. Table elevations of 12.0 to 14.5 over an invert of 50
                    // give a maximum of 52.5. The ground elevation is not considered in this case.
                    maximum = minimum + (maximumTableElevation - minimumTableElevation);
                    break;
            }

        }

        /// <summary>
        /// Same scheme as the headwall, but without the has-cross-section flag. The invert in
        /// meters is the minimum, and the cross-section type alone decides the maximum. A
        /// trapezoidal section takes the higher of ground and invert plus depth. The generic type
        /// uses the invert plus the table's elevation span. Other types leave the maximum NaN.
        /// </summary>
        private static void GetMinMaxFromCrossSectionNode(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            IField cxTypeField = domainDataSet.FieldManager.DomainElementField("CxDataType", "Physical", "CrossSectionNode");
            IUnitizedField crossSectionNodeInvertField = domainDataSet.FieldManager.DomainElementField("Physical_InvertElevation", "Physical", "CrossSectionNode") as IUnitizedField;
            crossSectionNodeInvertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            minimum = crossSectionNodeInvertField.GetDoubleValue(nodeId);

            CxDataTypeEnum channelType = (CxDataTypeEnum)cxTypeField.GetValue(nodeId);

            switch (channelType)
            {
                case CxDataTypeEnum.TrapizoidalCxType:
                    IUnitizedField crossSectionNodeTrapezoidalChannelDepthField = domainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical", "CrossSectionNode") as IUnitizedField;
                    crossSectionNodeTrapezoidalChannelDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    IUnitizedField groundElevationField = domainDataSet.FieldManager.DomainElementField("Physical_GroundElevation", "Physical", "CrossSectionNode") as IUnitizedField;
                    maximum = Math.Max(groundElevationField.GetDoubleValue(nodeId), minimum + crossSectionNodeTrapezoidalChannelDepthField.GetDoubleValue(nodeId));
                    break;
                case CxDataTypeEnum.GenericCxType:
                    IField crossSectionIrregularChannelListItemField = domainDataSet.FieldManager.DomainElementField("IrregularChannelCollection", "Physical", "CrossSectionNode");
                    ICollectionFieldListManager crossSectionIrregularChannelListItemList = (ICollectionFieldListManager)crossSectionIrregularChannelListItemField.GetValue(nodeId);
                    double minimumTableElevation;
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(nodeId, crossSectionIrregularChannelListItemList,
                        "IrregularChannelCollection_Elevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out minimumTableElevation);

                    double maximumTableElevation;
                    PpkDynamicHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(nodeId, crossSectionIrregularChannelListItemList,
                        "IrregularChannelCollection_Elevation",
                        UnitConversionManager.UnitIndex.Meters,
                        out maximumTableElevation);

                    maximum = minimum + (maximumTableElevation - minimumTableElevation);
                    break;
            }
        }

        private static void GetMinMaxFromWetWell(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;
            GarvivikLibrary.GetTopAndBottomOfNode(nodeId, domainDataSet, UnitConversionManager.UnitIndex.Meters, out minimum, out maximum);
        }
        /// <summary>
        /// Junction chamber range runs from the invert to whichever is higher, the top elevation or
        /// the ground. A top of 20 with ground at 22 gives 22 as the maximum. All three fields are
        /// read in meters.
        /// </summary>
        private static void GetMinMaxFromJunctionChamber(IDomainDataSet domainDataSet, int nodeId, out double minimum, out double maximum)
        {
            minimum = double.NaN;
            maximum = double.NaN;

            IUnitizedField invertField =
                domainDataSet.FieldManager.DomainElementField(
                    "Physical_InvertElevation",
                    "Physical",
                    "JunctionChamber") as IUnitizedField;
            IUnitizedField ceilingField =
                domainDataSet.FieldManager.DomainElementField(
                    "Physical_TopElevation",
                    "Physical",
                    "JunctionChamber") as IUnitizedField;

            IUnitizedField groundField =
                domainDataSet.FieldManager.DomainElementField(
                    "Physical_GroundElevation",
                    "Physical",
                    "JunctionChamber") as IUnitizedField;

            invertField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            ceilingField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            groundField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            minimum = invertField.GetDoubleValue(nodeId);
            maximum = ceilingField.GetDoubleValue(nodeId);

            var ground = groundField.GetDoubleValue(nodeId);
            if (ground > maximum)
            {
                maximum = ground;
            }
        }

        /// <summary>
        /// Tests whether an elevation is an exact multiple of the increment using double remainder,
        /// with no tolerance. For example, 101.0 with 0.5 passes. A zero increment gives a NaN
        /// remainder and so always fails.
        /// </summary>
        private static bool IsStandard(double elevation, double increment)
        {
            return (elevation % increment == 0);
        }

        private static bool IsStandard(double min, double max, double step)
        {
            return StringLibrary.IsWholeNumber(((max - min) / step).ToString());
        }

        /// <summary>
        /// Moves an elevation up to the next multiple of the increment by removing the remainder
        /// and adding one step. 108.2 with 0.5 gives remainder 0.2, then 108.0, then 108.5. The
        /// tailwater round-off calls it only when the value is not already a multiple, so it does
        /// not add a full extra step.
        /// </summary>
        private static double NextElevationUp(double elevation, double increment)
        {
            double remainder = elevation % increment;
            double temp = elevation - remainder;

            return temp + increment;
        }

        /// <summary>
        /// Moves an elevation down to the multiple of the increment below it by removing the
        /// remainder. 101.3 with 0.5 leaves about 101.0, within double rounding. The result sits on
        /// the increment grid that NextElevationUp also uses.
        /// </summary>
        private static double NextElevationDown(double elevation, double increment)
        {
            // Elevation mod Increment = remainder
            double remainder = elevation % increment;

            return elevation - remainder; 
        }
    }
}
