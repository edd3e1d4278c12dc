using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public static class ZendadexDomainDataSetExtensionMethods
	{
		/// <summary>
		/// Gets the ZendadexResultDataConnection for a given ScenarioID. 
		/// If there is no ZendadexResultDataConnection for that scenario, null will be returned.
		/// </summary>
		/// <param name="dataSet">The IDomainDataSet.</param>
		/// <param name="scenarioID">The ID of the scneario.</param>
		/// <returns>
		/// Returns the AlababmaResultDataConenction for the specified scenario and null
		/// if there is not one.
		/// </returns>
		public static ZendadexResultDataConnection GetZendadexResultDataConnectionForScenario(
			this IDomainDataSet dataSet, 
			int scenarioID)
		{
			// Only a scenario whose active engine is "GVFPressureEngine" has an Zendadex result
			// connection; any other engine falls through and yields null.
			if (StormSewerHelperLibrary.GetActiveCalcEngineForScenario(dataSet, scenarioID) == "GVFPressureEngine")
			{
				GenericCompositeResultDataConnection genericRDC =
				   dataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection as GenericCompositeResultDataConnection;

				// The composite connection holds one connection per scenario; the "as" cast yields
				// null when the active one is not an ZendadexResultDataConnection.
				return genericRDC.GetActiveResultDataConnection(scenarioID) as ZendadexResultDataConnection;
			}
			return null;
		}
	}
}
