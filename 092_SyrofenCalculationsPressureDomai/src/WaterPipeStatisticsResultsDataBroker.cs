/*
 * Registers the pipe statistics record under "IdahoPipeStatistics" and answers every time-series
 * request with NaNDoubleArray. Its private helpers find a link's start or stop node with
 * GetLinkStartNode or GetLinkStopNode. They return that node's maximum or minimum water quality
 * from the reader, boxed as object, or NaN when the end node cannot be resolved.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;


namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class WaterPipeStatisticsResultsDataBroker :  WaterResultRecordDataBrokerBase
    {
        public WaterPipeStatisticsResultsDataBroker(
                Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPipeStatistics")
        {
        }

        public sealed override Array GetValuesOverTime(
                int elementID, 
                    int scenarioID, string fieldTypeName)
        {
            return (NaNDoubleArray(scenarioID));
        }

        /// <summary>
        /// nodeID is filled by reference, and it is used only when the lookup returns true. Either
        /// branch returns a value boxed as object.
        /// </summary>
        private object GetStartMaxWaterQuality(int linkID, PressureResultsReader reader)
        {
            string nodeID = null;
            if (GetLinkStartNode(linkID, reader, ref nodeID))
            {
                return (reader.GetMaxWaterQuality(nodeID));
            }
            else
            {
                return (double.NaN);
            }
        }

        private object GetStartMinWaterQuality(int linkID, PressureResultsReader reader)
        {
            string nodeID = null;
            if (GetLinkStartNode(linkID, reader, ref nodeID))
            {
                return (reader.GetMinWaterQuality(nodeID));
            }
            else
            {
                return (double.NaN);
            }
        }

        private object GetStopMaxWaterQuality(int linkID, PressureResultsReader reader)
        {
            string nodeID = null;
            // Same pattern as the start-node helpers, but resolves the link's stop node.
            if (GetLinkStopNode(linkID, reader, ref nodeID))
            {
                return (reader.GetMaxWaterQuality(nodeID));
            }
            else
            {
                return (double.NaN);
            }
        }

        private object GetStopMinWaterQuality(int linkID, PressureResultsReader reader)
        {
            string nodeID = null;
            if (GetLinkStopNode(linkID, reader, ref nodeID))
            {
                return (reader.GetMinWaterQuality(nodeID));
            }
            else
            {
                return (double.NaN);
            }
        }
    }
}
