/*
 * Adapts the base storm event loader to storm sewer runs. It supplies a climate multiplier loader
 * bound to the engine's active scenario, and it labels each storm event only by its return event,
 * leaving both tag fields blank.
 */
using System;
using Syrofen.Calculations.HandH.Loading.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Rainfall;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HandH.Loading.Rainfall
{
	public class StormSewerStormEventDataLoader : StormEventDataLoader
	{
		#region Constructors

		public StormSewerStormEventDataLoader(int ownerId, int id, Guid stormEventGuid, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, RunoffNetworkType runoffType, IDataLoaderCache dataLoaderCache) :
			base(ownerId, id, stormEventGuid, domainDataSet, engineInput, runoffType, dataLoaderCache)
		{
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Storm sewer runs take the climate factor from the system fields of the active scenario's
		/// rainfall-runoff alternative.
		/// </summary>
		protected override IClimateMultiplierLoader GetNewClimateMultiplierLoader() 
		{
			// Each call creates a fresh loader, so the cached multiplier lives only as long as the
			// instance the caller keeps.
			return new StormSewerClimateAdjustmentMultiplierLoader(EngineInput.ActiveScenario, DomainDataSet);
		}

		protected override void SetStormTag(StormEvent stormEvent, double returnEvent)
		{
			// The user and storm tags are cleared so that Freq alone identifies the event.
			stormEvent.UserTag = String.Empty;
			stormEvent.StormTag = String.Empty;
			// The default ToString uses the current culture, so 2.5 can be written as "2,5" on
			// some systems.
			stormEvent.Freq = returnEvent.ToString();
		}

		#endregion
	}
}
