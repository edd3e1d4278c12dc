/*
 * Tracks tap elevations and conduit cover data per scenario through one TapElevationScenarioFile
 * per scenario ID. Open, Close and Deactivate pass the data set on to that file object. Updates
 * and reads go through its TapElementManager and ConduitCoverDataManager. The update methods
 * create an unopened entry for a scenario they have not seen. The getters return NaN or null when
 * a scenario has no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.GravityDerived.Support.TapNodes
{
	public class TapNodeElevationKeeperTracker
	{
		#region Class Members

		/// <summary>
		/// Entries are added by Open and by the update methods and are never removed here, so Close
		/// and Deactivate leave the object in the map.
		/// </summary>
		private Dictionary<int, TapElevationScenarioFile> _ScenarioFileMap = new Dictionary<int,TapElevationScenarioFile>();

		#endregion

		#region Construction

		public TapNodeElevationKeeperTracker()
		{
		}

		#endregion

		#region Public Methods

		public void Open(int scenarioID, IDomainDataSet dataSet)
		{
			if (!_ScenarioFileMap.ContainsKey(scenarioID))
			{
				TapElevationScenarioFile tapFile = new TapElevationScenarioFile(scenarioID);
				tapFile.Open(dataSet);

				_ScenarioFileMap.Add(scenarioID, tapFile);
			}
			else
			{
				// Tap elevations already held are copied out before Open runs and reapplied
				// afterwards, so every elevation set so far is kept over whatever state Open
				// leaves. Only tap elevations are carried over this way.
				List<KeyValuePair<int, double>> updated = _ScenarioFileMap[scenarioID].TapElementManager.ToList();
				_ScenarioFileMap[scenarioID].Open(dataSet);
				foreach (KeyValuePair<int, double> tap in updated)
					_ScenarioFileMap[scenarioID].TapElementManager.UpdateElevation(tap.Key, tap.Value);
			}
		}

		public void Close(int scenarioID, IDomainDataSet dataSet)
		{
			// An unknown scenario is ignored.
			if (_ScenarioFileMap.ContainsKey(scenarioID))
			{
				TapElevationScenarioFile scenarioResultsFile = _ScenarioFileMap[scenarioID];

				scenarioResultsFile.Close(dataSet);
			}
		}

		public void Deactivate(int scenarioID, IDomainDataSet dataSet)
		{
			if (_ScenarioFileMap.ContainsKey(scenarioID))
			{
				TapElevationScenarioFile file = _ScenarioFileMap[scenarioID];

				file.Deactivate(dataSet);
			}
		}

		/// <summary>
		/// Scenarios held in the map report the name for the given path and data set, while others
		/// ask a fresh, unopened file object for the name for the same path and data set.
		/// </summary>
		public string[] GetResultFilePathsIfTheyExist(string filePath, int dataSetID, HmIDCollection scenarioIDs)
		{
			// Capacity allows one file per scenario.
			List<string> results = new List<string>(scenarioIDs.Count);

			foreach (int id in scenarioIDs)
			{
				if (_ScenarioFileMap.ContainsKey(id))
				{
					string file = _ScenarioFileMap[id].GetFileNameIfExists(filePath, dataSetID);
					if (!String.IsNullOrEmpty(file))
					{
						results.Add(file);
					}
				}
				else
				{
					// The temporary object is not added to the map, so this lookup leaves the
					// tracker unchanged.
					TapElevationScenarioFile file = new TapElevationScenarioFile(id);
					string fileName = file.GetFileNameIfExists(filePath, dataSetID);
					if(!String.IsNullOrEmpty(fileName))
					{
						results.Add(fileName);
					}
				}
			}

			return results.ToArray();
		}

		public void UpdateElevation(int scenarioID, int tapID, double elevation)
		{
			TapElevationScenarioFile scenarioFileMap = null;
			if (_ScenarioFileMap.ContainsKey(scenarioID))
			{
				scenarioFileMap = _ScenarioFileMap[scenarioID];
			}
			else
			{
				// The entry is created unopened, so elevations can be recorded before Open. A
				// later Open then takes its reapply branch and keeps them.
				scenarioFileMap = new TapElevationScenarioFile(scenarioID);
				_ScenarioFileMap.Add(scenarioID, scenarioFileMap);
			}
			scenarioFileMap.TapElementManager.UpdateElevation(tapID, elevation);
		}

		public void UpdateConduitCoverData(int scenarioID, int conduitID, IConduitCoverData conduitCoverData)
		{
			TapElevationScenarioFile scenarioFileMap = null;
			if (_ScenarioFileMap.ContainsKey(scenarioID))
			{
				scenarioFileMap = _ScenarioFileMap[scenarioID];
			}
			else
			{
				// Same lazy entry as in UpdateElevation, so cover data and elevations for a
				// scenario share one file object.
				scenarioFileMap = new TapElevationScenarioFile(scenarioID);
				_ScenarioFileMap.Add(scenarioID, scenarioFileMap);
			}
			scenarioFileMap.ConduitCoverDataManager.UpdateConduitCoverData(conduitID, conduitCoverData);
		}

		public double ComputeAndUpdateTapElevation(int scenarioID, int tapID)
		{
			return double.NaN;
		}


		public double GetTapElevation(int scenarioID, int tapID)
		{
			// NaN means the scenario has no entry; what an unknown tap gives depends on the
			// manager.
			if (_ScenarioFileMap.ContainsKey(scenarioID))
			{
				return _ScenarioFileMap[scenarioID].TapElementManager.GetElevation(tapID);
			}

			return double.NaN;
		}

		public IConduitCoverData GetConduitCoverData(int scenarioID, int conduitID)
		{
			if (_ScenarioFileMap.ContainsKey(scenarioID))
			{
				return _ScenarioFileMap[scenarioID].ConduitCoverDataManager.GetConduitCoverData(conduitID);
			}

			// Null means the scenario has no entry.
			return null;
		}


		#endregion

	}
}
