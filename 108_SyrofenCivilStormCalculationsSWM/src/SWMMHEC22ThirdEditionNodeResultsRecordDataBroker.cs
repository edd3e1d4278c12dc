/*
 * Provides HEC-22 structure loss values for mapped nodes in the "Hec22ThirdEditionNodeResults"
 * record. The total loss is the node's headloss from the BasicHeadlossResults broker. The entrance
 * loss is the node's hydraulic grade line above invert, read from the SW2 dynamic results. The
 * additional loss is the total minus the entrance loss, floored at zero. Unmapped nodes, a closed
 * reader, or an unrecognised field name give NaN, or the scenario's NaN array for series.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMMResultReader.SW2Results;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  public class                            SWMMHEC22ThirdEditionNodeResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
  {
    #region Constructors

    public                                SWMMHEC22ThirdEditionNodeResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection )
      : base(                             resultDataConnection, "Hec22ThirdEditionNodeResults" )
    {
    }
    #endregion Constructors

    #region IResultRecordDataBroker Members
    /// <summary>
    /// All three values are computed before the field is chosen. For example, a total of 0.8 and an
    /// entrance value of 0.5 give an additional loss of 0.3. An entrance value above the total
    /// gives 0.
    /// </summary>
    public override object                GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      ISW2ResultReader    sw2reader      = SWMMResultDataConnection.SWOutputReader( scenarioID );

      if ( sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
      {
        IResultRecordDataBroker         recordBroker              = ResultDataConnection.ResultRecordDataBroker( "BasicHeadlossResults" );
        double                          totalStructureEnergyLoss  = ( double )recordBroker.GetValue( elementID, scenarioID, "BasicHeadlossResults_Headloss", timeStep );
        int                             resultsindex              = SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
        double                          entranceLoss              = sw2reader.DynamicResults.GetNodeValueAtTime( timeStep, resultsindex, SW2NodeResults.HydraulicGradeLineAboveInvert );
        double                          totalAdditionalLoss       = Math.Max( 0.0, totalStructureEnergyLoss - entranceLoss );

        switch( fieldTypeName )
        {
          case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
            return                    totalStructureEnergyLoss;

          case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
            return                    totalAdditionalLoss;

          case "Hec22ThirdEditionNodeResults_EntranceLoss":
            return                    entranceLoss;
        }
      }

      // Also reached when the field name matches none of the cases, because the switch has no
      // default.
      return      double.NaN;
    }

    /// <summary>
    /// Mirrors GetValue step by step across the whole series. The additional-loss array takes the
    /// length of the entrance series and indexes the headloss series in step with it.
    /// </summary>
    public override Array               GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
    {
      ISW2ResultReader    sw2reader       = SWMMResultDataConnection.SWOutputReader( scenarioID );

      if ( sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
      {
        IResultRecordDataBroker           recordBroker                = ResultDataConnection.ResultRecordDataBroker( "BasicHeadlossResults" );
        double[]                          totalStructureEnergyLosses  = ( double[] )recordBroker.GetValuesOverTime( elementID, scenarioID, "BasicHeadlossResults_Headloss" );
        int                               resultsindex                = SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
        double[]                          entranceLoss                = GetNodeEntryLossOverTimes( resultsindex, scenarioID, sw2reader );

        switch( fieldTypeName )
        {
          case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
            return                        totalStructureEnergyLosses;

          case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
            double[]      totalAdditionalLosses = new double[ entranceLoss.Length ];
            for ( int i = 0; i < totalAdditionalLosses.Length; i++ )
            {
              totalAdditionalLosses[i] = Math.Max( 0.0, totalStructureEnergyLosses[i] - entranceLoss[i] );
            }

            return                        totalAdditionalLosses;

          case "Hec22ThirdEditionNodeResults_EntranceLoss":
            return                        entranceLoss;
        }
      }

      return                              NaNDoubleArray( scenarioID );
    }

    #endregion IResultRecordDataBroker Members

    /// <summary>
    /// The reader supplies floats, which are widened to doubles so all three fields return double
    /// arrays. The scenarioID argument is not used.
    /// </summary>
    private double[]                      GetNodeEntryLossOverTimes( int nodeIndex, int scenarioID, ISW2ResultReader sw2reader )
    {
      return                              FloatArrayToDoubleArray( sw2reader.DynamicResults.GetNodeValuesOverTime( nodeIndex, SW2NodeResults.HydraulicGradeLineAboveInvert ) );
    }

  }
}
