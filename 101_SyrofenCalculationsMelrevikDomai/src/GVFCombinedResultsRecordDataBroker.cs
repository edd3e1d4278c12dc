/*
 * Computes link headloss for GVF scenarios by choosing, per scenario, which grade line to
 * difference across a conduit. The engine type name given at construction selects the calculation
 * options. Their StructureLossMode decides between hydraulic grade and energy grade values from
 * the output reader.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
  #region Using Directives

  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Support.Support;
  using Syrofen.Calculations.StormSewer.OutputReader;

  #endregion

  public class GVFCombinedResultsRecordDataBroker : CombinedResultsRecordDataBroker
  {
    #region Construction

    public GVFCombinedResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection, string engineTypeName )
      : base(resultDataConnection)
    {
      m_engineTypeName = engineTypeName;
    }

    #endregion

    #region Member Functions
    protected override double GetLinkHeadloss( int elementID, int timeStep, int scenarioID, GravityOutputReaderBase outputReader )
    {
      IScenario _currentScenario = ( IScenario ) CurrentDataSet.ScenarioManager.Element( scenarioID );
      IField _structureLossField = CurrentDataSet.ScenarioManager.CalculationOptionsManager( m_engineTypeName ).CalculationOptionsField( "StructureLossMode");
      // Hydraulic grade in and out are used only when the mode equals RENDATIABased. Any other
      // mode uses the energy grade line.
      bool hydraulicGradeLine = ( int ) _structureLossField.GetValue( _currentScenario.CalculationOptionsID( m_engineTypeName ) ) == ( int ) Syrofen.Calculations.GVFSolver.StructureLossMode.RENDATIABased;
      double tailwater = 0;
      double headwater = 0;
      if ( hydraulicGradeLine == true )
      {
        tailwater = outputReader.GetDoubleResult( timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_HydraulicGradeOut" );
        headwater = outputReader.GetDoubleResult( timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_HydraulicGradeIn" );
      }
      else
      {
        tailwater = outputReader.GetDoubleResult( timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_EnergyGradeLineOut" );
        headwater = outputReader.GetDoubleResult( timeStep, ElementResultType.Conduit, elementID, "GVFConduitResults_EnergyGradeLineIn" );
      }
      // Headloss is inlet minus outlet, so 102.5 in and 101.8 out gives 0.7. A negative difference
      // is returned as is.
      return headwater - tailwater;
    }
    #endregion

    #region Member Variables


    private string m_engineTypeName;


    #endregion
  }
}
