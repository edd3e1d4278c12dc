/*
 * Concrete calculation-options reader that adds only the factory hook its base uses to build a
 * header, passing through the comparison ID and engine type name it is given.
 */
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain
{
  internal sealed class GenericScenarioComparisonCalculationOptionsReader : ScenarioComparisonCalculationOptionsReaderBase
  {
    internal GenericScenarioComparisonCalculationOptionsReader( int comparisonID, string numericalEngineTypeName, IDomainDataSet domainDataSet, IScenarioComparisonResultConnectionDataBroker dataBroker )
      : base( comparisonID, numericalEngineTypeName, domainDataSet, dataBroker )
    {
    }

    #region ScenarioComparisonCalculationOptionsReaderBase Members

    protected override IScenarioComparisonCalculationOptionsHeader NewScenarioComparisonCalculationOptionsHeader( int comparisonID, string numericalEngineTypeName, 
      IScenarioComparisonResultConnectionDataBroker dataBroker, IDomainDataSet domainDataSet )
    {
      // Arguments arrive as broker then data set and are passed on in that order, while this
      // reader's own constructor takes them the other way round.
      return new GenericScenarioComparisonCalculationOptionsHeader( comparisonID, numericalEngineTypeName, dataBroker, domainDataSet );
    }

    #endregion
  }
}
