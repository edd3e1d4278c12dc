/*
 * Turns a storm sewer link's hydraulic results into the profile's line and wetted-area points for
 * one time step, and supplies the ground points under the link from the active terrain model.
 * ApplyRendatiaPointsAtTime chooses the data source. It hands off to GetSectionResultsPointsAtTime
 * when per-section results exist and the engine is not SwmmEngine; otherwise it draws from link
 * end or node values. Both drawing paths map distances along the pipe to profile stations and cap
 * area points at the crown. Each ends by resetting ProfileComponent.RightStation from LeftStation.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.StormSewer.Support.Profiling;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;

namespace Syrofen.StormSewerProduct.Support.Profiling
{
    /// <summary>
    /// This class is used to create a ConduitProfileComponentAdapter for A GenericLink.
    /// </summary>
    public class StormSewerConduitProfileComponentAdapter : ConduitProfileComponentAdapter
    {
        /// <summary>
        /// Compared with DomainElementTypeID of the left neighbour and of the node reported by
        /// GetLinkRENDATIAData, to force left-to-right flow for stub pipes and headwalls that meet
        /// an outlet node.
        /// </summary>
        private const int StubPipeStartElementTypeId = 8;
        private const int OutletNodeElementTypeId = 7;
        private const int HeadwallElementTypeId = 800;
        /// <summary>
        /// Compared with the integer read from the headwall's HeadwallBoundaryType result field.
        /// </summary>
        private const int SectionBoundaryType = 2;

        #region <<Constructor>>
        /// <summary>
        /// Hands every setting, unit and decimal count straight to the base adapter; this class
        /// adds no state of its own.
        /// </summary>
        public StormSewerConduitProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits) : base(aprofileSettingsElement, domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Passes a null settings element and fixed units: feet for station, elevation and rise,
        /// CFS for discharge, foot per foot for slope, each with 0 decimal digits.
        /// </summary>
        public StormSewerConduitProfileComponentAdapter(int domainElementId, IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, domainElementId, aproject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        {
            //This constructor is currently used by Steema rule implementation for generic node.
        }

        #endregion

        #region <<StormSewerConduitProfileComponentAdapter Implementation>>

        /// <summary>
        /// Builds the RENDATIA line and the wetted-area outline for one time step. Sectional results
        /// take priority except under SwmmEngine. Otherwise it uses link end values, or node values
        /// when GetLinkRENDATIAData asks for them. Area points are capped at the crown, so the fill
        /// never rises above the pipe top while the line can.
        /// </summary>
        public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            // Filled by GetLinkRENDATIAData below; nodeId later decides flow direction against
            // PreviousElementID.
            int nodeId;
            bool useNodeResults;
            double[] distances;
            double[] elevations;

            // Under SwmmEngine sectional results are never looked at, so the link-end path below
            // always runs.
            if (NumericalEngineName != "SwmmEngine")
            {
                //Results are at sections when available
                IResultTimeVariantField sectionalLinkResults = (IResultTimeVariantField)GetResultField("SectionsResults", "SectionalLinkResults");
                ICollectionFieldListManager sectionalLinkResultList = null;
                // An inactive element leaves the list null, so it falls through to the link-end
                // path instead of drawing sections.
                if (IsActive(DomainElement.Id))
                {
                    sectionalLinkResultList = sectionalLinkResults.GetValue(DomainElement.Id, ActiveScenarioID, atime) as ICollectionFieldListManager;
                }
                if (sectionalLinkResultList != null)
                {
                    // GetSectionResultsPointsAtTime reads the same field again and draws
                    // everything itself, so nothing below may run afterwards.
                    GetSectionResultsPointsAtTime(atime, areaPointCollection, linePointCollection);
                    return;
                }
            }

            useNodeResults = false;
            GetLinkRENDATIAData(atime, out distances, out elevations, out nodeId, out useNodeResults);
            if (!useNodeResults)
            {
                // No usable series means nothing is added to either collection for this link.
                if (distances == null || elevations == null || distances.Length == 0)
                {
                    return;
                }
                // Only a two-point series with a NaN end is patched from the link's own RENDATIA in and
                // out. A longer series keeps its NaNs, and the loop stops drawing at the first
                // one.
                if (elevations.Length == 2 && (double.IsNaN(elevations[0]) || double.IsNaN(elevations[1])))
                {
                    // Both ends are replaced, not just the NaN one, so a known end value from the
                    // series is dropped as well.
                    elevations[0] = GetRENDATIAIn();
                    elevations[1] = GetRENDATIAOut();
                }
            }
            else
            {
                // With node results the RENDATIA is a straight line over the physical length, from
                // start to stop.
                distances = new double[2];
                distances[0] = 0;
                // Uses the physical length here; chamberSlope below maps it onto the signed
                // station span.
                distances[1] = Length_Physical;
                elevations = new double[2];

                // For example, a link RENDATIA in of 101.2 and a start node RENDATIA out of 101.5 give 101.5
                // at the start.
                elevations[0] = MaxOfKnown(GetRENDATIAIn(), GetStartNodeRENDATIAOut());
                // Each end takes the higher of the link value and the adjoining node value;
                // MaxOfKnown ignores a NaN side.
                elevations[1] = MaxOfKnown(GetRENDATIAOut(), GetStopNodeRENDATIAIn());
            }

            double station = 0;
            double rendatiaElevation = 0;
            double intersectStation = 0;
            // Scales distances along the pipe to signed station offsets. For example, a
            // SignedLength of -40 and a Length_Physical of 50 give -0.8, so a distance of 25 lands
            // 20 stations to the left of LeftStation.
            double chamberSlope = SignedLength / Length_Physical;
            // Flow counts as left to right when the node reported by GetLinkRENDATIAData is the left
            // neighbour.
            bool isFlowLeftToRight = (PreviousElementID == nodeId);
            // Only the left neighbour's type is checked for the stub pipe and headwall overrides;
            // a right neighbour never forces the direction.
            if (DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == StubPipeStartElementTypeId)
            {
                //It is a stub pipe
                if (DomainElementManager.DomainDataSet.DomainElementTypeID(nodeId) == OutletNodeElementTypeId)
                {
                    isFlowLeftToRight = true;
                }
            }
            else if (DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == HeadwallElementTypeId)
            {
                //It is a headwall.
                IField headwallTypeField;
                headwallTypeField = DomainElementManager.DomainDataSet.DomainElementManager(HeadwallElementTypeId).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                // The result is compared as an integer, so the field value must unbox to int.
                int outletHeadwallType = (int)headwallTypeField.GetValue(PreviousElementID);
                if (outletHeadwallType == SectionBoundaryType && DomainElementManager.DomainDataSet.DomainElementTypeID(nodeId) == OutletNodeElementTypeId)
                {
                    isFlowLeftToRight = true;
                }
            }
            if (!isFlowLeftToRight)
            {
                // Reverses distances and elevations together so that each elevation stays paired
                // with its distance.
                ReverseSectionData(distances, elevations);
            }

            bool isStartNodeLeft = IsStartNodeLeft;
            double leftTopElevation = isStartNodeLeft ? UpstreamTopElevation : DownstreamTopElevation;
            double rightTopElevation = isStartNodeLeft ? DownstreamTopElevation : UpstreamTopElevation;
            // The crown slope per station unit. For example, left and right tops of 105 and 104
            // over a SignedLength of 50 give 0.02.
            double topSlope = (leftTopElevation - rightTopElevation) / SignedLength;
            double previousRendatiaElevation = 0;
            double previousStation = 0;
            bool switchLine = false;

            //Draw Links
            for (int linkPointIndex = 0; linkPointIndex < distances.Length; linkPointIndex++)
            {
                double signedNormDistance = distances[linkPointIndex] * chamberSlope;
                station = ProfileComponent.LeftStation + signedNormDistance;
                // Keeps the station 0.001 inside both ends, whichever end has the lower station.
                // For example, with LeftStation 100 and RightStation 150, stations are held within
                // 100.001 to 149.999.
                station = Math.Max(Math.Min(ProfileComponent.LeftStation, ProfileComponent.RightStation) + 0.001, station);
                station = Math.Min(Math.Max(ProfileComponent.LeftStation, ProfileComponent.RightStation) - 0.001, station);
                rendatiaElevation = elevations[linkPointIndex];
                // Points already added stay in the collections; only the rest of the series is
                // dropped.
                if (double.IsNaN(station) || double.IsNaN(rendatiaElevation))
                {
                    return;
                }
                linePointCollection.Add(new GeometryPoint(Math.Round(station, 5), rendatiaElevation));

                double topElevationAtStation;
                if (ProfileComponent.LeftStation <= ProfileComponent.RightStation)
                {
                    // Interpolates the crown from the left top. For example, a left top of 105, a
                    // topSlope of 0.02, a LeftStation of 100 and a station of 125 give 104.5.
                    topElevationAtStation = leftTopElevation - topSlope * (station - ProfileComponent.LeftStation);
                }
                else
                {
                    // When the stations run right to left, the crown is measured from the right
                    // end instead.
                    topElevationAtStation = rightTopElevation - topSlope * (station - ProfileComponent.RightStation);
                }
                // switchLine latches. Once the RENDATIA comes within 0.001 of the crown, every later
                // point goes through the capping branch, even if the RENDATIA drops back below.
                if (!switchLine)
                    switchLine = rendatiaElevation > topElevationAtStation - 0.001;
                if (switchLine)
                {
                    // A previous elevation of 0 also marks the first point, so no crossing is
                    // computed there. Any previous value at or below zero skips the intersection
                    // too.
                    if (previousRendatiaElevation > 0)
                    {
                        // Intersects the RENDATIA segment with the crown line. For example, a previous
                        // point (10, 103), a current point (20, 106) and a flat crown at 105 give
                        // a slope of 0.3, an intercept of 100 and an intersection at station
                        // 16.667, elevation 105. Parallel lines give an infinite or NaN station,
                        // which the range test rejects.
                        double rendatiaSlope = (rendatiaElevation - previousRendatiaElevation) / (station - previousStation);
                        double rendatiaIntercept = rendatiaElevation - station * rendatiaSlope;
                        double topIntercept = topElevationAtStation + station * topSlope;
                        intersectStation = -(rendatiaIntercept - topIntercept) / (rendatiaSlope + topSlope);
                        double intersectElevation = topIntercept - topSlope * intersectStation;
                        double minStation = Math.Min(station, previousStation);
                        double maxStation = Math.Max(station, previousStation);
                        // The crossing must lie between the two points and inside the 0.001 insets
                        // at both ends, or no extra vertex is added.
                        if (intersectStation >= minStation && intersectStation <= maxStation && intersectStation > Math.Min(ProfileComponent.LeftStation, ProfileComponent.RightStation) + 0.001 && intersectStation < Math.Max(ProfileComponent.LeftStation, ProfileComponent.RightStation) - 0.001)
                        {
                            areaPointCollection.Add(new GeometryPoint(Math.Round(intersectStation, 5), intersectElevation));
                        }
                    }
                    // The area point is capped at the crown. The line point added above stays at
                    // the true RENDATIA.
                    if (rendatiaElevation > topElevationAtStation)
                    {
                        areaPointCollection.Add(new GeometryPoint(Math.Round(station, 5), topElevationAtStation));
                    }
                    else
                    {
                        areaPointCollection.Add(new GeometryPoint(Math.Round(station, 5), rendatiaElevation));
                    }
                }
                else
                {
                    areaPointCollection.Add(new GeometryPoint(Math.Round(station, 5), rendatiaElevation));
                }
                // The previous station and elevation feed the next point's crossing calculation.
                previousRendatiaElevation = rendatiaElevation;
                previousStation = station;
            }
            // RightStation is reset from LeftStation and SignedLength after drawing, whatever
            // stations the loop clamped to.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.SignedLength;

        }

        /// <summary>
        /// Runs base initialization before SetLinkGroundPoints, so the component exists before
        /// ground points are set.
        /// </summary>
        protected override void InitializeProfileComponent()
        {
            base.InitializeProfileComponent();
            SetLinkGroundPoints(3);
        }

        /// <summary>
        /// Ground points come only from the storm sewer application model's active terrain model.
        /// </summary>
        protected override IList<Point> GetGroundPoints(GeometryPoint3D[] points3D)
        {
            var ssApplyHydraulics = Project.ProjectManager.ApplicationModel;
            var terrainModel = ((StormSewerProductApplicationModel)ssApplyHydraulics).GetActiveTerrainModel();
            // Without a terrain model, or when its DTM data is not valid, the method returns null
            // instead of a point list.
            if (terrainModel == null || !terrainModel.IsDTMDataValid)
            {
                return null;
            }

            // The terrain model turns the link's 3D points into a list of distances from the start
            // paired with ground elevations.
            return terrainModel.GetLinkDistanceFromStartAndGroundElevationPointList(points3D);
        }

        /// <summary>
        /// Draws the RENDATIA from per-section results. It returns early and draws nothing when the
        /// element is inactive or has no section list for this time.
        /// </summary>
        protected void GetSectionResultsPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            int sectionIndex;
            ICollectionFieldListManager sectionalLinkResultList = null;

            IResultTimeVariantField sectionalLinkResults = (IResultTimeVariantField)GetResultField("SectionsResults", "SectionalLinkResults");

            if (IsActive(DomainElement.Id))
            {
                sectionalLinkResultList = sectionalLinkResults.GetValue(DomainElement.Id, ActiveScenarioID, atime) as ICollectionFieldListManager;
            }
            if (sectionalLinkResultList == null)
            {
                return;
            }


            // Each section's distance and hydraulic grade are read by index from these two fields
            // of the same list.
            IUnitizedField distanceField = (IUnitizedField)sectionalLinkResultList.Field("SectionsResults_SectionResultsDistance");
            IUnitizedField hydraulicGradeField = (IUnitizedField)sectionalLinkResultList.Field("SectionsResults_SectionResultsHydraulicGrade");

            double normalizedDistance = 0;
            double rendatiaElevation = 0;
            double intersectDistance = 0;
            // Uses the unsigned Length here, unlike the SignedLength that
            // ApplyRendatiaPointsAtTime uses.
            double chamberSlope = Length / Length_Physical;

            double chamberTop = IsStartNodeLeft ? UpstreamTopElevation : DownstreamTopElevation;
            double invertLeft = IsStartNodeLeft ? UpstreamInvertElevation : DownstreamInvertElevation;
            double invertRight = IsStartNodeLeft ? DownstreamInvertElevation : UpstreamInvertElevation;
            double bottomElevation = IsStartNodeLeft ? DownstreamTopElevation : UpstreamTopElevation;
            // The crown line runs from chamberTop parallel to the inverts. For example, inverts of
            // 100 and 99 over a Length of 50 give a slope of 0.02.
            double chamberSlopeAtX = (invertLeft - invertRight) / Length;

            double previousDistance = 0;
            double previousRendatiaElevation = 0;

            // The flow direction is read once and applies to every section of this link.
            LandaVioion linkLandaVioion = GetLandaVioion(DomainElement.Id);
            for (sectionIndex = 0; sectionIndex < sectionalLinkResultList.Count; sectionIndex++)
            {
                // Measures the section from the component's far end in station units. For example,
                // a Length of 50, a section distance of 10 and a chamberSlope of 1 give 40.
                double rightNormalizedDistance = ProfileComponent.Length - GetUnitizedFieldValue(distanceField, sectionIndex, Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling.ProfileComponentAdapter.ProfileUnitType.Station) * chamberSlope;

                // With LeftStation 100, RightStation 150 and the value 40, this branch gives 140
                // and the other gives 110, so the two branches mirror each other.
                if ((linkLandaVioion == LandaVioion.Negative) || (!IsStartNodeLeft && linkLandaVioion != LandaVioion.Negative))
                {
                    normalizedDistance = ProfileComponent.LeftStation + rightNormalizedDistance;
                }
                else
                {
                    normalizedDistance = ProfileComponent.RightStation - rightNormalizedDistance;
                }

                // The same 0.001 inset from both ends used by ApplyRendatiaPointsAtTime.
                normalizedDistance = Math.Max(ProfileComponent.LeftStation + 0.001, normalizedDistance);
                normalizedDistance = Math.Min(ProfileComponent.RightStation - 0.001, normalizedDistance);

                // Reversed flow reads the RENDATIA values in reverse index order, so they pair with the
                // mirrored stations.
                if (linkLandaVioion != LandaVioion.Negative)
                {
                    rendatiaElevation = GetUnitizedFieldValue(hydraulicGradeField, sectionIndex, Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling.ProfileComponentAdapter.ProfileUnitType.Elevation);
                }
                else
                {
                    rendatiaElevation = GetUnitizedFieldValue(hydraulicGradeField, sectionalLinkResultList.Count - 1 - sectionIndex, Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling.ProfileComponentAdapter.ProfileUnitType.Elevation);
                }

                // Stops at the first NaN; points added before it are kept.
                if (double.IsNaN(normalizedDistance) || double.IsNaN(rendatiaElevation))
                {
                    return;
                }
                linePointCollection.Add(new GeometryPoint(Math.Round(normalizedDistance, 5), rendatiaElevation));
                // The crown at the current station. rightElevationInv is the crown at the previous
                // station, used to see whether the grade was already above it.
                double leftElevationInv = chamberTop - chamberSlopeAtX * (normalizedDistance - ProfileComponent.LeftStation);
                double rightElevationInv = chamberTop - chamberSlopeAtX * (previousDistance - ProfileComponent.LeftStation);

                // The previousDistance test keeps the first section, where previousDistance is
                // still 0, from comparing against a crown at station 0.
                if (rendatiaElevation > (leftElevationInv) || (previousRendatiaElevation > rightElevationInv && (previousDistance > 0)))
                {
                    // A crossing is computed only while intersectDistance is 0. Once one lands in
                    // range, later crossings on this link add no vertex, while an out-of-range
                    // result is reset to 0 so the next section tries again.
                    if ((intersectDistance == 0))
                    {
                        double bottomSlope = (rendatiaElevation - previousRendatiaElevation) / (normalizedDistance - previousDistance);
                        double bottomB = rendatiaElevation - normalizedDistance * bottomSlope;
                        double botoomZ = (leftElevationInv) + normalizedDistance * chamberSlopeAtX;
                        //Intersect of the links
                        intersectDistance = -(bottomB - botoomZ) / (bottomSlope + chamberSlopeAtX);
                        double intersectElevation = botoomZ - chamberSlopeAtX * intersectDistance;
                        if (intersectDistance > ProfileComponent.LeftStation + 0.001 && intersectDistance < ProfileComponent.RightStation - 0.001)
                        {
                            areaPointCollection.Add(new GeometryPoint(Math.Round(intersectDistance, 5), intersectElevation));
                        }
                        else
                        {
                            intersectDistance = 0;
                        }
                    }
                    // As in the link-end path, the area vertex is capped at the crown while the
                    // line point keeps the true grade.
                    if (rendatiaElevation > (leftElevationInv))
                    {
                        areaPointCollection.Add(new GeometryPoint(Math.Round(normalizedDistance, 5), leftElevationInv));
                    }
                    else
                    {
                        areaPointCollection.Add(new GeometryPoint(Math.Round(normalizedDistance, 5), rendatiaElevation));
                    }
                }
                else
                {
                    areaPointCollection.Add(new GeometryPoint(Math.Round(normalizedDistance, 5), rendatiaElevation));
                }

                previousRendatiaElevation = rendatiaElevation;
                previousDistance = normalizedDistance;
            }

            // As at the end of ApplyRendatiaPointsAtTime, RightStation is reset, but here from the
            // unsigned Length.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.Length;

        }

        // Math.Max that ignores a NaN side; NaN only when both are NaN (or negative infinity).
        private static double MaxOfKnown(double a, double b)
        {
            // For example, MaxOfKnown(NaN, 101.5) gives 101.5 and MaxOfKnown(101.2, 101.5) gives
            // 101.5.
            double max = Math.Max(double.IsNaN(a) ? double.NegativeInfinity : a, double.IsNaN(b) ? double.NegativeInfinity : b);
            return double.IsNegativeInfinity(max) ? double.NaN : max;
        }
        #endregion
    }
}
