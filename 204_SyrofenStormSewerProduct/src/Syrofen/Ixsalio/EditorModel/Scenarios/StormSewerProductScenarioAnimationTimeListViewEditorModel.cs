/*
 * Supplies the base scenario animation time list with per-scenario results by first finding the
 * scenario's active numerical engine name. It then returns either that engine's result manager
 * from the scenario or that engine's result data connection.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;

namespace Syrofen.Ixsalio.EditorModel.Scenarios
{
	public class StormSewerProductScenarioAnimationTimeListViewEditorModel
		: ScenarioAnimationTimeListViewEditorModel
	{
		public StormSewerProductScenarioAnimationTimeListViewEditorModel( IObjectListManager amanager, NumericPresentationManager anpm )
			: base( amanager, anpm )
		{}

		protected override IResultManager GetResultManager( int scenarioID )
		{
			string activeNumericalEngineName = GetActiveNumericalEngineName( scenarioID );

			// The cast throws InvalidCastException if the element for this ID is not an IScenario.
			IScenario scenario = (IScenario)Project.DomainDataSet.ScenarioManager.Element( scenarioID );
			return scenario.ResultManager(activeNumericalEngineName);
		}

		private string GetActiveNumericalEngineName( int scenarioID )
		{
			return ActiveEngineLibrary.GetActiveNumericalEngineName( Project.DomainDataSet, scenarioID );
		}
  
		protected override IResultDataConnection GetResultDataConnection( int scenarioID )
		{
			string activeNumericalEngineName = GetActiveNumericalEngineName( scenarioID );

			// The engine is looked up by name on the domain data set, not through the scenario.
			INumericalEngine numericalEngine = Project.DomainDataSet.NumericalEngine( activeNumericalEngineName );
			return numericalEngine.ResultDataConnection;
		}
	}
}
