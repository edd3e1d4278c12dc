/*
 * Answers "FlowOutResults" queries: the total outflow of a network element at one SWMM time step
 * (GetValue) or as a series over all steps (GetValuesOverTime). Each request first tries the
 * scenario's SWMM output reader. If that reader is open and the element is known to the SWMM
 * output, the request is routed by element kind: catchment runoff, outfalls and headwalls, catch
 * basins, wet wells, ponds, or plain node inflow minus flooding. Otherwise it falls back to the
 * DMW hydrograph reader, whose hydrology time steps are mapped onto SWMM steps through the
 * scenario's time step reconciler. Catchment contributions to outfalls are summed by calling back
 * into GetValue and GetValuesOverTime. Helper objects are created lazily and then kept, and the
 * two pond-ID fields have their active alternative reset on every lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain;
using Syrofen.Calculations.SWMM5.Domain.Support;
using Syrofen.Calculations.SWMM5.Library;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Result broker registered under the "FlowOutResults" result type name. Every public entry
    /// point takes an element ID and a scenario ID, and resolves readers and index mappings for
    /// that scenario on each call.
    /// </summary>
    public class SWMMFlowOutResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Backing field for LocalInflowResult. It is used to compute inflow for outfalls that have
        /// no SWMM node mapping.
        /// </summary>
        CalculatedLocalInflowResult m_LocalInflowResult;
        /// <summary>
        /// Backing field for the lazily created CatchmentOutflowResult property.
        /// </summary>
        Syrofen.CivilStorm.Calculations.Common.CatchmentOutflowResult _CatchmentOutflowResult;
        /// <summary>
        /// Backing field for NetworkHelper. It is built on first use from the domain data set.
        /// </summary>
        SwmmNetworkHelper _NetworkHelper;
        /// <summary>
        /// "Physical_UpstreamPondID" field on base link elements, used to find pond outlets that
        /// point at a given pond. GetPondDownstreamLink sets its ActiveAlternativeID on every call,
        /// so the field is shared mutable state.
        /// </summary>
        IAlternativeField _UpstreamPondField;
        /// <summary>
        /// The same "Physical_UpstreamPondID" field, resolved for headwall elements so that
        /// headwalls draining a pond can be found the same way.
        /// </summary>
        IAlternativeField _HwUpstreamPondField;

        /// <summary>
        /// Hands the result type name to the base class and resolves both upstream-pond fields
        /// once, for the lifetime of the broker.
        /// </summary>
        public SWMMFlowOutResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "FlowOutResults") 
        {
            _UpstreamPondField = (IAlternativeField)resultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamPondID", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BaseLinkElementManager, 0);
            _HwUpstreamPondField = (IAlternativeField)resultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamPondID",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.Headwall, 0);
        }

        /// <summary>
        /// Returns a boxed double and never null. When the SWMM reader is open and the element is
        /// known to SWMM, only TotalFlowOut gets a value and any other field name yields NaN,
        /// without trying the DMW reader. Otherwise only junctions, outfalls and headwalls with DMW
        /// results get a value, and everything else gets NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                // An element counts as known to the SWMM output if it maps to a node, maps to a
                // catchment, or has an element code.
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID) 
                    || SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID) 
                    || SWMMResultDataConnection.HasElementCode(elementID, scenarioID))
                {
                    if (fieldTypeName == SWMMResultTypeNames.FlowOutResults_TotalFlowOut)
                        return GetTotalOutflow(elementID, scenarioID, timeStep, reader);
                    return double.NaN; //no ppk results, return consistent with previous behavior
                }
            }

            // Reached when the SWMM reader is closed, or when the element is unknown to the SWMM
            // output.
            var dmwReader = SWMMResultDataConnection.DMWHydrographOutputReader(scenarioID);
            DomainElementType domainElementType = (DomainElementType)(SWMMResultDataConnection.DomainDataSet.DomainElementTypeID(elementID));
            if ((domainElementType == DomainElementType.Junction 
                || domainElementType == DomainElementType.OutfallElementManager 
                || (int)domainElementType == (int)DomainElementType.Headwall)
                )
            {
                if (dmwReader.HasResults(elementID, scenarioID))
                {
                    // The DMW hydrograph is indexed by hydrology time step, while the caller's
                    // timeStep is a SWMM index. The reconciler converts one into the other before
                    // the flow is read.
                    var timeReconciler = SWMMResultDataConnection.HydrologyTimeStepReconciler(scenarioID);
                    int hydrologyTimeStep = timeReconciler.GetHydrologyIndexFromSwmmIndex(timeStep);
                    return dmwReader.GetFlowAt(elementID, scenarioID, hydrologyTimeStep);
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Array version of GetValue. There are two differences. An unsupported field name on a
        /// SWMM-known element throws IndexOutOfRangeException instead of returning NaN. The DMW
        /// fallback is not limited to junctions, outfalls and headwalls, so any element with DMW
        /// results is served.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var reader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)
                    || SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID)
                    || SWMMResultDataConnection.HasElementCode(elementID, scenarioID))
                {
                    if (fieldTypeName == SWMMResultTypeNames.FlowOutResults_TotalFlowOut)
                        return GetTotalOutflowOverTime(elementID, scenarioID, reader);
                    throw new System.IndexOutOfRangeException();
                }
            }


              // Fallback path: the SWMM reader is closed or the element is unknown to it.
              var DMWReader = SWMMResultDataConnection.DMWHydrographOutputReader(scenarioID);
           

              if (DMWReader.HasResults(elementID, scenarioID))
              {

                  double[] timeStepsInSeconds = null;
                  // The scenario time step list must hold at least two entries, or the step length
                  // on the next line throws IndexOutOfRangeException.
                  timeStepsInSeconds = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID);

                  var hydrologyTimeStepLength = timeStepsInSeconds[1] - timeStepsInSeconds[0];

                  // The summed hydrograph arrives as an object array: times at index 0 and flows
                  // at index 1. Both are cast to double arrays.
                  object[] hydrographObjects = DMWReader.GetSummedHydrograph(elementID, scenarioID, false);
                  double[] hydraulicHydrographTimes = (double[])hydrographObjects[0];
                  double[] hydraulicHydrographFlows = (double[])hydrographObjects[1];


                  var timeReconciler = SWMMResultDataConnection.HydrologyTimeStepReconciler(scenarioID);

                  // Drops the hydrology entries that come before the SWMM results start, so the
                  // series lines up with SWMM steps. For example, HydroStartIndex 3 and 100
                  // hydrograph flows give a 97-entry result.
                  var result =hydraulicHydrographFlows
                      .Skip(timeReconciler.HydroStartIndex)
                      .ToArray();

                  return result; 

              }

            // Elements with results in neither reader get the NaN-filled array from the base
            // class.
            return NaNDoubleArray(scenarioID);
         }

        /// <summary>
        /// True only for a four-point flow array whose second and third values are equal. For
        /// example, {0, 5, 5, 0} gives true, {0, 5, 6, 0} gives false, and any other length gives
        /// false.
        /// </summary>
        private bool IsRational(double[] hydflows)
        {
            bool isRational = false;
            if (hydflows.Length == 4)
            {
                var firstFlow = hydflows[1];
                var secondFlow = hydflows[2];
                if (firstFlow == secondFlow)
                    isRational = true;
            }
            return isRational;
        }

        /// <summary>
        /// When isRational is true, the result is (last time - first time) / (2 × number of steps),
        /// taken from the scenario's time steps. For example, 13 steps from 0 to 3600 s give 3600 /
        /// 26 ≈ 138.5. When isRational is false, the result is NaN.
        /// </summary>
        private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID, bool isRational)
        {
            double fuzzyTimeStepUnificationFactor;
          
            if (isRational)
            {
                double[] deltaTimesupersaturated = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID);
                fuzzyTimeStepUnificationFactor = ((deltaTimesupersaturated[deltaTimesupersaturated.Length - 1] - deltaTimesupersaturated[0]) / (2 * deltaTimesupersaturated.Length));
            }
            else
                 fuzzyTimeStepUnificationFactor = double.NaN;
            return fuzzyTimeStepUnificationFactor;
        }

        /// <summary>
        /// Single-step dispatcher. The catchment check comes before the type checks, so a mapped
        /// catchment always reports runoff. Headwalls go through the outfall path. Types not listed
        /// fall through to node total inflow minus flooding.
        /// </summary>
        private double GetTotalOutflow(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
            {
                int catchmentIndex = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);
                // GetValues fills every output, but only the runoff value is used here.
                float precipitation, snow, evaporation, infiltration, runoff, gutterSpread, gutterDepth;
                float[] groundwater;

                reader.DynamicResults.SubcatchmentResult.GetValues(catchmentIndex, timeStep, out precipitation, out snow,
                    out evaporation, out infiltration, out runoff, out gutterSpread, out gutterDepth, out groundwater);

                // SWMM stores results as floats. The runoff is widened to double using the
                // invariant culture.
                return Convert.ToDouble(runoff, System.Globalization.CultureInfo.InvariantCulture);
            }

            DomainElementType domainElementType = (DomainElementType)(ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID));
            // Headwalls are compared through their int value and are handled exactly like
            // outfalls.
            if (domainElementType == DomainElementType.OutfallElementManager || (int)domainElementType == (int)DomainElementType.Headwall)
                return GetTotalOutflowForOutfall(elementID, scenarioID, timeStep, reader);
            if (domainElementType == DomainElementType.CatchBasinElementManager)
                return GetTotalOutflowForCatchBasin(elementID, scenarioID, timeStep, reader);
            if (domainElementType == DomainElementType.WetWellElementManager)
                return GetTotalOutflowForWetWell(elementID, scenarioID, timeStep, reader);
            if (domainElementType == DomainElementType.PondElementManager) //pond is old style for MSFAS
                return GetTotalOutflowForPond(elementID, scenarioID, timeStep, reader);
            // Default path. For example, inflow 2.5 and flooding 0.4 give 2.1. If the element is
            // not a mapped node, both values are NaN, so the result is NaN.
            double inflow;
            double flooding;
            GetTotalInflowAndFlooding(elementID, scenarioID, timeStep, reader, out inflow, out flooding);
            return inflow - flooding;
        }

        /// <summary>
        /// Three cases, checked in order. If the encoder reports a basic outfall link, the standard
        /// link-plus-lateral rule applies. A boundary element outfall uses net link flow plus
        /// catchment runoff. Anything else gets total inflow, either from the node or from the
        /// local inflow solver.
        /// </summary>
        private double GetTotalOutflowForOutfall(int outfallID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            var encoder = SWMMResultDataConnection.GetMetaDataEncoder(scenarioID);
            int linkID;
            bool isIncomingLink;
            if (encoder.GetBasicOutfallData(outfallID, out linkID, out isIncomingLink))
                return GetTotalOutflowForStandardOutfall(outfallID, scenarioID, timeStep, reader, linkID, isIncomingLink);
            int pseudoNodeID;
            bool isBoundaryElementLink = encoder.GetOutfallIsBoundaryElement(outfallID, out pseudoNodeID);
            if (isBoundaryElementLink)
            {
                return GetTotalOutflowForBoundaryElementOutfall(outfallID, scenarioID, timeStep, reader);
            }

            return GetTotalInflow(outfallID, scenarioID, timeStep, reader);
        }

        /// <summary>
        /// Public. Flow in the outfall's link counts positive when the link enters the outfall and
        /// negative when it leaves. The node's lateral inflow is then added. For example, an
        /// incoming flow of 3.0 plus a lateral of 0.5 gives 3.5, while the same flow on an outgoing
        /// link gives -2.5. If neither the link nor the node is mapped, the result is 0.
        /// </summary>
        public double GetTotalOutflowForStandardOutfall(int outfallID, int scenarioID, int timeStep,
                                                        SWMMResultReader reader, int linkID, bool isIncoming)
        {
            double outflow = 0;
            if (SWMMResultDataConnection.IsMappedLink(linkID, scenarioID))
            {
                int linkIndex = SWMMResultDataConnection.LinkIndex(linkID, scenarioID);
                double flow = GetLinkFlow(linkIndex, timeStep, reader);
                outflow += isIncoming ? flow : -flow;
            }

            if (SWMMResultDataConnection.IsMappedNode(outfallID, scenarioID))
            {
                int outfallNodeIndex = SWMMResultDataConnection.NodeIndex(outfallID, scenarioID);
                outflow += GetNodeLateralInflow(outfallNodeIndex, timeStep, reader);
            }

            return outflow;
        }

        /// <summary>
        /// Uses net flow into the node (incoming minus outgoing) rather than outflow only, and adds
        /// the runoff of catchments attached to the node.
        /// </summary>
        private double GetTotalOutflowForBoundaryElementOutfall(int outfallID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            double linkFlowThroughBEL = GetSummedLinkFlowForNode(outfallID, scenarioID, timeStep, reader, false);
            //no need to read in boundary element inflow since it is encoded back into the total flow 
            double catchmentInflow = GetSummedCatchmentInflowForNode(outfallID, scenarioID, timeStep);
            return linkFlowThroughBEL + catchmentInflow;
        }

        /// <summary>
        /// Each attached catchment is evaluated through GetValue, so it goes through the full
        /// reader and dispatch logic. The unboxing cast works because GetValue always returns a
        /// double. No catchments give 0, and one NaN catchment makes the whole sum NaN.
        /// </summary>
        private double GetSummedCatchmentInflowForNode(int nodeID, int scenarioID, int timeStep)
        {
            var connectedCatchmentData = NetworkHelper.GetCatchmentsForNode(nodeID, scenarioID, SWMMResultDataConnection);
            double summedInflow = 0;
            foreach (var catchmentData in connectedCatchmentData)
            {
                summedInflow += (double)GetValue(catchmentData.CatchmentID, scenarioID, SWMMResultTypeNames.FlowOutResults_TotalFlowOut, timeStep);
            }
            return summedInflow;
        }

        /// <summary>
        /// Sums, at this step, the flow in the downstream SWMM link of every pond outlet link and
        /// every headwall whose upstream pond field equals pondID. With no such outlets the result
        /// is 0.
        /// </summary>
        private double GetTotalOutflowForPond(int pondID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            var outletLinks = GetAssociatedPondOutletsDownstreamLinkIndices(pondID, scenarioID);
            // GetPondDownstreamLink returns a new list each time, so appending headwall links to
            // it changes no shared collection.
            outletLinks.AddRange(GetAssociatedHeadwallsDownstreamLinkIndices(pondID, scenarioID));
            double outflow = 0;
            foreach (var outlet in outletLinks)
            {
                outflow += GetLinkFlow(outlet, timeStep, reader);
            }
            return outflow;
        }

        private List<int> GetAssociatedHeadwallsDownstreamLinkIndices(int pondID, int scenarioID)
        {
            return GetPondDownstreamLink(pondID, DomainElementType.Headwall, scenarioID, _HwUpstreamPondField);
        }

        private List<int> GetAssociatedPondOutletsDownstreamLinkIndices(int pondID, int scenarioID)
        {
            return GetPondDownstreamLink(pondID, DomainElementType.BaseLinkElementManager, scenarioID, _UpstreamPondField);
        }

        /// <summary>
        /// Selects all elements of nodeType whose upstream-pond field equals pondID in the
        /// scenario's physical alternative. Each one is turned into a SWMM link index. Elements
        /// without an element code add nothing. A segmented link adds just one of its two bounding
        /// segments.
        /// </summary>
        private List<int> GetPondDownstreamLink(int pondID, DomainElementType nodeType, int scenarioID, IAlternativeField upstreamPondIDField)
        {
            var manager = ResultDataConnection.DomainDataSet.DomainElementManager((int)nodeType);
            int alternativeID = GetAlternativeIDFromScenarioID(scenarioID, AlternativeType.PhysicalAlternative);
            // This must be set before the filter runs so that the filter reads the scenario's
            // alternative. Because the field object is shared, the value stays set after the call
            // returns.
            upstreamPondIDField.ActiveAlternativeID = alternativeID;
            var context = new FilterContext(upstreamPondIDField, ComparisonOperator.EqualTo, pondID);
            var filterContexts = new FilterContextCollection(1);
            filterContexts.Add(context);
            // The ID collection is disposed when the block ends. The returned list holds copied
            // ints and does not depend on it.
            using (HmIDCollection ids = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                var downstreamLinks = new List<int>();
                for (int i = 0; i < ids.Count; i++)
                {
                    int id = ids[i];
                    // Element codes for these elements are looked up by the negated element ID,
                    // and the code obtained is the link's ID.
                    if (SWMMResultDataConnection.HasElementCode(-id, scenarioID))
                    {
                        int linkID = SWMMResultDataConnection.ElementCode(-id, scenarioID);
                        // For a segmented link, the segment chosen is the one at the outlet
                        // element's end: the last segment when the link's start node is not this
                        // element, otherwise the first.
                        if (SWMMResultDataConnection.IsSegmentedLink(linkID, scenarioID))
                        {
                            int firstSegment;
                            int lastSegment;
                            SWMMResultDataConnection.GetBoundingSegmentIndexesForSegmentedLinks(linkID, scenarioID, out firstSegment, out lastSegment);
                            if (IsPondOutletLinkReversed(id, linkID))
                                downstreamLinks.Add(lastSegment);
                            else
                                downstreamLinks.Add(firstSegment);
                        }
                        else if (SWMMResultDataConnection.IsMappedLink(linkID, scenarioID))
                        {
                            downstreamLinks.Add(SWMMResultDataConnection.LinkIndex(linkID, scenarioID));
                        }
                    }
                }
                return downstreamLinks;
            }
        }

        /// <summary>
        /// Reads the link's topology start node through a domain element field. The link counts as
        /// reversed whenever that start node is not the given outlet element.
        /// </summary>
        private bool IsPondOutletLinkReversed(int pondOutletID, int linkID)
        {
            var topStartNodeIDField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 21);
            int topStartNodeID = (int)topStartNodeIDField.GetValue(linkID);
            return topStartNodeID != pondOutletID;
        }

        /// <summary>
        /// A wet well's outflow is the outflow-only sum of its bounding links.
        /// </summary>
        private double GetTotalOutflowForWetWell(int wwID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            return GetSummedLinkFlowForNode(wwID, scenarioID, timeStep, reader);
        }

        /// <summary>
        /// With computeAsOutflow true, only flow leaving the node counts. With it false, the result
        /// is net flow into the node.
        /// </summary>
        private double GetSummedLinkFlowForNode(int nodeID, int scenarioID, int timeStep, SWMMResultReader reader, bool computeAsOutflow = true)
        {
            var boundingLinks = NetworkHelper.GetConnectingLinkData(nodeID, scenarioID, SWMMResultDataConnection);
            if (computeAsOutflow)
                return GetSummedLinkedFlowOutflowOnly(boundingLinks, timeStep, reader);
            return GetTotalSummedLinkFlow(boundingLinks, timeStep, reader);
        }

        /// <summary>
        /// A link counts as outflow when it leaves the node with non-negative flow, or when it
        /// enters the node with negative (reversed) flow. For example, outgoing +2, incoming -1 and
        /// incoming +4 give 2 + 1 = 3.
        /// </summary>
        private double GetSummedLinkedFlowOutflowOnly(List<SwmmNetworkHelper.LinkData> boundingLinks, int timeStep, SWMMResultReader reader)
        {
            double outflow = 0;
            foreach (var linkData in boundingLinks)
            {
                double flow = GetLinkFlow(linkData.LinkIndex, timeStep, reader);
                if (flow >= 0 && !linkData.IsIncomingLink)
                    outflow += flow;
                else if (flow < 0 && linkData.IsIncomingLink)
                    outflow += -flow;
            }
            return outflow;
        }

        /// <summary>
        /// Incoming links add their flow and outgoing links subtract it, so the sum is net inflow
        /// to the node despite the variable name. For example, incoming 4 and outgoing 1.5 give
        /// 2.5.
        /// </summary>
        private double GetTotalSummedLinkFlow(List<SwmmNetworkHelper.LinkData> boundingLinks, int timeStep, SWMMResultReader reader)
        {
            double outflow = 0;
            foreach (var linkData in boundingLinks)
            {
                double flow = GetLinkFlow(linkData.LinkIndex, timeStep, reader);
                if (linkData.IsIncomingLink)
                    outflow += flow;
                else
                    outflow -= flow;
            }
            return outflow;
        }

        /// <summary>
        /// Reads one link record at the given step and keeps only its flow, widened to double.
        /// </summary>
        private double GetLinkFlow(int linkIndex, int timeStep, SWMMResultReader reader)
        {
            float depth, flow, volume, froude, toplosses, wavespeed;
            float[] allvelocities;
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out depth, out flow, out volume, out froude, out toplosses, out wavespeed, out allvelocities);
            return flow;
        }

        /// <summary>
        /// Reads one node record at the given step and keeps only its lateral inflow.
        /// </summary>
        private double GetNodeLateralInflow(int nodeIndex, int timeStep, SWMMResultReader reader)
        {
            float depth, head, volume, nodeLateralInflow, totalInflow, flooding;
            float[] ponded;
            reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out depth, out head, out volume, out nodeLateralInflow, out totalInflow, out flooding, out ponded);
            return nodeLateralInflow;
        }

        /// <summary>
        /// Flooding always comes from the SWMM node, or is NaN if the node is unmapped. For a catch
        /// basin with a gutter that is not two-node, inflow is replaced by the FlowInResults
        /// broker's TotalFlowIn. Every other catch basin uses the node's own total inflow.
        /// </summary>
        private double GetTotalOutflowForCatchBasin(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            double inflow;
            double flooding;
            GetTotalInflowAndFlooding(elementID, scenarioID, timeStep, reader, out inflow, out flooding);

            if (CatchBasinHasGutter(elementID, scenarioID) && !IsTwoNodeCatchBasin(elementID, scenarioID))
            {
                // Cross-broker call. The boxed result is unboxed to double, so that broker must
                // return a double for this field.
                inflow = (double)ResultDataConnection.ResultRecordDataBroker(SWMMResultTypeNames.FlowInResults).GetValue(elementID, scenarioID, SWMMResultTypeNames.FlowInResults_TotalFlowIn, timeStep);
                return inflow - flooding;               
            }
            if (CatchBasinHasGutter(elementID, scenarioID) && IsTwoNodeCatchBasin(elementID, scenarioID))
            {
                return inflow - flooding;
            }

            return inflow - flooding;
        }

        /// <summary>
        /// Both outputs are NaN for an element that is not a mapped node, so any inflow minus
        /// flooding computed from them is NaN as well.
        /// </summary>
        private void GetTotalInflowAndFlooding(int elementID, int scenarioID, int timeStep, SWMMResultReader reader, out double inflow, out double flooding)
        {
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                float depth, head, volume, lateralInflow, totalInflow, nodeFlooding;
                float[] allInflows;
                reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out depth, out head, out volume, out lateralInflow, out totalInflow, out nodeFlooding, out allInflows);
                inflow = totalInflow;
                flooding = nodeFlooding;
            }
            else
            {
                inflow = double.NaN;
                flooding = double.NaN;
            }
        }

        /// <summary>
        /// Series counterpart of GetTotalOutflow, with the same dispatch order. If no branch
        /// applies, a junction gets null and any other element gets a NaN-filled array.
        /// </summary>
        private double[] GetTotalOutflowOverTime(int elementID, int scenarioID, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
            {
                int catchmentIndex = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);
                return ArrayLibrary.ToDoubleArray(reader.DynamicResults.SubcatchmentResult.GetRunoffOverTime(catchmentIndex));
            }

            DomainElementType domainElementType = (DomainElementType)(ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID));
            if (domainElementType == DomainElementType.OutfallElementManager || (int)domainElementType == (int)DomainElementType.Headwall)
                return GetTotalOutflowOverTimeForOutfall(elementID, scenarioID, reader);
            if (domainElementType == DomainElementType.CatchBasinElementManager)
                return TotalOutflowOverTimeForCatchBasin(elementID, scenarioID, reader);
            if (domainElementType == DomainElementType.WetWellElementManager)
                return GetTotalOutflowOverTimeForWetWells(elementID, scenarioID, reader);
            if (domainElementType == DomainElementType.PondElementManager) //old MFAS defined with pond objects
                return GetTotalOutflowOverTimeForPond(elementID, scenarioID, reader);
            // Per-step inflow minus flooding. The result length follows the flooding series, so
            // the inflow series must be at least as long.
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                var floodingValues = reader.DynamicResults.NodeResult.GetFloodingOverTime(nodeIndex);
                var inflowValues = reader.DynamicResults.NodeResult.GetInflowOverTime(nodeIndex);
                double[] retVals = new double[floodingValues.Length];
                for (int i = 0; i < retVals.Length; i++)
                {
                    retVals[i] = Convert.ToDouble(inflowValues[i] - floodingValues[i]);
                }
                return retVals;
            }

            return ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Junction ? null : NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Series counterpart of GetTotalOutflowForOutfall, with the same three cases in the same
        /// order.
        /// </summary>
        private double[] GetTotalOutflowOverTimeForOutfall(int outfallID, int scenarioID, SWMMResultReader reader)
        {
            var encoder = SWMMResultDataConnection.GetMetaDataEncoder(scenarioID);
            int linkID;
            bool isIncomingLink;
            if (encoder.GetBasicOutfallData(outfallID, out linkID, out isIncomingLink))
                return GetOutflowForRegularOutfall(outfallID, scenarioID, linkID, isIncomingLink, reader);
            int pseudoNodeID;
            bool isBoundaryElementLink = encoder.GetOutfallIsBoundaryElement(outfallID, out pseudoNodeID);
            if (isBoundaryElementLink)
            {
                return GetOutflowForBoundaryElementOutfall(outfallID, scenarioID, reader);
            }

            return GetTotalInflowsOverTime(outfallID, scenarioID, reader);
        }

        /// <summary>
        /// When both the link and the node are mapped, each step is lateral inflow plus the link
        /// flow, signed by direction. When only one is mapped, that series is returned as-is,
        /// without the direction sign. When neither is mapped, the result is the NaN array.
        /// </summary>
        private double[] GetOutflowForRegularOutfall(int outfallID, int scenarioID,
                                                     int linkID, bool isIncomingLink, SWMMResultReader reader)
        {
            float[] flowValues = null;
            if (SWMMResultDataConnection.IsMappedLink(linkID, scenarioID))
            {
                int linkIndex = SWMMResultDataConnection.LinkIndex(linkID, scenarioID);
                flowValues = reader.DynamicResults.LinkResult.GetFlowOverTime(linkIndex);
            }

            float[] nodeLateralInflows = null;
            if (SWMMResultDataConnection.IsMappedNode(outfallID, scenarioID))
            {
                int outfallNodeIndex = SWMMResultDataConnection.NodeIndex(outfallID, scenarioID);
                nodeLateralInflows = reader.DynamicResults.NodeResult.GetLateralInflowsOverTime(outfallNodeIndex);
            }

            if (flowValues == null && nodeLateralInflows == null)
                return NaNDoubleArray(scenarioID);
            if (flowValues == null)
                return FloatArrayToDoubleArray(nodeLateralInflows);
            if (nodeLateralInflows == null)
                return FloatArrayToDoubleArray(flowValues);

            // The length is taken from the lateral inflow series, so the link flow series must be
            // at least as long.
            double[] retValues = new double[nodeLateralInflows.Length];
            for (int i = 0; i < retValues.Length; i++)
            {
                retValues[i] = nodeLateralInflows[i] + (isIncomingLink ? flowValues[i] : -flowValues[i]);
            }
            return retValues;
        }

        /// <summary>
        /// Net link flow series plus the summed catchment runoff series. Without attached
        /// catchments, the link series is returned unchanged.
        /// </summary>
        private double[] GetOutflowForBoundaryElementOutfall(int outfallID, int scenarioID, SWMMResultReader reader)
        {
            double[] boundingLinksSummed = GetSummedLinkFlowsForElement(outfallID, scenarioID, reader, false);
            double[] catchmentInflows = GetSummedCatchmentInflowsForNode(outfallID, scenarioID);
            if (catchmentInflows == null)
                return boundingLinksSummed;
            double[] retVals = new double[boundingLinksSummed.Length];
            for (int i = 0; i < retVals.Length; i++)
            {
                retVals[i] = boundingLinksSummed[i] + catchmentInflows[i];
            }
            return retVals;
        }

        /// <summary>
        /// No attached catchments give null, and callers treat that as "nothing to add". A single
        /// catchment's series is returned directly. Several catchments are each stored in their
        /// vals member and then summed per step over the scenario's step count, so each series must
        /// be at least that long.
        /// </summary>
        private double[] GetSummedCatchmentInflowsForNode(int nodeID, int scenarioID)
        {
            var connectedCatchmentData = NetworkHelper.GetCatchmentsForNode(nodeID, scenarioID, SWMMResultDataConnection);
            if (connectedCatchmentData.Count == 0)
                return null;
            if (connectedCatchmentData.Count == 1)
                return (double[])GetValuesOverTime(connectedCatchmentData[0].CatchmentID, scenarioID, SWMMResultTypeNames.FlowOutResults_TotalFlowOut);
            foreach (var catchmentData in connectedCatchmentData)
            {
                catchmentData.vals = (double[])GetValuesOverTime(catchmentData.CatchmentID, scenarioID, SWMMResultTypeNames.FlowOutResults_TotalFlowOut);
            }
            var retValues = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
            for (int i = 0; i < retValues.Length; i++)
            {
                foreach (var catchmentData in connectedCatchmentData)
                {
                    retValues[i] += catchmentData.vals[i];
                }
            }
            return retValues;
        }

        private double[] GetTotalOutflowOverTimeForWetWells(int wwID, int scenarioID, SWMMResultReader reader)
        {
            return GetSummedLinkFlowsForElement(wwID, scenarioID, reader);
        }

        /// <summary>
        /// Public. Loads each bounding link's flow series into its LinkData.Vals, then sums either
        /// outflow only or net inflow. Each link's series must cover every scenario time step.
        /// </summary>
        public double[] GetSummedLinkFlowsForElement(int elementID, int scenarioID, SWMMResultReader reader, bool computeOuflowOnly = true)
        {
            var boundingLinks = NetworkHelper.GetConnectingLinkData(elementID, scenarioID, SWMMResultDataConnection);
            foreach (var linkData in boundingLinks)
            {
                linkData.Vals = reader.DynamicResults.LinkResult.GetFlowOverTime(linkData.LinkIndex);
            }
            if (computeOuflowOnly)
                return GetSummedLinkFlowsForElementOutflowOnly(boundingLinks, scenarioID);
            return GetSummedLinkFlowsForElementsTotal(boundingLinks, scenarioID);

        }

        /// <summary>
        /// Per-step version of the outflow-only rule in GetSummedLinkedFlowOutflowOnly.
        /// </summary>
        private double[] GetSummedLinkFlowsForElementOutflowOnly(List<SwmmNetworkHelper.LinkData > boundingLinks, int scenarioID)
        {
            var retValues = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
            for (int i = 0; i < retValues.Length; i++)
            {
                foreach (var linkData in boundingLinks)
                {
                    double flow = linkData.Vals[i];
                    if (flow >= 0 && !linkData.IsIncomingLink)
                        retValues[i] += flow;
                    else if (flow < 0 && linkData.IsIncomingLink)
                        retValues[i] += -flow;
                }

            }
            return retValues;
        }

        /// <summary>
        /// Per-step version of the net-inflow rule in GetTotalSummedLinkFlow.
        /// </summary>
        private double[] GetSummedLinkFlowsForElementsTotal(List<SwmmNetworkHelper.LinkData> boundingLinks, int scenarioID)
        {
            var retVal = new double[ResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
            for (int i = 0; i < retVal.Length; i++)
            {
                foreach (var linkData in boundingLinks)
                {
                    double flow = linkData.Vals[i];
                    if (linkData.IsIncomingLink)
                        retVal[i] += flow;
                    else
                        retVal[i] -= flow;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Copies the first outlet's flow series into a double array and adds the others step by
        /// step. With no outlets, the result is the NaN array, whereas the single-step pond method
        /// returns 0 in that case.
        /// </summary>
        private double[] GetTotalOutflowOverTimeForPond(int pondID, int scenarioID, SWMMResultReader reader)
        {
            var outletLinks = GetAssociatedPondOutletsDownstreamLinkIndices(pondID, scenarioID);
            outletLinks.AddRange(GetAssociatedHeadwallsDownstreamLinkIndices(pondID, scenarioID));
            var outletFlows = new List<float[]>();
            foreach (var outlet in outletLinks)
            {
                outletFlows.Add(reader.DynamicResults.LinkResult.GetFlowOverTime(outlet));
            }
            if (outletFlows.Count > 0)
            {
                var retVals = FloatArrayToDoubleArray(outletFlows[0]);
                for (int i = 1; i < outletFlows.Count; i++)
                {
                    for (int k = 0; k < retVals.Length; k++)
                        retVals[k] += outletFlows[i][k];
                }
                return retVals;
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Series counterpart of GetTotalOutflowForCatchBasin. Flooding comes from the node. A
        /// gutter catch basin that is not two-node takes inflow from the FlowInResults broker, and
        /// the other cases use the node's inflow series. An unmapped node gives the NaN array.
        /// </summary>
        private double[] TotalOutflowOverTimeForCatchBasin(int elementID, int scenarioID, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int gradeCeilingIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                var floodingValues = reader.DynamicResults.NodeResult.GetFloodingOverTime(gradeCeilingIndex);
                var retVals = new double[floodingValues.Length];
                if (CatchBasinHasGutter(elementID, scenarioID) && !IsTwoNodeCatchBasin(elementID, scenarioID))
                {
                    var inflows = (double[])ResultDataConnection.ResultRecordDataBroker(SWMMResultTypeNames.FlowInResults).GetValuesOverTime(elementID, scenarioID, SWMMResultTypeNames.FlowInResults_TotalFlowIn);
                    for (int i = 0; i < retVals.Length; i++)
                        retVals[i] = inflows[i] - floodingValues[i];
                }
                else if (CatchBasinHasGutter(elementID, scenarioID) && IsTwoNodeCatchBasin(elementID, scenarioID))
                {
                    var inflows = reader.DynamicResults.NodeResult.GetInflowOverTime(gradeCeilingIndex);
                    for (int i = 0; i < retVals.Length; i++)
                        retVals[i] = inflows[i] - floodingValues[i];
                }
                else
                {
                    var inflows = reader.DynamicResults.NodeResult.GetInflowOverTime(gradeCeilingIndex);
                    for (int i = 0; i < retVals.Length; i++)
                        retVals[i] = inflows[i] - floodingValues[i];
                }
                return retVals;
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// A catch basin is treated as having a gutter when it has an element code.
        /// </summary>
        private bool CatchBasinHasGutter(int cbID, int scenarioID)
        {
            return SWMMResultDataConnection.HasElementCode(cbID, scenarioID);
        }

        /// <summary>
        /// A catch basin is treated as two-node when its own ID is also mapped as a SWMM link.
        /// </summary>
        private bool IsTwoNodeCatchBasin(int cbID, int scenarioID)
        {
            return SWMMResultDataConnection.IsMappedLink(cbID, scenarioID);
        }

        /// <summary>
        /// A mapped node reads its entry from the step's all-node inflow array. An unmapped element
        /// is solved by the local inflow calculator at that step's time in seconds, so timeStep
        /// must be a valid index into the scenario's time steps.
        /// </summary>
        private double GetTotalInflow(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                return reader.DynamicResults.NodeResult.GetAllInflows(timeStep)[nodeIndex];
            }

            double timeStepSeconds = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
            return LocalInflowResult.Solve(elementID, scenarioID, timeStepSeconds);
        }

        /// <summary>
        /// Series counterpart of GetTotalInflow. A mapped node uses its inflow series, and an
        /// unmapped element is solved over all scenario time steps.
        /// </summary>
        private double[] GetTotalInflowsOverTime(int elementID, int scenarioID, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                return ArrayLibrary.ToDoubleArray(reader.DynamicResults.NodeResult.GetInflowOverTime(nodeIndex));
            }

            double[] timeStepsInSeconds = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID);
            return LocalInflowResult.Solve(elementID, scenarioID, timeStepsInSeconds);
        }

        /// <summary>
        /// Created on first access and then reused for the life of the broker.
        /// </summary>
        private CalculatedLocalInflowResult LocalInflowResult
        {
            get
            {
                return m_LocalInflowResult = m_LocalInflowResult ??
                                             new CalculatedLocalInflowResult(SWMMResultDataConnection.DomainDataSet);
            }
        }

        /// <summary>
        /// Created on first access from the result connection and then reused.
        /// </summary>
        private Syrofen.CivilStorm.Calculations.Common.CatchmentOutflowResult CatchmentOutflowResult
        {
            get
            {
                return _CatchmentOutflowResult = _CatchmentOutflowResult ??
                                                  new Syrofen.CivilStorm.Calculations.Common.CatchmentOutflowResult(ResultDataConnection);
            }
        }

        /// <summary>
        /// Created on first access from the domain data set and then reused. It supplies the
        /// connecting links and attached catchments of a node.
        /// </summary>
        private SwmmNetworkHelper NetworkHelper
        {
            get
            {
                if (_NetworkHelper == null)
                    _NetworkHelper = new SwmmNetworkHelper(ResultDataConnection.DomainDataSet);
                return _NetworkHelper;
            }
        }
    }
}
