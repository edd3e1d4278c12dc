/*
 * Read-side contract for catchment results. It joins the shared per-scenario open/close lifecycle,
 * disposal and LID result queries with catchment hydrograph, summed hydrograph and rainfall
 * lookups. Most of these are keyed by element id and scenario id.
 */
using System;

namespace Syrofen.Calculations.StormSewer
{
    public interface ICatchmentOutputReader : IPpkStormSewerOutputReader, IDisposable, ILIDOutputReader
    {
        double GetHydrographPeakFlow(int elementId, int scenarioId);
        double GetHydrographPeakTime(int elementId, int scenarioId);
        double GetHydrographVolume(int elementId, int scenarioId);
        object[] GetCatchmentHydrograph(int elementId, int scenarioId);
        /// <summary>
        /// This overload adds the isLoading flag; the overload without it takes only the element
        /// and scenario ids.
        /// </summary>
        object[] GetCatchmentHydrograph(int elementId, int scenarioId, bool isLoading);
        double GetSummedHydrographPeakFlow(int elementId, int scenarioId);
        object[] GetSummedHydrograph(int elementId, int scenarioId, bool isLoading);
        /// <summary>
        /// GetTimes and GetTimesInSeconds take only an element id, unlike the other queries here.
        /// </summary>
        double[] GetTimes(int aintElementId);
        double[] GetTimesInSeconds(int aintElementId);
        double GetFlowAt(int id, int scenarioId, int aintTimeIndex);
        /// <summary>
        /// Each Has* check has a matching getter, so callers can test for data before fetching it.
        /// </summary>
        bool HasIncrementalRainfall(int id, int scenarioId);
        object[] GetIncrementalRainfall(int id, int scenarioId);
        bool HasCumulativeRainfall(int id, int scenarioId);
        object[] GetCumulativeRainfall(int id, int scenarioId);
        bool HasHydrographResults(int nodeId, int scenarioId);
    }
}
