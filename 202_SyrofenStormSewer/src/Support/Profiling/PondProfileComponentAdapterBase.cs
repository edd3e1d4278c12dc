/*
 * Builds the profile drawing for a pond element by setting a profile component's stations,
 * inverts, tops and ground line, and by adding result points for the water surface, the maximum
 * RENDATIA and an annotation label. The vertical extent comes from Rise, which reads a different
 * field or table for each VolumeType. The horizontal extent comes from SignedLength, measured
 * between neighbouring node geometries, with a 30-foot fallback. Only pipe-volume ponds get their
 * own downstream invert and top; every other type copies the upstream values, so its bottom is
 * flat. InitializeProfileComponent and ReinitializeComponent fill in the component stations that
 * the point methods later read. The volume-type field handle and the storage unit are cached on
 * first use, but field values are read fresh on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.GravityDerived.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Steema.TeeChart.Styles;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// A base class for constructing pond profiles
    /// </summary>
    public abstract class PondProfileComponentAdapterBase : LinkProfileComponentAdapterBase
    {
        /// <summary>
        /// The maximum-RENDATIA result is compared against this constant, and a match suppresses
        /// the point. It is also the starting value for the plotted location.
        /// </summary>
        private const double RESULT_NA_DOUBLE = -2.34433324e+08;
        /// <summary>
        /// Alternative ID passed with the "HMIGeometry" field lookups for both point and polygon
        /// geometry.
        /// </summary>
        private const int HmiGeometryAlternativeID = 1;
        /// <summary>
        /// Alternative ID passed when reading the chambers-per-row field of a pond polygon.
        /// </summary>
        private const int StorageChamberAlternativeID = 4;
        /// <summary>
        /// Element type passed when looking up the point geometry field for neighbouring nodes,
        /// whatever type those nodes have.
        /// </summary>
        private const int HydraulicNodeElementTypeID = 20;

        /// <summary>
        /// Resolved lazily by VolumeType. The handle is kept, but the value is read again on every
        /// access.
        /// </summary>
        private IField m_VolumeTypeField;
        /// <summary>
        /// Resolved lazily by GetStorageUnit while it still equals Unit.None.
        /// </summary>
        private Unit m_PondElevationStorageUnit;

        /// <summary>
        /// Full constructor; every unit and decimal-digit setting is forwarded to the base adapter
        /// unchanged.
        /// </summary>
        public PondProfileComponentAdapterBase(ProfileSettingsElement aprofileSettingsElement, int domainElementId,
            IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, 
            int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, 
            Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement, domainElementId, aproject, resultProfileAdapter, aleftStation, 
            apreviousElementId, anextElementId, elementIdToStationDataMap,
            astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        { }

        /// <summary>
        /// Convenience constructor that passes null profile settings, feet for station, elevation
        /// and rise, CFS for discharge and foot-per-foot for slope, each with zero decimal digits.
        /// </summary>
        public PondProfileComponentAdapterBase(int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter,
            double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, domainElementId, aproject, resultProfileAdapter, aleftStation, 
            apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0) { }

        #region Implemented Abstract Methods

        /// <summary>
        /// Reinitializes the ProfileComponent based on the current valus of the adapter
        /// This method will be called whenever the user changes the invert elevation via the
        /// GUI to reset certain elements of the ProfileComponent that don't change automatically
        /// </summary>
        public void ReinitializeComponent()
        {
            // When the left end is downstream, every left/right pair is swapped so the drawing
            // still matches the direction of flow.
            if (LeftIsUpstream)
            {
                ProfileComponent.LeftInvert = UpstreamInvertElevation;
                ProfileComponent.RightInvert = DownstreamInvertElevation;
                ProfileComponent.LeftTopElevation = UpstreamTopElevation;
                ProfileComponent.RightTopElevation = DownstreamTopElevation;
                // Ground is drawn at the upstream top in both branches.
                ProfileComponent.GroundSingleElevation = UpstreamTopElevation;
            }
            else
            {
                ProfileComponent.LeftInvert = DownstreamInvertElevation;
                ProfileComponent.RightInvert = UpstreamInvertElevation;
                ProfileComponent.LeftTopElevation = DownstreamTopElevation;
                ProfileComponent.RightTopElevation = UpstreamTopElevation;
                // Same as the upstream-left branch: the ground elevation does not swap with the
                // sides.
                ProfileComponent.GroundSingleElevation = UpstreamTopElevation;
            }
            // Only the right station moves; the left station keeps whatever value it already had.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + this.Length_Physical;
            // This replaces the left top set in the branch above with left invert plus Rise. For
            // example, an invert of 98 and a Rise of 5 give 103.
            ProfileComponent.LeftTopElevation = ProfileComponent.LeftInvert + this.Rise;
        }

        /// <summary>
        /// Calculates the center of the pond in user units.
        /// </summary>
        /// <returns>Center of structure</returns>
        public override double GetCenterOfStructure()
        {
            // Midpoint of the drawn stations; a pond spanning 100 to 140 gives 120.
            return (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2.0;
        }

        /// <summary>
        /// Add any annotation table data points based on the passed in time.
        /// </summary>
        /// <param name="atime">Time value to use when calling ProfileResultAdapter.GetTableValueResult(...)</param>
        /// <param name="aline">Line series to add annotation table data points</param>
        public override void ApplyAnnotationTablePointsAtTime(int atime, Line aline, bool hasResults)
        {
            // The base points come first, then the pond's rise label is added at the midpoint.
            base.ApplyAnnotationTablePointsAtTime(atime, aline, hasResults);

            double loc = (this.ProfileComponent.LeftStation + this.ProfileComponent.RightStation) / 2.0;
            // The point sits at a fixed vertical value of 72.5 on the annotation line, and the
            // label added next goes with it.
            aline.Add(loc, 72.5);
            // Rise is produced in the elevation unit, so it is converted to the rise unit before
            // being rounded for display.
            double value = this.ProfileComponent.RiseUnit.ConvertFrom(this.Rise, this.ProfileComponent.ElevationUnit);
            aline.Labels.Add(RoundValueToString(value, this.ProfileComponent.RiseDecimalDigits));
        }

        /// <summary>
        /// Add any webpoints to the collection based on the passed in time.
        /// </summary>
        /// <param name="atime">Time value to use when calling ProfileResultAdapter.GetTableValueResult(...)</param>
        /// <param name="areaPointCollection">Area series to add webpoints</param>
        /// <param name="linePointCollection">Line series to add webpoints</param>
        public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection,
            GeometryPointCollection linePointCollection)
        {
            // The node result is read with its working unit set to the elevation unit, so it can
            // be compared directly with the invert elevations below.
            IField nodeRENDATIAField = DomainElementManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults");
            ((IUnitizedField)nodeRENDATIAField).WorkingUnitIndex = ElevationUnitIndex;
            double nodeRENDATIAValue = (double)nodeRENDATIAField.GetValue(DomainElement.Id);
            // The first point is nudged right by STATION_TOLERANCE from the left station, and
            // every later x value is measured from this shifted value.
            double stationLocation = ProfileComponent.LeftStation + STATION_TOLERANCE;
            //InvertElevations
            if (!Double.IsNaN(stationLocation) && !Double.IsNaN(nodeRENDATIAValue))
            {
                // The first point is clamped to the upstream invert, so a node RENDATIA below the pond
                // bottom is drawn at the invert and not underground.
                areaPointCollection.Add(new GeometryPoint(stationLocation, Math.Max(nodeRENDATIAValue, this.UpstreamInvertElevation)));
                // With a NaN result neither point is added. A NaN value also fails the
                // sloped-branch test below, so the flat branch runs and skips its points as well.
                linePointCollection.Add(new GeometryPoint(stationLocation, Math.Max(nodeRENDATIAValue, this.UpstreamInvertElevation)));
            }

            // Add webpoints for sloped bottom to correct stage-storage curve for positive slope pond
            // Negative slope pond handled by default
            if (VolumeType == VolumeTypeEnum.PipeVolumeType && nodeRENDATIAValue < this.UpstreamInvertElevation
                && this.UpstreamInvertElevation > this.DownstreamInvertElevation)
            {
                // Upstream must exceed downstream here, which happens only for pipe volume type,
                // because other types copy the upstream invert. For example, inverts of 100 and 98
                // over a length of 40 give a slope of 0.05.
                double slope = (this.UpstreamInvertElevation - this.DownstreamInvertElevation) / this.Length_Physical;
                // This is a horizontal distance, not a depth: how far upstream of the downstream
                // end the water surface meets the sloped bottom. For example, an RENDATIA of 99 with
                // the numbers above gives (99 - 98) / 0.05 = 20.
                double depthAboveInvert = (nodeRENDATIAValue - this.DownstreamInvertElevation) / slope;
                // Station where the surface meets the sloped bottom. With a left station of 0 and
                // the numbers above, this is tolerance + 40 - 20, about 20.
                stationLocation = stationLocation + Length_Physical - depthAboveInvert;

                if (!Double.IsNaN(stationLocation) && !Double.IsNaN(nodeRENDATIAValue))
                {
                    // The first point on the surface sits at the meeting point, so the area
                    // between the clamped start and here follows the sloped bottom.
                    areaPointCollection.Add(new GeometryPoint(stationLocation, nodeRENDATIAValue));
                    linePointCollection.Add(new GeometryPoint(stationLocation, nodeRENDATIAValue));

                    // Moves to the right end less 0.002, about 39.998 in the example, and the
                    // surface is held level out to there.
                    stationLocation = stationLocation + depthAboveInvert - 0.002;

                    areaPointCollection.Add(new GeometryPoint(stationLocation, nodeRENDATIAValue));
                    linePointCollection.Add(new GeometryPoint(stationLocation, nodeRENDATIAValue));
                }
            }
            else
            {
                // When the bottom is not a downward-sloping pipe below its upstream invert, the surface is flat
                // across the pond. It is drawn to 0.002 short of the right station.
                stationLocation = stationLocation + this.Length_Physical - 0.002;

                if (!Double.IsNaN(stationLocation) && !Double.IsNaN(nodeRENDATIAValue))
                {
                    areaPointCollection.Add(new GeometryPoint(stationLocation, nodeRENDATIAValue));
                    linePointCollection.Add(new GeometryPoint(stationLocation, nodeRENDATIAValue));
                }
            }
        }

        /// <summary>
        /// Applies any max RENDATIA points for the component to the profile.
        /// </summary>
        /// <param name="aLine">Line to apply RENDATIA points to</param>
        public override void ApplyMaxRendatiaPoints(Line aLine, IDomainDataSet domainDataSet) 
        {
            // Maximum over all time steps; a NaN or the sentinel constant means nothing is drawn.
            double maxRENDATIA = GetMaxRendatiaOfAllTimesteps(domainDataSet);

            if (maxRENDATIA == RESULT_NA_DOUBLE || double.IsNaN(maxRENDATIA))
            {
                return;
            }

            double location = RESULT_NA_DOUBLE;

            // A pond with nonzero width gets its maximum RENDATIA at the midpoint of the stations, each
            // rounded to 3 places. A zero-width pond, or one whose ends are equal within the
            // percentage tolerance, uses its left station.
            if(!MathLibrary.EqualsWithinPercent(this.ProfileComponent.RightStation, this.ProfileComponent.LeftStation, 0.0001))
            {
                // Both stations are rounded before averaging. For example, 100.0004 and 140.0006
                // become 100.000 and 140.001, and their mean is 120.0005.
                location = Math.Round(this.ProfileComponent.RightStation, 3) + Math.Round(this.ProfileComponent.LeftStation, 3);
                location /= 2.0;
            }
            else
            {
                location = Math.Round(this.ProfileComponent.LeftStation, 3);
            }
            
            Unit elevationUnit = this.ProfileComponent.ElevationUnit;

            Unit stationUnit = null;
            switch (this.VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    stationUnit = this.GetStorageUnit();
                    break;
                case VolumeTypeEnum.ElevationVolumeType:
                    stationUnit = this.GetStorageUnit();
                    break;
            }

            if (maxRENDATIA != RESULT_NA_DOUBLE)
            {
                if (stationUnit == null)
                {
                    aLine.Add(location, maxRENDATIA);
                }
                else
                {
                    aLine.Add(location, maxRENDATIA);
                }
            }
        }

        #endregion

        #region ProfileComponentAdapterBase Methods

        /// <summary>
        /// The default ground line runs level at the upstream top across the full width of the
        /// pond.
        /// </summary>
        protected override void GetGroundLinePoints(out GeometryPoint[] points)
        {
            points = new GeometryPoint[] { new GeometryPoint(this.ProfileComponent.LeftStation, this.UpstreamTopElevation),
                                           new GeometryPoint(this.ProfileComponent.RightStation, this.UpstreamTopElevation)};

            // This comes back in the elevation working unit set on the ground fields. It is
            // negative infinity when the pond has no outlet nodes.
            double groundElevation = GetGroundElevationAtOutletInFeet();
            // Only a positive outlet ground replaces the default. Outlets at 101.5 and 103 give a
            // level line at 103, while a result of zero or below keeps the upstream top.
            if (groundElevation > 0)
            {
                points = new GeometryPoint[] { new GeometryPoint(this.ProfileComponent.LeftStation, groundElevation),
                                           new GeometryPoint(this.ProfileComponent.RightStation, groundElevation)};
            }
        }

        protected override void InitializeProfileComponent(){
            // Initial sides are always upstream on the left; ReinitializeComponent handles the
            // swap later.
            ProfileComponent.LeftInvert = UpstreamInvertElevation;
            ProfileComponent.RightInvert = DownstreamInvertElevation;
            ProfileComponent.LeftTopElevation = UpstreamTopElevation;
            ProfileComponent.RightTopElevation = DownstreamTopElevation;

            double length = this.Length_Physical;

            // For a negative length, the left station is first pulled back by the end-node length
            // of whichever node is on the left. For example, a left station of 100, a length of
            // -10 and a node length of 2 give a left station of 98 and a right station of 88.
            if (length < 0)
            {
                ProfileComponent.LeftStation -= ComputeEndNodeLength(IsStartNodeLeft ? StartNodeID : StopNodeID);
            }
            ProfileComponent.RightStation = ProfileComponent.LeftStation + length;

            double rise = this.Rise;
            
            // A negative rise lowers the left invert by that same end-node length before the top
            // is computed from it.
            if (rise < 0)
            {
                ProfileComponent.LeftInvert -= ComputeEndNodeLength(IsStartNodeLeft ? StartNodeID : StopNodeID);
            }
            // The left top is always left invert plus rise, which replaces the value assigned
            // above.
            ProfileComponent.LeftTopElevation = ProfileComponent.LeftInvert + rise;
        }

        /// <summary>
        /// Based on this volume type property set, different elements in each set are returned as the rise.
        /// </summary>
        public override double Rise
        {
            get
            {
                double rise;
                double maxValue, minValue;
                double maxVal,minVal;

                // Each volume type gives the vertical size of the pond in the elevation working
                // unit; an unknown type yields NaN.
                switch (this.VolumeType)
                {
                    case VolumeTypeEnum.ElevationAreaType:
                        {
                            IField elevationAreaCollectionField = this.DomainElementManager.DomainElementField("ElevationAreaListItem", "Physical");
                            ICollectionFieldListManager elevationAreaCollectionManager = (ICollectionFieldListManager)elevationAreaCollectionField.GetValue(DomainElement.Id);
                            ProfileHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(-1, elevationAreaCollectionManager,
                                "ElevationAreaListItem_PondElevation", this.ElevationUnitIndex, out maxVal);
                            // A NaN maximum or minimum counts as 0. Elevations running from 100 to
                            // 105 give a rise of 5, but a maximum of 105 with a NaN minimum gives
                            // 105.
                            maxValue = double.IsNaN(maxVal) ? 0 : maxVal;

                            ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, elevationAreaCollectionManager,
                                "ElevationAreaListItem_PondElevation", ElevationUnitIndex, out minVal);
                            minValue = double.IsNaN(minVal) ? 0 : minVal;
                            rise = maxValue - minValue;
                            break;
                        }
                    case VolumeTypeEnum.ElevationVolumeType:
                        {
                            IField elevationVolumeCollectionField = this.DomainElementManager.DomainElementField("ElevationVolumeListItem", "Physical");
                            ICollectionFieldListManager elevationVolumeCollectionManager = (ICollectionFieldListManager)elevationVolumeCollectionField.GetValue(DomainElement.Id);
                            ProfileHeadwaterTailwaterRangeLibrary.GetMaximumTableValue(-1, elevationVolumeCollectionManager,
                                "ElevationVolumeListItem_PondElevation", this.ElevationUnitIndex, out maxVal);
                            maxValue = double.IsNaN(maxVal) ?  0 : maxVal;
                            
                            ProfileHeadwaterTailwaterRangeLibrary.GetMinimumTableValue(-1, elevationVolumeCollectionManager,
                                "ElevationVolumeListItem_PondElevation", ElevationUnitIndex, out minVal);
                            // Same max-minus-min rule as the elevation-area table, here applied to
                            // the elevation-volume table.
                            minValue = double.IsNaN(minVal) ?  0 : minVal;
                            rise = maxValue - minValue;
                            break;
                        }
                    case VolumeTypeEnum.PipeVolumeType:
                        {
                            IUnitizedField pipeDiameterField = (IUnitizedField)this.DomainElementManager.DomainElementField("PipeVolumeType_PipeDiameter", "Physical");
                            pipeDiameterField.WorkingUnitIndex = ElevationUnitIndex;
                            // A pipe pond's rise is its diameter.
                            rise = GetUnitizedFieldValue(pipeDiameterField, DomainElement.Id, ProfileUnitType.Elevation);
                            break;
                        }

                    case VolumeTypeEnum.StorageChamber:
                        {
                            UnitConversionManager.UnitIndex elevationIndex = ElevationUnitIndex;
                            // The chamber height is computed in the elevation unit; see
                            // GetStorageChamberHeight.
                            rise = (double)GetStorageChamberHeight(DomainElement.Id, elevationIndex);
                            break;
                        }
                
                    case VolumeTypeEnum.Surface:
                        {
                            IUnitizedField pondMaxField = (IUnitizedField)this.DomainElementManager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
                            pondMaxField.WorkingUnitIndex = ElevationUnitIndex;
                            // The surface type and the volume-function type both use the same
                            // maximum-depth field.
                            rise = GetUnitizedFieldValue(pondMaxField, DomainElement.Id, ProfileUnitType.Elevation); 
                            break;
                        }
                    case VolumeTypeEnum.VolumeFunctionType:
                        {
                            IUnitizedField pondMaxField = (IUnitizedField)this.DomainElementManager.DomainElementField("VolumeFunctionType_PondMaxDepth", "Physical");
                            pondMaxField.WorkingUnitIndex = ElevationUnitIndex;
                            rise = GetUnitizedFieldValue(pondMaxField, DomainElement.Id, ProfileUnitType.Elevation); 
                            break;
                        }
                    default:
                        rise = Double.NaN;
                        break;
                }

                return rise;
            }
        }

        public override double SignedLength
        {
	        get 
	        { 
		        // Both ends start as GeometryPoint.Empty and are replaced only for the neighbour
		        // types accepted below.
		        GeometryPoint fromPoint = GeometryPoint.Empty; 
		        GeometryPoint toPoint = GeometryPoint.Empty;
		        double length;

                if (PreviousElementID != 0)
                {
                    int prevElementType = Project.DomainDataSet.DomainElementTypeID(PreviousElementID);
                    bool prevIsWetwell = false;
                    bool prevIsHeadwall = false;
                    // Only headwalls have their boundary type checked. A critical-depth boundary
                    // or a normal boundary lets the headwall count as an end point, and any other
                    // boundary type excludes it.
                    if (DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == (int)DomainElementType.Headwall)
                    {
                        IField finalBoundaryType = DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                        int boundaryType = (int)finalBoundaryType.GetValue(PreviousElementID);
                        if (boundaryType == (int)BoundaryConditionTypeEnum.CriticalDepth)
                        {
                            prevIsWetwell = true;
                        }
                        if (boundaryType == (int)BoundaryConditionTypeEnum.BoundaryNormalType)
                        {
                            prevIsHeadwall = true;
                        }
                    }

                    // The previous element supplies a point only if it is an open-channel node, a
                    // manhole or a headwall that passed the check above. A pond polygon on this
                    // side is not used.
                    if ((prevElementType == (int)DomainElementType.OpenChannelNode) || prevIsHeadwall || (prevElementType == (int)DomainElementType.ManholeElementManager) || prevIsWetwell)
                    {
                        fromPoint = GetPointGeometry(PreviousElementID);
                    }
                }
                if (NextElementID != 0)
                {

                    int nextElementType = Project.DomainDataSet.DomainElementTypeID(NextElementID);
                    bool nextIsWetwell = false;
                    bool nextIsHeadwall = false;
                    if ((DomainElementManager.DomainDataSet.DomainElementTypeID(NextElementID) == (int)DomainElementType.Headwall))
                    {
                        IField finalBoundaryType = DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                        int boundaryType = (int)finalBoundaryType.GetValue(NextElementID);
                        if (boundaryType == (int)BoundaryConditionTypeEnum.CriticalDepth)
                        {
                            nextIsWetwell = true;
                        }
                        if (boundaryType == (int)BoundaryConditionTypeEnum.BoundaryNormalType)
                        {
                            nextIsHeadwall = true;
                        }
                    }

                    // The next element is accepted for the same node types, and also for a pond
                    // polygon, whose first-ring center is used.
                    if ((nextElementType == (int)DomainElementType.OpenChannelNode) || nextIsHeadwall || (nextElementType == (int)DomainElementType.ManholeElementManager) || nextIsWetwell)
                    {
                        toPoint = GetPointGeometry(NextElementID);
                    }
                    else if(nextElementType == (int)DomainElementType.PondPolygon)
                    {
                        toPoint = GetPolygonGeometryCenter(NextElementID);
                    }
                }

                
                // The straight-line distance between the two end points is measured in the station
                // working unit, because both geometry helpers set that unit before reading.
                length = MathLibrary.CalculateLineLength(fromPoint, toPoint);

                if (VolumeType == VolumeTypeEnum.StorageChamber)
                {
                    // A storage chamber ignores the geometric distance and uses the dimensions of
                    // its chamber array instead.
                    length = (double)GetStorageChamberLength(this.DomainElement.Id);
                }
                

                // A missing neighbour on either side, or any length below 1 station unit, falls
                // back to 30 feet. This applies to a storage chamber length too. In meters the
                // fallback is 9.144.
                if (PreviousElementID == 0 || NextElementID == 0 || length < 1)
                {
                    length = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(this.StationUnitIndex).ConvertFrom(30, Unit.Feet);
                }

                return length;
	        }
	    }

        public override double DownstreamTopElevation
        {
            get
            {
                if (VolumeType == VolumeTypeEnum.PipeVolumeType)
                {
                    IUnitizedField pipeDiameterField = (IUnitizedField)this.DomainElementManager.DomainElementField("PipeVolumeType_PipeDiameter", "Physical");
                    pipeDiameterField.WorkingUnitIndex = ElevationUnitIndex;
                    // Top at the downstream end is the pipe's downstream invert plus its diameter.
                    // For other types it equals the upstream top.
                    return this.DownstreamInvertElevation + pipeDiameterField.GetDoubleValue(DomainElement.Id);
                }
                return this.UpstreamTopElevation;
            }
        }

        public override double DownstreamInvertElevation
        {
            get
            {
                if (VolumeType == VolumeTypeEnum.PipeVolumeType)
                {
                    IUnitizedField pipeDownstreamInvertField = (IUnitizedField)this.DomainElementManager.DomainElementField("PipeVolumeType_DownstreamInvert", "Physical");
                    pipeDownstreamInvertField.WorkingUnitIndex = ElevationUnitIndex;
                    return pipeDownstreamInvertField.GetDoubleValue(DomainElement.Id);
                }
                else
                {
                    // Every non-pipe pond has equal inverts, which is why the sloped-bottom
                    // drawing applies only to pipes.
                    return UpstreamInvertElevation;
                }
            }
        }

        protected override void ApplyGroundLinePoints(Area aArea)
        {
            // This draws from the component's own left and right ground elevations, not from the
            // outlet-based values of GetGroundLinePoints.
            aArea.Add(ProfileComponent.LeftStation, ProfileComponent.LeftGroundElevation);
            aArea.Add(ProfileComponent.RightStation, ProfileComponent.RightGroundElevation);
        }
        #endregion

        #region Accessors

        protected VolumeTypeEnum VolumeType
        {
            get
            {
                if (m_VolumeTypeField == null)
                {
                    m_VolumeTypeField = DomainElementManager.DomainElementField("VolumeType", "Physical");
                }
                // The value is read from the element on every access, so a change to the volume
                // type shows up on the next call.
                return (VolumeTypeEnum)m_VolumeTypeField.GetValue(DomainElement.Id);
            }
        }

        private Unit GetStorageUnit()
        {
            if (m_PondElevationStorageUnit == Unit.None)
            {
                // Both elevation-area and elevation-volume ponds take their storage unit from the
                // pond-elevation field of the elevation-area table. It is read through an empty
                // list manager, so no element row is needed.
                ICollectionField elevationField = (ICollectionField)this.DomainElementManager.DomainElementField("ElevationAreaListItem", "Physical");
                IUnitizedField elevationPondElevationField = (IUnitizedField)elevationField.GetEmptyCollectionFieldListManager().Field("ElevationAreaListItem_PondElevation");
                m_PondElevationStorageUnit = UnitConversionManager.Current.UnitAt(elevationPondElevationField.StorageUnitIndex);
            }
            return m_PondElevationStorageUnit;
        }

        #endregion

        #region Helper Functions

        private double GetGroundElevationAtOutletInFeet()
        {
            // Outlet nodes are the active manholes and headwalls whose upstream pond is this
            // element.
            Dictionary<int, DomainElementType> outletNodeIDsandTypes = this.GetPondOutletNodeIDsandTypes();

            IUnitizedField manholeGroundElevationField = (IUnitizedField)this.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("Physical_GroundElevation", "Physical");
            manholeGroundElevationField.WorkingUnitIndex = this.ElevationUnitIndex;

            IUnitizedField headwallGroundElevationField = (IUnitizedField)this.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_GroundElevation", "Physical");
            headwallGroundElevationField.WorkingUnitIndex = this.ElevationUnitIndex;

            double groundElevationInFeet = double.NegativeInfinity;
            foreach (var outletNode in outletNodeIDsandTypes)
            {
                // Any outlet that is not a manhole is read as a headwall, the only other type
                // returned by GetPondOutletNodeIDsandTypes.
                double groundElevationself = 0.0;

                if (outletNode.Value == DomainElementType.ManholeElementManager)
                {
                    groundElevationself = manholeGroundElevationField.GetDoubleValue(outletNode.Key);
                }
                else
                {
                    groundElevationself = headwallGroundElevationField.GetDoubleValue(outletNode.Key);
                }
                // The highest ground elevation among all outlets wins, starting from negative
                // infinity, so any real value replaces the start.
                groundElevationInFeet = Math.Max(groundElevationself, groundElevationInFeet);
            }
            
            return groundElevationInFeet;
        }

        private Dictionary<int, DomainElementType> GetPondOutletNodeIDsandTypes()
        {
            Dictionary<int, DomainElementType> outletNodeElementIDsandTypes = new Dictionary<int, DomainElementType>();

            // Retrieve the manholes, headwalls from the outlet and process which has the max ground elevations.
            IDomainElementManager manholeManager = this.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            FilterContextCollection findContextCollection = new FilterContextCollection();
            IField active = manholeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            IField upstreamManholeField = manholeManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            // Filters keep only active elements whose upstream pond ID equals this pond's ID.
            findContextCollection.Add(active, ComparisonOperator.EqualTo, (true));
            findContextCollection.Add(upstreamManholeField, ComparisonOperator.EqualTo, (this.DomainElement.Id));
            List<int> manholeIDs = new List<int>();
            using (var manholesIDColl = manholeManager.SelectElementIDs(new SortContextCollection(), findContextCollection))
            {
                for (int index = 0; index < manholesIDColl.Count; index++)
                {
                    // Dictionary.Add throws if the same ID is added twice, so an ID returned by
                    // both queries would raise an exception.
                    outletNodeElementIDsandTypes.Add(manholesIDColl[index], DomainElementType.ManholeElementManager);
                }
            }

            
            IDomainElementManager headwallManager = this.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
            active = headwallManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            upstreamManholeField = headwallManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            // The filters are cleared so that the manhole fields from the first query are not
            // applied to the headwall manager.
            findContextCollection.Clear();
            findContextCollection.Add(active, ComparisonOperator.EqualTo, (true));
            findContextCollection.Add(upstreamManholeField, ComparisonOperator.EqualTo, (this.DomainElement.Id));
            using (var headwallsIDColl = headwallManager.SelectElementIDs(new SortContextCollection(), findContextCollection))
            {
                for (int index = 0; index < headwallsIDColl.Count; index++)
                {
                    outletNodeElementIDsandTypes.Add(headwallsIDColl[index], DomainElementType.Headwall);
                }
            }


            return outletNodeElementIDsandTypes;
        }

        private double GetStorageChamberLength(int elementId)
        {
            IDomainProject project = this.Project;
            UnitConversionManager.UnitIndex stationIndex = this.StationUnitIndex;

            // All pieces are read in the station unit, because this value becomes a horizontal
            // length.
            int storageChamberID = PondProfileStorageChamberDimensionCalculator.GetStorageChamberID(project, elementId);
            double effectiveLength = PondProfileStorageChamberDimensionCalculator.GetEffectiveLength(project, storageChamberID, stationIndex);

            IField sideBySideCount = this.Project.DomainDataSet.FieldManager.DomainElementField("StorageChamberSystemType_ChambersPerRow",
                StorageChamberAlternativeID, (int)DomainElementType.PondPolygon);
            int chambersPerRow = (int)sideBySideCount.GetValue(elementId);

            
            double arrayLength = PondProfileStorageChamberDimensionCalculator.GetChamberArrayLength(project, storageChamberID, chambersPerRow, effectiveLength, stationIndex);
            double wallThickness = PondProfileStorageChamberDimensionCalculator.GetWallThickness(project, storageChamberID, stationIndex);
            // The array length is the chamber array plus two walls, two end fills, one header
            // width and two side-slope runs. Values of 20, 0.5, 1, 2, and a slope of 1.5 on a
            // height of 4 give 20 + 1 + 2 + 2 + 12 = 37.
            arrayLength += 2.0 * wallThickness; // add side wall lengths
            double endFill = PondProfileStorageChamberDimensionCalculator.GetEndFill(project, elementId, stationIndex);
            arrayLength += endFill * 2.0; // add fill material at both ends
            double headerWidth = PondProfileStorageChamberDimensionCalculator.GetHeaderWidth(project, elementId, stationIndex);
            arrayLength += headerWidth; // append header width on one end
            // The side-slope ratio is multiplied by the chamber height, which is computed in the
            // station unit here so the run adds in the same unit as the other lengths.
            double sideSlope = (double)PondProfileStorageChamberDimensionCalculator.GetSideSlope(project, elementId) * this.GetStorageChamberHeight(elementId, stationIndex);
            arrayLength += 2 * sideSlope; // add side slope lengths

            return arrayLength;
        }

        private double GetStorageChamberHeight(int elementId, UnitConversionManager.UnitIndex elevationIndex)
        {
            IDomainProject project = this.Project;

            int storageChamberID = PondProfileStorageChamberDimensionCalculator.GetStorageChamberID(project, elementId);

            double height = 0.0;

            // get chamber height
            double containerHeight = PondProfileStorageChamberDimensionCalculator.GetInternalContainerHeight(project, storageChamberID, elevationIndex);
            double wallThickness = PondProfileStorageChamberDimensionCalculator.GetWallThickness(project, storageChamberID, elevationIndex);

            // Internal container height plus a wall above and below. The larger of this and the
            // header height is taken, and vertical fill is added on top: 3 + 2 × 0.25 = 3.5, a
            // header of 3 keeps 3.5, and a fill of 1.5 gives 5.
            double containerLength = containerHeight + 2.0 * wallThickness;
            double headerHeight = PondProfileStorageChamberDimensionCalculator.GetHeaderHeight(project, elementId, elevationIndex);

            // check header height
            if (headerHeight >= containerLength)
                containerLength = headerHeight;

            height += containerLength;

            // add vertical fill
            double verticalFill = PondProfileStorageChamberDimensionCalculator.GetVerticalFill(project, elementId, elevationIndex);

            height += verticalFill;

            return height;
        }

        private GeometryPoint GetPointGeometry(int elementId)
        {
            // The node geometry field is read in the station unit, so the coordinates match the
            // unit of the 30-foot fallback in SignedLength.
            IField elementGeometry = this.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry",
               HmiGeometryAlternativeID, HydraulicNodeElementTypeID);
            ((IUnitizedField)elementGeometry).WorkingUnitIndex = this.StationUnitIndex;
            GeometryPoint result = ((IGeometryPointField)elementGeometry).GetPoint(elementId);
            return result;
            
        }

        private GeometryPoint GetPolygonGeometryCenter(int elementId)
        {
            IField elementGeometry = this.Project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry",
                HmiGeometryAlternativeID, (int)DomainElementType.PondPolygon);
            ((IUnitizedField)elementGeometry).WorkingUnitIndex = this.StationUnitIndex;
            GeometryPoint[][] polygonPoints = ((IGeometryPolygonField)elementGeometry).GetRings(elementId);
            // Only the first ring of the polygon is used for the center; an element with no rings
            // would make this index throw.
            GeometryPoint result = MathLibrary.CalculatePolygonCenterPoint(polygonPoints[0]);

            return result;

        }

        #endregion

    }
}
