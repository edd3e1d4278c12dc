/*
 * Turns one catchment at a time from the domain data set into rows of a SWMM input file. It writes
 * subcatchment, subarea, infiltration, polygon, coverage, loading, groundwater and
 * groundwater-flow rows, and LID usage through a nested LID adapter. Field values come from data
 * chunks keyed by element ID: the catchment chunk is built in the constructor, while the outfall,
 * headwall and groundwater chunks are built on first use. BuildSwmmInputSections is the entry
 * point. For a catchment that does not use the SWMM runoff method, outside calculate-only runs, it
 * writes no rows and only records which node receives its flow in the builder's node-to-catchment
 * map. Otherwise the subcatchment row is built first, because its area in acres feeds the LID
 * sizing and checks.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMM5.Helper;
using Syrofen.Calculations.SWMM5.Support;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using static Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmLIDAreaExceedsCatchmentArea;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using DomainElementTypeEnum = Syrofen.Domain.DomainElementType;
using AlternativeTypeEnum = Syrofen.Domain.AlternativeType;
#endregion

namespace Syrofen.Calculations.SWMM.InputBuilder {
    /// <summary>
    /// Adds catchment-specific export on top of GarvivikElementSwmmInputAdapter. Every row it
    /// writes is labelled with GetSwmmElementLabel, so rows in different sections line up for the
    /// same subcatchment.
    /// </summary>
    public class EpaSwmmCatchmentSwmmInputAdapter2 : GarvivikElementSwmmInputAdapter, 
        IEpaCatchmentExportAdapter {
        #region LIDUsageSwmmInputAdapter
        /// <summary>
        /// One LID adapter, created in the constructor, is reused for every LID element. SetLIDData
        /// repoints its IDomainElement at each LID in turn before building, and
        /// ValidateUnusedLIDData asks it for the LIDs that no catchment referenced.
        /// </summary>
        private LIDUsageSwmmInputAdapter m_LIDUsageSwmmInputAdapter;
        //To keep track of which LID elements are included in a catchment when
        //Validate Unused Data core routine is run.
        #endregion

        #region Fields (24)

        private DataChunk _CatchmentDataChunk;
        /// <summary>
        /// Groundwater fields live in their own chunk, built on first access through
        /// CatchmentGroundwaterDataChunk. That access happens only after MapGroundwaterData finds
        /// Hydrologic_ApplyGroundWater set, so runs with no groundwater catchments never build it.
        /// </summary>
        private DataChunk _CatchmentGroundwaterDataChunk;
        /// <summary>
        /// May be null. When it is set, IdToLabelMap takes its labels from this runoff-file builder
        /// instead of the base map.
        /// </summary>
        private ISwmmRunoffFileBuilder _swmmRunoffFileBuilder;
        /// <summary>
        /// Project-wide loss method. It decides which infiltration fields InitializeMaps registers
        /// and which infiltration writer MapInfiltrationData calls, independently of each
        /// catchment's own LossMethodType.
        /// </summary>
        private LossMethodTypeEnum _GlobalLossMethod;
        /// <summary>
        /// When true, every catchment takes the full mapping branch of BuildSwmmInputSections.
        /// Outlets become per-catchment junction labels, non-SWMM curb lengths carry flag values,
        /// and land-use, buildup and groundwater rows are skipped.
        /// </summary>
        private bool m_boolCalculateOnly;
        /// <summary>
        /// Supplies the global storm event label and resolves a catchment's local storm event ID to
        /// its rain gage label.
        /// </summary>
        private SWMMRainfallDataMap _RainfallDataMap;
        /// <summary>
        /// Maps an outlet ID to the IDs of catchments that have inflow lists.
        /// TestCatchmentForInflows fills it, and it is kept for the adapter's lifetime, so entries
        /// from earlier catchments remain.
        /// </summary>
        private ListDictionary<int, int> _CatchmentsThatSupplyInflowsToNode;
        /// <summary>
        /// Boundary-condition data for outfalls, created lazily through OutfallDataManager.
        /// </summary>
        private DataChunk _OutfallDataChunk;
        /// <summary>
        /// Boundary-condition data for headwalls, read the same way as outfalls but kept in a
        /// separate chunk for the headwall element type.
        /// </summary>
        private DataChunk _HeadwallAsOutfallDataChunk;
        /// <summary>
        /// The section fields below are fetched from InputFile by name on first use and then
        /// reused, so later rows go to the same section object.
        /// </summary>
        private SwmmInfiltrationInputSection _InfiltrationSection;
        private SwmmGroundWaterInputSection _GroundwaterSection;
        private SwmmSubareasInputSection _SubareaSection;
        private SwmmSubcatchmentsInputSection _SubcatSection;
        private SwmmAdjustmentInputSection _AdjustmentSection;
        private GWFInputSection _GwSection;
        /// <summary>
        /// EstablishNumberExternalHydrographs writes these into the CurbLength column instead of a
        /// length during calculate-only runs. The constant chosen depends on the runoff method.
        /// </summary>
        private const string FLAG_TWOEXTERNALHYDR = "10002";
        private const string FLAG_ONEEXTERNALHYDR = "10001";
        private const string FLAG_ZEROEXTERNALHYD = "10000";

        /// <summary>
        /// Values of the HeadwallBoundaryType result. TestForBoundaryElement compares against
        /// PONDOUTLET to send a headwall's flow to its upstream pond.
        /// </summary>
        private const int PONDINLET = 1;
        private const int PONDOUTLET = 2;

        #endregion Fields

        #region Constructors (3)

        /// <summary>
        /// Builds the catchment data chunk immediately. It also creates the LID adapter with the
        /// same project, input file, runner, builder and runoff-file builder, so LID rows land in
        /// the same input file.
        /// </summary>
        public EpaSwmmCatchmentSwmmInputAdapter2(DynamicDomainDataSet proj, SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder,
            SWMMRainfallDataMap rainfallMap, LossMethodTypeEnum globalLossMethod, ILIDOutputManager lidoutputManager,
            ISwmmRunoffFileBuilder runoffFileBuilder)
            : base(proj, file, hhRunner, builder) {

            _GlobalLossMethod = globalLossMethod;
            _RainfallDataMap = rainfallMap;
            _swmmRunoffFileBuilder = runoffFileBuilder;

            // Must follow the assignment of _GlobalLossMethod, because InitializeMaps switches on
            // it to choose the infiltration fields. Called earlier, it would switch on the field's
            // default value.
            InitializeMaps();

            //lid related initiatiazation
            m_LIDUsageSwmmInputAdapter = new LIDUsageSwmmInputAdapter(proj, 
                                                                        file, 
                                                                        hhRunner, 
                                                                        builder,
                                                                        lidoutputManager,
                                                                        runoffFileBuilder);
        }

        /// <summary>
        /// Overload without a separate LID output manager. The builder itself is passed in that
        /// position, so it has to implement ILIDOutputManager as well.
        /// </summary>
        public EpaSwmmCatchmentSwmmInputAdapter2(DynamicDomainDataSet proj, SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder,
            SWMMRainfallDataMap rainfallMap, LossMethodTypeEnum globalLossMethod, ISwmmRunoffFileBuilder runoffFileBuilder)
            : this(proj, file, hhRunner, builder, rainfallMap,globalLossMethod, builder, runoffFileBuilder) {
        }

        #endregion Constructors

        #region Properties (16)

        /// <summary>
        /// Catchment element type ID, passed to validators and notifications as the type of
        /// CurrentID.
        /// </summary>
        protected override int ElementType {
            get { return (int)DomainElementTypeEnum.CatchmentElementManager; }
        }

        /// <summary>
        /// Validates the LID elements that are not used by any catchment.
        /// </summary>
        public void ValidateUnusedLIDData() {
            // Returns without touching the LID adapter when no catchment element is currently
            // assigned.
            if (IDomainElement == null) {
                return;
            }
            m_LIDUsageSwmmInputAdapter.ValidateUnusedLIDElements();
        }

        /// <summary>
        /// Sets the curb length, which flags the number of external hydrographs when only calculating.
        /// </summary>
        private void EstablishNumberExternalHydrographs(SwmmInputRow subcatchRow) {
        	// Casts the current element to CatchmentElement, so this may only run while
        	// IDomainElement is a catchment.
        	CatchmentElement catchmentElement = (CatchmentElement)IDomainElement;

            // SWMM-runoff catchments always get their water-quality curb length in feet,
            // calculate-only or not. Every other runoff method writes a flag only in
            // calculate-only runs and otherwise leaves CurbLength unset. Example: a Time catchment
            // in a calculate-only run gets FLAG_ONEEXTERNALHYDR; a continuous-simulation catchment
            // gets FLAG_TWOEXTERNALHYDR.
            switch (catchmentElement.RunoffMethodType) {
                case RunoffMethodTypeEnum.EpaSwmmRunoffMethodType:
                    MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "WaterQuality_CurbLength", 
                                  "CurbLength", Unit.Feet);
                    break;
                case RunoffMethodTypeEnum.UnitHydrographTypeType:
                case RunoffMethodTypeEnum.Time:
                    if (CalculateOnly) {
                        subcatchRow.SetValue("CurbLength", FLAG_ONEEXTERNALHYDR);
                    }
                    break;
                case RunoffMethodTypeEnum.ContinuousSimulation:
                    if (CalculateOnly) {
                        subcatchRow.SetValue("CurbLength", FLAG_TWOEXTERNALHYDR);
                    }
                    break;
                default:
                    if (CalculateOnly) {
                        subcatchRow.SetValue("CurbLength", FLAG_ZEROEXTERNALHYD);
                    }
                    break;
            }
        }

        public bool CalculateOnly {
            get { return m_boolCalculateOnly; }
            set { m_boolCalculateOnly = value; }
        }

        /// <summary>
        /// Never returns null. Callers read it after building to find which outlets receive flow
        /// from catchments with inflow lists; each outlet key can hold several catchment IDs.
        /// </summary>
        public ListDictionary<int, int> CatchmentsWhichSupplyInflowToNode {
            get {
                if (_CatchmentsThatSupplyInflowsToNode == null) {
                    _CatchmentsThatSupplyInflowsToNode = new ListDictionary<int, int>();
                }
                return _CatchmentsThatSupplyInflowsToNode;
            }
        }

        /// <summary>
        /// The cast assumes InputFile holds an INFILTRATION section of this type. The section is
        /// looked up once and then served from the field.
        /// </summary>
        private SwmmInfiltrationInputSection InfiltrationSection {
            get {
                if (_InfiltrationSection == null) {
                    _InfiltrationSection = (SwmmInfiltrationInputSection)InputFile.GetSection("INFILTRATION");
                }
                return _InfiltrationSection;
            }
        }

        private SwmmGroundWaterInputSection GroundWaterInputSection {
            get {
                if (_GroundwaterSection == null) {
                    _GroundwaterSection = (SwmmGroundWaterInputSection)InputFile.GetSection("GROUNDWATER");
                }
                return _GroundwaterSection;
            }
        }

        private SwmmSubareasInputSection SubareaSection {
            get {
                if (_SubareaSection == null) {
                    _SubareaSection = (SwmmSubareasInputSection)InputFile.GetSection("SUBAREAS");
                }
                return _SubareaSection;
            }
        }

        private SwmmSubcatchmentsInputSection SubCatSection {
            get {
                if (_SubcatSection == null) {
                    _SubcatSection = (SwmmSubcatchmentsInputSection)InputFile.GetSection("SUBCATCHMENTS");
                }
                return _SubcatSection;
            }
        }

        /// <summary>
        /// Receives the custom lateral and deep groundwater equations written by MapGwEquationData.
        /// </summary>
        private GWFInputSection GWFSection {
            get {
                if (_GwSection == null) {
                    _GwSection = (GWFInputSection)InputFile.GetSection("GWF");
                }
                return _GwSection;
            }
        }

        private SwmmAdjustmentInputSection AdjustmentsSection {
            get {
                if (_AdjustmentSection == null) {
                    _AdjustmentSection = (SwmmAdjustmentInputSection)InputFile.GetSection("ADJUSTMENTS");
                }
                return _AdjustmentSection;
            }
        }
        #endregion Properties

        #region Methods (41)

        // Public methods (6) 

        public override void BuildSwmmInputSections() {
            // In a normal run, non-SWMM catchments get no SWMM rows here; only their routing is
            // recorded. In calculate-only runs every catchment, SWMM or not, takes the full
            // mapping branch below.
            if (IsNonSWMMCatchment() && !CalculateOnly) {
                int outflowNodeID = ((CatchmentElement)IDomainElement).Hydrologic_OutflowNode;

                // An outflow of 0 means there is no outflow node, so nothing is recorded.
                // Otherwise an outfall with a hydrograph boundary is swapped for its hydrograph
                // element. The catchment ID is then appended to that node's list in
                // Builder.NodeIDCatchmentMap, and the list is created on first use. Example:
                // catchments 12 and 15 both draining to node 7 leave 7 → [12, 15].
                if (outflowNodeID != 0) {
                    outflowNodeID = TestForOutfalls(outflowNodeID);
                    IList nodeIdCatchmentList;
                    if (Builder.NodeIDCatchmentMap.Contains(outflowNodeID)) {
                        nodeIdCatchmentList = (IList)Builder.NodeIDCatchmentMap[outflowNodeID];
                        nodeIdCatchmentList.Add(IDomainElement.Id);
                    } else {
                        nodeIdCatchmentList = new ArrayList();
                        nodeIdCatchmentList.Add(IDomainElement.Id);
                        Builder.NodeIDCatchmentMap.Add(outflowNodeID, nodeIdCatchmentList);
                    }
                }

                #region Test for LID underdrain outflows

                // Looks up the LID underdrain outflow field once, then reads it for each active
                // LID element attached to this catchment.
                var domainElementManager = DynamicDomainDataSet.DomainElementManager((int)DomainElementTypeEnum.LIDElementManager);
                DomainReferenceField lidUnderdrainOutflowElementField = new DomainReferenceField(domainElementManager.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID", "Hydrologic") as IEditField);

                using (IHmIDDelayedCollection lidElementIds = GetLIDElementAssociatedWithCatchment()) {
                    for (int i = 0; i < lidElementIds.Count; i++) {
                        int lidElementID = lidElementIds[i];
                        int underdrainOutflowElementId = (int)lidUnderdrainOutflowElementField.GetValue(lidElementID);

                        // Skips underdrain targets of 0 or below and targets missing from the data
                        // set. An underdrain draining to another catchment is also not entered.
                        // Any other target is resolved through TestForBoundaryElement before it is
                        // entered into the node map.
                        if (underdrainOutflowElementId > 0 && DynamicDomainDataSet.Exists(underdrainOutflowElementId)) {
                            int underdrainOutflowElementDomainElementTypeId = DynamicDomainDataSet.DomainElementTypeID(underdrainOutflowElementId);

                            //test for boundary element                      
                            if (underdrainOutflowElementDomainElementTypeId != (int)DomainElementTypeEnum.CatchmentElementManager) {
                                IList nodeIdCatchmentList = null;
                                outflowNodeID = TestForBoundaryElement(underdrainOutflowElementId, (DomainElementTypeEnum)underdrainOutflowElementDomainElementTypeId);

                                if (Builder.NodeIDCatchmentMap.Contains(outflowNodeID)) {
                                    nodeIdCatchmentList = (IList)Builder.NodeIDCatchmentMap[outflowNodeID];
                                    nodeIdCatchmentList.Add(outflowNodeID);
                                } else {
                                    nodeIdCatchmentList = new ArrayList();
                                    nodeIdCatchmentList.Add(outflowNodeID);
                                    Builder.NodeIDCatchmentMap.Add(outflowNodeID, nodeIdCatchmentList);
                                }
                            }
                        }
                    }
                }
                #endregion
            } else {
                // Order matters here. The subcatchment row must be mapped before SetLIDData,
                // because its area in acres sizes the LID usage rows and is compared with the
                // total LID area.
                MapPolygonGeometry();
                double catchmentAreaInAcres = MapSubcatchmentData();
                MapSubareaData();
                MapInfiltrationData();

                // Land uses, buildups and groundwater are written only for SWMM catchments in a
                // full run. Polygons, subareas and infiltration are written for every catchment
                // that reaches this branch.
                if (!CalculateOnly && !IsNonSWMMCatchment()) {
                    MapLandUses();
                    MapBuildups();
                    MapGroundwaterData();
                }
                SetLIDData(catchmentAreaInAcres);
            }
        }

        /// <summary>
        /// Redirects all later output of this adapter to the given input file.
        /// </summary>
        public void SetSwmmInputFile(SwmmInputFile file) {
            InputFile = file;
        }

        // Private methods (31) 

        private void InitializeMaps() {
            // Gathers every catchment field read during export into _CatchmentDataChunk. Each
            // batch is registered on the same DataManager and applied to the chunk. Reset clears
            // the entries between batches, so each batch is read only from its own alternative and
            // element type.
            DataManager manager = new DataManager();

            manager.AddEntry("RunoffMethodType", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_OutflowNode", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false,
                                DataChunkletType.Bulk, MessageKeys.FieldNotBlank);
            manager.AddEntry("Hydrologic_UseScaledArea", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_Area", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            // These runoff parameters are registered with a default of 0.0 and with the message
            // key that validation reports against them: negative values for widths, slopes,
            // roughness and storage, and out-of-range for percentages.
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_CharacteristicWidth", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotNegative, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_Slope", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotNegative, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_ManningsNImpervious", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotNegative, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_ManningsNPervious", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotNegative, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_DepressionStorageImpervious", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotNegative, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_DepressionStoragePervious", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotNegative, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_ZeroPercentImpervious", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.PercentageOutOfRange, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_PercentImpervious", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.PercentageOutOfRange, 0.0);
            manager.AddEntryWithDefault("EpaSwmmRunoffMethodType_PercentRouted", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.PercentageOutOfRange, 0.0);

            manager.AddEntry("SubareaRouting", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("LossMethodType", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            // Only the fields of the global loss method are registered, so the matching writer in
            // MapInfiltrationData can read them. A catchment whose own loss method differs is
            // still read through the global method's fields. Drying time is registered in both the
            // CN and Horton cases because both write a Regen value.
            switch (_GlobalLossMethod) {
                case LossMethodTypeEnum.ScsCnType:
                    manager.AddEntry("ScsCnType_CN", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false,
                                        DataChunkletType.Bulk, MessageKeys.FieldGreaterThanZero);
                    manager.AddEntry("LossMethodType_DryingTime", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false,
                                        DataChunkletType.Bulk, MessageKeys.FieldGreaterThanZero);
                    break;
                case LossMethodTypeEnum.GreenAndAmptType:
                    manager.AddEntry("GreenAndAmptType_CapillarySuction", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false,
                                        DataChunkletType.Bulk, MessageKeys.FieldGreaterThanZero);
                    manager.AddEntry("GreenAndAmptType_Ks", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
                    manager.AddEntry("GreenAndAmptType_MoistureDeficit", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
                    break;
                case LossMethodTypeEnum.GenericHortonType:
                    manager.AddEntryWithDefault("GenericHortonType_fc", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk, 0.0);
                    manager.AddEntryWithDefault("GenericHortonType_fo", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk, 0.0);
                    manager.AddEntryWithDefault("GenericHortonType_K", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk, 0.0);
                    manager.AddEntryWithDefault("LossMethodType_DryingTime", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk, 0.0);
                    manager.AddEntryWithDefault("GenericHortonType_MaxVolume", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk, 0.0);
                    break;
            }

            manager.AddEntry("Hydrologic_ApplyGroundWater", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            // The first batch creates the chunk from the hydrologic alternative. The batches after
            // it extend the same chunk rather than replacing it.
            _CatchmentDataChunk = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(manager,
                                                                                      DomainElementTypeEnum.CatchmentElementManager,
                                                                                      AlternativeTypeEnum.HydrologicAlternative);

            manager.Reset();
            // Polygon geometry and its scaled area come from the geometry alternative of the base
            // polygon element. They are later read with the catchment's own ID.
            manager.AddEntry("HMIGeometryScaledArea", DomainElementTypeEnum.BasePolygonElementManager, AlternativeType.HmiDataSetGeometryAlternative, true, DataChunkletType.Bulk);
            manager.AddEntry("HMIGeometry", DomainElementTypeEnum.BasePolygonElementManager, AlternativeType.HmiDataSetGeometryAlternative, true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(manager, DomainElementTypeEnum.BasePolygonElementManager, AlternativeType.HmiDataSetGeometryAlternative, _CatchmentDataChunk);

            manager.Reset();
            manager.AddEntry("RainfallRunoff_UseLocalRainfall", DomainElementTypeEnum.CatchmentElementManager, AlternativeType.RainfallRunoffAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("RainfallRunoff_StormEventID", DomainElementTypeEnum.CatchmentElementManager, AlternativeType.RainfallRunoffAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("RainfallRunoff_HasSnowPack", DomainElementTypeEnum.CatchmentElementManager, AlternativeType.RainfallRunoffAlternative, false, DataChunkletType.Bulk);
            // The snow pack reference carries FieldNotBlank. MapSnowPack reads it only when
            // RainfallRunoff_HasSnowPack is true.
            manager.AddEntry("RainfallRunoff_SnowPack", DomainElementTypeEnum.CatchmentElementManager, AlternativeType.RainfallRunoffAlternative, false,
                                DataChunkletType.Bulk, MessageKeys.FieldNotBlank);
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(manager, DomainElementTypeEnum.CatchmentElementManager, AlternativeType.RainfallRunoffAlternative, _CatchmentDataChunk);

            manager.Reset();
            manager.AddEntry("LandUsesCollectionCount", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.WaterQualityAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("InitialBuildupCollectionCount", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.WaterQualityAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("WaterQuality_CurbLength", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.WaterQualityAlternative, false, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(manager, DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.WaterQualityAlternative, _CatchmentDataChunk);

            manager.Reset();
            // Collections are loaded as Individual chunklets rather than Bulk. Their counts are
            // loaded separately above, so MapLandUses can skip an empty collection without opening
            // it.
            manager.AddEntry("LandUsesCollection", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.WaterQualityAlternative, false, DataChunkletType.Individual);
            manager.AddEntry("InitialBuildupCollection", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.WaterQualityAlternative, false, DataChunkletType.Individual);
            SwmmDataHelper.Instance.ApplyToDataChunk(manager, _CatchmentDataChunk);

            manager.Reset();
            // The inflow count comes from the infiltration-and-inflow alternative.
            // TestCatchmentForInflows uses it only to tell whether the catchment has any inflows
            // at all.
            manager.AddEntry("InflowListCount", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.InfiltrationAndInflowAlternative, true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyToDataChunk(manager, _CatchmentDataChunk);
        }

        private void EstablishOutletNode(SwmmInputRow subcatchRow) {
            bool isValid;
            // If the outflow node fails validation (it is registered with FieldNotBlank), the
            // outlet is written as '*' and inflow tracking is skipped.
            int? outflowNodeID = (int?)_CatchmentDataChunk.GetValueAndValidate("Hydrologic_OutflowNode", CurrentID,
                                                                              (int)DomainElementTypeEnum.CatchmentElementManager, out isValid);
            if (!isValid) {
                subcatchRow.SetValue("Outlet", "*");
                return;
            }

            // Resolves the outflow first. Outfalls and headwalls with hydrograph boundaries, and
            // headwalls acting as pond outlets, are replaced by the element that actually receives
            // the flow.
            DomainElementTypeEnum outflowElementType = SwmmDataHelper.Instance.GetDomainElementTypeForID(outflowNodeID.Value);
            int outletID = TestForBoundaryElement(outflowNodeID.Value, outflowElementType);

            // Calculate-only runs route to a junction named after the catchment, so catchment 42
            // becomes "42_Junction". Network files use the resolved target's label, and catch
            // basins use their surface label. Hydrology-only files use the resolved ID as
            // invariant-culture text.
            if (CalculateOnly) {
                string junctionLabel = IDomainElement.Id.ToString() + "_Junction";
                subcatchRow.SetValue("Outlet", junctionLabel);
            } else if (InputFile.SwmmFileType != SwmmInputFile.SwmmFileTypeEnum.HydrologyFile) {
                if (outflowElementType == DomainElementTypeEnum.CatchBasinElementManager) {
                    string surfaceLabel = Builder.CatchBasinAdapter.GetBasicCatchBasinData(outletID).SurfaceLabel;
                    subcatchRow.SetValue("Outlet", surfaceLabel);
                } else {
                    subcatchRow.SetValue("Outlet", GetElementLabel(outletID));
                }
            } else {
                subcatchRow.SetValue("Outlet", outletID.ToString(CultureInfo.InvariantCulture));
            }

            // Runs in every valid case, including calculate-only, so the inflow map is keyed by
            // the resolved outlet rather than by the raw outflow field.
            TestCatchmentForInflows(outletID);
        }

        /// <summary>
        /// Returns the element that really receives a node's flow. Example: an outfall with a
        /// Hydrograph boundary that points to element 30 returns 30; with no element set it returns
        /// 0; with any other boundary type it returns the outfall's own ID. Catchment targets are
        /// returned unchanged but may raise notifications.
        /// </summary>
        private int TestForBoundaryElement(int outflowNodeID, DomainElementTypeEnum domainElementType) {
            if (domainElementType == DomainElementTypeEnum.OutfallElementManager) {
                var boundaryConditionType = (BoundaryConditionTypeEnum)OutfallDataManager.GetValue("BoundaryConditionType", outflowNodeID);

                if (boundaryConditionType != BoundaryConditionTypeEnum.Hydrograph) {
                    return outflowNodeID;
                }

                int? hydrographID = (int?)OutfallDataManager.GetValue("BoundaryElementType_ElementID", outflowNodeID);
                if (!hydrographID.HasValue) {
                    return 0;
                }

                return hydrographID.Value;
            } else if (domainElementType == DomainElementTypeEnum.Headwall) {

                var headwallFieldManager = DynamicDomainDataSet.FieldManager;

                // The headwall boundary type is a result field of the derived-results engine, not
                // an edit field, so it is read through ResultField.
                var headwallType = headwallFieldManager.ResultField("HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults") as IResultNonTimeVariantField;

                // A headwall that is a pond outlet hands the flow to its upstream pond, or returns
                // 0 when no pond is referenced. Other headwalls follow the same
                // hydrograph-boundary rule as outfalls, read from the headwall chunk.
                if ((int)headwallType.GetValue(outflowNodeID) == PONDOUTLET) {
                    var upstreamPondFieldRef = new DomainReferenceField(headwallFieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "Headwall") as IEditField);
                    int? pondID = (int?)upstreamPondFieldRef.GetValue(outflowNodeID);

                    return pondID.HasValue ? pondID.Value : 0;
                } else {
                    var boundaryConditionType = (BoundaryConditionTypeEnum)HeadwallAsOutfallDataManager.GetValue("BoundaryConditionType", outflowNodeID);

                    if (boundaryConditionType != BoundaryConditionTypeEnum.Hydrograph) {
                        return outflowNodeID;
                    }

                    int? hydrographID = (int?)HeadwallAsOutfallDataManager.GetValue("BoundaryElementType_ElementID", outflowNodeID);

                    return hydrographID.HasValue ? hydrographID.Value : 0;
                }
            } else if (domainElementType == DomainElementTypeEnum.CatchmentElementManager) {
                // Reads the target catchment's runoff method from the bulk catchment chunk using
                // the target's ID. A catchment draining into a non-SWMM catchment gets
                // NotSupportCatchmentOutflow. Draining into a SWMM catchment is accepted, subject
                // to the self-outflow check below.
                var runoffMethod = (RunoffMethodTypeEnum)_CatchmentDataChunk.GetValue("RunoffMethodType", outflowNodeID);

                if (runoffMethod != RunoffMethodTypeEnum.EpaSwmmRunoffMethodType) {
                    SwmmValidatorLibrary.Instance[MessageKeys.NotSupportCatchmentOutflow].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
                } else {
                    //By Default Catchments export their outflows to themselves.
                    //In the case where the Catchment has No Groundwater
                    //this conincides with having No Outflow at all.
                    //Injecting a Zero-Area Node is undesirable in this case
                    //since it would prevent for example a Region from recieving All of its inflows;
                    //or force the modeler to remove unecessary data and rebuild network.
                    //So we let the Human down in the trenches be the judge.
                    if (CurrentID == outflowNodeID &&
                        !(bool)_CatchmentDataChunk.GetValue("Hydrologic_ApplyGroundWater", CurrentID)) {
                        SwmmValidatorLibrary.Instance[MessageKeys.WrongSubcatment].
                            ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
                    }
                }
            }
            return outflowNodeID;
        }

        private void TestCatchmentForInflows(int outflowNodeID) {
            // Records only catchments with at least one inflow entry. Example: catchment 12 with
            // two inflows and resolved outlet 7 adds 7 → 12. An outlet of 0, such as a hydrograph
            // boundary with no element, records nothing.
            if (outflowNodeID != 0) {
                int inflowListCount = (int)_CatchmentDataChunk.GetValue("InflowListCount", CurrentID);
                
                if (inflowListCount > 0) {
                    CatchmentsWhichSupplyInflowToNode.Add(outflowNodeID, CurrentID);
                }
            }
        }

        /// <summary>
        /// Outfalls and headwalls keep their boundary condition in the same two fields of the
        /// boundary-condition alternative, so one builder serves both element types.
        /// </summary>
        private DataChunk InitializeOutfallDataManagerImpl(DomainElementTypeEnum outfallNodeDomainElementType) {
            DataManager manager = new DataManager();

            manager.AddEntry("BoundaryConditionType", outfallNodeDomainElementType,
                                AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);

            manager.AddEntry("BoundaryElementType_ElementID", outfallNodeDomainElementType,
                                AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);

            return SwmmDataHelper.Instance.GetDataChunk(manager);
        }

        private void InitializeOutfallDataManager() {
            _OutfallDataChunk = InitializeOutfallDataManagerImpl(DomainElementTypeEnum.OutfallElementManager);
        }

        private void InitializeHeadwallAsOutfallDataManager()
        {
            _HeadwallAsOutfallDataChunk = InitializeOutfallDataManagerImpl(DomainElementTypeEnum.Headwall);
        }

        /// <summary>
        /// Created on first use, so runs in which no outflow resolves through an outfall never load
        /// outfall boundary data.
        /// </summary>
        private DataChunk OutfallDataManager {
            get {
                if (_OutfallDataChunk == null) {
                    InitializeOutfallDataManager();
                }
                return _OutfallDataChunk;
            }
        }

        private DataChunk HeadwallAsOutfallDataManager {
            get {
                if (_HeadwallAsOutfallDataChunk == null) {
                    InitializeHeadwallAsOutfallDataManager();
                }
                return _HeadwallAsOutfallDataChunk;
            }
        }

        private void SetLIDData(double catchmentAreaInAcres) {
            // Writes and validates nothing when the catchment has no active LID elements.
            // Otherwise each LID is built against this catchment's area and label, validated, and
            // its notifications are copied here. The running totals then feed two catchment-level
            // checks.
            using (IHmIDDelayedCollection lidElementIds = GetLIDElementAssociatedWithCatchment()) {
                if (lidElementIds.Count > 0) {
                    double totalCatchmentLIDArea = 0;
                    double totalLIDPercentImers = 0;

                    var lidElementManager = DynamicDomainDataSet.DomainElementManager((int)DomainElementTypeEnum.LIDElementManager);

                    string catchmentLabel = GetSwmmElementLabel();

                    for (int i = 0; i < lidElementIds.Count; i++) {
                        int lidElementID = lidElementIds[i];
                        // The shared LID adapter is repointed before each build.
                        // BuildSwmmInputSections and Validate must therefore run inside the loop
                        // before the next element replaces it, and the area and percent read just
                        // after belong to this element.
                        m_LIDUsageSwmmInputAdapter.IDomainElement = (IDomainElement)lidElementManager.Element(lidElementID);
                        m_LIDUsageSwmmInputAdapter.BuildSwmmInputSections(catchmentAreaInAcres, catchmentLabel);
                        m_LIDUsageSwmmInputAdapter.Validate();

                        Notifications.AddRange(m_LIDUsageSwmmInputAdapter.Notifications);
                        // Example: LID usages of 0.3 and 0.4 acres give a total of 0.7 acres,
                        // which is checked against the catchment area passed in.
                        // Percent-impervious values are summed the same way, so 10 and 15 give 25.
                        totalCatchmentLIDArea += m_LIDUsageSwmmInputAdapter.CurrentLIDAreaInAcres;
                        totalLIDPercentImers += m_LIDUsageSwmmInputAdapter.CurrentLIDPercentImpervious;
                    }

                    //If total LID area in a catchment is larger than the catchment area, 
                    //validation error is expected
                    SwmmValidatorLibrary.Instance[MessageKeys.LIDAreaExceedsSubCatchmentArea]
                                        .Validate(new LIDAreaExceedsSubcatchmentAreaArgs(
                                                        "Hydrologic_Area",
                                                        IDomainElement.Id,
                                                        (int)DomainElementTypeEnum.CatchmentElementManager,
                                                        totalCatchmentLIDArea,
                                                        catchmentAreaInAcres
                                                        )
                                                 );

                    // The summed LID impervious percentage is checked against the catchment's
                    // Hydrologic_PercentImpArea field, which is also the field the notification is
                    // reported on.
                    SwmmValidatorLibrary.Instance[MessageKeys.CatchmentImperviousPercentageIsLessThanTotalLIDPercentage]
                             .Validate(IDomainElement.Id,
                                       IDomainElement.DomainElementTypeID,
                                       totalLIDPercentImers,
                                       "Hydrologic_PercentImpArea"
                                       );
                    
                   
                }
            }
        }

        private int TestForOutfalls(int nodeID)
        {
            // Redirects an outfall with a Hydrograph boundary to its hydrograph element, reading
            // the fields directly from the field manager. Unlike TestForBoundaryElement, a missing
            // hydrograph element keeps the outfall's own ID rather than 0, and headwalls and other
            // types are returned as given.
            DomainElementTypeEnum domainElementType = (DomainElementTypeEnum)DynamicDomainDataSet.DomainElementTypeID(nodeID);

            if (domainElementType == DomainElementTypeEnum.OutfallElementManager)
            {
                var boundaryConditionTypeField = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType",
                                                                                                 (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementTypeEnum.OutfallElementManager);

                var boundaryConditionType = (BoundaryConditionTypeEnum)boundaryConditionTypeField.GetValue(nodeID);

                if (boundaryConditionType == BoundaryConditionTypeEnum.Hydrograph)
                {

                    var hydrographIDField = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID",
                                                                                        (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementTypeEnum.OutfallElementManager);

                   object hydrographSwmmNodeObject = hydrographIDField.GetValue(nodeID);

                    if (hydrographSwmmNodeObject != null)
                    {
                        return (int)hydrographSwmmNodeObject;
                    }
                    return nodeID;
                }
                return nodeID;
            }
            return nodeID;
        }

        private void MapPolygonGeometry() {
            // Exports only the first ring of the stored geometry, so the geometry must hold at
            // least one ring. One Polygons row is written per vertex in stored order, with
            // coordinates held in feet converted to the file's unit system.
            Array polygonPointList = (Array)_CatchmentDataChunk.GetValue("HMIGeometry", IDomainElement.Id);
            Array polygon = (Array)polygonPointList.GetValue(0);
            GeometryPoint link1stPoint = new GeometryPoint(0, 0);

            SwmmPolygonsInputSection polygonSection = (SwmmPolygonsInputSection)InputFile.GetSection("Polygons");

            for (int i = 0; i < polygon.Length; i++) {
                GeometryPoint polygonPoint = (GeometryPoint)polygon.GetValue(i);
                SwmmInputRow polygonRow = polygonSection.NewInputRow();

                polygonRow.SetValue("Subcatchment", GetSwmmElementLabel());
                polygonRow.SetValue("XCoord", polygonPoint.X, Unit.Feet, InputFile.UnitSystem);
                polygonRow.SetValue("YCoord", polygonPoint.Y, Unit.Feet, InputFile.UnitSystem);

                if (i == polygon.Length-1) {
                    link1stPoint = polygonPoint;
                }
            }
        }

        private double MapSubcatchmentData() {
            // Creates a single SUBCATCHMENTS row per catchment. The name, impervious share, width,
            // slope, curb length and area are filled first, then the outlet, rain gage and snow
            // pack. The returned area is in acres.
            SwmmInputRow subcatchRow = SubCatSection.NewInputRow();

            double catchmentAreaInAcres = MapSubCatchmentDataReturningArea(subcatchRow);
            EstablishOutletNode(subcatchRow);
            MapRainfallData(subcatchRow);
            MapSnowPack(subcatchRow);

            return catchmentAreaInAcres;
        }

        private double GetCatchmentArea(SwmmInputRow subcatchRow) {
            // Chooses where TotalArea comes from and returns it in acres. SCS unit-hydrograph
            // catchments always integrate their generic unit hydrograph curve, even when the
            // scaled-area flag is set. Otherwise the scaled polygon area is used when
            // Hydrologic_UseScaledArea is true, and the entered Hydrologic_Area is used when it is
            // not.
            IField unitHydrographMethodField = DynamicDomainDataSet.FieldManager.DomainElementField("UnitHydrographMethodType", "Hydrologic", "Catchment");
            UnitHydrographMethodTypeEnum unitHydrographMethod = (UnitHydrographMethodTypeEnum)unitHydrographMethodField.GetValue(IDomainElement.Id);
            bool applySCSUnityCurve = (((CatchmentElement)IDomainElement).RunoffMethodType == RunoffMethodTypeEnum.UnitHydrographTypeType && (UnitHydrographMethodTypeEnum)unitHydrographMethodField.GetValue(IDomainElement.Id) == UnitHydrographMethodTypeEnum.ScsUnitHydrographType);

            bool useScaledAreaFlag = (bool)_CatchmentDataChunk.GetValue("Hydrologic_UseScaledArea", IDomainElement.Id);

            if ((applySCSUnityCurve == false) & useScaledAreaFlag) {
                // The scaled area is mapped in square feet, and the value returned by the mapping
                // is converted to acres, so every caller receives acres.
                double scaledArea = MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "HMIGeometryScaledArea", "TotalArea", Unit.SquareFeet);
                return Syrofen.Support.Units.Unit.Acres.ConvertFrom(scaledArea, Unit.SquareFeet);

            } else {
                // Runoff methods other than unit hydrograph, and unit-hydrograph methods other
                // than SCS, use Hydrologic_Area in acres. The value written is also the value
                // returned.
                if (((CatchmentElement)IDomainElement).RunoffMethodType != RunoffMethodTypeEnum.UnitHydrographTypeType) {
                    return MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "Hydrologic_Area", "TotalArea", Unit.Acres);
                }
                if (unitHydrographMethod != UnitHydrographMethodTypeEnum.ScsUnitHydrographType) {
                    return MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "Hydrologic_Area", "TotalArea", Unit.Acres);
                }
                IField generalUnitHydrographCurveField = DynamicDomainDataSet.FieldManager.DomainElementField("GenericUnitHydrographCurve", "Hydrologic", "Catchment");
                ICollectionFieldListManager genericUnitHydrographCurveHydrographList = (ICollectionFieldListManager)generalUnitHydrographCurveField.GetValue(IDomainElement.Id);
                IUnitizedField hydrographTime = genericUnitHydrographCurveHydrographList.Field("GenericUnitHydrographCurve_UnitHydrographTime") as IUnitizedField;
                // Working units are set before reading, so times come back in hours and flows in
                // the Acres unit index. The two parallel arrays then have the list's length.
                hydrographTime.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                IUnitizedField hydrographFlow = genericUnitHydrographCurveHydrographList.Field("GenericUnitHydrographCurve_UnitHydrographFlow") as IUnitizedField;
                hydrographFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
                double[] timeArray = new double[genericUnitHydrographCurveHydrographList.Count];
                double[] flowArray = new double[genericUnitHydrographCurveHydrographList.Count];
                for (int i = 0; i < genericUnitHydrographCurveHydrographList.Count; i++) {
                    timeArray[i] = hydrographTime.GetDoubleValue(i);
                    flowArray[i] = hydrographFlow.GetDoubleValue(i);
                }

                double scaledArea = 0;
                if (timeArray.Length > 0 && flowArray.Length > 0) {

                    // Example: a curve whose area under the curve is 3630 gives 3630 / 43560 * 12
                    // = 1.0. An empty curve leaves 0, which is still written as TotalArea and
                    // returned.
                    scaledArea = MathLibrary.ComputeAreaUnderCurve(timeArray, flowArray) / 43560.0 * 12;
                }
                MapUnitizedValueToSection(scaledArea, subcatchRow, "TotalArea", Unit.Acres);
                return scaledArea;
            }
        }

        private double MapSubCatchmentDataReturningArea(SwmmInputRow subcatchRow) {
            // PercentImpervious is mapped for every catchment. Non-SWMM catchments get a fixed
            // width of 500 ft and a slope of 0.5 in percent-slope units instead of their stored
            // values.
            subcatchRow.SetValue("Name", GetSwmmElementLabel());
            MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "EpaSwmmRunoffMethodType_PercentImpervious",
                                         "PercentImpervious", Unit.PercentPercent);

            if (!IsNonSWMMCatchment()) {
                MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "EpaSwmmRunoffMethodType_CharacteristicWidth",
                                        "Width", Unit.Feet);
                MapUnitizedValueToSection(_CatchmentDataChunk, subcatchRow, "EpaSwmmRunoffMethodType_Slope",
                                        "PercentSlope", Unit.FootPerFoot);
            }
            else {
                MapUnitizedValueToSection(500, subcatchRow, "Width",Unit.Feet);
                MapUnitizedValueToSection(0.5, subcatchRow, "PercentSlope", Unit.PercentSlope);
            }

            EstablishNumberExternalHydrographs(subcatchRow);
            return GetCatchmentArea(subcatchRow);
        }

        private void MapRainfallData(SwmmInputRow subcatchRow) {

            string rainGageLabel = "*";
            // With local rainfall, the catchment's storm event ID is resolved through the rainfall
            // map. A '*' result raises StormEvent_DataPseudoMissing, and '*' is written as the
            // rain gage. Without local rainfall, every catchment shares the global storm event
            // label.
            if ((bool)_CatchmentDataChunk.GetValue("RainfallRunoff_UseLocalRainfall", IDomainElement.Id)) {
                subcatchRow.SetValue("Raingage", IDomainElement.Id.ToString(CultureInfo.InvariantCulture) + "_RainCurve");
                rainGageLabel = GetRainGageLabelFromCatchmentID();

                if (rainGageLabel == "*") {
                    //Warning message
                    SwmmValidatorLibrary.Instance[MessageKeys.StormEvent_DataPseudoMissing].
                        ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
                }
            }
            else {
                 rainGageLabel = _RainfallDataMap.GlobalStormEventLabel;
            }

            subcatchRow.SetValue("Raingage", rainGageLabel);
        }

        private string GetRainGageLabelFromCatchmentID() {
            // The storm event ID is read as a string and passed unchanged to the rainfall map for
            // lookup.
            string stormEventID = (string)_CatchmentDataChunk.GetValue("RainfallRunoff_StormEventID", CurrentID);

            return _RainfallDataMap.GetStormEventLabel(stormEventID);
        }

        private void MapSnowPack(SwmmInputRow subcatchRow) {
            // Snow pack is written only when the catchment says it has one; otherwise the SnowPack
            // column is left unset.
            bool hasSnowPack = (bool)_CatchmentDataChunk.GetValue("RainfallRunoff_HasSnowPack", CurrentID);

            if (hasSnowPack) {
                    MapReferenceValue(_CatchmentDataChunk, subcatchRow, "RainfallRunoff_SnowPack", "SnowPack");
            }
        }
        /// <summary>
        /// Is catchment a Proxy SWMM5 Catchment.
        /// </summary>
        /// <returns>true if the catchment does not use the SWMM runoff method</returns>
        private bool IsNonSWMMCatchment() {
            return (((CatchmentElement) IDomainElement).RunoffMethodType != RunoffMethodTypeEnum.EpaSwmmRunoffMethodType);
        }

        private void MapSubareaCatchmentData(SwmmInputRow row) {
            // Non-SWMM catchments get fixed values: NPerv 0.01, NImperv 0.1, SImperv and SPerv
            // 0.05, pctZero 25 and PctRouted 100. SWMM catchments read their own values, with
            // depression storage in inches and the two shares in percent.
            if (IsNonSWMMCatchment()) {
                MapUnitizedValueToSection(0.01, row, "NPerv", Unit.UnitlessUnit);
                MapUnitizedValueToSection(0.1, row, "NImperv", Unit.UnitlessUnit);
                MapUnitizedValueToSection(0.05, row, "SImperv", Unit.UnitlessUnit);
                MapUnitizedValueToSection(0.05, row, "SPerv", Unit.UnitlessUnit);
                MapUnitizedValueToSection(25, row, "pctZero", Unit.PercentPercent);
                MapUnitizedValueToSection(100, row, "PctRouted", Unit.PercentPercent);
            }
            else {
                MapUnitizedValueToSection(_CatchmentDataChunk, row, "EpaSwmmRunoffMethodType_ManningsNPervious",
                                         "NPerv", Unit.UnitlessUnit);
                MapUnitizedValueToSection(_CatchmentDataChunk, row, "EpaSwmmRunoffMethodType_ManningsNImpervious",
                                          "NImperv",Unit.UnitlessUnit);
                MapUnitizedValueToSection(_CatchmentDataChunk, row, "EpaSwmmRunoffMethodType_DepressionStorageImpervious",
                                          "SImperv", Unit.Inches);
                MapUnitizedValueToSection(_CatchmentDataChunk, row, "EpaSwmmRunoffMethodType_DepressionStoragePervious",
                                          "SPerv", Unit.Inches);
                MapUnitizedValueToSection(_CatchmentDataChunk, row, "EpaSwmmRunoffMethodType_ZeroPercentImpervious", 
                                          "pctZero", Unit.PercentPercent);
                MapUnitizedValueToSection(_CatchmentDataChunk, row, "EpaSwmmRunoffMethodType_PercentRouted", "PctRouted", Unit.PercentPercent);
            }
        }

        private void MapSubareaData() {
            // Writes one SUBAREAS row per catchment, keyed by the same label as its SUBCATCHMENTS
            // row.
            SwmmInputRow subAreaRow = SubareaSection.NewInputRow();

            subAreaRow.SetValue("Subcatchment", GetSwmmElementLabel());
            MapSubareaCatchmentData(subAreaRow);
            MapSubareaRoutingMethod(subAreaRow);
        }

        private void MapSubareaRoutingMethod(SwmmInputRow subAreaRow) {
            // Non-SWMM catchments always route to OUTLET. Any SubareaRouting value outside the
            // three listed cases also falls back to the OUTLET default.
            if (IsNonSWMMCatchment()) {
                subAreaRow.SetValue("RouteTo", "OUTLET");
                return;
            }

            var subareaRouting = (SubareaRoutingEnum)_CatchmentDataChunk.GetValue("SubareaRouting", CurrentID);

            string subareaRoutingLabel = "OUTLET";

            switch (subareaRouting) {
                case SubareaRoutingEnum.ImperviousType:
                    subareaRoutingLabel = "IMPERVIOUS";
                    break;
                case SubareaRoutingEnum.PerviousType:
                    subareaRoutingLabel = "PERVIOUS";
                    break;
                case SubareaRoutingEnum.OutletType:
                    subareaRoutingLabel = "OUTLET";
                    break;
            }
            subAreaRow.SetValue("RouteTo", subareaRoutingLabel);
        }

        #region Infiltration

        private void MapInfiltrationData() {
            bool isCN = false;
            // Creates one INFILTRATION row per catchment and fills it with the writer of the
            // global loss method. A SWMM catchment whose own LossMethodType differs gets
            // GlobalInfiltrationHasChanged, unless MapCNData substituted fixed curve-number
            // values. Example: a global Horton method with a Green-Ampt SWMM catchment raises the
            // notification.
            SwmmInputRow infiltrationRow = InfiltrationSection.NewInputRow();

            switch (_GlobalLossMethod) {
                case LossMethodTypeEnum.ScsCnType:
                    isCN = MapCNData(infiltrationRow);
                    break;
                case LossMethodTypeEnum.GenericHortonType:
                    MapHortonData(infiltrationRow);
                    break;
                case LossMethodTypeEnum.GreenAndAmptType:
                    MapGreenAndAmptData(infiltrationRow);
                    break;
            }

            var lossMethodType = (LossMethodTypeEnum)_CatchmentDataChunk.GetValue("LossMethodType", CurrentID);

            if (!isCN && lossMethodType != _GlobalLossMethod &&!IsNonSWMMCatchment()) {
                SwmmValidatorLibrary.Instance[MessageKeys.GlobalInfiltrationHasChanged].
                    ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
            }
        }

        private bool MapCNData(SwmmInputRow cnRow) {
            bool isCN = false;
            cnRow.SetValue("Subcatchment", GetSwmmElementLabel());

            var runOffmethod = (RunoffMethodTypeEnum)_CatchmentDataChunk.GetValue("RunoffMethodType", CurrentID);
            var lossMethodType = (LossMethodTypeEnum)_CatchmentDataChunk.GetValue("LossMethodType", CurrentID);

            // Time-method catchments without their own curve-number loss get a fixed CurveNum of
            // 75 and Regen of 7 days, and true is returned so MapInfiltrationData skips the
            // mismatch notification. All other catchments use the stored CN and drying time.
            if (runOffmethod == RunoffMethodTypeEnum.Time && lossMethodType != LossMethodTypeEnum.ScsCnType) {
                MapUnitizedValueToSection(75, cnRow, "CurveNum", Unit.UnitlessUnit);
                MapUnitizedValueToSection(7, cnRow, "Regen", Unit.Days);

                isCN = true;
            } else {
                MapUnitizedValueToSection(_CatchmentDataChunk, cnRow, "ScsCnType_CN", "CurveNum",
                                     Unit.UnitlessUnit);
                MapUnitizedValueToSection(_CatchmentDataChunk, cnRow, "LossMethodType_DryingTime", 
                                            "Regen",Unit.Days);
            }
            return isCN;
        }

        private void MapHortonData(SwmmInputRow hortonRow) {
            hortonRow.SetValue("Subcatchment", GetSwmmElementLabel());
            MapUnitizedValueToSection(_CatchmentDataChunk, hortonRow, "GenericHortonType_K",
                                         "Decay", Unit.PerSecond);
            MapUnitizedValueToSection(_CatchmentDataChunk, hortonRow, "LossMethodType_DryingTime",
                                         "Regen", Unit.Days);
            MapUnitizedValueToSection(_CatchmentDataChunk, hortonRow, "GenericHortonType_MaxVolume",
                                        "MaxInfil", Unit.Inches);

            // The min and max rates are kept from the mapped values so the validator can check
            // them as a pair, reported on GenericHortonType_fc.
            double minRate =MapUnitizedValueToSection(_CatchmentDataChunk, hortonRow, "GenericHortonType_fc",
                                        "MinRate", Unit.InfiltrationRateInchesPerHour);
            double maxRate = MapUnitizedValueToSection(_CatchmentDataChunk, hortonRow, "GenericHortonType_fo",
                                        "MaxRate", Unit.InfiltrationRateInchesPerHour);

            SwmmValidatorLibrary.Instance[MessageKeys.MinInfiltrationRateHasInvalidValue].Validate(
                IDomainElement.Id, (int)DomainElementTypeEnum.CatchmentElementManager, new Pair(minRate, maxRate), "GenericHortonType_fc");
        }

        private void MapGreenAndAmptData(SwmmInputRow gARow) {
            gARow.SetValue("Subcatchment", GetSwmmElementLabel());
            // Capillary suction and hydraulic conductivity are converted to inches and inches per
            // hour. The initial moisture deficit is written unitless.
            MapUnitizedValueToSection(_CatchmentDataChunk, gARow, "GreenAndAmptType_CapillarySuction",
                                        "Suction", Unit.Inches);
            MapUnitizedValueToSection(_CatchmentDataChunk, gARow, "GreenAndAmptType_Ks",
                                        "HydCon", Unit.InfiltrationRateInchesPerHour);
            MapUnitizedValueToSection(_CatchmentDataChunk, gARow, "GreenAndAmptType_MoistureDeficit",
                                        "InitDef", Unit.UnitlessUnit);
        }

        #endregion Infiltration

        #region Land Uses

        private void MapLandUses() {
            // A count of 0 writes no COVERAGES rows and skips the percentage check. Otherwise one
            // row is written per entry.
            var landUsesCount = (int) _CatchmentDataChunk.GetValue("LandUsesCollectionCount", CurrentID);
            if (landUsesCount > 0) {
                var landUses = (ICollectionFieldListManager) _CatchmentDataChunk.GetValue("LandUsesCollection", CurrentID);

                var landUseIDField = landUses.Field("LandUsesCollection_CatchmentLandUse");
                var landUseAreaPercentField = (IUnitizedField)landUses.Field("LandUsesCollection_PercentLandUseArea");
                // The working unit is set before any value is read, so each land-use share comes
                // back in percent.
                landUseAreaPercentField.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;

                var coverageSection = (SwmmCoveragesInputSection) InputFile.GetSection("COVERAGES");

                double totalLandPercentage = 0;

                for (int i = 0; i < landUsesCount; i++) {
                    SwmmInputRow coverageRow = coverageSection.NewInputRow();

                    coverageRow.SetValue("Subcatchment", GetSwmmElementLabel());


                    int? landUseID = (int?)landUseIDField.GetValue(i);

                    // A blank land-use reference is reported through FieldNotBlank and written as
                    // '*', so the row is still complete.
                    if (SwmmValidatorLibrary.Instance[MessageKeys.FieldNotBlank].Validate(CurrentID, ElementType, landUseID, "LandUsesCollection_CatchmentLandUse")) {
                        coverageRow.SetValue("LandUse", GetElementLabel(landUseID.Value));
                    } else {
                        coverageRow.SetValue("LandUse", "*");
                    }



                    double landUsePercent = (double)landUseAreaPercentField.GetValue(i);
                    totalLandPercentage += landUsePercent;

                    coverageRow.SetValue("Percent", landUsePercent.ToString(CultureInfo.InvariantCulture));
                }

                // Only the total is checked, not each entry. Example: shares of 60 and 50 sum to
                // 110, which raises TotalLandPercentageGreaterThan100 once for the catchment while
                // all rows are still written.
                if (totalLandPercentage > 100) {
                    SwmmValidatorLibrary.Instance[MessageKeys.TotalLandPercentageGreaterThan100].ApplyUserNotificationWithoutValidating(
                        new ValidatorArgs("LandUsesCollection_PercentLandUseArea",
                                            CurrentID,
                                            (int)DomainElementTypeEnum.CatchmentElementManager,
                                            null));
                }
            }
        }

        #endregion Land Uses

        #region Buildup Uses

        private void MapBuildups() {
            int buildupCount = (int)_CatchmentDataChunk.GetValue("InitialBuildupCollectionCount", CurrentID);

            if (buildupCount > 0) {
                // The buildup collection is read through the field manager for the water-quality
                // alternative rather than from the data chunk. Only its count comes from the
                // chunk.
                var polutantAndBuildupFieldCollection = DynamicDomainDataSet.FieldManager.DomainElementField("InitialBuildupCollection",
                                                                (int)AlternativeTypeEnum.WaterQualityAlternative, (int)DomainElementTypeEnum.CatchmentElementManager);

                var buildup = (ICollectionFieldListManager)polutantAndBuildupFieldCollection.GetValue(IDomainElement.Id);

                var polutantIDField = buildup.Field("InitialBuildupCollection_PollutantID");
                var buildupField = buildup.Field("InitialBuildupCollection_InitialBuildup");

                bool pollutantIDIsNull = false;

                var loadingSection = (SwmmLoadingsInputSection) InputFile.GetSection("LOADINGS");

                for (int i = 0; i < buildupCount; i++) {
                    SwmmInputRow landUseRow = loadingSection.NewInputRow();

                    landUseRow.SetValue("Subcatchment", GetSwmmElementLabel());

                    // A missing pollutant leaves the Pollutant column unset but still writes the
                    // loading, converted from pounds per acre to the file's unit system.
                    object polutantID = polutantIDField.GetValue(i);
                    if (polutantID != null) {
                        landUseRow.SetValue("Pollutant", GetElementLabel((int) polutantID));
                    }
                    else {
                        pollutantIDIsNull = true;
                    }

                    landUseRow.SetValue("Loading", (double)buildupField.GetValue(i), Unit.PoundsPerAcre, 
                                        InputFile.UnitSystem);
                }

                // Raises one warning per catchment no matter how many entries lack a pollutant. It
                // is added after all rows are written and tagged with the active scenario.
                if (pollutantIDIsNull) {
                    IUserNotification newUserNotification = new StandardUserNotification(IDomainElement.DomainElementTypeID, NotificationLevel.Warning, 
                        MessageKeys.CollectionFieldNotBlank.ToString(),
                        "SwmmValidationSource", IDomainElement.Id,
                        37002.ToString(CultureInfo.InvariantCulture),
                        DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] { "catchement", "initial buildup collection" });
                    Notifications.Add(newUserNotification);
                }
            }
        }

        #endregion Buildup Uses

        #region ground water related set up

        private void MapGroundwaterData() {
            // Writes nothing unless the catchment applies groundwater. When it does, one
            // GROUNDWATER row is built, and custom GWF rows may follow.
            bool groundWaterFlag = (bool)_CatchmentDataChunk.GetValue("Hydrologic_ApplyGroundWater", CurrentID);
            
            if (groundWaterFlag) {
                SwmmInputRow gwRow = GroundWaterInputSection.NewInputRow();
                gwRow.SetValue("Subcatchment", GetSwmmElementLabel());
                
                MapGroundWaterData(gwRow);

                // A referenced aquifer ID is recorded with UsedSupportElementManager. A blank
                // reference yields no ID and records nothing.
                int? aqElementID = MapReferenceValue(CatchmentGroundwaterDataChunk, gwRow, "Hydrologic_AquiferName", "Aquifer");

                if (aqElementID.HasValue) {
                    UsedSupportElementManager.Instance.AddSupportElementID(aqElementID.Value);
                }

                    MapReferenceValue(CatchmentGroundwaterDataChunk, gwRow, "Hydrologic_ReceivingNode", "Node");
            }
        }

        private void MapGroundWaterData(SwmmInputRow gwRow) {
            // The equation unit system is read once and shared by the lateral coefficients and
            // both custom equations, so all of them are converted from the same system.
            UnitConversionManager.UnitSystemIndex equationUnitSystem = (UnitConversionManager.UnitSystemIndex)CatchmentGroundwaterDataChunk.GetValue("Hydrologic_GwEquationUnitSystem", CurrentID);

            MapUnitizedValueToSection(CatchmentGroundwaterDataChunk, gwRow, "Hydrologic_FixedSurfWaterDepth",
                                                "SurfDepth", Unit.Feet);

            MapLateralEquationData(equationUnitSystem, gwRow);

            MapUnitizedValueToSection(CatchmentGroundwaterDataChunk, gwRow, "Hydrologic_SurfaceElevation",
                            "SurfElev", Unit.Feet);

            // Each of these four columns is written only when its switch field is 1; otherwise the
            // column gets '*'.
            MapConditionalGroundWaterField(gwRow, "Hydrologic_GwHcbUseReceivingNodeInvert",
                "Hydrologic_GwChannelBottomHeight", "CahnnelBottomHeight", Unit.Feet);

            MapConditionalGroundWaterField(gwRow, "Hydrologic_GwWaterTableElevationUseAquiferData",
                "Hydrologic_GwWaterTableElevation", "WaterTableElevation", Unit.Feet);

            MapConditionalGroundWaterField(gwRow, "Hydrologic_GwUnsatZoneMoistureUseAquiferData",
                "Hydrologic_GwUnsatZoneMoisture", "UnsatZoneMoisture", Unit.UnitlessUnit);

            MapConditionalGroundWaterField(gwRow, "Hydrologic_GwBottomElevationUseAquiferData", 
                "Hydrologic_GwBottomElevation", "BottomElevation", Unit.Feet);


            MapDeepGwEquationData(equationUnitSystem);
            MapLatGwEquationData(equationUnitSystem);
        }

        private void MapLateralEquationData(UnitConversionManager.UnitSystemIndex equationUnitSystem, SwmmInputRow gwRow)
        {
            // Both lambdas capture CurrentID and the row. Each coefficient is read as a double and
            // written with invariant culture.
            Func<string, double> GwValue = fieldName => (double)CatchmentGroundwaterDataChunk.GetValue(fieldName, CurrentID);
            Action<string, double> MapGwValue = (fieldLabel, val) => gwRow.SetValue(fieldLabel, val.ToString(CultureInfo.InvariantCulture));

            DefaultGWLatFlow gwLatFlow = new DefaultGWLatFlow()
            {
                UnitSystem = equationUnitSystem,
                A1 = GwValue("Hydrologic_GroundwaterFlowCoefficient"),
                B1 = GwValue("Hydrologic_GroundwaterFlowExponent"),
                A2 = GwValue("Hydrologic_SurfWaterFlowCoefficient"),
                B2 = GwValue("Hydrologic_SurfWaterFlowExponent"),
                A3 = GwValue("Hydrologic_SurfGwInteractionCoeff")
            };

            // The coefficients are stored in the catchment's own unit system and converted as a
            // set to the file's equation coefficient unit system before writing.
            gwLatFlow = gwLatFlow.ConvertToUnitSystem(InputFile.EquationCoefficientUnitSystem);

            MapGwValue("A1", gwLatFlow.A1);
            MapGwValue("B1", gwLatFlow.B1);
            MapGwValue("A2", gwLatFlow.A2);
            MapGwValue("B2", gwLatFlow.B2);
            MapGwValue("A3", gwLatFlow.A3);
        }

        private void MapConditionalGroundWaterField(SwmmInputRow gwRow, string conditionalField, string valueField, string swmmField, Unit valUnit)
        {
            // The switch field is read as an int. A value of 1 writes the stored value in the
            // given unit, and any other value writes '*'. Example:
            // Hydrologic_GwBottomElevationUseAquiferData of 0 gives a BottomElevation of '*'.
            bool shouldMapField = (int)CatchmentGroundwaterDataChunk.GetValue(conditionalField, CurrentID) == 1;

            if (shouldMapField)
            {
                MapUnitizedValueToSection(CatchmentGroundwaterDataChunk, gwRow, valueField, swmmField, valUnit);
            }
            else
            {
                gwRow.SetValue(swmmField, "*");
            }
        }

        private void MapLatGwEquationData(UnitConversionManager.UnitSystemIndex equationUnits)
        {
            // Deep and lateral equations share MapGwEquationData. Only the section tag, the field
            // pair and the formula type differ.
            MapGwEquationData("LATERAL", "Hydrologic_ApplyGwLateralEqn", "CustomGwLateralEqn", equationUnits, formulaString =>  new GWLateralFormula(formulaString, FlowUnitForUnitSystem(equationUnits)) );
        }

        private void MapDeepGwEquationData(UnitConversionManager.UnitSystemIndex equationUnits)
        {
            MapGwEquationData("DEEP", "Hydrologic_ApplyGwDeepwaterEqn", "CustomGwDeepwaterEqn", equationUnits, formulaString => new GWDeepwaterFormula(formulaString, FlowUnitForUnitSystem(equationUnits)));
        }

        private UnitConversionManager.UnitIndex FlowUnitForUnitSystem(UnitConversionManager.UnitSystemIndex unitSystem) {
            // Only UsCustomary selects cubic feet per second; every other unit system selects
            // cubic meters per second.
            return unitSystem == UnitConversionManager.UnitSystemIndex.UsCustomary ? UnitConversionManager.UnitIndex.CubicFeetPerSecond : UnitConversionManager.UnitIndex.CubicMetersPerSecond;
        }

        private void MapGwEquationData(string gwFlowType, string applyEquationField, string equationField,
                                          UnitConversionManager.UnitSystemIndex equationUnitSystem, Func<string, GWLateralFormula> formulaConstructor)
        {
            // Creates no GWF row when the apply flag is false. Otherwise the equation text is
            // parsed with the flow unit of the catchment's equation unit system, converted to the
            // file's flow unit, and written in a GWF row tagged with the given flow type.
            bool shouldMapLateralEquation = (bool)CatchmentGroundwaterDataChunk.GetValue(applyEquationField, CurrentID);
            if (shouldMapLateralEquation)
            {
                string lateralEq = (string)CatchmentGroundwaterDataChunk.GetValue(equationField, CurrentID);
                GWLateralFormula formula = formulaConstructor(lateralEq);

                var gwRow = GWFSection.NewInputRow();
                gwRow.SetValue("Subcatchment",GetSwmmElementLabel());
                gwRow.SetValue("Flow", gwFlowType);
                gwRow.SetValue("Equation", formula.ConvertToUnitSystem(InputFile.FlowUnit).ToString());
            }
        }

        /// <summary>
        /// Built on first access, then reused for every later catchment this adapter maps.
        /// </summary>
        private DataChunk CatchmentGroundwaterDataChunk {
            get {
                if (_CatchmentGroundwaterDataChunk == null) {
                    InitializeGroundwaterDataChunk();
                }
                return _CatchmentGroundwaterDataChunk;
            }
        }

        private void InitializeGroundwaterDataChunk() {
            DataManager manager = new DataManager();

            // All groundwater fields come from the hydrologic alternative. The aquifer and
            // receiving node references carry FieldNotBlank, so blanks are reported through
            // validation.
            manager.AddEntry("Hydrologic_GwHcbUseReceivingNodeInvert", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GwBottomElevationUseAquiferData", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GwWaterTableElevationUseAquiferData", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GwUnsatZoneMoistureUseAquiferData", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            manager.AddEntry("Hydrologic_FixedSurfWaterDepth",DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            manager.AddEntry("Hydrologic_GroundwaterFlowCoefficient", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GroundwaterFlowExponent", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_SurfWaterFlowCoefficient", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_SurfWaterFlowExponent", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_SurfGwInteractionCoeff", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);


            manager.AddEntry("Hydrologic_SurfaceElevation", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            manager.AddEntry("Hydrologic_GwChannelBottomHeight", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GwBottomElevation", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GwWaterTableElevation", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("Hydrologic_GwUnsatZoneMoisture", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            manager.AddEntry("Hydrologic_AquiferName", DomainElementTypeEnum.CatchmentElementManager, AlternativeTypeEnum.HydrologicAlternative,
                                false, DataChunkletType.Bulk, MessageKeys.FieldNotBlank);

            manager.AddEntry("Hydrologic_ReceivingNode", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.FieldNotBlank);

            manager.AddEntry("Hydrologic_GwEquationUnitSystem", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            manager.AddEntry("Hydrologic_ApplyGwDeepwaterEqn", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("CustomGwDeepwaterEqn", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);

            manager.AddEntry("Hydrologic_ApplyGwLateralEqn", DomainElementTypeEnum.CatchmentElementManager,
                                AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);
            manager.AddEntry("CustomGwLateralEqn", DomainElementTypeEnum.CatchmentElementManager,
                            AlternativeTypeEnum.HydrologicAlternative, false, DataChunkletType.Bulk);


            _CatchmentGroundwaterDataChunk = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(manager,
                                                                                                 DomainElementTypeEnum.CatchmentElementManager,
                                                                                                 AlternativeTypeEnum.HydrologicAlternative);
        }

        #endregion ground water related set up

        private IHmIDDelayedCollection GetLIDElementAssociatedWithCatchment() {
            // Selects LID elements whose LID_ParentCatchment is this catchment and whose
            // active-topology flag is true; an element must pass both filters. The returned
            // collection is disposable, and both callers wrap it in using.
            IField catchmentIDLIDFrom = DynamicDomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", (int)DomainElementTypeEnum.LIDElementManager);
            IField hmiIsActive = DynamicDomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementTypeEnum.LIDElementManager);

            Syrofen.Support.Support.FilterContext routeFromCatchmentFilter = new Syrofen.Support.Support.FilterContext(catchmentIDLIDFrom, ComparisonOperator.EqualTo, IDomainElement.Id);
            Syrofen.Support.Support.FilterContext isActive = new Syrofen.Support.Support.FilterContext(hmiIsActive, ComparisonOperator.EqualTo, true);
            Syrofen.Support.Support.FilterContextCollection filterContext = new Syrofen.Support.Support.FilterContextCollection(2);

            filterContext.Add(routeFromCatchmentFilter);
            filterContext.Add(isActive);

            return DynamicDomainDataSet.DomainElementManager((int)DomainElementTypeEnum.LIDElementManager).SelectElementIDs(new SortContextCollection(), filterContext);
        }
        #endregion Methods

        protected override Hashtable IdToLabelMap
        {
            get
            {
                // When a runoff-file builder is present, it owns the ID-to-label map; otherwise
                // the base map is used.
                if (_swmmRunoffFileBuilder != null)
                    return _swmmRunoffFileBuilder.IdToLabelMap;
                return base.IdToLabelMap;
            }
        }
    }
}
