/*
 * Computes the "total flow out" result for ponds, outfalls, headwalls, inflow-type nodes and
 * catchments of a dynamic flow run, either at one time step or over every step, and the min/max of
 * that value. GetValue, GetValuesOverTime and GetMinMaxValues choose a path from the element's
 * domain type. Elements the scenario's output reader knows, plus outfall, inflow-with-inflow,
 * headwall and catchment types, are computed from link discharges, pond and local-inflow solvers
 * and catchment hydrographs. Anything else falls back to the summed hydrograph from the DMW
 * hydrograph reader. Link lists per (scenario, element) are cached in two hashtables, helper
 * solvers are built lazily, and Close drops the link caches and the pond and local-inflow helpers
 * so they are rebuilt on next use.
 */
namespace Syrofen.Calculations.Dynamic.Domain
{
    using System;
    using System.Collections;
    using Syrofen.Calculations.Dynamic.OutputReader;
    using Syrofen.Calculations.StormSewer;
    using Syrofen.Calculations.StormSewer.Support;
    using Syrofen.Calculations.Support;
    using Syrofen.CivilStorm.Calculations;
    using Syrofen.CivilStorm.Calculations.Common;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Registered under the record name "FlowOutResults" and answers only the field
    /// "FlowOutResults_TotalFlowOut". Other field names throw, return NaN or return false,
    /// depending on which path the request takes.
    /// </summary>
    public class FLDFlowOutResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Key of the latest FindConnectedLinks lookup, held as (scenarioID, elementID). It is
        /// replaced only when either part changes, so repeated lookups for the same element reuse
        /// the same key object.
        /// </summary>
        private Pair m_Pair = new Pair(0, 0);
        /// <summary>
        /// Created on first use by LocalInflowResult and cleared by Close.
        /// </summary>
        private CalculatedLocalInflowResult m_LocalInflowResult;
        /// <summary>
        /// Created on first use by PondOutflowResult and cleared by Close. GetTotalOutflowMinMax
        /// builds its own pond solver instead of using this one.
        /// </summary>
        private CalculatedPondOutflowResult m_PondOutflowResult;
        /// <summary>
        /// Created on first use by CatchmentOutflowResult. Close does not clear it, so it lives as
        /// long as the broker.
        /// </summary>
        private CatchmentOutflowResult _CatchmentOutflowResult;
        /// <summary>
        /// Field handle resolved once from the numerical engine's type name; Close keeps it.
        /// </summary>
        private IField m_HasLocalInflowField;
        /// <summary>
        /// Cache keyed by the (scenario, element) Pair, holding the IDs returned by
        /// GetOutcomingLinkIDsFromNode. FindConnectedLinks hands these back as its first out value.
        /// </summary>
        private Hashtable m_StartLinks;
        /// <summary>
        /// Cache keyed by the same Pair, holding the IDs returned by GetIncomingLinkIDsToNode.
        /// FindConnectedLinks hands these back as its second out value.
        /// </summary>
        private Hashtable m_StopLinks;
        public FLDFlowOutResultsRecordDataBroker(FLDResultDataConnection resultDataConnection) :
            base(resultDataConnection, "FlowOutResults")
        { }
        #region overrides

