/*
 * Supplies profile geometry for a tap node and finds the link whose elevations drive it. The
 * adapter's elevation properties read topology fields and link and tap results, and fall back to
 * the tap's loaded data when a result is NaN. ProfileTapHelper picks the incident link with the
 * highest computed top and tells whether its end at the tap is a drop. AttachedLateralId and
 * IsDrop call the helper on each access, so every property read repeats that scan over the tap's
 * links. Ground elevation is interpolated along the tap's reference link, and NaN there suppresses
 * the ground line.
 */
#region

using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Steema.TeeChart.Styles;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// Profile adapter for a tap node. Its drawn size and elevations come from the lateral with the
    /// highest top, and it draws no RENDATIA or EGL.
    /// </summary>
    public class TapNodeProfileComponentAdapter : NodeProfileComponentAdapterBase
    {
        #region Construction

        /// <summary>
        /// Full constructor: every setting and each unit and decimal-digit pair goes to the base
        /// unchanged.
        /// </summary>
        public TapNodeProfileComponentAdapter(ProfileSettingsElement aprofileSettingsElement,
                                              int elementId,
                                              IDomainProject domainProject,
                                              INodeResultProfileAdapter resultProfileAdapter,
                                              double aleftStation,
                                              int apreviousElementId,
                                              int anextElementId,
                                              Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                              Unit astationUnit, int astationDecimalDigits,
                                              Unit aelevationUnit, int aelevationDecimalDigits,
                                              Unit adischargeUnit, int adischargeDecimalDigits,
                                              Unit aslopeUnit, int aslopeDecimalDigits,
                                              Unit ariseUnit, int ariseDecimalDigits
            )
            : base(
                aprofileSettingsElement, elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId
                , anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit,
                aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits,
                ariseUnit, ariseDecimalDigits)
        {
        }

        /// <summary>
        /// Shorter constructor that passes null profile settings and fixed units with zero decimal
        /// digits: feet for station, elevation and rise, CFS for discharge, and foot per foot for
        /// slope.
        /// </summary>
        public TapNodeProfileComponentAdapter(int elementId, IDomainProject domainProject,
                                              INodeResultProfileAdapter resultProfileAdapter,
                                              double aleftStation,
                                              int apreviousElementId,
                                              int anextElementId,
                                              Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
            : base(
                null, elementId, domainProject, resultProfileAdapter, aleftStation, apreviousElementId, anextElementId
                , elementIdToStationDataMap, Unit.Feet, 0, Unit.Feet, 0, Unit.CFS, 0, Unit.FootPerFoot, 0, Unit.Feet, 0)
        {
        }

        #endregion

        #region IProfileComponentAdapter Members

        /// <summary>
        /// The drawn length of the tap equals the attached lateral's diameter, read in station
        /// units. With no attached lateral (id 0) the length stays 0.0, while a NaN diameter
        /// becomes 0.5. AttachedLateralId is evaluated twice here, and each evaluation scans the
        /// tap's links.
        /// </summary>
        public override double SignedLength
        {
            get
            {
                double lateralDiameter = 0.0;

                IUnitizedField @field = (IUnitizedField)(Project.DomainDataSet.FieldManager.DomainElementField("Physical_LateralDiameter", 4, 24));

                if (AttachedLateralId != 0)
                {
                    lateralDiameter = (double)GetUnitizedFieldValue(@field, AttachedLateralId, ProfileUnitType.Station);
                }

                if (double.IsNaN(lateralDiameter))
                    lateralDiameter = 0.5;

                return lateralDiameter;

            }

        }

        /// <summary>
        /// Returns null when GroundElevation is NaN, so no ground line is drawn; otherwise it
        /// returns a two-point segment. The points take their stations and ground elevations from
        /// ProfileComponent, and GroundElevation serves only for the NaN test, which still runs its
        /// full lookup.
        /// </summary>
        protected override void GetGroundLinePoints(out GeometryPoint[] points)
        {
            if (double.IsNaN(GroundElevation))
            {
                points = null;
                return;
            }

            points = new GeometryPoint[2];
            points[0] = new GeometryPoint(ProfileComponent.LeftStation, ProfileComponent.LeftGroundElevation);
            points[1] = new GeometryPoint(ProfileComponent.RightStation, ProfileComponent.RightGroundElevation);
        }

        /// <summary>
        /// Interpolates the ground elevation at the tap along its reference link. The link's start
        /// and stop node ground elevations give slope = (stop − start) / unified link length, and
        /// the result is start + slope × the tap's reference distance field. Example: start 100.0,
        /// stop 98.0, length 50.0 and distance 10.0 give slope −0.04 and 100.0 − 0.4 = 99.6. A zero
        /// unified length makes the double division yield infinity or NaN.
        /// </summary>
        public override double GroundElevation
        {
            get
            {
                IField @field = Project.DomainDataSet.FieldManager.DomainElementField(
                    "HMITopologyReferenceNodeLinkID", 2, 26);

                int referenceLinkID = (int)@field.GetValue(DomainElement.Id);

                IField field2 = Project.DomainDataSet.FieldManager.DomainElementField(
                    "HMITopologyStartNodeID", 2, 21);

                // The start and stop node ids are read from the reference link, not from the tap
                // itself.
                int startNodeID = (int)field2.GetValue(referenceLinkID);

                IField field3 = Project.DomainDataSet.FieldManager.DomainElementField(
                    "HMITopologyStopNodeID", 2, 21);

                int stopNodeID = (int)field3.GetValue(referenceLinkID);

                IField updateGroundElevationFromTerrainModelField = Project.DomainDataSet.FieldManager.DomainElementField(
                    "Physical_UpdateGroundElevationFromTerrainModel", 4, 20);

                IUnitizedField groundElevationField = (IUnitizedField)Project.DomainDataSet.FieldManager.DomainElementField(
                    "Physical_GroundElevation", 4, 20);

                double startElev = (double)GetUnitizedFieldValue(groundElevationField, startNodeID, ProfileUnitType.Elevation);

                double stopElev = (double)GetUnitizedFieldValue(groundElevationField, stopNodeID, ProfileUnitType.Elevation);

                bool updateFromStartNode = (bool)updateGroundElevationFromTerrainModelField.GetValue(startNodeID);

                bool updateFromStopNode = (bool)updateGroundElevationFromTerrainModelField.GetValue(stopNodeID);

                // If either end node takes its ground elevation from a terrain model, NaN is
                // returned, which GetGroundLinePoints treats as no ground line. The elevations
                // above are read before this check.
                if (updateFromStartNode || updateFromStopNode)
                {
                    return double.NaN;
                }

                IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);

                // The local diameterField holds the link's DerivedLinkResults_UnifiedLength
                // result, which is the denominator of the slope.
                IUnitizedField diameterField = (IUnitizedField)domainElementManager.ResultField(
                    "DerivedLinkResults_UnifiedLength",
                    "DerivedLinkResults");

                double diameter = (double)GetUnitizedFieldValue(diameterField, referenceLinkID, ProfileUnitType.Station);

                double slope = (stopElev - startElev) / diameter;

                IUnitizedField field5 = (IUnitizedField)Project.DomainDataSet.FieldManager.DomainElementField(

                    "HMIGeometryReferenceNodeDistanceFromEndPoint"
                    , 1, 26);

                double distance = (double)GetUnitizedFieldValue(field5, DomainElement.Id, ProfileUnitType.Station);

                double resultElevation = startElev + (slope * distance);

                return resultElevation;
            }
        }

        /// <summary>
        /// Returns the top of the tap in elevation units. The attached lateral's start node decides
        /// which of its ends touches the tap: if the lateral starts at the tap, the upstream flag
        /// and invert are used, otherwise the downstream ones. If that end's set-invert flag is
        /// false, the lateral's own invert at that end is returned directly. Otherwise, or with no
        /// lateral, the result is InvertElevation plus the lateral diameter. No lateral gives a
        /// diameter of 0.0 and a NaN diameter becomes 0.5; example 95.0 + 0.5 = 95.5.
        /// </summary>
        public override double TopElevation
        {
            get
            {

                bool setInvert = false;
                bool swapLink = false;
                double lateralDiameter = 0.0;

                if (AttachedLateralId != 0)
                {
                    IField @field = Project.DomainDataSet.FieldManager.DomainElementField(
                                                            "HMITopologyStartNodeID",
                                                           2,
                                                          24);

                    int startNodeId = (int)@field.GetValue(AttachedLateralId);

                    IField setInvertField;

                    if (startNodeId == DomainElement.Id)
                    {
                        setInvertField = Project.DomainDataSet.FieldManager.DomainElementField(
                                                                "Physical_SetInvertToUpstream",
                                                              4,
                                                              24);
                    }
                    else
                    {
                        setInvertField = Project.DomainDataSet.FieldManager.DomainElementField(
                                                                "Physical_SetInvertToDownstream",
                                                                4,
                                                                24);

                        // swapLink marks that the tap is not the lateral's start node, which
                        // selects the downstream invert below.
                        swapLink = true;

                    }

                    setInvert = (bool)setInvertField.GetValue(AttachedLateralId);

                    IUnitizedField diameterField = (IUnitizedField)Project.DomainDataSet.FieldManager.DomainElementField(

                        "Physical_LateralDiameter",
                        4,
                        24);

                    lateralDiameter = (double)GetUnitizedFieldValue(diameterField, AttachedLateralId, ProfileUnitType.Elevation);

                    if (!setInvert)
                    {
                        IUnitizedField invertField;

                        if (swapLink)
                        {
                            invertField = (IUnitizedField)Project.DomainDataSet.FieldManager.DomainElementField(
                                                            "Physical_DownstreamInvert",
                                                            4,
                                                            24);
                        }
                        else
                        {
                            invertField = (IUnitizedField)Project.DomainDataSet.FieldManager.DomainElementField(
                                                            "Physical_UpstreamInvert",
                                                            4,
                                                            24);
                        }

                        return (double)GetUnitizedFieldValue(invertField, AttachedLateralId, ProfileUnitType.Elevation);
                    }

                }

                if (double.IsNaN(lateralDiameter))
                    lateralDiameter = 0.5;

                return InvertElevation + lateralDiameter;

            }
        }

        /// <summary>
        /// Returns the tap's connection elevation from the TapNodeDerivedResults result in
        /// elevation units. When that result is NaN, a DataLoaderFactory is built for the active
        /// scenario and the tap's loaded Elevation is read. That value is taken as feet and
        /// converted to the unit at ElevationUnitIndex, so both branches return the same unit. A
        /// new factory is created on every such fallback read.
        /// </summary>
        public override double InvertElevation
        {
            get
            {

              IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);

                IUnitizedField reverseInvertField = (IUnitizedField)domainElementManager.ResultField(
                    "TapNodeDerivedResults_ConnectionElevation",
                    "TapNodeDerivedResults");

                double reverseInvert = (double)GetUnitizedFieldValue(reverseInvertField, DomainElement.Id, ProfileUnitType.Elevation);

                if (double.IsNaN(reverseInvert))
                {
                    int activeScenarioId = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                    DataLoaderFactory dataLoaderFactory = new DataLoaderFactory(Project.DomainDataSet, activeScenarioId,
                                                                            LoaderReadMethod.All);

                    Unit elevUnit = UnitConversionManager.Current.UnitAt(ElevationUnitIndex);

                        return elevUnit.ConvertFrom(

                            (double)dataLoaderFactory.GetTapNodeDataLoader().GetElement(DomainElement.Id).Elevation, Unit.Feet);

                }
                else
                {
                    return reverseInvert; 
                }
            }
        }

        /// <summary>
        /// Left empty, so the tap adds nothing to the area and line collections passed in; the
        /// other RENDATIA and EGL overloads below likewise leave their arguments unchanged.
        /// </summary>
        public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection,
                                                  GeometryPointCollection linePointCollection)
        {

        }

        public override void ApplyRendatiaPointsAtTime(int atime, bool adaptersAreLeftToRight,
                                                  GeometryPointCollection areaPointCollection,
                                                  GeometryPointCollection linePointCollection)
        {

        }

        public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
        {

        }

        public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight,
                                                  ref GeometryPointCollection pointCollection)
        {
        }

        public override void ApplyMaxRendatiaPoints(Line aLine, IDomainDataSet domainDataSet)
        {
        }

        /// <summary>
        /// Returns false when no lateral is attached, since IsDrop returns false for id 0.
        /// </summary>
        public override bool IsDropTap()
        {
            return IsDrop;
        }

        /// <summary>
        /// Exposes the same lateral choice as the protected property, recomputed on each call.
        /// </summary>
        public override int GetAttachedLateralId()
        {
            return AttachedLateralId;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Taps draw no energy grade line, which matches the empty RENDATIA and EGL overrides above.
        /// </summary>
        protected override bool SupportsEnergyGradeLine
        {
            get { return false; }
        }

        /// <summary>
        /// Each access recomputes AttachedLateralId and then reads the lateral's set-invert flag,
        /// so nothing is cached between reads.
        /// </summary>
        protected bool IsDrop
        {
            get { return ProfileTapHelper.IsDrop(DomainElement.Id, AttachedLateralId, Project); }
        }

        /// <summary>
        /// Recomputed on each access from the tap's current links; 0 means no lateral was chosen.
        /// </summary>
        protected int AttachedLateralId
        {
            get { return ProfileTapHelper.AttachedLateralId(DomainElement.Id, Project); }
        }

        #endregion

    }

    /// <summary>
    /// Static helpers used by the tap adapter; they keep no state and read everything from the
    /// project passed in.
    /// </summary>
    public class ProfileTapHelper
    {
        /// <summary>
        /// Method to find the lateral that will be plotted on the tap profile.
        /// </summary>
        /// <param name="tapId"></param>
        /// <returns></returns>
        public static int AttachedLateralId(int tapId, IDomainProject project)
        {
            // The outgoing link ids are added to the incoming collection, so links in both
            // directions are ranked together; a tap with no links returns 0.
            HmIDCollection incomingLinks = ( ( IDomainDataSetSearch ) project.DomainDataSet).GetIncomingLinkIDsToNode(tapId);
            HmIDCollection outgoingLinks = ( ( IDomainDataSetSearch ) project.DomainDataSet).GetOutcomingLinkIDsFromNode(tapId);

            // The running maximum starts at 0, so only a link whose top exceeds 0 can be chosen;
            // if none does, 0 is returned, the same as for no links.
            double geometricTop = 0;
            double tempTop;
            int retID = 0;

            incomingLinks.AddRange(outgoingLinks);

            if (incomingLinks.Count == 0)
            {
                return 0;
            }

            foreach (int lateralID in incomingLinks)
            {

                tempTop = GetTop(tapId, lateralID, project);

                // The strict comparison keeps the earlier link when tops are equal; for example,
                // tops 101.2, 101.2 and 100.8 select the first link.
                if (tempTop > geometricTop)
                {
                    retID = lateralID;
                    geometricTop = tempTop;
                }
            }

            return retID;

            }

        
        /// <summary>
        /// This method checks whether the formed tap is a drop tap. It returns false when passing 0 as a lateralId.
        /// </summary>
        /// <param name="tapId"></param>
        /// <param name="lateralId"></param>
        /// <returns></returns>
        public static bool IsDrop(int tapId, int lateralId, IDomainProject project)
        {
            // A lateral id of 0 means none is attached, so there is no drop to report.
            if (lateralId == 0)
            {
                return false;
            }

            bool setInvert = false;
            IField setInvertField;


            IField @field = project.DomainDataSet.FieldManager.DomainElementField(
                                              "HMITopologyStartNodeID",
                                             2,
                                            24);

            int startNodeId = (int)@field.GetValue(lateralId);

            // Which end of the lateral meets the tap decides the flag: upstream when the lateral
            // starts at the tap, downstream otherwise.
            if (startNodeId == tapId)
            {
                setInvertField = project.DomainDataSet.FieldManager.DomainElementField(
                                                        "Physical_SetInvertToUpstream",
                                                       4,
                                                       24);
            }
            else
            {
                setInvertField = project.DomainDataSet.FieldManager.DomainElementField(
                                                        "Physical_SetInvertToDownstream",
                                                       4,
                                                       24);

            }

            setInvert = (bool)setInvertField.GetValue(lateralId);

            // A drop is reported exactly when the chosen set-invert flag is false.
            if (setInvert)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the geometric top based on tap reverseInvert
        /// </summary>
        /// <param name="tapId"></param>
        /// <param name="lateralId"></param>
        /// <returns></returns>
        private static double GetTop(int tapId, int lateralId, IDomainProject project)
        {
            // Computes a link's top at the tap for ranking in AttachedLateralId. It starts from
            // the tap's connection elevation result and falls back to the loaded tap Elevation
            // when that is NaN. If the lateral's set-invert flag at the tap end is false, the
            // lateral's own invert at that end replaces it, and the lateral diameter is then
            // added. Values are read with plain GetValue, without setting a working unit and
            // without converting the fallback. Example: downstream invert 97.0 and diameter 0.75
            // give 97.75.
            IDomainElementManager domainElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);

            IField reverseInvertField = domainElementManager.ResultField(
                "TapNodeDerivedResults_ConnectionElevation", 
                "TapNodeDerivedResults");

            double reverseInvert = (double)reverseInvertField.GetValue(tapId);

            if (double.IsNaN(reverseInvert))
            {
                int activeScenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;

                DataLoaderFactory dataLoaderFactory = new DataLoaderFactory(project.DomainDataSet, activeScenarioId,
                                                                            LoaderReadMethod.All);

              reverseInvert =   (double)
                 dataLoaderFactory.GetTapNodeDataLoader().GetElement(tapId).Elevation;
            }

            bool setInvert = false;
            bool swapLink = false;
            double lateralDiameter = 0.0;
            IField setInvertField;

            IField @field = project.DomainDataSet.FieldManager.DomainElementField(
                                            "HMITopologyStartNodeID",
                                           2,
                                          24);

            int startNodeId = (int)@field.GetValue(lateralId);

            if (startNodeId == tapId)
            {
                setInvertField = project.DomainDataSet.FieldManager.DomainElementField(
                                                        "Physical_SetInvertToUpstream",
                                                        4,
                                                        24);
            }
            else
            {
                setInvertField = project.DomainDataSet.FieldManager.DomainElementField(
                                                        "Physical_SetInvertToDownstream",
                                                        4,
                                                        24);

                // swapLink selects the downstream invert when the tap is not the lateral's start
                // node.
                swapLink = true;
            }

            setInvert = (bool)setInvertField.GetValue(lateralId);

            IField diameterField = project.DomainDataSet.FieldManager.DomainElementField(

                "Physical_LateralDiameter",
                4,
                24);

            lateralDiameter = (double)diameterField.GetValue(lateralId);

            if (!setInvert)
            {
                IField invertField;

                if (swapLink)
                {
                    invertField = project.DomainDataSet.FieldManager.DomainElementField(
                                                    "Physical_DownstreamInvert",
                                                    4,
                                                    24);
                }
                else
                {
                    invertField = project.DomainDataSet.FieldManager.DomainElementField(
                                                    "Physical_UpstreamInvert",
                                                    4,
                                                    24);
                }

                reverseInvert = (double)invertField.GetValue(lateralId);
                
            }

            // The diameter is added whichever elevation was chosen above. A NaN diameter is not
            // replaced here, and NaN compares false in the ranking, so such a link is never
            // picked.
            return reverseInvert + lateralDiameter;
        }
    }
}
