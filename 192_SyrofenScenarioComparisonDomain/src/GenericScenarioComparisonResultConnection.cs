/*
 * Result connection that builds the generic readers for one comparison: its base calls one factory
 * hook for calculation-options readers and one for alternative-type readers, and every reader
 * built here shares this connection's domain data set and result-connection broker.
 */
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Domain
{
  public sealed class GenericScenarioComparisonResultConnection : ScenarioComparisonResultConnectionBase
  {
    #region IScenarioComparisonResultConnection Members

    protected override IScenarioComparisonCalculationOptionsReader NewScenarioComparisonCalculationOptionsReader( int comparisonID, string numericalEngineTypeName )
    {
      // The comparison ID used is the one the caller passes in, not read from this connection, so
      // the base decides which comparison the reader serves.
      return new GenericScenarioComparisonCalculationOptionsReader( comparisonID, numericalEngineTypeName, DomainDataSet, ResultConnectionDataBroker );
    }

    protected override IScenarioComparisonAlternativeTypeReader NewAlternativeTypeReader( int comparisonID, int alternativeTypeID )
    {
      return new GenericScenarioComparisonAlternativeTypeReader( comparisonID, alternativeTypeID, DomainDataSet, ResultConnectionDataBroker );
    }

    #endregion

    public GenericScenarioComparisonResultConnection( int comparisonID, IScenarioComparisonResultConnectionDataBroker resultConnectionDataBroker, IDomainDataSet domainDataSet )
      : base( comparisonID, resultConnectionDataBroker, domainDataSet )
    {
    }
  }
}
