/*
 * Records each tap node once, keyed by its ID. When a tap is added, its elevation is computed and
 * then loaded into a derived tap engine runner that is set up for conduit invert updates.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System.Collections.Generic;

	using Syrofen.Domain.StormSewer.Library.TapNode;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Support.Support;
	using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
	using Syrofen.Domain;

	public class TapNodeElevationHandler
	{
		public TapNodeElevationHandler(IDomainDataSet dataSet)
		{
			this._TapNodeMap = new Dictionary<int, TapNode>();
			this._Runner = new DerivedTapEngineRunner(dataSet, TapScenario.TapScenarioUpdateType.ConduitInvert);
		}

		public bool TapAlreadyCreated(int tapID)
		{
			return _TapNodeMap.ContainsKey(tapID);
		}

		/// <summary>
		/// An ID that has not been added throws from the dictionary indexer, so check
		/// TapAlreadyCreated first.
		/// </summary>
		public TapNode GetTap(int tapID)
		{
			return _TapNodeMap[tapID];
		}

		/// <summary>
		/// A tap whose ID is already present is ignored, which means its elevation is not
		/// recomputed or reloaded.
		/// </summary>
		public void AddTapData(TapNode tap)
		{
			if (!TapAlreadyCreated(tap.ID))
			{
				this._TapNodeMap.Add(tap.ID, tap);
				tap.ComputeElevation();
                this._Runner.LoadTap(tap.ID, tap.Elevation);
			}
		}

		private DerivedTapEngineRunner _Runner;
		private Dictionary<int, TapNode> _TapNodeMap;
	}
}
