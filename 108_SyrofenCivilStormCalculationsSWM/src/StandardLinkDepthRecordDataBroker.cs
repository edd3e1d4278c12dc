/*
 * Serves link depth, and link depth as a percentage of the link's rise, from the SWMM output for
 * one time step or as a series. Both methods require the scenario's output to be open and the
 * element to be a mapped link, and they translate the element ID into the link index. Otherwise,
 * or for an unknown field name, they return NaN or a NaN array. The rise is the link's MaxDepth
 * from the output's prolog input section, and the ratio is 100 × depth / rise.
 */
using System;
using System.Linq;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StandardLinkDepthRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                float standardLinkDepth;
                float flow;
                float froude;
                float velocity;
                float capacity;
                float flowToCapacityRatio;
                float[] standardLinkResults;

                int elementIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);

                // Reads every link result for the step, though only the depth is used below.
                outputReader.DynamicResults.LinkResult.GetValues(elementIndex, timeStep, out standardLinkDepth, out flow, out froude, out velocity, out flowToCapacityRatio, out capacity, out standardLinkResults);
                switch (fieldTypeName)
                {
                    case "StandardLinkDepthResults_StandardLinkDepth":
                        return Convert.ToDouble(standardLinkDepth);
                    case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
                        // For example, a depth of 1.5 with a rise of 3 gives 50.
                        return ComputeDepthRatio(standardLinkDepth, GetLinkRise(outputReader, elementIndex));
                }
            }
            return double.NaN;
        }

        private double GetLinkRise(SWMMResultReader reader, int elementIndex)
        {
            // The prolog entry is looked up at the same index as the dynamic link results, and the
            // cast expects a LinkPrologInputData there.
            LinkPrologInputData linkData = (LinkPrologInputData)reader.LinkPrologInputDataSection.PrologInputDataAt(elementIndex);
            double linkRise = linkData.MaxDepth;
            return linkRise;
        }

        private double ComputeDepthRatio(double depth, double rise)
        {
            // Returns a percentage, not a fraction; a rise of 0 gives infinity or NaN under double
            // division.
            return (100 * depth / rise);
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            if (outputReader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                int elementIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                switch (fieldTypeName)
                {
                    case "StandardLinkDepthResults_StandardLinkDepth":
                        // Widens each float depth to double so the series has the same type as the
                        // ratio series.
                        return outputReader.DynamicResults.LinkResult.GetDepthOverTime(elementIndex).Select(delegate(float depth) { return (double)depth; }).ToArray();
                    case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
                        // The rise is read once, and the delegate reuses it for every step.
                        double rise = GetLinkRise(outputReader, elementIndex);
                        return outputReader.DynamicResults.LinkResult.GetDepthOverTime(elementIndex).Select(delegate(float depth) { return ComputeDepthRatio(depth, rise); }).ToArray();
                }
            }
            return NaNDoubleArray(scenarioID);
        }

        public StandardLinkDepthRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardLinkDepthResults")
        {
        }
    }
}
