/*
 * Finds, for each selected conduit, the storm scenario that governs it, and reports how close its
 * hydraulic grade comes to the conduit soffit and to the ground at both ends. Analyze first calls
 * OpenOutputFiles, which opens each scenario's results once and gathers flows, RENDATIA series,
 * soffits, inverts, ground elevations and activity flags into one
 * CriticalStormAnalysisResultsCache. For each conduit it then calls AnalyzeScenarios, which scans
 * the scenarios, keeps the one with the largest flow measure and rates both ends through
 * GetRENDATIAStatus. AssignNodeCriticalScenario then copies the chosen scenario's values into a
 * CriticalSummaryElement. The cache and the shared ProgressIndicator connect these steps, so the
 * cache must exist before either per-conduit step runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
    /// <summary>
    /// Conduit-level critical storm analyzer. It overrides the base class hooks so that each
    /// summary row is created for a conduit ID and carries that conduit's start node as its node.
    /// </summary>
    public class CriticalStormConduitAnalyzer : CriticalStormAnalyzer
    {
        /// <summary>
        /// Numeric type IDs passed to FieldManager.AlternativeField and DomainElementField. The
        /// first four go in the alternative-type position and the rest in the element-type
        /// position, so changing a value points a lookup at a different field.
        /// </summary>
        private const int NetworkTopologyAlternativeTypeID = 2;
        private const int ActiveTopologyAlternativeTypeID = 3;
        private const int PhysicalAlternativeTypeID = 4;
        private const int DesignAlternativeTypeID = 41;
        private const int ChannelElementTypeID = 5;
        private const int ConduitElementTypeID = 21;
        private const int JunctionElementTypeID = 100;
        private const int NetworkElementTypeID = 203;
        private const int PipeNodeElementTypeID = 204;

        /// <summary>
        /// Passes every dependency to the base class unchanged. Apart from the constants above,
        /// this class holds no state of its own.
        /// </summary>
        public CriticalStormConduitAnalyzer(IDomainDataSet domainDataSet, object ownerWindow,
            IProgressIndicator progressIndicator, NumericPresentationManager npm,
            HmiProductBeta product, CriticalStormSummaryOptionsElement options)
            : base(domainDataSet, ownerWindow, progressIndicator, npm, product, options)
        { }

        /// <summary>
        /// Returns a manager holding one summary element per conduit reached before any cancel. The
        /// rows already added are still returned after a cancel. Each conduit is analyzed against
        /// its own scenario list from the cache when one exists, and otherwise against every
        /// scenario passed in. The nodeIDs argument plays no part in the loop.
        /// </summary>
        public override CriticalSummaryElementManager Analyze(int[] scenarioIDs, int[] conduitIDs, int[] nodeIDs)
        {
            // A copy is kept because scenarioIDs is reassigned for each conduit. Any conduit
            // without its own critical list must fall back to the full set the caller gave, not to
            // the previous conduit's list.
            int[] originalScenarioIDs = (int[])scenarioIDs.Clone();
            // The manager is created with the RENDATIA and flow analysis types taken from Options.
            // Each Add call below passes a conduit ID and returns the new row to fill.
            CriticalSummaryElementManager linkManager = new CriticalSummaryElementManager(Options.RENDATIAAnalysisType, Options.FlowAnalysisType);

            // Labels for all modeling elements are read once into a dictionary. The loop can then
            // look up conduit and node labels by ID without another field read per element.
            IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
            IHmIDToObjectDictionary labelMap = (IHmIDToObjectDictionary)labelField.GetValues();

            // Every scenario's output is read here in one pass, for the full scenario list and all
            // requested conduits. The loop below only reads from this cache and from the
            // per-scenario analysis.
            CriticalStormAnalysisResultsCache resultsCache = OpenOutputFiles(scenarioIDs, new HmIDCollection(conduitIDs));

            for (int x = 0; x < conduitIDs.Length; x++)
            {
                // Checking before any work on the next conduit means a cancel leaves no row
                // half-filled for that conduit.
                if (ProgressIndicator.IsAborted) //check cancel status
                {
                    break;
                }

                int queryLinkID = conduitIDs[x];
                string queryLabel = (string)labelMap[queryLinkID];
                // The element type ID is first mapped to a standard type name, and that name is
                // then used as a TextManager key to get display text.
                string pipeElementType = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(queryLinkID))];

                // The row reports the conduit's start node, taken from the topology values the
                // cache holds, together with that node's label and its translated element type.
                int queryNodeID = (int)resultsCache.StartNodeIDs[queryLinkID];
                string nodeLabel = (string)labelMap[queryNodeID];
                string nodeElementType = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(queryNodeID))];
                
                // The row is added and its identity fields are set before any analysis. A conduit
                // for which no scenario qualifies therefore still appears in the result, with its
                // labels and a status.
                CriticalSummaryElement linkSummary = (CriticalSummaryElement)linkManager.Add(new object[] { queryLinkID });
                linkSummary.PipeID = queryLinkID;
                linkSummary.PipeLabel = queryLabel;
                linkSummary.NodeID = queryNodeID;
                linkSummary.NodeLabel = nodeLabel;
                linkSummary.NodeElementTypeLabel = nodeElementType;

                // Each conduit becomes one progress task. The BeginTask call below sets that
                // task's step count to the number of scenarios about to be scanned.
                ProgressIndicator.AddTask(TextManager.Current["CriticalStorm_AnalyzingStorm", queryLabel]);
                ProgressIndicator.IncrementTask();

                // when the user chooses minimum criteria -- ignore storm events that don't meet this criteria
                if (resultsCache != null && resultsCache.CriticalScenarioIDs.ContainsKey(queryLinkID) && resultsCache.CriticalScenarioIDs[queryLinkID].Count > 0)
                {
                    // Example: if the cache lists scenarios 12 and 17 for this conduit, only those
                    // two are scanned, however many scenarios the caller passed.
                    scenarioIDs = resultsCache.CriticalScenarioIDs[queryLinkID].ToArray();
                }
                else
                {
                    scenarioIDs = originalScenarioIDs;
                }

                ProgressIndicator.BeginTask(scenarioIDs.Length);

                // Scans the chosen scenarios for this conduit and returns the critical scenario,
                // its status and the grade and elevation values that AssignNodeCriticalScenario
                // needs.
                CriticalStormAnalysisNodeResults csaNodeResults = AnalyzeScenarios(queryLinkID, scenarioIDs, resultsCache);

                // A critical scenario ID of 0 means that no scanned scenario had results, an
                // active conduit and all the cached series. The row then gets only the status text
                // and colour for the status the results object holds, and no flow or grade values.
                if (csaNodeResults.CriticalScenarioID == 0)
                {
                    linkSummary.Status = StatusTextMap[csaNodeResults.CriticalNodeStatus];
                    linkSummary.StatusColor = StatusColorMap[csaNodeResults.CriticalNodeStatus];
                }
                else
                {
                    // A cancel during the scenario scan leaves a partial result. The loop stops
                    // here, so that result is never written into the row.
                    if (ProgressIndicator.IsAborted) //check cancel status
                    {
                        break;
                    }

                    AssignNodeCriticalScenario(queryLinkID, resultsCache, linkSummary, csaNodeResults);

                    // Closes the progress task for this conduit. This is reached only after a
                    // critical scenario has been assigned.
                    ProgressIndicator.EndTask();

                    if (ProgressIndicator.IsAborted) //check cancel status
                    {
                        break;
                    }
                }
            }

            // Done runs once after the loop, including after a cancel, because each break above
            // only leaves the loop and never the method.
            ProgressIndicator.Done();

            return linkManager;
        }

        /// <summary>
        /// Supplies the time-varying flow field used for graphs. This analyzer has no matching
        /// non-time-varying maximum field, so that out value is set to null.
        /// </summary>
        protected override void GetGraphResultFields(out IResultNonTimeVariantField maxFlowTotalInField, 
                                                     out IResultTimeVariantField flowTotalInField)
        {
            flowTotalInField = DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow",
                                  "IxsalioProductEngine",
                                  "BasicFlowResults") as IResultTimeVariantField;
            maxFlowTotalInField = null;
        }

        /// <summary>
        /// OpenOutputFiles uses the mean when this returns true and the median otherwise. It calls
        /// this only for flow types other than MaxFlow.
        /// </summary>
        protected override bool IsMeanAnalysis()
        {
            return Options.FlowAnalysisType == FlowAnalysisType.MeanFlow;
        }

        /// <summary>
        /// True only for MedianFlow. MaxFlow and MeanFlow both give false.
        /// </summary>
        protected override bool IsMedianAnalysis()
        {
            return Options.FlowAnalysisType == FlowAnalysisType.MedianFlow;
        }

        /// <summary>
        /// Reads everything the later steps need from each scenario that has results and returns it
        /// as one cache. Maps keyed by scenario ID hold results. Maps keyed by a physical or
        /// active-topology alternative ID hold input data and are filled once per alternative, so
        /// scenarios that share an alternative reuse the first read. Scenarios without results add
        /// nothing to the maps built here. For mean or median flow analyses, a final pass then
        /// picks one critical scenario per conduit for each scenario group in Options.
        /// </summary>
        protected override CriticalStormAnalysisResultsCache OpenOutputFiles(int[] scenarioIDs, HmIDCollection linkIDs)
        {
            // Each outer map is created with room for one entry per scenario. The inner maps are
            // created later, when a scenario or an alternative is first seen in the loop.
            IDictionary<int, double[]> timeStepsInSeconds = DictionaryLibrary.NewDictionary<int, double[]>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxHydraulicGradeMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxNodeFloodOutDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> minNodeFloodOutDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maximumOverflowDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maximumFlowMean = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maximumFlowCriticalScenario = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> rimElevationMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> freeboardMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            // Keyed by active-topology alternative ID. Each value holds the activity flags of
            // network elements, and AddLinkIsActive later merges in the conduit flags.
            IDictionary<int, IHmIDToObjectDictionary> activeTopologyMap = DictionaryLibrary.NewDictionary<int, IHmIDToObjectDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxLinkFlowDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxNodeDepthMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxNodeInflowMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            // These three maps go scenario ID, then conduit ID, then a full time series. The other
            // result maps hold one value per conduit.
            IDictionary<int, IDictionary<int, double[]>> pipeFlowDictionary = DictionaryLibrary.NewDictionary<int, IDictionary<int, double[]>>(scenarioIDs.Length);
            IDictionary<int, IDictionary<int, double[]>> pipeRENDATIAInDictionary = DictionaryLibrary.NewDictionary<int, IDictionary<int, double[]>>(scenarioIDs.Length);
            IDictionary<int, IDictionary<int, double[]>> pipeRENDATIAOutDictionary = DictionaryLibrary.NewDictionary<int, IDictionary<int, double[]>>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxPipeVelocityDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> maxPipeFlowDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> fullFlowCapacityDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> pipeSoffitDictionary = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> totalOutflowMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, string> eventLabelMap = DictionaryLibrary.NewDictionary<int, string>(scenarioIDs.Length);
            // Start inverts, stop inverts and display element types are keyed by physical
            // alternative ID, and the conduit rise is keyed by scenario ID.
            IDictionary<int, IHmIDToDoubleDictionary> conduitStartInvert = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> conduitStopInvert = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> nodeGroundElevationMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToObjectDictionary> conduitElementType = DictionaryLibrary.NewDictionary<int, IHmIDToObjectDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> conduitRise = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> startGroundElevationTable = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
            IDictionary<int, IHmIDToDoubleDictionary> stopGroundElevationTable = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);

            IField scenarioLabelField = DomainDataSet.ScenarioManager.ModelingElementField("Label");

            IResultTimeVariantField fieldRENDATIAOut = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut",
                "IxsalioProductEngine",
                "BoundingHydraulicGradeResults") as IResultTimeVariantField;
            // Elevations are read in feet and flows in cubic feet per second, so comparisons
            // between RENDATIA, soffit and ground use one unit. Velocity is read in kilometres per
            // hour.
            ((IUnitizedField)fieldRENDATIAOut).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // This basic grade field is used only for channel start nodes. Junctions and outfalls
            // use the bounding outgoing grade field declared above.
            IResultTimeVariantField fieldBasicRENDATIA = DomainDataSet.FieldManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade",
                                                    "IxsalioProductEngine",
                                                    "BasicHydraulicGradeResults") as IResultTimeVariantField;
            ((IUnitizedField)fieldBasicRENDATIA).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Rim elevation of junctions in the Physical alternative, in feet. The next field
            // reads the same field name for channel elements, and both feed one rim map.
            IAlternativeField alternativeRimElevationPhysical = DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation",
                                                                PhysicalAlternativeTypeID,
                                                                JunctionElementTypeID, 0) as IAlternativeField;
            ((IUnitizedField)alternativeRimElevationPhysical).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IAlternativeField alternativeChannelRimElevationPhysical = DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation",
                                                                       PhysicalAlternativeTypeID,
                                                                       ChannelElementTypeID, 0) as IAlternativeField;

            // Required freeboard comes from the Design alternative of junctions. Channels get no
            // value from this field.
            IAlternativeField alternativeFreeboardConduit = DomainDataSet.FieldManager.AlternativeField("Design_RequiredFreeboard",
                                                            DesignAlternativeTypeID,
                                                            JunctionElementTypeID, 0) as IAlternativeField;
            ((IUnitizedField)alternativeFreeboardConduit).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Active-topology flags are read through two fields, one for network elements and one
            // for conduits. Both are pointed at the same alternative for each scenario.
            IAlternativeField alternativeIsNetworkElementActive = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
                ActiveTopologyAlternativeTypeID, NetworkElementTypeID, 0) as IAlternativeField;

            IAlternativeField alternativeIsConduitActive = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
                ActiveTopologyAlternativeTypeID, ConduitElementTypeID, 0) as IAlternativeField;

            IResultNonTimeVariantField fieldMaximumOverflow = DomainDataSet.FieldManager.ResultField("OverflowStatistics_MaximumOverflow",
                                                              "IxsalioProductEngine",
                                                              "OverflowStatistics") as IResultNonTimeVariantField;
            ((IUnitizedField)fieldMaximumOverflow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            IResultTimeVariantField fieldLostFlowResults = DomainDataSet.FieldManager.ResultField("LostFlowResults_ResultLostFlow",
                                                           "IxsalioProductEngine",
                                                           "LostFlowResults") as IResultTimeVariantField;

            IResultNonTimeVariantField fieldMaxOverflow = DomainDataSet.FieldManager.ResultField("OverflowStatistics_MaximumOverflow",
                                                          "IxsalioProductEngine",
                                                          "OverflowStatistics") as IResultNonTimeVariantField;

            // Peak total outflow is taken from this time series for every start node, and stored
            // in the outflow map.
            IResultTimeVariantField fieldFlowOut = DomainDataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut",
                                                   "IxsalioProductEngine",
                                                   "FlowOutResults") as IResultTimeVariantField;
            ((IUnitizedField)fieldFlowOut).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // The conduit flow series. Its non-empty series are kept per conduit, and their maxima
            // give the peak flow used to rank scenarios.
            IResultTimeVariantField fieldFlow = DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow",
                                                "IxsalioProductEngine",
                                                "BasicFlowResults") as IResultTimeVariantField;
            ((IUnitizedField)fieldFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // The In and Out bounding grade series are stored per conduit. AnalyzeScenarios pairs
            // the peak In grade with the start soffit and the peak Out grade with the stop soffit.
            IResultTimeVariantField fieldRENDATIAInOut = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn",
                "IxsalioProductEngine",
                "BoundingHydraulicGradeResults") as IResultTimeVariantField;
            ((IUnitizedField)fieldRENDATIAInOut).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IResultTimeVariantField fieldBoundingRENDATIA = DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut",
                "IxsalioProductEngine",
                "BoundingHydraulicGradeResults") as IResultTimeVariantField;
            ((IUnitizedField)fieldBoundingRENDATIA).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Maximum velocity is read in kilometres per hour, unlike the elevations in feet and
            // the flows in cubic feet per second.
            IResultNonTimeVariantField fieldMaxVelocity = DomainDataSet.FieldManager.ResultField("VelocityStatistics_MaxVelocity",
                                                          "IxsalioProductEngine",
                                                          "VelocityStatistics") as IResultNonTimeVariantField;
            ((IUnitizedField)fieldMaxVelocity).WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityKilometersPerHour;

            // Full-flow capacity comes from the gravity-derived engine rather than the main
            // engine. AssignNodeCriticalScenario reads this field again to divide peak flow by
            // capacity.
            IResultNonTimeVariantField fieldFullFlowCapacity = DomainDataSet.FieldManager.ResultField("GravityDerivedCapacityResults_FullFlowCapacity",
                                                               "GravityDerivedEngine",
                                                               "GravityDerivedCapacityResults") as IResultNonTimeVariantField;
            ((IUnitizedField)fieldFullFlowCapacity).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // This calculated inflow statistic is read only for channel start nodes. Junction and
            // outfall start nodes take the peak of the total flow-in series instead.
            IResultNonTimeVariantField fieldCalculatedInflow = DomainDataSet.FieldManager.ResultField("StandardNodeStatistics_MaxCalcedInflow",
                                                               "IxsalioProductEngine",
                                                               "StandardNodeStatistics") as IResultNonTimeVariantField;
            ((IUnitizedField)fieldCalculatedInflow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            IResultTimeVariantField fieldFlowIn = DomainDataSet.FieldManager.ResultField("FlowInResults_TotalFlowIn",
                                                  "IxsalioProductEngine",
                                                  "FlowInResults") as IResultTimeVariantField;
            ((IUnitizedField)fieldFlowIn).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // Physical conduit inputs: both inverts, the shape and the culvert flag. Their
            // alternative is set inside the per-link loop, before each read.
            IAlternativeField upstreamInvert = DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert",
                                               "Physical", "Conduit", 0) as IAlternativeField;
            ((IUnitizedField)upstreamInvert).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IAlternativeField downstreamInvert = DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert",
                                                 "Physical", "Conduit", 0) as IAlternativeField;
            ((IUnitizedField)downstreamInvert).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IAlternativeField groundElevationPhysical = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation",
                                                        PhysicalAlternativeTypeID,
                                                        PipeNodeElementTypeID, 0) as IAlternativeField;
            ((IUnitizedField)groundElevationPhysical).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IAlternativeField conduitShapeAlternativeField = DomainDataSet.FieldManager.AlternativeField("ConduitShape",
                                                             "Physical", "Conduit", 0) as IAlternativeField;
            IAlternativeField iscastPhysicalConduitAlternativeField = DomainDataSet.FieldManager.AlternativeField("isCulvert",
                                                             "Physical", "Conduit", 0) as IAlternativeField;

            // The unified rise from derived physical link results is stored per scenario and
            // conduit, and it is reported on the summary row.
            IResultNonTimeVariantField fieldDerivedPhysicalLinkResults = DomainDataSet.FieldManager.ResultField(
                "DerivedPhysicalLinkResults_UnifiedRise",
                "GravityDerivedEngine", "DerivedPhysicalLinkResults") as IResultNonTimeVariantField;

            // The composite engine is asked for the active engine of each scenario, and that
            // engine's result connection is the one queried and opened.
            ICompositeNumericalEngine compositeNumericalEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine")
                                                                    as ICompositeNumericalEngine;

            // Ground elevation at the conduit's start and stop, read per scenario from
            // gravity-derived results. AnalyzeScenarios compares the RENDATIA against these
            // values.
            IResultNonTimeVariantField startGroundElevationResult = DomainDataSet.FieldManager.ResultField(
                 "GravityDerivedConduitResults_StartGroundElevation",
                 "GravityDerivedEngine", "GravityDerivedConduitResults") as IResultNonTimeVariantField;

            IResultNonTimeVariantField stopGroundElevationResult = DomainDataSet.FieldManager.ResultField(
                 "GravityDerivedConduitResults_StopGroundElevation",
                 "GravityDerivedEngine", "GravityDerivedConduitResults") as IResultNonTimeVariantField;

            // Start and stop node IDs are read once for all conduits from the network topology.
            // AnalyzeScenarios skips any conduit missing from either dictionary.
            IField startNodeIDField = DomainDataSet.FieldManager.DomainElementField(
                 "HMITopologyStartNodeID", 
                 NetworkTopologyAlternativeTypeID, ConduitElementTypeID);
            IHmIDToObjectDictionary startNodeIDDictionary = (IHmIDToObjectDictionary)startNodeIDField.GetValues();

            IField stopNodeIDField = DomainDataSet.FieldManager.DomainElementField(
                 "HMITopologyStopNodeID", 
                 NetworkTopologyAlternativeTypeID, ConduitElementTypeID);
            IHmIDToObjectDictionary stopNodeIDDictionary = (IHmIDToObjectDictionary)stopNodeIDField.GetValues();

            // Here conduitIDs collects junction and outfall start-node IDs, channelIDs collects
            // channel start nodes, and nodeIDs collects every start node. otherNodeIDs takes start
            // nodes of any other type. Stop nodes are not gathered for node results.
            HmIDCollection conduitIDs = new HmIDCollection(linkIDs.Count);
            HmIDCollection channelIDs = new HmIDCollection(linkIDs.Count);
            HmIDCollection nodeIDs = new HmIDCollection(linkIDs.Count);
            HmIDCollection otherNodeIDs = new HmIDCollection(linkIDs.Count);

            // A link with no start-node entry, or with a start-node ID of 0, adds nothing. For
            // example, a conduit that starts at a junction adds that junction to conduitIDs and to
            // nodeIDs.
            foreach (int queryID in linkIDs)
            {
                if (startNodeIDDictionary.Contains(queryID) && 
                    (int)startNodeIDDictionary[queryID] != 0)
                {
                    int startNodeID = (int)startNodeIDDictionary[queryID];
                    if (DomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.ChannelElementManager)
                    {
                        channelIDs.Add(startNodeID);
                    }
                    else if (DomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.JunctionNode ||
                        DomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.OutfallNode)
                    {
                        conduitIDs.Add(startNodeID);
                    }
                    else
                    {
                        otherNodeIDs.Add(startNodeID);
                    }

                    nodeIDs.Add(startNodeID);
                }
            }

            ProgressIndicator.AddTask(TextManager.Current["CriticalStorm_OpeningOutput"]);
            ProgressIndicator.IncrementTask();
            // One progress step per scenario, including scenarios that turn out to have no
            // results.
            ProgressIndicator.BeginTask(scenarioIDs.Length);

            for (int q = 0; q < scenarioIDs.Length; q++)
            {
                int scenarioID = scenarioIDs[q];

                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                INumericalEngine engine = compositeNumericalEngine.GetActiveNumericalEngine(scenarioID);

                // Scenarios without results are skipped entirely apart from their progress step,
                // so every map below lacks entries for them.
                if (engine.ResultDataConnection.HasResults(scenarioID))
                {
                    // The connection is opened only when it is not already active, and it is left
                    // open after this method returns.
                    if (!engine.ResultDataConnection.IsActive(scenarioID))
                    {
                        engine.ResultDataConnection.Open(scenarioID);
                    }

                    // The time steps are stored first. AssignNodeCriticalScenario later pairs them
                    // with a conduit's flow series to integrate discharge volume.
                    timeStepsInSeconds.Add(scenarioID, engine.ResultDataConnection.TimeStepsInSeconds(scenarioID));

                    int activeTopologyID = scenario.AlternativeID("HMIActiveTopology");
                    int physicalID = scenario.AlternativeID("Physical");
                    int designID = scenario.AlternativeID("Design");

                    // The alternative fields must point at this scenario's alternatives before any
                    // GetValues call below. Otherwise the values would come from whichever
                    // alternative the field last pointed at.
                    alternativeIsNetworkElementActive.ActiveAlternativeID = activeTopologyID;
                    alternativeIsConduitActive.ActiveAlternativeID = activeTopologyID;
                    alternativeRimElevationPhysical.ActiveAlternativeID = physicalID;
                    alternativeChannelRimElevationPhysical.ActiveAlternativeID = physicalID;
                    groundElevationPhysical.ActiveAlternativeID = physicalID;
                    alternativeFreeboardConduit.ActiveAlternativeID = designID;

                    // Cached per active-topology alternative, so later scenarios that use the same
                    // alternative reuse the flags read for the first.
                    if (!activeTopologyMap.ContainsKey(activeTopologyID))
                    {
                        activeTopologyMap.Add(activeTopologyID, (IHmIDToObjectDictionary)alternativeIsNetworkElementActive.GetValues());

                        IHmIDToObjectDictionary isConduitActiveMap = (IHmIDToObjectDictionary)alternativeIsConduitActive.GetValues(linkIDs);

                        AddLinkIsActive(activeTopologyMap, activeTopologyID, isConduitActiveMap);
                    }

                    if (!rimElevationMap.ContainsKey(physicalID))
                    {
                        // Rims of junction and outfall start nodes are read first, then the
                        // channel rims are added to the same map. The two reads cover nodes of
                        // different element types.
                        rimElevationMap.Add(physicalID, (IHmIDToDoubleDictionary)alternativeRimElevationPhysical.GetValues(conduitIDs));
                        IHmIDToDoubleDictionary map = (IHmIDToDoubleDictionary)alternativeChannelRimElevationPhysical.GetValues(channelIDs);

                        foreach (System.Collections.DictionaryEntry de in map)
                        {
                            rimElevationMap[physicalID].Add((int)de.Key, (double)de.Value);
                        }
                    }

                    if (!nodeGroundElevationMap.ContainsKey(physicalID))
                    {
                        IHmIDToDoubleDictionary nodeGroundElevations = (IHmIDToDoubleDictionary)groundElevationPhysical.GetValues(nodeIDs);
                        nodeGroundElevationMap.Add(physicalID, nodeGroundElevations);
                    }

                    if (!freeboardMap.ContainsKey(physicalID))
                    {
                        // Junction and outfall values come from the Design alternative but are
                        // stored under the physical alternative ID. Each channel start node gets a
                        // fixed 1.0 entry.
                        freeboardMap.Add(physicalID, (IHmIDToDoubleDictionary)alternativeFreeboardConduit.GetValues(conduitIDs));

                        foreach (int channelID in channelIDs)
                        {
                            freeboardMap[physicalID].Add(channelID, 1.0);
                        }
                    }

                    // Start and stop ground elevations are filled once per scenario for every link
                    // in linkIDs, not only for conduits.
                    if (!startGroundElevationTable.ContainsKey(scenarioID))
                    {
                        startGroundElevationTable.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                        stopGroundElevationTable.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));

                        foreach (int linkID in linkIDs)
                        {
                            double startElevation = (double)startGroundElevationResult.GetValue(linkID, scenarioID);
                            double stopElevation = (double)stopGroundElevationResult.GetValue(linkID, scenarioID);

                            startGroundElevationTable[scenarioID].Add(linkID, startElevation);
                            stopGroundElevationTable[scenarioID].Add(linkID, stopElevation);
                        }
                    }

                    // Holds peak inflow per start node. Junction and outfall nodes whose flow-in
                    // series is empty get no entry.
                    if (!maxNodeInflowMap.ContainsKey(scenarioID))
                    {
                        IHmIDToDoubleDictionary map = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count);
                        //add results for conduit start nodes
                        foreach (int queryID in conduitIDs)
                        {
                            // reject empty results from failed runs
                            double[] outflows = (double[])fieldFlowIn.GetValuesOverTime(queryID, scenarioID);
                            if (outflows.Length > 0)
                            {
                                double inflow = MathLibrary.Max(outflows);
                                map[queryID] = inflow;
                            }
                        }

                        // NOTE: temporary fix for the pressure engine when no new results generated for junctions
                        foreach (int queryID in channelIDs)
                        {
                            // A channel node gets NaN when the active engine's type name is
                            // "GVFPressureEngine", and the calculated inflow statistic otherwise.
                            // The NaN is stored, not skipped.
                            double inflow = double.NaN;

                            if (engine.NumericalEngineTypeName != "GVFPressureEngine")
                            {
                                inflow = (double)fieldCalculatedInflow.GetValue(queryID, scenarioID);
                            }
                            map[queryID] = inflow;
                        }

                        maxNodeInflowMap[scenarioID] = map;
                    }

                    // Peak total outflow for every start node. A node whose series is empty gets
                    // no entry.
                    if (!totalOutflowMap.ContainsKey(scenarioID))
                    {
                        IHmIDToDoubleDictionary map = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count);
                        foreach (int queryID in nodeIDs)
                        {
                            double[] outflows = (double[])fieldFlowOut.GetValuesOverTime(queryID, scenarioID);
                            if (outflows.Length > 0)
                            {
                                map[queryID] = MathLibrary.Max(outflows);
                            }
                        }
                        totalOutflowMap[scenarioID] = map;
                    }

                    // Per-conduit series and values are filled once per scenario. All the inner
                    // maps are created together so that later lookups by scenario ID find each of
                    // them.
                    if (!pipeFlowDictionary.ContainsKey(scenarioID))
                    {
                        pipeFlowDictionary.Add(scenarioID, DictionaryLibrary.NewDictionary<int, double[]>(linkIDs.Count));
                        pipeRENDATIAInDictionary.Add(scenarioID, DictionaryLibrary.NewDictionary<int, double[]>(linkIDs.Count));
                        pipeRENDATIAOutDictionary.Add(scenarioID, DictionaryLibrary.NewDictionary<int, double[]>(linkIDs.Count));

                        maxPipeVelocityDictionary.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                        maxPipeFlowDictionary.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                        fullFlowCapacityDictionary.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                        pipeSoffitDictionary.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                        conduitRise.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));

                        double[] timeStepsInSeconds1 = timeStepsInSeconds[scenarioID];

                        foreach (int queryID in linkIDs)
                        {
                            int linkID = queryID;
                            int elementType = DomainDataSet.DomainElementTypeID(linkID);

                            // Only links with a positive ID and the conduit element type are read.
                            // The ContainsKey guard keeps a conduit listed twice from being added
                            // twice.
                            if (linkID > 0 && elementType == (int)DomainElementType.ConduitElementManager && !pipeFlowDictionary[scenarioID].ContainsKey(linkID))
                            {
                                double[] flows = (double[])fieldFlow.GetValuesOverTime(linkID, scenarioID);
                                // Flows are stored only when the series is non-empty, but RENDATIA
                                // series are stored even when empty. Later code must length-check
                                // the RENDATIA arrays before taking a maximum.
                                if (flows.Length > 0)
                                {
                                    pipeFlowDictionary[scenarioID].Add(linkID, flows);
                                }

                                double[] inRENDATIA = (double[])fieldRENDATIAInOut.GetValuesOverTime(linkID, scenarioID);
                                pipeRENDATIAInDictionary[scenarioID].Add(linkID, inRENDATIA);
                                double[] outRENDATIA = (double[])fieldBoundingRENDATIA.GetValuesOverTime(linkID, scenarioID);
                                pipeRENDATIAOutDictionary[scenarioID].Add(linkID, outRENDATIA);

                                // Velocity and full-flow capacity are stored for every conduit
                                // read, whether or not its flow series is empty.
                                double maxVelocity = (double)fieldMaxVelocity.GetValue(linkID, scenarioID);
                                maxPipeVelocityDictionary[scenarioID].Add(linkID, maxVelocity);

                                // The peak is stored only for a non-empty series. A missing entry
                                // makes AnalyzeScenarios skip this conduit for this scenario.
                                if (flows.Length > 0)
                                {
                                    double maxFlow = MathLibrary.Max(flows);
                                    maxPipeFlowDictionary[scenarioID].Add(linkID, maxFlow);
                                }

                                double fullFlowCapacity = (double)fieldFullFlowCapacity.GetValue(linkID, scenarioID);
                                fullFlowCapacityDictionary[scenarioID].Add(linkID, fullFlowCapacity);

                                int startNodeID = (int)startNodeIDDictionary[queryID];
                                // The start-end soffit comes from the base class helper. It uses
                                // this scenario's physical alternative and the conduit's start
                                // node.
                                double soffit = GetSoffit(null, DomainDataSet,
                                    scenarioID, physicalID,
                                    linkID, elementType, startNodeID);
                                pipeSoffitDictionary[scenarioID].Add(linkID, soffit);

                                // The physical conduit fields are pointed at this scenario's
                                // physical alternative before the GetValue calls below read
                                // inverts, shape and culvert flag.
                                upstreamInvert.ActiveAlternativeID = physicalID;
                                downstreamInvert.ActiveAlternativeID = physicalID;
                                conduitShapeAlternativeField.ActiveAlternativeID = physicalID;
                                iscastPhysicalConduitAlternativeField.ActiveAlternativeID = physicalID;

                                // The inner maps are created the first time a physical alternative
                                // is met. A later scenario with the same alternative writes the
                                // same keys again.
                                if (!conduitStartInvert.ContainsKey(physicalID))
                                {
                                    conduitStartInvert.Add(physicalID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                                }
                                if (!conduitStopInvert.ContainsKey(physicalID))
                                {
                                    conduitStopInvert.Add(physicalID, DictionaryLibrary.NewHmIDToDoubleDictionary(linkIDs.Count));
                                }
                                if (!conduitElementType.ContainsKey(physicalID))
                                {
                                    conduitElementType.Add(physicalID, DictionaryLibrary.NewHmIDToObjectDictionary(linkIDs.Count));
                                }

                                conduitStartInvert[physicalID][linkID] = (double)upstreamInvert.GetValue(linkID);
                                conduitStopInvert[physicalID][linkID] = (double)downstreamInvert.GetValue(linkID);

                                conduitRise[scenarioID][linkID] = (double)fieldDerivedPhysicalLinkResults.GetValue(linkID, scenarioID);
                                ConduitShapeEnum conduitShape = (ConduitShapeEnum)conduitShapeAlternativeField.GetValue(linkID);
                                bool isCulvert = (bool)iscastPhysicalConduitAlternativeField.GetValue(linkID);
                                // Example: a circular or box conduit flagged as a culvert gets the
                                // culvert text, and the same shape without the flag gets closed
                                // section. An irregular shape gets open channel, and the listed
                                // channel shapes get channel. Any other shape falls back to closed
                                // section.
                                switch (conduitShape)
                                {
                                    case ConduitShapeEnum.CircularConduitType:
                                    case ConduitShapeEnum.BoxConduitType:

                                        if (isCulvert)
                                        {
                                            conduitElementType[physicalID][linkID] = TextManager.Current["CondutElementType_Culvert"];
                                        }
                                        else
                                        {
                                            conduitElementType[physicalID][linkID] = TextManager.Current["ConduitElementType_ClosedSection"];
                                        }

                                        break;
                                    case ConduitShapeEnum.Irregular:
                                        conduitElementType[physicalID][linkID] = TextManager.Current["ConduitElementType_OpenChannel"];
                                        break;
                                    case ConduitShapeEnum.TrapezoidalConduitType:
                                    case ConduitShapeEnum.TriangularChannelType:
                                    case ConduitShapeEnum.RectangularChannelType:
                                    case ConduitShapeEnum.ParabolicChannelType:
                                    case ConduitShapeEnum.PowerChannelType:
                                    case ConduitShapeEnum.RectTriangleChannelType:
                                    case ConduitShapeEnum.RectRoundChannelType:
                                        conduitElementType[physicalID][linkID] = TextManager.Current["ConduitElementType_Channel"];
                                        break;
                                    default:
                                        conduitElementType[physicalID][linkID] = TextManager.Current["ConduitElementType_ClosedSection"];
                                        break;
                                }
                            }
                        } // foreach( int queryID in linkIDs )
                    }

                    // Peak RENDATIA comes from the bounding outgoing RENDATIA at junctions and outfalls and
                    // from the basic RENDATIA at channels. Empty series from failed runs leave the node
                    // out of the map.
                    if (!maxHydraulicGradeMap.ContainsKey(scenarioID))
                    {
                        // Junction and outfall start nodes use the bounding outgoing grade, and
                        // channel start nodes use the basic grade. Both are stored in one map per
                        // scenario.
                        IHmIDToDoubleDictionary map = DictionaryLibrary.NewHmIDToDoubleDictionary(conduitIDs.Count);

                        foreach (int queryID in conduitIDs)
                        {
                            // reject empty results from failed runs
                            double[] hydraulicGrades = (double[])fieldRENDATIAOut.GetValuesOverTime(queryID, scenarioID);
                            if (hydraulicGrades.Length > 0)
                            {
                                map[queryID] = MathLibrary.Max(hydraulicGrades);
                            }
                        }

                        foreach (int queryID in channelIDs)
                        {
                            // reject empty results from failed runs
                            double[] hydraulicGrades = (double[])fieldBasicRENDATIA.GetValuesOverTime(queryID, scenarioID);

                            if (hydraulicGrades.Length > 0)
                            {
                                map[queryID] = MathLibrary.Max(hydraulicGrades);
                            }
                        }

                        maxHydraulicGradeMap.Add(scenarioID, map);
                    }

                    // One label per scenario with results. The cache also gets a second label map
                    // built by GenerateEventLabelMap from the full scenario list.
                    if (!eventLabelMap.ContainsKey(scenarioID))
                    {
                        string scenarioLabel = (string)scenarioLabelField.GetValue(scenarioID);
                        eventLabelMap.Add(scenarioID, scenarioLabel);
                    }
                }

                ProgressIndicator.IncrementStep();
                // Messages are pumped on every tenth scenario (q = 0, 10, 20 and so on), so the
                // window stays responsive during a long read without paying that cost on every
                // scenario.
                if (q % 10 == 0)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            ProgressIndicator.EndTask();

            // Maps each conduit ID to the scenarios chosen as critical for it, with at most one
            // per scenario group. It stays empty unless the condition below holds.
            IDictionary<int, HmIDCollection> criticalStormsMap = DictionaryLibrary.NewDictionary<int, HmIDCollection>(linkIDs.Count);

            // Critical scenarios are picked only for flow-based analyses that use the mean or the
            // median. With MaxFlow, AnalyzeScenarios ranks scenarios by peak flow alone.
            if (Options.CSAAnalysisType == CSAAnalysisType.Flow
                    && Options.FlowAnalysisType != FlowAnalysisType.MaxFlow)
            {
                // Options.ScenariosByReturnPeriod nests two levels keyed by doubles, and each
                // inner list is one scenario group, handled independently for every conduit.
                foreach (KeyValuePair<double, IDictionary<double, List<int>>> kvp1 in Options.ScenariosByReturnPeriod)
                {
                    foreach (KeyValuePair<double, List<int>> kvp2 in kvp1.Value)
                    {
                        List<int> scenarioIDList = kvp2.Value;

                        foreach (int linkID in linkIDs)
                        {
                            // Collects the peak flow of each scenario in the group that has a
                            // stored flow series for this conduit.
                            List<double> maxFlowValues = new List<double>(scenarioIDList.Count);

                            foreach (int scenarioID in scenarioIDList)
                            {
                                if (pipeFlowDictionary[scenarioID].ContainsKey(linkID))
                                {
                                    maxFlowValues.Add(MathLibrary.Max(pipeFlowDictionary[scenarioID][linkID]));
                                }
                            }

                            // compute mean or median flow across all storm events for specific return periods and durations
                            double meanFlowValue = double.NaN;
                            // Example: peaks of 2.0, 5.0 and 11.0 give a mean of 6.0 and a median
                            // of 5.0. Either way, the scenario with the 5.0 peak is nearest.
                            if (IsMeanAnalysis())
                            {
                                meanFlowValue = MathLibrary.Mean(maxFlowValues.ToArray());
                            }
                            else
                            {
                                meanFlowValue = MathLibrary.Median(maxFlowValues.ToArray());
                            }

                            // locate value nearest to the mean
                            int nearestMeanID = 0;
                            double nearestMeanFlow = 0.0;
                            double nearestMeanFlowDelta = double.MaxValue;

                            for (int i = 0; i < maxFlowValues.Count; i++)
                            {
                                double queryMeanFlow = Math.Abs(maxFlowValues[i] - meanFlowValue);

                                // The strict comparison keeps the earliest scenario on a tie. With
                                // peaks of 4.0 and 8.0 and a mean of 6.0, both are 2.0 away, so
                                // the 4.0 scenario is kept.
                                if (queryMeanFlow < nearestMeanFlowDelta)
                                {
                                    nearestMeanID = scenarioIDList[i];
                                    nearestMeanFlow = maxFlowValues[i];
                                    nearestMeanFlowDelta = queryMeanFlow;
                                }
                            }

                            foreach (int scenarioID in scenarioIDList)
                            {
                                if (scenarioID == nearestMeanID)
                                {
                                    // maintain list of critical scenarios
                                    if (!criticalStormsMap.ContainsKey(linkID))
                                    {
                                        criticalStormsMap.Add(linkID, new HmIDCollection());
                                    }
                                    criticalStormsMap[linkID].Add(scenarioID);

                                    // Under the chosen scenario's ID, one map stores the group's
                                    // mean or median value and the other stores that scenario's
                                    // own peak, both for this conduit.
                                    if (!maximumFlowMean.ContainsKey(scenarioID))
                                    {
                                        maximumFlowMean.Add(scenarioID, new HmIDToDoubleHashtable(linkIDs.Count));
                                    }
                                    maximumFlowMean[scenarioID][linkID] = meanFlowValue;
                                    if (!maximumFlowCriticalScenario.ContainsKey(scenarioID))
                                    {
                                        maximumFlowCriticalScenario.Add(scenarioID, new HmIDToDoubleHashtable(linkIDs.Count));
                                    }
                                    maximumFlowCriticalScenario[scenarioID][linkID] = nearestMeanFlow;
                                }
                            }
                        }
                    }
                }
            }

            // The constructor receives every map built here, some of them empty. Its argument
            // order must match the constructor's parameters exactly.
            return new CriticalStormAnalysisResultsCache(timeStepsInSeconds, maxHydraulicGradeMap, rimElevationMap, freeboardMap, 
                                                         activeTopologyMap, maxLinkFlowDictionary, maxNodeDepthMap, 
                                                         GenerateEventLabelMap(scenarioIDs),
                                                         GenerateRPDurationProfileMap(scenarioIDs),
                                                         maxNodeFloodOutDictionary, minNodeFloodOutDictionary, maximumOverflowDictionary, 
                                                         totalOutflowMap, 
                                                         new Dictionary<int, GenericPair<ScenarioCreatorElement, IEngineeringReference>>(),
                                                         pipeFlowDictionary, maxPipeVelocityDictionary, maxPipeFlowDictionary, 
                                                         fullFlowCapacityDictionary, eventLabelMap, pipeSoffitDictionary, 
                                                         maxNodeInflowMap, conduitStartInvert, conduitStopInvert, 
                                                         nodeGroundElevationMap, conduitElementType, conduitRise, 
                                                         maximumFlowMean, maximumFlowCriticalScenario, 
                                                         pipeRENDATIAInDictionary, pipeRENDATIAOutDictionary, 
                                                         startNodeIDDictionary, stopNodeIDDictionary, 
                                                         startGroundElevationTable, stopGroundElevationTable, 
                                                         criticalStormsMap);
        }

        /// <summary>
        /// Scans the given scenarios for one conduit and returns the critical one. That is the
        /// scenario with the largest flow measure, or else the first usable one. For every usable
        /// scenario it rates the start and stop ends from the peak In and Out grades. Scenarios
        /// without results, with the conduit inactive, or with a cache entry missing are skipped.
        /// </summary>
        protected override CriticalStormAnalysisNodeResults AnalyzeScenarios(int linkID, 
                                                          int[] scenarioIDs,
                                                          CriticalStormAnalysisResultsCache resultsCache)
        {
            CriticalStormAnalysisNodeResults csaNodeResults = new CriticalStormAnalysisNodeResults();
            // This variable is set to each scenario's Physical alternative ID and is used to read
            // the stop invert from the cache.
            int pipeActiveTopologyID = 0;

            INumericalEngine numericalEngine = null;
            IScenario historicalCalc = null;

            ICompositeNumericalEngine compositeNumericalEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine")
                                                                  as ICompositeNumericalEngine;

            // Together with the CriticalScenarioID == 0 test below, this makes the first usable
            // scenario always win, even when its flow is 0 or negative.
            csaNodeResults.LastMaximumFlow = 0.0;

            for (int i = 0; i < scenarioIDs.Length; i++)
            {
                if (ProgressIndicator.IsAborted)
                {
                    break;
                }

                int scenarioID = scenarioIDs[i];

                numericalEngine = compositeNumericalEngine.GetActiveNumericalEngine(scenarioID);
                // A scenario without results still advances progress, so the step count set by the
                // caller is kept in step.
                if (!numericalEngine.ResultDataConnection.HasResults(scenarioID))
                {
                    ProgressIndicator.IncrementStep();
                    continue;
                }

                historicalCalc = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;

                int activeTopologyID = historicalCalc.AlternativeID("HMIActiveTopology");

                // if the link is not drawn in or active in this scenario, skip it
                if (!(bool)resultsCache.ActiveTopology[activeTopologyID][linkID] || 
                    !resultsCache.PipeRENDATIAIn[scenarioID].ContainsKey(linkID) ||
                    !resultsCache.PipeRENDATIAOut[scenarioID].ContainsKey(linkID) ||
                    !resultsCache.StartNodeIDs.Contains(linkID) ||
                    !resultsCache.StopNodeIDs.Contains(linkID) ||
                    !resultsCache.MaxPipeFlow[scenarioID].Contains(linkID))
                {
                    continue;
                }

                int queryNodeID = (int)resultsCache.StartNodeIDs[linkID];
                int queryStopNodeID = (int)resultsCache.StopNodeIDs[linkID];

                // performance improvement
                bool initialActiveHydrologicResults = false;
                bool initialActiveHydraulicResults = false;
                // The connection is switched to hydrologic and reporting hydraulic time steps
                // while this scenario is processed. The original settings are saved so the finally
                // block can restore them.
                if (numericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    initialActiveHydrologicResults = ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps;
                    initialActiveHydraulicResults = ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;

                    ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps = true;
                    ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = true;
                }

                // The finally block restores the time-step settings on every exit: normal
                // completion, the cancel break or an exception.
                try
                {
                    pipeActiveTopologyID = historicalCalc.AlternativeID("Physical");

                    // The same freeboard depth from Options is applied at both ends of the
                    // conduit.
                    double freeboardDepth = Options.CriticalStormConduitFreeboard;
                    double hydraulicGradeIn = MathLibrary.Max(resultsCache.PipeRENDATIAIn[scenarioID][linkID]);
                    double hydraulicGradeOut = MathLibrary.Max(resultsCache.PipeRENDATIAOut[scenarioID][linkID]);
                    // Start and stop soffits use this scenario's physical alternative and the
                    // conduit's own start and stop nodes.
                    double soffitStart = GetSoffit(null, DomainDataSet, scenarioID, pipeActiveTopologyID, 
                                                   linkID, DomainDataSet.DomainElementTypeID(linkID), queryNodeID);
                    double soffitStop = GetStopSoffit(null, DomainDataSet, scenarioID, pipeActiveTopologyID, 
                                                      linkID, DomainDataSet.DomainElementTypeID(linkID), queryStopNodeID);

                    double groundElevationStart = resultsCache.StartGroundElevation[scenarioID][linkID];
                    double groundElevationStop = resultsCache.StopGroundElevation[scenarioID][linkID];

                    int scenarioID1 = 0;
                    int scenarioID2 = 0;
                    int overflowScenarioID1 = 0;
                    int overflowScenarioID2 = 0;

                    int firstSurchargedScenarioID = 0;
                    int firstOverflowScenarioID = 0;

                    CriticalSummaryStatus criticalStatus = CriticalSummaryStatus.Unknown;

                    CriticalSummaryStatus startRENDATIAStatus = GetRENDATIAStatus(csaNodeResults, scenarioID, groundElevationStart, 
                                                   freeboardDepth,
                                                   soffitStart,
                                                   hydraulicGradeIn, out scenarioID1, out overflowScenarioID1);
                    CriticalSummaryStatus stopRENDATIAStatus = GetRENDATIAStatus(csaNodeResults, scenarioID, groundElevationStop, 
                                                   freeboardDepth,
                                                   soffitStop,
                                                   hydraulicGradeOut, out scenarioID2, out overflowScenarioID2);

                    // The end with the higher status value decides the conduit status and the
                    // first-event IDs. On a tie the start end is used.
                    if (startRENDATIAStatus >= stopRENDATIAStatus)
                    {
                        criticalStatus = startRENDATIAStatus;
                        firstSurchargedScenarioID = scenarioID1;
                        firstOverflowScenarioID = overflowScenarioID1;
                    }
                    else
                    {
                        criticalStatus = stopRENDATIAStatus;
                        firstSurchargedScenarioID = scenarioID2;
                        firstOverflowScenarioID = overflowScenarioID2;
                    }

                    // Scenarios are ranked by peak flow, or by the mean or median value the cache
                    // holds for this scenario when the flow type is not MaxFlow.
                    double currentMaximumFlow = resultsCache.MaxPipeFlow[scenarioID][linkID];

                    if (Options.FlowAnalysisType != FlowAnalysisType.MaxFlow)
                    {
                        currentMaximumFlow = resultsCache.MeanOrMedianFlowMap[scenarioID][linkID];
                    }

                    // Save the scenario id of the worst historical scenario for this conduit
                    if (currentMaximumFlow > csaNodeResults.LastMaximumFlow
                         || csaNodeResults.CriticalScenarioID == 0)
                    {
                        csaNodeResults.LastMaximumFlow = currentMaximumFlow;
                        csaNodeResults.CriticalScenarioID = scenarioID;
                        csaNodeResults.CriticalNodeStatus = criticalStatus;

                        if (csaNodeResults.FirstSurchargedScenarioID == 0 || firstSurchargedScenarioID == 0)
                        {
                            csaNodeResults.FirstSurchargedScenarioID = firstSurchargedScenarioID;
                        }
                        if (csaNodeResults.FirstOverflowScenarioID == 0 || firstOverflowScenarioID == 0)
                        {
                            csaNodeResults.FirstOverflowScenarioID = AssignFirstOverflowedScenario(csaNodeResults.FirstOverflowScenarioID, firstOverflowScenarioID);
                        }
                    }

                    // Grades and soffits come from the scenario just processed, while ground
                    // elevations are read for the current critical scenario. Freeboard levels are
                    // ground minus the freeboard depth, so ground 105 and depth 1 give 104.
                    csaNodeResults.HydraulicGradeIn = hydraulicGradeIn;
                    csaNodeResults.HydraulicGradeOut = hydraulicGradeOut;
                    csaNodeResults.ElevationGroundStart = resultsCache.StartGroundElevation[csaNodeResults.CriticalScenarioID][linkID];
                    csaNodeResults.ConduitFreeboardStart = csaNodeResults.ElevationGroundStart - Options.CriticalStormConduitFreeboard;
                    csaNodeResults.InvertStop = resultsCache.ConduitStopInverts[pipeActiveTopologyID][linkID];
                    csaNodeResults.SoffitStart = soffitStart;
                    csaNodeResults.SoffitStop = soffitStop;
                    csaNodeResults.ElevationGroundStop = resultsCache.StopGroundElevation[csaNodeResults.CriticalScenarioID][linkID];
                    csaNodeResults.ConduitFreeboardStop = csaNodeResults.ElevationGroundStop - Options.CriticalStormConduitFreeboard;

                    // A progress step is counted only for a fully processed scenario. A cancel
                    // break here leaves the loop after the finally block restores the connection.
                    ProgressIndicator.IncrementStep();
                    if (ProgressIndicator.IsAborted)
                    {
                        break;
                    }
                }
                finally
                {
                    // reset back to initial value
                    if (numericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                    {
                        ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps = initialActiveHydrologicResults;
                        ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = initialActiveHydraulicResults;
                    }
                } //  try
            } // foreach( int scenarioID in scenarioIDs )

            return csaNodeResults;
        }

        /// <summary>
        /// Sets the status of one conduit end from its peak hydraulic grade. The checks run in
        /// order and a later match overrides an earlier one, so the highest band reached wins. With
        /// soffit 100, ground 105 and freeboard 1, the bands are: RENDATIA 99 gives OK, 102 gives
        /// Surcharged, 104.5 gives OverflowRisk and 106 gives Overflow. The bounds are strict in
        /// places, so an RENDATIA exactly equal to the soffit or to ground minus freeboard matches no
        /// band and stays Unknown. Every band above OK reports this scenario as surcharged, and
        /// only Overflow also reports it as the overflow scenario. Both out values are 0 otherwise.
        /// </summary>
        private CriticalSummaryStatus GetRENDATIAStatus(CriticalStormAnalysisNodeResults results, int scenarioID,
             double groundElevation, double freeboardDepth, double soffit,
             double RENDATIA,
             out int firstSurchargeScenarioID,
             out int firstOverflowScenarioID)
        {
            CriticalSummaryStatus status = CriticalSummaryStatus.Unknown;
            firstSurchargeScenarioID = 0;
            firstOverflowScenarioID = 0;

            if (RENDATIA < soffit)
            {
                status = CriticalSummaryStatus.OK;
            }
            if (RENDATIA > soffit && RENDATIA < groundElevation - freeboardDepth)
            {
                status = CriticalSummaryStatus.Surcharged;
                firstSurchargeScenarioID = scenarioID;
            }
            // The upper bound here is inclusive, so a RENDATIA exactly equal to ground elevation
            // gives OverflowRisk, not Overflow.
            if (RENDATIA > groundElevation - freeboardDepth && RENDATIA <= groundElevation)
            {
                status = CriticalSummaryStatus.OverflowRisk;
                firstSurchargeScenarioID = scenarioID;
            }
            if (RENDATIA > groundElevation)
            {
                status = CriticalSummaryStatus.Overflow;
                firstSurchargeScenarioID = scenarioID;
                firstOverflowScenarioID = scenarioID;
            }
            return status;
        }

        /// <summary>
        /// Writes the critical scenario's results into the summary row. It needs a non-zero
        /// CriticalScenarioID whose entries exist in the cache maps. Velocity and capacity are read
        /// from result fields for that scenario, and the other values come from the cache and from
        /// csaNodeResults.
        /// </summary>
        protected override void AssignNodeCriticalScenario(int linkID, 
                                    CriticalStormAnalysisResultsCache resultsCache,
                                    CriticalSummaryElement linkSummary,
                                    CriticalStormAnalysisNodeResults csaNodeResults)
        {
            // The analysis is complete.
            // Store the critical data into the summary element.
            IField maximumOverflowField = DomainDataSet.FieldManager.ModelingElementField(
                "Label", ModelingElementType.All, 0);
            IResultTimeVariantField flowTotalInField = DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow",
                           "IxsalioProductEngine",
                           "BasicFlowResults") as IResultTimeVariantField;
            ((IUnitizedField)flowTotalInField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // Velocity and capacity are read directly for the critical scenario, using the same
            // units as the cache: kilometres per hour and cubic feet per second.
            IResultNonTimeVariantField maxVelocityField = DomainDataSet.FieldManager.ResultField("VelocityStatistics_MaxVelocity",
                                                          "IxsalioProductEngine",
                                                          "VelocityStatistics") as IResultNonTimeVariantField;
            ((IUnitizedField)maxVelocityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityKilometersPerHour;

            IResultNonTimeVariantField fullFlowCapacityField = DomainDataSet.FieldManager.ResultField("GravityDerivedCapacityResults_FullFlowCapacity",
                                                               "GravityDerivedEngine",
                                                               "GravityDerivedCapacityResults") as IResultNonTimeVariantField;
            ((IUnitizedField)fullFlowCapacityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            
            ICompositeNumericalEngine compositeNumericalEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine")
                                                                 as ICompositeNumericalEngine;
            // The critical scenario's engine gets the same time-step switch as in
            // AnalyzeScenarios, and the finally block restores it.
            INumericalEngine engine = compositeNumericalEngine.GetActiveNumericalEngine(csaNodeResults.CriticalScenarioID);

            // performance improvement
            bool initialActiveHydrologicResults = false;
            bool initialActiveHydraulicResults = false;
            if (engine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
            {
                initialActiveHydrologicResults = ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseHydrologicTimeSteps;
                initialActiveHydraulicResults = ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseReportingHydraulicTimeSteps;

                ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseHydrologicTimeSteps = true;
                ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseReportingHydraulicTimeSteps = true;
            }
            try
            {
                // These time steps are paired with the conduit flow series to integrate discharge
                // volume.
                double[] timeIntervalSeconds = resultsCache.TimeStepsInSeconds[csaNodeResults.CriticalScenarioID];
                IScenario historicalCalc = DomainDataSet.ScenarioManager.Element(csaNodeResults.CriticalScenarioID) as IScenario;
                int pipeActiveTopologyID = historicalCalc.AlternativeID("Physical");
                int activeTopologyID = historicalCalc.AlternativeID("HMIActiveTopology");

                IHmIDToDoubleDictionary reportRENDATIAMap = resultsCache.RENDATIAOut[csaNodeResults.CriticalScenarioID];

                // Get Name and Event Cache information
                linkSummary.ScenarioID = csaNodeResults.CriticalScenarioID;
                linkSummary.ScenarioLabel = (string)maximumOverflowField.GetValue(csaNodeResults.CriticalScenarioID);
                double[] rendatia1 = resultsCache.PipeRENDATIAIn[csaNodeResults.CriticalScenarioID][linkID];
                double[] rendatia2 = resultsCache.PipeRENDATIAOut[csaNodeResults.CriticalScenarioID][linkID];
                // Both grades stay 0.0 when their series is empty. They are written to the row
                // near the end of the method.
                double hydraulicGradeIn = 0.0;
                double hydraulicGradeOut = 0.0;
                // RENDATIA series can be empty for failed runs. In that case the grade is reported as
                // 0.0 rather than read with a maximum.
                if (rendatia1.Length > 0)
                {
                    hydraulicGradeIn = MathLibrary.Max(rendatia1);
                }
                if (rendatia2.Length > 0)
                {
                    hydraulicGradeOut = MathLibrary.Max(rendatia2);
                }

                // Flow is the peak conduit flow, replaced by the cached mean or median value when
                // the flow type is not MaxFlow and that value exists for this scenario and
                // conduit.
                linkSummary.Flow = resultsCache.MaxPipeFlow[csaNodeResults.CriticalScenarioID][linkID];

                if (Options.FlowAnalysisType != FlowAnalysisType.MaxFlow
                        && resultsCache.MeanOrMedianFlowMap.ContainsKey(csaNodeResults.CriticalScenarioID)
                        && resultsCache.MeanOrMedianFlowMap[linkSummary.ScenarioID].Contains(linkID))
                {
                    linkSummary.Flow = resultsCache.MeanOrMedianFlowMap[csaNodeResults.CriticalScenarioID][linkID];
                }

                // This analysis computes no flooding, so both flood values are NaN.
                linkSummary.FlowFlooded = double.NaN;
                linkSummary.FloodedVolume = double.NaN;

                DomainElementType linkType = (DomainElementType)DomainDataSet.DomainElementTypeID(linkID);

                // Conduits get flow, capacity, velocity and volume values. Any other link type
                // gets NaN in those fields.
                if (linkID > 0 && linkType == DomainElementType.ConduitElementManager)
                {
                    // Conduit data
                    linkSummary.PipeID = linkID;
                    linkSummary.PipeLabel = (string)maximumOverflowField.GetValue(linkID);
                    double[] flows = resultsCache.PipeFlow[csaNodeResults.CriticalScenarioID][linkID];
                    // With an empty flow series PipeFlow is not set here, and the volume check
                    // below gives NaN unless the time-step list is also empty.
                    if (flows.Length > 0)
                    {
                        linkSummary.PipeFlow = MathLibrary.Max(flows);
                    }

                    linkSummary.ConduitElementType = (string)resultsCache.ConduitElementType[pipeActiveTopologyID][linkID];
                    linkSummary.ConduitRise = resultsCache.ConduitRise[csaNodeResults.CriticalScenarioID][linkID];
                    linkSummary.ConduitInvert = resultsCache.ConduitStartInverts[pipeActiveTopologyID][linkID];
                    double pipeSoffit = resultsCache.PipeSoffit[csaNodeResults.CriticalScenarioID][linkID];
                    linkSummary.SurchargedDepth = linkSummary.HydraulicGrade - pipeSoffit;
                    linkSummary.MaximumVelocity = (double)maxVelocityField.GetValue(linkID, csaNodeResults.CriticalScenarioID);
                    // Example: a peak of 3.0 against a capacity of 2.0 gives 1.5. Division by a
                    // zero capacity gives infinity for a nonzero flow, and that is stored as NaN.
                    linkSummary.FlowOverCapacity = linkSummary.PipeFlow / (double)fullFlowCapacityField.GetValue(linkID, csaNodeResults.CriticalScenarioID);
                    if (double.IsInfinity(linkSummary.FlowOverCapacity))
                    {
                        linkSummary.FlowOverCapacity = double.NaN;
                    }
                    // Integration needs exactly one flow value per time step. Any length mismatch
                    // stores NaN instead.
                    if (timeIntervalSeconds.Length == flows.Length) //filter conduits with 0.0 time steps
                    {
                        linkSummary.DischargeVolume = MathLibrary.ComputeAreaUnderCurve(timeIntervalSeconds, flows);
                    }
                    else
                    {
                        linkSummary.DischargeVolume = double.NaN;
                    }
                    linkSummary.Soffit = pipeSoffit;
                    linkSummary.SoffitStop = csaNodeResults.SoffitStop;
                }
                else
                {
                    // Node data
                    linkSummary.PipeID = linkID;
                    linkSummary.PipeLabel = string.Empty;
                    linkSummary.MaximumVelocity = double.NaN;
                    linkSummary.PipeFlow = double.NaN;
                    linkSummary.FlowOverCapacity = double.NaN;
                    linkSummary.DischargeVolume = double.NaN;
                    linkSummary.Soffit = double.NaN;
                    if (linkID > 0)
                    {
                        linkSummary.Soffit = resultsCache.PipeSoffit[csaNodeResults.CriticalScenarioID][linkID];
                        linkSummary.SurchargedDepth = linkSummary.HydraulicGrade - linkSummary.Soffit;
                    }

                    // if not a node or a link the data is unknown, set status as unknown
                    if (linkID == 0)
                    {
                        csaNodeResults.CriticalNodeStatus = CriticalSummaryStatus.Unknown;
                    }
                }

                int queryNodeID = (int)resultsCache.StartNodeIDs[linkID];
                // These fields are cleared first and then filled from csaNodeResults.
                // HydraulicGrade and DivertedVolume stay NaN, and Soffit is replaced by the start
                // soffit.
                linkSummary.HydraulicGrade = double.NaN;
                linkSummary.DivertedVolume = double.NaN;
                linkSummary.CriticalEvent = resultsCache.ScenarioToEventLabel[csaNodeResults.CriticalScenarioID];
                linkSummary.FirstSurchargedStormEvent = string.Empty;
                linkSummary.ConduitFreeboardStart = double.NaN;
                linkSummary.ElevationGroundStart = double.NaN;
                linkSummary.InvertStop = double.NaN;
                linkSummary.SoffitStop = double.NaN;
                linkSummary.ConduitFreeboardStop = double.NaN;
                linkSummary.ElevationGroundStop = double.NaN;
                linkSummary.HydraulicGradeIn = double.NaN;
                linkSummary.HydraulicGradeOut = double.NaN;

                // The first surcharged and first flooded events are shown as the scenario's return
                // period and duration profile text. They are shown only when an ID above 0 was
                // recorded.
                if (csaNodeResults.FirstSurchargedScenarioID > 0)
                {
                    linkSummary.FirstSurchargedStormEvent = resultsCache.ScenarioToRPDurationProfile[csaNodeResults.FirstSurchargedScenarioID];
                }

                linkSummary.ConduitFreeboardStart = csaNodeResults.ConduitFreeboardStart;
                linkSummary.ElevationGroundStart = csaNodeResults.ElevationGroundStart;
                linkSummary.InvertStop = csaNodeResults.InvertStop;
                linkSummary.Soffit = csaNodeResults.SoffitStart;
                linkSummary.SoffitStop = csaNodeResults.SoffitStop;
                linkSummary.ConduitFreeboardStop = csaNodeResults.ConduitFreeboardStop;
                linkSummary.ElevationGroundStop = csaNodeResults.ElevationGroundStop;
                linkSummary.HydraulicGradeIn = hydraulicGradeIn;
                linkSummary.HydraulicGradeOut = hydraulicGradeOut;

                linkSummary.FirstFloodedStormEvent = string.Empty;
                if (csaNodeResults.FirstOverflowScenarioID > 0)
                {
                    linkSummary.FirstFloodedStormEvent = resultsCache.ScenarioToRPDurationProfile[csaNodeResults.FirstOverflowScenarioID];
                }

                // store the highest level of criticality
                linkSummary.Status = StatusTextMap[csaNodeResults.CriticalNodeStatus];
                linkSummary.StatusColor = StatusColorMap[csaNodeResults.CriticalNodeStatus];
                linkSummary.CriticalSummaryStatus = csaNodeResults.CriticalNodeStatus;
                if (string.IsNullOrEmpty(linkSummary.Status))
                {
                    throw new InvalidOperationException();
                }
            }
            finally
            {
                // reset back to initial value
                if (engine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseHydrologicTimeSteps = initialActiveHydrologicResults;
                    ((ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection).UseReportingHydraulicTimeSteps = initialActiveHydraulicResults;
                }
            }
        }
    }
}
