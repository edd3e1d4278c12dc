/*
 * Supplies peak-flow statistics for standard catch basins, mostly from the statistics tables of
 * the scenario's SW2 reader. Two overrides cover two layouts. In one, a basin resolves to an inlet
 * and outlet node pair. In the other, the basin ID is itself the node. For a single-node basin the
 * inlet-flow peak and its time come from a scan of the surface inflow series of another broker.
 * Both values are then stored in the connection's cache manager, so one scan serves both fields.
 * Requests for values over time get an all-NaN series.
 */
using System;

using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Support.Units;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StandardCatchBasinStatisticsResultRecordDataBroker : InletResultsDataBrokerBase
    {
        public StandardCatchBasinStatisticsResultRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardCatchbasinStatistics")
        { }

        /// <summary>
        /// Resolves the basin into its inlet and outlet node IDs. Captured flow comes from the link
        /// statistics; inlet flow comes from the node statistics of the outlet node. These are
        /// whole-run statistics, so the time step plays no part.
        /// </summary>
        protected override double TwoNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader)
        {
            SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            // The base checks the main reader; the statistics come from the SW2 reader.
            if (!sw2reader.IsOpen())
                return double.NaN;

            int inletNodeID;
            int outletNodeID;
            GetElementIDsFromCatchBasinID(cbID, out inletNodeID, out outletNodeID);

            // The captured-flow link is looked up by the inlet node's ID, while inlet-flow values
            // use the index of the outlet node.
            int linkIndex = SWMMResultDataConnection.LinkIndex(inletNodeID, scenarioID);
            int catchbasinOutletIndex = SWMMResultDataConnection.NodeIndex(outletNodeID, scenarioID);  
            switch (fieldTypeName)
            {
                case "StandardCatchbasinStatistics_MaximumCapturedFlow":
                    return sw2reader.LinkStatistics.GetResult(LinkStatistics.MaxLinkFlow, linkIndex);
                case "StandardCatchbasinStatistics_TimeToMaximumCapturedFlow":
                    return sw2reader.LinkStatistics.GetResult(LinkStatistics.MaxLinkFlowTime, linkIndex);                
                case "StandardCatchbasinStatistics_MaximumInletFlow":
                    return sw2reader.NodeStatistics.GetResult(NodeStatistics.MaxTotalInflow, catchbasinOutletIndex);
                case "StandardCatchbasinStatistics_TimeToMaximumInletFlow":
                    return sw2reader.NodeStatistics.GetResult(NodeStatistics.MaxTotalInflowTime, catchbasinOutletIndex);
                // Field names outside the four statistics give NaN rather than an exception.
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Here the basin ID is the node itself. Captured-flow fields need the SW2 reader open. The
        /// inlet-flow fields bypass the reader and are computed from the surface inflow series, so
        /// they can still return a value when the reader is closed.
        /// </summary>
        protected override double OneNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader)
        {
            SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            int nodeIndex = SWMMResultDataConnection.NodeIndex(cbID, scenarioID);

            switch (fieldTypeName)
            {
                case "StandardCatchbasinStatistics_MaximumCapturedFlow":
                    return sw2reader.IsOpen() ? sw2reader.NodeStatistics.GetResult(NodeStatistics.MaxCapturedFlow, nodeIndex) : double.NaN;
                case "StandardCatchbasinStatistics_TimeToMaximumCapturedFlow":
                    return sw2reader.IsOpen() ? sw2reader.NodeStatistics.GetResult(NodeStatistics.MaxCapturedFlowTime, nodeIndex) : double.NaN;                
                case "StandardCatchbasinStatistics_MaximumInletFlow":
                case "StandardCatchbasinStatistics_TimeToMaximumInletFlow":
                    return ComputeSurfaceFlowValues(cbID, scenarioID, fieldTypeName);
                default:
                    return Double.NaN; 
            }
        }

        /// <summary>
        /// Finds the peak total surface inflow and the step at which it occurs, as reported by
        /// StatisticHandler.GenerateMaxValue. It stores both under their own field names before
        /// returning the one asked for. Whichever field is requested first, the other is then a
        /// cache hit.
        /// </summary>
        private double ComputeSurfaceFlowValues(int cbID, int scenarioID, String fieldTypeName)
        {
            if (SWMMResultDataConnection.CacheManager.ValueExists(scenarioID, cbID, fieldTypeName))
            {
                // The cast assumes a boxed double, which holds for both keys this method writes.
                return (double)SWMMResultDataConnection.CacheManager.GetValue(scenarioID, cbID, fieldTypeName);
            }
            else
            {
                double[] values = (double[])ResultDataConnection.ResultRecordDataBroker("SurfaceInflowNodeResult").GetValuesOverTime(cbID, scenarioID, "SurfaceInflowNodeResult_TotalSurfaceInflow");
                double maxValue;
                int timeStep;
                StatisticHandler.GenerateMaxValue(cbID, values, out maxValue, out timeStep);
                // The reported step indexes the scenario's time-step table, so it must lie within
                // it. For example, if that entry is 1800 seconds, the cached time to peak is 0.5
                // hours.
                double timeStepInSeconds = this.ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
                double timeStepInHours = Unit.Hours.ConvertFrom(timeStepInSeconds, Unit.Seconds);
                SWMMResultDataConnection.CacheManager.SetValue(scenarioID, cbID, "StandardCatchbasinStatistics_MaximumInletFlow", maxValue);
                SWMMResultDataConnection.CacheManager.SetValue(scenarioID, cbID, "StandardCatchbasinStatistics_TimeToMaximumInletFlow", timeStepInHours);                
                // Only the two inlet-flow names are routed here from OneNodeGetValue, so the
                // default branch is a guard.
                switch (fieldTypeName)
                {
                    case "StandardCatchbasinStatistics_MaximumInletFlow":
                        return maxValue;
                    case "StandardCatchbasinStatistics_TimeToMaximumInletFlow":
                        return timeStepInHours;                
                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// Statistics have no time series; the NaN array is sized for the scenario's time steps, as
        /// is the one-node version below.
        /// </summary>
        protected override double[] TwoNodeGetValuesOverTime(int cbID, int scenarioID, string fieldTypeName, SWMMResultReader reader)
        {
            return NaNDoubleArray(scenarioID);
        }

        protected override double[] OneNodeGetValuesOverTime(int elementID, int scenarioID, string fieldTypeName, SWMMResultReader reader)
        {
            return NaNDoubleArray(scenarioID);
        }
    }
}
