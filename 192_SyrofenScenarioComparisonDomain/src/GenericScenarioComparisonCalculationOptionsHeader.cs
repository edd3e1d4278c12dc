/*
 * Calculation-options header with no behaviour of its own; the internal constructor passes
 * comparison ID, numerical engine type name, result-connection broker and domain data set straight
 * to its base.
 */
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain
{
  internal sealed class GenericScenarioComparisonCalculationOptionsHeader : ScenarioComparisonCalculationOptionsHeaderBase
  {
    internal GenericScenarioComparisonCalculationOptionsHeader( int comparisonID, string numericalEngineTypeName, IScenarioComparisonResultConnectionDataBroker dataBroker, IDomainDataSet domainDataSet )
      : base( comparisonID, numericalEngineTypeName, dataBroker, domainDataSet )
    {
    }
  }
}
