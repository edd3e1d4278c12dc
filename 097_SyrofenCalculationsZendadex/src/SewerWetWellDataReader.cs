/*
 * Builds the engine's wet-well input from every wet well whose active-topology flag is true. Each
 * one becomes a free-outfall boundary node, with its tank base as invert and its ground elevation
 * as outfall level, plus a loading node that carries its known flow in cfs. Load reads the
 * run-time option first and fills both node lists in one pass over the selected IDs. It then hands
 * the loading nodes to the dry- and wet-weather routines and returns both lists in one dictionary.
 * The elevation, level and operating-range properties each read their field once, for all
 * elements, and cache the result in this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Zendadex.Library;
using Syrofen.Calculations.Support;
// The engine's "TimeAnalysisType" option holds a GVFPressureCalculationType (139); its extended-period
// (dry- and wet-weather) value is GVFAndHH, the type 1 the manhole reader reads the run times for.
using UnsteadyFlowAnalysisOptionsEnum = Syrofen.Domain.StormSewer.GVFPressureCalculationType;

namespace Syrofen.Calculations.Zendadex
{
    /// <summary>
    /// Reads wet wells for the sewer engine; the base class receives the wet-well element manager
    /// id, and every map handed out here is keyed by element ID.
    /// </summary>
    public class SewerWetWellDataReader : GravityNodeDataReaderBase
    {
        /// <summary>
        /// Lazily filled caches: each stays null until its property is first read, then holds
        /// values for all elements of its field, in feet except the operating-range map.
        /// </summary>
        private Syrofen.Support.Support.IHmIDToDoubleDictionary m_physicalNodeInvertElevMap;
        private Syrofen.Support.Support.IHmIDToDoubleDictionary m_physicalNodeGroundElevMap;
        private Syrofen.Support.Support.IHmIDToDoubleDictionary m_wetWellMinimumElevationMap;
        private Syrofen.Support.Support.IHmIDToDoubleDictionary m_wetWellMinimumLevelMap;
        private Syrofen.Support.Support.IHmIDToObjectDictionary m_wetWellOperatingRangeTypeMap;
        /// <summary>
        /// Name of the calculation-options engine that Load queries for TimeAnalysisType; nothing
        /// else here uses it.
        /// </summary>
        private string _CalcOptionEngineName;

        public SewerWetWellDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput,
            string calcOptionEngineName)
            : base(engineDataReader, engineInput, (int) DomainElementType.WetWellElementManager)
        {
            _CalcOptionEngineName = calcOptionEngineName;
        }

        /// <summary>
        /// Builds both node lists for the active wet wells and returns them keyed by the wet-well
        /// manager id and by 100; isValidating is only passed on to the load routines.
        /// </summary>
        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            IDomainElementManager wetWellManager =
                EngineInput.DomainDataSet.DomainElementManager((int) DomainElementType.WetWellElementManager);

            IField wetWellLabelField = wetWellManager.ModelingElementField("Label");
            IField wetWellHmiisactivetopologyisactiveField = wetWellManager.DomainElementField("HMIActiveTopologyIsActive",
                "HMIActiveTopology");
            // Only wet wells whose HMIActiveTopologyIsActive value equals true are selected; the
            // sort collection is empty, so both output lists follow whatever order
            // SelectElementIDs returns.
            FilterContextCollection wetWellActiveTopologyFilter = new FilterContextCollection();
            wetWellActiveTopologyFilter.Add(wetWellHmiisactivetopologyisactiveField, ComparisonOperator.EqualTo, true);
            HmIDCollection wetWellHmiIDs = (HmIDCollection) wetWellManager.SelectElementIDs(
                new SortContextCollection(), wetWellActiveTopologyFilter);
            // The boundary-node list is filled in the loop below; both lists are sized to the
            // selected ID count.
            IList sewerNodeList = new ArrayList(wetWellHmiIDs.Count);
            IList sewerNodeListWetWells = new ArrayList(wetWellHmiIDs.Count);


            IField wetWellInflowCountField = wetWellManager.DomainElementField("InflowListCount", "InfiltrationAndInflow");
            IField wetWellSanitaryCountField = wetWellManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");
            IHmIDToObjectDictionary labelMap = (IHmIDToObjectDictionary) wetWellLabelField.GetValues(wetWellHmiIDs);
            
            UnsteadyFlowAnalysisOptionsEnum calcOptionUnsteadyFlowAnalysisOptions = (UnsteadyFlowAnalysisOptionsEnum)EngineInput.GetCalculationOptionsValue(_CalcOptionEngineName, "TimeAnalysisType");

            // Defaults of 24 for both run times and 0.05 for the step stay in force unless the
            // option is GVFAndHH; in that case GetStartingTimeAndIncrement receives them by ref
            // and may replace them before the load routines read them.
            double totalRunTime = 24;
            double wwaTotalRunTime = 24;
            double timeStep = 0.05;

            if (calcOptionUnsteadyFlowAnalysisOptions == UnsteadyFlowAnalysisOptionsEnum.GVFAndHH)
            {
                InflowSanitaryLoadsLibrary.GetStartingTimeAndIncrement(EngineInput, ref totalRunTime, ref wwaTotalRunTime, ref timeStep);
            }

            try
            {
                // Tank base elevation is read in feet for the selected IDs only and becomes each
                // boundary node's invert.
                IField physicalTankBaseElevationField = EngineInput.DomainDataSet.FieldManager.DomainElementField("Physical_TankBaseElevation",
                                                                                                                  "Physical",
                                                                                                                  "WetWell");
                ((IUnitizedField)physicalTankBaseElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IHmIDToDoubleDictionary tankBaseElevationMap = (IHmIDToDoubleDictionary)physicalTankBaseElevationField.GetValues(wetWellHmiIDs);

                EngineLoadStepStartedEventArgs e = new EngineLoadStepStartedEventArgs();
                e.Description = TextManager.Current["SWRLoadingWetWells"];
                ((SewerEngineDataLoader)EngineDataReader).UpdateLoadStatus(e);

                // The loading-node list is created again here, sized to the selected count;
                // mapSewerNode gives the load routines ID-based access to the same node objects.
                sewerNodeListWetWells = new ArrayList(wetWellHmiIDs.Count);
                IDictionary<int, GVFSewerNode> mapSewerNode = new Dictionary<int, GVFSewerNode>(wetWellHmiIDs.Count);

                // Known flow is read in cfs from the element manager held by the base class, for
                // the selected IDs only.
                IUnitizedField unitizedKnownFlow = (ModelingElementManager as IDomainElementManager).DomainElementField("SystemFlows_KnownFlow", "SystemFlows") as IUnitizedField;

                unitizedKnownFlow.WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;
                IHmIDToDoubleDictionary knownFlowMap = (IHmIDToDoubleDictionary)unitizedKnownFlow.GetValues(wetWellHmiIDs);

                for (int i = 0; i < wetWellHmiIDs.Count; i++)
                {
                    int wetWellID = wetWellHmiIDs[i];

                    ((ISewerEngineDataLoader)EngineDataReader).Progress = MathLibrary.ComputePercentage(i, wetWellHmiIDs.Count);
                    // Progress, the step check and the cancel test run once per wet well. A cancel
                    // throws out of the loop; the finally still disposes the ID collection, but no
                    // result dictionary is returned.
                    EngineDataReader.CheckEngineLoadingStep();

                    if (EngineDataReader.CancelledByUser)
                        throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
                    /*                                Boundary Node Object                                         */
                    GVFBoundary boundaryNode = new GVFBoundary();
                    boundaryNode.HmiID = wetWellHmiIDs[i];
                    boundaryNode.Label = (string)labelMap[wetWellHmiIDs[i]];
                    ReadCoordinates(boundaryNode);
                    // Each wet well is a free outfall. Invert comes from the tank base, while
                    // ground and outfall elevation both come from the cached ground-elevation map,
                    // which holds values for all elements rather than just the selected ones.
                    boundaryNode.aBoundaryType = BoundaryConditionTypeEnum.FreeOutfallType;
                    boundaryNode.Invert = tankBaseElevationMap[wetWellHmiIDs[i]];
                    boundaryNode.GroundElevation = this.PhysicalNodeGroundElevationMap[wetWellID];
                    boundaryNode.OutfallElevation = this.PhysicalNodeGroundElevationMap[wetWellID];
                    // Both local design constraints are switched off for this boundary node.
                    NodeLocalConstraint nodeConstraint = new NodeLocalConstraint();
                    nodeConstraint.LocalConduitMatchingConstraints = false;
                    nodeConstraint.DesignStructureElevation = false;
                    boundaryNode.NodeConstraint = nodeConstraint;

                    sewerNodeList.Add(boundaryNode);

                    /*********************************** WetWell Object for EngineUnit *****************************/
                    GVFSewerNode sewerBoundary = new GVFSewerNode();
                    sewerBoundary.HmiID = boundaryNode.HmiID;
                    sewerBoundary.Label = boundaryNode.Label;
                    sewerBoundary.UnitLoadCount = new ArrayList();
                    sewerBoundary.UnitLoadID = new ArrayList();
                    sewerBoundary.UnitLoadPatternID = new ArrayList();
                    sewerBoundary.PatternLoadPatternID = new ArrayList();
                    sewerBoundary.PatternLoadBaseFlow = new ArrayList();
                    sewerBoundary.KnownFlow = knownFlowMap[wetWellHmiIDs[i]];
                    sewerNodeListWetWells.Add(sewerBoundary);
                    // Dictionary.Add throws ArgumentException if an ID repeats, so each selected
                    // ID must be distinct.
                    mapSewerNode.Add(wetWellID, sewerBoundary);
                }

                // Dry-weather loading runs before wet-weather loading; both receive the same node
                // list, ID map, step, run times and validation flag.
                InflowSanitaryLoadsLibrary.LoadDryWeatherData(sewerNodeListWetWells, mapSewerNode, ModelingElementManager as IDomainElementManager, timeStep, wwaTotalRunTime, totalRunTime, isValidating, 
                                               EngineInput, EngineDataReader);

                InflowSanitaryLoadsLibrary.LoadWetWeatherData(sewerNodeListWetWells, mapSewerNode, ModelingElementManager as IDomainElementManager, timeStep, wwaTotalRunTime, totalRunTime,
                                               isValidating, EngineInput, EngineDataReader); ;
            }
            finally
            {
                // Runs whether or not loading succeeds and releases the selected ID collection;
                // the node lists built from it stay in use.
                DisposeLibrary.SafeDispose(ref wetWellHmiIDs);
            }
            // Example: three active wet wells give three boundary nodes under the wet-well manager
            // key and three loading nodes under key 100, in matching order.
            IHmIDToObjectDictionary objectMap = new HmIDToObjectHashtable();
            objectMap.Add((int) DomainElementType.WetWellElementManager, sewerNodeList);
            // Key 100 holds the sewer loading nodes, as the loader reads them.
            objectMap.Add(100, sewerNodeListWetWells);
            return objectMap;
        }

        /// <summary>
        /// Overrides the base invert map with tank base elevation in feet, read once for all
        /// elements of the physical alternative and reused after that.
        /// </summary>
        public override IHmIDToDoubleDictionary PhysicalNodeInvertElevationMap
        {
            get
            {
                if (m_physicalNodeInvertElevMap == null)
                {
                    IField tankBaseElev = GetAlternativeField("Physical_TankBaseElevation", AlternativeType.PhysicalAlternative, ElementTypeId);
                    ((IUnitizedField)tankBaseElev).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    m_physicalNodeInvertElevMap = (IHmIDToDoubleDictionary)tankBaseElev.GetValues();
                }
                return m_physicalNodeInvertElevMap;
            }
        }

        /// <summary>
        /// Tank minimum elevation in feet, fetched for all elements on first access and cached.
        /// </summary>
        public IHmIDToDoubleDictionary WetWellMinimumElevationMap
        {
            get
            {
                if (m_wetWellMinimumElevationMap == null)
                {
                    IField tankMinElev = GetAlternativeField("Physical_TankMinimumElevation", AlternativeType.PhysicalAlternative, ElementTypeId);
                    ((IUnitizedField)tankMinElev).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    m_wetWellMinimumElevationMap = (IHmIDToDoubleDictionary)tankMinElev.GetValues();
                }
                return m_wetWellMinimumElevationMap;
            }
        }

        /// <summary>
        /// Tank minimum level in feet, fetched for all elements on first access and cached.
        /// </summary>
        public IHmIDToDoubleDictionary WetWellMinimumLevelMap
        {
            get
            {
                if (m_wetWellMinimumLevelMap == null)
                {
                    IField oField = GetAlternativeField("Physical_TankMinimumLevel", AlternativeType.PhysicalAlternative, ElementTypeId);
                    ((IUnitizedField)oField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    m_wetWellMinimumLevelMap = (IHmIDToDoubleDictionary)oField.GetValues();
                }
                return m_wetWellMinimumLevelMap;
            }
        }

        /// <summary>
        /// Operating-range type values are kept as objects, and no working unit is set on this
        /// field.
        /// </summary>
        public IHmIDToObjectDictionary WetWellOperatingRangeTypeMap
        {
            get
            {
                if (m_wetWellOperatingRangeTypeMap == null)
                {
                    IField oField = GetAlternativeField("OperatingRangeType", AlternativeType.PhysicalAlternative, ElementTypeId);
                    m_wetWellOperatingRangeTypeMap = (IHmIDToObjectDictionary)oField.GetValues();
                }
                return m_wetWellOperatingRangeTypeMap;
            }
        }

        /// <summary>
        /// Load reads this map for ground and outfall elevation; the first call fetches the field
        /// for all elements in feet, and later calls return the cached map.
        /// </summary>
        public IHmIDToDoubleDictionary PhysicalNodeGroundElevationMap
        {
            get
            {
                if (m_physicalNodeGroundElevMap == null)
                {
                    IField groundElev = GetAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, ElementTypeId);
                    ((IUnitizedField)groundElev).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    m_physicalNodeGroundElevMap = (IHmIDToDoubleDictionary)groundElev.GetValues();
                }
                return m_physicalNodeGroundElevMap;
            }
        }

        protected override void ReadRimElevationsAndSetRimToGroundData()
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Sets HasPumpedFlow when any link entering the node has type SewerLinkPumpedFlow, and
        /// stops at the first such link. The flag is never cleared, so a node already flagged stays
        /// flagged and the loop breaks after its first link; a node with no incoming links is left
        /// unchanged.
        /// </summary>
        private void CheckForPumpedFlows(GVFSewerNode sewerNode)
        {
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch)EngineInput.DomainDataSet;

            HmIDCollection inLinkIds = dataSetSearch.GetIncomingLinkIDsToNode(sewerNode.HmiID);

            for (int i = 0; i < inLinkIds.Count; i++)
            {
                DomainElementType type = (DomainElementType)EngineInput.DomainDataSet.DomainElementTypeID(inLinkIds[i]);

                if (type == DomainElementType.SewerLinkPumpedFlow)
                {
                    sewerNode.HasPumpedFlow = true;
                }

                if (sewerNode.HasPumpedFlow)
                {
                    break;
                }
            }
        }
    }
}
