/*
 * Opens the energy pricing editor for the storm sewer product. The list view model it builds
 * receives ComputeDuration as a callback, so pricing can ask for each scenario's simulation length
 * on demand.
 */
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Support.Actions.Components;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Actions.Components
{
	public class StormSewerOpenEngineeringPricingAction : OpenEnergyPricingEditorActionBase
	{
		public StormSewerOpenEngineeringPricingAction(IQueryApplicationState queryApplicationState)
			: base(queryApplicationState)
		{
		}

		protected override EnergyPricingListViewControlModel CreateEnergyPricingListViewControlModel(IQueryApplicationState queryApplicationState)
   {
      var model = new EnergyPricingListViewControlModel(queryApplicationState.QueryApplicationModel<IDomainApplicationModel>(), ComputeDuration);
   	return model;
		}

   /// <summary>
   /// Looks up the scenario, fetches the calculation options manager under the engine key, and
   /// reads that scenario's simulation duration in seconds. It then passes the value through the
   /// units library's seconds and hours conversion before returning it.
   /// </summary>
   public static double ComputeDuration(IDomainDataSet dataSet, int scenarioID)
   {
      IScenario scenario = dataSet.ScenarioManager.Element(scenarioID) as IScenario;
      var calculationOptionsManager = dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
		double durationInSeconds = SimulationDurationLibrary.GetSimulationDuration(calculationOptionsManager, scenario.CalculationOptionsID("IxsalioProductEngine"));
		return Unit.Seconds.ConvertFrom(durationInSeconds, Unit.Hours);
   }
	}
}
