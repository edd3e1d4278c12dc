/*
 * Caches one output object per scenario ID. The indexer returns the stored object or, on the first
 * request, calls the subclass's Create and keeps the result, so later reads for that scenario
 * share one instance. PurgeScenarioData removes and returns an entry, or returns default(T) when
 * there is none. Subclasses build Close on top of it.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.StormSewer.Domain
{
#region StormSewerOutputDataManager

	public abstract class StormSewerOutputDataManager<T>
	{
		#region Private Fields
		private Dictionary<int, T> _ScenarioToDataMap = new Dictionary<int, T>();
		#endregion

		#region Protected Methods
		protected abstract T Create(int scenarioID);
		protected T PurgeScenarioData(int scenarioID)
		{
			if (_ScenarioToDataMap.ContainsKey(scenarioID))
			{
				T returnValue = _ScenarioToDataMap[scenarioID];
				_ScenarioToDataMap.Remove(scenarioID);
				return returnValue;
			}
			return default(T);
		}
		#endregion

		#region Public Properties

		public abstract void Close(int scenarioID);

		public T this[int scenarioID]
		{
			get
			{
				if (_ScenarioToDataMap.ContainsKey(scenarioID))
				{
					return _ScenarioToDataMap[scenarioID];
				}

				T newScenarioOutputData = Create(scenarioID);
				_ScenarioToDataMap.Add(scenarioID, newScenarioOutputData);
				return newScenarioOutputData;
			}
		}
		#endregion

		protected Dictionary<int, T> ScenarioToDataMap
		{
			get { return _ScenarioToDataMap; }
		}
	}
#endregion
}
