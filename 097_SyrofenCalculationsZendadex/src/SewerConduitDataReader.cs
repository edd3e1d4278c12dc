/*
 * Builds the solver's link objects for sewer conduits from the model's domain data, checking each
 * input and raising user notifications along the way. Load drives everything: it walks every
 * conduit ID, reads per-conduit values through lazily cached map properties, and resolves end
 * nodes, cross sections, roughness, inverts, lengths, culvert coefficients, infiltration and
 * start/stop control structures. It collects the resulting GVFConduit and GVFDiversion objects
 * into result lists and into ConduitMap and DiversionMap, which Conduit and IsDiversion then
 * query. The infiltration field reader is created partway through Load, before the per-conduit
 * loop needs it, and is released in Dispose.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Zendadex.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Network;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using System.Globalization;
using HeadwallNetworkBoundaryType = Syrofen.NetworkBuilder.HeadwallNetworkConnectionType;

namespace Syrofen.Calculations.Zendadex
{
    /// <summary>
    /// Sewer-specific conduit reader built on ConduitDataReader. Every map and field handle below
    /// starts null and is fetched on first access, then kept, so one instance reads each model
    /// field once unless the fetch itself returns null.
    /// </summary>
    public class SewerConduitDataReader : ConduitDataReader
    {
        #region Private Fields
        /// <summary>
        /// Field reader for the conduit infiltration fields. Load creates it through
        /// InitializeConduitInfiltrationDataReader, and Dispose disposes it and sets it back to
        /// null. All infiltration map properties in this class read through it, so touching any of
        /// them before that call in Load, or after Dispose, dereferences null.
        /// </summary>
        private IFieldCollectionDataReader m_dataReaderConduitInfiltration = null;
        /// <summary>
        /// Cached field handles for the user-defined-length flag, the user-defined length and the
        /// scaled length. They are filled by the IsUserDefinedLength, UserDefinedLength and
        /// HMIGeometryScaledLength properties and read one conduit at a time by GetLength.
        /// </summary>
        private IField m_fieldIsUserDefinedLength = null;
        private IField m_fieldUserDefinedLength = null;
        private IField m_fieldIsHMIGeometryScaledLength = null;
        /// <summary>
        /// Tolerance of 0.01 shared by the control-structure checks. Coefficients, diameters,
        /// widths, heights, lengths and notch angles below it are reported, and crest and top
        /// elevations get this much slack. For example, an orifice coefficient of 0.005 is reported
        /// while 0.01 passes.
        /// </summary>
        private double SMALLVALUE2 = 0.01;

        /// <summary>
        /// <para>m_mapInfiltrationRate</para>
        /// Key: conduit ID from model
        /// item: double, infiltration rate value. Value is in US units or SI units.
        /// This is not per infiltration loading unit, it's per linear.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapInfiltrationRate;

        /// <summary>
        /// <para>m_mapLoadingUnit</para>
        /// Key: conduit ID from model
        /// item: int, infiltration loading unit index
        /// </summary>
        private IHmIDToObjectDictionary m_mapLoadingUnit;

        /// <summary>
        /// m_mapBaseFlow
        /// 
        /// Key: conduit ID from model
        /// item: double, instantaneous infiltration flow rate value base on loading.
        /// This takes infiltration loading count number into account.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapBaseFlow;

        /// <summary>
        /// m_mapPatternID
        /// 
        /// Key: conduit ID from model
        /// item: Object, infiltration pattern ID from model
        /// </summary>
        private IHmIDToObjectDictionary m_mapPatternID;

        /// <summary>
        /// <para>m_mapUnitCount</para>
        /// Key: conduit ID from model
        /// item: double, number of infiltration loading units.
        /// Units: none.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapUnitCount;

        /// <summary>
        /// <para>m_mapInfiltrationFlow</para>
        /// Key: conduit ID from model.
        /// Item: double, instantaneous infiltration flow in US units or SI units.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapInfiltrationFlow;

        /// <summary>
        /// Mannings n
        /// 
        /// Manning n roughness value.  Although this is not unitless, calculation engine
        /// does not care what units users use, as long as it's consistent across all links.
        /// This is the raw value without any unit conversion from model.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapManningsN;

        /// <summary>
        /// Darcy Weisbanch E UP
        /// 
        /// Darcy-Weisbach n roughness value.  This map gets the value stored in the model
        /// which is in US units, and then gets unit converted to SI or US of selecting
        /// (depends on which unit the user selects in the model).  SWMM engine works in US
        /// and SI, and is controlled by setting in RUN MENU menu: US or SI.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapDarcyWeisbachE;


        /// <summary>
        /// HazenWilliams C
        /// 
        /// Hazen-Williams C roughness value.  This is not unit sensative
        /// </summary>
        private IHmIDToDoubleDictionary m_mapHazenWilliamsC;

        /// <summary>
        /// Kutters n
        /// 
        /// Kutter's n roughness value.  Although this is not unitless, calculation engine
        /// does not care what units users use, as long as it's consistent across all links.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapKuttersN;

        /// <summary>
        /// Material
        /// 
        /// This is the string of the ConduitMaterialEnum value.
        /// </summary>
        private IHmIDToObjectDictionary m_mapMaterial;

        /// <summary>
        /// Is User Defined Length
        /// 
        /// Indicates whether this conduit is user-defined length or not.
        /// 
        /// true: this is a user defined length
        /// false: this is NOT a user defined length
        /// </summary>
        private IHmIDToObjectDictionary m_mapIsUserDefinedLength;

        /// <summary>
        /// User Defined Length
        /// 
        /// This is the length of the pipe that is defined by the user.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapUserDefinedLength;

        /// <summary>
        /// Set Invert To Upstream
        /// 
        /// Indicates whether to set the invert of this link to the invert of the upstream node.
        /// 
        /// true: conduit invert is set to upstream node invert
        /// false: conduit invert is NOT set to upstream node invert
        /// </summary>
        private IHmIDToObjectDictionary m_mapSetInvertToUpstream;

        /// <summary>
        /// Upstream Invert
        /// 
        /// Value of the invert of this linkj's invert, if m_mapSetInvertToUpstream has this
        /// link's ID.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapUpstreamInvert;

        /// <summary>
        /// Set Invert To Downstream
        /// 
        /// Indicates whether to set the invert of this link to the invert of the downstream node.
        /// 
        /// true: conduit invert is set to downstream node invert
        /// false: conduit invert is NOT set to downstream node invert
        /// </summary>
        private IHmIDToObjectDictionary m_mapSetInvertToDownstream;

        /// <summary>
        /// Downstream Invert
        /// 
        /// Value of the invert of this linkj's invert, if m_mapSetInvertToDownstream has this
        /// link's ID.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapDownstreamInvert;

        /// <summary>
        /// Number of Barrels
        /// 
        /// A natural number (1, 2, 3, ... N).  Indiciates the number of pipe barrels this
        /// link has.
        /// </summary>
        private IHmIDToObjectDictionary m_mapNumberOfBarrels;

        /// <summary>
        /// Has User Defined Bend Angle
        /// 
        /// Indciates whether the user has define a bend angle for this link.
        /// 
        /// </summary>
        private IHmIDToObjectDictionary m_mapHasUserDefinedBendAngle;

        /// <summary>
        /// User Defined Bend Angle
        /// 
        /// This is the value of the user defined bend angle, if this link has a user defined bend angle.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapUserDefinedBendAngle;

        /// <summary>
        /// Conduit Shape
        /// 
        /// Indicates the conduit shape of this link's cross-section.
        /// </summary>
        private IHmIDToObjectDictionary m_mapConduitShape;

        /// <summary>
        /// Conduit Rise
        /// 
        /// A real number. Indicates the conduit rise of this link's cross-section.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapConduitRise;

        /// <summary>
        /// Conduit Span
        /// 
        /// A real number. Indicates the conduit span of this link's cross-section.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapConduitSpan;

        /// <summary>
        /// Conduit Diameter
        /// 
        /// A real number. Indicates the conduit diameter of this link's cross-section.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapConduitDiameter;

        /// <summary>
        /// Roughness Type
        /// 
        /// RoughnessTypeEnum value.  Indicates the type of roughness this link has.
        /// </summary>
        private IHmIDToObjectDictionary m_mapRoughnessType;

        /// <summary>
        /// Map Conduit Type
        /// 
        /// What type of conduit is this link
        /// </summary>
        private IHmIDToObjectDictionary m_mapConduitType;

        /// <summary>
        /// Map Is Diverted Link
        /// 
        /// Is this a diversion link?
        /// </summary>
        private IHmIDToObjectDictionary m_mapIsDivertedLink;

        /// <summary>
        /// Diversion Rating Curve Count Map
        /// 
        /// What is the count of the rating curve?
        /// </summary>
        private IHmIDToObjectDictionary m_mapDiversionRatingCurveCount;

        /// <summary>
        /// GetMapUseLocalMinimumTractiveStressMap
        /// 
        /// Indicates whether this link need to use local tractive stress.
        /// 
        /// true: a link uses local minimum tractive stress
        /// false:  a link doesn't use local minimum tractive stress
        /// 
        /// </summary>
        private IHmIDToObjectDictionary m_mapUseLocalMinimumTractiveStress;

        /// <summary>
        /// Map Local Minimum Tractive Stress
        /// 
        /// A real number. If this link use local tractive stress, this is the value of local tractive stress.
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMinimumTractiveStress;

        /// <summary>
        /// Map Design Conduit
        /// 
        /// Does this conduit act as a design conduit?
        /// </summary>
        private IHmIDToObjectDictionary m_mapDesignConduit;

        /// <summary>
        /// Local Perform Part Full Design
        /// </summary>
        private IHmIDToObjectDictionary m_mapLocalPerformPartFullDesign;

        /// <summary>
        /// Local Design Percent Full
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalDesignPercentFull;

        /// <summary>
        /// Design Start Invert Map
        /// </summary>
        private IHmIDToObjectDictionary m_mapDesignStartInvertMap;

        /// <summary>
        /// Design Stop Invert Map
        /// </summary>
        private IHmIDToObjectDictionary m_mapDesignStopInvertMap;

        /// <summary>
        /// Specify Local Conduit Constraint Map
        /// </summary>
        private IHmIDToObjectDictionary m_mapSpecifyLocalConduitConstraintMap;

        /// <summary>
        /// Local Allow Multiple Barrels Map
        /// </summary>
        private IHmIDToObjectDictionary m_mapLocalAllowMultipleBarrelsMap;

        /// <summary>
        /// Local Max Barrels Map
        /// </summary>
        private IHmIDToObjectDictionary m_mapLocalMaxBarrelsMap;

        /// <summary>
        /// Local Limit Section Size Map
        /// </summary>
        private IHmIDToObjectDictionary m_mapLocalLimitSectionSizeMap;

        /// <summary>
        /// Local Max Rise Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMaxRiseMap;

        /// <summary>
        /// Local Min Velocity Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMinVelocityMap;

        /// <summary>
        /// Local Max Velocity Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMaxVelocityMap;

        /// <summary>
        /// Local Min Cover Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMinCoverMap;

        /// <summary>
        /// Local Max Cover Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMaxCoverMap;

        /// <summary>
        /// Local Min Slope Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMinSlopeMap;

        /// <summary>
        /// Local Max Slope Map
        /// </summary>
        private IHmIDToDoubleDictionary m_mapLocalMaxSlopeMap;

        /// <summary>
        /// Conduit material map
        /// </summary>
        private IHmIDToObjectDictionary m_mapConduitMaterial;

        /// <summary>
        /// Conduit Map
        /// </summary>
        private IDictionary<int, GVFConduit> m_conduitMap;

        /// <summary>
        /// Diversion Map
        /// </summary>
        private IDictionary<int, GVFDiversion> m_diversionMap;

        /// <summary>
        /// Conduit Validater
        /// </summary>
        private IConduitValidation m_conduitValidater;
        #endregion Private Fields

        #region Constructor
        /// <summary>
        /// Adds nothing to the base constructor. All state in this class is created lazily or
        /// during Load.
        /// </summary>
        public SewerConduitDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId)
            :
            base(engineDataReader, engineInput, elementTypeId)
        { }
        #endregion Constructor

        #region Overrides
        /// <summary>
        /// Load
        /// 
        /// Returns a GVSolver.GVFModel IHmIDToObjectDictionary with these fields loads:
        /// Conduits, channel links, lateral links.
        /// </summary>
        /// <param name="isValidating"></param>
        /// <returns></returns>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            // Result dictionary returned by Load. The conduit list is stored under key 3, the
            // diversion list under key 21 and the channel link list under key 4. The lists are
            // stored even when empty.
            IHmIDToObjectDictionary listLinks = new HmIDToObjectHashtable();

            // The cast to SewerEngineDataLoader throws InvalidCastException if EngineDataReader is
            // any other loader type. The same cast is repeated for every status update in Load.
            EngineLoadStepStartedEventArgs args = new EngineLoadStepStartedEventArgs();
            args.Description = TextManager.Current["SWRInitializingConduits"];
            ((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(args);

            // The order in which IDs are added here fixes the processing order of the whole loop.
            // The two lists start empty and are stored in the result even when no conduits exist.
            HmIDCollection collectionIDs = new HmIDCollection();
            IList listConduits = new ArrayList();
            IList listDiversions = new ArrayList();

            // Called before the first map property is read. ConduitTypeMap is enumerated right
            // after this, so this call must stay ahead of it.
            InitializeConduitBatchFieldDataReader();

            ((ISewerEngineDataLoader)(EngineDataReader)).Progress = MathLibrary.ComputePercentage(0, 1);
            // Progress starts at 0 of 1. Each progress update in Load is followed by
            // CheckEngineLoadingStep, and this pairing repeats throughout the method.
            EngineDataReader.CheckEngineLoadingStep();

            // Every key in ConduitTypeMap becomes a conduit to load. A conduit with no
            // conduit-type entry is never visited and never appears in any result list.
            IHmIDToObjectDictionaryEnumerator enumerator = ConduitTypeMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                collectionIDs.Add(enumerator.Int32Key);
            }
            // With no conduits, this whole block is skipped. Only the channel links and lateral
            // links are read afterwards, and the conduit and diversion lists stay empty.
            if (collectionIDs.Count > 0)
            {
                // Labels are fetched in one batch for all collected IDs rather than per conduit
                // inside the loop. The loop then looks each label up by conduit ID.
                IField fieldLabel = ModelingElementManager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, ElementTypeId);

                // Reports the halfway point with integer division. For example, with 7 conduits, 7
                // / 2 gives 3, so progress is ComputePercentage(3, 7).
                IDictionary mapLabel = fieldLabel.GetValues(collectionIDs);
                ((ISewerEngineDataLoader)(EngineDataReader)).Progress = MathLibrary.ComputePercentage(Convert.ToInt32(collectionIDs.Count / 2), collectionIDs.Count);
                EngineDataReader.CheckEngineLoadingStep();

                // Both lists are sized to the conduit count. Each pass of the loop adds at most
                // one diversion, so the diversion list cannot outgrow it.
                listConduits = new ArrayList(collectionIDs.Count);
                listDiversions = new ArrayList(collectionIDs.Count);

                IFrictionMethod mannings;
                IHmIDToDoubleDictionary mapConduitRoughness;

                // Produces the per-conduit roughness map and the friction method object. Both are
                // used below when model roughness is applied to a section.
                ReadRoughnessData(out mapConduitRoughness, out mannings, DomainElementType.ConduitElementManager);

                // Groups diversion objects by their model start node ID.
                // ValidateMultipleDiversions checks these groups once the loop has finished.
                IDictionary mapControls = new Hashtable();
                IHmIDToDoubleDictionary mapScaledLengths;
                // Returns the scaled lengths. They are used for any conduit whose
                // user-defined-length flag is false.
                ReadConduitPhysicalData(collectionIDs, out mapScaledLengths);

                // Must run before the loop, because LoadInfiltrationData reads
                // InfiltrationFlowMap, LoadUnitMap, InfiltrationRateMap and
                // InfiltrationUnitNumberMap through the reader created here.
                InitializeConduitInfiltrationDataReader();

                // Thickness is read for all conduits at once, but only the user-defined conduit
                // branch uses it.
                IField fieldConduitThickness = EngineInput.DomainDataSet.FieldManager.DomainElementField("ConduitThickness",
                    (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
                IDictionary mapConduitThickness = fieldConduitThickness.GetValues();

                ((ISewerEngineDataLoader)(EngineDataReader)).Progress = MathLibrary.ComputePercentage(collectionIDs.Count, collectionIDs.Count);
                EngineDataReader.CheckEngineLoadingStep();

                // Second status message, which marks the per-conduit phase. Progress restarts at 0
                // of the conduit count.
                args = new EngineLoadStepStartedEventArgs();
                args.Description = TextManager.Current["SWRLoadingConduits"];
                ((SewerEngineDataLoader)(EngineDataReader)).UpdateLoadStatus(args);

                ((ISewerEngineDataLoader)(EngineDataReader)).Progress = MathLibrary.ComputePercentage(0, collectionIDs.Count);
                EngineDataReader.CheckEngineLoadingStep();

                // One pass per conduit. A pass ends early with continue for an unsupported
                // diversion type, a user-defined section that LoadUserdefinedConduit rejects, a
                // missing section while validating, or an active upstream pond behind a
                // drop-manhole link. Otherwise the link lands in the conduit list, the diversion
                // list, or both.
                for (int i = 0; i < collectionIDs.Count; i++)
                {
                    int conduitID = collectionIDs[i];

                    ((ISewerEngineDataLoader)(EngineDataReader)).Progress = MathLibrary.ComputePercentage(i, collectionIDs.Count);
                    EngineDataReader.CheckEngineLoadingStep();

                    // Cancellation is checked once per conduit. It aborts Load with
                    // EngineCancelException, so nothing gathered so far is returned.
                    if (EngineDataReader.CancelledByUser)
                    {
                        throw new Support.EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
                    }

					// true to get link start node id
					int modelStartNodeId = GetActualNodeId(StartNodeIDMap[conduitID]);
					// gvfStartNodeId is what the link finally carries as StartNodeID.
					// modelStartNodeId keeps the model's own ID for node-type lookups, invert
					// lookups and validation messages.
					int gvfStartNodeId = GetRealNodeId(modelStartNodeId, true, isValidating,
						StartNodeIDMap, StopNodeIDMap, null, null);
					// false to get link stop node id
					int modelStopNodeId = GetActualNodeId(StopNodeIDMap[conduitID]);
					int gvfStopNodeId = GetRealNodeId(modelStopNodeId, false, isValidating,
						StartNodeIDMap, StopNodeIDMap, null, null);

                    // GetActualNodeId gives 0 for a missing or non-integer node reference, so 0
                    // here means the conduit has no start node.
                    if (modelStartNodeId == 0)
                    {
                        ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitID,
                            "ConduitNoStartNodeDefined", isValidating);
                    }

                    if (modelStopNodeId == 0)
                    {
                        ConduitValidater.CreateUserNotification(NotificationLevel.Error,
                            conduitID, "ConduitNoStopNodeDefined", isValidating);
                    }

					// Without both end nodes the conduit gets no further processing, except while
					// validating. In that case it still runs through the checks below, so more
					// notifications can be gathered.
					if ((modelStartNodeId != 0 && modelStopNodeId != 0) || isValidating)
                    {
                        bool startNodeActive, stopNodeActive;
                        bool hasActiveValidataion = true;
                        // ValidateNodeId reports each end node's active state. A node missing from
                        // the active-node map counts as active.
                        if (!ValidateNodeId(modelStartNodeId, out startNodeActive))
                        {
                            hasActiveValidataion = false;
                        }
                        if (!ValidateNodeId(modelStopNodeId, out stopNodeActive))
                        {
                            hasActiveValidataion = false;
                        }
                        if (hasActiveValidataion)
                        {
                            // One error is raised for the conduit if either end node is inactive.
                            if (!startNodeActive || !stopNodeActive)
                            {
                                ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitID,
                                    MessageKeys.ConduitHasNodeSetToNotActive.ToString(), isValidating);
                            }
                        }

                        // Solver link object for this conduit. HmiID and Label come straight from
                        // the model, and IsDiversion starts false until the diversion check below
                        // sets it.
                        GVFConduit link = new GVFConduit();
                        link.HmiID = conduitID;
                        link.Label = (string)mapLabel[conduitID];

                        // A diversion object is created for every conduit, but it is only stored
                        // when the link turns out to be a diversion.
                        GVFDiversion diversion = new GVFDiversion();

                        link.IsDiversion = false;

                        // Checking Contains first means a conduit with no entry in the
                        // diverted-link map is simply treated as not diverted.
                        if (IsDivertedLinkMap.Contains(conduitID) && (bool)IsDivertedLinkMap[conduitID])
                        {
                            if (DiversionTypeEnum(conduitID) != DiversionType.ManualRatingCurve && DiversionTypeEnum(conduitID) != DiversionType.ManualRatingCurve)
                            {
                                // this conduit cannot be a diversion
                                ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitID,
                                    MessageKeys.ZendadexConduitTypeIsDiversionButDiversionTypeIsNotManual.ToString(), isValidating);
                                // A diverted link whose diversion type is not the manual rating
                                // curve is reported, and its pass ends before any physical data is
                                // read.
                                continue;
                            }
                            // Builds the diversion from the model start and stop node IDs, and
                            // then marks the link as a diversion.
                            diversion = GetDiversionLink(conduitID, (int)StartNodeIDMap[conduitID], (int)StopNodeIDMap[conduitID], isValidating);
                            link.IsDiversion = true;

                            // A diversion whose start node is a wet well raises an error
                            // notification.
                            int startNodeModelingEleTypeId = EngineInput.DomainDataSet.DomainElementTypeID((int)StartNodeIDMap[conduitID]);
                            if (startNodeModelingEleTypeId == (int)DomainElementType.WetWellElementManager)
                            {
                                EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, conduitID,
                                    "DiversionFromWetWellNotValid", isValidating);
                            }

                            // A start or stop control on a diversion link is reported through the
                            // loader's validation notification list.
                            if ((bool)HasStartControlMap[conduitID] || (bool)HasStopControlMap[conduitID])
                            {
                                ValidateControlNotSupportedInDiversionLink(conduitID, Scenario.Id,
                                        TextManager.Current["ControlInDiversionLink"], TextManager.Current["SWRCSolver"], ((SewerEngineDataLoader)EngineDataReader).ValidationUserNotifications);
                            }

                            // Appends to the start node's group, creating the group on first use.
                            // For example, two diversions leaving node 12 end up as one list of
                            // two under key 12.
                            if (mapControls.Contains(modelStartNodeId))
                            {
                                IList temp = (IList)mapControls[modelStartNodeId];
                                temp.Add(diversion);
                            }
                            else
                            {
                                IList temp = new ArrayList();
                                temp.Add(diversion);
                                mapControls.Add(modelStartNodeId, temp);
                            }

                            // A diversion ending at an outfall, headwall or pond, or starting at a
                            // pond, gets the outlet check against that node.
                            if (EngineInput.DomainDataSet.DomainElementTypeID(modelStopNodeId) == (int)DomainElementType.OutfallElementManager ||
                                EngineInput.DomainDataSet.DomainElementTypeID(modelStopNodeId) == (int)DomainElementType.Headwall || 
                                EngineInput.DomainDataSet.DomainElementTypeID(modelStopNodeId) == (int)DomainElementType.PondElementManager)
                            {
                                ValidateDiversionToDownstreamOutlet(conduitID, modelStopNodeId, isValidating);
                            }

                            if (EngineInput.DomainDataSet.DomainElementTypeID(modelStartNodeId) == (int)DomainElementType.PondElementManager)
                            {
                                ValidateDiversionToDownstreamOutlet(conduitID, modelStartNodeId, isValidating);
                            }

                            // Every diversion must have a parallel link from the same start node.
                            // The library check decides, and a failure raises an error.
                            if (!ValidationLibrary.ValidateDiversionLinkHasParallelLink(Scenario.Id, conduitID, modelStartNodeId, EngineInput.DomainDataSet))
                            {
                                ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitID,
                                    MessageKeys.DiversionLinkMustHaveParallelLink.ToString(), isValidating);
                            }
                        }

                        // Runs for every conduit that reaches this point, whether it is a
                        // diversion or not.
                        ValidatePipeLocalLoss(conduitID, isValidating);

                        // Applies the design constraints to the link before its section is built.
                        SetConduitConstraint(link, isValidating);

                        // load physical data
                        bool addLoss = true;
                        // Both enum casts expect an entry for this ID. ConduitTypeMap always has
                        // one, because the IDs were taken from its keys.
                        RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)RoughnessTypeMap[conduitID];
                        ConduitTypeEnum conduitType = (ConduitTypeEnum)ConduitTypeMap[conduitID];

                        switch (conduitType)
                        {
                            // LoadUserdefinedConduit builds the section and can change addLoss
                            // through ref. A false return ends this conduit's pass.
                            case ConduitTypeEnum.UserDefined:
                                {
                                    if (!LoadUserdefinedConduit(conduitID, link, conduitType, isValidating, ConduitShapeMap, ConduitDiameterMap,
                                        ConduitRiseMap, ConduitSpanMap, mannings, roughnessType, mapConduitRoughness, ref addLoss))
                                    {
                                        //false means this link must be skipped
                                        continue;
                                    }

                                    // Thickness is clamped at zero, so for example -0.25 becomes
                                    // 0.0, before it is assigned to the link.
                                    double conduitThickness = (double)mapConduitThickness[conduitID];
                                    if (conduitThickness < 0.0)
                                    {
                                        conduitThickness = 0.0;
                                    }
                                    link.ConduitThickness = conduitThickness;
                                    break;
                                }

                            // Catalog sections carry their own roughness, so model roughness is
                            // applied only when the catalog value is NaN or differs from the
                            // roughness map entry. For example, 0.013 in the catalog against 0.015
                            // in the map turns addLoss back on.
                            case ConduitTypeEnum.CatalogConduit:
                                {
                                    ReadCatalogConduit(conduitID, ConduitShapeMap, ref link, DomainElementType.ConduitElementManager, mannings, isValidating);
                                    addLoss = false;
                                    if (link.ConduitSection != null)
                                    {
                                        if (double.IsNaN(link.ConduitSection.Roughness))
                                        {
                                            addLoss = true;
                                        }
                                        if (link.ConduitSection.Roughness != mapConduitRoughness[conduitID])
                                        {
                                            addLoss = true;
                                        }
                                    }
                                    break;
                                }

                            // Connector sections are accepted only on diversion links. Any other
                            // link with a connector section raises an error.
                            case ConduitTypeEnum.Connector:
                                {
                                    if (!link.IsDiversion)
                                    {
                                        ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduitID,
                                            MessageKeys.ConnectorSectionIsNotSupported.ToString(), isValidating);
                                    }
                                    break;
                                }
                        }

                        // When the link is both a diversion and virtual, only the diversion object
                        // is kept, and none of the physical steps below run for it.
                        if (link.IsDiversion && link.IsVirtual)
                        {
                            listDiversions.Add(diversion);
                            DiversionMap.Add(diversion.HmiID, diversion);
                        }
                        else
                        {
                            // No section was built. While validating, the pass moves on to the
                            // next conduit.
                            if (link.ConduitSection == null)
                            {
                                if (isValidating)
                                    continue;
                                else
                                    break;
                            }

                            // Applies the model roughness and the shared friction method to the
                            // section. The value is then validated against the friction method
                            // resolved from the calculation options.
                            if (addLoss)
                            {
                                double roughness = mapConduitRoughness[conduitID];
                                link.ConduitSection.Roughness = roughness;
                                link.ConduitSection.FrictionMethod = mannings;
                                this.ConduitValidater.ValidateRoughness(conduitID, roughness, this.GetFrictionMethod(), isValidating);
                            }

                            SetConduitMaterialShapeType(link, isValidating);

							// Node IDs are read again here and equal the values taken at the top
							// of the pass.
							modelStartNodeId = GetActualNodeId(StartNodeIDMap[conduitID]);
							modelStopNodeId = GetActualNodeId(StopNodeIDMap[conduitID]);

                            // Set start and stop invert elevation
                            if (modelStartNodeId > 0 && modelStopNodeId > 0)
                            {
                                // Only cross-section nodes and headwalls at the upstream end get
                                // extra checks. Every other node type goes straight to the invert
                                // assignment.
                                DomainElementType upstreamNodeEleType = (DomainElementType)EngineInput.DomainDataSet.DomainElementTypeID(modelStartNodeId);
                                switch (upstreamNodeEleType)
                                {
                                    case DomainElementType.CrossSectionNodeElementManager:
                                        {
                                            // Casts the manhole reader to ICrossSectionDataReader.
                                            // A cross section on the start node raises only an
                                            // information notice.
                                            bool hasXSBnodeExist = (bool)((ICrossSectionDataReader)EngineDataReader.ManholeDataReader).HasCrossSectionMap[modelStartNodeId];
                                            if (hasXSBnodeExist)
                                            {
                                                ConduitValidater.CreateUserNotification(NotificationLevel.Information, conduitID,
                                                    MessageKeys.ConduitConnectedWithDropMaholeWithXsbndoeSupportedWarningMsg.ToString(), isValidating);
                                            }
                                        }
                                        break;
                                    case DomainElementType.Headwall:
                                        // The headwall's boundary type comes from a derived result
                                        // field, read for the start node.
                                        IField fieldHeadwallBoundaryTpye = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall)
                                            .ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                                        HeadwallNetworkBoundaryType headwallBoundaryType = (HeadwallNetworkBoundaryType)fieldHeadwallBoundaryTpye.GetValue(modelStartNodeId);
                                        // A headwall of junction/outlet or free boundary type
                                        // needs no cross-section check, so the switch ends here.
                                        if (headwallBoundaryType == HeadwallNetworkBoundaryType.JunctionOrOutlet ||
                                            headwallBoundaryType == HeadwallNetworkBoundaryType.Free)
                                        {
                                            break;
                                        }

                                        // For any other headwall boundary type that has a cross
                                        // section, a notice is raised. The headwall's cross
                                        // section is then read into a separate temporary conduit:
                                        // user-defined when the headwall's type says so, otherwise
                                        // from the catalog using the headwall cross-section map.
                                        bool hasXSHeadwallExist = (bool)((IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader).HeadwallHasCrossSectionMap[modelStartNodeId];
                                        if (hasXSHeadwallExist)
                                        {
                                            ConduitValidater.CreateUserNotification(NotificationLevel.Information, conduitID,
                                                MessageKeys.ConduitConnectedWithDropMaholeWithXsbndoeSupportedWarningMsg.ToString(), isValidating);

                                            int crossSectionTypeEnum = (int)((IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionTypeMap[modelStartNodeId];
                                            GVFConduit gvfConduitUpstreamHw = new GVFConduit();
                                            gvfConduitUpstreamHw.HmiID = conduitID;
                                            gvfConduitUpstreamHw.StartNodeID = modelStartNodeId;
                                            gvfConduitUpstreamHw.StopNodeID = modelStopNodeId;
                                            if (crossSectionTypeEnum == (int)ConduitTypeEnum.UserDefined)
                                            {
                                                ReadUserDefinedCrossSectionShape(ref gvfConduitUpstreamHw, isValidating);
                                            }
                                            else
                                            {
                                                IHmIDToObjectDictionary conduitTypeMap;
                                                conduitTypeMap = (IHmIDToObjectDictionary)
                                                    ((IHeadwallCrossSectionDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionCxDataTypeMap;

                                                ReadCatalogConduit(modelStartNodeId, conduitTypeMap, ref gvfConduitUpstreamHw, DomainElementType.Headwall, mannings, isValidating);
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // Each end invert comes from GetConduitInvertAtNode. Since the
                                // node passed is the conduit's own start or stop node, it returns
                                // either the conduit's stored invert or the node invert, depending
                                // on the set-invert flags.
                                link.StartInvertElevation = GetConduitInvertAtNode(conduitID, modelStartNodeId);
                                double startInvert = link.StartInvertElevation;

                                link.StopInvertElevation = GetConduitInvertAtNode(conduitID, modelStopNodeId);
                                double stopInvert = link.StopInvertElevation;

                                GVFCalculationType gvType = EngineDataReader.GvfCalculationType;
                                // Slope and the invert-versus-node checks run only for the
                                // detailed calculation type. Slope is (start - stop) / length; for
                                // example, (101.0 - 100.0) / 200 gives 0.005.
                                if (gvType == GVFCalculationType.Detailed)
                                {
                                    double length = GetLength(conduitID);
                                    double slope = (startInvert - stopInvert) / length;
                                    ConduitValidater.ValidateSlope(conduitID, slope, isValidating);

                                    string start = TextManager.Current["Start"];
                                    string stop = TextManager.Current["Stop"];
                                    // Each end invert is compared with its node's invert from
                                    // GetNodeInvert. The localized Start or Stop text labels the
                                    // message.
                                    ConduitValidater.ValidateInvertWithNodeInvert(conduitID, startInvert, GetNodeInvert(modelStartNodeId), start, isValidating);
                                    ConduitValidater.ValidateInvertWithNodeInvert(conduitID, stopInvert, GetNodeInvert(modelStopNodeId), stop, isValidating);
                                }
                            }
                            // A user-defined length takes priority over the scaled length. Each
                            // source has its own validation before being assigned.
                            if ((bool)IsUserDefinedLengthMap[conduitID])
                            {
                                double length = UserDefinedLengthMap[conduitID];
                                ConduitValidater.ValidateUserDefinedLength(conduitID, length, isValidating);
                                link.Length = length;
                            }
                            else
                            {
                                double length = (double)mapScaledLengths[conduitID];
                                ConduitValidater.ValidateScaledLength(conduitID, length, isValidating);
                                link.Length = length;
                            }

                            if (link.ConduitSection != null)
                            {
                                // Channel slope uses the length chosen just above. For example,
                                // inverts of 100.5 and 100.0 over 250 give 0.002.
                                link.ConduitSection.ChannelSlope = ((link.StartInvertElevation - link.StopInvertElevation) / link.Length);
                            }

							// From here on the link carries the solver-side node IDs, not the
							// model IDs.
							link.StartNodeID = gvfStartNodeId;
							link.StopNodeID = gvfStopNodeId;
                            
                            int dropMhId = 0;
                            // Start and stop resolving to the same solver node means the link
                            // closes on itself. The error names both model nodes, and none of the
                            // remaining steps in the else branch run, so the link is left out of
                            // every list.
                            if (link.StartNodeID == link.StopNodeID)
                            {
                                string modelStartNodeName = string.Empty;
                                string modelStopNodeName = string.Empty;
                                ConduitValidation.GetLoopedLinkStartAndStopNodeInfoString(this.EngineInput.DomainDataSet, link.HmiID,
                                    modelStartNodeId, modelStopNodeId, ref modelStartNodeName, ref modelStopNodeName);

                                ConduitValidater.CreateUserNotification(NotificationLevel.Error,
                                    link.HmiID,
                                    MessageKeys.RealStartIDEqualsRealStopIDMsg.ToString(),
                                    string.Empty,
                                    new object[] { modelStartNodeName, modelStopNodeName },
                                    isValidating,
                                    new Unit[] { Unit.None, Unit.None },
                                    new string[] { string.Empty, string.Empty });


                            }
                            // check for local loss invoke to dropt mh 
                            else
                            {
                                // When one end is a drop manhole, dropMhId takes the opposite end.
                                // For example, a link from a drop manhole to node 40 gives 40.
                                // Only that opposite node is examined below.
                                if (link.StartNodeID > 0 &&
                                   EngineInput.DomainDataSet.DomainElementTypeID(link.StartNodeID) == (int)DomainElementType.DropManhole)
                                {
                                    dropMhId = link.StopNodeID;
                                }
                                else if (link.StopNodeID > 0 &&
                                    EngineInput.DomainDataSet.DomainElementTypeID(link.StopNodeID) == (int)DomainElementType.DropManhole)
                                {
                                    dropMhId = link.StartNodeID;
                                }

                                if (dropMhId > 0)
                                {
                                    int dropMHEleId = -1;
                                    // The element type is looked up only if dropMhId exists in the
                                    // data set. Otherwise it stays -1 and matches neither pond nor
                                    // headwall.
                                    if (ModelingElementManager.DomainDataSet.Exists(dropMhId))
                                    {
                                        dropMHEleId = ModelingElementManager.DomainDataSet.DomainElementTypeID(dropMhId);
                                    }	
                                    
                                    // If the opposite node is a pond or headwall pointing to an
                                    // upstream pond that is active, the conduit raises the
                                    // same-node error and its pass ends without being added to any
                                    // list.
                                    if((dropMHEleId == (int)DomainElementType.PondElementManager) || (dropMHEleId == (int)DomainElementType.Headwall))
                                    {
                                        IField fieldUpstreamLink = ModelingElementManager.DomainDataSet.DomainElementManager(dropMHEleId).DomainElementField("Physical_UpstreamPondID", "Physical");
                                        IField fieldActivePond = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "Pond");
                                        object value = fieldUpstreamLink.GetValue(dropMhId);
                                        // A null or non-integer upstream pond reference skips this
                                        // check.
                                        if (value != null && value is int)
                                        {
                                            int pondId = (int)value;

                                            if(ModelingElementManager.DomainDataSet.Exists(dropMhId))
                                            {
                                                bool isActive = (bool)fieldActivePond.GetValue(pondId);
                                                if (isActive)
                                                {
                                                    string modelStartNodeName = string.Empty;
                                                    string modelStopNodeName = string.Empty;

                                                    ConduitValidation.GetLoopedLinkStartAndStopNodeInfoString(this.EngineInput.DomainDataSet, link.HmiID,
                                                    modelStartNodeId, modelStopNodeId, ref modelStartNodeName, ref modelStopNodeName);

                                                    ConduitValidater.CreateUserNotification(NotificationLevel.Error,
                                                        link.HmiID,
                                                        MessageKeys.RealStartIDEqualsRealStopIDMsg.ToString(),
                                                        string.Empty,
                                                        new object[] { modelStartNodeName, modelStopNodeName },
                                                        isValidating,
                                                        new Unit[] { Unit.None, Unit.None },
                                                        new string[] { string.Empty, string.Empty });
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Without a user-defined bend angle, the angle is set to 0.
                                if ((bool)HasUserDefinedBendAngleMap[conduitID])
                                {
                                    link.IsUserDefinedBendAngle = true;
                                    link.BendAngle = UserDefinedBendAngleMap[conduitID];
                                }
                                else
                                {
                                    link.IsUserDefinedBendAngle = false;
                                    link.BendAngle = 0;
                                }

                                // The barrel count is cast to int, validated, and then assigned to
                                // the link.
                                int numOfBarrels = (int)NumberOfBarrelsMap[conduitID];
                                ConduitValidater.ValidateNumberOfBarrels(conduitID, numOfBarrels, isValidating);
                                link.NumOfBarres = numOfBarrels;

                                if (link.ConduitSection != null)
                                {
                                    // Each link with a section takes the liquid kinematic
                                    // viscosity from the calculation options.
                                    link.ConduitSection.KinematicViscosity = EngineDataReader.CalculationOptionsDataReader.LiquidKinematicViscosity;
                                }

                                ReadConduitBendingPoints(conduitID, link);

                                // Culvert flag for the link; when it is set, the shape and Ke
                                // checks below apply.
                                link.IsCulvert = (bool)IsCulvertMap[conduitID];

                                if (link.IsCulvert)
                                {
                                    // Five shapes are accepted for culverts. For these, a profile
                                    // method of 0 in the calculation options raises a warning. Any
                                    // other shape raises an error.
                                    switch (link.ConduitShape)
                                    {
                                        case ConduitShapeEnum.CircularConduitType:
                                        case ConduitShapeEnum.Elliptical:
                                        case ConduitShapeEnum.BoxConduitType:
                                        case ConduitShapeEnum.PipeArchConduitType:
                                        case ConduitShapeEnum.UniformOblong:
                                            {
                                                int profileMethod = profileMethodCalOption();
                                                if (profileMethod == 0)
                                                {
                                                    ConduitValidater.CreateUserNotification(NotificationLevel.Warning,
                                                    link.HmiID,
                                                    MessageKeys.ProfileMethodForCulvert.ToString(),
                                                    isValidating);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                ConduitValidater.CreateUserNotification(NotificationLevel.Error,
                                                    link.HmiID,
                                                    MessageKeys.ZendadexCulvertShapeNotSupportedErrorMsg.ToString(),
                                                    isValidating);
                                            }
                                            break;
                                    }

                                    // The Ke field handle is fetched first because its localized
                                    // name labels the Ke notifications in both branches.
                                    IField fieldUpstreamKeCoe = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients)
                                        .SupportElementField("CulvertInletCoefficients_CulvertKe");
                                    // When the culvert's headwall definition is the catalog type,
                                    // Ke comes from the upstream headwall's catalog entry.
                                    // Otherwise it comes from the conduit's own Ke map. If the
                                    // upstream node is not a headwall, the catalog branch leaves
                                    // Ke unset.
                                    if ((int)CulvertHeadwallDefTypeMap[conduitID] == (int)ConduitTypeEnum.CatalogConduit)
                                    {
                                        // is upstream node a headwall...
                                        if (EngineInput.DomainDataSet.DomainElementTypeID(link.StartNodeID) == (int)DomainElementType.Headwall)
                                        {
                                            // get upstream headwall's reference:
                                            object refCUD = HeadwallToCatRefMap[link.StartNodeID];
                                            // A catalog reference that is missing, not an integer
                                            // or not in the data set is reported against the
                                            // conduit. An existing reference with Ke of 0 or less
                                            // is reported against the table element instead.
                                            if (refCUD != null && refCUD is int && EngineInput.DomainDataSet.Exists((int)refCUD))
                                            {
                                                int tableEleId = (int)refCUD;
                                                link.Ke = (double)fieldUpstreamKeCoe.GetValue(tableEleId);
                                                if (link.Ke <= 0.0)
                                                {
                                                    ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error,
                                                       tableEleId, TextManager.Current[fieldUpstreamKeCoe.Name], isValidating);
                                                }
                                            }
                                            else
                                            {
                                                ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error,
                                                   conduitID, TextManager.Current[fieldUpstreamKeCoe.Name], isValidating);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        link.Ke = (double)CulvertKeMap[conduitID];
                                        if (link.Ke <= 0.0)
                                        {
                                            ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error,
                                                conduitID, TextManager.Current[fieldUpstreamKeCoe.Name], isValidating);
                                        }
                                    }
                                }
                                else
                                {
                                    // Links that are not culverts run the upstream-headwall check
                                    // instead.
                                    ValidateUpstreamHeadwallForNonCulvertLink(link, isValidating);
                                }

                                #region Infiltration

                                // Fills the link's infiltration type, rate, curve and pattern.
                                // ConduitTypeMap decides whether rise-based and area-based loading
                                // are allowed for this conduit.
                                LoadInfiltrationData(conduitID, link, isValidating, ConduitTypeMap);

                                #endregion Infiltration

                                // The local minimum tractive stress is assigned only when the
                                // conduit's flag is set.
                                bool useLocalTractiveStress = (bool)UseLocalMinimumTractiveStressMap[conduitID];
                                if (useLocalTractiveStress)
                                {
                                    link.MinRequiredTractiveStress = LocalMinimumTractiveStressMap[conduitID];
                                }
                                else
                                {
                                    link.TractiveStress = double.NaN;
                                }

                                // Start and stop control flags. Each flag that is set must resolve
                                // to an existing control structure record; if it does not, the ID
                                // falls back to 0 and an error is raised.
                                bool hasStartControl = (bool)HasStartControlMap[link.HmiID];
                                bool hasStopControl = (bool)HasStopControlMap[link.HmiID];

                                int tmpStartControlId = 0;
                                int tmpStopControlId = 0;
                                if (hasStartControl)
                                {
                                    // The field handles are looked up inside these branches, once
                                    // per conduit that has the flag set.
                                    IField fieldStartControl = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField("Physical_StartControlStructureID",
                                        (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
                                    object value = fieldStartControl.GetValue(link.HmiID);
                                    if (value != null)
                                    {
                                        tmpStartControlId = (int)value;
                                        // An ID that does not exist in the control structure table
                                        // is treated the same as having no record.
                                        if (!CheckIfControlStructureIDExist(tmpStartControlId))
                                        {
                                            tmpStartControlId = 0;
                                        }
                                    }
                                    else
                                    {
                                        tmpStartControlId = 0;
                                    }

                                    if (tmpStartControlId == 0)
                                    {
                                        ConduitValidater.CreateUserNotification(NotificationLevel.Error, link.HmiID,
                                        MessageKeys.ConduitLinkInvalidStartControlMsgHasStartControlButNoRecord.ToString(), isValidating);
                                    }
                                }

                                if (hasStopControl)
                                {
                                    IField fieldStopControl = ModelingElementManager.DomainDataSet.FieldManager.DomainElementField("Physical_StopControlStructure",
                                        (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager);
                                    object value = fieldStopControl.GetValue(link.HmiID);
                                    if (value != null)
                                    {
                                        tmpStopControlId = (int)value;
                                        if (!CheckIfControlStructureIDExist(tmpStopControlId))
                                        {
                                            tmpStopControlId = 0;
                                        }
                                    }
                                    else
                                    {
                                        tmpStopControlId = 0;
                                    }

                                    if (tmpStopControlId == 0)
                                    {
                                        ConduitValidater.CreateUserNotification(NotificationLevel.Error, link.HmiID,
                                        MessageKeys.ConduitLinkInvalidStopControlMsgHasStopControlButNoRecord.ToString(), isValidating);
                                    }
                                }

                                // Controls are built only after both inverts are set on the link,
                                // because ValidateCrestElevation compares each crest with the
                                // matching end invert.
                                if (tmpStartControlId != 0)
                                {
                                    GVFControl control = BuildConduitControl(link, tmpStartControlId, true, isValidating);
                                    if (control != null)
                                    {
                                        // BuildConduitControl returns null for an unrecognized
                                        // structure type, and the rating curve reader returns null
                                        // for a curve that is too short. A null control clears the
                                        // flag.
                                        link.StartControl = control;
                                        link.HasStartControl = true;
                                    }
                                    else
                                    {
                                        link.HasStartControl = false;
                                    }
                                }

                                if (tmpStopControlId != 0)
                                {
                                    GVFControl control = BuildConduitControl(link, tmpStopControlId, false, isValidating);
                                    if (control != null)
                                    {
                                        link.StopControl = control;
                                        link.HasStopControl = true;
                                    }
                                    else
                                    {
                                        link.HasStopControl = false;
                                    }
                                }

                                // Virtual links are kept out of both the conduit list and
                                // ConduitMap.
                                if (!link.IsVirtual)
                                {
                                    listConduits.Add(link);
                                    ConduitMap.Add(link.HmiID, link);
                                }

                                if (link.IsDiversion)
                                {
                                    // note: the order of diversion list must be same as gvf link list
                                    listDiversions.Add(diversion);
                                    DiversionMap.Add(diversion.HmiID, diversion);
                                }
                            }
                        }
                    }
                }

                // Runs once after the loop, over every start-node group of diversions collected
                // above.
                ValidateMultipleDiversions(mapControls, isValidating);
            }

            // These keys are written even when Load found no conduits, so the caller always gets
            // all three lists.
            listLinks[3] = listConduits;
            listLinks[21] = listDiversions;

            // Channel links are read after the conduits and go into the same ConduitMap.
            // Dictionary.Add throws ArgumentException if a channel link's HmiID is already
            // present.
            ArrayList listChannelLinks = new ArrayList();
            ReadChannelLinkData(listChannelLinks, isValidating);
            for (int i = 0; i < listChannelLinks.Count; i++)
            {
                GVFConduit channelLink = (GVFConduit)listChannelLinks[i];
                ConduitMap.Add(channelLink.HmiID, channelLink);
            }
            listLinks[4] = listChannelLinks;
            // Lateral links are read last, once the conduit list and ConduitMap are complete.
            ReadLateralLinkData(listConduits, ConduitMap, isValidating, StartNodeIDMap, StopNodeIDMap, IsDivertedLinkMap, IsCulvertMap);

            return listLinks;

        }

        /// <summary>
        /// Normalizes a boxed node reference. Null or any non-integer value gives 0, which the rest
        /// of this class treats as no node.
        /// </summary>
        private int GetActualNodeId(object id)
        {
            if (id == null)
            {
                return 0;
            }

            if (!(id is int))
            {
                return 0;
            }

            return (int) id;
        }

        /// <summary>
        /// Dispose
        /// 
        /// Dipose all MapX references.
        /// </summary>
        public override void Dispose()
        {
            // Disposes the infiltration reader if Load created it and sets it to null, so a second
            // Dispose skips it. The base then releases its own resources.
            if(m_dataReaderConduitInfiltration != null)
            {
                m_dataReaderConduitInfiltration.Dispose();
            }
            m_dataReaderConduitInfiltration = null;
            base.Dispose();
        }

        /// <summary>
        /// Conduit
        /// 
        /// Returns a GVFConduit, from a passed-in HMI ID, after checking if this conduit exist in the conduit map.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GVFConduit Conduit(int id)
        {
            // Returns null instead of throwing for IDs that Load did not store. Channel links are
            // found here too, since they share the map with conduits.
            if (ConduitMap.ContainsKey(id))
            {
                return ConduitMap[id];
            }

            return null;
        }

        /// <summary>
        /// IsDiversion
        /// 
        /// Indicates if the passed-in hmi id is a diversion or not.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsDiversion(int id)
        {
            // True only for diversions that Load stored. A reader that has not run Load answers
            // false for every ID.
            return DiversionMap.ContainsKey(id);
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Get Friction Method
        /// 
        /// Returns the friction method for the calculation engine, properly converted from engine options
        /// based on user input in the GUI.
        /// </summary>
        /// <returns></returns>
        public override HmFrictionMethodEnum GetFrictionMethod()
        {
            // NoFriction, the value the base reader starts with, means the method has not been resolved
            // yet. The first call reads it from the calculation options and caches the result.
            if (this.m_frictionMethod == HmFrictionMethodEnum.NoFriction)
            {
                // The friction method is read from the calculation options of the active scenario
                // for the engine name used throughout this class.
                IScenario scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element(EngineInput.ActiveScenario);
                int calcOptionID = scenario.CalculationOptionsID("IxsalioProductEngine");
                ICalculationOptionsManager calcOptManager = EngineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                IField fieldFrictionType = calcOptManager.CalculationOptionsField("HmFrictionMethod");

                // Any stored value other than NoFriction is cached from here on. A stored
                // NoFriction is read again on every call.
                this.m_frictionMethod = (HmFrictionMethodEnum)fieldFrictionType.GetValue(calcOptionID);
            }

            return this.m_frictionMethod;
        }

        /// <summary>
        /// ConduitValidater
        /// </summary>
        public override IConduitValidation ConduitValidater
        {
            get
            {
                // Created on first access with the active scenario and the loader's notification
                // list, then reused for every conduit and control check.
                if (this.m_conduitValidater == null)
                {
                    this.m_conduitValidater = new Validation.ZendadexConduitValidation(this.EngineInput.ActiveScenario,
                        this.EngineDataReader.ValidationUserNotifications, this.ModelingElementManager);
                }
                return this.m_conduitValidater;
            }
        }

        /// <summary>
        /// Get Node Invert
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected override double GetNodeInvert(int id)
        {
            // Node types with their own invert source are handled here. Every other type defers to
            // the base implementation.
            DomainElementType type = (DomainElementType)EngineInput.DomainDataSet.DomainElementTypeID(id);
            switch (type)
            {
                case DomainElementType.CatchBasinElementManager:
                    {
                        return ((SewerManholeDataReader)EngineDataReader.ManholeDataReader).CatchBasinInvertMap[id];
                    }

                case DomainElementType.WetWellElementManager:
                    {
                        SewerWetWellDataReader wwDataReader = (SewerWetWellDataReader)((SewerEngineDataLoader)EngineDataReader).WetWellDataReader;

                        // A wet well's invert depends on its operating range type. With the
                        // minimum water elevation type it is taken directly; otherwise it is the
                        // physical invert plus the minimum level, for example 95.0 + 1.5 = 96.5.
                        double invert = 0.0;

                        // let's check if it's minimum water elev
                        if ((int)wwDataReader.WetWellOperatingRangeTypeMap[id] == (int)WetWellOperatingRangeType.MinimumWaterElevation)
                        {
                            invert = wwDataReader.WetWellMinimumElevationMap[id];
                        }
                        else
                        {
                            invert = wwDataReader.PhysicalNodeInvertElevationMap[id] + wwDataReader.WetWellMinimumLevelMap[id];
                        }

                        return invert;
                    }

                case DomainElementType.CrossSectionNodeElementManager:
                    {
                        // A cross-section node's invert comes from the sewer manhole reader's
                        // cross-section invert map.
                        return (double)((SewerManholeDataReader)EngineDataReader.ManholeDataReader).CrossSectionInvertMap[id];
                    }

                case DomainElementType.Headwall:
                    {
                        // A headwall's invert comes from the headwall cross-section invert map,
                        // not from the base node invert.
                        return (double)((SewerManholeDataReader)EngineDataReader.ManholeDataReader).HeadwallCrossSectionInvertMap[id];
                    }

                default:
                    {
                        return base.GetNodeInvert(id);
                    }

            }
        }

        #endregion Protected Methods
        #region Private Methods

        #region Overrides

        /// <summary>
        /// Design Conduit Map
        /// </summary>
        protected override IHmIDToObjectDictionary DesignConduitMap
        {
            get
            {
                // Like every map property in this class, it is fetched through
                // ConduitFieldDataReader on first access and kept. If the fetch returns null, it
                // is fetched again on the next access.
                if (m_mapDesignConduit == null)
                {
                    m_mapDesignConduit = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_DesignConduit");
                }
                return m_mapDesignConduit;
            }
        }

        /// <summary>
        /// Local Perform Part Full Design Map
        /// </summary>
        protected override IHmIDToObjectDictionary LocalPerformPartFullDesignMap
        {
            get
            {
                if (m_mapLocalPerformPartFullDesign == null)
                {
                    m_mapLocalPerformPartFullDesign = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_LocalPerformPartFullDesign");
                }
                return m_mapLocalPerformPartFullDesign;
            }
        }

        /// <summary>
        /// Local Design Percent Full Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalDesignPercentFullMap
        {
            get
            {
                if (m_mapLocalDesignPercentFull == null)
                {
                    // Percent full is requested in percent units.
                    m_mapLocalDesignPercentFull = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalDesignPercentFull",
                        UnitConversionManager.UnitIndex.PercentPercent);
                }
                return m_mapLocalDesignPercentFull;
            }
        }

        /// <summary>
        /// Design Start Map
        /// </summary>
        protected override IHmIDToObjectDictionary DesignStartInvertMap
        {
            get
            {
                if (m_mapDesignStartInvertMap == null)
                {
                    // Raw values read with no unit index, like the other flag maps in this group.
                    m_mapDesignStartInvertMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_DesignStartInvert");
                }
                return m_mapDesignStartInvertMap;
            }
        }

        /// <summary>
        /// Design Stop Map
        /// </summary>
        protected override IHmIDToObjectDictionary DesignStopInvertMap
        {
            get
            {
                if (m_mapDesignStopInvertMap == null)
                {
                    m_mapDesignStopInvertMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_DesignStopInvert");
                }
                return m_mapDesignStopInvertMap;
            }
        }

        /// <summary>
        /// Specify Local Conduit Constraint Map
        /// </summary>
        protected override IHmIDToObjectDictionary SpecifyLocalConduitConstraintMap
        {
            get
            {
                if (m_mapSpecifyLocalConduitConstraintMap == null)
                {
                    m_mapSpecifyLocalConduitConstraintMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_SpecifyLocalConduitConstraint");
                }
                return m_mapSpecifyLocalConduitConstraintMap;
            }
        }

        /// <summary>
        /// Local Allow Multiple Barrels Map
        /// </summary>
        protected override IHmIDToObjectDictionary LocalAllowMultipleBarrelsMap
        {
            get
            {
                if (m_mapLocalAllowMultipleBarrelsMap == null)
                {
                    m_mapLocalAllowMultipleBarrelsMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_LocalAllowMultipleBarrels");
                }
                return m_mapLocalAllowMultipleBarrelsMap;
            }
        }

        /// <summary>
        /// Local Max Barrels Map
        /// </summary>
        protected override IHmIDToObjectDictionary LocalMaxBarrelsMap
        {
            get
            {
                if (m_mapLocalMaxBarrelsMap == null)
                {
                    m_mapLocalMaxBarrelsMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_LocalMaxBarrels");
                }
                return m_mapLocalMaxBarrelsMap;
            }
        }

        /// <summary>
        /// Local Limit Section Size Map
        /// </summary>
        protected override IHmIDToObjectDictionary LocalLimitSectionSizeMap
        {
            get
            {
                if (m_mapLocalLimitSectionSizeMap == null)
                {
                    m_mapLocalLimitSectionSizeMap = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Design_LocalLimitSectionSize");
                }
                return m_mapLocalLimitSectionSizeMap;
            }
        }

        /// <summary>
        /// Local Max Rise Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMaxRiseMap
        {
            get
            {
                if (m_mapLocalMaxRiseMap == null)
                {
                    // Maximum rise is requested in feet, the same working unit as the conduit
                    // rise, span and diameter maps.
                    m_mapLocalMaxRiseMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMaxRise",
                        UnitConversionManager.UnitIndex.Feet);
                }
                return m_mapLocalMaxRiseMap;
            }
        }

        /// <summary>
        /// Local Min Velocity Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMinVelocityMap
        {
            get
            {
                if (m_mapLocalMinVelocityMap == null)
                {
                    // Velocity limits are requested in feet per second.
                    m_mapLocalMinVelocityMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMinVelocity",
                        UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
                }
                return m_mapLocalMinVelocityMap;
            }
        }

        /// <summary>
        /// Local Max Velocity Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMaxVelocityMap
        {
            get
            {
                if (m_mapLocalMaxVelocityMap == null)
                {
                    m_mapLocalMaxVelocityMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMaxVelocity",
                        UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
                }
                return m_mapLocalMaxVelocityMap;
            }
        }

        /// <summary>
        /// Local Min Cover Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMinCoverMap
        {
            get
            {
                if (m_mapLocalMinCoverMap == null)
                {
                    // Cover limits are requested in feet.
                    m_mapLocalMinCoverMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMinCover",
                        UnitConversionManager.UnitIndex.Feet);
                }
                return m_mapLocalMinCoverMap;
            }
        }

        /// <summary>
        /// Local Max Cover Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMaxCoverMap
        {
            get
            {
                if (m_mapLocalMaxCoverMap == null)
                {
                    m_mapLocalMaxCoverMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMaxCover",
                        UnitConversionManager.UnitIndex.Feet);
                }
                return m_mapLocalMaxCoverMap;
            }
        }

        /// <summary>
        /// Local Min Slope Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMinSlopeMap
        {
            get
            {
                if (m_mapLocalMinSlopeMap == null)
                {
                    // Slope limits are requested in feet per foot, the same form as the slope
                    // computed in Load.
                    m_mapLocalMinSlopeMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMinSlope",
                        UnitConversionManager.UnitIndex.FootPerFoot);
                }
                return m_mapLocalMinSlopeMap;
            }
        }

        /// <summary>
        /// Local Max Slope Map
        /// </summary>
        protected override IHmIDToDoubleDictionary LocalMaxSlopeMap
        {
            get
            {
                if (m_mapLocalMaxSlopeMap == null)
                {
                    m_mapLocalMaxSlopeMap = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Design_LocalMaxSlope",
                        UnitConversionManager.UnitIndex.FootPerFoot);
                }
                return m_mapLocalMaxSlopeMap;
            }
        }



        /// <summary>
        /// Conduit Material Map
        /// </summary>
        protected override IHmIDToObjectDictionary ConduitMaterialMap
        {
            get
            {
                if (m_mapConduitMaterial == null)
                {
                    // Reads the same Physical_Material field as MaterialMap but keeps its own
                    // cache, so the field can be fetched twice.
                    m_mapConduitMaterial = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Physical_Material");
                }
                return m_mapConduitMaterial;
            }
        }
        #endregion Overrides

        /// <summary>
        /// Get Length
        /// 
        /// This returns the length of this link.  It takes into account whether the length is user defined.
        /// If it is, it returns the user defined length, or else, scaled length that computed from
        /// visual runs.
        /// </summary>
        /// <param name="aiConduitID"></param>
        /// <returns></returns>
        private double GetLength(int aiConduitID)
        {
            double lsLength;
            // Reads the fields directly for one conduit on each call rather than through the
            // cached maps. The scaled length here comes from the geometry field, not from the
            // scaled-length map that Load gets from ReadConduitPhysicalData. Load uses this only
            // for the detailed slope check.
            if ((bool)IsUserDefinedLength.GetValue(aiConduitID))
            {
                lsLength = (double)(UserDefinedLength.GetValue(aiConduitID));
            }
            else
            {
                lsLength = (double)HMIGeometryScaledLength.GetValue(aiConduitID);
            }
            return lsLength;
        }

        /// <summary>
        /// Ckeck If Control Structure ID Exist
        /// 
        /// Does this exist in the control structure table?
        /// </summary>
        private bool CheckIfControlStructureIDExist(int controlStructureID)
        {
            // True when the ID exists in the control structure support table.
            return ModelingElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager).Exists(controlStructureID);
        }

        /// <summary>
        /// Validate Node Id
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        private bool ValidateNodeId(int nodeId, out bool active)
        {
            // Returns true in both branches; only the active flag differs. A node missing from the
            // active-node map is reported as active.
            if (EngineDataReader.ActiveNodeMap.Contains(nodeId))
            {
                active = (bool)EngineDataReader.ActiveNodeMap[nodeId];
                return true;
            }
            else
            {
                active = true;
                return true;
            }
        }

        /// <summary>
        /// Build Conduit Control
        /// 
        /// Build a conduit control structure for a link.
        /// </summary>
        private GVFControl BuildConduitControl(GVFConduit conduit, int controlID, bool isStartControl, bool isValidating)
        {
            ISupportElementManager structureControlElementManager = ModelingElementManager.DomainDataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager);

            IField fieldControlStructure = structureControlElementManager.SupportElementField("CsControlStructure");
            CsControlStructureEnum controlStructure = (CsControlStructureEnum)fieldControlStructure.GetValue(controlID);

            // The lambda lets each control reader fetch control-structure fields by name without
            // the manager being passed in.
            Func<string, IField> field = (label) =>
            {
                return structureControlElementManager.SupportElementField(label);
            };

            // Five structure kinds map to readers. The two equation kinds differ only in the unit
            // system they pass. Any other kind returns null, which Load treats as no control.
            switch (controlStructure)
            {
                case CsControlStructureEnum.CsOrificeStructureType:
                    return ReadConduitOrificeControl(field, controlID, conduit, isStartControl, isValidating);

                case CsControlStructureEnum.CsWeirStructureType:
                    return ReadConduitWeirControl(field, controlID, conduit, isStartControl, isValidating);

                case CsControlStructureEnum.CsOutletRatingCurveType:
                    return ReadConduitOutletRatingCurveControl(field, controlID, conduit, isStartControl, isValidating);

                case CsControlStructureEnum.USEquationControlFunction:
                    return ReadConduitControlFunction(field, controlID, UnitConversionManager.UnitSystemIndex.UsCustomary, conduit, isStartControl, isValidating);

                case CsControlStructureEnum.SIEquationControlFunction:
                    return ReadConduitControlFunction(field, controlID, UnitConversionManager.UnitSystemIndex.Si, conduit, isStartControl, isValidating);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Read Conduit Orifice Control
        /// 
        /// Build a conduit orifice control.  This function validates all the input data on orifice control, given a conduit.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="structID"></param>
        /// <param name="conduit"></param>
        /// <param name="hasStartControl"></param>
        /// <returns></returns>
        private GVFControl ReadConduitOrificeControl(Func<string, IField> field, int structID,
            GVFConduit conduit, bool hasStartControl, bool isValidating)
        {
            // The crest elevation is read and checked against the matching end invert before any
            // orifice data is read.
            GVFControl control = new GVFControl();
            // read crest elevation
            control.CrestElevation = ReadCrestElevation(field, structID);
            ValidateCrestElevation(conduit, control.CrestElevation, hasStartControl, isValidating);

            IUnitizedField fieldOrificeCoe = (IUnitizedField)field("CsOrificeStructureType_CsOrificeCoefficient");
            double dischargeCoe = fieldOrificeCoe.GetDoubleValue(structID);
            // A coefficient below 0.01, such as 0.005, is reported. The message shows the value
            // and 0.0 in the field's working unit.
            if (dischargeCoe < SMALLVALUE2)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.OrificeDishargeCoeffLessThanZeroSupportedMsg.ToString(),
                        string.Empty,
                        new object[] { dischargeCoe, 0.0 },
                        isValidating,
                        new Unit[] {  UnitConversionManager.Current.UnitAt(fieldOrificeCoe.WorkingUnitIndex),
                            UnitConversionManager.Current.UnitAt(fieldOrificeCoe.WorkingUnitIndex)},
                        new string[] { ((IDomainField)fieldOrificeCoe).FieldType.NumericFormatterName, ((IDomainField)fieldOrificeCoe).FieldType.NumericFormatterName});
            }

            control.DischargeCoe = dischargeCoe;

            IField fieldOrificeShape = field("CsOrificeShape");
            CsOrificeShapeEnum orificeShape = (CsOrificeShapeEnum)fieldOrificeShape.GetValue(structID);
            // A circle shape reads a single diameter. Every other shape is handled as rectangular,
            // with a width and a height.
            if (orificeShape == CsOrificeShapeEnum.CsCircleOrificeType)
            {
                control.ControlType = ControlType.OrificeCir;

                // The working unit is set to feet before GetValue, and the message likewise
                // reports the diameter in feet.
                IField fieldCircularOriDiameter = field("CsCircleOrificeType_CsOrificeDiameter");
                ((IUnitizedField)fieldCircularOriDiameter).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                double diameter = (double)(fieldCircularOriDiameter.GetValue(structID));
                if (diameter < SMALLVALUE2)
                {
                    this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.ZendadexOrificeDiameterLessThanZeroSupportedMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl), diameter },
                        isValidating,
                        new Unit[] { Unit.None, Unit.Feet },
                        new string[] { null, ((IDomainField)fieldCircularOriDiameter).FieldType.NumericFormatterName });
                }

                control.OrificeDiameter = diameter;
            }
            else
            {
                // The rectangular branch applies the same 0.01 check separately to width and
                // height, each in feet.
                control.ControlType = ControlType.OrificeRec;

                IField fieldRecOriWidth = field("CsRectangleOrificeType_CsOrificeWidth");
                ((IUnitizedField)fieldRecOriWidth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                double width = (double)fieldRecOriWidth.GetValue(structID);
                if (width < SMALLVALUE2)
                {
                    this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.ZendadexRectangularOrificeWidthLessThanZeroSupportedMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl), width },
                        isValidating,
                        new Unit[] { Unit.None, Unit.Feet },
                        new string[] { null, ((IDomainField)fieldRecOriWidth).FieldType.NumericFormatterName });
                }

                IField fieldRecOriHei = field("CsRectangleOrificeType_CsOrificeHeight");
                ((IUnitizedField)fieldRecOriHei).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                double height = (double)fieldRecOriHei.GetValue(structID);
                if (height < SMALLVALUE2)
                {
                    this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.ZendadexRectangularOrificeHeightLessThanZeroSupportedMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl), height },
                        isValidating,
                        new Unit[] { Unit.None, Unit.Feet },
                        new string[] { null, ((IDomainField)fieldRecOriHei).FieldType.NumericFormatterName });
                }

                control.OrificeHeight = height;
                control.OrificeWidth = width;
            }

            return control;
        }

        /// <summary>
        /// Get Start Or Stop String
        /// 
        /// Returns a localized string in the form of "Start-" or "Stop-"
        /// </summary>
        /// <param name="hasStartControl"></param>
        /// <returns></returns>
        private string GetStartOrStopString(bool hasStartControl)
        {
            // The localized prefix labels whether the message concerns the start or the stop
            // control.
            string str = "";
            if (hasStartControl)
            {
                str = TextManager.Current["startPrefix"];
            }
            else
            {
                str = TextManager.Current["stopPrefix"];
            }
            return str;
        }

        /// <summary>
        /// Read Crest Elevation
        /// 
        /// Returns the value of the crest elevation for this control structure
        /// </summary>
        /// <param name="field"></param>
        /// <param name="structID"></param>
        /// <returns></returns>
        private double ReadCrestElevation(Func<string, IField> field, int structID)
        {
            // The working unit is set to feet just before the read, matching the feet-based
            // inverts the crest is compared with.
            IField pcIFieldCrestElevation = field("ControlStructureElement_CsCrestElevation");
            ((IUnitizedField)pcIFieldCrestElevation).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            return (double)pcIFieldCrestElevation.GetValue(structID);
        }

        /// <summary>
        /// Read Conduit Weir Control
        /// 
        /// Build a Conduit Weir Control, validate all data.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="structID"></param>
        /// <param name="conduit"></param>
        /// <param name="hasStartControl"></param>
        /// <returns></returns>
        private GVFControl ReadConduitWeirControl(Func<string, IField> field,
            int structID, GVFConduit conduit, bool hasStartControl, bool isValidating)
        {
            GVFControl control = new GVFControl();
            // read crest elevation
            control.CrestElevation = ReadCrestElevation(field, structID);
            ValidateCrestElevation(conduit, control.CrestElevation, hasStartControl, isValidating);

            // read value in common
            IUnitizedField commonWeirCoe = null;
            // The coefficient and contraction count start at 0. commonWeirCoe stays null for any
            // weir type that reads no coefficient, and that skips the shared coefficient check at
            // the end.
            double commonWeirCoeValue = 0;
            control.NumContractions = 0;

            // read value common value: Top Elevation
            IField fieldTopEle = field("CsWeirStructureType_CsTopElevation");
            ((IUnitizedField)fieldTopEle).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double topEle = (double)fieldTopEle.GetValue(structID);
            control.TopElevation = topEle;
            // The top elevation must clear the crest by at least 0.01. With a crest of 10.00, a
            // top of 10.005 is reported and a top of 10.01 passes.
            if (topEle < control.CrestElevation + SMALLVALUE2)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.ZendadexWeirTopEleLessThanCrestEleMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl),
                            control.CrestElevation, topEle }, isValidating,
                         new Unit[] { Unit.None, Unit.Feet, Unit.Feet },
                         new string[] { null, ((IDomainField)fieldTopEle).FieldType.NumericFormatterName, ((IDomainField)fieldTopEle).FieldType.NumericFormatterName });
            }

            // read weir type
            IField fieldWeirType = field("CsStructureWeirType");
            CsStructureWeirTypeEnum weirType = (CsStructureWeirTypeEnum)fieldWeirType.GetValue(structID);
            // Each weir type sets its control type and reads its own coefficient field into
            // commonWeirCoeValue. The shared check after the switch then validates it.
            switch (weirType)
            {
                case CsStructureWeirTypeEnum.CsTransverseWeirType:
                    {
                        control.ControlType = ControlType.WeirRec;

                        IField fieldRecCoe = field("CsNumberOfContractions");
                        int abutments = (int)fieldRecCoe.GetValue(structID);
                        // Negative contraction counts are reported; zero is allowed.
                        if (abutments < 0)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexWeirContractionLessThanZero.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), commonWeirCoeValue }, isValidating);
                        }

                        commonWeirCoe = (IUnitizedField)field("CsWeirStructureType_CsWeirCoefficient");
                        commonWeirCoeValue = commonWeirCoe.GetDoubleValue(structID);

                        control.NumContractions = abutments;

                        IField fieldRecWeirLength = field("CsWeirStructureType_CsWeirLength");
                        ((IUnitizedField)fieldRecWeirLength).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        double weirLength = (double)fieldRecWeirLength.GetValue(structID);
                        if (weirLength < SMALLVALUE2)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexWeirLengthLessThanZeroSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), weirLength }, isValidating,
                                new Unit[] { Unit.None, Unit.Feet },
                                new string[] { null, ((IDomainField)fieldRecWeirLength).FieldType.NumericFormatterName});
                        }
                        control.WeirLength = weirLength;
                    }
                    break;

                // Side weirs read their length and their own side-weir coefficient. They do not
                // read a contraction count.
                case CsStructureWeirTypeEnum.CsSideFlowWeirType:
                    {
                        control.ControlType = ControlType.WeirSide;

                        IField fieldSideWeirLength = field("CsWeirStructureType_CsWeirLength");
                        double sideWeirLength = (double)fieldSideWeirLength.GetValue(structID);

                        commonWeirCoe = (IUnitizedField)field("CsWeirStructureType_CsSideWeirCoefficient");
                        commonWeirCoeValue = commonWeirCoe.GetDoubleValue(structID);

                        if (sideWeirLength < SMALLVALUE2)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexWeirLengthLessThanZeroSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), sideWeirLength }, isValidating,
                                new Unit[] { Unit.None, Unit.Feet },
                                new string[] { null, ((IDomainField)fieldSideWeirLength).FieldType.NumericFormatterName});
                        }
                        control.WeirLength = sideWeirLength;
                    }
                    break;

                // The notch angle is read in degrees. An angle below 0.01 degree is reported.
                case CsStructureWeirTypeEnum.CsVNotchWeirType:
                    {
                        control.ControlType = ControlType.WeirVnotch;

                        IField fieldNotAngle = field("CsVNotchWeirType_WeirAngle");
                        ((IUnitizedField)fieldNotAngle).WorkingUnitIndex = UnitConversionManager.UnitIndex.AngleDegrees;
                        double notchAngle = (double)fieldNotAngle.GetValue(structID);

                        commonWeirCoe = (IUnitizedField)field("CsVNotchWeirType_WeirCoefficient");
                        commonWeirCoeValue = commonWeirCoe.GetDoubleValue(structID);

                        if (notchAngle < SMALLVALUE2)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexVNotchWeirLessThanZeroSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), notchAngle }, isValidating,
                                new Unit[] { Unit.None, Unit.AngleDegrees },
                                new string[] { null, ((IDomainField)fieldNotAngle).FieldType.NumericFormatterName });
                        }
                        control.WeirAngle = notchAngle;
                    }
                    break;

                // Trapezoidal weirs read an end coefficient, the shared coefficient, contractions,
                // length and side slope.
                case CsStructureWeirTypeEnum.CsTrapezoidalWeirType:
                    {
                        control.ControlType = ControlType.WeirTrap;

                        IUnitizedField fieldTrapezoDischarge = (IUnitizedField)field("CsTrapezoidalWeirType_WeirEndCoefficient");
                        double trapezoDisCoe = fieldTrapezoDischarge.GetDoubleValue(structID);

                        commonWeirCoe = (IUnitizedField)field("CsWeirStructureType_CsWeirCoefficient");
                        commonWeirCoeValue = commonWeirCoe.GetDoubleValue(structID);

                        // The end coefficient and the side slope are allowed down to -0.01. For
                        // example, -0.005 passes and -0.02 is reported.
                        if (trapezoDisCoe < -SMALLVALUE2)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexTrapezoidalWeirDisCoeLessThanZeroSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), trapezoDisCoe }, isValidating,
                                new Unit[] { Unit.None, UnitConversionManager.Current.UnitAt(fieldTrapezoDischarge.WorkingUnitIndex) },
                                new string[] { null, ((IDomainField)fieldTrapezoDischarge).FieldType.NumericFormatterName });
                        }
                        control.WeirEndCoe = trapezoDisCoe;

                        IField fieldNumOfCon = field("CsNumberOfContractions") ;
                        int abutments = (int)fieldNumOfCon.GetValue(structID);
                        if(abutments < 0)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexWeirContractionLessThanZero.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), commonWeirCoeValue }, isValidating);
                        }
                        control.NumContractions = abutments;

                        IField fieldWidth = field("CsWeirStructureType_CsWeirLength");
                        ((IUnitizedField)fieldWidth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                        double weirLength = (double)fieldWidth.GetValue(structID);
                        if (weirLength < SMALLVALUE2)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexWeirLengthLessThanZeroSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), weirLength }, isValidating,
                                new Unit[] { Unit.None, Unit.Feet },
                                new string[] { null, ((IDomainField)fieldWidth).FieldType.NumericFormatterName });
                        }
                        control.WeirLength = weirLength;

                        IUnitizedField fieldTrapeSideSlope = (IUnitizedField)field("CsTrapezoidalWeirType_TrapSideSlope");
                        fieldTrapeSideSlope.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical;
                        double pdTrapSide = fieldTrapeSideSlope.GetDoubleValue(structID);
                        if (pdTrapSide < -SMALLVALUE2)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexTrapezoidalWeirSideSlopeLessThanZeroSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), pdTrapSide }, isValidating,
                                new Unit[] { Unit.None, UnitConversionManager.Current.UnitAt(fieldTrapeSideSlope.WorkingUnitIndex) },
                                new string[] { null, ((IDomainField)fieldTrapeSideSlope).FieldType.NumericFormatterName });
                        }
                        control.WeirSideSlope = pdTrapSide;
                    }
                    break;

                // Custom weirs are reported as unsupported. No coefficient is read, so
                // DischargeCoe ends up as 0.
                case CsStructureWeirTypeEnum.Custom:
                    {
                        this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexCustomWeirNotSupported.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), commonWeirCoeValue }, isValidating);
                    }
                    break;
                default:
                    break;
            }

            // Shared coefficient check for the weir types that read one. For example, 0.0 is
            // reported and 3.0 passes.
            if (commonWeirCoe != null && commonWeirCoeValue < SMALLVALUE2)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.ZendadexWeirCoeLessThanZeroSupportedMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl), commonWeirCoeValue }, isValidating,
                        new Unit[] { Unit.None, UnitConversionManager.Current.UnitAt(commonWeirCoe.WorkingUnitIndex) },
                        new string[] { null, ((IDomainField)commonWeirCoe).FieldType.NumericFormatterName });
            }


            control.DischargeCoe = commonWeirCoeValue;

            return control;
        }

        /// <summary>
        /// Read Conduit Outlet Rating Curve Control
        /// 
        /// Build a conduit outlet rating curve control.
        /// Validate all input data.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="structID"></param>
        /// <param name="conduit"></param>
        /// <param name="hasStartControl"></param>
        /// <returns></returns>
        private GVFControl ReadConduitOutletRatingCurveControl(Func<string, IField> field, int structID,
            GVFConduit conduit, bool hasStartControl, bool isValidating)
        {
            double crestElev = ReadCrestElevation(field, structID);
            ValidateCrestElevation(conduit, crestElev, hasStartControl, isValidating);

            IField fieldOutletRatingCurve = field("OutletRatingCurve");
            ICollectionFieldListManager collectionOutletRatingCurve = (ICollectionFieldListManager)fieldOutletRatingCurve.GetValue(structID);
            // A rating curve needs at least two records. One record or none is reported, and the
            // method returns null.
            if (collectionOutletRatingCurve.Count > 1)
            {
                // Depths are read in feet and discharges in cfs.
                IUnitizedField fieldCurveDepth = (IUnitizedField)collectionOutletRatingCurve.Field("OutletRatingCurve_CsDepth");
                fieldCurveDepth.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IUnitizedField fieldCurveFlow = (IUnitizedField)collectionOutletRatingCurve.Field("OutletRatingCurve_CsDischarge");
                fieldCurveFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

                List<Point> table = new List<Point>(collectionOutletRatingCurve.Count);

                // Does the rating curve contains negative value?
                bool hasElevCheckWarnng = false;
                bool hasFlowCheckWarnng = false;
                // Each flag limits its error to the first occurrence, so a curve with many
                // negative flows raises only one flow error.
                bool hasDataError = false;
                double tmpElev = 0;
                for (int i = 0; i < collectionOutletRatingCurve.Count; i++)
                {
                    double flow = fieldCurveFlow.GetDoubleValue(i);

                    if (flow < -SMALLVALUE2 && !hasFlowCheckWarnng)
                    {
                        this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexControlStructureOutletRatingCurveContainsNegvFlowSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), flow }, isValidating,
                                new Unit[] {Unit.None,  UnitConversionManager.Current.UnitAt(fieldCurveFlow.WorkingUnitIndex)},
                                new string[] { null, ((IDomainField)fieldCurveFlow).FieldType.NumericFormatterName });

                        hasFlowCheckWarnng = true;
                    }

                    double elev = fieldCurveDepth.GetDoubleValue(i);
                    if (elev < -SMALLVALUE2 && !hasElevCheckWarnng)
                    {
                        this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexControlStructureOutletRatingCurveContainsNegvCurveValueSupportedMsg.ToString(),
                                string.Empty,
                                new object[] { GetStartOrStopString(hasStartControl), elev }, isValidating,
                                new Unit[] {Unit.None, UnitConversionManager.Current.UnitAt(fieldCurveDepth.WorkingUnitIndex)},
                                new string[] { null, ((IDomainField)fieldCurveDepth).FieldType.NumericFormatterName  });

                        hasElevCheckWarnng = true;
                    }

                    // Each depth from the second record on is compared with the one before, and
                    // the first drop is reported. For example, depths 0, 1.0, 0.8 are reported at
                    // the third record, while 0, 1.0, 1.0 pass.
                    if (i != 0)
                    {
                        // Does the rating curve contains non-descending elevation value?
                        if (elev < tmpElev && !hasDataError)
                        {
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                    MessageKeys.ZendadexControlStructureOutletRatingCurveElvNotDescendingValueSupportedMsg.ToString(),
                                    string.Empty,
                                    GetStartOrStopString(hasStartControl), isValidating);

                            hasDataError = true;
                        }
                    }

                    tmpElev = elev;

                    // Points are stored as (flow, depth) in record order.
                    Point p = new Point(flow, elev);
                    table.Add(p);
                }

                // The depth-flow table and the crest elevation are the only data this control
                // carries.
                GVFControl control = new GVFControl();
                control.ControlType = ControlType.DepthFlowTable;
                control.DepthFlowTable = table;
                control.CrestElevation = crestElev;

                return control;
            }
            else
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                                MessageKeys.ZendadexControlStructureOutletRatingCurveLessThanOneRecordSupportedMsg.ToString(),
                                string.Empty,
                                GetStartOrStopString(hasStartControl), isValidating);
            }

            return null;
        }

        /// <summary>
        /// ReadConduitControlFunction
        /// 
        /// Read conduit control function, which uses function to look up control coefficient.
        /// validate all data.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="structID"></param>
        /// <param name="functionUnitSystem"></param>
        /// <param name="conduit"></param>
        /// <param name="hasStartControl"></param>
        /// <returns></returns>
        private GVFControl ReadConduitControlFunction(Func<string, IField> field, int structID, UnitConversionManager.UnitSystemIndex functionUnitSystem,
                GVFConduit conduit, bool hasStartControl, bool isValidating)
        {
            GVFControl control = new GVFControl();
            control.ControlType = ControlType.Function;

            // read crest elevation
            control.CrestElevation = ReadCrestElevation(field, structID);
            ValidateCrestElevation(conduit, control.CrestElevation, hasStartControl, isValidating);

            // A control function is defined by a coefficient and an exponent. Each is checked
            // below against the 0.01 tolerance.
            IUnitizedField coeValue = (IUnitizedField)field("CsConduitControlFunctionType_CsConduitControlCoefficient");
            IUnitizedField expValue = (IUnitizedField)field("CsConduitControlFunctionType_CsConduitControlExponent");

            double coe = coeValue.GetDoubleValue(structID);
            if (coe < SMALLVALUE2)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error,
                        conduit.HmiID,
                        MessageKeys.ZendadexEquationControlCoeIllegalValueMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl), coe }, isValidating,
                        new Unit[] { Unit.None, UnitConversionManager.Current.UnitAt(coeValue.WorkingUnitIndex) },
                        new string[] { null, ((IDomainField)coeValue).FieldType.NumericFormatterName});
            }

            double exp = expValue.GetDoubleValue(structID);
            // The exponent is reported when it is below 0.01, for example 0.0.
            if (exp < SMALLVALUE2)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error,
                        conduit.HmiID,
                        MessageKeys.ZendadexEquationControlExpIllegalValueMsg.ToString(),
                        string.Empty,
                        new object[] { GetStartOrStopString(hasStartControl), exp }, isValidating,
                        new Unit[] { Unit.None, UnitConversionManager.Current.UnitAt(expValue.WorkingUnitIndex) },
                        new string[] { null, ((IDomainField)expValue).FieldType.NumericFormatterName });
            }

            // The flow unit field is chosen by the function's unit system: the SI field for SI,
            // the US field otherwise.
            UnitConversionManager.UnitIndex flowUnitIndex = (UnitConversionManager.UnitIndex)field(
                    (functionUnitSystem == UnitConversionManager.UnitSystemIndex.Si) ?
                    "ControlFunctionSIFlowUnit" : 
                    "ControlFunctionUSFlowUnit").GetValue(structID);

            // The coefficient is converted in place to US customary units with cfs flow, using the
            // exponent. The exponent itself is stored unchanged.
            SwmmInputCalculator.ConvertOutletFunctionUnits(functionUnitSystem, flowUnitIndex, UnitConversionManager.UnitSystemIndex.UsCustomary,
                UnitConversionManager.UnitIndex.CFS, ref coe, exp);
                
            control.FuncCoe = coe;
            control.FuncExp = exp;

            return control;
        }

        /// <summary>
        /// Validate Crest Elevation
        /// 
        /// validate crest elevation
        /// </summary>
        /// <param name="conduit"></param>
        /// <param name="crestElev"></param>
        /// <param name="hasStartControl"></param>
        /// <param name="isValidating"></param>
        private void ValidateCrestElevation(GVFConduit conduit, double crestElev, bool hasStartControl, bool isValidating)
        {
            double invert;

            // The crest is compared with the start invert for a start control and with the stop
            // invert otherwise.
            if (hasStartControl)
            {
                invert = conduit.StartInvertElevation;
            }
            else
            {
                invert = conduit.StopInvertElevation;
            }

            // The crest may sit up to 0.01 below the invert. With an invert of 100.0, a crest of
            // 99.995 passes and 99.98 is reported.
            if (crestElev < invert - SMALLVALUE2)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID,
                        MessageKeys.ZendadexCrestEleLessThanInvertSupportedMsg.ToString(),
                        string.Empty,
                        GetStartOrStopString(hasStartControl).ToLower(CultureInfo.CurrentCulture),
                        isValidating);

            }
        }

        /// <summary>
        /// validatePipeLocalLoss
        /// 
        /// We only support local loss as part of rendatia/egl.  validate it.
        /// </summary>
        /// <param name="conduitId"></param>
        /// <param name="isValidating"></param>
        private void ValidatePipeLocalLoss(int conduitId, bool isValidating)
        {
            // Four headloss coefficients are checked separately. Each positive one raises the same
            // warning, so a conduit can get up to four, while zero or negative values pass. Each
            // field is looked up again for every conduit.
            double dContractionLossCoe = 0.0;
            IField fieldContrCoe = GetAlternativeField("Headloss_ContractionLossCoefficient",
                (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
            dContractionLossCoe = (double)fieldContrCoe.GetValue(conduitId);
            if (dContractionLossCoe > 0.0)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId,
                    MessageKeys.ZendadexLocalLossExceedZeroNotSupportedMsg.ToString(),
                    isValidating);
            }

            double dExpansionLossCoe = 0.0;
            IField fieldExpaCoe = GetAlternativeField("Headloss_ExpansionLossCoefficient",
                (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
            dExpansionLossCoe = (double)fieldExpaCoe.GetValue(conduitId);
            if (dExpansionLossCoe > 0.0)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId,
                    MessageKeys.ZendadexLocalLossExceedZeroNotSupportedMsg.ToString(),
                    isValidating);
            }

            double dEntranceLossCoe = 0.0;
            IField fieldEnteCoe = GetAlternativeField("Headloss_EntranceLossCoefficient",
                (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
            dEntranceLossCoe = (double)fieldEnteCoe.GetValue(conduitId);
            if (dEntranceLossCoe > 0.0)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId,
                    MessageKeys.ZendadexLocalLossExceedZeroNotSupportedMsg.ToString(),
                    isValidating);
            }

            double dExitLossCoe = 0.0;
            IField fieldExitCoe = GetAlternativeField("Headloss_ExitLossCoefficient",
                (int)AlternativeType.HeadlossAlternative, (int)DomainElementType.ConduitElementManager);
            dExitLossCoe = (double)fieldExitCoe.GetValue(conduitId);
            if (dExitLossCoe > 0.0)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Warning, conduitId,
                    MessageKeys.ZendadexLocalLossExceedZeroNotSupportedMsg.ToString(),
                    isValidating);
            }
        }

        /// <summary>
        /// IsInvalidInfiltrationType
        /// 
        /// Open canal and parabolic not valid for infiltration, this function returns true if these
        /// links are passed in.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="conduitTypeMap"></param>
        /// <returns></returns>
        private bool IsInvalidInfiltrationType(int id, IHmIDToObjectDictionary conduitTypeMap)
        {
            ConduitTypeEnum conduitType = (ConduitTypeEnum)conduitTypeMap[id];
            switch (conduitType)
            {
                // For user-defined conduits, irregular, triangular, parabolic and trapezoidal
                // shapes count as invalid for infiltration.
                case ConduitTypeEnum.UserDefined:
                    IField fieldConduitShape = this.DomainElementManager.DomainElementField("ConduitShape", "Physical");
                    int conduitShape = (int)fieldConduitShape.GetValue(id);
                    switch (conduitShape)
                    {
                        case (int)ConduitShapeEnum.IrregularChannel:
                        case (int)ConduitShapeEnum.TriangularChannelType:
                        case (int)ConduitShapeEnum.ParabolicChannelType:
                        case (int)ConduitShapeEnum.TrapezoidalConduitType:
                            return true;
                    }

                    break;

                case ConduitTypeEnum.CatalogConduit:
                    IField fieldCatalogConduitID = this.DomainElementManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
                    // For catalog conduits, the referenced catalog shape decides. Triangular,
                    // parabolic, trapezoidal and irregular channels count as invalid.
                    object value = fieldCatalogConduitID.GetValue(id);
                    if (value != null && value is int)
                    {
                        int catalogConduitId = (int)value;
                        ISupportElementManager supportElementManager = EngineInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                        IField fieldExcavationShape = supportElementManager.SupportElementField("CatalogConduitShape");
                        CatalogConduitShapeEnum excSha = (CatalogConduitShapeEnum)fieldExcavationShape.GetValue(catalogConduitId);
                        if (excSha == CatalogConduitShapeEnum.TriangularChannel ||
                            excSha == CatalogConduitShapeEnum.ParabolicChannel || excSha == CatalogConduitShapeEnum.TrapezoidalChannel ||
                            excSha == CatalogConduitShapeEnum.IrregularChannel)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // A catalog conduit with no integer catalog reference also counts as
                        // invalid.
                        return true;
                    }
                    break;
            }

            // Every other case, including other conduit types, is valid.
            return false;
        }

        /// <summary>
        /// Load Infiltration Data
        /// 
        /// Read link's infiltration data.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="link"></param>
        /// <param name="isValidating"></param>
        /// <param name="conduitTypeMap"></param>
        private void LoadInfiltrationData(int id, GVFConduit link, bool isValidating, IHmIDToObjectDictionary conduitTypeMap)
        {
            // A null loading unit becomes index 0. The length, rise and area branches treat index
            // 0 as no unit selected.
            object loadingUnitValue = LoadUnitMap[id];
            int loadingUnitIndex = loadingUnitValue != null ? (int)loadingUnitValue : 0;
            ArrayList infiltrationCurveList = null;
            int count = 0;
            // The additional infiltration flow is set for every load type, before the switch runs.
            link.InfiltrationAdditionalFlow = InfiltrationFlowMap[id];
            SewerInfiltrationType infiLoadType = (SewerInfiltrationType)InfiltrationLoadTypeMap[id];
            // Each load type sets SewerInfiltrationType on the link. A branch that breaks out
            // after an error leaves the type untouched.
            switch (infiLoadType)
            {
                case SewerInfiltrationType.None:
                    {
                        link.SewerInfiltrationType = SewerInfiltrationType.None;
                    }
                    break;
                case SewerInfiltrationType.LinkLength:
                    {
                        if (loadingUnitIndex == 0)
                        {
                            this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                                MessageKeys.ZendadexConduitInfiltrationNotSetButSelectedByLinkTypeMsg.ToString(), isValidating);
                            break;
                        }
                        else
                        {
                            // check dimension
                            Unit unit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)loadingUnitIndex);
                            // Length-based loading needs a loading unit with the length dimension.
                            if (unit.Dimension != Dimension.Length)
                            {
                                this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                                        "SWCConduitInfiltrationUnitDimensionNotValid", isValidating);
                                break;
                            }

                            link.SewerInfiltrationType = SewerInfiltrationType.LinkLength;

                            // Converts 1.0 of the loading unit into feet, and the rate is then
                            // divided by that result. For example, if the conversion gives 1000, a
                            // rate of 5 becomes 0.005.
                            double d1NormalLength = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet).ConvertFrom(1.0, UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)(loadingUnitIndex)));

                            link.InfiltrationRate = (InfiltrationRateMap[id]) / d1NormalLength;   // convert to system unit for engine
                            this.ConduitValidater.ValidateInfiltrationRate(id, link.InfiltrationRate, "flow", isValidating);
                            break;
                        }
                    }
                case SewerInfiltrationType.RiseLength:
                    {
                        // For shapes that IsInvalidInfiltrationType rejects, rise-based loading
                        // switches the type to None rather than raising an error.
                        if (!IsInvalidInfiltrationType(id, conduitTypeMap))
                        {
                            if (loadingUnitIndex == 0)
                            {
                                this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                                    MessageKeys.ZendadexConduitInfiltrationNotSetButSelectedByLinkTypeMsg.ToString(), isValidating);
                                break;
                            }
                            else
                            {
                                // check dimension
                                Unit unit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)loadingUnitIndex);
                                // Rise-based loading needs a loading unit with the diameter-length
                                // dimension.
                                if (unit.Dimension != Dimension.DiameterLength)
                                {
                                    this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                                            "SWCConduitInfiltrationUnitDimensionNotValid", isValidating);
                                    break;
                                }

                                link.SewerInfiltrationType = SewerInfiltrationType.RiseLength;

                                // The same one-unit conversion as for length-based loading: the
                                // rate is divided by one loading unit expressed in feet.
                                double diameter = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Feet).ConvertFrom(1.0, UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)(loadingUnitIndex)));
                                link.InfiltrationRate = (InfiltrationRateMap[id]) / diameter;   // convert to system unit for engine
                                this.ConduitValidater.ValidateInfiltrationRate(id, link.InfiltrationRate, "flow", isValidating);
                            }
                        }
                        else
                        {
                            link.SewerInfiltrationType = SewerInfiltrationType.None; // we no longer support user-defined infiltration loading for these
                        }
                    }
                    break;
                case SewerInfiltrationType.SurfaceArea:
                    {
                        // Surface-area loading also switches to None for the shapes that
                        // IsInvalidInfiltrationType rejects.
                        if (!IsInvalidInfiltrationType(id, conduitTypeMap))
                        {
                            if (loadingUnitIndex == 0)
                            {
                                this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                                    MessageKeys.ZendadexConduitInfiltrationNotSetButSelectedByLinkTypeMsg.ToString(), isValidating);
                                break;
                            }
                            else
                            {
                                // check dimension
                                Unit unit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)loadingUnitIndex);
                                if (unit.Dimension != Dimension.Area)
                                {
                                    this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id,
                                             "SWCConduitInfiltrationUnitDimensionNotValid", isValidating);
                                    break;
                                }

                                link.SewerInfiltrationType = SewerInfiltrationType.SurfaceArea;

                                // Converts 1.0 of an area loading unit into square feet. For
                                // example, if the conversion gives 100, a rate of 2 becomes 0.02.
                                double d1NormalArea = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.SquareFeet).ConvertFrom(1.0, UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)(loadingUnitIndex)));

                                link.InfiltrationRate = (InfiltrationRateMap[id]) / d1NormalArea;   // convert to system unit for engine
                                this.ConduitValidater.ValidateInfiltrationRate(id, link.InfiltrationRate, "flow", isValidating);
                                break;
                            }
                        }
                        else
                        {
                            link.SewerInfiltrationType = SewerInfiltrationType.None; // we no longer support user-defined infiltration loading for these
                        }
                    }
                    break;

                case SewerInfiltrationType.CountBased:
                    {
                        // Count-based loading keeps the raw rate and the unit count with no unit
                        // division.
                        link.SewerInfiltrationType = SewerInfiltrationType.CountBased;

                        link.InfiltrationRate = InfiltrationRateMap[id];
                        link.InfiltrationUnitCount = InfiltrationUnitNumberMap[id];
                        this.ConduitValidater.ValidateInfiltrationRate(id, link.InfiltrationRate, "flow", isValidating);
                        break;
                    }
                case SewerInfiltrationType.Hydrograph:
                    {
                        #region Infiltration Hydrograph

                        // Hydrograph points come from a per-conduit collection field.
                        IField fieldHydCollection = DomainElementManager.DomainElementField("infHydrographCurve", "InfiltrationAndInflow");
                        ICollectionFieldListManager collectionHydCollection = (ICollectionFieldListManager)fieldHydCollection.GetValue(id);

                        // Fewer than three points is reported, and the type falls back to None.
                        count = collectionHydCollection.Count;
                        infiltrationCurveList = new ArrayList(count);

                        // let's check data
                        if (collectionHydCollection.Count < 3)
                        {
                            infiltrationCurveList.Clear();
                            this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, id,
                            "SWRCInfiltrationHydrographNoData", isValidating);
                            link.SewerInfiltrationType = SewerInfiltrationType.None;
                            break; // skip this
                        }

                        link.SewerInfiltrationType = SewerInfiltrationType.Hydrograph;
                        IUnitizedField fieldTime = (IUnitizedField)collectionHydCollection.Field("infHydrographCurve_infHydTime");
                        IUnitizedField fieldValue = (IUnitizedField)collectionHydCollection.Field("infHydrographCurve_infHydFlow");

                        double[] arrayTime = new double[count];
                        double[] arrayValue = new double[count];

                        // Both arrays and the point list are filled in the same pass, so they stay
                        // aligned index by index.
                        for (int j = 0; j < count; ++j)
                        {
                            double time = fieldTime.GetDoubleValue(j);
                            double data = fieldValue.GetDoubleValue(j);
                            arrayTime[j] = time;
                            arrayValue[j] = data;
                            infiltrationCurveList.Add(new Point(time, data));
                        }

                        // For a flow-based analysis, the whole hydrograph is replaced by its peak
                        // at time 0. For example, a curve peaking at 2.4 becomes the single point
                        // (0, 2.4).
                        int timeAnalysisTypeIndex = (int)EngineInput.GetCalculationOptionsValue(CalcOptionsEngineName, "TimeAnalysisType");
                        if (timeAnalysisTypeIndex == (int)TimeAnalysisTypeEnum.FlowBased)
                        {
                            // it's a flow based analysis, make sure to change the hydrograph to a peak value
                            double peak = InflowSanitaryLoadsLibrary.GetPeak(arrayTime, arrayValue, this.EngineInput);

                            // clear all points
                            infiltrationCurveList.Clear();
                            infiltrationCurveList.Add(new Point(0.0, peak));
                        }

                        link.InfiltrationCurve = infiltrationCurveList;
                        break;
                        #endregion Infiltration Hydrograph
                    }

                case SewerInfiltrationType.Pattern:
                    {
                        // Pattern loading takes its rate from the base flow field and its curve
                        // from the referenced pattern.
                        IField fieldBaseFlow = DomainElementManager.DomainElementField("InfPatternLoadType_infBaseFlow", "InfiltrationAndInflow");
                        IUnitizedField basefield = (IUnitizedField)fieldBaseFlow;
                        IField fieldInfPattern = DomainElementManager.DomainElementField("InfPatternLoadType_infPattern", "InfiltrationAndInflow");

                        ReferenceField refField = new ReferenceField((IEditField)fieldInfPattern);
                        object value = refField.GetValue(id);

                        link.SewerInfiltrationType = SewerInfiltrationType.Pattern;

                        // A positive pattern ID that exists is loaded, processed into the link's
                        // curve and registered with the calculation options reader, while a
                        // positive ID that does not exist is reported. An ID of 0 gives an empty
                        // curve; a negative or non-integer reference leaves the curve untouched.
                        if (value != null && value is int)
                        {
                            if ((int)value > 0)
                            {
                                int patternId = (int)value;

                                if (EngineInput.DomainDataSet.Exists(patternId))
                                {
                                    GVFPattern pattern = ((SewerEngineDataLoader)(EngineDataReader)).PatternDataReader.LoadPattern(patternId, isValidating,
                                        (DateTime)EngineInput.GetCalculationOptionsValue(CalcOptionsEngineName, "AnalysisStartTime"));

                                    ArrayList infiCurve = pattern.PatternCurve;
                                    link.InfiltrationCurve = ((PatternDataReader)(((SewerEngineDataLoader)(EngineDataReader)).PatternDataReader)).ProcessInfiltrationPattern(infiCurve, patternId, id, basefield);
                                    link.InfiltrationPatternID = patternId;
                                    ((SewerCalculationOptionsDataReader)(EngineDataReader.CalculationOptionsDataReader)).AddInfiltrationPattern(patternId, pattern, isValidating);
                                }
                                else
                                {
                                    EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, link.HmiID,
                                                        MessageKeys.ZendadexLinkInfiltrationPatternNotExist.ToString(), isValidating);
                                }
                            }
                            else if ((int)value == 0)
                            {
                                link.InfiltrationCurve = new ArrayList();
                                link.InfiltrationPatternID = 0;
                            }
                        }

                        // The base flow becomes the rate whatever the pattern reference holds.
                        link.InfiltrationRate = basefield.GetDoubleValue(id);
                        break;
                    }
            }
        }


        /// <summary>
        /// Initialize Conduit Infiltration Data Reader
        /// 
        /// Initializes the data reader for the conduit infiltration fields.
        /// </summary>
        private void InitializeConduitInfiltrationDataReader()
        {
            // Only these seven fields are requested. Each infiltration map property in this class
            // reads one of them, so a new property needs its field added to this list.
            List<string> listFields = new List<string>();
            listFields.Add("InfiltrationLoadType");
            listFields.Add("InfiltrationRatePerLoadingUnit");
            listFields.Add("InfiltrationLoadingUnit");

            listFields.Add("InfPatternLoadType_infBaseFlow");
            listFields.Add("InfPatternLoadType_infPattern");

            listFields.Add("InfCountBasedType_InfiltrationUnitNumber");

            listFields.Add("InfiltrationAndInflow_InfiltrationFlow");

            m_dataReaderConduitInfiltration = EngineInput.GetDomainElementDataReader("InfiltrationAndInflow",
                "Conduit", listFields.ToArray());
        }
        #endregion Private Methods

        #region Properties
        /// <summary>
        /// Calc Options Engine Name
        /// 
        /// Name of the calculation options engine used to look up option values.
        /// </summary>
        private string CalcOptionsEngineName { get { return "IxsalioProductEngine"; } }


        private double GetConduitInvertAtNode(int conduitId, int nodeId)
        {
            // Returns the conduit's invert at nodeId. For its own start or stop node, it returns
            // the stored invert or the node invert, depending on the flag. Otherwise it looks for
            // a pond, headwall or boundary-element link from either end to nodeId, and throws
            // ApplicationException if none matches.
            int startNodeID = GetActualNodeId(StartNodeIDMap[conduitId]);
            int stopNodeID = GetActualNodeId(StopNodeIDMap[conduitId]);

            // Start node match: with the flag false, the stored upstream invert is used, for
            // example 101.2; with the flag true, the start node's own invert is used.
            if (nodeId == startNodeID)
            {
                double startInvert;
                if (!(bool)SetInvertToUpstreamMap[conduitId])
                {
                    startInvert = (double)UpstreamInvertMap[conduitId];
                }
                else
                {
                    startInvert = GetNodeInvert((int)StartNodeIDMap[conduitId]);
                }
                return startInvert;

            }

            // Stop node match follows the same rule with the downstream flag and the stored
            // downstream invert.
            if (nodeId == stopNodeID)
            {
                double stopInvert;

                if (!(bool)SetInvertToDownstreamMap[conduitId])
                {
                    stopInvert = (double)DownstreamInvertMap[conduitId];
                }
                else
                {
                    stopInvert = GetNodeInvert((int)StopNodeIDMap[conduitId]);
                }

                return stopInvert;
            }

            // Reached only when nodeId is neither of the conduit's model end nodes. Load always
            // passes an end node, so it never gets this far.
            int startNodeType = EngineInput.DomainDataSet.DomainElementTypeID(startNodeID);

            // A pond or headwall start node can name an upstream pond. If that pond is nodeId, a
            // headwall follows the upstream flag, while a pond always returns the stored upstream
            // invert.
            if (startNodeType == (int)DomainElementType.PondElementManager || startNodeType == (int)DomainElementType.Headwall)
            {
                IField upStreamLink = GetAlternativeField("Physical_UpstreamPondID", (int)AlternativeType.PhysicalAlternative, startNodeType);

                object value = upStreamLink.GetValue(startNodeID);

                int linkedData = -1;

                if(value != null && value is int)
                {
                    linkedData = (int)value;
                }

                if (linkedData == nodeId)
                {
                    // make sure to return invert from the bottom setting
                    if(startNodeType == (int) DomainElementType.Headwall)
                    {
                        double startInvert;

                        if (!(bool)SetInvertToUpstreamMap[conduitId])
                        {
                            startInvert = (double)UpstreamInvertMap[conduitId];
                        }
                        else
                        {
                            startInvert = GetNodeInvert(startNodeID);
                        }

                        return startInvert;
                    }

                    return (double)UpstreamInvertMap[conduitId];
                }
            }

            // If an outfall or headwall start node's boundary condition points at nodeId, the
            // upstream flag decides as for the start node.
            if (startNodeType == (int)DomainElementType.OutfallElementManager || startNodeType == (int)DomainElementType.Headwall)
            {
                IField fieldBounCondType = GetAlternativeField("BoundaryConditionType", 
                    AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
                BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)fieldBounCondType.GetValue(startNodeID);
                if(boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
                {
                    IField fieldConnectedEle = GetAlternativeField("BoundaryElementType_ElementID", 
                    AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
                    object value = fieldConnectedEle.GetValue(startNodeID);
                    int linkedEle = -1;
                    if(value != null && value is int)
                    {
                        linkedEle = (int)value;
                    }

                    if(linkedEle == nodeId)
                    {
                        double startInvert;

                        if (!(bool)SetInvertToUpstreamMap[conduitId])
                        {
                            startInvert = (double)UpstreamInvertMap[conduitId];
                        }
                        else
                        {
                            startInvert = GetNodeInvert(startNodeID);
                        }

                        return startInvert;
                    }
                }
            }

            int stopNodeType = EngineInput.DomainDataSet.DomainElementTypeID(stopNodeID);
            // If a pond or headwall stop node names nodeId as its upstream pond, the stored
            // downstream invert is returned without checking the flag.
            if (stopNodeType == (int)DomainElementType.PondElementManager || stopNodeType == (int)DomainElementType.Headwall)
            {
                IField upStreamLink = GetAlternativeField("Physical_UpstreamPondID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                object value = upStreamLink.GetValue(stopNodeID);

                int linkedData = -1;

                if (value != null && value is int)
                {
                    linkedData = (int)value;
                }

                if (linkedData == nodeId)
                {
                    return (double)DownstreamInvertMap[conduitId];
                }
            }

            // If an outfall or headwall stop node's boundary condition points at nodeId, the
            // downstream flag decides.
            if (stopNodeType == (int)DomainElementType.OutfallElementManager || stopNodeType == (int)DomainElementType.Headwall)
            {
                IField fieldBounCondType = GetAlternativeField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative,
                    DomainElementType.OutfallElementManager);
                BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)fieldBounCondType.GetValue(stopNodeID);
                if (boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
                {
                    IField fieldConnectedEle = GetAlternativeField("BoundaryElementType_ElementID",
                        AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
                    object value = fieldConnectedEle.GetValue(stopNodeID);
                    int linkedEle = -1;
                    if (value != null && value is int)
                    {
                        linkedEle = (int)value;
                    }

                    if (linkedEle == nodeId)
                    {
                        double stopInvert;

                        if (!(bool)SetInvertToDownstreamMap[conduitId])
                        {
                            stopInvert = (double)DownstreamInvertMap[conduitId];
                        }
                        else
                        {
                            stopInvert = GetNodeInvert(stopNodeID);
                        }

                        return stopInvert;
                    }
                }
            }

            // No start, stop, pond or boundary link matched nodeId.
            throw new ApplicationException("Node of parsing link is not a conduit end node");
        }

		/// <summary>
		/// Is User Defined Length
		/// </summary>
		private IField IsUserDefinedLength
		{
			get
			{
                // The field handle is created on first use and kept. GetLength reads values
                // through it one conduit at a time.
                if (m_fieldIsUserDefinedLength == null)
                {
                    m_fieldIsUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).
						DomainElementField("Physical_IsUserDefinedLength", "Physical");
                }

                return m_fieldIsUserDefinedLength;
			}
		}

        /// <summary>
        /// User Defined Lenth Field
        /// </summary>
        private IField UserDefinedLength
        {
			get
			{
                if (m_fieldUserDefinedLength == null)
                {
                    // The user-defined length field comes from the Physical group, the same group
                    // as the flag above.
                    m_fieldUserDefinedLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).
						DomainElementField("Physical_UserDefinedLength", "Physical");
                }

                return m_fieldUserDefinedLength;
			}
        }

        /// <summary>
        /// HMI Geometry Scaled Length
        /// </summary>
        private IField HMIGeometryScaledLength
        {
			get
			{
                if (m_fieldIsHMIGeometryScaledLength == null)
                {
                    // The scaled length field comes from the geometry group, not the Physical
                    // group.
                    m_fieldIsHMIGeometryScaledLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).
						DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");
                }

                return m_fieldIsHMIGeometryScaledLength;
			}
        }
        /// <summary>
        /// DomainElementManager
        /// </summary>
        private IDomainElementManager DomainElementManager
        {
            get
            {
                // The as-cast gives null if ModelingElementManager is not an
                // IDomainElementManager.
                return base.ModelingElementManager as IDomainElementManager;
            }
        }

        /// <summary>
        /// Conduit Infiltration Data Reader
        /// </summary>
        private IFieldCollectionDataReader ConduitInfiltrationDataReader
        {
            get
            {
                // Null until Load calls InitializeConduitInfiltrationDataReader, and null again
                // after Dispose.
                return m_dataReaderConduitInfiltration;
            }
        }

        /// <summary>
        /// MapInfiltrationRate
        /// 
        /// Item: double, infiltration rate value from model
        /// Keys: HMI ID
        /// </summary>
        private IHmIDToDoubleDictionary InfiltrationRateMap
        {
            get
            {
                if (m_mapInfiltrationRate == null)
                {
                    // The rate is requested with cfs as the working unit. LoadInfiltrationData
                    // divides it by the size of one loading unit for length, rise and area
                    // loading.
                    m_mapInfiltrationRate = (IHmIDToDoubleDictionary)this.ConduitInfiltrationDataReader.GetValues(
                        "InfiltrationRatePerLoadingUnit", UnitConversionManager.UnitIndex.CFS);
                }

                return m_mapInfiltrationRate;
            }
        }

        /// <summary>
        ///  MapLoadingUnit
        ///  
        ///  Items: Loading unit type of this link
        ///  Keys: HMI ID
        /// </summary>
        private IHmIDToObjectDictionary LoadUnitMap
        {
            get
            {
                // Raw unit indices with no conversion. LoadInfiltrationData casts each one to
                // UnitConversionManager.UnitIndex to check its dimension.
                if (m_mapLoadingUnit == null)
                    m_mapLoadingUnit = (IHmIDToObjectDictionary)
                        this.ConduitInfiltrationDataReader.GetValues("InfiltrationLoadingUnit");

                return m_mapLoadingUnit;
            }
        }

        /// <summary>
        /// MapBaseFlow
        /// 
        /// Key: HMI ID
        /// Item: This map can be either 
        ///  -base flow of infiltration pattern type node, or
        ///  -total infiltration flow of infiltration count-based type node
        /// </summary>
        private IHmIDToDoubleDictionary BaseFlowMap
        {
            get
            {
                if (m_mapBaseFlow == null)
                {
                    m_mapBaseFlow = (IHmIDToDoubleDictionary)this.ConduitInfiltrationDataReader.GetValues(
                        "InfCountBasedType_InfiltrationUnitNumber", UnitConversionManager.UnitIndex.CFS);
                }

                return m_mapBaseFlow;
            }
        }

        /// <summary>
        /// MapPatternID
        /// 
        /// Key: HMI ID
        /// Item: infiltration Pattern ID from model
        /// </summary>
        private IHmIDToObjectDictionary InfiltrationPatternIDMap
        {
            get
            {
                if (m_mapPatternID == null)
                {
                    m_mapPatternID = (IHmIDToObjectDictionary)this.ConduitInfiltrationDataReader.GetValues("InfPatternLoadType_infPattern");
                }

                return m_mapPatternID;
            }
        }

        /// <summary>
        /// MapUnitCount
        /// 
        /// Key: conduit ID from model
        /// Item: double, number of infiltration loading units. Units: none.
        /// Units: none
        /// </summary>
        private IHmIDToDoubleDictionary InfiltrationUnitNumberMap
        {
            get
            {
                if (m_mapUnitCount == null)
                {
                    // Read without a unit index. The count goes to InfiltrationUnitCount
                    // unchanged.
                    m_mapUnitCount = (IHmIDToDoubleDictionary)this.ConduitInfiltrationDataReader.GetValues(
                        "InfCountBasedType_InfiltrationUnitNumber");
                }

                return m_mapUnitCount;
            }
        }

        /// <summary>
        /// MapInfiltrationFlow
        /// 
        /// Key: conduit ID from model.
        /// Item: double, instantaneous infiltration flow in US units or SI units.
        /// </summary>
        private IHmIDToDoubleDictionary InfiltrationFlowMap
        {
            get
            {
                if (m_mapInfiltrationFlow == null)
                {
                    // Flow is read in cfs and copied to InfiltrationAdditionalFlow for every
                    // conduit that reaches the infiltration step.
                    m_mapInfiltrationFlow = (IHmIDToDoubleDictionary)this.ConduitInfiltrationDataReader.GetValues(
                        "InfiltrationAndInflow_InfiltrationFlow", UnitConversionManager.UnitIndex.CFS);
                }

                return m_mapInfiltrationFlow;
            }
        }

        /// <summary>
        /// Mannings n roughness value.  Although this is not unitless, calculation engine
        /// does not care what units users use, as long as it's consistent across all links.
        /// This is the raw value without any unit conversion from model.
        /// </summary>
        private IHmIDToDoubleDictionary ManningsNMap
        {
            get
            {
                if (m_mapManningsN == null)
                {
                    // Read with no unit index, so the stored value is used as is.
                    m_mapManningsN = (IHmIDToDoubleDictionary)this.ConduitFieldDataReader.GetValues(
                        "Physical_ManningsN", UnitConversionManager.UnitIndex.None);
                }

                return m_mapManningsN;
            }
        }

        /// <summary>
        /// DarcyWeisbach E roughness value.  This map gets the value stored in the model
        /// which is in US units, and then gets unit converted to SI or US of selecting
        /// (depends on which unit the user selects in the model).  SWMM engine works in US
        /// and SI, and is controlled by setting in RUN MENU menu: US or SI.
        /// </summary>
        public IHmIDToDoubleDictionary DarcyWeisbachEMap
        {
            get
            {
                if (m_mapDarcyWeisbachE == null)
                {
                    // Read with feet as the working unit.
                    m_mapDarcyWeisbachE = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("Physical_DarcyWeisbachE",
                        UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapDarcyWeisbachE;
            }
        }

        /// <summary>
        /// HazenWilliams C roughness value.  This is not unit sensative
        /// </summary>
        private IHmIDToDoubleDictionary HazenWilliamsCMap
        {
            get
            {
                if (m_mapHazenWilliamsC == null)
                {
                    // Read with no unit index, like the Manning and Kutter maps.
                    m_mapHazenWilliamsC = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues(
                        "Physical_HazenWilliamsC",
                        UnitConversionManager.UnitIndex.None);
                }

                return m_mapHazenWilliamsC;
            }
        }

        /// <summary>
        /// Kutter's n roughness value.  Although this is not unitless, calculation engine
        /// does not care what units users use, as long as it's consistent across all links.
        /// </summary>
        private IHmIDToDoubleDictionary KuttersNMap
        {
            get
            {
                if (m_mapKuttersN == null)
                {
                    m_mapKuttersN = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues(
                        "Physical_KuttersN", UnitConversionManager.UnitIndex.None);
                }

                return m_mapKuttersN;
            }
        }

        /// <summary>
        /// This is the string of the ConduitMaterialEnum value.
        /// </summary>
        private IHmIDToObjectDictionary MaterialMap
        {
            get
            {
                if (m_mapMaterial == null)
                {
                    m_mapMaterial = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Physical_Material");
                }

                return m_mapMaterial;
            }
        }

        /// <summary>
        /// true: this is a user defined length
        /// false: this is NOT a user defined length
        /// 
        /// true/false enum value
        /// </summary>
        private IHmIDToObjectDictionary IsUserDefinedLengthMap
        {
            get
            {
                if (m_mapIsUserDefinedLength == null)
                {
                    // Load casts each entry to bool, so every conduit that reaches the length step
                    // needs an entry.
                    m_mapIsUserDefinedLength = (IHmIDToObjectDictionary)
                        ConduitFieldDataReader.GetValues("Physical_IsUserDefinedLength");
                }

                return m_mapIsUserDefinedLength;
            }
        }

        /// <summary>
        /// This is the length of the pipe that is defined by the user.
        /// </summary>
        private IHmIDToDoubleDictionary UserDefinedLengthMap
        {
            get
            {
                if (m_mapUserDefinedLength == null)
                {
                    // The user-defined length is requested in feet.
                    m_mapUserDefinedLength = (IHmIDToDoubleDictionary)
                        ConduitFieldDataReader.GetValues("Physical_UserDefinedLength", UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapUserDefinedLength;
            }
        }


        /// <summary>
        /// true: conduit invert is set to upstream node invert
        /// false: conduit invert is NOT set to upstream node invert
        /// 
        /// true/false enum value
        /// </summary>
        private IHmIDToObjectDictionary SetInvertToUpstreamMap
        {
            get
            {
                if (m_mapSetInvertToUpstream == null)
                {
                    // GetConduitInvertAtNode tests this flag negated: false means the conduit's
                    // own UpstreamInvertMap value is used, and true means the start node's invert
                    // is used.
                    m_mapSetInvertToUpstream = (IHmIDToObjectDictionary)
                        ConduitFieldDataReader.GetValues("Physical_SetInvertToUpstream");
                }

                return m_mapSetInvertToUpstream;
            }
        }

        /// <summary>
        /// Value of the inverts up upstream node, if the link is set to SetInvertToUpstreamMap
        /// </summary>
        private IHmIDToDoubleDictionary UpstreamInvertMap
        {
            get
            {
                if (m_mapUpstreamInvert == null)
                {
                    // Read in feet. It is used whenever the upstream flag is false, and
                    // unconditionally for a pond start node linked to the target node.
                    m_mapUpstreamInvert = (IHmIDToDoubleDictionary)
                        ConduitFieldDataReader.GetValues("Physical_UpstreamInvert", UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapUpstreamInvert;
            }
        }

        /// <summary>
        /// true: conduit invert is set to downstream node invert
        /// false: conduit invert is NOT set to downstream node invert
        /// 
        /// true/false enum value
        /// </summary>
        private IHmIDToObjectDictionary SetInvertToDownstreamMap
        {
            get
            {
                if (m_mapSetInvertToDownstream == null)
                {
                    // Same rule as the upstream flag: false selects DownstreamInvertMap, and true
                    // selects the stop node's invert.
                    m_mapSetInvertToDownstream = (IHmIDToObjectDictionary)
                        ConduitFieldDataReader.GetValues("Physical_SetInvertToDownstream");
                }

                return m_mapSetInvertToDownstream;
            }
        }

        /// <summary>
        /// Value of the inverts down downstream node, if the link is set to SetInvertToDownstreamMap
        /// </summary>
        private IHmIDToDoubleDictionary DownstreamInvertMap
        {
            get
            {
                if (m_mapDownstreamInvert == null)
                {
                    // Read in feet. It is used whenever the downstream flag is false, and
                    // unconditionally for a pond or headwall stop node linked to the target node.
                    m_mapDownstreamInvert = (IHmIDToDoubleDictionary)
                        ConduitFieldDataReader.GetValues("Physical_DownstreamInvert", UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapDownstreamInvert;
            }
        }

        /// <summary>
        /// A natural number (1, 2, 3, ... N).  Indiciates the number of pipe barrels this
        /// link has.
        /// </summary>
        private IHmIDToObjectDictionary NumberOfBarrelsMap
        {
            get
            {
                if (m_mapNumberOfBarrels == null)
                {
                    // Load casts each entry to int and validates it before assigning it to
                    // NumOfBarres.
                    m_mapNumberOfBarrels = (IHmIDToObjectDictionary)
                        ConduitFieldDataReader.GetValues("Physical_NumberOfBarrels");
                }

                return m_mapNumberOfBarrels;
            }
        }

        /// <summary>
        /// Indciates whether the user has define a bend angle for this link.
        /// </summary>
        private IHmIDToObjectDictionary HasUserDefinedBendAngleMap
        {
            get
            {
                if (m_mapHasUserDefinedBendAngle == null)
                {
                    // Load casts each entry to bool; when it is false, the bend angle is set to 0.
                    m_mapHasUserDefinedBendAngle = (IHmIDToObjectDictionary)
                        ConduitFieldDataReader.GetValues("Physical_HasUserDefinedBendAngle");
                }

                return m_mapHasUserDefinedBendAngle;
            }
        }

        /// <summary>
        /// This is the value of the user defined bend angle, if this link has a user defined bend angle.
        /// </summary>
        private IHmIDToDoubleDictionary UserDefinedBendAngleMap
        {
            get
            {
                if (m_mapUserDefinedBendAngle == null)
                {
                    // Read in degrees and used only when the matching flag is true.
                    m_mapUserDefinedBendAngle = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues(
                        "Physical_UserDefinedBendAngle", UnitConversionManager.UnitIndex.AngleDegrees);
                }

                return m_mapUserDefinedBendAngle;
            }
        }

        /// <summary>
        /// Indicates the conduit shape of this link's cross-section.
        /// </summary>
        private IHmIDToObjectDictionary ConduitShapeMap
        {
            get
            {
                if (m_mapConduitShape == null)
                {
                    // Passed to both LoadUserdefinedConduit and ReadCatalogConduit for the
                    // conduit's own section.
                    m_mapConduitShape = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("ConduitShape");
                }

                return m_mapConduitShape;
            }
        }

        /// <summary>
        /// Indicates the conduit rise of this link's cross-section.
        /// </summary>
        private IHmIDToDoubleDictionary ConduitRiseMap
        {
            get
            {
                if (m_mapConduitRise == null)
                {
                    // Rise, span and diameter are all requested in feet, so the section is built
                    // in one consistent length unit.
                    m_mapConduitRise = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("ConduitRise", UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapConduitRise;
            }
        }

        /// <summary>
        /// Indicates the conduit span of this link's cross-section.
        /// </summary>
        private IHmIDToDoubleDictionary ConduitSpanMap
        {
            get
            {
                if (m_mapConduitSpan == null)
                {
                    m_mapConduitSpan = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("ConduitSpan", UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapConduitSpan;
            }
        }

        /// <summary>
        /// Indicates the conduit diameter of this link's cross-section.
        /// </summary>
        private IHmIDToDoubleDictionary ConduitDiameterMap
        {
            get
            {
                if (m_mapConduitDiameter == null)
                {
                    m_mapConduitDiameter = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues("ConduitDiameter", UnitConversionManager.UnitIndex.Feet);
                }

                return m_mapConduitDiameter;
            }
        }

        /// <summary>
        /// Indicates the type of roughness this link has.
        /// </summary>
        private IHmIDToObjectDictionary RoughnessTypeMap
        {
            get
            {
                if (m_mapRoughnessType == null)
                {
                    m_mapRoughnessType = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("RoughnessType");
                }

                return m_mapRoughnessType;
            }
        }

        /// <summary>
        /// Holds what conduit type this link has.
        /// </summary>
        private IHmIDToObjectDictionary ConduitTypeMap
        {
            get
            {
                if (m_mapConduitType == null)
                {
                    // Its keys decide which conduits Load visits, and its values pick the
                    // section-reading branch.
                    m_mapConduitType = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("ConduitType");
                }

                return m_mapConduitType;
            }
        }

        /// <summary>
        /// Is this a diversion link?
        /// </summary>
        private IHmIDToObjectDictionary IsDivertedLinkMap
        {
            get
            {
                if (m_mapIsDivertedLink == null)
                {
                    // Load checks Contains before casting, so a conduit with no entry is treated
                    // as not diverted.
                    m_mapIsDivertedLink = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Physical_IsDivertedLink");
                }

                return m_mapIsDivertedLink;
            }
        }

        /// <summary>
        /// What is the count of the rating curve?
        /// </summary>
        private IHmIDToObjectDictionary DiversionRatingCurveCountMap
        {
            get
            {
                if (m_mapDiversionRatingCurveCount == null)
                {
                    m_mapDiversionRatingCurveCount = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("DiversionRatingCurveCount");
                }

                return m_mapDiversionRatingCurveCount;
            }
        }
        /// <summary>
        /// Indicates whether this link need to use local tractive stress.
        ///  true: a link uses local minimum tractive stress
        ///  false:  a link doesn't use local minimum tractive stress
        /// 
        /// </summary>
        private IHmIDToObjectDictionary UseLocalMinimumTractiveStressMap
        {
            get
            {
                if (m_mapUseLocalMinimumTractiveStress == null)
                {
                    // Load casts each entry to bool for every conduit that reaches the
                    // tractive-stress step.
                    m_mapUseLocalMinimumTractiveStress = (IHmIDToObjectDictionary)ConduitFieldDataReader.GetValues("Physical_UseLocalMinimumTractiveStress");
                }

                return m_mapUseLocalMinimumTractiveStress;
            }
        }

        /// <summary>
        /// A real number. If this link use local tractive stress, this is the value of local tractive stress.
        /// </summary>
        private IHmIDToDoubleDictionary LocalMinimumTractiveStressMap
        {
            get
            {
                if (m_mapLocalMinimumTractiveStress == null)
                {
                    // Requested in pounds per square foot.
                    m_mapLocalMinimumTractiveStress = (IHmIDToDoubleDictionary)ConduitFieldDataReader.GetValues(
                        "Physical_LocalMinimumTractiveStress", UnitConversionManager.UnitIndex.PoundsPerSquareFoot);
                }

                return m_mapLocalMinimumTractiveStress;
            }
        }

        /// <summary>
        /// Holds GVFSolver GVFConduits.  This hash table is populate when Load function is called.
        /// </summary>
        internal IDictionary<int, GVFConduit> ConduitMap
        {
            get
            {
                // Created empty on first access, so Conduit works before Load has run. It holds
                // the regular conduits first, then the channel links.
                if (m_conduitMap == null)
                {
                    m_conduitMap = new Dictionary<int, GVFConduit>();
                }

                return m_conduitMap;
            }
        }

        /// <summary>
        /// Holds GVFSolver GVFDiversions.  The content of this map is of conduits
        /// in this class, and the substituted penstock links of diversion conduits.
        /// </summary>
        private IDictionary<int, GVFDiversion> DiversionMap
        {
            get
            {
                // Created empty on first access. Load fills it with both virtual diversions and
                // diversions attached to real links, and IsDiversion reads it.
                if (m_diversionMap == null)
                {
                    m_diversionMap = new Dictionary<int, GVFDiversion>();
                }

                return m_diversionMap;
            }
        }
        #endregion Properties

    }
}
