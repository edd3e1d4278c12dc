/*
 * Writes one SWMM [OUTFALLS] row per outfall node, choosing the SWMM outfall type from the node's
 * boundary condition and adding any stage value, time series or tidal curve it needs.
 * BuildSwmmInputSections first checks whether the outfall acts through a boundary element. If it
 * does, it registers a network node and writes no outfall row. Otherwise it counts the active
 * adjacent links from the link data chunk built in the constructor, writes the row, resolves the
 * route-to catchment, and then runs the base build. Crown-type outfalls keep their row by element
 * ID, so later ApplyElevationToOutfallIfNeeded calls can raise its fixed stage to the highest
 * conduit crown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.Library;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// InputAdapter for Outfalls and SWMM5 contains special validation for linkage of Boundary Conditions
    /// </summary>
    public class OutfallSwmmInputAdapter2 : WaterQualityNodeSwmmInputAdapter2, IOutfallBuilder, IElementExporterAdapter
    {
        /// <summary>
        /// True only while the outfall being built acts through a boundary element;
        /// BuildSwmmInputSections clears it and MapBoundaryElementType sets it, and IsReferenceType
        /// reports it.
        /// </summary>
        private bool m_boolIsReferenceType = false;
        /// <summary>
        /// ID of the boundary element the current outfall maps onto, or 0 when there is none; it is
        /// cleared together with the flag above.
        /// </summary>
        private int m_intReferenceID = 0;
        /// <summary>
        /// Created once in the constructor and shared by ApplyLoads and MapBoundaryElementType,
        /// which both ask it whether a node has wet weather inflow.
        /// </summary>
        private ConsolidatedWetWeatherLoadAdapter _WetWeatherAdapter;

        #region Data Chunks
        /// <summary>
        /// Holds topology, active-state and diverted-link values for links, not nodes;
        /// IsValidLinkID reads it with link IDs.
        /// </summary>
        private DataChunk _LinkDataChunk;
        /// <summary>
        /// Read once at construction, so every outfall built by this adapter uses the same routing
        /// method through IsDynamicRouting.
        /// </summary>
        private CivilStormDynamicEngine_SwmmRoutingMethodEnum _CurrentRouttingMethod;
        #endregion

        /// <summary>
        /// Crown-type outfalls keyed by element ID; it is created on first use through
        /// OutfallWithCrownElevations, so read it through that property rather than this field.
        /// </summary>
        private Dictionary<int, CrownOutfallData> _OutfallsWithCrownElevations;
        private readonly DomainElementType _OutfallType;
        private readonly DomainElementType _PhysicalNodeType;


        /// <summary>
        /// One active link touching the outfall, with its direction, kept so the single-link case
        /// can report which link and which way it runs.
        /// </summary>
        class AdjacentLinkData
        {
            public AdjacentLinkData(int linkID, bool isIncoming)
            {
                _LinkID = linkID;
                _isIncoming = isIncoming;
            }

            public int LinkID
            {
                get { return _LinkID; }
            }

            public bool IsIncoming
            {
                get { return _isIncoming; }
            }

            private int _LinkID;
            private bool _isIncoming;
        }

        /// <summary>
        /// Rebuilt for each outfall by ValidateNumberOfIncomingLinksToOutfall; incoming links are
        /// added before outgoing ones, and only links that pass IsValidLinkID are kept.
        /// </summary>
        private List<AdjacentLinkData> _CurrentAdjacentLinks;

        /// <summary>
        /// Pairs a crown outfall's invert with its already written row, so the stage can be
        /// rewritten after conduit sizes are known.
        /// </summary>
        class CrownOutfallData
        {
            public CrownOutfallData(double invert, SwmmInputRow outfallRow)
            {
                Invert = invert;
                OutfallRow = outfallRow;
                // NaN marks "no crown yet"; this matters because Math.Max with a NaN argument
                // returns NaN, so the first rise must be stored directly instead of being
                // compared.
                CrownElevation = double.NaN;
            }

            public bool CrownElevationBeenSet
            {
                get
                {
                    return !double.IsNaN(CrownElevation);
                }
            }

            public double CrownElevation { get; set; }
            public double Invert { get; set; }
            public SwmmInputRow OutfallRow { get; set; }
        }

        /// <summary>
        /// The load adapter is built first because it uses Builder, Calculator and the input file
        /// from the base constructor; the routing method read here decides link validity and
        /// whether a basic outfall is recorded.
        /// </summary>
        public OutfallSwmmInputAdapter2(Domain.ModelingObjects.Dynamic.DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder, DomainElementType outfallType, DomainElementType physicalNodeType)
            : base(domainDataSet, file, hhRunner, builder)
        {
            _PhysicalNodeType = physicalNodeType;
            _OutfallType = outfallType;
            InitializeLoadAdapter();
            _CurrentRouttingMethod = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod");

            InitializeFields();
        }

        /// <summary>
        /// Registers the node fields that BuildSwmmInputSections and its helpers read later. Tidal
        /// gate, rim and set-rim-to-ground fields are added only for the OutfallElementManager
        /// type, which matches GetTopElevation and MapTidalGate reading them only in that case.
        /// </summary>
        protected override void ApplyNodeSpecificData(DataChunk dataChunk)
        {
            DataManager manager = new DataManager();

            manager.AddEntry("BoundaryConditionType", _OutfallType, AlternativeType.BoundaryConditionAlternative, true, DataChunkletType.Individual);
            manager.AddEntry("BoundaryElementType_ElementID", _OutfallType, AlternativeType.BoundaryConditionAlternative, true, DataChunkletType.Individual, MessageKeys.Validator_BoundaryCondition_RouteToMissingCatchment);

            if (_OutfallType == DomainElementType.OutfallElementManager)
            {
                // Boundary condition tidal gate is followed right after Name in [OUTFALLS]
                manager.AddEntry("BoundaryCondition_HasTidalGate", _OutfallType, AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);
                manager.AddEntry("Physical_SetRimToGroundElevation", DomainElementType.OutfallElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
                manager.AddEntry("Physical_RimElevation", DomainElementType.OutfallElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            }

            manager.AddEntry("UserDefinedTwType_UserDefinedTailwater", _OutfallType, AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);
            manager.AddEntry("TimeElevationCurve", _OutfallType, AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);
            manager.AddEntry("CyclicTimeElevationCurve", _OutfallType, AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);
            manager.AddEntry("BoundaryCondition_RouteToCatchmentID", _OutfallType, AlternativeType.BoundaryConditionAlternative, false, DataChunkletType.Individual);

            SwmmDataHelper.Instance.ApplyToDataChunk(manager, dataChunk);

            // Reset empties the manager so the second apply adds only the invert, registered under
            // the physical node type instead of the outfall type.
            manager.Reset();
            manager.AddEntry("Physical_InvertElevation", _PhysicalNodeType, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyToDataChunk(manager, dataChunk);
        }

        /// <summary>
        /// Stays OutfallElementManager even when the adapter serves pond outfalls, so validator
        /// notifications built from ElementType carry this type.
        /// </summary>
        protected override int ElementType
        {
            get { return (int)DomainElementType.OutfallElementManager; }
        }

        /// <summary>
        /// Without a Builder the adapter gets no catchment map, calculator or builder, so it can
        /// only work from the input file, the outfall type and the data set.
        /// </summary>
        private void InitializeLoadAdapter()
        {
            if (Builder != null)
            {
                _WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, _OutfallType, Builder.NodeIDCatchmentMap, Calculator, Builder, DynamicDomainDataSet);
            }
            else
            {
                _WetWeatherAdapter = new ConsolidatedWetWeatherLoadAdapter(InputFile, _OutfallType, null, null, null, DynamicDomainDataSet);
            }
        }

        /// <summary>
        /// Loads are written only when the wet weather adapter reports inflow for this node;
        /// otherwise this step adds nothing.
        /// </summary>
        protected override void ApplyLoads()
        {
            if (_WetWeatherAdapter.HasWetWeatherInflow(IDomainElement.Id))
                _WetWeatherAdapter.ApplyLoads(IDomainElement.Id, GetSwmmElementLabel());
        }

        /// <summary>
        /// Builds the link chunk from the topology alternative, which supplies start and stop
        /// nodes, and then adds the active flag and the conduit diverted flag to that same chunk,
        /// because IsValidLinkID reads both for any adjacent link.
        /// </summary>
        private void InitializeFields()
        {
            // Link-specific fields are initialized here
            DataManager manager = new DataManager();

            manager.AddEntry("HMITopologyStartNodeID", DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, true, DataChunkletType.Bulk);
            manager.AddEntry("HMITopologyStopNodeID", DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, true, DataChunkletType.Bulk);

            _LinkDataChunk = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(manager, DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative);


            manager.Reset();
            manager.AddEntry("HMIActiveTopologyIsActive",
                            DomainElementType.BaseLinkElementManager
                            , AlternativeType.HMIActiveTopologyAlternative
                            , true
                            , DataChunkletType.Bulk);

            manager.AddEntry("Physical_IsDivertedLink",
                             DomainElementType.ConduitElementManager,
                             AlternativeType.PhysicalAlternative,
                             true,
                             DataChunkletType.Bulk);

            SwmmDataHelper.Instance.ApplyToDataChunk(manager, _LinkDataChunk);
        }

        public override void BuildSwmmInputSections()
        {
            // The reference fields are cleared here, before any mapping, so a value left by the
            // previous outfall cannot leak into this one.
            ResetState();
            m_boolIsReferenceType = false;
            m_intReferenceID = 0;

            BoundaryConditionTypeEnum conditionType = (BoundaryConditionTypeEnum)NodeDataChunk.GetValue("BoundaryConditionType", CurrentID);

            // Disconnected outfall acting through a boundary element is not written as an outfall.
            bool disconnectedOutfall = false;
            if (conditionType == BoundaryConditionTypeEnum.BoundaryElementType)
            {
                // Only the BoundaryElementType condition can make the outfall hand off to another
                // element; a true result skips everything below.
                disconnectedOutfall = MapBoundaryElementType();
            }
            
            // Entered for every other condition type, and for BoundaryElementType when the outfall
            // is not acting through its element; in that case it is written as a FREE outfall.
            if (conditionType != BoundaryConditionTypeEnum.BoundaryElementType || !disconnectedOutfall)
            {
                // Link validation runs before the row is created and also fills
                // _CurrentAdjacentLinks for the basic outfall record.
                ValidateNumberOfIncomingLinksToOutfall();

                Builder.HasCorrectOutfall = true;
                Builder.Outfalls.Add(CurrentID);

                SwmmOutfallInputSection outfalls = (SwmmOutfallInputSection)InputFile.GetSection("OUTFALLS");

                SwmmInputRow outRow = outfalls.NewInputRow();

                MapValueToSection(GetSwmmElementLabel(), outRow, "Name");
                // The invert is kept as the cached bottom elevation, and the Crown case below also
                // stores it as the base for the later crown stage.
                CurrentNodeCache.BottomElevation = MapUnitizedValueToSection(NodeDataChunk, outRow, "Physical_InvertElevation", "Invert", Unit.Feet);
                CurrentNodeCache.TopElevation = GetTopElevation();
                MapTidalGate(outRow);

                // Maps the boundary condition to a SWMM outfall type, for example
                // UserDefinedTwType gives FIXED with the tailwater as its stage, and
                // BoundaryNormalType gives NORMAL with no stage.
                switch (conditionType)
                {
                    case BoundaryConditionTypeEnum.FreeOutfallType:
                    case BoundaryConditionTypeEnum.BoundaryElementType:
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.FREE.ToString());
                        break;

                    case BoundaryConditionTypeEnum.UserDefinedTwType:
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.FIXED.ToString());
                        MapUnitizedValueToSection(NodeDataChunk, outRow, "UserDefinedTwType_UserDefinedTailwater", "StageTable", Unit.Feet);
                        break;

                    // SWMM has no head watershed outfall, so the row is written as FREE and the
                    // user gets a notification instead of an error.
                    case BoundaryConditionTypeEnum.HeadWatershed:
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.FREE.ToString());
                        SwmmValidatorLibrary.Instance[MessageKeys.Valid_BoundaryConditionUnsupportedBySWMM]
                                                    .ApplyUserNotificationWithoutValidating(new ValidatorArgs("BoundaryConditionType", CurrentID, ElementType));
                        break;

                    case BoundaryConditionTypeEnum.BoundaryNormalType:
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.NORMAL.ToString());
                        break;

                    case BoundaryConditionTypeEnum.Crown:
                        // The FIXED stage is not set here; the row is stored so
                        // ApplyElevationToOutfallIfNeeded can fill StageTable once conduit rises
                        // are known.
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.FIXED.ToString());
                        PersistCrownOutfallData(outRow, CurrentNodeCache.BottomElevation);
                        break;

                    case BoundaryConditionTypeEnum.BoundaryTidalType:
                        // StageTable holds the curve label, and MapCyclicCurve writes a TIDAL
                        // curve under that same label, so the two must keep matching.
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.TIDAL.ToString());
                        outRow.SetValue("StageTable", GetTimeCurveLabel());
                        MapCyclicCurve();
                        break;

                    case BoundaryConditionTypeEnum.TimeElevationType:
                        outRow.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.TIMESERIES.ToString());
                        // StageTable names the series that BuildTimeCurve writes row by row under
                        // the same label.
                        outRow.SetValue("StageTable", GetTimeCurveLabel());
                        BuildTimeCurve();
                        break;

                    default:
                        // Any condition value not listed above stops the build instead of writing
                        // an outfall with no type.
                        throw new ArgumentOutOfRangeException();
                }

                int catchmentID = 0;
                string routeTo = "";
                object value = null;

                // Route to catchment is also used by pond outfall node. 
                int type = DynamicDomainDataSet.DomainElementTypeID(CurrentID);

                if (type == (int)DomainElementType.PondOutfallNode)
                {
                    value = NodeDataChunk.GetValueAndValidate("BoundaryCondition_RouteToCatchmentID", CurrentID, (int)DomainElementType.PondOutfallNode);
                }
                else
                {
                    value = NodeDataChunk.GetValueAndValidate("BoundaryCondition_RouteToCatchmentID", CurrentID, (int)DomainElementType.OutfallElementManager);
                }

                // A null or non-int value leaves catchmentID at 0, which means no routing, so
                // RouteTo stays empty.
                if (value != null && value is int)
                    catchmentID = (int)value;

                if (catchmentID > 0)
                {
                    var eleType = DynamicDomainDataSet.DomainElementTypeID(catchmentID);
                    // The label field is looked up for the catchment's own element type, and the
                    // label is what goes into the RouteTo column.
                    IField labelField = DynamicDomainDataSet.FieldManager.ModelingElementField("Label",
                                                                                                ModelingElementType.DomainElement,
                                                                                                eleType);
                    routeTo = (string)labelField.GetValue(catchmentID);

                    IField runoffMethodField = DynamicDomainDataSet.FieldManager.DomainElementField("RunoffMethodType",
                                                                                              "Hydrologic",
                                                                                              "Catchment");

                    IField activeTopology = DynamicDomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
                                                                                  "HMIActiveTopology",
                                                                                  "Catchment");

                    RunoffMethodTypeEnum runoffMethod = (RunoffMethodTypeEnum)runoffMethodField.GetValue(catchmentID);
                    bool isActiveTopology = (bool)activeTopology.GetValue(catchmentID);

                    // An active catchment whose runoff method is not ScsTrLcc gets the direct
                    // runoff notification, an active ScsTrLcc catchment gets none, and an inactive
                    // catchment gets the missing-catchment notification; in every case the label
                    // is still written.
                    if (isActiveTopology && runoffMethod != RunoffMethodTypeEnum.ScsTrLcc)
                    {
                        SwmmValidatorLibrary.Instance[MessageKeys.Validation_DirectRunoffWorkaround]
                                    .ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
                    }
                    else if (!isActiveTopology)
                    {
                        SwmmValidatorLibrary.Instance[MessageKeys.Validator_BoundaryCondition_RouteToMissingCatchment]
                            .ApplyUserNotificationWithoutValidating(new ValidatorArgs("BoundaryCondition_RouteToCatchmentID", CurrentID, eleType, catchmentID));
                    }
                }

                // Empty when no catchment was resolved, for example a route-to value of 0 or null.
                outRow.SetValue("RouteTo", routeTo);
                SetCoordinatesForNode((GeometryPoint)NodeDataChunk.GetValue("HMIGeometry", CurrentID));

                if (_OutfallType == DomainElementType.OutfallElementManager)
                {
                    // RTK unit hydrograph data is set only for the OutfallElementManager type and
                    // not for pond outfall nodes.
                    SetNodeRTKUnitHydrographData();
                }

                // The base build runs last, after the row and node cache are filled, and only for
                // outfalls that were actually written.
                base.BuildSwmmInputSections();

            }
        }

        /// <summary>
        /// Gives the cached top elevation: the rim elevation, or the ground elevation when
        /// set-rim-to-ground is on, for outfalls; the ground elevation for pond outfalls; and 0.0
        /// for any other type.
        /// </summary>
        private double GetTopElevation()
        {
            switch (_OutfallType)
            {
                case DomainElementType.OutfallElementManager:
                    bool setRimToGround = (bool)NodeDataChunk.GetValue("Physical_SetRimToGroundElevation", CurrentID);
                    if (!setRimToGround)
                    {
                        return (double)NodeDataChunk.GetValue("Physical_RimElevation", CurrentID);
                    }
                    else
                    {
                        return (double)NodeDataChunk.GetValue("Physical_GroundElevation", CurrentID);
                    }
                case DomainElementType.PondOutfallNode:
                    return (double)NodeDataChunk.GetValue("Physical_GroundElevation", CurrentID);
                default:
                    return 0.0;
            }
        }

        private void MapTidalGate(SwmmInputRow outRow)
        {
            // Pond outfalls leave the TidalGate column unset because their tidal gate field is
            // never registered.
            if (_OutfallType == DomainElementType.OutfallElementManager)
            {
                string value = (bool)NodeDataChunk.GetValue("BoundaryCondition_HasTidalGate", CurrentID) ? "YES" : "NO";
                MapValueToSection(value, outRow, "TidalGate");
            }
        }


        /// <summary>
        /// Maps the outfall onto its boundary element
        /// </summary>
        /// <returns>Returns true if the outfall acts through its boundary element</returns>
        private bool MapBoundaryElementType()
        {
            bool actingAsOutfall;
            // The out flag says whether the outfall acts through its boundary element; connectID
            // is nullable and is dereferenced only when that flag is true.
            int? connectID = (int?)NodeDataChunk.GetValueAndValidate("BoundaryElementType_ElementID", CurrentID, (int)_OutfallType, out actingAsOutfall);

            if (actingAsOutfall)
            {
                // The network node carries the connected element's ID, so the network map treats
                // this outfall as tied to that element.
                NetworkNode node = new NetworkNode(CurrentID, GetSwmmElementLabel(), _OutfallType, connectID.Value);

                // The invert is read directly here because the outfall row, and so the cached
                // bottom elevation, is never written on this path.
                node.BottomElevation = (double)NodeDataChunk.GetValue("Physical_InvertElevation", CurrentID);

                SwmmDataHelper.Instance.NetworkMap.AddNode(node);

                // These fields feed IsReferenceType and ReferenceID. They are cleared at the start
                // of each build, so they describe only the outfall currently being built.
                m_boolIsReferenceType = true;
                m_intReferenceID = (int)connectID;

                // Only outfalls with wet weather inflow are recorded, pairing the outfall ID with
                // its boundary element so the inflow can be tied to that element.
                if (_WetWeatherAdapter.HasWetWeatherInflow(CurrentID))
                {
                    Builder.BoundaryElementsInflowsMap.AddBoundaryElementWithInflow(IDomainElement.Id, m_intReferenceID);
                }

                SwmmMetaDataEncoder.Current.SetOutfallIsBoundaryElement(CurrentID, (int)connectID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts active adjacent links and warns when there is more than one. Outgoing links are
        /// examined only when the incoming count is 0 or 1; for example, two active incoming links
        /// give a count of 2 and the outgoing side is skipped. One incoming and one outgoing link
        /// also give 2 and a warning.
        /// </summary>
        private void ValidateNumberOfIncomingLinksToOutfall()
        {
            _CurrentAdjacentLinks = new List<AdjacentLinkData>();
            IDomainDataSetSearch search = DynamicDomainDataSet;
            int activeLinkCount = 0;
            var incomingLinkIDs = search.GetIncomingLinkIDsToNode(IDomainElement.Id);

            activeLinkCount += GetActiveLinkCount(incomingLinkIDs, true);
            if (activeLinkCount <= 1)
            {
                var outComingLinkIDs = search.GetOutcomingLinkIDsFromNode(IDomainElement.Id);
                activeLinkCount += GetActiveLinkCount(outComingLinkIDs, false);
            }
            if (activeLinkCount > 1)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.Validator_OutfallNode_TooManyAdjacentObjects]
                .ApplyUserNotificationWithoutValidating(new ValidatorArgs("", CurrentID, (int)DomainElementType.PondOutfallNode, activeLinkCount));
            }

            // With exactly one valid link the list holds only that link, so index 0 is it; for
            // example, no incoming link and one outgoing link records a basic outfall with
            // IsIncoming false.
            if (IsDynamicRouting && activeLinkCount == 1)
            {
                AdjacentLinkData linkData = _CurrentAdjacentLinks[0];

                SwmmMetaDataEncoder.Current.AddBasicOutfall(IDomainElement.Id, linkData.LinkID, linkData.IsIncoming);
            }
        }



        /// <summary>
        /// Besides counting, this appends each valid link to _CurrentAdjacentLinks, so it must run
        /// after that list is created.
        /// </summary>
        private int GetActiveLinkCount(HmIDCollection linkIDs, bool isIncoming)
        {
            // Link is attached to valid node
            int linkCount = 0;
            foreach (int linkID in linkIDs)
            {
                if (IsValidLinkID(linkID))
                {
                    _CurrentAdjacentLinks.Add(new AdjacentLinkData(linkID, isIncoming));
                    ++linkCount;
                }
            }
            return linkCount;
        }

        /// <summary>
        /// An inactive link never counts. Under dynamic wave routing every active link counts;
        /// under other routing, a conduit flagged as diverted is left out, while any active link
        /// that is not a conduit counts.
        /// </summary>
        private bool IsValidLinkID(int linkID)
        {
            bool isActive = (bool)_LinkDataChunk.GetValue("HMIActiveTopologyIsActive", linkID);
            if (!isActive)
            {
                return false;
            }

            if (IsDynamicRouting)
            {
                return true;
            }

            DomainElementType linkType = (DomainElementType)DynamicDomainDataSet.DomainElementTypeID(linkID);
            return linkType != DomainElementType.ConduitElementManager || !(bool)_LinkDataChunk.GetValue("Physical_IsDivertedLink", linkID);
        }

        private bool IsDynamicRouting
        {
            get { return _CurrentRouttingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType; }
        }

        /// <summary>
        /// Writes one TIMESERIES row per curve entry, all under the label put in StageTable. The
        /// tide elevation is read in ElevationUnit, so its value follows the file's unit system.
        /// </summary>
        private void BuildTimeCurve()
        {
            SwmmTimeSeriesInputSection timeSeries = (SwmmTimeSeriesInputSection)InputFile.GetSection("TIMESERIES");

            ICollectionFieldListManager listManager = (ICollectionFieldListManager)NodeDataChunk.GetValue("TimeElevationCurve", CurrentID);

            IUnitizedField timeField = (IUnitizedField)listManager.Field("TimeElevationCurve_TideTime");

            IUnitizedField valueField = (IUnitizedField)listManager.Field("TimeElevationCurve_TideElevation");

            valueField.WorkingUnitIndex = ElevationUnit;

            for (int i = 0; i < listManager.Count; i++)
            {
                double time = (double)timeField.GetValue(i);
                double value = (double)valueField.GetValue(i);

                SwmmInputRow timeSeriesRow = timeSeries.NewInputRow();

                timeSeriesRow.SetValue("Name", GetTimeCurveLabel());
                // The Date column is filled with blanks, so each row gives only a time value and
                // no calendar date.
                timeSeriesRow.SetValue("Date", "          ");
                // The stored time is divided by 3600, so a stored 7200 is written as 2; the
                // invariant culture keeps a dot as the decimal separator whatever the local
                // culture.
                timeSeriesRow.SetValue("Time", (time / 3600.0).ToString(CultureInfo.InvariantCulture));
                timeSeriesRow.SetValue("Value", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes the cyclic tide as a TIDAL curve, reading times in hours and elevations in
        /// ElevationUnit, under the label BuildSwmmInputSections places in StageTable.
        /// </summary>
        private void MapCyclicCurve()
        {
            SwmmExportLibrary.MapCollectionFieldManagerToCurve(
                                                    (ICollectionFieldListManager)NodeDataChunk.GetValue("CyclicTimeElevationCurve", CurrentID),
                                                    "CyclicTimeElevationCurve_CyclicTime", UnitConversionManager.UnitIndex.Hours,
                                                    "CyclicTimeElevationCurve_CyclicElevation", ElevationUnit,
                                                    InputFile, "TIDAL",
                                                    GetTimeCurveLabel());
        }

        /// <summary>
        /// Every outfall-specific curve and series name comes from here; for example, element 42
        /// gives "42_TimeCurve".
        /// </summary>
        private string GetTimeCurveLabel()
        {
            return String.Format("{0}_TimeCurve", CurrentID.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Does nothing unless the outfall was stored as a crown outfall. The crown is the given
        /// invert plus the conduit rise, and the highest value wins: invert 100 with rise 3 gives
        /// 103, then invert 101 with rise 4 gives 105. StageTable is rewritten on each call.
        /// </summary>
        public void ApplyElevationToOutfallIfNeeded(int outfallID, double invertElevation, double conduitRise)
        {
            if (OutfallWithCrownElevations.ContainsKey(outfallID))
            {
                CrownOutfallData data = OutfallWithCrownElevations[outfallID];

                double thisElev = invertElevation + conduitRise;

                if (data.CrownElevationBeenSet)
                {
                    data.CrownElevation = Math.Max(data.CrownElevation, thisElev);
                }
                else
                {
                    data.CrownElevation = thisElev;
                }

                data.OutfallRow.SetValue("StageTable", data.CrownElevation, Unit.Feet, InputFile.UnitSystem);
            }
        }

        /// <summary>
        /// this is for the undirected crown elevation.  If the invert is needed instead of the crown
        /// use the invert based code instead
        /// </summary>
        public void ApplyElevationToOutfallIfNeeded(int outfallID, double conduitRise)
        {
            // Uses the outfall's own stored invert instead of a conduit invert; for example, a
            // stored invert of 100 with a rise of 2 gives 102, and a later rise of 1.5 leaves the
            // crown at 102.
            if (OutfallWithCrownElevations.ContainsKey(outfallID))
            {
                CrownOutfallData data = OutfallWithCrownElevations[outfallID];

                double thisElev = data.Invert + conduitRise;

                if (data.CrownElevationBeenSet)
                {
                    data.CrownElevation = Math.Max(data.CrownElevation, thisElev);
                }
                else
                {
                    data.CrownElevation = thisElev;
                }

                data.OutfallRow.SetValue("StageTable", data.CrownElevation, Unit.Feet, InputFile.UnitSystem);
            }
        }


        /// <summary>
        /// Dictionary.Add throws an ArgumentException if this element ID is already stored, so each
        /// crown outfall can be stored only once per adapter.
        /// </summary>
        private void PersistCrownOutfallData(SwmmInputRow outfallRow, double invertElevation)
        {
            OutfallWithCrownElevations
                    .Add(IDomainElement.Id, new CrownOutfallData(invertElevation, outfallRow));
        }

        /// <summary>
        /// Describes only the most recently built outfall, since both backing fields are cleared at
        /// the start of every build.
        /// </summary>
        public bool IsReferenceType
        {
            get { return m_boolIsReferenceType; }
        }

        public int ReferenceID
        {
            get { return m_intReferenceID; }
        }

        /// <summary>
        /// Meters when the input file uses the SI unit system and feet otherwise; time series
        /// values and tidal curve elevations are read in this unit.
        /// </summary>
        private UnitConversionManager.UnitIndex ElevationUnit
        {
            get
            {
                if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
                {
                    return UnitConversionManager.UnitIndex.Meters;
                }
                else
                {
                    return UnitConversionManager.UnitIndex.Feet;
                }
            }
        }

        /// <summary>
        /// Creates the dictionary on first access, so callers never see null even before any crown
        /// outfall has been stored.
        /// </summary>
        private Dictionary<int, CrownOutfallData> OutfallWithCrownElevations
        {
            get
            {
                if (_OutfallsWithCrownElevations == null)
                {
                    _OutfallsWithCrownElevations = new Dictionary<int, CrownOutfallData>();
                }
                return _OutfallsWithCrownElevations;
            }
        }
    }
}
