/*
 * Turns one link element (a pipe or channel) into a profile component. It places the component on
 * the station axis, sets its left and right inverts and tops, and supplies ground points,
 * annotation labels and energy or hydraulic grade line sections for a chosen time. Station spans
 * come from user-defined node stations when both end nodes have one, and from the physical length
 * otherwise. Half of each end node's structure length is then trimmed from both ends. Grade data
 * flows from GetLinkEGLData or GetLinkRENDATIAData, which resolve the start node stored in the
 * result file and then dispatch on the engine name to a GVF, dynamic or SWMM reader. Each reader
 * fills parallel arrays of distances and grade elevations.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// Base adapter for link elements. Subclasses must supply Rise and can override end-node
    /// lengths, ground points, invert elevations and how grade lines are read. Several field
    /// handles are looked up by name on first use and then cached in the fields below, so repeated
    /// property reads do not repeat the lookup.
    /// </summary>
    public abstract class LinkProfileComponentAdapterBase : StormSewerProfileComponentAdapterBase
    {
        #region Fields

        /// <summary>
        /// Cached field handles. Each stays null until the property that needs it is first read,
        /// and is then reused for every later read on this instance.
        /// </summary>
        private IField m_StartNodeIdField;
        private IField m_StopNodeIdField;
        private IUnitizedField m_UpstreamInvertElevation;
        private IUnitizedField m_DownstreamInvertElevation;
        private IField m_SetInvertElevationToUpstreamField;
        private IField m_SetInvertElevationToDownstreamField;
        private IField m_use3DPipeLengthField;
        private IUnitizedField m_scaledLengthField;
        private IUnitizedField m_slopeField;
        /// <summary>
        /// Set once by the constructor and only handed out through ResultProfileAdapter. This class
        /// does not read it for any of its own calculations.
        /// </summary>
        private ILinkResultProfileAdapter m_LinkResultProfileAdapter = null;
        #endregion Fields

        #region properties

        /// <summary>
        /// Height of the link section. UpstreamTopElevation and DownstreamTopElevation add it to
        /// the matching invert, and InitializeProfileComponent uses those tops for the component's
        /// top edge.
        /// </summary>
        public abstract double Rise
        {
            get;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Every argument except resultProfileAdapter is forwarded unchanged to the base adapter.
        /// The result adapter is kept here and exposed to subclasses.
        /// </summary>
        public LinkProfileComponentAdapterBase(ProfileSettingsElement aprofileSettingsElement, int domainElementId,
            IDomainProject aproject, ILinkResultProfileAdapter resultProfileAdapter,
            double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
            Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits,
            Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits,
            Unit ariseUnit, int ariseDecimalDigits)
            : base(
                aprofileSettingsElement, domainElementId, aproject, aleftStation, apreviousElementId, anextElementId,
                elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit,
                adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
        {
            m_LinkResultProfileAdapter = resultProfileAdapter;
        }

        /// <summary>
        /// Links do not compute a structure centre; this override returns the fixed value -1.0 for
        /// every link.
        /// </summary>
        public override double GetCenterOfStructure()
        {
            return -1.0;
        }

        public override void ApplyMaxRendatiaPoints(Steema.TeeChart.Styles.Line aLine, IDomainDataSet domainDataSet)
        {
            //Do nothing; we don't want points for max hydraulics grade.
        }

        /// <summary>
        /// The value depends on the data-set option for 3D pipe length. It is either the drawn
        /// SignedLength or a slope-corrected scaled length; see GetLengthBetweenStructures.
        /// </summary>
        public double EdgeToEdgeLength
        {
            get { return GetLengthBetweenStructures(); }
        }

        #endregion

        #region protected/protected internal methods and properties

        /// <summary>
        /// True when the link's topological start node is the element placed to its left in the
        /// profile. This choice decides which invert goes on the left, which node's user station is
        /// subtracted in SignedLength, and which node's length shifts the left station.
        /// </summary>
        protected bool IsStartNodeLeft
        {
            get
            {
                return StartNodeID == PreviousElementID;
            }
        }

        protected int StartNodeID
        {
            get
            {
                if (m_StartNodeIdField == null)
                {
                    // The topology field is found by name once and cached. Later reads only fetch
                    // the value for this element.
                    m_StartNodeIdField = DomainElementManager.DomainElementField(
                        "HMITopologyStartNodeID",
                        "HMIDataSetTopology");
                }
                // The unboxing cast requires the stored value to be an int. Any other stored type
                // throws an InvalidCastException here.
                return (int)m_StartNodeIdField.GetValue(DomainElement.Id);
            }
        }

        protected int StopNodeID
        {
            get
            {
                if (m_StopNodeIdField == null)
                {
                    m_StopNodeIdField = DomainElementManager.DomainElementField(
                        "HMITopologyStopNodeID",
                        "HMIDataSetTopology");
                }
                return (int)m_StopNodeIdField.GetValue(DomainElement.Id);
            }
        }

        /// <summary>
        /// Default functionality assumes that start and stop nodes are a pipe or channel's
        /// upstream and downstream nodes.
        /// </summary>
        /// <param name="elementId"></param>
        /// <returns></returns>
        protected virtual LandaVioion GetLandaVioion(int elementId)
        {
            // The engine type name of the active scenario selects which result record the
            // LandaVioion field is read from, so results follow whichever engine last solved that
            // scenario.
            var activeScenario = Project.DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            var results = Project.DomainDataSet.FieldManager.ResultField(
                "LandaVioion",
                activeScenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord") as IResultTimeVariantField;

            return (LandaVioion)results.GetValue(elementId);
        }

        /// <summary>
        /// Returns the length, in station units, that an end node's structure takes up along the
        /// profile. SignedLength and GetEdgeToEdgeLength subtract half of it at each end of the
        /// link. Example: a junction uses 0.01 ft, which in meters is 0.003048, so each junction
        /// end removes 0.001524 m.
        /// </summary>
        protected virtual double ComputeEndNodeLength(int nodeId)
        {
            var lDomainElementType = (DomainElementType)DomainElementManager.DomainDataSet.DomainElementTypeID(nodeId);

            switch (lDomainElementType)
            {
                case DomainElementType.Junction:
                    // Junctions are treated as points and get a nominal 0.01 ft, converted to the
                    // current station unit.
                    return UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.01, Unit.Feet);
                case DomainElementType.StormCatchBasin:
                    var lStormCatchBasinFieldManager = DomainElementManager.DomainDataSet.DomainElementManager((int)lDomainElementType);
                    IUnitizedField lTransitionLengthField = null;
                    double lTransitionHeightLength = 0;
                    // The lookup is wrapped in an empty catch, so a data set without this field
                    // falls through to the 0.025 ft default below instead of failing.
                    try
                    {
                        lTransitionLengthField = (IUnitizedField)lStormCatchBasinFieldManager.DomainElementField(
                        "Physical_TransitionLength", "Physical");
                    }
                    catch{}

                    if (lTransitionLengthField != null)
                    {
                        lTransitionHeightLength = GetUnitizedFieldValue(lTransitionLengthField, nodeId, ProfileUnitType.Station);
                    }
                    else
                    {
                        lTransitionHeightLength = UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.025, Unit.Feet);
                    }
                    
                    // A value under 0.025, in station units, is replaced by 0.025 ft converted to
                    // station units. This keeps a zero or tiny transition from collapsing the
                    // node.
                    if (lTransitionHeightLength < .025)
                    {
                        lTransitionHeightLength = UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.025, Unit.Feet);
                    }

                    return lTransitionHeightLength;
                case DomainElementType.StormTransition:
                case DomainElementType.StormInlet:
                    return UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.025, Unit.Feet);
                // For tanks the end length is a diameter chosen by the tank's section type, with a
                // 4 ft default for other section types and a 0.1 floor applied afterwards.
                case DomainElementType.StormTank:
                    var lStormTankFieldManager = DomainElementManager.DomainDataSet.DomainElementManager((int)lDomainElementType);

                    IField lTankSectionTypeField = lStormTankFieldManager.DomainElementField(
                        "TankSection", "Physical");

                    IUnitizedField lTankDiameterField = (IUnitizedField) lStormTankFieldManager.DomainElementField(
                        "CircularTankSectionType_TankDiameter", 
                        "Physical");

                    double lTankDiameter = 0.0;
                    
                    var lTankSectionTypeFieldValue = (TankSectionType)lTankSectionTypeField.GetValue(nodeId);

                    switch (lTankSectionTypeFieldValue)
                    {
                        case TankSectionType.CircularTankSectionType:
                            // This repeats the lookup made above in case it returned null, so the
                            // diameter read below has a handle to use.
                            if (lTankDiameterField == null)
                            {
                                lTankDiameterField = (IUnitizedField) lStormTankFieldManager.DomainElementField(
                                    "CircularTankSectionType_TankDiameter",
                                    "Physical");
                            }

                            lTankDiameter = GetUnitizedFieldValue(lTankDiameterField, nodeId, ProfileUnitType.Station);
                            break;
                        case TankSectionType.NonCircularTankSectionType:
                            var lTankAverageArea = (IUnitizedField) lStormTankFieldManager.DomainElementField(
                                "NonCircularTankSectionType_TankAverageArea", 
                                "Physical");
                            // The area's working unit is matched to the station length unit so
                            // that the square root below yields a length in station units
                            // directly.
                            lTankAverageArea.WorkingUnitIndex = GetAreaUnitIndexToMatchLengthUnitIndex(StationUnitIndex);
                            double lTankAverageAreaValue = lTankAverageArea.GetDoubleValue(nodeId);
                            // This is the diameter of a circle with the same area. Example: an
                            // average area of 12.566 ft² gives sqrt(4 × 12.566 / π) = sqrt(16) = 4
                            // ft.
                            lTankDiameter = Math.Sqrt((4.0 * lTankAverageAreaValue) / Math.PI);
                            break;
                        default:
                            lTankDiameter = UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(4.0,
                                Unit.Feet);
                            break;
                    }

                    // Values under 0.1, in station units, are replaced by 0.1 ft converted to
                    // station units.
                    if (lTankDiameter < .1)
                    {
                        lTankDiameter = UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.1,
                            Unit.Feet);
                    }

                    return lTankDiameter;
                case DomainElementType.StormMhole:
                case DomainElementType.StormDfull:
                case DomainElementType.StormTwall:
                case DomainElementType.StormOutfallStructure:
                case DomainElementType.StormManhole:
                // This version's outfall and pump (a point node), which have no structure shape.
                case DomainElementType.OutfallElementManager:
                case DomainElementType.PumpElementManager:
                    return UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.01, Unit.Feet);
                // For headwalls the end length depends on the computed boundary type. The three
                // listed types give a nominal 0.01 ft, and any other type gives 3 ft, both
                // converted to station units.
                case DomainElementType.HeadwallNode:
                    IField lHeadwallFieldManager = DomainElementManager.DomainDataSet.DomainElementManager((int)DomainElementType.HeadwallNode).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    HeadwallNetworkBoundaryType lHeadwallBoundaryType = (HeadwallNetworkBoundaryType)lHeadwallFieldManager.GetValue(nodeId);

                    if (lHeadwallBoundaryType == HeadwallNetworkBoundaryType.ToEndOfStructure ||
                        lHeadwallBoundaryType == HeadwallNetworkBoundaryType.IncomingConduit ||
                        lHeadwallBoundaryType == HeadwallNetworkBoundaryType.Sealed)
                    {
                        return UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(.01, Unit.Feet);
                    }
                    else
                    {
                        return UnitConversionManager.Current.UnitAt(StationUnitIndex).ConvertFrom(3, Unit.Feet);
                    }

                // For every other node type, the gravity structure shape decides the length: a
                // circular structure uses its diameter and a box uses its length, both read in
                // station units.
                default:
                    var lFittingFieldManager = DomainElementManager.DomainDataSet.DomainElementManager((int)lDomainElementType);
                    IField lGravityStructureType = lFittingFieldManager.DomainElementField(
                           "GravityStructureType", "Physical");

                    var lGravityStructureTypeValue = (GravityStructureType)lGravityStructureType.GetValue(nodeId);
                    switch (lGravityStructureTypeValue)
                    {
                        case GravityStructureType.Circular:
                            IUnitizedField lCircularStructureType = (IUnitizedField)lFittingFieldManager.DomainElementField(
                           "CircularStructureType_Diameter", "Physical");
                            return GetUnitizedFieldValue(lCircularStructureType, nodeId, ProfileUnitType.Station);
                        case GravityStructureType.Box:
                            IUnitizedField lBoxStructureType = (IUnitizedField)lFittingFieldManager.DomainElementField(
                           "BoxStructureType_Length", "Physical");
                            return GetUnitizedFieldValue(lBoxStructureType, nodeId, ProfileUnitType.Station);
                        default:
                            // Any other shape returns the plain number 0.01, which is not passed
                            // through a unit conversion.
                            return .01;
                    }
            }

        }

        /// <summary>
        /// sectionLengths and sectionEGLs stay null when the link is inactive or the engine name
        /// matches none of the cases below, so callers must test for null. Here the persisted start
        /// node id is passed on as returned; GetLinkRENDATIAData also falls back to StartNodeID
        /// when that id is zero or less.
        /// </summary>
        protected virtual void GetLinkEGLData(int atime, out double[] sectionLengths, out double[] sectionEGLs,
            out int sectionStartNodeIDFromResultFile)
        {
            sectionLengths = null;
            sectionEGLs = null;

            //Get the result data connection from the engine.
            //Try to cast it to gravity.
            //Set the new startNodeID
            var resultFile = ((ICompositeResultDataConnection)DomainElementManager.DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection).GetActiveResultDataConnection(this.ActiveScenarioID);
            // Only gravity result connections store a per-conduit start node. For any other
            // connection the model's own start node is reported.
            if (resultFile is GravityResultDataConnectionBase)
            {
                GravityResultDataConnectionBase gravityDataConnection = (GravityResultDataConnectionBase)resultFile;
                sectionStartNodeIDFromResultFile = gravityDataConnection.GetConduitEnginePersistedStartNodeId(this.DomainElement.Id, this.ActiveScenarioID);
            }
            else
            {
                sectionStartNodeIDFromResultFile = StartNodeID;
            }

            // The out parameters are assigned before this early return, because C# requires every
            // out parameter to be set on each exit path.
            if (!IsActive(DomainElement.Id))
            {
                return;
            }

            // The engine name picks the reader. The GVF reader is not time dependent, while the
            // dynamic and SWMM readers take the time step.
            switch (NumericalEngineName)
            {
                case "GVFEngine":
                case "GVFPressureEngine":
                    GetGLProfileDataForGVFEngine(GradeLineType.EGL, ref sectionLengths, ref sectionEGLs);
                    break;
                case "CivilStormDynamicEngine":
                    GetGLProfileDataForDynamicEngine(GradeLineType.EGL, atime, ref sectionLengths, ref sectionEGLs);
                    break;
                case "SwmmEngine":
                    GetGLProfileDataForSWMMSolver(GradeLineType.EGL, atime, ref sectionLengths, ref sectionEGLs);
                    break;
            }
        }


        /// <summary>
        /// Works like GetLinkEGLData but reads hydraulic grade. It also reports whether the result
        /// file marks the conduit as a diversion link; for non-gravity connections that flag is
        /// false.
        /// </summary>
        protected virtual void GetLinkRENDATIAData(int atime, out double[] sectionLengths, out double[] sectionHGLs,
            out int sectionStartNodeIDFromResultFile, out bool isDiversionLink)
        {
            sectionLengths = null;
            sectionHGLs = null;

            //Get the result data connection from the engine.
            //Try to cast it to gravity.
            //Set the new startNodeID and isDiversionLink
            var lResultFile = ((ICompositeResultDataConnection)DomainElementManager.DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection).GetActiveResultDataConnection(this.ActiveScenarioID);
            if (lResultFile is GravityResultDataConnectionBase)
            {
                GravityResultDataConnectionBase lGravityDataConnection = (GravityResultDataConnectionBase)lResultFile;
                sectionStartNodeIDFromResultFile = lGravityDataConnection.GetConduitEnginePersistedStartNodeId(this.DomainElement.Id, this.ActiveScenarioID);
                // An id of zero or less is treated as no stored start node, and the model's
                // topological start node is used in its place.
                if (sectionStartNodeIDFromResultFile <= 0)
                {
                    sectionStartNodeIDFromResultFile = StartNodeID;
                }
                isDiversionLink = lGravityDataConnection.GetConduitIsDiversionLink(this.DomainElement.Id, this.ActiveScenarioID);
            }
            else
            {
                sectionStartNodeIDFromResultFile = StartNodeID;
                isDiversionLink = false;
            }

            if (!IsActive(DomainElement.Id))
            {
                return;
            }

            switch (NumericalEngineName)
            {
                case "GVFEngine":
                case "GVFPressureEngine":
                    GetGLProfileDataForGVFEngine(GradeLineType.RENDATIA, ref sectionLengths, ref sectionHGLs);
                    break;
                case "CivilStormDynamicEngine":
                    GetGLProfileDataForDynamicEngine(GradeLineType.RENDATIA, atime, ref sectionLengths, ref sectionHGLs);
                    break;
                case "SwmmEngine":
                    GetGLProfileDataForSWMMSolver(GradeLineType.RENDATIA, atime, ref sectionLengths, ref sectionHGLs);
                    break;
            }
        }

        /// <summary>
        /// Reads the GVF profile collection for this link. It walks the rows in reverse and
        /// measures each distance back from the last row's distance. Example: stored lengths [0,
        /// 40, 100] give total 100, and i = 0, 1, 2 read rows 2, 1, 0 to produce [0, 60, 100], with
        /// the grade values reversed to match.
        /// </summary>
        protected void GetGLProfileDataForGVFEngine(GradeLineType lineType, ref double[] sectionLengths,
            ref double[] sectionGLs)
        {
            var lResultField = (IResultField) GetResultField("GVFConduitProfileCollection",
                "GVFConduitResults");

            ICollectionFieldListManager lListManager = null;
            object lValue = lResultField.GetValue(this.DomainElement.Id);
            if (lValue is ICollectionFieldListManager)
            {
                lListManager = lValue as ICollectionFieldListManager;
            }
            // When no collection is stored, the arrays passed in are left as they are, which is
            // null when called from GetLinkEGLData or GetLinkRENDATIAData.
            if (lListManager == null)
            {
                return;
            }

            var lLengthField = (IUnitizedField) lListManager.Field("GVFConduitProfileCollection_Length");
            var lGradeLineField = (IUnitizedField)lListManager.Field("GVFConduitProfileCollection_EnergyGradeLine");
            // For the RENDATIA line the hydraulic grade column replaces the energy grade column.
            // The length column is shared by both.
            if (lineType == GradeLineType.RENDATIA)
            {
                lGradeLineField = (IUnitizedField)lListManager.Field("GVFConduitProfileCollection_HydraulicGradeLine");
            }
            sectionLengths = new double[lListManager.Count];
            sectionGLs  = new double[lListManager.Count];

            if (lListManager.Count > 0)
            {
                double totalLength = GetUnitizedFieldValue(lLengthField, lListManager.Count - 1,
                    ProfileUnitType.Station);
                for (int i = 0; i < lListManager.Count; i++)
                {
                    sectionLengths[i] =  totalLength- GetUnitizedFieldValue(lLengthField, lListManager.Count - 1 - i,
                        ProfileUnitType.Station) ;
                    sectionGLs[i] = GetUnitizedFieldValue(lGradeLineField, lListManager.Count - 1 - i,
                        ProfileUnitType.Elevation);
                }
            }
        }

        /// <summary>
        /// Reads the time-varying sectional results in their stored order. The grade is the
        /// hydraulic grade column; for an EGL the velocity head v²/2g is added to it. Example: 4
        /// ft/s in feet gives 16 / (2 × 32.174) ≈ 0.249 ft above the hydraulic grade.
        /// </summary>
        protected void GetGLSectionResultsForDynamicEngine(GradeLineType lineType, int atime, ref double[] sectionLengths,
            ref double[] sectionGLs)
        {
            var lResultField = (IResultTimeVariantField) GetResultField("SectionsResults",
                                        "SectionalLinkResults");

            ICollectionFieldListManager lListManager = null;
            // Inactive links are not queried, so the null test below returns early and leaves the
            // arrays unchanged.
            if(IsActive(DomainElement.Id))
            {
                lListManager = lResultField.GetValue(this.DomainElement.Id, this.ActiveScenarioID, atime) as ICollectionFieldListManager;
            }
            if (lListManager == null)
            {
                return;
            }

            var lLengthField =
                   (IUnitizedField) lListManager.Field("SectionsResults_SectionResultsDistance");
            var lRENDATIAField =
                (IUnitizedField)lListManager.Field("SectionsResults_SectionResultsHydraulicGrade");
            var lVelocityField =
                (IUnitizedField)lListManager.Field("SectionsResults_SectionResultsVelocity");
            sectionLengths = new double[lListManager.Count];
            sectionGLs = new double[lListManager.Count];

            if (lListManager.Count > 0)
            {
                for (int i = 0; i < lListManager.Count; i++)
                {
                    sectionLengths[i] = GetUnitizedFieldValue(lLengthField, i, ProfileUnitType.Station);

                    double secRENDATIA = GetUnitizedFieldValue(lRENDATIAField, i, ProfileUnitType.Elevation);

                    double gravity = 32.174; //ft/sec2

                    //Depending on what units at loaded in, the velocity units
                    //change.
                    double velocity;
                    // The velocity unit is matched to the RENDATIA length unit so that v²/2g comes out
                    // in the same unit as the grade. Gravity switches to 9.80665 for the metric
                    // length units and stays 32.174 otherwise.
                    switch (lRENDATIAField.WorkingUnitIndex)
                    {
                        case UnitConversionManager.UnitIndex.Feet:
                            lVelocityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
                            break;
                        case UnitConversionManager.UnitIndex.Inches:
                            lVelocityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityInchesPerSecond;
                            break;
                        case UnitConversionManager.UnitIndex.Meters:
                            lVelocityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityMetersPerSecond;
                            gravity = 9.80665; // m/sec2
                            break;
                        case UnitConversionManager.UnitIndex.Centimeters:
                            lVelocityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityCentimetersPerSecond;
                            gravity = 9.80665; // m/sec2
                            break;
                        default:
                            lVelocityField.WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;
                            break;
                    }

                    // The velocity is read only after its working unit has been set for this row,
                    // so it matches the grade's length unit. The cast unboxes the stored value as
                    // a double.
                    velocity = (double) lVelocityField.GetValue(i);
                    sectionGLs[i] = secRENDATIA;
                    if (lineType == GradeLineType.EGL)
                        sectionGLs[i] = secRENDATIA + (velocity*velocity)/(2*gravity);
                }
            }
        }

        /// <summary>
        /// Asks the composite product engine which engine is active for the given scenario, and
        /// compares that engine's type name with the SWMM engine name.
        /// </summary>
        protected bool IsSWMMSolver(int scenarioID)
        {
            string lActiveNumericalEngineName = ((CompositeNumericalEngineBase)DomainDataSet.NumericalEngine(
                                "IxsalioProductEngine")).GetActiveNumericalEngine(scenarioID).NumericalEngineTypeName;
            return lActiveNumericalEngineName == "SwmmEngine";
        }

        /// <summary>
        /// Starts with a two-point line from the bounding in and out grades, at distances 0 and
        /// Length_Physical. If a GVF collection exists it replaces that line. Otherwise, when the
        /// scenario's active engine is SWMM and the RENDATIA line is wanted, the SWMM sectional
        /// results replace it. A no-flow end check runs at the end.
        /// </summary>
        protected void GetGLProfileDataForSWMMSolver(GradeLineType lineType, int timeStep, ref double[] sectionLengths,
            ref double[] sectionGLs)
        {
            var lStartGLField = (IUnitizedField)GetResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn",
                    "BoundingEnergyGradeLineResults");
            var lStopGLField = (IUnitizedField)GetResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut",
                    "BoundingEnergyGradeLineResults");

            if (lineType == GradeLineType.RENDATIA)
            {
                lStartGLField = (IUnitizedField)GetResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn",
                    "BoundingHydraulicGradeResults");
                lStopGLField = (IUnitizedField)GetResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut",
                    "BoundingHydraulicGradeResults");
            }

            var lFlowField = (IUnitizedField)GetResultField("BasicFlowResults_Flow",
                "BasicFlowResults");

            double lStartGL = GetUnitizedFieldValue(lStartGLField, DomainElement.Id, ProfileUnitType.Elevation);
            double lStopGL = GetUnitizedFieldValue(lStopGLField, DomainElement.Id, ProfileUnitType.Elevation);
            // The flow is read in the field's current working unit and is compared only with the
            // small threshold in the end check below.
            double lFlow = lFlowField.GetDoubleValue(DomainElement.Id);

            // This two-point profile is what is returned when neither the GVF nor the sectional
            // results replace it.
            sectionLengths = new double[2];
            sectionLengths[0] = 0;
            sectionLengths[1] = Length_Physical;
            sectionGLs = new double[2];
            sectionGLs[0] = lStartGL;
            sectionGLs[1] = lStopGL;

            //Attempt to get the GVF result (which is more likely to not be there, and so we want to catch that first:
            var lResultField = (IResultField)GetResultField(
                            "GVFConduitProfileCollection", "GVFConduitResults");

            ICollectionFieldListManager lListManager = null;
            if(IsActive(DomainElement.Id))
            {
                object lValue = lResultField.GetValue(this.DomainElement.Id);
                if (lValue is ICollectionFieldListManager)
                {
                    lListManager = lValue as ICollectionFieldListManager;
                }
            }
            
            //Updates the sectionLengths and sectionGLs if it found the GVF results
            //otherwise it will return the SWMM sectional results
            if (lListManager != null)
            {
                var lLengthField = (IUnitizedField)lListManager.Field("GVFConduitProfileCollection_Length");
                // The RENDATIA column is always read here, even when an EGL was requested.
                var lGradeLineField = (IUnitizedField)lListManager.Field("GVFConduitProfileCollection_HydraulicGradeLine");
                sectionLengths = new double[lListManager.Count];
                sectionGLs = new double[lListManager.Count];

                if (lListManager.Count > 0)
                {
                    double totalLength = GetUnitizedFieldValue(lLengthField, lListManager.Count - 1,
                        ProfileUnitType.Station);
                    for (int i = 0; i < lListManager.Count; i++)
                    {
                        sectionLengths[i] = totalLength - GetUnitizedFieldValue(lLengthField, lListManager.Count - 1 - i,
                            ProfileUnitType.Station);
                        sectionGLs[i] = GetUnitizedFieldValue(lGradeLineField, lListManager.Count - 1 - i,
                            ProfileUnitType.Elevation);
                    }
                }
            }
            else if (IsSWMMSolver(Project.ScenarioManager.ActiveScenarioID))
            {
                // For an EGL the method returns here with the two-point bounding profile and does
                // not run the end check below.
                if (lineType == GradeLineType.EGL) { return; }

                IField lResultsField = GetResultField("SectionsResults", "SectionalLinkResults");
                // This is a direct cast of a non-time-variant read, so a stored value that is not
                // a collection throws here.
                ICollectionFieldListManager lConduitCollectionField = (ICollectionFieldListManager)lResultsField.GetValue(this.DomainElement.Id);
                IUnitizedField lHydraulicGradeField = (IUnitizedField)lConduitCollectionField.Field("SectionsResults_SectionResultsHydraulicGrade");
                IUnitizedField lDistanceField = (IUnitizedField)lConduitCollectionField.Field("SectionsResults_SectionResultsDistance");

                // Both columns are read into dictionaries that are then indexed by row position i
                // in the loops below.
                IDictionary lHydraulicGradeCollection = GetUnitizedFieldValues(lHydraulicGradeField, ProfileUnitType.Elevation);
                IDictionary lDistanceCollection = GetUnitizedFieldValues(lDistanceField, ProfileUnitType.Station);

                lFlow = lFlowField.GetDoubleValue(DomainElement.Id);

                sectionLengths = new double[lDistanceCollection.Count];
                sectionGLs = new double[lDistanceCollection.Count];

                if (lConduitCollectionField.Count > 0)
                {
                    for (int i = 0; i < lDistanceCollection.Count; i++)
                    {
                        sectionLengths[i] = (double)lDistanceCollection[i];
                    }
                    for (int i = 0; i < lHydraulicGradeCollection.Count; i++)
                    {
                        sectionGLs[i] = (double)lHydraulicGradeCollection[i];
                    }
                }
            }
            //SWMM 5 sometimes resets the values for the gl at the upstream and 
            //downstream nodes to the invert of the downstream pipes. This can cause
            //us to have some weird profiles. So if there is no flow, we'll adjust the
            //profiles if there is a step back in the gl.
            bool adjustProfile = true;
            if (lFlow <= 0.0001 && sectionGLs[0] == lStartGL && sectionGLs[sectionGLs.Length - 1] == lStopGL)
            {
                if (lStartGL >= UpstreamInvertElevation - ELEV_TOLERANCE && lStopGL >= DownstreamInvertElevation - ELEV_TOLERANCE)
                {
                    adjustProfile = true;
                }
                else if (lStartGL > UpstreamInvertElevation - ELEV_TOLERANCE || lStopGL > DownstreamInvertElevation - ELEV_TOLERANCE)
                {
                    adjustProfile = false;
                }
            }
            if (!adjustProfile)
            {
                sectionGLs[0] = lStopGL;
                sectionGLs[sectionGLs.Length - 1] = lStartGL;
            }
        }

        /// <summary>
        /// Prefers per-section results for the time step when the active link has them. Otherwise
        /// it builds a three-point line from the start, middle and stop grade results at 0, half
        /// and full physical length. Example: a length of 120 gives stations 0, 60 and 120.
        /// </summary>
        protected void GetGLProfileDataForDynamicEngine(GradeLineType lineType, int timeStep, ref double[] sectionLengths,
            ref double[] sectionGLs)
        {

            var lResultField = (IResultTimeVariantField)GetResultField(
                   "SectionsResults", "SectionalLinkResults");

            ICollectionFieldListManager lListManager = null;
            if(IsActive(DomainElement.Id))
            {
                lListManager = lResultField.GetValue(this.DomainElement.Id, this.ActiveScenarioID, timeStep) as ICollectionFieldListManager;
            }
            // The sectional reader fetches the same collection again and fills the arrays, so only
            // the existence test is needed here.
            if (lListManager != null)
            {
                GetGLSectionResultsForDynamicEngine(lineType, timeStep, ref sectionLengths,
                    ref sectionGLs);
                return;
            }

            var lStartGLField =
                (IUnitizedField) DomainElementManager.ResultField(
                    "BoundingEnergyGradeLineResults_EnergyGradeLineIn",
                    NumericalEngineName,
                    "BoundingEnergyGradeLineResults");
            var lMidGLField =
                (IUnitizedField)DomainElementManager.ResultField(
                    "MiddleEnergyGradeResults_EnergyGradeLineMiddle",
                    NumericalEngineName,
                    "MiddleEnergyGradeResults");
            var lStopGLField =
                (IUnitizedField) DomainElementManager.ResultField(
                    "BoundingEnergyGradeLineResults_EnergyGradeLineOut",
                    NumericalEngineName,
                    "BoundingEnergyGradeLineResults");

            // For the RENDATIA line all three fields are replaced by their hydraulic grade
            // counterparts. The EGL fields above are used only for energy grade requests.
            if (lineType == GradeLineType.RENDATIA)
            {
                lStartGLField =
                    (IUnitizedField) DomainElementManager.ResultField(
                        "BoundingHydraulicGradeResults_HydraulicGradeLineIn",
                        NumericalEngineName,
                        "BoundingHydraulicGradeResults");
                lMidGLField =
                    (IUnitizedField)DomainElementManager.ResultField(
                        "MiddleHydraulicGradeResults_HydraulicGradeMiddle",
                        NumericalEngineName,
                        "MiddleHydraulicGradeResults_HydraulicGradeMiddle");
                lStopGLField =
                    (IUnitizedField) DomainElementManager.ResultField(
                        "BoundingHydraulicGradeResults_HydraulicGradeLineOut",
                        NumericalEngineName,
                        "BoundingHydraulicGradeResults");
            }

            sectionLengths = new double[3];
            sectionGLs = new double[3];

            sectionLengths[0] = 0;
            sectionLengths[1] = Length_Physical/2;
            sectionLengths[2] = Length_Physical;
            sectionGLs[0] = GetUnitizedFieldValue(lStartGLField, DomainElement.Id, ProfileUnitType.Elevation);
            sectionGLs[1] = GetUnitizedFieldValue(lMidGLField, DomainElement.Id, ProfileUnitType.Elevation);
            sectionGLs[2] = GetUnitizedFieldValue(lStopGLField, DomainElement.Id, ProfileUnitType.Elevation);
        }

        /// <summary>
        /// Mirrors the distances about the last distance and reverses both arrays, which turns a
        /// profile measured from one end into one measured from the other. Example: [0, 30, 100]
        /// becomes [100, 70, 0] and then [0, 70, 100]. An empty distance array leaves both arrays
        /// untouched.
        /// </summary>
        protected void ReverseSectionData(double[] sectionLengths, double[] sectionHGLs)
        {
            if (sectionLengths.Length != 0)
            {
                var total = sectionLengths[sectionLengths.Length - 1];
                for (int i = 0; i < sectionLengths.Length; i++)
                {
                    sectionLengths[i] = total - sectionLengths[i];
                }
                Array.Reverse(sectionLengths);
                Array.Reverse(sectionHGLs);
            }
        }

        /// <summary>
        /// Hook for subclasses that can sample ground elevations along the link geometry. This base
        /// version returns null, which makes SetLinkGroundPoints store nothing.
        /// </summary>
        protected virtual IList<Point> GetGroundPoints(GeometryPoint3D[] points3D)
        {
            return null;
        }

        /// <summary>
        /// Builds ground points for the component from the link's polyline geometry. It copies the
        /// plan X and Y into 3D points, asks GetGroundPoints for ground samples, and puts them in
        /// profile order. It then converts the interior samples into profile coordinates.
        /// </summary>
        protected void SetLinkGroundPoints(int domainElementType)
        {
            int id = DomainElement.Id;
            int startNodeId = PreviousElementID;
            int endNodeId = NextElementID;

            bool LeftIsUpstream = this.LeftIsUpstream;

            IField field = DomainElementManager.DomainDataSet.FieldManager.DomainElementField(
                "HMIGeometry", 1, domainElementType);
            IGeometryPolylineField polylineField = field as IGeometryPolylineField;

            IList<Point> dtmPoints = null;
            if (polylineField != null)
            {
                GeometryPoint[] points = polylineField.GetPoints(id);

                GeometryPoint3D[] points3D = new GeometryPoint3D[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points3D[i].X = points[i].X;
                    points3D[i].Y = points[i].Y;
                }
                dtmPoints = GetGroundPoints(points3D);
            }
                        
            //If this is a link and the start node id of the link is not the previous element
            //then we reverse the DTM points.
            if (dtmPoints != null)
            {
                var linkStartNodeField = DomainElementManager.DomainDataSet.FieldManager.DomainElementField(
                    "HMITopologyStartNodeID",
                    2, (int) DomainElementType.HmiDataSetTopology);
                var linkStartNodeId = (int)linkStartNodeField.GetValue(id);
                // When the link's topological start node is not the element on its left, the
                // samples run the opposite way to the profile, so they are reversed and their
                // distances are mirrored.
                if (linkStartNodeId != PreviousElementID)
                {
                    ReverseDTMLinkGroundPoints(dtmPoints);

                }
            }

            // The first and last samples are dropped, so at least three samples are needed.
            // Example: five samples yield three ground points, taken from indices 1 to 3.
            if (dtmPoints != null && dtmPoints.Count > 2)
            {
                var list = new GeometryPoint[dtmPoints.Count - 2];
                for (int i = 1; i < dtmPoints.Count - 1; i++)
                {
                    GeometryPoint point;
                    // Each sample's X is handled as a distance in feet from the left end and is
                    // offset by the component's LeftStation after conversion; Y is converted from
                    // feet to the elevation unit.
                    point = new GeometryPoint(
                        ProfileComponent.LeftStation +
                        ProfileComponent.StationUnit.ConvertFrom(dtmPoints[i].X, Unit.Feet),
                        ProfileComponent.ElevationUnit.ConvertFrom(dtmPoints[i].Y, Unit.Feet));
                    list[i - 1] = point;
                }
                ProfileComponent.GroundPoints = list;
            }

        }

        /// <summary>
        /// Sets inverts and top elevations according to which node is on the left, then sets the
        /// station span. When SignedLength is negative, the left station is first moved back by the
        /// full end length of the node on the left, and the right station is then set to the left
        /// station plus SignedLength.
        /// </summary>
        protected override void InitializeProfileComponent()
        {
            if (IsStartNodeLeft)
            {
                //Assume the will flow from left to right.  If that is not the case
                //the profile drawing will take care of flipping the component.
                ProfileComponent.LeftInvert = UpstreamInvertElevation;
                ProfileComponent.RightInvert = DownstreamInvertElevation;    

                ProfileComponent.LeftTopElevation = UpstreamTopElevation;
                ProfileComponent.RightTopElevation = DownstreamTopElevation; 
            }
            else
            {
                //Assume the will flow from left to right.  If that is not the case
                //the profile drawing will take care of flipping the component.
                ProfileComponent.LeftInvert = DownstreamInvertElevation;
                ProfileComponent.RightInvert = UpstreamInvertElevation;    

                ProfileComponent.LeftTopElevation = DownstreamTopElevation;
                ProfileComponent.RightTopElevation = UpstreamTopElevation; 
            }

            double signedLength = SignedLength;

            // Shift the left station back by the left end node length if the signed length is negative.
            if (signedLength < 0)
            {
                ProfileComponent.LeftStation -= ComputeEndNodeLength(IsStartNodeLeft ? StartNodeID : StopNodeID);
            }

            ProfileComponent.RightStation = ProfileComponent.LeftStation + SignedLength;
        }

        /// <summary>
        /// Delegates to the overload below and assumes the adapters run left to right.
        /// </summary>
        public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
        {
            ApplyEglPointsAtTime(atime, true, ref pointCollection);
        }

        /// <summary>
        /// Inactive links add no points. For an active link, the second collection filled by
        /// ApplyRendatiaPointsAtTime is appended to the caller's collection.
        /// </summary>
        public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight,
            ref GeometryPointCollection pointCollection)
        {
            if (IsActive(DomainElement.Id))
            {
                // The EGL is produced by the RENDATIA routine. Its second collection is the one copied
                // out, and the first is discarded.
                var dummyRENDATIAPoints = new GeometryPointCollection(2);
                var dummyPointCollection = new GeometryPointCollection(2);
                ApplyRendatiaPointsAtTime(atime, adaptersAreLeftToRight, dummyPointCollection, dummyRENDATIAPoints);
                foreach (GeometryPoint point in dummyRENDATIAPoints)
                {
                    pointCollection.Add(point);
                }
            }
        }

        /// <summary>
        /// Adds the three annotation points to the chart line series, with each label kept at the
        /// same index as its point.
        /// </summary>
        public override void ApplyAnnotationTablePointsAtTime(int atime, Steema.TeeChart.Styles.Line aline, bool hasResults)
        {
            GeometryPoint[] points;
            string[] labels;

            GetAnnotationTablePointsAtTimeData(atime, hasResults, out points, out labels);
            for (int i = 0; i < points.Length; i++)
            {
                aline.Add(points[i].X, points[i].Y);
                aline.Labels.Add(labels[i]);
            }
        }

        public override void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults)
        {
            GeometryPoint[] points;
            string[] labels;

            GetAnnotationTablePointsAtTimeData(time, hasResults, out points, out labels);

            // All annotation text is drawn in opaque black, and each label's full length is passed
            // as its character count.
            DrawingColor textColor = new DrawingColor(0, 0, 0, 255);
            for (int i = 0; i < points.Length; i++)
            {
                drawingData.AddText(points[i], textColor, labels[i], labels[i].Length);
            }
        }

        #endregion

        #region protected overridable methods (access to internal and protected members of surface)
        /// <summary>
        /// Empty override, so nothing is added to the ground area series by this adapter.
        /// </summary>
        protected override void ApplyGroundLinePoints(Steema.TeeChart.Styles.Area line)
        {
        }

        /// <summary>
        /// Returns whatever SetLinkGroundPoints last stored on the component.
        /// </summary>
        protected override void GetGroundLinePoints(out GeometryPoint[] points)
        {
            points = ProfileComponent.GroundPoints;
        }
        #endregion
                
        #region Stub Properties

        /// <summary>
        /// Signed span between the two end nodes, trimmed by half of each end node's length.
        /// Example: user stations 100 at the start and 250 at the stop, start on the left, gives
        /// 150; with junction ends (0.01 ft each) that becomes 149.99 ft. A positive result is
        /// floored at STATION_TOLERANCE, and a negative one is capped at it from above.
        /// </summary>
        public override double SignedLength
        {
            get
            {
                double length;
                if ((ElementIDToStationDataMap.ContainsKey(StartNodeID)) &&
                    (ElementIDToStationDataMap.ContainsKey(StopNodeID)))
                {
                    // Right node station minus left node station, so the result is negative when
                    // the user stations decrease from left to right.
                    length = ElementIDToStationDataMap[IsStartNodeLeft ? StopNodeID : StartNodeID].UserDefinedStation -
                                     ElementIDToStationDataMap[IsStartNodeLeft ? StartNodeID : StopNodeID].UserDefinedStation;
                }
                else
                {
                    // Without user stations for both nodes, the physical length is used and the
                    // value starts out non-negative.
                    length = Length_Physical;
                }

                if (length >= 0)
                {
                    length -= ComputeEndNodeLength(StartNodeID)/2;
                    length -= ComputeEndNodeLength(StopNodeID)/2;
                    length = Math.Max(length, STATION_TOLERANCE);
                }
                else
                {
                    length += ComputeEndNodeLength(StartNodeID)/2;
                    length += ComputeEndNodeLength(StopNodeID)/2;
                    length = Math.Min(length, STATION_TOLERANCE);
                }

                return length;
            }
        }

        /// <summary>
        /// Unified length field for the element in station units. A stored zero is returned as
        /// STATION_TOLERANCE, so the link never reports a zero length here.
        /// </summary>
        protected virtual double Length_Physical
        {
            get
            {
                IUnitizedField lLengthField = StandardFieldNameLibrary.GetUnifiedLengthField(
                    DomainElementManager.DomainDataSet, DomainElement.Id);
                double lLength = GetUnitizedFieldValue(lLengthField, DomainElement.Id,
                    ProfileUnitType.Station);
                return lLength == 0 ? STATION_TOLERANCE : lLength;
            }
        }

        /// <summary>
        /// When the link is set to take its upstream invert from the node, the start node's invert
        /// is used and the link's own field is not read.
        /// </summary>
        public virtual double UpstreamInvertElevation
        {
            get
            {
                if (m_SetInvertElevationToUpstreamField == null)
                {
                    m_SetInvertElevationToUpstreamField = DomainElementManager.DomainElementField(
                        "Physical_SetInvertToUpstream",
                        "Physical");
                }
                if ((bool)m_SetInvertElevationToUpstreamField.GetValue(DomainElement.Id))
                {
                    return GetUnitizedInvertElevationForNodeId(StartNodeID);
                }

                if (m_UpstreamInvertElevation == null)
                {
                    m_UpstreamInvertElevation = (IUnitizedField)DomainElementManager.DomainElementField(
                        "Physical_UpstreamInvert",
                        "Physical");
                }

                return GetUnitizedFieldValue(m_UpstreamInvertElevation, DomainElement.Id,
                    ProfileUnitType.Elevation);
            }
        }

        /// <summary>
        /// Same rule as UpstreamInvertElevation, applied to the stop node and the downstream invert
        /// field.
        /// </summary>
        public virtual double DownstreamInvertElevation
        {
            get
            {
                if (m_SetInvertElevationToDownstreamField == null)
                {
                    m_SetInvertElevationToDownstreamField = DomainElementManager.DomainElementField(
                        "Physical_SetInvertToDownstream",
                        "Physical");
                }
                if ((bool)m_SetInvertElevationToDownstreamField.GetValue(DomainElement.Id))
                {
                    return GetUnitizedInvertElevationForNodeId(StopNodeID);
                }

                if (m_DownstreamInvertElevation == null)
                {
                    m_DownstreamInvertElevation = (IUnitizedField)DomainElementManager.DomainElementField(
                        "Physical_DownstreamInvert",
                        "Physical");
                }
                return GetUnitizedFieldValue(m_DownstreamInvertElevation, DomainElement.Id,
                    ProfileUnitType.Elevation);
            }
        }

        public virtual double UpstreamTopElevation
        {
            get { return UpstreamInvertElevation + Rise; }
        }

        public virtual double DownstreamTopElevation
        {
            get { return DownstreamInvertElevation + Rise; }
        }

        /// <summary>
        /// A data-set level flag; GetLengthBetweenStructures reads it with the data set's id, not
        /// the element's id.
        /// </summary>
        protected virtual IField Use3DPipeLengthField
        {
            get
            {
                if (m_use3DPipeLengthField == null)
                {
                    m_use3DPipeLengthField = DomainDataSet.FieldManager.DomainDataSetField("HmUse3DLength");
                }
                return m_use3DPipeLengthField;
            }
        }

        /// <summary>
        /// Scaled center-to-center geometry length for this element type, which
        /// Get3DLengthBetweenStructure converts to an edge-to-edge length.
        /// </summary>
        protected virtual IUnitizedField ScaledLengthField
        {
            get
            {
                if (m_scaledLengthField == null)
                {
                    m_scaledLengthField =
                        (IUnitizedField)DomainDataSet.DomainElementManager(this.DomainElementTypeId).DomainElementField(
                        "HMIGeometryScaledLength",
                            "HmiDataSetGeometry");
                }
                return m_scaledLengthField;
            }
        }

        /// <summary>
        /// Slope field for this element type. Get3DLengthBetweenStructure sets its working unit to
        /// unitless before reading it.
        /// </summary>
        protected virtual IUnitizedField SlopeField
        {
            get
            {
                if (m_slopeField == null)
                {
                    m_slopeField = StandardFieldNameLibrary.GetSlopeField(this.DomainElementTypeId, DomainDataSet);
                }
                return m_slopeField;
            }
        }

        protected ILinkResultProfileAdapter ResultProfileAdapter
        {
            get
            {
                return m_LinkResultProfileAdapter;
            }
        }

        /// <summary>
        /// Shorthand for the project's data set, which the cached field lookups and the 3D length
        /// option use.
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return this.Project.DomainDataSet;
            }
        }

        #endregion Stub Properties

        #region Private Methods

        /// <summary>
        /// Builds three annotation entries placed at the middle station of the component: id and
        /// label, slope, and physical length. Each entry has its own fixed Y value. Example: left
        /// station 100 and right station 250 place all three at 175.
        /// </summary>
        private void GetAnnotationTablePointsAtTimeData(int time, bool hasResults, out GeometryPoint[] points, out string[] labels)
        {
            points = new GeometryPoint[3];
            labels = new string[3];
            double middleStation = (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2;

            //Add the pipe ID serie.
            points[0] = new GeometryPoint(middleStation, 92.5d); //middleStation is already in project units.
            labels[0] = DomainElement.Id + " \\ " + DomainElement.Label;

            //Add the slope series.
            points[1] = new GeometryPoint(middleStation, 52.50);
            IUnitizedField slopeField = StandardFieldNameLibrary.GetSlopeField(DomainElement.DomainElementTypeID,
                DomainElementManager.DomainDataSet);
            double slope = GetUnitizedFieldValue(slopeField, DomainElement.Id, ProfileUnitType.Slope);
            // Slope goes through the NaN-aware rounding helper, while the length label below uses
            // the plain one.
            labels[1] = RoundValueToStringHandlingNan(slope, ProfileComponent.SlopeDecimalDigits);

            //Add the label with the length serie.
            points[2] = new GeometryPoint(middleStation, 82.50);
            labels[2] = RoundValueToString(Length_Physical, ProfileComponent.StationDecimalDigits);
        }

        /// <summary>
        /// Reverses the list in place, then mirrors every X about the original last X so distances
        /// again start near zero. Example: X values [0, 10, 40] are reversed to [40, 10, 0] and
        /// mirrored to [0, 30, 40]. It reads the last entry first, so it expects at least one
        /// point.
        /// </summary>
        private void ReverseDTMLinkGroundPoints(IList<Point> groundPoints)
        {
            var count = groundPoints.Count;
            var xStop = groundPoints[count - 1].X;

            // Reverse the ground points.
            for (int i = 0; i < count / 2; i++)
            {
                var tempvar = groundPoints[i];
                groundPoints[i] = groundPoints[count - 1 - i];
                groundPoints[count - 1 - i] = tempvar;
            }

            // Flip the x values.
            for (int i = 0; i < count; i++)
            {
                var tempvar = groundPoints[i];
                tempvar.X = xStop - tempvar.X;
                groundPoints[i] = tempvar;
            }
        }

        /// <summary>
        /// The data-set option chooses between the drawn, trimmed SignedLength and a
        /// slope-corrected length from the scaled geometry.
        /// </summary>
        private double GetLengthBetweenStructures()
        {

            bool use3DLength = (bool)Use3DPipeLengthField.GetValue(DomainDataSet.Id);

            if (use3DLength)
            {
                // Option #2: Use the scaled length value and slope.
                return Get3DLengthBetweenStructure();
            }
            else
            {
                // Option #1: Same as drawing.
                return SignedLength;
            }
        }

        /// <summary>
        /// Gets the length of the pipe between the two nodes.
        /// </summary>
        /// <returns></returns>
        private double Get3DLengthBetweenStructure()
        {
            double lScaledLengthCenterToCenter = GetUnitizedFieldValue(ScaledLengthField, DomainElement.Id, ProfileUnitType.Station);
            double lScaledLengthEdgeToEdge = GetEdgeToEdgeLength(lScaledLengthCenterToCenter);
            // The unit is built from the station unit index, so the conversion to feet and back is
            // done in station units.
            Unit lElevationUnit = Unit.FromIndex(StationUnitIndex);
            double lScaledLengthFT = Unit.Feet.ConvertFrom(lScaledLengthEdgeToEdge, lElevationUnit);
            // A unitless slope is rise over run, which lets the vertical drop be computed as
            // length × slope.
            SlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            double slope = SlopeField.GetDoubleValue(DomainElement.Id);

            // This is the hypotenuse of the horizontal run and its vertical drop, L × sqrt(1 +
            // s²). Example: 100 ft at slope 0.02 gives sqrt(10000 + 4) ≈ 100.02 ft.
            var newLength = Math.Sqrt(Math.Pow(lScaledLengthFT, 2) + Math.Pow(lScaledLengthFT * slope, 2));
            double result = lElevationUnit.ConvertFrom(newLength, Unit.Feet);

            return result;
        }

        /// <summary>
        /// Applies the same trimming as SignedLength to a given center-to-center length. Example:
        /// -200 with node halves of 1.5 and 0.005 gives -198.495, which is then capped at
        /// STATION_TOLERANCE from above; a positive input is floored at it instead.
        /// </summary>
        private double GetEdgeToEdgeLength(double centerToCenterLength)
        {
            double lLength = 0;
            double startNodeHalfLength = ComputeEndNodeLength(StartNodeID)/2;
            double stopNodeHalfLength = ComputeEndNodeLength(StopNodeID)/2;
            if (centerToCenterLength >= 0)
            {
                lLength = centerToCenterLength - startNodeHalfLength - stopNodeHalfLength;
                lLength = Math.Max(lLength, STATION_TOLERANCE);
            }
            else
            {
                lLength = centerToCenterLength + startNodeHalfLength + stopNodeHalfLength;
                lLength = Math.Min(lLength, STATION_TOLERANCE);
            }
            return lLength;
        }

        #endregion
    }

}
