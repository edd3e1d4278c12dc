/*
 * Computes a cumulative outflow volume for the "FlowSummaryResults" record. Each time step's total
 * flow out, read from the FlowOutResults broker, is multiplied by the fixed step size in seconds,
 * and the products are summed from step 0 through the requested step. The series version repeats
 * that sum for every step.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMMResultReader.SW2Results;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  public class                          SWMMFlowSummaryResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
  {
    #region Constructors
    public                              SWMMFlowSummaryResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection )
      : base(                           resultDataConnection, "FlowSummaryResults" )
    {
    }
    #endregion Constructors

    #region IResultRecordDataBroker Members
    /// <summary>
    /// Every field name returns the same running total. For example, flows of 2 and 3 at steps 0
    /// and 1 with a 60 s step give 2×60 + 3×60 = 300 at step 1. A negative timeStep skips the loop
    /// and returns 0.
    /// </summary>
    public override object              GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      double                          deltaTime           = SWMMResultDataConnection.TimeStepSizeInSeconds( scenarioID );
      IResultRecordDataBroker         flowOutRecordBroker = ResultDataConnection.ResultRecordDataBroker( "FlowOutResults" );
      double                          cumulativeValue     = 0;

      for ( int i = timeStep ; i >= 0 ; i-- )
      {
        double                        flowOut             = ( double )flowOutRecordBroker.GetValue( elementID, scenarioID, "FlowOutResults_TotalFlowOut", i );
        cumulativeValue                                  += flowOut * deltaTime;
      }

      return          cumulativeValue;
    }

    /// <summary>
    /// The array length comes from the scenario's NaN array. Each entry re-sums every earlier step,
    /// so step i always equals the single-step GetValue result for i.
    /// </summary>
    public override Array               GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
    {
      double[]            resultsArray      = NaNDoubleArray( scenarioID );

      for ( int i = 0; i < resultsArray.Length; i++ )
      {
        resultsArray[i]                     = ( double )GetValue( elementID, scenarioID, fieldTypeName, i );
      }

      return              resultsArray;
    }

    #endregion
  }
}
