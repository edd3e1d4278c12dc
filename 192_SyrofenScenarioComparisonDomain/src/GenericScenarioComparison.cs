/*
 * Concrete scenario comparison that supplies its base with a result connection; the factory hook
 * hands the comparison ID, the result-connection broker taken from the comparison's data broker,
 * and the domain data set to GenericScenarioComparisonResultConnection.
 */
using System;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;
using Currency=System.Int64;

namespace Syrofen.ScenarioComparison.Domain
{
  internal sealed class GenericScenarioComparison : ScenarioComparisonBase
  {

    #region IScenarioComparison Members

    protected override IScenarioComparisonResultConnection NewComparisonResultConnection()
    {
      return new GenericScenarioComparisonResultConnection( ComparisonID, ScenarioComparisonDataBroker.ResultConnectionDataBroker, DomainDataSet );
    }

    #endregion


    public GenericScenarioComparison( int id, IScenarioComparisonDataBroker scenarioComparisonDataBroker, IDomainDataSet domainDataSet )
      : base( id, scenarioComparisonDataBroker, domainDataSet )
    {
    }
  }
}
