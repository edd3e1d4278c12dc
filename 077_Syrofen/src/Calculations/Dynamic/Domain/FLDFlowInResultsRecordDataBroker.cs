/*
 * Answers total-flow-in queries for network elements from a dynamic-wave run, either for one
 * time-step index or as a series over all steps. GetValue and GetValuesOverTime first check that
 * the element is a valid node of the open output reader or has one of the handled element types,
 * then dispatch by type: outfalls balance link end-section flows with local inflow and a summed
 * catchment hydrograph, junctions add start-section discharge of links that pass a per-step check,
 * catchments use local inflow, and headwalls add upstream catchment runoff to a flow chosen by
 * boundary type. A separate path finds minimum and maximum node outflow over time by summing link
 * discharges by sign. The local inflow calculator, the HasLocalInflow field and per
 * scenario/element link tables are built lazily and shared by these paths; Close drops all of them
 * except the field.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Broker for the FlowInResults record set; its value getters answer only the TotalFlowIn
    /// field, and it keeps lazily built caches that Close releases.
    /// </summary>
    public class FLDFlowInResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Hands the connection and the FlowInResults record-set name to the base class; no cache
        /// is built until a value is first requested.
        /// </summary>
        public FLDFlowInResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, ResultRecordSetNames.FlowInResults)
        { }

        /// <summary>
        /// Built on first use by LocalInflowResult and set to null by Close, so the next request
        /// after Close builds a new calculator.
        /// </summary>
        private CalculatedLocalInflowResult m_LocalInflowResult;
        /// <summary>
        /// Built only through PondOutflowResult and cleared by Close; the min/max path builds its
        /// own pond calculator as a local instead.
        /// </summary>
        private CalculatedPondOutflowResult m_PondOutflowResult;
        /// <summary>
        /// Cached HasLocalInflow result field; Close does not clear it, so once resolved it lasts
        /// as long as the broker.
        /// </summary>
        private IField m_HasLocalInflowField;

        /// <summary>
        /// Returns the total inflow of one element at one time-step index. Elements that fail the
        /// check below get NaN; an element that passes it but is asked for any field other than
        /// TotalFlowIn causes an IndexOutOfRangeException.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            bool isCatchment = (elementType == DomainElementType.CatchmentElementManager);

            // An element passes either because the open reader holds it as a valid node with an
            // entry in the node index map, or by type alone, so outfalls, headwalls, junctions and
            // catchments are answered even when the engine has no node result for them. If the
            // reader is not open, the node checks are skipped by short-circuit evaluation.
            if ((reader.IsOpen() && reader.IsNodeValid(elementID) &&
                reader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID)) ||
                (elementType == DomainElementType.OutfallElementManager) || (elementType == DomainElementType.Headwall)
                || (elementType == DomainElementType.JunctionNode) || isCatchment)
            {
                if (fieldTypeName == ResultFieldNames.FlowInResults.TotalFlowIn)
                {
                    double returnValue = GetTotalInflow(elementID, scenarioID, timeStep);

                    // A NaN from the calculation becomes 0.0 here, so NaN reaches the caller only
                    // for elements that fail the check above.
                    return Double.IsNaN(returnValue) ? 0.0 : returnValue;
                }
                throw new IndexOutOfRangeException();
            }
            // Element unknown to the reader and not of a handled type.
            return Double.NaN;
        }

        /// <summary>
        /// Series form of GetValue, with the same element check and the same exception for other
        /// fields; unlike GetValue it does not turn NaN entries of the returned array into zero.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            bool isCatchment = (elementType == DomainElementType.CatchmentElementManager);

            if ((reader.IsOpen() && reader.IsNodeValid(elementID) && 
                reader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID)) ||
                (elementType == DomainElementType.OutfallElementManager) || (elementType == DomainElementType.Headwall) 
                || (elementType == DomainElementType.JunctionNode) || isCatchment)
            {
                if (fieldTypeName == ResultFieldNames.FlowInResults.TotalFlowIn)
                {
                    return GetTotalInflowOverTime(elementID, scenarioID);
                }
                throw new IndexOutOfRangeException();
            }
            // Elements that fail the check get the NaN array that the base class builds for the
            // scenario.
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Releases both calculators and both link tables. The scenarioID argument is not used, so
        /// the tables are emptied for every scenario at once; the HasLocalInflow field and m_Pair
        /// are kept.
        /// </summary>
        public override void Close(int scenarioID)
        {
            m_PondOutflowResult = null;
            m_LocalInflowResult = null;
            // After this, StartLinks and StopLinks create empty tables on the next
            // FindConnectedLinks call, which refills them from the data set.
            m_StartLinks = m_StopLinks = null;
        }

        /// <summary>
        /// Key of the most recent FindConnectedLinks lookup, stored as (scenarioID, elementID). A
        /// new Pair is created whenever either part changes, so a Pair already stored as a table
        /// key is never modified.
        /// </summary>
        private Pair m_Pair = new Pair(0,0);

        #region MinMax

        /// <summary>
        /// Responds only to the FlowOutResults TotalFlowOut field name, passing the ID collection
        /// to the summing overload of GetTotalOutflowMinMax and discarding its time indices. For
        /// any other field, max and min keep the values passed in and false is returned.
        /// </summary>
        protected override bool GetMinMaxValues(
             int scenarioID,
             HmIDCollection ids,
             string fieldTypeName,
             HmIDCollection domainElementTypeIDs,
             ref double max,
             ref double min)
        {
            bool valuesFound = false;
            if (fieldTypeName == ResultFieldNames.FlowOutResults.TotalFlowOut)
            {
                int maxTimeIndex, minTimeIndex;

                // The out arguments overwrite whatever the caller passed in max and min, and
                // valuesFound is always true on this branch because that overload always returns
                // true.
                valuesFound = GetTotalOutflowMinMax(scenarioID, ids, out max, out min, out maxTimeIndex, out minTimeIndex);
            }
            return valuesFound;
        }

        /// <summary>
        /// Given a node ID, it calculates the outflow from the node at each time step and returns
        /// the minimum and maximum outflows as well as the times of occurance.
        /// </summary>
        public bool GetTotalOutflowMinMax(
            int scenarioID,
            int elementId,
            out double max,
            out double min,
            out int maxTimeIndex,
            out int minTimeIndex)
        {
            // Wraps the single node ID in a collection for the base-class search.
            HmIDCollection ids = new HmIDCollection(new int[] { elementId });
            // Unlike the overload below, which sums link discharges itself, this one passes the
            // InflowNodeResults TotalOutflowResult field name to GetMinMaxFromOverTimeMethods and
            // returns its result.
            return GetMinMaxFromOverTimeMethods(scenarioID, ids, ResultFieldNames.InflowNodeResults.TotalOutflowResult,
                out max, out min, out maxTimeIndex, out minTimeIndex);
        }

        /// <summary>
        /// Given a node ID, it calculates the outflow from the node at each time step and returns
        /// the minimum and maximum outflows as well as the times of occurance.
        /// </summary>
        public bool GetTotalOutflowMinMax(
             int scenarioID,
             HmIDCollection ids,
             out double max,
             out double min,
             out int maxTimeIndex,
             out int minTimeIndex)
        {
            // Sentinels: the first computed total replaces both max and min, and the time indices
            // stay 0 unless a later total beats them.
            max = double.MinValue;
            min = double.MaxValue;
            maxTimeIndex = 0;
            minTimeIndex = 0;

            //Domain of the problem
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            // The SectionalLinkResults broker supplies start-section discharge for many links in
            // one call per time step.
            IResultRecordDataBroker  broker = FLDResultDataConnection.ResultRecordDataBroker(ResultRecordSetNames.SectionalLinkResults);
            // The links queried each step are all conduits, channels and pumps in the data set;
            // gutter links are not queried, and the loops below skip them before reading the
            // dictionary.
            HmIDCollection linkIDs = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
            linkIDs.AddRange(ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).ElementIDs());
            linkIDs.AddRange(ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).ElementIDs());

            IHmIDToObjectDictionary outgoing, incomming;
            // Maps every node ID to its incoming and outgoing link collections; note that the out
            // arguments come in the order incoming, then outgoing.
            FLDResultLibrary.GetTopologyForAllNodes(ResultDataConnection.DomainDataSet, scenarioID, out incomming, out outgoing);
            // Built at most once per call, and only when a pond node is among the IDs.
            CalculatedPondOutflowResult poolOutflowResult = null;

            // Max and min are taken over every node and every time step together, so for several
            // IDs the result is the extreme single-node total, not a per-node or summed value.
            for (int index = 0; index < reader.Footer.NumberOfTimeSteps; ++index)
            {
                // One dictionary per step, keyed by link ID, holding boxed start-section
                // discharges that are unboxed to double below.
                IDictionary flowInOut = broker.GetValuesForElementIDs(linkIDs, scenarioID, ResultFieldNames.SectionalLinkResults.StartSectionDischarge, index);

                for (int idIndex = 0; idIndex < ids.Count; ++idIndex)
                {
                    int nodeID = ids[idIndex];
                    double totalOutflowForNode = 0.0;
                    HmIDCollection outgoingIDs = null;
                    HmIDCollection incomingIDs = null;
                    HmIDCollection pumps = null;

                    // Ponds take incoming links, outgoing links and pumps from the pond
                    // calculator; every other node type uses the topology map and has no pump
                    // list.
                    if (ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID) == (int)DomainElementType.PondElementManager)
                    {
                        if (poolOutflowResult == null)
                        {
                            // The reader is assigned before alternative IDs and fields are
                            // initialized, and the calculator is then reused for all later pond
                            // nodes and time steps of this call.
                            poolOutflowResult = new CalculatedPondOutflowResult(ResultDataConnection.DomainDataSet);
                            poolOutflowResult.DWOutReader = reader;
                            poolOutflowResult.InitalizeAlternativeIDs(scenarioID);
                            poolOutflowResult.InitializeFields();
                        }

                        poolOutflowResult.GetBoundingLinks(nodeID, scenarioID, out incomingIDs, out outgoingIDs, out pumps);
                    }
                    else
                        outgoingIDs = (HmIDCollection)outgoing[nodeID];

                    // A positive start-section discharge on an outgoing link means flow leaving
                    // the node, so only positive values count. Example: outgoing links with 3.0
                    // and -1.0 add 3.0.
                    if (outgoingIDs != null)
                    {
                        //Looop through the outgoing links and add the start section discharge to total outflow of this node
                        for (int outgoingIndex = 0; outgoingIndex < outgoingIDs.Count; ++outgoingIndex)
                        {
                            int outgoingID = outgoingIDs[outgoingIndex];

                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(outgoingID) != (int)DomainElementType.GutterLinkElementManager)
                            {
                                double flow = (double)flowInOut[outgoingID];

                                if (flow > 0)
                                {
                                    totalOutflowForNode += flow;
                                }
                            }
                        }
                    }

                    // Ponds keep the incoming set already returned by GetBoundingLinks; other
                    // nodes read it from the topology map here.
                    if (ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID) != (int)DomainElementType.PondElementManager)
                        incomingIDs = (HmIDCollection)incomming[nodeID];

                    // A negative discharge on an incoming link adds its magnitude. Example:
                    // incoming links with -2.0 and 4.0 add 2.0, so with the outgoing example above
                    // the node total is 5.0.
                    if (incomingIDs != null)
                    {
                        //Looop through the incoming links and add the start section discharge to total outflow of this node
                        //The discharge entering the node is negetive, hence we add with a negative sign
                        for (int incomingIndex = 0; incomingIndex < incomingIDs.Count; ++incomingIndex)
                        {
                            int incomingID = incomingIDs[incomingIndex];

                            if (ResultDataConnection.DomainDataSet.DomainElementTypeID(incomingID) != (int)DomainElementType.GutterLinkElementManager)
                            {
                                double flow = (double)flowInOut[incomingID];

                                if (flow < 0)
                                {
                                    totalOutflowForNode -= flow;
                                }
                            }
                        }
                    }

                    // Only pond nodes have a pump list here; each pump's flow for this step is
                    // read from the engine's node results.
                    if (pumps != null)
                    {
                        for (int pumpIndex = 0; pumpIndex < pumps.Count; ++pumpIndex)
                        {
                            int pumpID = pumps[pumpIndex];
                            double pumpFlow = FLDResultDataConnection.OutputReader(scenarioID).NodeResults.GetDoublePumpResult(index, pumpID, PumpResultFields.Flow);
                            //Pond flows are handled differently
                            //Pumps can be inflow or outflow from the pond
                            totalOutflowForNode += Math.Abs(pumpFlow);
                        }
                    }
                    // Strict comparisons mean that on ties the earliest time step, and within a
                    // step the earlier node, keeps its index.
                    if (totalOutflowForNode > max)
                    {
                        maxTimeIndex = index;
                        max = totalOutflowForNode;
                    }
                    if (totalOutflowForNode < min)
                    {
                        minTimeIndex = index;
                        min = totalOutflowForNode;
                    }
                }
            }
       
            // Max still at its sentinel means no total was compared, either because there are no
            // time steps or no IDs; max and min then both become 0.0 while the method still
            // reports success.
            if (max == double.MinValue)
                max = min = 0.0;

            return true;
        }

        /// <summary>
        /// Selects the catchments whose Hydrologic_OutflowNode field equals the given node ID.
        /// </summary>
        private HmIDCollection GetCatchmentIDsForElementID(int outflowNodeID)
        {
            IDomainElementManager manager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

            IField field = manager.DomainElementField("Hydrologic_OutflowNode",
                                                        "Hydrologic");
            FilterContextCollection filter = new FilterContextCollection();
            filter.Add(field, ComparisonOperator.EqualTo, outflowNodeID);

            HmIDCollection catchments2 = null;
            HmIDCollection holder = null;
            try
            {
                // The selection is copied into a new collection before the finally block disposes
                // the original, so the returned collection outlives that disposal.
                holder = (HmIDCollection)(manager.SelectElementIDs(new SortContextCollection(), filter));
                catchments2 = new HmIDCollection(holder);
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref holder);
            }

            // Ensures callers get a non-null collection; they read Count directly.
            if (catchments2 == null)
                catchments2 = new HmIDCollection();

            return catchments2;
        }

        #endregion

        #region Inflow Getters
        /// <summary>
        /// Per-step inflow by element type: outfalls use the outfall balance, junctions the checked
        /// link discharges, catchments their local inflow or 0, headwalls a result chosen by
        /// boundary type, and every other type the engine's TotalFlowToNode for this step.
        /// </summary>
        private double GetTotalInflow(int elementID, int scenarioID, int timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            switch (elementType)
            {
                case DomainElementType.OutfallElementManager:
                    return GetTotalOutfallInflowOutflow(timeStep, elementID, scenarioID, reader);
                case DomainElementType.JunctionNode:
                    return GetTotalInflowToNode(elementID, scenarioID, timeStep);
                case DomainElementType.CatchmentElementManager:
                    if (GetHasLocalInflow(elementID))
                    {
                        // The step index is turned into seconds through TimeStepsInSeconds,
                        // because Solve takes a time in seconds.
                        return LocalInflowResult.Solve(elementID, scenarioID, ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep]);
                    }
                    return 0;
                case DomainElementType.Headwall:
                    // The boundary type comes from a derived headwall result field and is unboxed
                    // as an int.
                    IDomainElementManager manager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    IField field = manager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    int boundary = (int)field.GetValue(elementID);
                    // Runoff from every catchment draining to this headwall is summed through the
                    // FlowOutResults broker. Example: catchments with 1.5 and 0.5 at this step
                    // give 2.0.
                    HmIDCollection id = GetCatchmentIDsForElementID(elementID);
                    double totalRunogffFlowOut = 0;
                    if (id.Count > 0)
                    {
                        for (int i = 0; i < id.Count; i++)
                        {
                            IResultRecordDataBroker flowOutResultsBroker = ResultDataConnection.ResultRecordDataBroker(ResultRecordSetNames.FlowOutResults);
                            totalRunogffFlowOut += (double)flowOutResultsBroker.GetValue(id[i], scenarioID, ResultFieldNames.FlowOutResults.TotalFlowOut, timeStep);
                        }
                    }
                    // For bt_REGSE3 the headwall's own FlowOutResults TotalFlowOut is added to the
                    // catchment runoff.
                    if (boundary == (int)tagHeadwallBoundaryType.bt_REGSE3)
                    {
                        IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker(ResultRecordSetNames.FlowOutResults);
                        
                        return totalRunogffFlowOut + (double)broker.GetValue(elementID, scenarioID, ResultFieldNames.FlowOutResults.TotalFlowOut, timeStep);
                    }
                    else if (boundary == (int)tagHeadwallBoundaryType.bt_OUTLETCONTROL || boundary == (int)tagHeadwallBoundaryType.bt_WEIR)
                    {
                        double flowOut = GetTotalOutfallInflowOutflow(timeStep, elementID, scenarioID, reader);
                        return totalRunogffFlowOut + flowOut;
                    }

                    // Any other boundary type returns the junction-style inflow without adding the
                    // catchment runoff computed above.
                    return GetTotalInflowToNode(elementID, scenarioID, timeStep);
                default:
                    return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.TotalFlowToNode);
            }
        }

        /// <summary>
        /// Series form of GetTotalInflow. The default label comes before the Headwall case, but C#
        /// matches case labels regardless of their order, so headwalls still reach their own
        /// branch.
        /// </summary>
        private double[] GetTotalInflowOverTime(int elementID, int scenarioID)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            switch (elementType)
            {
                case DomainElementType.OutfallElementManager:
                    return GetTotalOutfallInflowOutflowOverTime(elementID, scenarioID, reader);
                case DomainElementType.JunctionNode:
                    return GetTotalInflowToNodeOverTime(elementID, scenarioID);
                case DomainElementType.CatchmentElementManager:
                    if (GetHasLocalInflow(elementID))
                    {
                        return LocalInflowResult.Solve(elementID, scenarioID, ResultDataConnection.TimeStepsInSeconds(scenarioID));
                    }
                    // A catchment without local inflow gets a zero array, one entry per time step.
                    return new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
                default:
                    return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.TotalFlowToNode);
                case DomainElementType.Headwall:
                    IDomainElementManager manager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    IField field = manager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    int boundary = (int)field.GetValue(elementID);
                    HmIDCollection id = GetCatchmentIDsForElementID(elementID);
                    // Stays null until the first catchment series arrives.
                    double[] totalRunoffFlowOver = null;
                    if (id.Count > 0)
                    {
                        IResultRecordDataBroker flowOutResultsBroker = ResultDataConnection.ResultRecordDataBroker(ResultRecordSetNames.FlowOutResults);
                        for (int c = 0; c < id.Count; c++)
                        {
                            double[] runoff = (double[])flowOutResultsBroker.GetValuesOverTime(id[c],scenarioID,ResultFieldNames.FlowOutResults.TotalFlowOut);
                            // The first series is cloned so the broker's array is not changed;
                            // later series add only up to the shorter length. Example: [1,2,3]
                            // then [1,1] gives [2,3,3].
                            if (totalRunoffFlowOver == null)
                                totalRunoffFlowOver = (double[])runoff.Clone();
                            else
                                for (int k = 0; k < totalRunoffFlowOver.Length && k < runoff.Length; k++)
                                    totalRunoffFlowOver[k] += runoff[k];
                        }
                        
                    }
                    // No draining catchments: runoff is a zero array sized by the scenario's time
                    // steps.
                    if (totalRunoffFlowOver == null)
                        totalRunoffFlowOver = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
                    if (boundary == (int)tagHeadwallBoundaryType.bt_REGSE3)
                    {
                        // Element-wise sum over the runoff length, reading the headwall's own
                        // TotalFlowOut series at each index.
                        double[] total = new double[totalRunoffFlowOver.Length];
                        IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
                        double[] values = (double[])broker.GetValuesOverTime(elementID, scenarioID, ResultFieldNames.FlowOutResults.TotalFlowOut);
                      
                        for (int i = 0; i < totalRunoffFlowOver.Length; i++)
                        {
                            total[i] = values[i] + totalRunoffFlowOver[i];
                        }
                        return total;
                    }
                    else if (boundary == (int)tagHeadwallBoundaryType.bt_OUTLETCONTROL || boundary == (int)tagHeadwallBoundaryType.bt_WEIR)
                    {
                        // Outlet-control and weir headwalls add the outfall balance series
                        // element-wise over the runoff length.
                        double[] total = new double[totalRunoffFlowOver.Length];
                      
                            double[] flowOut = GetTotalOutfallInflowOutflowOverTime(elementID, scenarioID, reader);
                            for (int j = 0; j < totalRunoffFlowOver.Length;j ++ )
                            {
                                total[j] = flowOut[j] + totalRunoffFlowOver[j];
                            }
                        return total;
                    }
                    else
                    {
                        // As in the single-step form, other boundary types ignore the catchment
                        // runoff.
                        return GetTotalInflowToNodeOverTime(elementID,scenarioID);
                    }     
            }
        }

        /// <summary>
        /// This methoed calculates and returns total outfall into the node.
        /// This is 
        /// Sum of links connected to this node( at standby ) +local inflow (may be negative)
        /// </summary>
        private double GetTotalOutfallInflowOutflow(int timeStep, int elementID, int scenarioID, DWOutputReader reader)
        {
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeID = scenario.AlternativeID(ModelingAlternativeType.Offline);
            IDomainDataSet dataset = ResultDataConnection.DomainDataSet;

            HmIDCollection incoming, outgoing;
            // FindConnectedLinks returns links leaving the node in its first out argument and
            // links entering it in its second, so the variables declared here hold the reverse of
            // their names.
            FindConnectedLinks(elementID, scenarioID, out incoming, out outgoing);

            // The swap makes incomingLinks the links that end at the node and outgoingLinks the
            // links that start there.
            HmIDCollection incomingLinks = outgoing, outgoingLinks = incoming; //The inflow to an out fall should be start link because it is in standby mode.
            double inflow = 0;
            // End-section flow of each conduit, channel or pump ending here is added with its
            // sign; links the reader does not hold are skipped, gutter links add the absolute
            // gutter depth, and other link types add nothing.
            for (int i = 0; i < incomingLinks.Count; i++)
            {
                int linkID = incomingLinks[i];
                DomainElementType linkType = (DomainElementType)dataset.DomainElementTypeID(linkID);

                switch (linkType)
                {
                    case DomainElementType.ConduitElementManager:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        inflow += reader.LinkResults.GetDoubleLinkResult(timeStep, linkID, SectionResultFields.Flow, SectionPositions.EndSection);
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        inflow += Math.Abs(reader.LinkResults.GetDoubleGutterResult(timeStep, linkID, GutterResultFields.Depth));
                        break;
                    default:
                        inflow += 0.0;
                        break;
                }
            }

            //Second subtract inflow...
            for (int i = 0; i < outgoingLinks.Count; i++)
            {
                int linkID = outgoingLinks[i];
                DomainElementType linkType = (DomainElementType)dataset.DomainElementTypeID(linkID);

                switch (linkType)
                {
                    case DomainElementType.ConduitElementManager:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        inflow -= reader.LinkResults.GetDoubleLinkResult(timeStep, linkID, SectionResultFields.Flow, SectionPositions.EndSection);
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        inflow += Math.Abs(reader.LinkResults.GetDoubleGutterResult(timeStep, linkID, GutterResultFields.Depth));
                        break;
                    default:
                        inflow += 0.0;
                        break;
                }
            }
            // The magnitude of the local inflow at this step's time is added. Example: ending
            // links 4.0 and 1.0, a starting link 0.5 and local inflow -0.3 give 4.8 before any
            // hydrograph.
            if (GetHasLocalInflow(elementID))
            {
                inflow += Math.Abs(LocalInflowResult.Solve(elementID, scenarioID, ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep]));
            }

            //In cases where the pond is not connected to any links.
            //In that case the outflow from the pond will be the unified hydrogrpah.
            //Hence there will be no results from the dynamic wave engine for that node.
            //Essentially, the outflow is same as the inflow to the node.

            ICatchmentOutputReader reader2 = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);

            // Only when the catchment hydrograph reader has results for this element is the summed
            // hydrograph added.
            if (reader2.HasResults(elementID, scenarioID))
            {
                double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                double deltaT = timeSteps[1] - timeSteps[0];
                // Element 0 of the returned array is read as rain depth and element 1 as the
                // hydrograph flows.
                object[] vals = reader2.GetSummedHydrograph(elementID, scenarioID, false);

                double[] rainDepth = (double[])vals[0];
                double[] outHydraulics = (double[])vals[1];
                bool isRational = this.IsRational(outHydraulics);

                // The whole outflow series is computed, but only the entry for this time step is
                // used.
                double[] ouflowVals = DrainageMasterLibrary.GetTotalOutflowOverTime(rainDepth,
                    outHydraulics, timeSteps, this.GetFuzzyTimeStepUnificationFactor(elementID, scenarioID, isRational));

                double val = ouflowVals[timeStep];

                // Double.Equals, unlike ==, is true for NaN compared with NaN, so a NaN hydrograph
                // value is skipped rather than added.
                if (!val.Equals(double.NaN))
                    inflow += val;
            }

            return inflow;
        }

        /// <summary>
        /// Rational is constant for the entire storm. Rational hydrograph output is not related to current state of upstream 
        /// or downstream links, hence it should be excluded from integration.
        /// </summary>
        private bool IsRational(double[] hydflows)
        {
            // Only a four-point hydrograph can count as rational, and only when its second and
            // third values are equal. Example: [0,2,2,0] is rational, [0,2,3,0] is not, and any
            // other length is not.
            if (hydflows.Length != 4) return false;
            double t5 = hydflows[1];
            double t10 = hydflows[2];
            return t5 == t10;
        }

        /// <summary>
        /// Series form of the outfall balance: each contributing series is collected first and all
        /// are summed per time index at the end.
        /// </summary>
        private double[] GetTotalOutfallInflowOutflowOverTime(int elementID, int scenarioID, DWOutputReader reader)
        {
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeID = scenario.AlternativeID(ModelingAlternativeType.Offline);

            HmIDCollection incoming, outgoing;
            // The same argument order as in the single-step form, with the same swap on the next
            // line.
            FindConnectedLinks(elementID, scenarioID, out incoming, out outgoing);

            HmIDCollection incomingLinks = outgoing, outgoingLinks = incoming; 
            double[] inflow = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
           
            // Series to add go in incomingLinksInfo and series to subtract in outgoingLinksInfo;
            // every entry is a double array.
            ArrayList incomingLinksInfo = new ArrayList();
            ArrayList outgoingLinksInfo = new ArrayList();
            for (int i = 0; i < incomingLinks.Count; i++)
            {
                int linkID = incomingLinks[i];
                DomainElementType linkType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);

                switch (linkType)
                {
                    case DomainElementType.ConduitElementManager:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        // Each conduit, channel or pump ending here contributes its whole
                        // end-section flow series, signed as read.
                        incomingLinksInfo.Add(reader.LinkResults.GetDoubleLinkResultOverTime(linkID, SectionResultFields.Flow, SectionPositions.EndSection));
                         break;
                    case DomainElementType.GutterLinkElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        incomingLinksInfo.Add(reader.LinkResults.GetDoubleGutterResultOverTime(linkID, GutterResultFields.Depth));
                        break;
                    default:
                        break;
                }
            }

            //Second subtract inflow...
            for (int i = 0; i < outgoingLinks.Count; i++)
            {
                int linkID = outgoingLinks[i];
                DomainElementType linkType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);

                switch (linkType)
                {
                    case DomainElementType.ConduitElementManager:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PumpElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        // End-section flow series of conduits, channels and pumps starting at the
                        // node are subtracted later.
                        outgoingLinksInfo.Add(reader.LinkResults.GetDoubleLinkResultOverTime(linkID, SectionResultFields.Flow, SectionPositions.EndSection));
                        break;
                    case DomainElementType.GutterLinkElementManager:
                        if (!reader.IsLinkValid(linkID)) continue;
                        // Gutter depth series of links starting at the node are placed with the
                        // series to add.
                        incomingLinksInfo.Add(reader.LinkResults.GetDoubleGutterResultOverTime(linkID, GutterResultFields.Depth));
                        break;
                    default:
                        break;
                }
            }

            if (GetHasLocalInflow(elementID))
            {
                // The local inflow series is added as returned by Solve, without taking absolute
                // values.
                incomingLinksInfo.Add(LocalInflowResult.Solve(elementID, scenarioID, ResultDataConnection.TimeStepsInSeconds(scenarioID)));
            }

            //In cases where the pond is not connected to any links.
            //In that case the outflow from the pond will be the unified hydrogrpah.
            //Hence there will be no results from the dynamic wave engine for that node.
            //Essentially, the outflow is same as the inflow to the node.

            ICatchmentOutputReader reader2 = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);

            if (reader2.HasResults(elementID, scenarioID))
            {
                double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                double deltaT = timeSteps[1] - timeSteps[0];
                object[] vals = reader2.GetSummedHydrograph(elementID, scenarioID, false);

                double[] rainDepth = (double[])vals[0];
                double[] outHydraulics = (double[])vals[1];
                bool isRational = IsRational(outHydraulics);

                double[] ouflowVals = DrainageMasterLibrary.GetTotalOutflowOverTime(rainDepth,
                    outHydraulics, timeSteps, GetFuzzyTimeStepUnificationFactor(elementID, scenarioID, isRational));

                // NaN entries of the hydrograph series become 0.0 so they do not turn the summed
                // result into NaN.
                for (int i = 0; i < ouflowVals.Length; i++)
                    if (Double.IsNaN(ouflowVals[i])) ouflowVals[i] = 0.0;

                incomingLinksInfo.Add(ouflowVals);
            }

            // Each index sums the added series and subtracts the others; a series shorter than the
            // result contributes nothing past its end. Example: add [2,2,2], subtract [1,1] gives
            // [1,1,2].
            for( int i=0; i < inflow.Length; i++)
            {
                double flow = 0;
                for (int j=0; j < incomingLinksInfo.Count; j++)
                {
                    double[] vals = (double[])incomingLinksInfo[j];
                    if (i < vals.Length)
                        flow += vals[i];
                }
                for (int j = 0; j < outgoingLinksInfo.Count; j++)
                {
                    double[] vals = (double[])outgoingLinksInfo[j];
                    if (i < vals.Length)
                        flow -= vals[i];
                }
                inflow[i] = flow;
                    
                    
            }
            return inflow;
        }

        /// <summary>
        /// Returns a value only for rational hydrographs: half the average spacing of the time
        /// steps, computed as (last - first) / (2 × count); otherwise NaN. Example: 7 steps from 0
        /// to 3600 seconds give 3600 / 14 ≈ 257.1.
        /// </summary>
        private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID, bool isRational)
        {
            double fuzz;

            if (isRational)
            { //Rational TimeSteps are not part of the integration, they have to be extrapolated (not via discrete calculations)
                double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
                fuzz = (timeSteps[timeSteps.Length - 1] - timeSteps[0]) / (2 * timeSteps.Length); 
            }
            else
                fuzz = Double.NaN;
            return fuzz;
        }


        /// <summary>
        /// Collects the IDs of element types in the data set whose shape is a polyline.
        /// </summary>
        private HmIDCollection GetSupportedLinkTypes()
        {
            IDomainDataSet dataset = ResultDataConnection.DomainDataSet;
            DomainElementTypeCollection linksType = dataset.DomainDataSetType().DomainElementTypes(false);
            HmIDCollection linkTypes = new HmIDCollection();
            for (int i=0; i < linksType.Count; i++)
            {
                if (linksType[i].DomainElementShapeType() == DomainElementShapeType.Polyline)
                {
                    linkTypes.Add(linksType[i].Id);
                }
            }
            return linkTypes;
        }

        /// <summary>
        /// Local inflow at one step, converted to seconds as in GetTotalInflow, or 0 when the
        /// element has no local inflow.
        /// </summary>
        private double GetLocalInflow(int elementID, int scenarioID, int timeStep)
        {
            double localInflow = 0;
            if (GetHasLocalInflow(elementID))
            {
                double timeStepInSeconds = ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
                localInflow = LocalInflowResult.Solve(elementID, scenarioID, timeStepInSeconds);
            }

            return localInflow;
        }

        /// <summary>
        /// Junction inflow at one step: sums the absolute start-section discharges of connected
        /// links that pass the GetLandaVioion check, and falls back to the engine's TotalFlowToNode
        /// when none pass.
        /// </summary>
        private double GetTotalInflowToNode(int elementID, int scenarioID, int timeStep)
        {
            HmIDCollection incomingLinks;
            HmIDCollection outgoingLinks;

            //Get startLinks and stopLinks for this node from the cache
            FindConnectedLinks(elementID, scenarioID, out incomingLinks, out outgoingLinks);

            //Check that load/unload, Start link/Stop link is consistent!
            HmIDCollection validatedLinks = new HmIDCollection();

            //gets all the links that flow into this node (incoming)
            for (int i = 0; i < incomingLinks.Count; i++)
            {
                int incomingLinkID = incomingLinks[i];
                try
                {
                    // Links whose check gives LandaVioion.Negative are kept; links starting at the
                    // node are compared with that value directly, links ending at it with -1 as an
                    // int.
                    if (FLDResultDataConnection.GetLandaVioion(incomingLinkID, scenarioID, timeStep) == LandaVioion.Negative)
                    {
                        validatedLinks.Add(incomingLinkID);
                    }
                }
                catch  //happens when structure for headlosslink does not exist here, legacy FM2.0 data could have this problem
                {
                }
            }
            //gets all the links that flow out of this node (outgoing)
            for (int i = 0; i < outgoingLinks.Count; i++)
            {
                 try
                {
                    int outgoingLinkID = outgoingLinks[i];
                    if ((int)FLDResultDataConnection.GetLandaVioion(outgoingLinkID, scenarioID, timeStep) == -1)
                    {
                        validatedLinks.Add(outgoingLinkID);
                    }
                }
                catch  //happens when structure for headlosslink does not exist here, legacy FM2.0 data could have this problem
                {
                }
            }

            IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker(ResultRecordSetNames.SectionalLinkResults);
            double totalInflow = 0.0;

            // With no checked links, the engine's own node total for this step is returned instead
            // of 0.
            if (validatedLinks.Count == 0)
            {
                DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
                return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.TotalFlowToNode);
            }
              

            //Looop through the outgoing links and add the start section discharge to total inflow of this node
            //The discharge leaving the upstream node is negetive, hence we need to add absolute value
            for (int i = 0; i < validatedLinks.Count; ++i)
            {
                int linkID = validatedLinks[i];

                // Gutter links are left out; each other link adds the magnitude of its
                // start-section discharge. Example: discharges -2.5 and 1.0 give 3.5.
                if (ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID) != (int)DomainElementType.GutterLinkElementManager)
                {
                    totalInflow += Math.Abs(
                    (double)broker.GetValue(linkID, scenarioID, ResultFieldNames.SectionalLinkResults.StartSectionDischarge, timeStep));
                }
            }

            return totalInflow;
        }

        /// <summary>
        /// Builds the series by calling the single-step method once for each time step in the
        /// reader footer; the link lists come from the FindConnectedLinks cache after the first
        /// call.
        /// </summary>
        private double[] GetTotalInflowToNodeOverTime(int elementID, int scenarioID)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            double[] totalInflowOverTime = new double[reader.Footer.NumberOfTimeSteps];

            for (int i = 0; i < totalInflowOverTime.Length; ++i)
            {
                totalInflowOverTime[i] += GetTotalInflowToNode(elementID, scenarioID, i);
            }

            return totalInflowOverTime;
        }

        /// <summary>
        /// Sums the absolute PumpResults_PumpDischarge of each pump at one step; a null or empty
        /// list gives 0, and each list entry must unbox as an int.
        /// </summary>
        private double GetPumpFlow(int elementID, int scenarioID,IList pumpsConnected, int timeStep)
        {
            double pumpFlow = 0;
            if (pumpsConnected != null && pumpsConnected.Count > 0)
            {
                IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker(ResultRecordSetNames.PumpResults);

                for (int i = 0; i < pumpsConnected.Count; ++i)
                {
                    int pumpID = (int)pumpsConnected[i];
                    pumpFlow +=
                        Math.Abs((double)broker.GetValue(pumpID, scenarioID, "PumpResults_PumpDischarge", timeStep));
                }
            }
            return pumpFlow;
        }


        #endregion

        #region results

       
        /// <summary>
        /// Builds the local inflow calculator on first use; after Close sets the field to null, the
        /// next use builds a new one.
        /// </summary>
        private CalculatedLocalInflowResult LocalInflowResult
        {
            get
            {
                if (m_LocalInflowResult == null)
                {
                    m_LocalInflowResult = new CalculatedLocalInflowResult(ResultDataConnection.DomainDataSet);
                }
                return m_LocalInflowResult;
            }
        }

        /// <summary>
        /// Lazily built pond calculator, also rebuilt after Close.
        /// </summary>
        private CalculatedPondOutflowResult PondOutflowResult
        {
            get
            {
                if (m_PondOutflowResult == null)
                {
                    m_PondOutflowResult = new CalculatedPondOutflowResult(ResultDataConnection.DomainDataSet);
                }
                return m_PondOutflowResult;
            }
        }

        /// <summary>
        /// Reads the cached HasLocalInflow field for the element and unboxes its value as a bool.
        /// </summary>
        private bool GetHasLocalInflow(int elementID)
        {

            return (bool)HasLocalInflowField.GetValue(elementID);


        }
        #endregion

        /// <summary>
        /// Both tables are keyed by (scenario, element) Pairs; StartLinks holds links leaving the
        /// node and StopLinks links entering it.
        /// </summary>
        private Hashtable m_StartLinks;
        private Hashtable m_StopLinks;
        /// <summary>
        ///  Caching incoming and outgoing links of a node
        /// </summary>
        private void FindConnectedLinks(int elementID, int scenarioID, out HmIDCollection startLinks, out HmIDCollection stopLinks)
        {
            // A new Pair is created only when the scenario or element differs from the last
            // lookup, so repeated calls for one element reuse the same key object.
            if ( (int) m_Pair.First != scenarioID ||
                  (int) m_Pair.Second != elementID)
            {
                m_Pair = new Pair(scenarioID, elementID);
            }

            // Both tables are filled together, so checking StopLinks alone decides whether the
            // node still needs a lookup.
            if (!StopLinks.Contains(m_Pair))
            {
                IDomainDataSetSearch search = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;
                StopLinks[m_Pair] = search.GetIncomingLinkIDsToNode(elementID);
                StartLinks[m_Pair] = search.GetOutcomingLinkIDsFromNode(elementID);

            }
            // The first out argument gets links leaving the node and the second links entering it;
            // callers name their variables to match that order.
            startLinks = (HmIDCollection)StartLinks[m_Pair];
            stopLinks = (HmIDCollection)StopLinks[m_Pair];
        }

        /// <summary>
        /// Resolved once by field name, the engine type name and the InflowNodeResults record set,
        /// then reused for every element.
        /// </summary>
        private IField HasLocalInflowField
        {
            get
            {
                if (m_HasLocalInflowField == null)
                {
                    m_HasLocalInflowField = ResultDataConnection.DomainDataSet.FieldManager.
                        ResultField(ResultFieldNames.InflowNodeResults.HasLocalInflow,
                        ResultDataConnection.NumericalEngine.NumericalEngineTypeName,
                        ResultRecordSetNames.InflowNodeResults);
                }
                return m_HasLocalInflowField;
            }
        }

        /// <summary>
        /// Created empty on demand, including after Close has set it to null.
        /// </summary>
        private Hashtable StartLinks
        {
            get
            {
                if (m_StartLinks == null) m_StartLinks = new Hashtable();
                return m_StartLinks;
            }
        }

        /// <summary>
        /// Created empty on demand, like StartLinks.
        /// </summary>
        private Hashtable StopLinks
        {
            get
            {
                if (m_StopLinks == null) m_StopLinks = new Hashtable();
                return m_StopLinks;
            }
        }

    }

}
