/*
 * Groups the critical scenario elements for a set of scenario IDs into a two-level map, keyed
 * first by return period and then by duration, with the scenario IDs that share both values listed
 * at the bottom. Elements are read in the order produced by an ascending sort on three of the
 * manager's supported fields, so each inner list collects its IDs in that order. The map is built
 * fresh on every execution and nothing is kept between calls.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	public class CriticalSummaryGraphScenariosAction : ActionBase<IDictionary<double, IDictionary<double, List<int>>>, IQueryApplicationState>
	{
		public CriticalSummaryGraphScenariosAction(IQueryApplicationState queryApplicationState, int[] scenarioIDs)
				: base("CriticalSummaryGraphScenarios", queryApplicationState)
		{
			ScenarioIDs = scenarioIDs;
		}

		/// <summary>
		/// Example: elements (return period 10, duration 60, scenario 5), (10, 60, 7) and (100, 60,
		/// 9) yield {10: {60: [5, 7]}, 100: {60: [9]}}. A null ScenarioIDs array throws at Length
		/// before any query runs, and the Length-based capacities are only sizing hints.
		/// </summary>
		protected override IDictionary<double, IDictionary<double, List<int>>> ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IDictionary<double, IDictionary<double, List<int>>> scenarioIdList = new Dictionary<double, IDictionary<double, List<int>>>(ScenarioIDs.Length);

			IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IDomainDataSet domainDataSet = domainProject.DomainDataSet;
			CriticalScenarioElementManager criticalScenarioElementManager = new CriticalScenarioElementManager(domainDataSet, ScenarioIDs);

			SortContextCollection sortContextCollection = new SortContextCollection();
			sortContextCollection.Add(criticalScenarioElementManager.SupportedFields()[1], SortOrder.Ascending);
			sortContextCollection.Add(criticalScenarioElementManager.SupportedFields()[2], SortOrder.Ascending);
			sortContextCollection.Add(criticalScenarioElementManager.SupportedFields()[3], SortOrder.Ascending);
			// The delayed ID collection is disposed when this block ends, so its IDs must be
			// consumed inside the loop.
			using (IHmIDDelayedCollection criticalScenarioIDs = criticalScenarioElementManager.SelectElementIDs(sortContextCollection, new Syrofen.Support.Support.FilterContextCollection()))
			{
				for (int i = 0; i < criticalScenarioIDs.Count; ++i)
				{
					// Each ID is looked up in the manager's element map and cast, and the cast
					// throws if an element of another type is found.
					CriticalScenarioElement criticalScenario = (CriticalScenarioElement)criticalScenarioElementManager.Elements()[criticalScenarioIDs[i]];

					if (scenarioIdList.ContainsKey(criticalScenario.ReturnPeriod) == false)
					{
						scenarioIdList.Add(criticalScenario.ReturnPeriod, new Dictionary<double, List<int>>());
					}
					IDictionary<double, List<int>> durationIdList = scenarioIdList[criticalScenario.ReturnPeriod];
					if (durationIdList.ContainsKey(criticalScenario.Duration) == false)
					{
						durationIdList.Add(criticalScenario.Duration, new List<int>(ScenarioIDs.Length));
					}
					durationIdList[criticalScenario.Duration].Add(criticalScenario.ScenarioID);
					scenarioIdList[criticalScenario.ReturnPeriod] = durationIdList;
				}
			}
			return scenarioIdList;
		}

		private int[] ScenarioIDs { get; }
	}
}
