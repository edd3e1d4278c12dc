/*
 * Specializes the per-scenario cache for objects built with new T(), using three delegates given
 * at construction: one maps a scenario ID to a file name, one opens an object on a file, and one
 * closes an object. Open does nothing unless the file exists; otherwise it first creates and
 * caches the object through the indexer. Close purges the entry and hands it to the closer.
 * CleanUp deletes the file without touching the cache, and Dispose closes every cached scenario.
 */
using System;
using System.IO;
using System.Linq;

using Syrofen.Framework;

namespace Syrofen.Calculations.StormSewer.Domain
{
#region StormSewerOutputFileManager

	public class StormSewerOutputFileManager<T> : StormSewerOutputDataManager<T>
		where T :IDisposable,new()
	{
		private Action<T, String> _OpenAction;
		private Func<int, String> _ScenarioToFileLabelFunction;
		private Action<T> _CloseTAction;

		public StormSewerOutputFileManager(Action<T> fileCloser, Func<int, String> scenarioToLabelFunction, Action<T, String> openAction)
		{
			_OpenAction = openAction;
			_ScenarioToFileLabelFunction = scenarioToLabelFunction;
			_CloseTAction = fileCloser;
		}

		#region Public Methods

		public void Dispose()
		{
			if (ScenarioToDataMap != null && ScenarioToDataMap.Count > 0)
			{
				while (ScenarioToDataMap.Count > 0)
				{
					// Each Close removes the first key, so the loop ends once the map is empty.
					Close(ScenarioToDataMap.ElementAt(0).Key);
				}
			}
		}

		#endregion

		#region Overrides
		public override void Close(int scenarioID)
		{
			T scenarioStormSewerOutput = PurgeScenarioData(scenarioID);

			if (scenarioStormSewerOutput != null)
			{
				_CloseTAction(scenarioStormSewerOutput);
			}
		}

		public void CleanUp(int scenarioID)
		{
			String filename = _ScenarioToFileLabelFunction(scenarioID);

			if (File.Exists(filename))
			{
				File.Delete(filename);
			}
		}

		public void Open(int scenarioID)
		{
			String filename = _ScenarioToFileLabelFunction(scenarioID);

			if (File.Exists(filename))
			{
				_OpenAction(this[scenarioID], filename);
			}
		}

		protected override T Create(int scenarioID)
		{
			T result = new T();

			return result;
		}
		#endregion
	}
#endregion
}