        /// <summary>
        /// Returns one time step of total flow out, as a double or NaN. Elements the output reader
        /// can answer, and outfall, inflow-with-inflow, catchment and headwall types, are computed
        /// by GetTotalOutflow. Any other element is read from the DMW hydrograph of its boundary
        /// element.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            var domainElementTypeID = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            bool isCatchmentInFLD = domainElementTypeID == DomainElementType.CatchmentElementManager;
            // The reader test needs all three conditions: the file is open, the node is valid, and
            // its ID is in the node index map. The listed element types pass regardless of the
            // reader's state. As a result, outfalls and headwalls never reach the hydrograph
            // branch in this method.
            if ((reader.IsOpen() && reader.IsNodeValid(elementID) && reader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID)) ||
                (domainElementTypeID == DomainElementType.OutfallWithInflow || domainElementTypeID == DomainElementType.InflowNodeWithInflow)
                || isCatchmentInFLD
                || (int)domainElementTypeID == (int)DomainElementType.Headwall)
            {
                if (fieldTypeName == "FlowOutResults_TotalFlowOut")
                {
                    return GetTotalOutflow(elementID, scenarioID, timeStep);
                }
                // In this branch an unknown field name throws IndexOutOfRangeException rather than
                // returning NaN.
                throw new IndexOutOfRangeException();
            }                // catchment or dmw
            else
            {
                var dmwReader = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);
                // For outfall or headwall elements with a hydrograph boundary this gives the
                // referenced element. In every other case it gives 0, and the element's own ID is
                // then used.
                int boundaryElementID = GetBoundaryElementID(elementID);
                if (boundaryElementID <= 0)
                {
                    boundaryElementID = elementID;
                }
                if (dmwReader.HasHydrographResults(boundaryElementID, scenarioID) && fieldTypeName == "FlowOutResults_TotalFlowOut")
                {
                    return CatchmentOutflowResult.GetValue(boundaryElementID, scenarioID, timeStep, dmwReader);
                }
            }
            // Reached when the hydrograph reader has no results for the element, or when the field
            // name differs.
            return double.NaN;
        }

        /// <summary>
        /// Whole-run version of GetValue. The direct path here requires the output reader to be
        /// open for every element type. With the reader closed, outfalls and headwalls fall through
        /// to the hydrograph path, where GetBoundaryElementID can redirect them to their hydrograph
        /// element.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            var domainElementTypeID = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            if (reader.IsOpen() &&
                ((reader.IsNodeValid(elementID) && reader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID))
                     || domainElementTypeID == DomainElementType.OutfallWithInflow
                     || domainElementTypeID == DomainElementType.InflowNodeWithInflow
                     || (int)domainElementTypeID == (int)DomainElementType.Headwall
                     || domainElementTypeID == DomainElementType.CatchmentElementManager
                     ))
            {
                if (fieldTypeName == "FlowOutResults_TotalFlowOut")
                {
                    return GetTotalOutflowOverTime(elementID, scenarioID);
                }
                throw new IndexOutOfRangeException();
            }

            var dmwReader = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);
            int boundaryElementID = GetBoundaryElementID(elementID);
            if (boundaryElementID <= 0)
            {
                boundaryElementID = elementID;
            }
            if (dmwReader.HasHydrographResults(boundaryElementID, scenarioID))
            {
                // report[0] holds the hydrograph times and report[1] the flows. Both go to
                // DrainageMasterLibrary with the scenario's time steps in seconds and a factor
                // that is NaN unless the hydrograph passes the IsRational test.
                var tsins = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                var report = dmwReader.GetSummedHydrograph(boundaryElementID, scenarioID, false);
                var hydTimes = (double[])report[0];
                var hydFlow = (double[])report[1];
                var outflows = DrainageMasterLibrary.GetTotalOutflowOverTime(hydTimes, hydFlow, tsins, GetFuzzyTimeStepUnificationFactor(boundaryElementID, scenarioID, IsRational(hydFlow)));
                // NaN entries in the combined series become 0.0, so callers summing these arrays
                // don't get NaN totals.
                for (int i = 0; i < outflows.Length; i++)
                {
                    if (double.IsNaN(outflows[i]))
                    {
                        outflows[i] = 0.0;
                    }
                }
                return outflows;
            }
            // No hydrograph results gives a NaN-filled array sized for the scenario instead of
            // null.
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// scenarioID is not used: the caches for every scenario are dropped.
        /// m_HasLocalInflowField, the catchment helper and m_Pair are kept.
        /// </summary>
        public override void Close(int scenarioID)
        {
            m_PondOutflowResult = null;
            m_LocalInflowResult = null;
            m_StartLinks = m_StopLinks = null;
        }

        /// <summary>
        /// Only the total-flow-out field is handled; for any other name it returns false and leaves
        /// max and min unchanged. When the type filter is exactly the catchment type, values come
        /// from hydrograph flow statistics. Otherwise they come from a full time-step scan in
        /// GetTotalOutflowMinMax.
        /// </summary>
        protected override bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName, HmIDCollection domainElementTypeIDs, ref double max, ref double min)
        {
            bool statsFound = false;
            if (domainElementTypeIDs.Count == 1 && domainElementTypeIDs[0] == (int)DomainElementType.CatchmentElementManager && fieldTypeName == "FlowOutResults_TotalFlowOut")
            {
                // The shared hydrograph flow field is switched to cubic feet per second before the
                // statistics are read.
                var dmwResultField = ResultDataConnection.DomainDataSet.FieldManager.ResultField("HydrographResults_Flow", "PondPackNumericalEngine", "HydrographResults") as IResultFieldStatistics;
                ((IUnitizedField)dmwResultField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                double[] stats =
                            dmwResultField.GetStatistics(scenarioID,
                                                         domainElementTypeIDs,
                                                         new[]
                                                                 {
                                                                        StatisticType.Minimum,
                                                                        StatisticType.Maximum
                                                                 },
                                                         new FilterContextCollection());
                // The statistics array follows the requested order, so index 0 is the minimum and
                // index 1 the maximum.
                min = stats[0];
                max = stats[1];
                statsFound = true;
            }
            else if (fieldTypeName == "FlowOutResults_TotalFlowOut")
            {
                int maxT, minT;
                // The time indices of the extremes are computed but dropped here.
                statsFound = GetTotalOutflowMinMax(scenarioID, ids, out max, out min, out maxT, out minT);
            }
            return statsFound;
        }

        #endregion //overrides

        /// <summary>
        /// The single-element overload does not run the summation below. It asks the base class for
        /// the min/max of the field "InflowNodeResults_TotalOutflowResult" for that one ID.
        /// </summary>
        public bool GetTotalOutflowMinMax(int scenarioID, int elementId, out double max, out double min, out int maxTimeIndex, out int minTimeIndex)
        {
            var elementIds = new HmIDCollection(new[] { elementId });
            return GetMinMaxFromOverTimeMethods(scenarioID, elementIds, "InflowNodeResults_TotalOutflowResult", out max, out min, out maxTimeIndex, out minTimeIndex);
        }

        /// <summary>
        /// Scans every output time step and every ID and returns the largest and smallest summed
        /// outflow, with the first step at which each occurs. Link start-section discharges are
        /// fetched once per step for all weir, channel and pump links, then reused for every ID.
        /// </summary>
        public bool GetTotalOutflowMinMax(int scenarioID, HmIDCollection ids, out double max, out double min, out int maxTimeIndex, out int minTimeIndex)
        {
            // Sentinels let the first computed Q set both extremes.
            max = double.MinValue;
            min = double.MaxValue;
            maxTimeIndex = 0;
            minTimeIndex = 0;
            var reader = FLDResultDataConnection.OutputReader(scenarioID);

            // The discharge lookup covers weir, channel and pump links only. Their IDs are
            // gathered here and passed to the SectionalLinkResults broker at each step.
            var slrb = ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");
            var dse = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Weir).ElementIDs();
            dse.AddRange(ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).ElementIDs());
            dse.AddRange(ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).ElementIDs());

            IHmIDToObjectDictionary upstreamTopology, downstreamTopology;
            // Topology for all nodes is fetched once per call and maps a node ID to its upstream
            // and downstream link collections.
            FLDResultLibrary.GetTopologyForAllNodes(ResultDataConnection.DomainDataSet, scenarioID, out upstreamTopology, out downstreamTopology);

            // The pond solver is built at most once per call, on the first pond ID, using this
            // scenario's output reader.
            CalculatedPondOutflowResult pondOut = null;

            var numberOfTimeSteps = reader.Footer.NumberOfTimeSteps;
            for (int timeSteps = 0; timeSteps < numberOfTimeSteps; timeSteps++)
            {
                var dischargesStartingInNodes = slrb.GetValuesForElementIDs(dse, scenarioID, "SectionalLinkResults_StartSection_Discharge", timeSteps);
                for (int idindex = 0; idindex < ids.Count; idindex++)
                {
                    var id = ids[idindex];
                    double Q = 0.0;
                    HmIDCollection downstreamLinks = null, upstreamLinks = null, pumps = null;
                    // upstream stuff
                    if (ResultDataConnection.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.PondElementManager)
                    {
                        if (pondOut == null)
                        {
                            pondOut = new CalculatedPondOutflowResult(FLDResultDataConnection.DomainDataSet)
                            {
                                DWOutReader = reader
                            };
                            pondOut.InitalizeAlternativeIDs(scenarioID);
                            pondOut.InitializeFields();
                        }
                        pondOut.GetBoundingLinks(id, scenarioID, out upstreamLinks, out downstreamLinks, out pumps);
                    }
                    else
                    {
                        downstreamLinks = downstreamTopology[id] as HmIDCollection;
                    }
                    // A positive discharge on a downstream link leaves the node and counts as
                    // outflow. For an outfall a negative one is also counted, by subtracting it,
                    // so outfalls sum magnitudes. Example: q values 3 and -1 give Q = 3 for a
                    // junction and 4 for an outfall.
                    if (downstreamLinks != null)
                    {
                        for (int i = 0; i < downstreamLinks.Count; i++)
                        {
                            var linkId = downstreamLinks[i];
                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.GutterLinkElementManager)
                            {
                                double q = (double)dischargesStartingInNodes[linkId];
                                if (q > 0)
                                {
                                    Q += q;
                                }
                                if (q < 0 && ResultDataConnection.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.OutfallWithInflow)
                                {
                                    Q -= q;
                                }
                            }
                        }
                    }
                    // downstream stuff
                    if (ResultDataConnection.DomainDataSet.DomainElementTypeID(id) != (int)DomainElementType.PondElementManager)
                    {
                        upstreamLinks = upstreamTopology[id] as HmIDCollection;
                    }
                    // A negative discharge on an upstream link is reverse flow leaving the node,
                    // so it is added as a magnitude. A positive one counts only at outfalls.
                    // Example: q values -2 and 5 give Q = 2 for a junction and 7 for an outfall.
                    if (upstreamLinks != null)
                    {
                        for (int i = 0; i < upstreamLinks.Count; i++)
                        {
                            var linkId = upstreamLinks[i];
                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.GutterLinkElementManager)
                            {
                                double q = (double)dischargesStartingInNodes[linkId];
                                if (q < 0)
                                {
                                    Q -= q;
                                }
                                if (q > 0 && ResultDataConnection.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.OutfallWithInflow)
                                {
                                    Q += q;
                                }
                            }
                        }
                    }
                    // pump stuff
                    if (ResultDataConnection.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.PondElementManager)
                    {
                        if (pumps != null)
                        {
                            for (int i = 0; i < pumps.Count; i++)
                            {
                                var linkId = pumps[i];
                                double dischargeThroughLink = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoublePumpResult(timeSteps, linkId,
                                            PumpResultFields.Flow);
                                Q += Math.Abs(dischargeThroughLink);
                            }
                        }
                    }
                    // Strict comparisons keep the earliest time step when a value repeats.
                    if (Q > max)
                    {
                        maxTimeIndex = timeSteps;
                        max = Q;
                    }
                    if (Q < min)
                    {
                        minTimeIndex = timeSteps;
                        min = Q;
                    }
                }
            }
            // When there are no IDs or no time steps, max is still the sentinel, so both extremes
            // are reported as 0.
            if (max == double.MinValue)
            {
                max = min = 0.0;
            }
            // The method returns true on every path, including the empty case above.
            return true;
        }

        #region private logic

        /// <summary>
        /// Net flow out of an outfall-type node at one step. It adds end-section flow of links in
        /// the second FindConnectedLinks collection, subtracts end-section flow of links in the
        /// first, adds gutter flows as magnitudes, then adds local inflow and flow from catchments
        /// draining to the node.
        /// </summary>
        private double GetTotalOutfallInflowOutflow(int timeStep, int elementID, int scenarioID, DWOutputReader reader)
        {
            var dds = ResultDataConnection.DomainDataSet;
            HmIDCollection upTopologyIDs, downTopologyIDs;
            FindConnectedLinks(elementID, scenarioID, out upTopologyIDs, out downTopologyIDs);
            var outflowLinks = downTopologyIDs;
            var inflowLinks = upTopologyIDs;
            double totalOutflow = 0.0;

            for (int i = 0; i < outflowLinks.Count; i++)
            {
                int linkID = outflowLinks[i];
                var linkType = (DomainElementType)dds.DomainElementTypeID(linkID);
                switch (linkType)
                {
                    case DomainElementType.Weir:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        // Only links the reader reports as valid contribute. Invalid links are
                        // skipped, not counted as zero errors.
                        if (reader.IsLinkValid(linkID))
                            totalOutflow += reader.LinkResults.GetDoubleLinkResult(timeStep, linkID, SectionResultFields.Flow, SectionPositions.EndSection);
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (reader.IsLinkValid(linkID))
                            totalOutflow += Math.Abs(reader.LinkResults.GetDoubleGutterResult(timeStep, linkID, GutterResultFields.Flow));
                        break;
                    default:
                        //there are no results for this link type: don't add anything
                        totalOutflow += 0.0;
                        break;
                }
            }

            for (int i = 0; i < inflowLinks.Count; i++)
            {
                int linkID = inflowLinks[i];
                var linkType = (DomainElementType)dds.DomainElementTypeID(linkID);
                switch (linkType)
                {
                    case DomainElementType.Weir:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (reader.IsLinkValid(linkID))
                            totalOutflow -= reader.LinkResults.GetDoubleLinkResult(timeStep, linkID, SectionResultFields.Flow, SectionPositions.EndSection);
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (reader.IsLinkValid(linkID))
                            totalOutflow += Math.Abs(reader.LinkResults.GetDoubleGutterResult(timeStep, linkID, GutterResultFields.Flow));
                        break;
                    default:
                        //there are no results for this link type: don't add anything
                        totalOutflow += 0.0;
                        break;
                }
            }

            // The time step index becomes seconds through the scenario's time-step table before
            // the local inflow solver is called.
            if (GetHasLocalInflow(elementID)) totalOutflow += Math.Abs(LocalInflowResult.Solve(elementID, scenarioID,
                                                                               ResultDataConnection.TimeStepsInSeconds(scenarioID)[
                                                                                   timeStep]));

            // Catchments whose outflow node is this element add their flow. Each one is read as a
            // whole series from the "FlowOutResults" broker, and only this step's entry is used.
            var catchmentIDs = GetCatchmentIDsForElementID(elementID);
            if (catchmentIDs.Count > 0)
            {
                var fldFlowOutRrb = base.ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                for (int i = 0; i < catchmentIDs.Count; i++)
                {
                    double[] value = null;
                    value = (double[])fldFlowOutRrb.GetValuesOverTime(catchmentIDs[i], scenarioID, "FlowOutResults_TotalFlowOut");
                    totalOutflow += value[timeStep];
                }
            }

            return totalOutflow;
        }

        /// <summary>
        /// True only for a four-point hydrograph whose two middle flows are equal. Example: flows
        /// {0, 5, 5, 0} pass, while {0, 5, 4, 0} or any other length fail.
        /// </summary>
        private bool IsRational(double[] hydflows)
        {
            if (hydflows.Length != 4)
            {
                return false;
            }
            double h1 = hydflows[1];
            double h2 = hydflows[2];
            return (h1 == h2);
        }

        /// <summary>
        /// Returns the ID of the element referenced by an outfall or headwall whose boundary
        /// condition type is 4. It returns 0 for other types, other boundary types, or a stored
        /// value that is not an int.
        /// </summary>
        private int GetBoundaryElementID(int elementID)
        {
            var boundaryElementID = 0;
            var et = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (et == (int)DomainElementType.OutfallWithInflow ||
                et == (int)DomainElementType.Headwall)
            {
                var dem = ResultDataConnection.DomainDataSet.DomainElementManager(et);
                var bctf = dem.DomainElementField("BoundaryConditionType", "BoundaryCondition");
                var boundaryType = (int)bctf.GetValue(elementID);
                if (boundaryType == 4) //HydrographNode
                {
                    var deidf = dem.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                    var val = deidf.GetValue(elementID);
                    // The stored field value is an object and may be null or of another type, so
                    // it is type-checked before unboxing.
                    if (val != null && val is int)
                    {
                        boundaryElementID = (int)val;
                    }
                }
            }
            return boundaryElementID;
        }

        /// <summary>
        /// Whole-run version of GetTotalOutfallInflowOutflow. Series to add go in summedFlow and
        /// series to subtract go in netFlows; they are combined per step at the end. Unlike the
        /// per-step method, link types outside the switch add nothing without a default case.
        /// </summary>
        private double[] GetTotalOutfallInflowOutflowOverTime(int elementID, int scenarioID, DWOutputReader reader)
        {
            HmIDCollection upTopologyIDs, downTopologyIDs;
            FindConnectedLinks(elementID, scenarioID, out upTopologyIDs, out downTopologyIDs);
            var outflowLinks = downTopologyIDs;
            var inflowLinks = upTopologyIDs;
            // Output length follows the scenario's time-step table, not the reader footer.
            var numberOfTimeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
            var totalOutflow = new double[numberOfTimeSteps];
            var summedFlow = new ArrayList();
            var netFlows = new ArrayList();

            for (int i = 0; i < outflowLinks.Count; i++)
            {
                int linkID = outflowLinks[i];
                var linkType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);
                switch (linkType)
                {
                    case DomainElementType.Weir:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (reader.IsLinkValid(linkID))
                            summedFlow.Add(reader.LinkResults.GetDoubleLinkResultOverTime(linkID, SectionResultFields.Flow, SectionPositions.EndSection));
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (reader.IsLinkValid(linkID))
                            summedFlow.Add(reader.LinkResults.GetDoubleGutterResultOverTime(linkID, GutterResultFields.Flow));
                        break;
                }
            }

            for (int i = 0; i < inflowLinks.Count; i++)
            {
                int linkID = inflowLinks[i];
                var linkType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);
                switch (linkType)
                {
                    case DomainElementType.Weir:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (reader.IsLinkValid(linkID))
                            netFlows.Add(reader.LinkResults.GetDoubleLinkResultOverTime(linkID, SectionResultFields.Flow, SectionPositions.EndSection));
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (reader.IsLinkValid(linkID))
                            summedFlow.Add(reader.LinkResults.GetDoubleGutterResultOverTime(linkID, GutterResultFields.Flow));
                        break;
                }
            }

            // The local inflow solver is called once with the full time table and returns a
            // series.
            if (GetHasLocalInflow(elementID)) summedFlow.Add(LocalInflowResult.Solve(elementID, scenarioID, ResultDataConnection.TimeStepsInSeconds(scenarioID)));

            var catchmentIDs = GetCatchmentIDsForElementID(elementID);
            if (catchmentIDs.Count > 0)
            {
                var fldFlowOutRrb = base.ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                for (int i = 0; i < catchmentIDs.Count; i++)
                {
                    double[] value = null;
                    value = (double[])fldFlowOutRrb.GetValuesOverTime(catchmentIDs[i], scenarioID, "FlowOutResults_TotalFlowOut");
                    summedFlow.Add(value);
                }
            }

            // Each step adds every summed series and subtracts every net series. Series shorter
            // than the output are skipped past their end. Example: summed {1,2,3} and {4,4} with
            // net {1,1,1} over 3 steps give {4,5,2}.
            for (int j = 0; j < totalOutflow.Length; j++)
            {
                double flow = 0.0;
                for (int i = 0; i < summedFlow.Count; i++)
                {
                    var xxx = (double[])summedFlow[i];
                    if (j < xxx.Length)
                        flow += xxx[j];
                }
                for (int i = 0; i < netFlows.Count; i++)
                {
                    var yyy = (double[])netFlows[i];
                    if (j < yyy.Length)
                        flow -= yyy[j];
                }
                totalOutflow[j] = flow;
            }

            return totalOutflow;
        }

        /// <summary>
        /// For a hydrograph that passes IsRational, the factor is the run length over twice the
        /// number of time steps, roughly half the average step. Example: times 0 to 3600 s with N =
        /// 61 give 3600 / 122 ≈ 29.5 s. Otherwise NaN is returned.
        /// </summary>
        private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID, bool isRational)
        {
            if (isRational)
            {
                var timesteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                int N = timesteps.Length;
                double deltaT = (timesteps[N - 1] - timesteps[0]) / (2 * N);
                return deltaT;
            }
            return double.NaN;
        }

        /// <summary>
        /// Collects the IDs of element types, from the data set's type list queried with false,
        /// whose shape type is polyline.
        /// </summary>
        private HmIDCollection GetSupportedLinkTypes()
        {
            var dataset = ResultDataConnection.DomainDataSet;
            var dts = dataset.DomainDataSetType().DomainElementTypes(false);
            var ret = new HmIDCollection();
            for (int i = 0; i < dts.Count; i++)
            {
                if (dts[i].DomainElementShapeType() == DomainElementShapeType.Polyline)
                    ret.Add(dts[i].Id);
            }
            return ret;
        }

        /// <summary>
        /// Local inflow at one step, or 0.0 when the element's has-local-inflow flag is false. The
        /// step index is converted to seconds first.
        /// </summary>
        private double GetLocalInflow(int elementID, int scenarioID, int timeStep)
        {
            double localInflow = 0.0;
            if (GetHasLocalInflow(elementID))
            {
                var timeInSeconds = ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
                localInflow = LocalInflowResult.Solve(elementID, scenarioID, timeInSeconds);
            }
            return localInflow;
        }

        /// <summary>
        /// Per-step total outflow chosen by element type. Types not listed in the switch give NaN,
        /// and so does a pond the reader does not treat as a valid node.
        /// </summary>
        private double GetTotalOutflow(int elementID, int scenarioID, int timeStepIndex)
        {
            double totalOutflow = double.NaN;
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            switch (elementType)
            {
                case DomainElementType.PondElementManager:
                    if (!reader.IsNodeValid(elementID))
                        return double.NaN;
                    totalOutflow = PondOutflowResult.Solve(elementID, scenarioID, timeStepIndex, reader);
                    break;
                case DomainElementType.OutfallWithInflow:
                    totalOutflow = GetTotalOutfallInflowOutflow(timeStepIndex, elementID, scenarioID, reader);
                    break;
                case DomainElementType.InflowNode:
                case DomainElementType.InflowNodeWithInflow:
                case DomainElementType.LateralInflowNode:
                case DomainElementType.LateralInflowNodeOrWeir:
                case DomainElementType.EndOfChannel:
                case DomainElementType.HydraulicStructure:
                    // Inflow-type nodes, end of channel and hydraulic structures use
                    // direction-based link summing.
                    return GetTotalOutflowFromNode(elementID, scenarioID, timeStepIndex);
                case DomainElementType.CatchmentElementManager:
                    // Catchments read their value through the catchment helper with the DMW
                    // hydrograph reader.
                    return CatchmentOutflowResult.GetValue(elementID, scenarioID, timeStepIndex, FLDResultDataConnection.DMWHydrographOutputReader(scenarioID));
                case DomainElementType.Headwall:
                    // Headwalls branch on a derived result field. A hydrograph headwall reports
                    // the flow of its single link in the first FindConnectedLinks collection; zero
                    // or several such links give NaN.
                    var demh = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    var hwbtf = demh.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    var hwBoundaryType = (int)hwbtf.GetValue(elementID);
                    if (hwBoundaryType == (int)HeadwallBoundaryType.HydrographNode)
                    {
                        HmIDCollection st, end;
                        FindConnectedLinks(elementID, scenarioID, out st, out end);
                        if (st != null && st.Count == 1)
                        {
                            var rrb = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
                            return (double)rrb.GetValue(st[0], scenarioID, "BasicFlowResults_Flow", timeStepIndex);
                        }
                        else
                        {
                            return double.NaN;
                        }
                    }
                    else if (hwBoundaryType == (int)HeadwallBoundaryType.Boundary ||
                             hwBoundaryType == (int)HeadwallBoundaryType.InflowNodeWithInflow)
                    {
                        totalOutflow = GetTotalOutfallInflowOutflow(timeStepIndex, elementID, scenarioID, reader);
                    }
                    else  // junction node or inflow node or lateral inflow
                    {
                        return GetTotalOutflowFromNode(elementID, scenarioID, timeStepIndex);
                    }
                    break;
            }
            return totalOutflow;
        }

        private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID)
        {
            // Alternative slot 7 (the hydrologic alternative) of the scenario supplies the runoff
            // method, a catchment field there; this overload is not called in the shown code.
            var addsce = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            var field = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("RunoffMethodType",
                (int)AlternativeType.HydrologicAlternative, (int)DomainElementType.CatchmentElementManager, addsce.AlternativeID(7));
            var fuzzvalue = field.GetValue(elementID);
            // When the field value is an int, Hmia and Rldb runoff methods get the
            // half-average-step factor, as in the other overload, and other methods get NaN. A
            // value that is not an int returns 100.0.
            if (fuzzvalue is int)
            {
                double deltaT;
                if ((RunoffMethodTypeEnum)fuzzvalue == RunoffMethodTypeEnum.Hmia ||
                   (RunoffMethodTypeEnum)fuzzvalue == RunoffMethodTypeEnum.Rldb)
                {
                    var timesteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                    int N = timesteps.Length;
                    deltaT = (timesteps[N - 1] - timesteps[0]) / (2 * N);
                }
                else
                {
                    deltaT = double.NaN;
                }
                return deltaT;
            }
            return 100.0;
        }

        /// <summary>
        /// Convenience overload with no pump collection. The pumpsConnected argument is not read by
        /// the four-argument version.
        /// </summary>
        private double GetTotalOutflowFromNode(int elementID, int scenarioID, int timeStep)
        {
            return GetTotalOutflowFromNode(elementID, scenarioID, timeStep, null);
        }

        /// <summary>
        /// Sums absolute start-section discharge over links whose direction at this step carries
        /// water away from the node. That means first-collection links with Positive direction and
        /// second-collection links with Negative direction, gutter links excluded. Hydraulic
        /// structures also add pump discharges from unidirectional pump or weir links.
        /// </summary>
        private double GetTotalOutflowFromNode(int elementID, int scenarioID, int timeStep, IHmIDDelayedCollection pumpsConnected)
        {
            HmIDCollection upTopologyIDs, downTopologyIDs;
            FindConnectedLinks(elementID, scenarioID, out upTopologyIDs, out downTopologyIDs);
            var outflowLinks = new HmIDCollection();
            double totalOutflow = 0.0;
            for (int i = 0; i < upTopologyIDs.Count; i++)
            {
                int linkID = upTopologyIDs[i];
                // Any exception while reading a link's direction or fields skips that link, so one
                // bad link does not abort the sum.
                try
                {
                    var direction = FLDResultDataConnection.GetLandaVioion(linkID, scenarioID, timeStep);
                    if (direction == LandaVioion.Positive)
                    {
                        outflowLinks.Add(linkID);
                    }
                    else if (direction == LandaVioion.Unidirectional &&
                        ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.HydraulicStructure)
                    {
                        var linktype = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);
                        if (linktype == DomainElementType.PumpElementManager)
                        {
                            var field = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)DomainElementType.COMDERIVEDNODE, (int)DomainElementType.PumpElementManager);
                            bool isActive = (bool)field.GetValue(linkID);
                            if (!isActive)
                            {
                                continue;
                            }
                            var field2 = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)DomainElementType.SIMULATIONNODE, (int)DomainElementType.PumpElementManager);
                            int nodeEnd = (int)field2.GetValue(linkID);
                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeEnd) == (int)DomainElementType.PondElementManager)
                            {
                                var rrb = ResultDataConnection.ResultRecordDataBroker("PumpResults");
                                totalOutflow += (double)rrb.GetValue(nodeEnd, scenarioID, "PumpResults_PumpDischarge", timeStep);
                            }
                        }
                        else if (linktype == DomainElementType.Weir)
                        {
                            var field2 = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)DomainElementType.SIMULATIONNODE, (int)DomainElementType.PumpElementManager);
                            int nodeEnd = (int)field2.GetValue(linkID);
                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeEnd) == (int)DomainElementType.PondElementManager)
                            {
                                var rrb = ResultDataConnection.ResultRecordDataBroker("PumpResults");
                                totalOutflow += (double)rrb.GetValue(nodeEnd, scenarioID, "PumpResults_PumpDischarge", timeStep);
                            }
                        }
                    }
                } //pump on end catches invalidArgument
                catch
                {
                    continue;
                }
            }
            for (int i = 0; i < downTopologyIDs.Count; i++)
            {
                try
                {
                    int linkID = downTopologyIDs[i];
                    var direction = FLDResultDataConnection.GetLandaVioion(linkID, scenarioID, timeStep);
                    if (direction == LandaVioion.Negative) outflowLinks.Add(linkID);
                } //pump on end catches invalidArgument
                catch
                {
                    continue;
                }
            }
            // Only collected outflow links are summed, each as a magnitude, so a link's sign never
            // reduces the total.
            var rrbx = ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");
            for (int i = 0; i < outflowLinks.Count; i++)
            {
                int linkID = outflowLinks[i];
                if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID) != (int)DomainElementType.GutterLinkElementManager)
                {
                    totalOutflow += Math.Abs((double)rrbx.GetValue(linkID, scenarioID, "SectionalLinkResults_StartSection_Discharge", timeStep));
                }
            }
            return totalOutflow;
        }

        /// <summary>
        /// Calls the per-step node method once for each step in the reader footer. Each call looks
        /// up link directions and discharges again, while FindConnectedLinks reuses its cache.
        /// </summary>
        private double[] GetTotalOutflowFromNodeOverTime(int elementID, int scenarioID)
        {
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            var ts = new double[reader.Footer.NumberOfTimeSteps];
            for (int i = 0; i < ts.Length; i++)
            {
                ts[i] += GetTotalOutflowFromNode(elementID, scenarioID, i);
            }
            return ts;
        }

        /// <summary>
        /// Mirror of GetTotalOutflowFromNode. Here first-collection links with Negative direction
        /// and second-collection links with Positive direction count as inflow, gutters are
        /// excluded, and magnitudes are summed. Links whose lookup throws are skipped.
        /// </summary>
        private double GetTotalInflowToNode(int elementID, int scenarioID, int timeStep)
        {
            HmIDCollection upTopologyIDs, downTopologyIDs;
            FindConnectedLinks(elementID, scenarioID, out upTopologyIDs, out downTopologyIDs);
            var inflowLinks = new HmIDCollection();
            for (int i = 0; i < upTopologyIDs.Count; i++)
            {
                try
                {
                    int linkID = upTopologyIDs[i];
                    var direction = FLDResultDataConnection.GetLandaVioion(linkID, scenarioID, timeStep);
                    if (direction == LandaVioion.Negative)
                        inflowLinks.Add(linkID);
                } //pump on end catches invalidArgument
                catch
                {
                    continue;
                }
            }
            for (int i = 0; i < downTopologyIDs.Count; i++)
            {
                try
                {
                    int linkID = downTopologyIDs[i];
                    var direction = FLDResultDataConnection.GetLandaVioion(linkID, scenarioID, timeStep);
                    if (direction == LandaVioion.Positive)
                        inflowLinks.Add(linkID);
                } //pump on end catches invalidArgument
                catch
                {
                    continue;
                }
            }
            var rrb = ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");
            double totalInflow = 0.0;
            for (int i = 0; i < inflowLinks.Count; i++)
            {
                int linkID = inflowLinks[i];
                if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID) != (int)DomainElementType.GutterLinkElementManager)
                {
                    totalInflow += Math.Abs((double)rrb.GetValue(linkID, scenarioID, "SectionalLinkResults_StartSection_Discharge", timeStep));
                }
            }
            return totalInflow;
        }

        /// <summary>
        /// Whole-run outflow chosen by element type, following the same rules as GetTotalOutflow.
        /// Any path that ends without a series, including unlisted types, returns a NaN-filled
        /// array.
        /// </summary>
        private double[] GetTotalOutflowOverTime(int elementID, int scenarioID)
        {
            double[] outflows = null;
            var reader = FLDResultDataConnection.OutputReader(scenarioID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            switch (elementType)
            {
                // Ponds need an open reader and a valid node; otherwise the result is NaN for
                // every step.
                case DomainElementType.PondElementManager:
                    if (reader.IsOpen() && reader.IsNodeValid(elementID))
                    {
                        outflows = PondOutflowResult.Solve(elementID, scenarioID, reader);
                    }
                    else
                    {
                        return NaNDoubleArray(scenarioID);
                    }
                    break;
                case DomainElementType.OutfallWithInflow:
                    if (reader.IsOpen())
                    {
                        outflows = GetTotalOutfallInflowOutflowOverTime(elementID, scenarioID, reader);
                    }
                    else
                    {
                        return NaNDoubleArray(scenarioID);
                    }
                    break;
                // A closed reader or an invalid node leaves outflows null, which becomes the NaN
                // array below.
                case DomainElementType.InflowNode:
                case DomainElementType.InflowNodeWithInflow:
                case DomainElementType.LateralInflowNode:
                case DomainElementType.LateralInflowNodeOrWeir:
                case DomainElementType.EndOfChannel:
                case DomainElementType.HydraulicStructure:
                    if (reader.IsOpen() && reader.IsNodeValid(elementID))
                    {
                        outflows = GetTotalOutflowFromNodeOverTime(elementID, scenarioID);
                    }
                    break;
                // Catchments use their own ID rather than a boundary element, then apply the same
                // resampling and NaN-to-zero step as GetValuesOverTime.
                case DomainElementType.CatchmentElementManager:
                    var dmwReader = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);
                    if (dmwReader.HasResults(elementID, scenarioID))
                    {
                        var tsins = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                        var report = dmwReader.GetSummedHydrograph(elementID, scenarioID, false);
                        var hydTimes = (double[])report[0];
                        var hydFlow = (double[])report[1];
                        var outflows_tmp = DrainageMasterLibrary.GetTotalOutflowOverTime(hydTimes, hydFlow, tsins, GetFuzzyTimeStepUnificationFactor(elementID, scenarioID, IsRational(hydFlow)));
                        for (int i = 0; i < outflows_tmp.Length; i++)
                        {
                            if (double.IsNaN(outflows_tmp[i]))
                            {
                                outflows_tmp[i] = 0.0;
                            }
                        }
                        outflows = outflows_tmp;
                    }
                    break;
                // Headwalls repeat the per-step branching. A hydrograph headwall returns its
                // single link's BasicFlowResults flow series, or NaN when it does not have exactly
                // one such link.
                case DomainElementType.Headwall:
                    var demh = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    var hwbtf = demh.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    var hwBoundaryType = (int)hwbtf.GetValue(elementID);
                    if (hwBoundaryType == (int)HeadwallBoundaryType.HydrographNode)
                    {
                        HmIDCollection st, end;
                        FindConnectedLinks(elementID, scenarioID, out st, out end);
                        if (st != null && st.Count == 1)
                        {
                            var rrb = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
                            return (double[])rrb.GetValuesOverTime(st[0], scenarioID, "BasicFlowResults_Flow");
                        }
                        else
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                    }
                    else if (hwBoundaryType == (int)HeadwallBoundaryType.Boundary
                            || hwBoundaryType == (int)HeadwallBoundaryType.InflowNodeWithInflow)
                    {
                        if (reader.IsOpen())
                        {
                            outflows = GetTotalOutfallInflowOutflowOverTime(elementID, scenarioID, reader);
                        }
                        else
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                    }
                    else if (reader.IsOpen() && reader.IsNodeValid(elementID))
                    {
                        outflows = GetTotalOutflowFromNodeOverTime(elementID, scenarioID);
                    }
                    break;
            }
            // Guarantees callers an array, never null.
            if (outflows == null)
            {
                outflows = NaNDoubleArray(scenarioID);
            }
            return outflows;
        }

        /// <summary>
        /// Sums absolute pump discharge from the PumpResults broker for each listed pump. A null or
        /// empty list gives 0.0. Entries must unbox to int.
        /// </summary>
        private double GetPumpFlow(int elementID, int scenarioID, IList pumpsConnected, int timeStep)
        {
            double totalPumpOutflow = 0.0;
            if (pumpsConnected != null && pumpsConnected.Count > 0)
            {
                var pumpRepresentedResults = ResultDataConnection.ResultRecordDataBroker("PumpResults");
                for (int i = 0; i < pumpsConnected.Count; i++)
                {
                    int pumpID = (int)pumpsConnected[i];
                    totalPumpOutflow += Math.Abs((double)pumpRepresentedResults.GetValue(pumpID, scenarioID, "PumpResults_PumpDischarge", timeStep));
                }
            }
            return totalPumpOutflow;
        }

        /// <summary>
        /// Reads the has-local-inflow result flag for the element and unboxes it to bool.
        /// </summary>
        private bool GetHasLocalInflow(int elementID)
        {
            return (bool)HasLocalInflowField.GetValue(elementID);
        }

        /// <summary>
        /// Returns the element's outgoing links as startLinks and incoming links as stopLinks. Both
        /// come from the domain search, are looked up once per (scenario, element) key, and are
        /// reused from the two hashtables afterwards.
        /// </summary>
        private void FindConnectedLinks(int elementID, int scenarioID, out HmIDCollection startLinks,
                                        out HmIDCollection stopLinks)
        {
            if ((int)m_Pair.First != scenarioID || (int)m_Pair.Second != elementID) m_Pair = new Pair(scenarioID, elementID);
            // Both tables are filled together, so a key in StopLinks also means StartLinks holds
            // an entry.
            if (!StopLinks.Contains(m_Pair))
            {
                var sleuth = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;
                StopLinks[m_Pair] = sleuth.GetIncomingLinkIDsToNode(elementID);
                StartLinks[m_Pair] = sleuth.GetOutcomingLinkIDsFromNode(elementID);
            }
            startLinks = (HmIDCollection)StartLinks[m_Pair];
            stopLinks = (HmIDCollection)StopLinks[m_Pair];
        }

        /// <summary>
        /// Selects catchments whose Hydrologic_OutflowNode equals the given node ID and returns
        /// them in a new collection; when none match, the collection is empty.
        /// </summary>
        private HmIDCollection GetCatchmentIDsForElementID(int outflowNodeID)
        {
            var dem = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            var onf = dem.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
            var filters = new FilterContextCollection();
            filters.Add(onf, ComparisonOperator.EqualTo, outflowNodeID);
            HmIDCollection filteredids = null;
            HmIDCollection catids = null;
            catids = (HmIDCollection)dem.SelectElementIDs(new SortContextCollection(), filters);
            filteredids = new HmIDCollection(catids);
            if (filteredids == null) filteredids = new HmIDCollection();
            return filteredids;
        }

        /// <summary>
        /// Lazily built local inflow solver, reused until Close clears it.
        /// </summary>
        private CalculatedLocalInflowResult LocalInflowResult
        {
            get
            {
                if (m_LocalInflowResult == null)
                    m_LocalInflowResult = new CalculatedLocalInflowResult(ResultDataConnection.DomainDataSet);
                return m_LocalInflowResult;
            }
        }

        /// <summary>
        /// Lazily built pond outflow solver used by the per-step and over-time paths, reused until
        /// Close clears it.
        /// </summary>
        private CalculatedPondOutflowResult PondOutflowResult
        {
            get
            {
                if (m_PondOutflowResult == null)
                    m_PondOutflowResult = new CalculatedPondOutflowResult(ResultDataConnection.DomainDataSet);
                return m_PondOutflowResult;
            }
        }

        /// <summary>
        /// Looks up the "InflowNodeResults_HasLocalInflow" result field under the connection's
        /// numerical engine type name on first use.
        /// </summary>
        private IField HasLocalInflowField
        {
            get
            {
                if (m_HasLocalInflowField == null)
                    m_HasLocalInflowField = ResultDataConnection.DomainDataSet.FieldManager.ResultField("InflowNodeResults_HasLocalInflow", ResultDataConnection.NumericalEngine.NumericalEngineTypeName, "InflowNodeResults");
                return m_HasLocalInflowField;
            }
        }

        /// <summary>
        /// Created on demand so the cache works again after Close has set it to null.
        /// </summary>
        private Hashtable StartLinks
        {
            get
            {
                if (m_StartLinks == null)
                    m_StartLinks = new Hashtable();
                return m_StartLinks;
            }
        }

        /// <summary>
        /// Created on demand for the same reason as StartLinks. It is also the table
        /// FindConnectedLinks checks to decide whether a lookup is needed.
        /// </summary>
        private Hashtable StopLinks
        {
            get
            {
                if (m_StopLinks == null)
                    m_StopLinks = new Hashtable();
                return m_StopLinks;
            }
        }

        /// <summary>
        /// Catchment helper built from the result data connection on first use. Close never resets
        /// it.
        /// </summary>
        private CatchmentOutflowResult CatchmentOutflowResult
        {
            get
            {
                if (_CatchmentOutflowResult == null)
                {
                    _CatchmentOutflowResult = new CatchmentOutflowResult(ResultDataConnection);
                }
                return _CatchmentOutflowResult;
            }
        }

        #endregion //private logic
    }
}
