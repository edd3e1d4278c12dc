/*
 * Alternative-type header with no behaviour of its own: the constructor forwards comparison ID,
 * alternative type ID, result-connection broker and domain data set to its base, which loads the
 * header data on demand.
 */
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain
{
  internal sealed class GenericScenarioComparisonAlternativeTypeHeader : ScenarioComparisonAlternativeTypeHeaderBase
  {
    #region ScenarioComparisonAlternativeTypeHeaderBase Overrides

    public GenericScenarioComparisonAlternativeTypeHeader( int comparisonID, int alternativeTypeID, IScenarioComparisonResultConnectionDataBroker dataBroker, IDomainDataSet domainDataSet )
      : base( comparisonID, alternativeTypeID, dataBroker, domainDataSet )
    {
    }

    #endregion
  }
}
