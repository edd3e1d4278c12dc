/*
 * Serves the bounding velocity results of a SWMM run for one element, scenario and time step, or
 * as a series over all time steps. The reader from OutputReader supplies each link's signed
 * velocity, which is used only to decide whether flow in a link is reversed at a time step. The
 * reader from SWOutputReader supplies the VelocityIn and VelocityOut values that are returned. A
 * mapped link gets its own value directly. A node gets the largest value among its connected links
 * whose flow direction matches the requested field, and the series path loads every link's arrays
 * once before it walks the time steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Passes "BoundingVelocityResults" to the base; the field names tested below all carry that
    /// prefix followed by _VelocityIn or _VelocityOut.
    /// </summary>
    public class SWMMBoundingVelocityResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        private BoundedResultsHelper _ResultHelper;
        public SWMMBoundingVelocityResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection, BoundedResultsHelper resultHelper)
            : base(resultDataConnection, "BoundingVelocityResults")
        {
            _ResultHelper = resultHelper;
        }        

        #region Overrides of ResultsRecordDataBrokerBase

        /// <summary>
        /// Returns a boxed double. NaN means the output is not open, the element is neither a
        /// mapped link nor a mapped node, or the field name is not one of the two handled here.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            // This check comes before any mapping lookup, so a scenario without open output yields
            // NaN for every element.
            if (!outputReader.IsOpen())
                return Double.NaN;

            // The link test runs first, so an element that is mapped as both a link and a node is
            // always answered as a link.
            if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                if (fieldTypeName == "BoundingVelocityResults_VelocityIn")
                    return (double)sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.VelocityIn);
                if (fieldTypeName == "BoundingVelocityResults_VelocityOut")
                    return (double)sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.VelocityOut);                
            }
            else if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                // Node values are built from the node's connected links in the domain data set,
                // through the helpers below.
                if (fieldTypeName == "BoundingVelocityResults_VelocityIn")
                    return GetNodeVelocityInAtTime(outputReader, sw2Reader, elementID, scenarioID, timeStep);
                if (fieldTypeName == "BoundingVelocityResults_VelocityOut")
                    return GetNodeVelocityOutAtTime(outputReader, sw2Reader, elementID, scenarioID, timeStep);                
            }
            return Double.NaN;
        }

        private double GetLinkVelocityInAtTime(ISW2ResultReader sw2Reader, int linkIndex, int timeStep)
        {
            double velocity = sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.VelocityIn);
            return velocity;
        }
        private double GetLinkVelocityOutAtTime(ISW2ResultReader sw2Reader, int linkIndex, int timeStep)
        {
            double velocity = sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.VelocityOut);
            return velocity;
        }
        /// <summary>
        /// Incoming links count only when their flow is not reversed, and then their VelocityOut is
        /// used; outgoing links count only when reversed, and then their VelocityIn is used.
        /// Example: incoming VelocityOut values 1.2 and 0.8, neither reversed, and one reversed
        /// outgoing link with VelocityIn -0.5 give max(1.2, -0.5) = 1.2.
        /// </summary>
        private double GetNodeVelocityInAtTime(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, ISW2ResultReader sw2Reader, int nodeID, int scenarioID, int timeStep)
        {
            var incomingLinks = GetMappedLinkedIndicesForNode(PipeDirectionEnum.Incoming, nodeID, scenarioID);
            double maxIncomingVelocity = GetMaxDirectionalVelocityForLinks(incomingLinks, sw2Reader, reader, SW2LinkResults.VelocityOut, false, timeStep);

            var outgoingLinks = GetMappedLinkedIndicesForNode(PipeDirectionEnum.Outgoing, nodeID, scenarioID);
            double maxOutgoingVelocity = GetMaxDirectionalVelocityForLinks(outgoingLinks, sw2Reader, reader, SW2LinkResults.VelocityIn, true, timeStep);

            return Math.Max(maxIncomingVelocity, maxOutgoingVelocity);
        }
        /// <summary>
        /// Mirrors GetNodeVelocityInAtTime with the reversal tests swapped: reversed incoming links
        /// use VelocityOut and non-reversed outgoing links use VelocityIn.
        /// </summary>
        private double GetNodeVelocityOutAtTime(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, ISW2ResultReader sw2Reader, int nodeID, int scenarioID, int timeStep)
        {
            var incomingLinks = GetMappedLinkedIndicesForNode(PipeDirectionEnum.Incoming, nodeID, scenarioID);
            double maxIncomingVelocity = GetMaxDirectionalVelocityForLinks(incomingLinks, sw2Reader, reader, SW2LinkResults.VelocityOut, true, timeStep);

            var outgoingLinks = GetMappedLinkedIndicesForNode(PipeDirectionEnum.Outgoing, nodeID, scenarioID);
            double maxOutgoingVelocity = GetMaxDirectionalVelocityForLinks(outgoingLinks, sw2Reader, reader, SW2LinkResults.VelocityIn, false, timeStep);

            return Math.Max(maxIncomingVelocity, maxOutgoingVelocity);
        }
        private double GetMaxDirectionalVelocityForLinks(IEnumerable<int> linkIndices, ISW2ResultReader sw2Reader, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, SW2LinkResults velocityResult, bool shouldBeReversed, int timeStep)
        {
            // When no link passes the direction filter, DefaultIfEmpty supplies 0. An empty group
            // therefore adds 0 to the Math.Max in the caller, so a node with no qualifying link
            // returns 0 rather than NaN.
            return linkIndices.Where(linkIndex => IsFlowReversedInLink(reader, linkIndex, timeStep) == shouldBeReversed).Select(linkIndex => (double)sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, velocityResult)).DefaultIfEmpty().Max();
        }
        private bool IsFlowReversedInLink(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int linkIndex, int timeStep)
        {
            // Reversal comes from the sign of the velocity in the primary SWMM output, not from
            // the SW2 values that are then returned.
            return GetSwmmLinkVelocityAtTime(reader, linkIndex, timeStep) < 0.0;
        }
        private double GetSwmmLinkVelocityAtTime(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int linkIndex, int timeStep) {
            float flow, depth, velocity,capacity,froude,cusec;
            float[] cusecsOverPeriod;
            // All link values for the time step are fetched in one call, and only velocity is
            // kept. The out arguments must stay in the reader's parameter order.
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out flow,out depth, out velocity,out capacity,out froude, out cusec,out cusecsOverPeriod);
            return velocity;
        }
        /// <summary>
        /// Works like GetValue but returns one value per time step. Every fallback returns
        /// NaNDoubleArray for the scenario instead of a single NaN.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (!outputReader.IsOpen())
                return NaNDoubleArray(scenarioID);

            if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                if (fieldTypeName == "BoundingVelocityResults_VelocityIn")
                    return FloatArrayToDoubleArray(sw2Reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.VelocityIn));
                if (fieldTypeName == "BoundingVelocityResults_VelocityOut")
                    return FloatArrayToDoubleArray(sw2Reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.VelocityOut));                
            }
            else if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                if (fieldTypeName == "BoundingVelocityResults_VelocityIn")
                    return GetNodeVelocitiesInOverTime(outputReader, sw2Reader, elementID, scenarioID);
                if (fieldTypeName == "BoundingVelocityResults_VelocityOut")
                    return GetNodeVelocitiesOutOverTime(outputReader, sw2Reader, elementID, scenarioID);                
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Maps the node's domain link IDs to SWMM link indices and drops links that have no
        /// mapping in this scenario.
        /// </summary>
        private IEnumerable<int> GetMappedLinkedIndicesForNode(PipeDirectionEnum pipeDirection, int nodeID, int scenarioID)
        {
            var links = pipeDirection == PipeDirectionEnum.Incoming ? StormSewerHelperLibrary.GetIncomingLinkIDsForNode(ResultDataConnection.DomainDataSet, nodeID) : StormSewerHelperLibrary.GetOutgoingLinkIDsForNode(ResultDataConnection.DomainDataSet, nodeID);
            // The query is deferred, so the mapping runs again each time the result is enumerated.
            // GetBoundingVelocityDataForNode materializes it with ToArray.
            return (from linkID in links where SWMMResultDataConnection.IsMappedLink(linkID, scenarioID) select SWMMResultDataConnection.LinkIndex(linkID, scenarioID));
        }
        private double[] GetNodeVelocitiesInOverTime(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, ISW2ResultReader sw2Reader, int nodeID, int scenarioID)
        {
            var linkData = this.GetBoundingVelocityDataForNode(nodeID, scenarioID, reader, sw2Reader, true);
            // The result length comes from the scenario's time steps, so every per-link array in
            // linkData must be at least this long, or the indexing below throws.
            int timeStepCount = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
            var maxVelocities = new double[timeStepCount];
            for (int timeStepIndex = 0; timeStepIndex < timeStepCount; timeStepIndex++)
            {
                // Applies the same filters as GetNodeVelocityInAtTime to precomputed arrays
                // indexed [link][time step]. Example at one step: non-reversed incoming values
                // {2.0} and no reversed outgoing link give max(2.0, 0) = 2.0.
                double incomingMax = Enumerable.Range(0, linkData.IncomingLinkCount).Where(incomingIndex => !linkData.IncomingIsFlowReversedSet[incomingIndex][timeStepIndex]).Select(incomingIndex => (double)linkData.IncomingVelocitiesSet[incomingIndex][timeStepIndex]).DefaultIfEmpty().Max();
                double outgoingMax = Enumerable.Range(0, linkData.OutgoingLinkCount).Where(outgoingIndex => linkData.OutgoingIsFlowReversedSet[outgoingIndex][timeStepIndex]).Select(outgoingIndex => (double)linkData.OutgoingVelocitiesSet[outgoingIndex][timeStepIndex]).DefaultIfEmpty().Max();
                maxVelocities[timeStepIndex] = Math.Max(incomingMax, outgoingMax);
            }
            return maxVelocities;
        }
        private double[] GetNodeVelocitiesOutOverTime(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader,
            ISW2ResultReader sw2Reader, int nodeID, int scenarioID)
        {
            var linkData = this.GetBoundingVelocityDataForNode(nodeID, scenarioID, reader, sw2Reader, false);
            int timeStepCount = SWMMResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
            var maxVelocities = new double[timeStepCount];
            for (int timeStepIndex = 0; timeStepIndex < timeStepCount; timeStepIndex++)
            {
                // Same filters as GetNodeVelocityOutAtTime: reversed incoming links and
                // non-reversed outgoing links.
                double incomingMax = Enumerable.Range(0, linkData.IncomingLinkCount).Where(incomingIndex => linkData.IncomingIsFlowReversedSet[incomingIndex][timeStepIndex]).Select(incomingIndex => (double)linkData.IncomingVelocitiesSet[incomingIndex][timeStepIndex]).DefaultIfEmpty().Max();
                double outgoingMax = Enumerable.Range(0, linkData.OutgoingLinkCount).Where(outgoingIndex => !linkData.OutgoingIsFlowReversedSet[outgoingIndex][timeStepIndex]).Select(outgoingIndex => (double)linkData.OutgoingVelocitiesSet[outgoingIndex][timeStepIndex]).DefaultIfEmpty().Max();
                maxVelocities[timeStepIndex] = Math.Max(incomingMax, outgoingMax);
            }
            return maxVelocities;
        }

        /// <summary>
        /// Loads every series the node needs in a single pass, so the time-step loops only index
        /// arrays and make no further reader calls.
        /// </summary>
        private SWMMBoundingVelocityResultsRecordDataBroker.LinkVelocityData GetBoundingVelocityDataForNode(int nodeID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, ISW2ResultReader sw2Reader, bool isIn)
        {
            var data = new SWMMBoundingVelocityResultsRecordDataBroker.LinkVelocityData();
            data.IncomingLinkIndices = GetMappedLinkedIndicesForNode(PipeDirectionEnum.Incoming, nodeID, scenarioID).ToArray();
            // Each flag array holds one bool per time step, true where that link's primary-output
            // velocity is negative.
            data.IncomingIsFlowReversedSet = (from linkIndex in data.IncomingLinkIndices select GetIsReversedOverTimeForLinkIndex(reader, linkIndex)).ToArray();

            data.OutgoingLinkIndices = GetMappedLinkedIndicesForNode(PipeDirectionEnum.Outgoing, nodeID, scenarioID).ToArray();
            data.OutgoingIsFlowReversedSet = (from linkIndex in data.OutgoingLinkIndices select GetIsReversedOverTimeForLinkIndex(reader, linkIndex)).ToArray();

            // Incoming links are paired with their VelocityOut series and outgoing links with
            // their VelocityIn series, the same pairing the single-step helpers use.
            data.IncomingVelocitiesSet = (from linkIndex in data.IncomingLinkIndices select GetLinkVelocitiesOutOverTime(sw2Reader, linkIndex)).ToArray();
            data.OutgoingVelocitiesSet = (from linkIndex in data.OutgoingLinkIndices select GetLinkVelocitiesInOverTime(sw2Reader, linkIndex)).ToArray();

            return data;
        }
        private float[] GetLinkVelocitiesInOverTime(ISW2ResultReader sw2Reader, int linkIndex)
        {
            return sw2Reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.VelocityIn);
        }
        private float[] GetLinkVelocitiesOutOverTime(ISW2ResultReader sw2Reader, int linkIndex)
        {
            return sw2Reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.VelocityOut);
        }
        private bool[] GetIsReversedOverTimeForLinkIndex(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int linkIndex)
        {
            return (from velocity in GetLinkVelocitiesOverTime(reader, linkIndex) select velocity < 0.0f).ToArray();
        }
        private float[] GetLinkVelocitiesOverTime(Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, int linkIndex)
        {
            return reader.DynamicResults.LinkResult.GetVelocityOverTime(linkIndex);
        }

        #endregion

        /// <summary>
        /// Parallel arrays: position i in each Incoming array refers to the same link, and the same
        /// holds for the Outgoing arrays.
        /// </summary>
        class LinkVelocityData
        {
            public int[] IncomingLinkIndices { get; set; }
            public float[][] IncomingVelocitiesSet { get; set; }
            public bool[][] IncomingIsFlowReversedSet { get; set; }
            public int[] OutgoingLinkIndices { get; set; }
            public float[][] OutgoingVelocitiesSet { get; set; }
            public bool[][] OutgoingIsFlowReversedSet { get; set; }

            /// <summary>
            /// Counts are taken from the index arrays, so these properties throw if read before the
            /// index arrays are assigned.
            /// </summary>
            public int IncomingLinkCount { get { return IncomingLinkIndices.Length; } }
            public int OutgoingLinkCount { get { return OutgoingLinkIndices.Length; } }
        }    
    }
}
