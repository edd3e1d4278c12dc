/*
 * Serves the flow statistics results record, a peak flow or the time to reach it, for each element
 * and scenario, by routing the request to whichever result source fits the element. Lateral links
 * borrow the time to peak inflow of their start node and read their own flow at the matching
 * output step. Mapped links and mapped catchments read the SW2 statistics tables. Other catchments
 * fall back to the hydrology hydrograph reader. Catchment time-to-peak values are computed from
 * the runoff series once per scenario and element and then served from the connection's cache.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;



namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  /// <summary>
  /// Broker for the "FlowStatisticsResults" record; it holds single summary values, so no time
  /// series is produced.
  /// </summary>
  public class                          FlowStatisticsResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
  {
    public                              FlowStatisticsResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection )
      : base(                           resultDataConnection, "FlowStatisticsResults" )
    {
      // Resolves the start node ID field of the lateral link manager once, from the topology data
      // set, so GetValue can find a lateral's start node without looking the field up on every
      // call.
      m_lateralStartNodeIDField         = ResultDataConnection.DomainDataSet.DomainElementManager( ( int )DomainElementType.LateralLinkElementManager ).DomainElementField( "HMITopologyStartNodeID", "HMIDataSetTopology" );
    }

    #region IResultRecordDataBroker Members
    /// <summary>
    /// The branches are tested in order: lateral link type, mapped link, mapped catchment, then
    /// catchment type. When the output reader is closed, or no branch matches, the result is NaN.
    /// The timeStep argument is passed on only to the node statistics lookup.
    /// </summary>
    public override object              GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      int           typeID      = ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );
      Syrofen.Calculations.SWMMResultReader.SWMMResultReader   reader    = SWMMResultDataConnection.OutputReader( scenarioID );

      if ( reader.IsOpen() )
      {
        if ( typeID == ( int )DomainElementType.LateralLinkElementManager )
        {
          // A lateral has no statistics of its own, so its upstream start node supplies the time
          // of peak inflow, in hours.
          int           startNodeID = ( int )m_lateralStartNodeIDField.GetValue( elementID );
          IResultRecordDataBroker     nodeFlowStatRecordBroker  = ResultDataConnection.ResultRecordDataBroker( "StandardNodeStatistics" );
          double                      timeToMaxValue            = ( double )nodeFlowStatRecordBroker.GetValue( startNodeID, scenarioID, "StandardNodeStatistics_TimeToMaxInflow", timeStep );

          // Any field name other than TimeToMaxFlow, MaxFlow included, goes on to the flow lookup
          // below.
          if ( fieldTypeName == "FlowStatisticsResults_TimeToMaxFlow" )
            return    timeToMaxValue;

          // The output step comes from the requested scenario's options.
          IScenario                   activeScenario            = ResultDataConnection.DomainDataSet.ScenarioManager.Element( scenarioID ) as IScenario;
          int                         activeCalcOptionsID       = activeScenario.CalculationOptionsID( "IxsalioProductEngine" );
          ICalculationOptionsManager  calculationOptionsManager = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager( "IxsalioProductEngine" );
          double                      outputStepInHours         = SimulationDurationLibrary.GetOutputIncrement( calculationOptionsManager, activeCalcOptionsID );
          // Turns the peak time into a zero-based output step. For example, 2.0 h with a 0.25 h
          // output step gives (int)8 - 1 = 7. The cast truncates, so a peak that falls between
          // steps maps to the earlier step.
          int                         lateralTimeStep           = ( int )( timeToMaxValue / outputStepInHours ) - 1;

          IResultRecordDataBroker     lateralFlowRecordBroker   = ResultDataConnection.ResultRecordDataBroker( "BasicFlowResults" );
          // The lateral's flow at that step stands as its peak flow value.
          double                      lateralFlowResult         = ( double )lateralFlowRecordBroker.GetValue( elementID, scenarioID, "BasicFlowResults_Flow", lateralTimeStep );

          return    lateralFlowResult;
        }
        else if ( SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
        {
          return    GetLinkFlowStatistics( elementID, scenarioID, fieldTypeName );
        }
        else if ( SWMMResultDataConnection.IsMappedCatchment( elementID, scenarioID ) )
        {
          return    GetEpaSwmmCatchmentFlowStatistics( elementID, scenarioID, fieldTypeName, reader );
        }
        else if ( ( int )DomainElementType.CatchmentElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) )
        {
          return GetBentleyHydrologyCatchmentFlowStatistics( elementID, scenarioID, fieldTypeName );
        }
      }

      // Reached when the reader is not open or the element fits none of the branches.
      return double.NaN;
    }
    /// <summary>
    /// Flow statistics are single values, so the series is always the scenario's NaN-filled array.
    /// </summary>
    public override Array               GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
    {
      return NaNDoubleArray( scenarioID );
    }
    #endregion

    /// <summary>
    /// MaxFlow comes straight from the SW2 catchment statistics table and does not use the cache.
    /// TimeToMaxFlow is taken from the cache when present. Otherwise it is computed from the runoff
    /// hydrograph, which also caches the maximum. Any other field gives NaN.
    /// </summary>
    public double GetEpaSwmmCatchmentFlowStatistics( int elementID, int scenarioID, string fieldTypeName, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
    {
      switch ( fieldTypeName )
      {
        case "FlowStatisticsResults_MaxFlow":
          ISW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader( scenarioID );
          int index = SWMMResultDataConnection.CatchmentIndex( elementID, scenarioID );
          return sw2reader.CatchmentStatistics.GetResult( CatchmentStatistics.RunoffMaxFlow, index );
        case "FlowStatisticsResults_TimeToMaxFlow":
          // The cache key is the incoming field name, which matches the key written by
          // ComputeAndCacheStatData for this case.
          if ( SWMMResultDataConnection.CacheManager.ValueExists( scenarioID, elementID, fieldTypeName  ) )
            return ( double ) SWMMResultDataConnection.CacheManager.GetValue( scenarioID, elementID, fieldTypeName );

          double maxVal;
          double timeInHours;
          ComputeAndCacheStatData( elementID, scenarioID, reader, out maxVal, out timeInHours );
          return timeInHours;

        default:
          return double.NaN;
      }
    }

    /// <summary>
    /// Finds the peak of the catchment's runoff series and where it occurs, converts that position
    /// into hours, and caches both values under the two field names. For example, a peak at an
    /// entry whose time is 5400 s is stored as 1.5 h.
    /// </summary>
    private void ComputeAndCacheStatData( int elementID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, out double maxVal, out double timeInHours )
    {
      int index = SWMMResultDataConnection.CatchmentIndex( elementID, scenarioID );
      float[] hydrographFlows = reader.DynamicResults.SubcatchmentResult.GetRunoffOverTime( index );

      int peakIdxseconds;
      // The second output is an index into the runoff array, despite its name, and is used below
      // to pick the entry in the scenario's time step list.
      StatisticHandler.GenerateMaxValue( elementID, hydrographFlows, out maxVal, out peakIdxseconds );
      double peakTimeInSeconds = ResultDataConnection.TimeStepsInSeconds( scenarioID )[peakIdxseconds];
      timeInHours = Unit.Hours.ConvertFrom( peakTimeInSeconds, Unit.Seconds );

      // Both values are stored so that later TimeToMaxFlow requests for this scenario and element
      // are answered from the cache.
      SWMMResultDataConnection.CacheManager.SetValue( scenarioID, elementID, "FlowStatisticsResults_MaxFlow", maxVal );
      SWMMResultDataConnection.CacheManager.SetValue( scenarioID, elementID, "FlowStatisticsResults_TimeToMaxFlow", timeInHours );
    }

    /// <summary>
    /// Uses the hydrology hydrograph reader. It returns NaN when that reader has no results for the
    /// element or the field is neither MaxFlow nor TimeToMaxFlow.
    /// </summary>
    private double GetBentleyHydrologyCatchmentFlowStatistics( int elementID, int scenarioID, string fieldTypeName )
    {
      ICatchmentOutputReader reader = SWMMResultDataConnection.DMWHydrographOutputReader( scenarioID );
      if ( reader.HasResults( elementID, scenarioID ) )
        switch ( fieldTypeName )
        {
          case "FlowStatisticsResults_MaxFlow":
            return reader.GetHydrographPeakFlow( elementID, scenarioID );
          case "FlowStatisticsResults_TimeToMaxFlow":
            return reader.GetHydrographPeakTime( elementID, scenarioID );
          default:
            return double.NaN;
        }

      return double.NaN;
    }

    /// <summary>
    /// Checks the SW2 reader separately, because GetValue only checked the other output reader
    /// before calling here.
    /// </summary>
    public double GetLinkFlowStatistics( int elementID, int scenarioID, string fieldTypeName )
    {
      ISW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader( scenarioID );
      if ( !sw2reader.IsOpen() )
        return double.NaN;
      int index = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );

      switch ( fieldTypeName )
      {
        case "FlowStatisticsResults_MaxFlow":
          return sw2reader.LinkStatistics.GetResult( LinkStatistics.MaxLinkFlow, index );
        case "FlowStatisticsResults_TimeToMaxFlow":
          return sw2reader.LinkStatistics.GetResult( LinkStatistics.MaxLinkFlowTime, index );
        default:
          return double.NaN;
      }
    }

    /// <summary>
    /// Set once in the constructor and read only for lateral links.
    /// </summary>
    private Syrofen.Support.Support.IField m_lateralStartNodeIDField;
  }
}
