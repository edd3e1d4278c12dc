/*
 * Answers a storage node's maximum storage and the time it occurs, without reading volumes from
 * the output. It asks the StandardStatistics broker for the peak RENDATIA and treats that value as
 * the water surface. It then converts that elevation to a volume with a pond or wet well storage
 * calculator, each built on first use and then reused.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
 /// <summary>
 /// <p>Title: StandardStorageNodeStatisticsRecordDataBroker</p>
 /// </summary>
 public class StandardStorageNodeStatisticsRecordDataBroker : FLDResultRecordDataBrokerBase
 {
  #region Member Variables
  /// <summary>
  /// Set by the PondStorageResult property on first use; null until a pond is first solved.
  /// </summary>
  Syrofen.Calculations.Support.CalculatedPondStorageResult m_PondStorageResult;
  Syrofen.Calculations.Support.CalculatedWetWellStorageResult  m_WetWellResult;
  #endregion

  public StandardStorageNodeStatisticsRecordDataBroker(FLDResultDataConnection resultDataConnection) :
   base(resultDataConnection, "StandardStorageNodeStatistics")
  {
  }
  /// <summary>
  /// Maximum storage is the storage volume at the maximum RENDATIA, which is treated as the water
  /// surface, from the StandardStatistics broker. Field names with no matching case fall through to
  /// NaN.
  /// </summary>
  public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
  {
   DWOutputReader outputReader
    = this.FLDResultDataConnection.OutputReader(scenarioID);

   // An open reader and a valid node are required; otherwise the result is NaN.
   if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
   {
    switch (fieldTypeName)
    {
     case "StandardStorageNodeStatistics_MaximumStorage":
      {
       // The statistics broker is fetched by name on every call, so this broker relies on
       // StandardStatistics being available on the same connection.
       IResultRecordDataBroker statisticsRecord = this.FLDResultDataConnection.ResultRecordDataBroker("StandardStatistics");

       // NOTE: MAX RENDATIA in this case is the max water surface elevation.

       double maximumWaterSurfaceElevation = (double)statisticsRecord.GetValue(elementID, scenarioID, "StandardStatistics_MaximumRENDATIA", timeStep);

       return GetStorageAt(elementID, scenarioID, outputReader, maximumWaterSurfaceElevation);
      }

     case "StandardStorageNodeStatistics_TimeToMaximumStorage":
      {
       IResultRecordDataBroker statisticsRecord = this.FLDResultDataConnection.ResultRecordDataBroker("StandardStatistics");
       // The time of maximum storage is taken to be the time of maximum RENDATIA, so no volume
       // series is scanned.
       return statisticsRecord.GetValue(elementID, scenarioID, "StandardStatistics_TimeToMaximumRENDATIA", timeStep); // WS Elev IS RENDATIA
      }
    }
   }
   return Double.NaN;
  }

  public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
  {
   throw new NotSupportedException();
  }

  private object GetStorageAt(int elementID, int scenarioID,
   DWOutputReader reader, double targetElevation)
  {
   // Only ponds and wet wells have a storage calculator here; any other node type reports 0.
   switch (
    (GarvivikDomainElementTypes)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
   {
    case GarvivikDomainElementTypes.PondElementManager :
     {
      return PondStorageResult.Solve(elementID, scenarioID, targetElevation);
     }
    case GarvivikDomainElementTypes.WetWellElementManager :
     {
      return WetWellResult.Solve(elementID, scenarioID, targetElevation);
     }
    default :
     {
      return (double)0;
     }
   }
  }

  /// <summary>
  /// Built once from the domain data set and reused for every later pond query.
  /// </summary>
  private Syrofen.Calculations.Support.CalculatedPondStorageResult PondStorageResult
  {
   get
   {
    if (m_PondStorageResult == null)
    {
     m_PondStorageResult = new Syrofen.Calculations.Support.CalculatedPondStorageResult(
      this.ResultDataConnection.DomainDataSet);
    }

    return m_PondStorageResult;
   }
  }

  private Syrofen.Calculations.Support.CalculatedWetWellStorageResult WetWellResult
  {
   get
   {
    if (m_WetWellResult == null)
    {
     m_WetWellResult = new Syrofen.Calculations.Support.CalculatedWetWellStorageResult(
      this.ResultDataConnection.DomainDataSet);
    }

    return m_WetWellResult;
   }

  }
 }
}
