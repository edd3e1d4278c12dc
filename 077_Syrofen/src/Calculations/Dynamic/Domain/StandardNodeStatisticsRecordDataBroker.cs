/*
 * Answers node statistics for one scenario from the dynamic output reader. Peak total inflow and
 * peak overflow, with their times, come straight from the reader's statistics, while peak outflow
 * comes from the InflowNodeResults broker. Outfall elements take their own path: it scans the
 * outfall's total inflow hydrograph, treats inflow and outflow alike and reports zero overflow.
 * Both min/max helpers keep a one-entry cache keyed by scenario and element. A cache entry is
 * reused only while calls keep arriving less than a second apart, and both helpers share and
 * refresh a single timestamp.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Calculations.Dynamic.OutputReader;


namespace Syrofen.Calculations.Dynamic.Domain
{
 /// <summary>
 /// <p>Title: StandardNodeStatisticsRecordDataBroker</p>
 /// <p>Description: Provides data for cases involving statistics of
 /// manholes, nodes and wet wells. Includes, for example,
 /// &quot;maximum calculated inflow.&quot;</p>
 /// </summary>
 public class StandardNodeStatisticsRecordDataBroker : FLDResultRecordDataBrokerBase
 {

  #region Member Variables
  /// <summary>
  /// Time of the last min/max lookup by either helper; both caches are used only if fewer than 1000
  /// ms have passed since it.
  /// </summary>
  DateTime lastReadingDataTime = DateTime.Now;
  /// <summary>
  /// Cache for GetMinMaxData keyed by a scenario/element Pair; it is cleared before every insert,
  /// so it holds at most one entry.
  /// </summary>
  System.Collections.Hashtable scenarioElementIdOutflowMap = new Hashtable();
  /// <summary>
  /// One-entry cache of the same kind for GetMinMaxOutfallData, kept apart from the node cache.
  /// </summary>
  System.Collections.Hashtable scenarioOutfallIdInflowMap = new Hashtable();
  #endregion

  public StandardNodeStatisticsRecordDataBroker(FLDResultDataConnection resultDataConnection,
   string resultRecordName) :
   base(resultDataConnection, resultRecordName)
  {
  }
  /// <summary>
  /// Returns the named statistic as a boxed double. It gives NaN when the reader is closed or the
  /// node has no index, and throws IndexOutOfRangeException for an unknown field name; timeStep is
  /// not used.
  /// </summary>
  public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
  {
   // Outfalls are routed first because their values come from the inflow hydrograph and do not
   // need the node index map.
   if (this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)GarvivikDomainElementTypes.OutfallElementManager)
   {
    return GetOutfallStatisticsResult(elementID, scenarioID, fieldTypeName, timeStep);
   }

   DWOutputReader outputReader = this.FLDResultDataConnection.OutputReader(scenarioID);

   // All three checks must pass before the lookup below, since unboxing a missing Hashtable entry
   // would throw.
   if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID) &&
    outputReader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID))
   {
    int nodeIndex = (int)outputReader.ElementIDIndexMap.NodeIdNodeIndexMap[elementID];

    switch (fieldTypeName)
    {
     case "StandardNodeStatistics_MaxCalcedInflow":
      {
       // Reads the total flow to the node at the time index where the statistics found its peak,
       // instead of reading a stored maximum.
       int timeIndex = outputReader.Statistics.GetTimeIndexOfNodeMaxTotalFlow(nodeIndex);
       return outputReader.DynamicResults.GetDoubleNodeResult(timeIndex,
        nodeIndex, NodeResultFields.TotalFlowToNode);
      }

     case "StandardNodeStatistics_MaximumOutflow":
      {
       double min;
       double max;
       double maxTime;
       double minTime;
       // Only max is used here; maxTime for the same cached lookup serves the time field below.
       GetMinMaxData(elementID, scenarioID, out min, out max, out maxTime, out minTime);
       return max;
      }

     case "StandardNodeStatistics_TimeToMaxOutflow":
      {
       double min;
       double max;
       double maxTime;
       double minTime;
       GetMinMaxData(elementID, scenarioID, out min, out max, out maxTime, out minTime);
       return maxTime;
      }

     // Both field names resolve to the same peak overflow, read at the node's own peak-overflow
     // time index.
     case "OverflowStatistics_MaximumOverflow":
     case "StandardNodeStatistics_MaximumOverflow":
      {
       int timeIndex = outputReader.Statistics.GetTimeIndexOfNodeMaxOverflow(nodeIndex);
       return outputReader.DynamicResults.GetDoubleNodeResult(timeIndex, nodeIndex,
        NodeResultFields.Overflow);
      }

     case "OverflowStatistics_TimeToMaximumOverflow":
     case "StandardNodeStatistics_TimeToMaximumOverflow":
      {
       return ConverResultTimeIndexToTime(scenarioID, outputReader.Statistics.GetTimeIndexOfNodeMaxOverflow(nodeIndex));
      }

     case "StandardNodeStatistics_TimeToMaxInflow":
      {
       return ConverResultTimeIndexToTime(scenarioID, outputReader.Statistics.GetTimeIndexOfNodeMaxTotalFlow(nodeIndex));
      }

     default :
       {
        // Unknown field names throw rather than return NaN.
        throw new IndexOutOfRangeException();
       }
    }
   }

   // Reached when the reader is closed, the node is invalid or the node has no index.
   return Double.NaN;
  }

  /// <summary>
  /// Outfall version of GetValue: it needs only an open reader and a valid node, and it answers the
  /// inflow fields and the outflow fields from the same hydrograph peak.
  /// </summary>
  private object GetOutfallStatisticsResult(int elementID, int scenarioID, string fieldTypeName, int timeStep)
  {

   DWOutputReader outputReader = this.FLDResultDataConnection.OutputReader(scenarioID);

   if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
   {

    switch (fieldTypeName)
    {
     case "StandardNodeStatistics_MaxCalcedInflow":
     case "StandardNodeStatistics_MaximumOutflow":
      {
       double min;
       double max;
       double maxTime;
       double minTime;
       GetMinMaxOutfallData(elementID, scenarioID, out min, out max, out maxTime, out minTime);
       return max;
      }

     case "StandardNodeStatistics_TimeToMaxOutflow":
     case "StandardNodeStatistics_TimeToMaxInflow":
      {
       double min;
       double max;
       double maxTime;
       double minTime;
       GetMinMaxOutfallData(elementID, scenarioID, out min, out max, out maxTime, out minTime);
       return maxTime;
      }

     case "OverflowStatistics_MaximumOverflow":
     case "OverflowStatistics_TimeToMaximumOverflow":
     case "StandardNodeStatistics_MaximumOverflow":
     case "StandardNodeStatistics_TimeToMaximumOverflow":
       // Outfalls report zero for every overflow statistic.
       return 0.0;

     default :
       {
        throw new IndexOutOfRangeException();
       }
    }
   }

   return Double.NaN;
  }

  /// <summary>
  /// Finds the highest and lowest total inflow of an outfall and their time indexes by scanning its
  /// whole hydrograph. If the previous lookup was under a second ago, it reuses the cached result
  /// for the same scenario and outfall instead.
  /// </summary>
  private void GetMinMaxOutfallData(int elementID, int scenarioID, out double min, out double max, out double maxTime, out double minTime)
  {
   StandardInflowNodeRecordDataBroker outfallBroker
    = (StandardInflowNodeRecordDataBroker)this.ResultDataConnection.ResultRecordDataBroker("InflowNodeResults");
   // These seeds let the first sample replace both bounds. On an empty hydrograph, max stays
   // Double.MinValue, min stays Double.MaxValue and both indexes stay 0.
   max = Double.MinValue;
   min = Double.MaxValue;
   int maxTimeIndex = 0;
   int minTimeIndex = 0;
   DateTime timeNow = DateTime.Now;
   TimeSpan timeElapsed = timeNow - lastReadingDataTime;
   Syrofen.Support.Support.Pair scenarioOutfallPair = new Syrofen.Support.Support.Pair(scenarioID, elementID);
   
   if (timeElapsed.TotalMilliseconds < 1000 && scenarioOutfallIdInflowMap.Contains(scenarioOutfallPair))
   {
    MaxMinOutflowData data = (MaxMinOutflowData)scenarioOutfallIdInflowMap[scenarioOutfallPair];
    max = data.MaxOutflow;
    min = data.MinOutflow;
    maxTimeIndex = data.MaxOutflowTimeIndex;
    minTimeIndex = data.MinOutflowTimeIndex;
   }
   else
   {
    double[] outfallFlowHydrograph = (double[])outfallBroker.GetValuesOverTime(elementID, scenarioID, "InflowNodeResults_TotalInflowResult");
    for (int i = 0; i < outfallFlowHydrograph.Length; i++)
    {
     // Strict comparisons keep the first index of a repeated value; for example, flows 2, 5, 5, 1
     // give max 5 at index 1 and min 1 at index 3.
     if (outfallFlowHydrograph[i] > max)
     {
      max = outfallFlowHydrograph[i];
      maxTimeIndex = i;
     }
     if (outfallFlowHydrograph[i] < min)
     {
      min = outfallFlowHydrograph[i];
      minTimeIndex = i;
     }
    }
    // Clearing first means only the latest scenario/outfall pair stays cached.
    scenarioOutfallIdInflowMap.Clear();
    MaxMinOutflowData newData = new MaxMinOutflowData(max, min, maxTimeIndex, minTimeIndex);
    scenarioOutfallIdInflowMap[scenarioOutfallPair] = newData;
   }
   // The timestamp is refreshed on both the cached and the fresh path, so calls under a second
   // apart keep the cache alive indefinitely.
   lastReadingDataTime = DateTime.Now;
   // The cache stores time indexes, so they are converted to times here on every call.
   maxTime = ConverResultTimeIndexToTime(scenarioID, maxTimeIndex);
   minTime = ConverResultTimeIndexToTime(scenarioID, minTimeIndex);
   
  }
  /// <summary>
  /// Node version of GetMinMaxOutfallData: the outflow extremes and their time indexes come from
  /// the broker's GetTotalOutflowMinMax. The result is cached the same way, using the shared
  /// timestamp.
  /// </summary>
  private void GetMinMaxData(int elementID, int scenarioID, out double min, out double max, out double maxTime, out double minTime)
  {
   StandardInflowNodeRecordDataBroker outflowBroker
    = (StandardInflowNodeRecordDataBroker)this.ResultDataConnection.ResultRecordDataBroker("InflowNodeResults");
   int maxTimeIndex;
   int minTimeIndex;
   DateTime timeNow = DateTime.Now;
   TimeSpan timeElapsed = timeNow - lastReadingDataTime;
   Syrofen.Support.Support.Pair scenarioElementPair = new Syrofen.Support.Support.Pair(scenarioID, elementID);

   if (timeElapsed.TotalMilliseconds < 1000 && scenarioElementIdOutflowMap.Contains(scenarioElementPair))
   {
    MaxMinOutflowData data = (MaxMinOutflowData)scenarioElementIdOutflowMap[scenarioElementPair];
    max = data.MaxOutflow;
    min = data.MinOutflow;
    maxTimeIndex = data.MaxOutflowTimeIndex;
    minTimeIndex = data.MinOutflowTimeIndex;
   }
   else
   {
    outflowBroker.GetTotalOutflowMinMax(scenarioID, elementID, out max, out min,
     out maxTimeIndex, out minTimeIndex);
    scenarioElementIdOutflowMap.Clear();
    MaxMinOutflowData newData = new MaxMinOutflowData(max, min, maxTimeIndex, minTimeIndex);
    scenarioElementIdOutflowMap[scenarioElementPair] = newData;
   }
   lastReadingDataTime = DateTime.Now;
   maxTime = ConverResultTimeIndexToTime(scenarioID, maxTimeIndex);
   minTime = ConverResultTimeIndexToTime(scenarioID, minTimeIndex);
  }

  /// <summary>
  /// This broker offers single statistics through GetValue only, not time series.
  /// </summary>
  public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
  {
   throw new NotSupportedException();
  }
 }
 /// <summary>
 /// Holds one min/max result and the time indexes where the extremes occur; values are set once in
 /// the constructor and exposed read-only.
 /// </summary>
 class MaxMinOutflowData
 {
  private double m_maxOutflow;
  private double m_minOutflow;
  private int m_maxOutflowTimeIndex;
  private int m_minOutflowTimeIndex;

  public MaxMinOutflowData(double maxOutflow, double minOutflow, int maxOutflowTimeIndex, int minOutflowTimeIndex)
  {
   m_maxOutflow = maxOutflow;
   m_minOutflow = minOutflow;
   m_maxOutflowTimeIndex = maxOutflowTimeIndex;
   m_minOutflowTimeIndex = minOutflowTimeIndex;
  }

  public double MaxOutflow
  { get { return m_maxOutflow; } }

  public double MinOutflow
  { get { return m_minOutflow; } }

  public int MaxOutflowTimeIndex
  { get { return m_maxOutflowTimeIndex; } }

  public int MinOutflowTimeIndex
  { get { return m_minOutflowTimeIndex; } }
 }
}
