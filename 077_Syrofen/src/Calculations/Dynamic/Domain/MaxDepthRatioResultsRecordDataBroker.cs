/*
 * Gives the depth rise ratio at the moment of maximum flow, as a fraction, for node, channel and
 * gutter link elements that the output reader knows as links. GetValue finds the section at the
 * base head loss position and takes the time index of that section's maximum flow. It then asks
 * its own StandardLinkDepthRecordDataBroker for the rise ratio at that index. GetValuesOverTime
 * repeats that single value across every time step.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class MaxDepthRatioResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        private StandardLinkDepthRecordDataBroker m_linkDepthRecordDataBroker;

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
            DomainElementType domainElementTypeID = (DomainElementType)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (domainElementTypeID == DomainElementType.BaseNodeElementManager ||
                domainElementTypeID == DomainElementType.ChannelElementManager ||
                domainElementTypeID == DomainElementType.GutterLinkElementManager)
            {
                if (fieldTypeName == "DepthRatioResults_MaxDepthRiseRatio")
                {
                    if (!reader.LinkResults.OutputReader.IsLinkValid(elementID))
                    {
                        return double.NaN;
                    }
                    else
                    {
                        bool isStart;
                        int sectionIndex = reader.LinkResults.GetSectionIndexOfLinkResult(
                            elementID, SectionPositions.BaseHeadLoss, out isStart);
                        // The time step argument is not used here; the time comes from the
                        // section's peak flow.
                        int maxTimeIndex = reader.Statistics.GetTimeIndexOfSectionMaxFlow(sectionIndex);
                        // The depth broker's ratio is divided by 100, so 85 becomes 0.85.
                        return (double)m_linkDepthRecordDataBroker.GetValue(
                            elementID, scenarioID, "StandardLinkDepthResults_StandardLinkDepthRiseRatio",
                            maxTimeIndex) / 100.0;
                    }
                }
                else
                {
                    // Other field names, like other element types, give NaN.
                    return double.NaN;
                }
            }
            else
            {
                return double.NaN;
            }
        }

        public override Array GetValuesOverTime(
            int elementID, int scenarioID, string fieldTypeName)
        {
            if (fieldTypeName == "DepthRatioResults_MaxDepthRiseRatio")
            {
                int length = this.ResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
                // Time step 0 only fills the argument, since GetValue takes its time from the peak
                // flow, so every entry holds the same value.
                double value = (double)this.GetValue(elementID, scenarioID, 
                    fieldTypeName, 0);
                double[] result = new double[length];
                for (int i = 0; i < length; ++i)
                {
                    result[i] = value;
                }
                return result;
            }
            else
            {
                return this.NaNDoubleArray(scenarioID);
            }
        }

        public MaxDepthRatioResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "DepthRatioResults")
        {
            // The depth broker is created here for this instance instead of being looked up from
            // the connection.
            m_linkDepthRecordDataBroker = new StandardLinkDepthRecordDataBroker(resultDataConnection);
        }
    }
}
