/*
 * Reads node storage and inlet input for the dynamic calculation from the domain data set and
 * turns it into plain arrays, elevation ranges and solver inlet objects. The storage helpers for
 * catch basins, ponds and wet wells branch on the element's storage, volume or tank section type.
 * They set each field's working unit to feet, square feet or cubic feet per second before reading
 * it, and return results through out parameters. Inlet building starts at
 * GetGVFInletFromReferencedCatalogInlet. It looks up the catalog inlet a catch basin references,
 * dispatches on that inlet's type to per-type fillers that share one inlet passed by ref, and ends
 * with GetCatchBasinGutterShapeData for the intercept and downstream gutters. Validation helpers
 * are called along the way with the scenario id, notification list and numeric formatter map, and
 * several checks here add a notification and throw ValidationException when inCalculation is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using TextManager = Syrofen.Support.Support.TextManager;
using Unit = Syrofen.Support.Units.Unit;
using Syrofen.Support.Units;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public partial class InputData : IDisposable
    {
        /// <summary>
        /// Returns the catch basin surface storage curve as two parallel arrays. Both outputs are
        /// set to null first and stay null when the surface storage type is neither constant-area
        /// nor depth-area, so callers must handle null arrays.
        /// </summary>
        public void GetCatchBasinSurfaceElevationAreaData( int catchbasinId, out double[] elevations, out double[] areas ) {
            elevations = null;
            areas = null;
            switch(NetworkInput.GravityStructureInput().SurfaceStorageType(catchbasinId)) {
                // A constant area becomes a two-point curve that runs from 0 to 100 with the same
                // area at both ends, so any lookup along it yields that area. For example, an area
                // of 50 gives elevations {0, 100} and areas {50, 50}.
                case (SurfaceStorageTypeEnum.SurfaceConstantAreaType):
                    elevations = new double[2];
                    areas = new double[2];
                    double area = NetworkInput.GravityStructureInput().SurfaceConstantAreaType_SurfaceConstantArea(catchbasinId);
                    elevations[0] = 0.0;
                    elevations[1] = 100.0;
                    areas[0] = area;
                    areas[1] = area;
                    break;
                case (SurfaceStorageTypeEnum.SurfaceDepthAreaType):
                    // The cast assumes the element stored under this id is a CatchBasinElement.
                    // Its depth-area list supplies the rows.
                    CatchBasinElement catchBasinElement = (CatchBasinElement)NetworkInput.DomainDataSet.CatchBasinElementManager.Element( catchbasinId );
                    ICollectionFieldListManager elevationAreaList = catchBasinElement.SurfaceDepthAreaList;
                    int count = elevationAreaList.Count;
                

                    // The curve check runs before any rows are copied. If execution continues with
                    // a count of 0, the outputs become empty arrays rather than null.
                    Syrofen.Garvivik.Validation.SurfaceStorageValidation.ValidateIfThereIsCurve( scenarioId, elevationAreaList, catchbasinId, this,
                                                                                                userNotificationList, numericFormatterMap, true );

                    double[] _elevations = new double[count];
                    double[] _areas = new double[count];
                    // Values from the depth column are returned in the elevations output as they
                    // are read, without any offset added.
                    IField EADelevationField = elevationAreaList.Field( "SurfaceDepthAreaList_Depth" );
                    IField EADareaField = elevationAreaList.Field( "SurfaceDepthAreaList_Area" );
                    ((IUnitizedField)EADelevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet; 
                    ((IUnitizedField)EADareaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;//_feet_squared;
                    // The working units are set before the loop, so GetValue returns depths in
                    // feet and areas in square feet. Rows are copied in stored order, starting at
                    // index 0.
                    for(int index = 0; index < count; index++) {
                        _elevations[index] = (double)EADelevationField.GetValue( index );
                        _areas[index] = (double)EADareaField.GetValue( index );
                    }
                    elevations = _elevations;
                    areas = _areas;
                    break;
            }
            return;
        }

        /// <summary>
        /// Gives the pond's storage range in feet for each supported volume type and returns true.
        /// It returns false with both outputs set to 0 when a table has fewer than two rows or when
        /// the volume type is not handled.
        /// </summary>
        public bool GetPondTopAndBottomElevation(int pondNodeId, out double topElevation, out double bottomElevation)
        {
            // The element is fetched before the switch, but only the two table cases read from it.
            PondElement pondElement = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(pondNodeId);
            switch (NetworkInput.PondElementInput().VolumeType(pondNodeId))
            {

                // In the area-elevation table, bottom is the first row and top is the last, so
                // rows are taken to be in ascending elevation order. For example, rows at 100, 102
                // and 105 give bottom 100 and top 105.
                case VolumeTypeEnum.AreaElevation:
                    ICollectionFieldListManager elevationAreaList = pondElement.ElevationAreaListItem;
                    int count = elevationAreaList.Count;
                    // One row or none cannot give a range, so this case reports false instead of a
                    // zero-height range.
                    if (count > 1)
                    {
                        IField elevationfield = elevationAreaList.Field("ElevationAreaListItem_PondElevation");
                        ((IUnitizedField)elevationfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet; 

                        topElevation = (double)elevationfield.GetValue(count - 1);
                        bottomElevation = (double)elevationfield.GetValue(0);
                        return true;
                    }
                    else
                    {
                        topElevation = 0;
                        bottomElevation = 0;
                        return false;
                    }

                // The elevation-volume table follows the same first-row and last-row rule,
                // including the false result for fewer than two rows.
                case VolumeTypeEnum.ElevationVolumeType:
                    ICollectionFieldListManager elevationVolumeList = pondElement.ElevationVolumeListItem;
                    int count1 = elevationVolumeList.Count;
                    if (count1 > 1)
                    {
                        IField elevationfield = elevationVolumeList.Field("ElevationVolumeListItem_PondElevation");
                        ((IUnitizedField)elevationfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet; 

                        topElevation = (double)elevationfield.GetValue(count1 - 1);
                        bottomElevation = (double)elevationfield.GetValue(0);
                        return true;
                    }
                    else
                    {
                        topElevation = 0.0;
                        bottomElevation = 0.0;
                        return false;
                    }

                // Both functional volume types take the bottom from the invert elevation field and
                // add the maximum depth to get the top. For example, an invert of 98.5 and a
                // maximum depth of 6 give a top of 104.5.
                case VolumeTypeEnum.Functional:
                case VolumeTypeEnum.FunctionalExprVariables:
                    IField pondBottomElevation = networkinput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondInvertElevation", StandardAlternativeName.Physical);
                    ((IUnitizedField)pondBottomElevation).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet

                    // The invert is read from a manager-level field indexed by the pond id, in
                    // feet.
                    double bottom = (double)pondBottomElevation.GetValue(pondNodeId);

                    IField pondMaxDepth = networkinput.DomainDataSet.PondElementManager.DomainElementField("VolumeFunctionType_PondMaxDepth", StandardAlternativeName.Physical);
                    ((IUnitizedField)pondMaxDepth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet

                    double maxDepth = (double)pondMaxDepth.GetValue(pondNodeId);

                    bottomElevation = bottom;
                    topElevation = bottomElevation + maxDepth;
                    return true;

                // Pipe-shaped storage runs from the downstream invert up to the upstream invert
                // plus the diameter. For example, a downstream invert of 90, an upstream invert of
                // 91 and a diameter of 3 give bottom 90 and top 94. Unlike the table cases, no
                // working unit is set here.
                case VolumeTypeEnum.PipeShapeElevation:
                    bottomElevation = (double)networkinput.PondElementInput().PipeVolumeType_DownstreamInvert(pondNodeId);
                    topElevation = (double)(networkinput.PondElementInput().PipeVolumeType_UpstreamInvert(pondNodeId)
                        + networkinput.PondElementInput().PipeVolumeType_PipeDiameter(pondNodeId));
                    return true;

                case VolumeTypeEnum.Tabular:
                    // The library fills the range in the order bottom, then top, which is the
                    // reverse of this method's parameter order.
                    Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Hydraulics.OutletStructures.HeadwaterTailwaterRangeLibrary.GetHeadwaterRange(networkinput.DomainDataSet, pondNodeId, out bottomElevation, out topElevation);
                    return true;

                // Volume types not listed fall here and get the same zeroed result as a table that
                // is too short.
                default:
                    topElevation = 0;
                    bottomElevation = 0;
                    return false;
            }

        }

        /// <summary>
        /// Gives the wet well's operating range in elevation terms. Both outputs are zeroed first,
        /// so they stay 0 when no branch assigns them, for example when the operating range type is
        /// not one of the two handled.
        /// </summary>
        public void GetWetWellTopAndBottomElevation(int wetWellNodeId, out double topElevation, out double bottomElevation)
        {
            topElevation = 0;
            bottomElevation = 0;

            try       /////we have to use a try catch here because the function can not get the table when it is NOT STANDARD TANKS
            {
                // Any exception inside the try, whether from the tank section lookup or from a
                // read inside a branch, sends control to the catch. The catch recomputes the range
                // from the operating range settings alone.
                switch (networkinput.WetWellElementInput().TankSection(wetWellNodeId))
                {
                    
                    // Every non-tabular section takes its range from the operating range settings
                    // rather than from tank geometry.
                    case TankSectionType.Custom:
                    case TankSectionType.Parabolic:
                    case TankSectionType.Sloped:
                    case TankSectionType.Square:
                    case TankSectionType.Triangular:
                        switch (networkinput.WetWellElementInput().OperatingRangeType(wetWellNodeId))
                        {
                            // Depth-based levels are measured from the tank base. For example, a
                            // base of 80, a minimum of 2 and a maximum of 12 give bottom 82 and
                            // top 92.
                            case OperatingRangeTypeEnum.DepthBased:
                                double baseElevation = (double)networkinput.
                                    WetWellElementInput().Physical_TankBaseElevation(wetWellNodeId);
                                double minLevel = (double)networkinput.
                                    WetWellElementInput().Physical_TankMinimumLevel(wetWellNodeId);
                                bottomElevation = baseElevation + minLevel;
                                double maxLevel = (double)networkinput.
                                    WetWellElementInput().Physical_TankMaximumLevel(wetWellNodeId);
                                topElevation = baseElevation + maxLevel;
                                break;
                            // Elevation-based limits are already elevations, so they are copied as
                            // they are.
                            case OperatingRangeTypeEnum.ElevationBased:
                                bottomElevation = (double)networkinput.
                                    WetWellElementInput().Physical_TankMinimumElevation(wetWellNodeId);
                                topElevation = (double)networkinput.
                                WetWellElementInput().Physical_TankMaximumElevation(wetWellNodeId);
                                break;
                        }
                        break;

                    // For a tabular tank, bottom is the bare base elevation and the operating
                    // levels are ignored. Top is the base plus the last depth row; for example, a
                    // base of 80 and a last depth of 10 give a top of 90.
                    case TankSectionType.Tabular:
                        bottomElevation = (double)networkinput.
                            WetWellElementInput().Physical_TankBaseElevation(wetWellNodeId);
                        int count = networkinput.
                            WetWellElementInput().TankDepthAreaCurveCount(wetWellNodeId);
                        // Without curve rows, top equals bottom, which gives a zero-height range.
                        if (count == 0)
                            topElevation = bottomElevation;
                        else
                        {
                            // The curve is read only when rows exist, so count-1 is at least 0.
                            ICollectionFieldListManager tankDepthAreaCurve =
                               (ICollectionFieldListManager)networkinput.DomainDataSet.WetWellElementManager.
                                             TankDepthAreaCurveField.GetValue(wetWellNodeId);
                            IField depthfield = tankDepthAreaCurve.Field("TankDepthAreaCurve_Depth");
                            ((IUnitizedField)depthfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet; 
                            // The last depth row is treated as the tank height.
                            double lastDepth = (double)depthfield.GetValue(count-1);
                            topElevation = bottomElevation + lastDepth;
                        }
                        break;
                }
            }
            catch   //USE THIS FOR THE CUSTOM TANK SETTINGS
            {
                // This repeats the operating range logic without using the tank section. Nothing
                // catches exceptions thrown here, so they reach the caller.
                switch (networkinput.WetWellElementInput().OperatingRangeType(wetWellNodeId))
                {
                    case OperatingRangeTypeEnum.DepthBased:
                        double baseElevation = (double)networkinput.
                            WetWellElementInput().Physical_TankBaseElevation(wetWellNodeId);
                        double minLevel = (double)networkinput.
                            WetWellElementInput().Physical_TankMinimumLevel(wetWellNodeId);
                        bottomElevation = baseElevation + minLevel;
                        double maxLevel = (double)networkinput.
                            WetWellElementInput().Physical_TankMaximumLevel(wetWellNodeId);
                        topElevation = baseElevation + maxLevel;
                        break;
                    case OperatingRangeTypeEnum.ElevationBased:
                        bottomElevation = (double)networkinput.
                            WetWellElementInput().Physical_TankMinimumElevation(wetWellNodeId);
                        topElevation = (double)networkinput.
                        WetWellElementInput().Physical_TankMaximumElevation(wetWellNodeId);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the wet well's tank depth-area curve as parallel arrays in feet and square feet.
        /// With fewer than two rows it raises a notification, but the code after it still builds
        /// arrays of length count, which may be 0 or 1.
        /// </summary>
        public void GetWetWellDepthAreaData(int wetWellNodeId, out double[] depths, out double[] areas)
        {
            // The curve field is fetched by name from the Physical alternative, and its value for
            // this node is the row collection.
            IField fieldDepthArea = networkinput.DomainDataSet.WetWellElementManager.DomainElementField("TankDepthAreaCurve", StandardAlternativeName.Physical);
            ICollectionFieldListManager fieldManagerSurfaceDepthArea = (ICollectionFieldListManager)fieldDepthArea.GetValue(wetWellNodeId);
            int count = fieldManagerSurfaceDepthArea.Count;
            if (count < 2)
            {
                Syrofen.Garvivik.Validation.WetWellValidation.CreateNoDepthAreaCurveNotification(scenarioId, wetWellNodeId, this,
                                            userNotificationList, numericFormatterMap, true);
            }


            double[] depth = new double[count];
            double[] area = new double[count];
            IField depthfield = fieldManagerSurfaceDepthArea.Field("TankDepthAreaCurve_Depth");
            ((IUnitizedField)depthfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet; 
            IField areafield = fieldManagerSurfaceDepthArea.Field("TankDepthAreaCurve_Area");
            ((IUnitizedField)areafield).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;//_feet_squared; 
            // Depths and areas are copied pairwise in stored row order, so index i in both arrays
            // describes the same row.
            for (int i = 0; i < count; i++)
            {
                depth[i] = (double)depthfield.GetValue(i);
                area[i] = (double)areafield.GetValue(i);
            }
            depths = depth;
            areas = area;
        }
        
        /// <summary>
        /// Returns plan dimensions of a gravity structure. A circular structure gives a length of 0
        /// with its diameter in diameter. A box gives its length in length and its width in
        /// diameter. Both validations pass the Catchbasin structure type and inCalculation true.
        /// </summary>
        public void GetMaholeCatchBasinNodeLength(int nodeId, out double length, out double diameter)
        {
            GravityStructureType gravityNodeType = NetworkInput.GravityStructureInput().GravityStructureType(nodeId);
            if (gravityNodeType == GravityStructureType.Circular)
            {
                length = 0;
                diameter = (double)NetworkInput.GravityStructureInput().
                                 CircularStructureType_Diameter(nodeId);
                Syrofen.Garvivik.Validation.ManholeCatchbasinPhysicalValidation.ValidateCircularDiameter( scenarioId,
                                                                                    nodeId, diameter,
                                                                                    Syrofen.Garvivik.Validation.ManholeCatchbasinTypeEnum.Catchbasin,
                                                                                    this,
                                                                                    userNotificationList, numericFormatterMap,
                                                                                     true /*inCalculation*/);
            }
            else if (gravityNodeType == GravityStructureType.Box)
            {
                length = (double)NetworkInput.GravityStructureInput().
                              BoxStructureType_Length(nodeId);
                diameter = (double)NetworkInput.GravityStructureInput().
                              BoxStructureType_Width(nodeId);
                Syrofen.Garvivik.Validation.ManholeCatchbasinPhysicalValidation.ValidateBoxLengthAndWidth( scenarioId,
                                                                                    nodeId, length, diameter,
                                                                                    Syrofen.Garvivik.Validation.ManholeCatchbasinTypeEnum.Catchbasin,
                                                                                    this,
                                                                                    userNotificationList, numericFormatterMap,
                                                                                     true /*inCalculation*/);
            }
            else
            {
                // Any other structure type gets 5 for both outputs, and no validation runs.
                length = 5;
                diameter = 5;
            }
        }

        /// <summary>
        /// When the flag to set the rim to ground is on, the node's ground elevation is returned.
        /// Otherwise the stored rim elevation is returned.
        /// </summary>
        public double GetManholeOrCatchbasinRimElevation(int nodeId)
        {
            if (NetworkInput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(nodeId))
                return (double)NetworkInput.BaseNodeInput().Physical_GroundElevation(nodeId);
            else
                return (double)NetworkInput.GravitySurfaceStructureInput().
                                            Physical_RimElevation(nodeId);
        }

        /// <summary>
        /// Reads the maximum inflow of the catch basin's maximum-capacity setting. No working unit
        /// is set and no validation is done.
        /// </summary>
        public double GetCatchBasinInletMaxFlow( int nodeId )
        {
            double maxDischarge = (double)NetworkInput.CatchBasinElementInput().MaximumCapacityType_MaximumInflow(nodeId);
            return maxDischarge;

        }
        /// <summary>
        /// Reads the percent capture efficiency as stored, with no scaling or validation.
        /// </summary>
        public double GetInletPercentCapture(int nodeId)
        {
            double perCapture = (double)NetworkInput.CatchBasinElementInput().PercentCaptureType_PercentCaptureEfficiency(nodeId);
            return perCapture;
        }

        /// <summary>
        /// Builds an inflow-versus-captured-flow rating curve for the inlet from the catalog
        /// inlet's table, stores it on the inlet, and then validates the raw arrays.
        /// </summary>
        private void GetValidateInflowCapturedFlowTypeSupportData(ref GVFInlet inlet,
                                                ISupportElementManager catalogInletElementManager,
                                                int catalogInletID, int catchBasinID, 
                                                bool inCalculation, IList auserNotificationList)
        {

            // The table is read per catalog inlet id. Both columns are set to cubic feet per
            // second before their values are fetched.
            IField fieldRefDe = catalogInletElementManager.SupportElementField("InletInflowCaptureCurve");
            ICollectionFieldListManager data = (ICollectionFieldListManager)fieldRefDe.GetValue(catalogInletID);
            IField inflowfield = data.Field("InletInflowCaptureCurve_FlowToInlet");
            IField captureField = data.Field("InletInflowCaptureCurve_FlowCaptured");
            ((IUnitizedField)inflowfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;//_cubic_feet_second; 
            ((IUnitizedField)captureField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;//_cubic_feet_second; 
            IField countField = catalogInletElementManager.SupportElementField("InletInflowCaptureCurveCount");
            // The row count comes from a separate count field, not from the collection. Values are
            // then looked up by row index 0 to count-1, so the count must match the rows stored.
            int count = (int)countField.GetValue(catalogInletID);
            IDictionary inflowdictionary = inflowfield.GetValues();
            IDictionary capturedictionary = captureField.GetValues();

            double[] inflows = new double[count];
            double[] captured = new double[count];
            // Each row is kept twice: in arrays for validation, and as a Point with X = inflow and
            // Y = captured flow in the list assigned to CaptureCurve.
            ArrayList captureCurve = new ArrayList();

            for (int i = 0; i < count; i++)
            {
                double inflow = (double)inflowdictionary[i];
                double capture = (double)capturedictionary[i];

                inflows[i] = inflow;
                captured[i] = capture;

                Point point = new Point();
                point.X = inflow;
                point.Y = capture;
                captureCurve.Add(point);
            }

            // The method and curve are set before validation runs, so the inlet carries them even
            // if validation reports problems.
            inlet.aInletMethod = InletMethod.InflowCapturedRating;
            inlet.CaptureCurve = captureCurve;
            Syrofen.Garvivik.Validation.CatchbasinValidation.ValidateCatalogInletInflowCapturedRatingCurve(catalogInletElementManager,
                                                        scenarioId, catchBasinID, inflows, captured, this,
                                                        auserNotificationList, numericFormatterMap, inCalculation);

        }

        /// <summary>
        /// Builds a depth-versus-captured-flow rating curve for the inlet, with depths in feet and
        /// flows in cubic feet per second. It first sets the inlet location from the catch basin.
        /// </summary>
        protected void GetValidateDepthCapturedFlowTypeSupportData(ref GVFInlet inlet,
                                        ISupportElementManager catalogInletElementManager,
                                        int catalogInletID, int catchBasinID,
                                        bool inCalculation, IList auserNotificationList)
        {
            InletLocation inletLocation = (InletLocation)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("InletLocation", StandardAlternativeName.Physical).GetValue(catchBasinID);



            // A sag location also sets an existing intercept gutter's longitudinal slope to
            // 0.0001. On the catalog path, GetCatchBasinGutterShapeData runs later, assigns a new
            // intercept gutter and sets InletLoc again, so both settings made here are replaced.
            if (inletLocation == InletLocation.InSag)
            {
                inlet.InletLoc = InletLoc.InSag;

                if (inlet.InterceptGutter != null)
                    inlet.InterceptGutter.GutterLongSlope = 0.0001;
            }
            else
                inlet.InletLoc = InletLoc.OnGrade;

            IField fieldRefDepth = catalogInletElementManager.SupportElementField("DepthCapturedFlowCurve");
            ICollectionFieldListManager data = (ICollectionFieldListManager)fieldRefDepth.GetValue(catalogInletID);
            IField depthfield = data.Field("DepthCapturedFlowCurve_Depth");
            IField capturedflowfield = data.Field("DepthCapturedFlowCurve_CapturedFlow");
            ((IUnitizedField)depthfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;//_feet; 
            ((IUnitizedField)capturedflowfield).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;//_cubic_feet_second; 
            IField countField = catalogInletElementManager.SupportElementField("DepthCapturedFlowCurveCount");
            // As with the inflow curve, the count field drives the loop, and the rows are looked
            // up by index.
            int count = (int)countField.GetValue(catalogInletID);
            IDictionary depthdictionary = depthfield.GetValues();
            IDictionary capturedflowdictionary = capturedflowfield.GetValues();

            double[] depths = new double[count];
            double[] capturedflows = new double[count];
            ArrayList captureCurve = new ArrayList();
            // Each point has X = depth and Y = captured flow, in the order the rows are stored.
            for (int i = 0; i < count; i++)
            {
                depths[i] = (double)depthdictionary[i];
                capturedflows[i] = (double)capturedflowdictionary[i];

                Point point = new Point();
                point.X = depths[i];
                point.Y = capturedflows[i];
                captureCurve.Add(point);
            }

            // The curve is assigned before validation, which also receives the catalog inlet id so
            // it can report on it.
            inlet.aInletMethod = InletMethod.DepthCapturedRating;
            inlet.CaptureCurve = captureCurve;
            Syrofen.Garvivik.Validation.CatchbasinValidation.ValidateCatalogInletDepthCapturedRatingCurve(catalogInletElementManager,
                                                        scenarioId, catchBasinID, catalogInletID, depths, capturedflows, this,
                                                        auserNotificationList, numericFormatterMap, inCalculation);

        }

        /// <summary>
        /// Builds the solver inlet for a catch basin from the catalog inlet it references. It
        /// returns null when that reference fails validation. Otherwise it returns the inlet with
        /// its type, its type-specific data and its gutter data filled in.
        /// </summary>
        public GVFInlet GetGVFInletFromReferencedCatalogInlet(int catchBasinID,
                                                              bool inCalculation,
                                                              IList auserNotificationList)
        {
            //This function is to get the Inlet By catchbasin or Inlet Inlet From Support Element, after that we can figureout to use curb or grate function in solver

            GVFInlet inlet = new GVFInlet();

            //check catalog Inlet exists and is valid
            bool noErrors = false;
            int catalogInletType = 0;

            // The reference is read as an object. A null or non-int value leaves 0, which is then
            // passed to the existence check.
            object value = networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("CatalogInletType_InletID", StandardAlternativeName.Physical).GetValue(catchBasinID);

            if (value != null && value is int)
                catalogInletType = (int)value;

            noErrors = Syrofen.Garvivik.Validation.CatchbasinValidation.ValidateIfReferencedCatalogInletExists(scenarioId, networkinput,
                                                catchBasinID, catalogInletType, auserNotificationList, inCalculation);
            if (!noErrors)
                return null;

            // The catalog inlet manager is fetched only after the reference has passed validation.
            ISupportElementManager catalogInletElementManager = networkinput.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);


            InletLocation inletLocation = (InletLocation)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("InletLocation", StandardAlternativeName.Physical).GetValue(catchBasinID);

            // The catalog's inlet type is read by catalog inlet id and stored on the inlet as an
            // int before dispatch.
            SupportInletTypeEnum inletType = (SupportInletTypeEnum)catalogInletElementManager.SupportElementField("InletType").GetValue(catalogInletType);

            inlet.InletType = (int)inletType;
            // Combo fills curb data and then grate data into the same inlet. Only the curb filler
            // is given the catch basin's inlet location. A type not listed leaves just InletType
            // set before the gutter step.
            switch (inletType)
            {
                case SupportInletTypeEnum.Combo:
                    GetCurbInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inletLocation, inCalculation, auserNotificationList);
                    GetGrateInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.Curb:
                    GetCurbInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inletLocation, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.Ditch:
                    GetDitchInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.Grate:
                    GetGrateInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.Slot:
                    GetSlotInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.InflowCapturedFlow:
                    GetValidateInflowCapturedFlowTypeSupportData(ref inlet, catalogInletElementManager,
                                                        catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.DepthCapturedFlow:
                    GetValidateDepthCapturedFlowTypeSupportData(ref inlet, catalogInletElementManager,
                                                        catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.grating_UK:
                    GetGratingUKInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
                case SupportInletTypeEnum.kerb_UK:
                    GetKerbUKInletSupportData(ref inlet, catalogInletElementManager, catalogInletType, catchBasinID, inCalculation, auserNotificationList);
                    break;
            }

            // The gutter step always runs after the type-specific fillers. This lets it replace
            // the InletLoc and intercept gutter they may have set.
            GetCatchBasinGutterShapeData(ref inlet, catchBasinID, inCalculation, auserNotificationList);
            return inlet;
        }

        /// <summary>
        /// This method will fill in the gutter informatoin in the solver, the inlet was filled out getting the inlet data from the suport element
        /// We need to fill in the gutters for the sag, on grade, and upstream/dowvstream conditions
        /// </summary>
        protected void GetCatchBasinGutterShapeData(ref GVFInlet inlet, int catchBasinID,
                                                    bool inCalculation, IList auserNotificationList)
        {
            //Once we know the inlet let, then we can proceed with the gutters      
            InletLocation inletLocation = (InletLocation)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("InletLocation", StandardAlternativeName.Physical).GetValue(catchBasinID);
            // InletLoc defaults to sag and switches to on-grade only for OnGrade, so every other
            // location is treated as sag.
            inlet.InletLoc = InletLoc.InSag;

            if (inletLocation == InletLocation.OnGrade)
            {
                inlet.InletLoc = InletLoc.OnGrade;
            }

            // A fresh intercept gutter replaces any gutter set earlier and is flagged to use
            // up-inlet gutter data.
            inlet.InterceptGutter = new GVFGutter();
            inlet.InterceptGutter.UseUpInletGutterData = true;

            // The catch basin's outgoing links are scanned for the first gutter link whose
            // active-topology flag is true, and the scan stops there.
            HmIDCollection outLinks = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(catchBasinID);
            IField activeField = networkinput.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "GutterLink");

            // The value -1 means none was found. The check below uses > 0, so a link id of 0 is
            // also treated as none.
            int downstreamLinkID = -1;
            //We only have one "Active" downstream gutter in our family framework
            for (int i = 0; i < outLinks.Count; i++)
            {
                if (DomainDataSet.DomainElementTypeID(outLinks[i]) == (int)DomainElementType.GutterLinkElementManager)
                {

                    if ((bool)activeField.GetValue(outLinks[i]))
                    {
                        //we only have one in our family framework
                        downstreamLinkID = outLinks[i];
                        break;
                    }
                }
            }

            // Without an active downstream gutter link, DownstreamGutter is left untouched and
            // only the intercept gutter is prepared.
            if (downstreamLinkID > 0)
            {
                inlet.DownstreamGutter = new GVFGutter();
                IField gutterType = DomainDataSet.FieldManager.DomainElementField("GutterLinkGutterType", "Physical", "GutterLink");

                IDomainElementManager gutterLinkManager = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);
                // The slope comes from derived link results. A zero or negative slope adds an
                // Error-level notification but does not throw, and the slope is still assigned.
                IUnitizedField slopeField = (IUnitizedField)gutterLinkManager.ResultField("DerivedLinkResults_Slope", "DerivedLinkResults");
                double slope = (double)slopeField.GetDoubleValue(downstreamLinkID);

                if (slope <= 0.0)
                {
                    var au = new CalculationUserNotification(0, NotificationLevel.Error, MessageKeys.LinkHasNonPositiveGradeUserNotification.ToString(),
                                                            "HydraulicsValidationSource", downstreamLinkID,
                                                            36203.ToString( CultureInfo.InvariantCulture ), scenarioId );

                    auserNotificationList.Add( au );
                }

                inlet.DownstreamGutter.GutterLongSlope = slope;

                // The gutter link's type decides whether the downstream gutter keeps the up-inlet
                // data, is taken from the catalog, or is built from user-defined link data.
                switch ((GutterLinkGutterType)gutterType.GetValue(downstreamLinkID))
                {
                    case GutterLinkGutterType.UpInlet:
                        //we already have set some data in calce gutter section but we need also say that we want to use these values
                        inlet.DownstreamGutter.UseUpInletGutterData = true;
                        break;
                    // The catalog gutter id is read as an object and defaults to 0 when it is null
                    // or not an int.
                    case GutterLinkGutterType.CatalogGutter:
                        int catGutterType = 0;
                        object catGutterTypeObject = networkinput.DomainDataSet.GutterLinkElementManager.DomainElementField("CatalogGutterType_CatalogGutterID", StandardAlternativeName.Physical).GetValue(downstreamLinkID);

                        if (catGutterTypeObject != null && catGutterTypeObject is int)
                            catGutterType = (int)catGutterTypeObject;

                        Garvivik.Validation.GutterLinkValidation.ValidateIfReferencedGutterCatalogExists(scenarioId,
                                                         NetworkInput, downstreamLinkID, catGutterType, auserNotificationList,
                                                         inCalculation);
                        GVFGutter catalogGutter = new GVFGutter();
                        Garvivik.Validation.GutterLinkValidation.ValidateGutterReferencedCatalogData( scenarioId, NetworkInput, inlet, ref catalogGutter, catGutterType,
                                                           auserNotificationList, numericFormatterMap,
                                                           inCalculation);

                        // The new catalogGutter replaces DownstreamGutter, so the slope assigned
                        // earlier was set on the replaced object. What remains is whatever the
                        // helper filled in, plus the Manning n below.
                        inlet.DownstreamGutter = catalogGutter;
                        ISupportElementManager catGutterManager = networkinput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
                        // A Manning n of zero or less adds an Exception-level notification keyed
                        // to the catch basin, and throws during calculation. Outside calculation
                        // the value is still assigned.
                        double catGutterManningN = (double)((IUnitizedField)catGutterManager.SupportElementField("CatalogGutter_ManningsN")).GetDoubleValue(catGutterType);

                        if (catGutterManningN <= 0.0)
                        {
                            IUserNotification au = new CalculationUserNotification(0, NotificationLevel.Exception,
                                                            MessageKeys.UserGutterManningNMustBePositive.ToString(), "HydraulicsValidationSource",
                                                            catchBasinID, 36223.ToString(CultureInfo.InvariantCulture), scenarioId );

                            auserNotificationList.Add(au);
                            if (inCalculation)
                                throw new ValidationException(TextManager.Current[au.MessageKey]);
                        }

                        inlet.DownstreamGutter.GutterManning = catGutterManningN;

                        break;
                    case GutterLinkGutterType.UserDefined:
                        //catalog gutter is retreived from an RDT file, however userdefined is saved in the DMD
                        //set it here and then if we have to we can overwrite it with another function
                        GVFGutter downgutter = new GVFGutter();
                        // The helper fills the gutter from the link's user-defined data. Slope and
                        // Manning n are then read again from the link and assigned on top of that.
                        Garvivik.Validation.GutterLinkValidation.ValidateGutterLinkUserDefinedData(scenarioId, NetworkInput, ref downgutter, downstreamLinkID,
                                                               auserNotificationList, numericFormatterMap, inCalculation);
                        inlet.DownstreamGutter = downgutter;


                        double downstreamGuterSlope = (double)networkinput.DomainDataSet.GutterLinkElementManager.ResultField("DerivedLinkResults_Slope", "DerivedLinkResults").GetValue(downstreamLinkID);
                        inlet.DownstreamGutter.GutterLongSlope = downstreamGuterSlope;

                        double downstreamGutterManningN = (double)networkinput.DomainDataSet.GutterLinkElementManager.DomainElementField("Physical_GutterManningsN", StandardAlternativeName.Physical).GetValue(downstreamLinkID);

                        // This is the same Manning n check as the catalog case, except that the
                        // notification is keyed to the link rather than the catch basin.
                        if (downstreamGutterManningN <= 0.0)
                        {
                            IUserNotification au = new CalculationUserNotification(0, NotificationLevel.Exception,
                                                            MessageKeys.UserGutterManningNMustBePositive.ToString(), "HydraulicsValidationSource",
                                                            downstreamLinkID, 36223.ToString(CultureInfo.InvariantCulture), scenarioId );

                            auserNotificationList.Add(au);
                            if (inCalculation)
                                throw new ValidationException(TextManager.Current[au.MessageKey]);
                        }
                        inlet.DownstreamGutter.GutterManning = downstreamGutterManningN;
                        break;

                }
            }

            // The intercept gutter is validated after the downstream gutter is settled. The inlet
            // is passed by ref, so the helper may change it.
            Syrofen.Garvivik.Validation.CatchbasinValidation.ValidateCatchBasinInterceptGutterShapeData(scenarioId, NetworkInput, ref inlet, catchBasinID,
                                                        auserNotificationList, numericFormatterMap, inCalculation);
            // On-grade slope and Manning n are read for every location, but they are used only
            // when the location is not InSag.
            double inletOnGradeSlope = (double)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("OnGradeType_LongitudinalSlope", StandardAlternativeName.Physical).GetValue(catchBasinID);
            double inletOnGradeMN0 = (double)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("OnGradeType_ManningsN", StandardAlternativeName.Physical).GetValue(catchBasinID);

            // For an on-grade inlet, a slope or Manning n of zero or less adds a notification and
            // throws during calculation. Outside calculation the value is still assigned.
            if (inletLocation == InletLocation.OnGrade)
            {
                if (inletOnGradeSlope <= 0.0)
                {
                    IUserNotification au = new CalculationUserNotification(0, NotificationLevel.Exception,
                                                                MessageKeys.UserInletOnGradeSlopeMustBePositive.ToString(), "HydraulicsValidationSource",
                                                                catchBasinID, 36222.ToString(CultureInfo.InvariantCulture), scenarioId );

                    auserNotificationList.Add(au);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[au.MessageKey]);
                }
                inlet.InterceptGutter.GutterLongSlope = inletOnGradeSlope;

                if (inletOnGradeMN0 <= 0.0)
                {
                    var au = new CalculationUserNotification(0, NotificationLevel.Exception,
                                                           MessageKeys.UserGutterManningNMustBePositive.ToString(), "HydraulicsValidationSource",
                                                           catchBasinID, 36223.ToString(CultureInfo.InvariantCulture), scenarioId );

                    auserNotificationList.Add(au);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[au.MessageKey]);
                }
                inlet.InterceptGutter.GutterManning = inletOnGradeMN0;
            }

            //if the InterceptGutter is not filled in then we need to copy the onGrade data into the InterceptGutter
            //this is normal if the inlet not is in sag and we have to use the onGrade properties to use for the intercept gutter
            if (inlet.InterceptGutter != null && inletLocation != InletLocation.InSag)
            {
                // Skipped for sag inlets, so a sag inlet keeps the intercept gutter data set
                // during validation.
                inlet.InterceptGutter.GutterLongSlope = inletOnGradeSlope;
                // For OnGrade this writes the same values again. Any other location that is not
                // InSag also receives the on-grade values here, without the positivity checks
                // above.
                inlet.InterceptGutter.GutterManning = inletOnGradeMN0;
            }
        }
    }
}
