/*
 * Builds the channel link's parts of a profile drawing. At one time step it adds energy-grade
 * points, a RENDATIA line and an area polygon from the link's section results, plus a two-row
 * annotation with rise and material above flow at the link's mid-station. Section distances are
 * scaled into profile stations and clamped inside the link's station span by STATION_TOLERANCE.
 * Both point-producing methods finish, when no NaN stops them early, by resetting
 * ProfileComponent.RightStation from LeftStation. Rise, top elevations and material are not
 * stored: every read goes through GetRiseAndMaterialValue, which takes them from whichever end
 * node carries a cross section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// ChannelProfileComponentAdapter uses cx properties in place of custom shape properties.
    /// </summary>
    public class ChannelProfileComponentAdapter : LinkProfileComponentAdapterBase
    {
        #region Constructors

        /// <summary>
        /// Passes every setting, unit and decimal-digit count straight to the base adapter; nothing
        /// is stored here.
        /// </summary>
        public ChannelProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement, int domainElementId,
                                              IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter,
                                              double aleftStation, int apreviousElementId, int anextElementId,
                                              Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                              Unit astationUnit, int astationDecimalDigits,
                                              Unit aelevationUnit, int aelevationDecimalDigits,
                                              Unit adischargeUnit, int adischargeDecimalDigits,
                                              Unit aslopeUnit, int aslopeDecimalDigits,
                                              Unit ariseUnit, int ariseDecimalDigits)
            : base(aprofileSettingsElement, domainElementId, aproject, resultProfileAdapter, aleftStation,
                   apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits,
                   aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit,
                   aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        { }

        /// <summary>
        /// Builds an adapter with no profile settings element and fixed display defaults: feet for
        /// station, elevation and rise, CFS for discharge, foot per foot for slope, each with zero
        /// decimal digits.
        /// </summary>
        public ChannelProfileComponentAdapter(int domainElementId,
                                              IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter,
                                              double aleftStation, int apreviousElementId, int anextElementId,
                                              Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(null, domainElementId, aproject, resultProfileAdapter, aleftStation,
                   apreviousElementId, anextElementId, elementIdToStationDataMap, Unit.Feet, 0,
                   Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Appends one point per section to pointCollection, taking the station from the scaled
        /// section distance and the grade from the section energy grade. Adds nothing when either
        /// array is missing. Stops at the first NaN station or grade, keeping the points already
        /// added and skipping the RightStation reset at the end.
        /// </summary>
        public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight,
            ref GeometryPointCollection pointCollection)
        {
            int previousElemId;
            double[] sectionDists, sectionEnergyGrades;

            // The base fills the distances and grades, plus the element the data treats as
            // upstream; that id is compared below with the profile's own previous element to tell
            // the direction.
            GetLinkEGLData(atime, out sectionDists, out sectionEnergyGrades, out previousElemId);

            if (sectionDists == null || sectionEnergyGrades == null)
            {
                return;
            }

            double stationValue = 0;
            double gradeValue = 0;
            // Signed scale from physical length to profile length, so a negative SignedLength
            // makes offsets run leftwards. Example: SignedLength -200 and Length_Physical 100 turn
            // a section distance of 25 into an offset of -50.
            double ratio = SignedLength / Length_Physical;

            // The direction agrees when the element upstream in the results is the element drawn
            // to the left of this link.
            bool isLeftToRight = (PreviousElementID == previousElemId);

            // Special case - pump or head wall - assumes not start or end node, i.e. 2 links
            //
            if (DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == (int)DomainElementType.HTable)
            {
                // Here the left neighbour is an HTable element while the results name a pump
                // station as upstream, so the ids differ and the test above gave false; this
                // forces the data to be taken as left to right.
                if (DomainElementManager.DomainDataSet.DomainElementTypeID(previousElemId) == (int)DomainElementType.PumpStationElementManager)
                {
                    isLeftToRight = true;
                }
            }
            else if (DomainElementManager.DomainDataSet.DomainElementTypeID(PreviousElementID) == (int)DomainElementType.Headwall)
            {
                // For a headwall neighbour the derived boundary type is read. Only a pump-station
                // outlet headwall with a pump station upstream gets the same override.
                IField field = DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                int type = (int) field.GetValue(PreviousElementID);
                if (type == (int)HeadwallNetworkBoundaryType.PumpStationOutlet &&
                    DomainElementManager.DomainDataSet.DomainElementTypeID(previousElemId) == (int)DomainElementType.PumpStationElementManager)
                {
                    isLeftToRight = true;
                }
            }

            // The adapter values and elements have a specific left to right direction. But
            // the results of sewers should arrange by flow direction. 
            //
            if (isLeftToRight == false)
            {
                // Called on both arrays only when the direction test and its overrides leave the
                // data against the drawing order, and before any point is added.
                ReverseSectionData(sectionDists, sectionEnergyGrades);
            }

            for (int point = 0; point < sectionDists.Length; point++)
            {
                double offset = sectionDists[point] * ratio;

                stationValue = ProfileComponent.LeftStation + offset;

                // Guarantee the point is between the endpoints.
                //  StationValue is between the markers if the link is swerving i.e. not linear.
                //
                stationValue = Math.Max(
                    Math.Min(ProfileComponent.LeftStation, ProfileComponent.RightStation) + STATION_TOLERANCE,
                    stationValue);

                // Clamping against the min and max of the two stations works whichever way the
                // link is drawn. Example: LeftStation 1000, RightStation 800 and offset -250 give
                // 750, which is raised to 800 + STATION_TOLERANCE.
                stationValue = Math.Min(
                    Math.Max(ProfileComponent.LeftStation, ProfileComponent.RightStation) - STATION_TOLERANCE,
                    stationValue);

                gradeValue = sectionEnergyGrades[point];

                if (double.IsNaN(stationValue) || double.IsNaN(gradeValue))
                {
                    return;
                }

                // Stations are rounded to five decimals; grades are added unrounded.
                pointCollection.Add(new GeometryPoint(Math.Round(stationValue, 5), gradeValue));
            }

            // Reset from SignedLength, so RightStation ends below LeftStation when SignedLength is
            // negative.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.SignedLength;
        }

        /// <summary>
        /// Fills the RENDATIA line with every section point, and fills the area polygon with the RENDATIA
        /// capped at the channel top line.
        /// </summary>
        public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            // Section results are stored per time step. Only an active element is queried; an
            // inactive one or a missing collection ends the call with nothing added and
            // RightStation unchanged.
            IResultTimeVariantField fld = (IResultTimeVariantField) GetResultField("SectionsResults", "SectionalLinkResults");
            ICollectionFieldListManager collectionMgr = null;

            if (IsActive(DomainElement.Id))
            {
                collectionMgr = fld.GetValue(DomainElement.Id, ActiveScenarioID, atime) as ICollectionFieldListManager;
            }

            if (collectionMgr == null)
            {
                return;
            }

            // Distance and hydraulic grade columns of the section collection, read by row index in
            // the loop.
            IUnitizedField distanceFld = (IUnitizedField)collectionMgr.Field("SectionsResults_SectionResultsDistance");
            IUnitizedField gradeFld = (IUnitizedField)collectionMgr.Field("SectionsResults_SectionResultsHydraulicGrade");

            double newStation = 0.0, newGrade = 0.0, newStationAtStart = 0.0;
            // Scales physical section distances to the profile Length; it is unsigned here, unlike
            // the ratio in the energy-grade method.
            double sectionLinkRatio = Length / Length_Physical;

            // Top-of-channel elevation at the left and right ends: each end's invert plus its cx
            // rise, swapped when the start node is drawn on the right.
            double startEl = IsStartNodeLeft ? UpstreamTopElevation : DownstreamTopElevation;
            double topEndEl = IsStartNodeLeft ? DownstreamTopElevation : UpstreamTopElevation;
            // Drop in top elevation per station unit from left to right, so the top line is
            // startEl - slp * (station - LeftStation). Example: tops of 10 and 8 over a Length of
            // 20 give slp 0.1.
            double slp = (startEl - topEndEl) / Length;

            double lastGrade = 0;
            double lastStation = 0;

            // Decides both the station formula and the row order used for grades below.
            LandaVioion landaVioion = GetLandaVioion(DomainElement.Id);

            for (int i = 0; i < collectionMgr.Count; i++)
            {
                // Measured back from the far end. Example: Length 100, ratio 1 and a section
                // distance of 20 give offset 80.
                double offset = ProfileComponent.Length - GetUnitizedFieldValue(distanceFld, i, ProfileUnitType.Station) * sectionLinkRatio;

                if (landaVioion == LandaVioion.Negative ||
                    ((IsStartNodeLeft == false) && landaVioion != LandaVioion.Negative))
                {
                    // This gives LeftStation + 80 in the example. The else branch gives
                    // RightStation - 80, which equals LeftStation + 20 when RightStation is
                    // LeftStation + Length. The condition reduces to landaVioion being Negative or
                    // the start node lying on the right.
                    newStation = ProfileComponent.LeftStation + offset;
                }
                else
                {
                    newStation = ProfileComponent.RightStation - offset;
                }

                // Unlike the energy-grade clamp, this clamp assumes LeftStation is below
                // RightStation.
                newStation = Math.Max(ProfileComponent.LeftStation + STATION_TOLERANCE, newStation);
                newStation = Math.Min(ProfileComponent.RightStation - STATION_TOLERANCE, newStation);

                if (landaVioion != LandaVioion.Negative)
                {
                    newGrade = GetUnitizedFieldValue(gradeFld, i, ProfileUnitType.Elevation);
                }
                else
                {
                    // For Negative, grade rows are read from the end, so the first station is
                    // paired with the last grade.
                    newGrade = GetUnitizedFieldValue(gradeFld, collectionMgr.Count - 1 - i, ProfileUnitType.Elevation);
                }
                // A NaN stops the walk, keeping the earlier line and area points and skipping the
                // RightStation reset.
                if (double.IsNaN(newStation) || double.IsNaN(newGrade))
                {
                    return;
                }

                // Just draw the used section data
                linePointCollection.Add(new GeometryPoint(Math.Round(newStation, 5), newGrade));

                // Top line at this station and at the previous one, from the same startEl and slp.
                double slopeValue = startEl - (slp * (newStation - ProfileComponent.LeftStation));
                double previousSlopeValue = startEl - (slp * (lastStation - ProfileComponent.LeftStation));

                // The area is capped wherever the RENDATIA is above the channel top line, now or at the
                // previous point. lastStation > 0 skips this check on the first iteration.
                if (newGrade > slopeValue || (lastGrade > previousSlopeValue && lastStation > 0))
                {
                    // An intersection is computed only while newStationAtStart is zero. Once one
                    // lands strictly inside the station span, later crossings in this call add no
                    // intersection point. One that lands outside the span resets the value to
                    // zero, so the next crossing is tried.
                    if (newStationAtStart == 0)
                    {
                        double linearSlope = (newGrade - lastGrade) / (newStation - lastStation);
                        double linearYInt = newGrade - (newStation * linearSlope);
                        double nodeSlopeYInt = slopeValue + (newStation * slp);

                        // Intersects the RENDATIA segment from the previous point with the top line.
                        // Two lines y = a + b*x and y = c - s*x meet at x = (c - a)/(b + s).
                        newStationAtStart = -(linearYInt - nodeSlopeYInt) / (linearSlope + slp);
                        // Example: LeftStation 0, startEl 10, slp 0.1, previous point (10, 8) and
                        // new point (20, 10) give linearSlope 0.2, linearYInt 6 and nodeSlopeYInt
                        // 10. The crossing is at station 13.333 with grade 8.667, which lies on
                        // both lines.
                        double stationGradeValue = nodeSlopeYInt - (slp * newStationAtStart);

                        if (newStationAtStart > ProfileComponent.LeftStation + STATION_TOLERANCE &&
                            newStationAtStart < ProfileComponent.RightStation - STATION_TOLERANCE)
                        {
                            // Only add point if it it won't go beyond the max Y of the channel profile.
                            areaPointCollection.Add(new GeometryPoint(Math.Round(newStationAtStart, 5), stationGradeValue));
                        }
                        else
                        {
                            newStationAtStart = 0;
                        }
                    }

                    // Above the top line the area takes the top-line value, so the (20, 10) point
                    // in the example is stored as (20, 8). A point back under the top after a
                    // crossing keeps its own grade.
                    if (newGrade > slopeValue)
                    {
                        areaPointCollection.Add(new GeometryPoint(Math.Round(newStation, 5), slopeValue));
                    }
                    else
                    {
                        areaPointCollection.Add(new GeometryPoint(Math.Round(newStation, 5), newGrade));
                    }
                }
                else
                {
                    areaPointCollection.Add(new GeometryPoint(Math.Round(newStation, 5), newGrade));
                }

                // Stored after the clamp, so the next crossing test and intersection use the
                // clamped station.
                lastGrade = newGrade;
                lastStation = newStation;
            }

            // Reset from the unsigned Length, unlike the energy-grade method.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.Length;
        }

        /// <summary>
        /// Adds the base annotation first, then the two channel rows as chart points, each with its
        /// label added alongside so point i carries label i.
        /// </summary>
        public override void ApplyAnnotationTablePointsAtTime(int atime, Steema.TeeChart.Styles.Line aline, bool hasResults)
        {
            base.ApplyAnnotationTablePointsAtTime(atime, aline, hasResults);
            GeometryPoint[] points;
            string[] labels;
            GetChannelAnnotationTablePointsAtTimeData(atime, hasResults, out points, out labels);
            for (int i = 0; i < points.Length; i++)
            {
                aline.Add(points[i].X, points[i].Y);
                aline.Labels.Add(labels[i]);
            }

        }

        public override void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults)
        {
            base.ApplyAnnotationTablePointsAtTime(time, drawingData, hasResults);
            GeometryPoint[] points;
            string[] labels;
            GetChannelAnnotationTablePointsAtTimeData(time, hasResults, out points, out labels);
            // Writes the same two rows as text in one fixed colour at each row's point.
            DrawingColor dcolor = new DrawingColor((byte)0, (byte)0, (byte)0, (byte)255);

            for (int i = 0; i < points.Length; i++)
            {
                drawingData.AddText(points[i], dcolor, labels[i], labels[i].Length);
            }
        }

        #endregion

        #region measured in feet

        /// <summary>
        /// Material of the cx node chosen with the upstream end tried first, looked up again on
        /// every read.
        /// </summary>
        public string Material
        {
            get { return GetMaterialValueFromCx(); }
        }

        #region approximated using cx shapes - in feet

        /// <summary>
        /// Always the upstream-first cx depth in the elevation unit; zero when neither end node has
        /// a cross section.
        /// </summary>
        public override double Rise
        {
            get { return GetUpstreamRiseValue(); }
        }

        /// <summary>
        /// Top of the channel at each end is that end's invert plus the cx depth found with that
        /// end tried first.
        /// </summary>
        public override double UpstreamTopElevation
        {
            get { return UpstreamInvertElevation + GetUpstreamRiseValue(); }
        }

        public override double DownstreamTopElevation
        {
            get { return DownstreamInvertElevation + GetDownstreamRiseValue(); }
        }

        private double GetUpstreamRiseValue()
        {
            string material = string.Empty;
            // The material out value is discarded here.
            return GetRiseAndMaterialValue(DomainDataSet, true, StartNodeID, StopNodeID, ElevationUnitIndex, out material);
        }

        private string GetMaterialValueFromCx()
        {
            string material = string.Empty;
            GetRiseAndMaterialValue(DomainDataSet, true, StartNodeID, StopNodeID, ElevationUnitIndex, out material);
            return material;
        }


        private double GetDownstreamRiseValue()
        {
            string material = string.Empty;
            return GetRiseAndMaterialValue(DomainDataSet, false, StartNodeID, StopNodeID, ElevationUnitIndex,
                                           out material);
        }

        /// <summary>
        /// Picks one node to describe the link's shape: the requested end first, then the other
        /// end. A node qualifies only if it is a cross-section node or headwall whose
        /// has-cross-section flag is true. Returns that node's maximum depth in riseUnitIndex and
        /// sets its material; with no qualifying node it returns 0 and leaves material empty.
        /// Example: upstream requested, start node a headwall without a cross section, stop node a
        /// cross-section node with one, so the stop node's depth is used.
        /// </summary>
        public static double GetRiseAndMaterialValue(IDomainDataSet domainDataSet, bool isUpstreamRiseValue, int startNodeID, int stopNodeID,
                                               UnitConversionManager.UnitIndex riseUnitIndex, out string material)
        {
            int nodeId = 0;
            material = string.Empty;
            //our vs customer node reference may not match, make sure the node is CrossSection or Headwall with CX section.
            //
            IField field1 = domainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField(
                "Physical_HeadwallHasCrossSection", "Physical");
            IField field2 = domainDataSet.DomainElementManager((int) DomainElementType.CrossSectionNodeElementManager).DomainElementField(
                "Physical_CrossSectionHasCrossSection", "Physical");

            // isUpstreamRiseValue only sets which end is tried first; the other end is always the
            // fallback.
            int startId = isUpstreamRiseValue ? startNodeID : stopNodeID;
            int endId = isUpstreamRiseValue ? stopNodeID : startNodeID;

            int startNodeTypeId = domainDataSet.DomainElementTypeID(startId);
            int stopNodeTypeId = domainDataSet.DomainElementTypeID(endId);

            if (startNodeTypeId == (int)DomainElementType.CrossSectionNodeElementManager || 
                startNodeTypeId == (int)DomainElementType.Headwall)
            {
                bool hasCrossSection = false;
                if (startNodeTypeId == (int)DomainElementType.CrossSectionNodeElementManager)
                {
                    hasCrossSection = (bool)field2.GetValue(startId);
                }
                else if (startNodeTypeId == (int)DomainElementType.Headwall)
                {
                    hasCrossSection = (bool)field1.GetValue(startId);
                }

                if (hasCrossSection)
                {
                    nodeId = startId;
                }
            }

            // Zero marks that the first end did not qualify, so the other end is tried.
            if (nodeId <= 0)
            {
                if (stopNodeTypeId == (int)DomainElementType.CrossSectionNodeElementManager ||
                    stopNodeTypeId == (int)DomainElementType.Headwall)
                {
                    bool hasCrossSection = false;
                    if (stopNodeTypeId == (int)DomainElementType.CrossSectionNodeElementManager)
                    {
                        hasCrossSection = (bool)field2.GetValue(endId);
                    }
                    else if (stopNodeTypeId == (int)DomainElementType.Headwall)
                    {
                        hasCrossSection = (bool)field1.GetValue(endId);
                    }

                    if (hasCrossSection)
                    {
                        nodeId = endId;
                    }
                }
            }

            if (nodeId > 0)
            {
                material = CrossSectionProfileComponentAdapter.GetCrossSectionMaterial(domainDataSet, nodeId);
                return CrossSectionProfileComponentAdapter.GetCrossSectionNodeMaxDepth(domainDataSet, nodeId, riseUnitIndex);
            }

            return 0.0;
        }

        #endregion
        #endregion

        /// <summary>
        /// Gets the Annotation Table Points At Time Data.
        /// </summary>
        private void GetChannelAnnotationTablePointsAtTimeData(int time, bool hasResults, out GeometryPoint[] points, out string[] labels)
        {
            points = new GeometryPoint[2];
            labels = new string[2];

            // Both rows sit at the link's middle station, at fixed vertical positions 72.5 and
            // 62.5.
            double xValue = (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2.0;
            string material = Material;
            points[0] = new GeometryPoint(xValue, 72.5);

            // Rise comes in the elevation unit and is converted to the rise display unit before
            // rounding. The label is the rise, a backslash separator, then the material.
            double riseValue = ProfileComponent.RiseUnit.ConvertFrom(Rise, ProfileComponent.ElevationUnit);
            labels[0] = RoundValueToString(riseValue, ProfileComponent.RiseDecimalDigits) + " \\ " + material;
            points[1] = new GeometryPoint(xValue, 62.5);

            // Flow is read for this element's id; RoundValueToStringHandlingNan formats it, so a
            // NaN still produces a label.
            IUnitizedField fld = ResultProfileAdapter.GetFlowField(base.DomainElementManager);
            double value = GetUnitizedFieldValue(fld, this.DomainElement.Id, ProfileUnitType.Discharge);
            labels[1] = RoundValueToStringHandlingNan(value, ProfileComponent.DischargeDecimalDigits);
        }
    }
}
