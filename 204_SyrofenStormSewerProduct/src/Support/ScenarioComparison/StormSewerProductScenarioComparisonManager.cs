#region Using Directives

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;

#endregion

namespace Syrofen.StormSewerProduct.Support.ScenarioComparison
{
	/// <summary>
	/// Supplies the storm and sewer comparison type and its data broker to the base manager.
	/// </summary>
	public class StormSewerProductScenarioComparisonManager : ScenarioComparisonManagerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StormSewerProductScenarioComparisonManager"/> class.
		/// </summary>
		public StormSewerProductScenarioComparisonManager() {}

		/// <summary>
		/// Factory method that instantiates a new <see cref="IScenarioComparison"/>
		/// </summary>
		/// <param name="comparisonID">ID of the comparison being produced</param>
		/// <returns>A new <see cref="IScenarioComparison"/></returns>
		protected override IScenarioComparison NewScenarioComparison(int comparisonID)
		{
			// Each comparison gets the manager's shared broker and the data set that is current at
			// the moment it is created.
			return new StormSewerProductScenarioComparison(comparisonID, ScenarioComparisonDataBroker, this.CurrentDomainDataSet);
		}

		/// <summary>
		/// Factory method that instantiates a new <see cref="IScenarioComparisonDataBroker"/>
		/// </summary>
		/// <returns>A new <see cref="IScenarioComparisonDataBroker"/></returns>
		protected override IScenarioComparisonDataBroker NewScenarioComparisonDataBroker()
		{
			// Comparison data is kept through a SQLite-backed broker.
			return new SQLiteScenarioComparisonDataBroker();
		}
	}
}
