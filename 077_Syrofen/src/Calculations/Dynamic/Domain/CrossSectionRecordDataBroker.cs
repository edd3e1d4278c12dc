/*
 * Serves the "StandardCxNodeResults" fields for cross-section nodes, one time step at a time or as
 * a whole series, from the scenario's DWOutputReader. Flow width and flow area come from the start
 * section of the node's downstream channel link when one exists, through the
 * "SectionalLinkResults" broker. Otherwise they come from the node's own section results. Overflow
 * flags are the overtopping bit of the section status, and Froude numbers are computed from the
 * node's own flow, width and area. A closed reader or a node not in the output gives NaN, and an
 * unknown field name throws.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class CrossSectionRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Compared with each outgoing link's domain element type ID to pick out channel links.
        /// </summary>
        private const int ChannelElementTypeID = 4;

        public CrossSectionRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardCxNodeResults")
        { ; }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
            {
                // Looked up before the switch, so the link search runs for every field, including
                // those that never use the link.
                int linkID = GetDownstreamChannelLinkID(elementID);

                switch (fieldTypeName)
                {
                    case "StandardCxNodeResults_FlowWidth":
                        // 0 is what GetDownstreamChannelLinkID returns when the node has no
                        // outgoing channel link, so the node's own section result is used.
                        if (linkID <= 0)
                            return outputReader.NodeResults.GetDoubleNodeResult(timeStep, elementID,
                                                                                SectionResultFields.FlowWidth);
                        // The result is unboxed as double, so the sectional broker must return a
                        // boxed double for this field.
                        return (double)ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults").GetValue(linkID, scenarioID, "SectionalLinkResults_StartSection_FlowWidth", timeStep);
                    case "StandardCxNodeResults_FlowArea":
                        if (linkID <= 0)
                            return outputReader.NodeResults.GetDoubleNodeResult(timeStep, elementID,
                                                                                SectionResultFields.FlowArea);
                        return (double)ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults").GetValue(linkID, scenarioID, "SectionalLinkResults_StartSection_FlowArea", timeStep);
                    case "StandardCxNodeResults_IsOverflowing":
                        // The Froude number below reads its width and area from the node itself,
                        // even when the width and area fields above come from the channel link.
                        return GetIsOverflowing(outputReader, timeStep, elementID);
                    case "StandardCxNodeResults_FroudeNumber":
                        return CalculateFroudeNumber(outputReader, timeStep, elementID);
                    // Only the single-step path has this field. GetValuesOverTime has no case for
                    // it and throws IndexOutOfRangeException.
                    case "StandardCxNodeResults_EverOverflowing":
                        // The summary is indexed by section position, not element ID, so the ID is
                        // mapped first; an ID missing from the map is not handled here.
                        int nodeIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                        int status = outputReader.Summary.GetAccumulatedSectionStatus(nodeIndex);
                        return ((status & FLDResultLibrary.IsOverToppingBitMask) != 0);
                    default:
                        // Any field name outside the cases above, including ones from other field
                        // sets, ends here.
                        throw new IndexOutOfRangeException();
                }
            }

            // Returned as a boxed double even for the boolean fields, so callers must not unbox
            // every result as bool.
            return double.NaN;
        }

        /// <summary>
        /// Scans all outgoing links of the node. When several are channels, the last one in
        /// collection order wins. When none is a channel, the result stays 0.
        /// </summary>
        private int GetDownstreamChannelLinkID(int crossSectionNodeID)
        {
            int channelLinkId = 0;
            Syrofen.Support.Support.HmIDCollection outcomingLinkIDs =
                ((IDomainDataSetSearch)FLDResultDataConnection.DomainDataSet).
                    GetOutcomingLinkIDsFromNode(crossSectionNodeID);
            for (int i = 0; i < outcomingLinkIDs.Count; i++)
            {
                if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(
                    outcomingLinkIDs[i]) == ChannelElementTypeID)
                {
                    channelLinkId = outcomingLinkIDs[i];
                }
            }

            return channelLinkId;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
            {
                int linkID = GetDownstreamChannelLinkID(elementID);
                switch (fieldTypeName)
                {
                    case "StandardCxNodeResults_FlowWidth":
                        if (linkID <= 0)
                            return outputReader.NodeResults.GetDoubleNodeResultOverTime(elementID,
                                                                                        SectionResultFields.FlowWidth);
                        return (double[])ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults").GetValuesOverTime(linkID, scenarioID, "SectionalLinkResults_StartSection_FlowWidth");
                    case "StandardCxNodeResults_FlowArea":
                        if (linkID <= 0)
                            return outputReader.NodeResults.GetDoubleNodeResultOverTime(elementID,
                                                                                        SectionResultFields.FlowArea);
                        return (double[])ResultDataConnection.ResultRecordDataBroker("SectionalLinkResults").GetValuesOverTime(linkID, scenarioID, "SectionalLinkResults_StartSection_FlowArea");
                    case "StandardCxNodeResults_IsOverflowing":
                        return GetIsOverflowingOverTime(outputReader, elementID);
                    case "StandardCxNodeResults_FroudeNumber":
                        return GetFroudeNumberOverTime(outputReader, elementID);
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            // The NaN series comes from the base class, using the scenario to build it.
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// True when the overtopping bit is set in the section's dynamic status for that time step;
        /// other status bits are ignored.
        /// </summary>
        private bool GetIsOverflowing(DWOutputReader reader, int timeStep, int elementID)
        {
            int status = reader.NodeResults.GetInt32NodeResult(timeStep, elementID,
                                                               SectionResultFields.DynamicStatus);

            return ((status & FLDResultLibrary.IsOverToppingBitMask) != 0);
        }

        /// <summary>
        /// An overflowing step returns NaN without reading any flows. Otherwise CalculateFroude
        /// gets false as its overflow flag.
        /// </summary>
        private double CalculateFroudeNumber(DWOutputReader reader, int timeStep, int elementID)
        {
            bool overflowing = GetIsOverflowing(reader, timeStep, elementID);
            if (overflowing)
            {
                return double.NaN;
            }

            double flow = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID,
                                                                 SectionResultFields.Flow);
            double flowWidth = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID,
                                                                      SectionResultFields.FlowWidth);
            double flowArea = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID,
                                                                     SectionResultFields.FlowArea);

            // Here the last argument is always false, because the overflowing case has already
            // returned.
            return FLDResultLibrary.CalculateFroude(flow, flowWidth, flowArea, false);
        }

        /// <summary>
        /// Reads the whole status series once and masks each entry, so the result has one flag per
        /// stored time step.
        /// </summary>
        private bool[] GetIsOverflowingOverTime(DWOutputReader reader, int elementID)
        {
            int[] statusOverTime = reader.NodeResults.GetInt32NodeResultOverTime(elementID,
                                                               SectionResultFields.DynamicStatus);
            bool[] isOverflowing = new bool[statusOverTime.Length];

            for (int i = 0; i < statusOverTime.Length; i++)
            {
                isOverflowing[i] = (statusOverTime[i] & FLDResultLibrary.IsOverToppingBitMask) != 0;
            }

            return isOverflowing;
        }

        /// <summary>
        /// Unlike the single-step path, overflowing steps are not turned into NaN here. Each step's
        /// flag is passed to CalculateFroude instead, so the result for those steps depends on that
        /// method.
        /// </summary>
        private double[] GetFroudeNumberOverTime(DWOutputReader reader, int elementID)
        {
            bool[] isOverflowing = GetIsOverflowingOverTime(reader, elementID);

            double[] flowsOverTime = reader.NodeResults.GetDoubleNodeResultOverTime(elementID,
                                                                 SectionResultFields.Flow);
            double[] flowWidthsOverTime = reader.NodeResults.GetDoubleNodeResultOverTime(elementID,
                                                                      SectionResultFields.FlowWidth);
            double[] flowAreasOverTime = reader.NodeResults.GetDoubleNodeResultOverTime(elementID,
                                                                     SectionResultFields.FlowArea);
            double[] froudeNumbers = new double[flowsOverTime.Length];

            // The width, area and overflow series are indexed in step with the flow series, so
            // each must have at least as many entries as the flow series.
            for (int i = 0; i < flowsOverTime.Length; i++)
            {
                froudeNumbers[i] = FLDResultLibrary.CalculateFroude(flowsOverTime[i], flowWidthsOverTime[i], flowAreasOverTime[i], isOverflowing[i]);
            }

            return froudeNumbers;
        }
    }
}
