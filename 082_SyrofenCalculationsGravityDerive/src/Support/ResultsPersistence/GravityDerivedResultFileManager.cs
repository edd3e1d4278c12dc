/*
 * Keeps at most one reader per scenario for each of two result files, the tap results and the
 * conduit cover results, in two dictionaries keyed by scenario ID. File names come from
 * OutputFileLibrary, using the data set held by the result data connection. Open and the
 * Get...Reader methods create, open and cache readers on first use. Close closes readers and drops
 * them from the maps, while Deactivate and DeactivateAll also delete the files from disk. The
 * HasPersisted checks only look at cached readers, so they report false until Open or a
 * Get...Reader call has run for that scenario.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using System.IO;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GravityDerived.Support.ResultsPersistence
{
	public class GravityDerivedResultFileManager
	{
		#region Class Members

		/// <summary>
		/// Source of the domain data set that every file name is built from; it is read through
		/// DataSet on each call.
		/// </summary>
		private GravityDerivedResultDataConnection _ResultDataConnection;

		/// <summary>
		/// An entry appears only through GetTapReader, directly or via Open, and stays until Close
		/// or DeactivateAll.
		/// </summary>
		private Dictionary<int, GravityDerivedResultsFileReader> _ScenarioToTapReaderMap
			= new Dictionary<int, GravityDerivedResultsFileReader>();

		private Dictionary<int, Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader> _ScenarioToConduitCoverReaderMap
			= new Dictionary<int, Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader>();

		#endregion

		#region Construction

		public GravityDerivedResultFileManager(GravityDerivedResultDataConnection dataConnection)
		{
			_ResultDataConnection = dataConnection;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens all available result files for a given scenario.
		/// </summary>
		public void Open(int scenarioID)
		{
			// A reader is created only when the file is already on disk, so a scenario with no
			// saved tap results gets no map entry.
			string tapResultsFileName = GetTapResultFileName(DataSet, scenarioID);

			if (File.Exists(tapResultsFileName))
			{
				GravityDerivedResultsFileReader tapReader = GetTapReader(scenarioID);
				// GetTapReader opens the readers it creates, so this only acts on a cached reader
				// that is not open.
				if (!tapReader.IsOpen())
				{
					tapReader.Open();
				}
			}

			string conduitCoverResultsFileName = GetConduitCoverResultFileName(DataSet, scenarioID);

			if (File.Exists(conduitCoverResultsFileName))
			{
				Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader conduitCoverBloxFileReader = GetConduitCoverReader(scenarioID);
				if (!conduitCoverBloxFileReader.IsOpen())
				{
					conduitCoverBloxFileReader.Open();
				}
			}
		}

		/// <summary>
		/// Same steps as the cover half of Open, leaving tap results untouched.
		/// </summary>
		public void OpenConduitCoverFile(int scenarioID)
		{
			string conduitCoverResultsFileName = GetConduitCoverResultFileName(DataSet, scenarioID);

			if (File.Exists(conduitCoverResultsFileName))
			{
				Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader conduitCoverBloxFileReader = GetConduitCoverReader(scenarioID);
				if (!conduitCoverBloxFileReader.IsOpen())
				{
					conduitCoverBloxFileReader.Open();
				}
			}
		}

		/// <summary>
		/// True only for a cached, open reader; the disk is not checked.
		/// </summary>
		public bool HasPeristedTapResults(int scenarioID)
		{
			return _ScenarioToTapReaderMap.ContainsKey(scenarioID) && _ScenarioToTapReaderMap[scenarioID].IsOpen();
		}

		public bool HasPersistedConduitcoverResults(int scenarioID)
		{
			return _ScenarioToConduitCoverReaderMap.ContainsKey(scenarioID) && _ScenarioToConduitCoverReaderMap[scenarioID].IsOpen();
		}

		/// <summary>
		/// A missing entry in either map is skipped, and files stay on disk.
		/// </summary>
		public void Close(int scenarioID)
		{
			if (_ScenarioToTapReaderMap.ContainsKey(scenarioID))
			{
				_ScenarioToTapReaderMap[scenarioID].Close();
				_ScenarioToTapReaderMap.Remove(scenarioID);
			}

			if (_ScenarioToConduitCoverReaderMap.ContainsKey(scenarioID))
			{
				_ScenarioToConduitCoverReaderMap[scenarioID].Close();
				_ScenarioToConduitCoverReaderMap.Remove(scenarioID);
			}
		}

		/// <summary>
		/// The readers are closed and dropped first, so the files are deleted only after the cached
		/// readers have let go of them.
		/// </summary>
		public void Deactivate(int scenarioID)
		{
			Close(scenarioID);

			// Both files are deleted by name, whether or not a reader was cached for the scenario.
			DeleteFiles(scenarioID);
		}

		private void DeleteFiles(int scenarioID)
		{
			DeleteTapFile(scenarioID);
			DeleteConduitCoversFile(scenarioID);
		}

		private void DeleteTapFile(int scenarioID)
		{
			string currentFileName = GetTapResultFileName(this.DataSet, scenarioID);

			DeleteFile(currentFileName);
		}

		private void DeleteConduitCoversFile(int scenarioID)
		{
			string currentFileName = GetConduitCoverResultFileName(this.DataSet, scenarioID);

			DeleteFile(currentFileName);
		}

		/// <summary>
		/// A missing file is skipped, so deleting twice, or for a scenario with no results, does
		/// nothing.
		/// </summary>
		private void DeleteFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}
		}

		/// <summary>
		/// Unlike Deactivate, this only deletes files for scenarios that have a cached reader,
		/// using each reader's own ScenarioID. Entries are not removed inside the loops, because
		/// changing a dictionary while enumerating it throws. Fresh maps replace the old ones
		/// afterwards.
		/// </summary>
		public void DeactivateAll()
		{
			foreach (GravityDerivedResultsFileReader reader in _ScenarioToTapReaderMap.Values)
			{
				reader.Close();
				DeleteTapFile(reader.ScenarioID);
			}

			foreach (Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader reader in _ScenarioToConduitCoverReaderMap.Values)
			{
				reader.Close();
				DeleteConduitCoversFile(reader.ScenarioID);
			}

			_ScenarioToConduitCoverReaderMap = new Dictionary<int, Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader>();

			_ScenarioToTapReaderMap = new Dictionary<int, GravityDerivedResultsFileReader>();
		}

		/// <summary>
		/// Returns the cached reader as it is, open or not. Otherwise it builds a reader, opens it
		/// and caches it, without checking that the file exists.
		/// </summary>
		public GravityDerivedResultsFileReader GetTapReader(int scenarioID)
		{
			if (_ScenarioToTapReaderMap.ContainsKey(scenarioID))
			{
				return _ScenarioToTapReaderMap[scenarioID];
			}

			GravityDerivedResultsFileReader newReader = new GravityDerivedResultsFileReader(DataSet, scenarioID);
			newReader.Open();
			_ScenarioToTapReaderMap.Add(scenarioID, newReader);
			return newReader;
		}

		public Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader GetConduitCoverReader(int scenarioID)
		{
			if (_ScenarioToConduitCoverReaderMap.ContainsKey(scenarioID))
			{
				return _ScenarioToConduitCoverReaderMap[scenarioID];
			}

			Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader reader = new Syrofen.Calculations.GravityDerived.Support.TerrainModel.ConduitCoverResultFileReader(DataSet, scenarioID);
			reader.Open();
			_ScenarioToConduitCoverReaderMap.Add(scenarioID, reader);
			return reader;
		}

		/// <summary>
		/// Names are built from an explicit folder and data set ID rather than the connection's
		/// data set. For each scenario the tap file is added, then the cover file, each only if it
		/// exists. For example, three scenarios where only one has both files gives a two-entry
		/// array.
		/// </summary>
		public string[] GetResultFilePathsIfTheyExist(string filePath, int dataSetID, HmIDCollection scenarioIDs)
		{
			// Capacity allows two files per scenario.
			List<string> results = new List<string>(scenarioIDs.Count * 2);
			foreach (int id in scenarioIDs)
			{
				string tapFile = GetTapFileName(filePath, dataSetID, id);
				if (File.Exists(tapFile))
				{
					results.Add(tapFile);
				}
				
				string conduitCoverFile = GetConduitCoverFileName(filePath, dataSetID, id);
				if (File.Exists(conduitCoverFile))
				{
					results.Add(conduitCoverFile);
				}
			}

			return results.ToArray();
		}

		public string GetTapFileName(string filePath, int dataSetID, int scenarioID)
		{
			// The "tap" tag passed to the library is what separates this name from the cover
			// file's "cov" name for the same scenario.
			return OutputFileLibrary.GetFileName(filePath, dataSetID, scenarioID, "tap");
		}

		public string GetConduitCoverFileName(string filePath, int dataSetID, int scenarioID)
		{
			return OutputFileLibrary.GetFileName(filePath, dataSetID, scenarioID, "cov");
		}
		#endregion

		#region Private Methods

		private string GetFilePath()
		{
			return String.Empty;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Read on every access, so file names follow whatever data set the connection holds at
		/// that moment.
		/// </summary>
		private IDomainDataSet DataSet
		{
			get
			{
				return _ResultDataConnection.DomainDataSet;
			}
		}

		#endregion

		#region Static utilities

		/// <summary>
		/// Static so that GravityDerivedResultsIOBase can name the tap file without a manager
		/// instance.
		/// </summary>
		public static string GetTapResultFileName(IDomainDataSet dataSet, int scenarioID)
		{
			return OutputFileLibrary.TapResultsFileName(dataSet, scenarioID);
		}

		public static string GetConduitCoverResultFileName(IDomainDataSet dataSet, int scenarioID)
		{
			return OutputFileLibrary.ConduitCoverFileName(dataSet, scenarioID);
		}

		#endregion
	}
}
