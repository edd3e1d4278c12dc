/*
 * Returns water quality over time at either end of a link, read from a scenario's pressure results
 * reader. GetValuesOverTime requires the element to exist as a link. It then resolves the start or
 * stop node through the base class's GetLinkStartNode or GetLinkStopNode and reads that node's
 * quality series. A node that cannot be resolved, a missing reader or link, or any other field
 * name all give the NaN array from NaNDoubleArray.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    /// Retriever stuff
    /// </summary>
    // ***********************************************************************
    public sealed class WaterQualityLinkRecordDataBroker : WaterBaseLinkRecordDataBroker
    {
        #region Constructor

        // ***********************************************************************
        public WaterQualityLinkRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPipeWaterQualityResults")
        {
        }

        #endregion //Constructor

        #region Private Methods

        // ***********************************************************************
        private object GetStartWaterQuality(int linkID, PressureResultsReader reader, int timeStepInSeconds)
        {
            string startNodeIDString = null;
            // The base lookup reports whether a start node was found and fills the node ID string
            // through ref; when none is found the single value is a boxed NaN.
            if (GetLinkStartNode(linkID, reader, ref startNodeIDString))
            {
                return reader.GetWaterQuality(startNodeIDString, timeStepInSeconds);
            }
            else
            {
                return double.NaN;
            }
        }

        // ***********************************************************************
        private object GetStopWaterQuality(int linkID, PressureResultsReader reader, int timeStepInSeconds)
        {
            string stopNodeIDString = null;
            // Same pattern as the start node, using the link's stop node instead.
            if (GetLinkStopNode(linkID, reader, ref stopNodeIDString))
            {
                return reader.GetWaterQuality(stopNodeIDString, timeStepInSeconds);
            }
            else
            {
                return double.NaN;
            }
        }

        // ***********************************************************************
        private double[] GetStartWaterQualitiesForAllTimeSteps(int linkID, PressureResultsReader reader, int scenarioID)
        {
            string startNodeIDString = null;
            // Series form of the start-node lookup; an unresolved node gives a NaN array sized for
            // the scenario instead of a reader series.
            if (GetLinkStartNode(linkID, reader, ref startNodeIDString))
            {
                return reader.GetWaterQualitiesForAllTimeSteps(startNodeIDString);
            }
            else
            {
                return this.NaNDoubleArray(scenarioID);
            }
        }

        // ***********************************************************************
        private double[] GetStopWaterQualitiesForAllTimeSteps(int linkID, PressureResultsReader reader, int scenarioID)
        {
            string stopNodeIDString = null;
            // Series form of the stop-node lookup, with the same NaN array fallback.
            if (GetLinkStopNode(linkID, reader, ref stopNodeIDString))
            {
                return reader.GetWaterQualitiesForAllTimeSteps(stopNodeIDString);
            }
            else
            {
                return this.NaNDoubleArray(scenarioID);
            }
        }	

        #endregion //Private Methods


        /// <summary>
        /// Only the two quality field names are handled; any other name falls through to the NaN
        /// array instead of throwing.
        /// </summary>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            // The null check comes first, so LinkIDExists is never called on a missing reader.
            if (reader != null && reader.LinkIDExists(elementID.ToString()))
            {
                if (fieldTypeName.Equals("IdahoPipeWaterQualityResults_StartWaterQuality"))
                    return GetStartWaterQualitiesForAllTimeSteps(elementID, reader, scenarioID);
                if (fieldTypeName.Equals("IdahoPipeWaterQualityResults_StopWaterQuality"))
                    return GetStopWaterQualitiesForAllTimeSteps(elementID, reader, scenarioID);
            }
            return NaNDoubleArray(scenarioID);
        }
    }
}
