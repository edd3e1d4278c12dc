/*
 * Manager that plugs a SQLite-backed data broker and the generic comparison type into its base;
 * each comparison it creates receives the manager's broker and whichever domain data set is
 * current at creation time.
 */
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;


namespace Syrofen.ScenarioComparison.Domain
{
  public sealed class GenericScenarioComparisonManager : ScenarioComparisonManagerBase
  {
    protected override IScenarioComparisonDataBroker NewScenarioComparisonDataBroker()
    {
      return new SQLiteScenarioComparisonDataBroker();
    }

    protected override IScenarioComparison NewScenarioComparison( int comparisonID )
    {
      return new GenericScenarioComparison( comparisonID, ScenarioComparisonDataBroker, CurrentDomainDataSet );
    }
  }
}
