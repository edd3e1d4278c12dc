using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.Pressure.Alerts;
using Syrofen.Calculations.Pressure.CustomerResultsReader;
using Syrofen.Calculations.Pressure.FlushingResultsReader;
using Syrofen.Calculations.Pressure.MSXResultsReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.SurfaceModeling;

namespace Syrofen.Calculations.Pressure.Domain
{
	// The result file names (built as the other engines build theirs, through 087's
	// OutputFilenameLibrary: beside the model's file, named by the data set and the scenario, or in
	// the predefined output folder when one is set) and the closing and limits of the readers.
	public sealed partial class WaterResultDataConnection
	{
		private static string GetFileName(string databasePathAndFileName, ConnectionType connectionType, int domainDataSetId, int id, string extension, bool withWildCard)
		{
			return OutputFilenameLibrary.GetFilename(GetDatabasePathWithNoExtension(databasePathAndFileName, connectionType), connectionType, domainDataSetId, id, extension, withWildCard);
		}

		// A fire flow node's or flushing event's results file: the scenario's, with the node's or
		// event's ID after it (an ID of -1 stands for every one of them).
		private static string GetFileName(string databasePathAndFileName, ConnectionType connectionType, int domainDataSetId, int id, int fireFlowNodeID, int flushingEventID, string extension, bool withWildCard)
		{
			int auxiliaryID = fireFlowNodeID != 0 ? fireFlowNodeID : flushingEventID;
			if (auxiliaryID == 0)
				return GetFileName(databasePathAndFileName, connectionType, domainDataSetId, id, extension, withWildCard);
			string name = GetFileName(databasePathAndFileName, connectionType, domainDataSetId, id, extension, false);
			string auxiliary = withWildCard && auxiliaryID == -1 ? "*" : auxiliaryID.ToString(CultureInfo.InvariantCulture);
			return Path.ChangeExtension(name, null) + "_" + auxiliary + "." + extension;
		}

		// A named results file of the scenario (for example its SCADA values).
		private static string GetFileName(string databasePathAndFileName, ConnectionType connectionType, int domainDataSetId, int id, string name, string extension, bool withWildCard)
		{
			string fileName = GetFileName(databasePathAndFileName, connectionType, domainDataSetId, id, extension, withWildCard);
			return Path.ChangeExtension(fileName, null) + "_" + name + "." + extension;
		}

		private static ConnectionType GetConnectionType(IDomainDataSet domainDataSet)
		{
			return OutputFilenameLibrary.GetConnectionType(domainDataSet);
		}

		private static string GetOutputFileBasePath(IDomainDataSet domainDataSet)
		{
			string projectFileName = OutputFilenameLibrary.GetProjectFileName(domainDataSet);
			if (s_predefinedOutputFileBasePath == null)
				return projectFileName;
			return Path.Combine(s_predefinedOutputFileBasePath, Path.GetFileName(projectFileName));
		}

		private void CloseMainOutput(int scenarioID)
		{
			PressureResultsReader reader = OutputReader(scenarioID, 0);
			if (reader != null)
			{
				reader.Close();
				((Hashtable)m_readers[scenarioID]).Remove(GetKeyStringFromScenarioID(scenarioID));
			}
		}

		private void CloseMSXOutput(int scenarioID)
		{
			MSXAnalysisResultsFileReader reader = MSXOutputReader(scenarioID);
			if (reader != null)
			{
				reader.Close();
				((Hashtable)m_msxReaders[scenarioID]).Remove(GetKeyStringFromScenarioID(scenarioID));
			}
		}

		private void CloseAlertsOutput(int scenarioID)
		{
			AlertMessageReader reader = AlertMessageFileReader(scenarioID);
			if (reader != null)
			{
				reader.Close();
				((Hashtable)m_alertsReaders[scenarioID]).Remove(GetKeyStringFromScenarioID(scenarioID));
			}
		}

		private void CloseCustomerResults(int scenarioID)
		{
			CustomerResultsFileReader reader = CustomerResultReader(scenarioID);
			if (reader != null)
			{
				reader.Close();
				((Hashtable)m_customerResultsReaders[scenarioID]).Remove(GetKeyStringFromScenarioID(scenarioID));
			}
		}

		/// <summary>
		/// Before another results file is opened: when MAX_READERS_OPEN main readers are open, the
		/// first MINIMUM_READERS_TO_CLOSE scenarios other than this one are closed.
		/// </summary>
		private void EnsureBelowMaximumReaderLimit(int scenarioID)
		{
			if (m_readers == null)
				return;
			ArrayList openScenarios = new ArrayList();
			int openReaders = 0;
			foreach (DictionaryEntry entry in m_readers)
			{
				int count = ((Hashtable)entry.Value).Count;
				openReaders += count;
				if (count > 0 && (int)entry.Key != scenarioID)
					openScenarios.Add(entry.Key);
			}
			if (openReaders < MAX_READERS_OPEN)
				return;
			for (int i = 0; i < openScenarios.Count && i < MINIMUM_READERS_TO_CLOSE; i++)
				Close((int)openScenarios[i]);
		}

		/// <summary>
		/// Before a scenario's element maps are cached: when maps of MAX_READERS_OPEN scenarios are
		/// cached, those of the first MINIMUM_READERS_TO_CLOSE other scenarios are dropped.
		/// </summary>
		private void EnforceMaximumCacheLimits(int scenarioID)
		{
			if (m_cachedNodeIDMaps == null || m_cachedNodeIDMaps.Count < MAX_READERS_OPEN)
				return;
			ArrayList cachedScenarios = new ArrayList();
			foreach (object key in m_cachedNodeIDMaps.Keys)
				if ((int)key != scenarioID)
					cachedScenarios.Add(key);
			for (int i = 0; i < cachedScenarios.Count && i < MINIMUM_READERS_TO_CLOSE; i++)
				PurgeCaches((int)cachedScenarios[i]);
		}

		private HmIDCollection GetFlushingEventIDsForScenarioID(int scenarioID)
		{
			HmIDCollection ids = new HmIDCollection();
			FlushingResultsFileReader reader = FlushingOutputReader(scenarioID);
			if (reader != null)
				for (int i = 0; i < reader.GetNumberOfFlushingEvents(); i++)
					ids.Add(reader.GetEventID(i));
			return ids;
		}

		/// <summary>
		/// The points of the surface that the spot elevations are read from: each node of the results
		/// at its place in the model, at its hydraulic grade of the time step.
		/// </summary>
		private PointStruct[] GetNodeElevationsForTin(int scenarioID, int timeStep)
		{
			PressureResultsReader reader = OutputReader(scenarioID, 0);
			string[] nodeIDs = reader.NodeIDs;
			double[] grades = reader.GetHydraulicGradesForAllNodes(timeStep);
			ArrayList points = new ArrayList(nodeIDs.Length);
			for (int i = 0; i < nodeIDs.Length; i++)
			{
				int nodeID = int.Parse(nodeIDs[i], CultureInfo.InvariantCulture);
				if (!DomainDataSet.Exists(nodeID))
					continue;
				IDomainElementManager manager = DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(nodeID));
				object point = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(nodeID);
				if (point is GeometryPoint)
					points.Add(new PointStruct(((GeometryPoint)point).X, ((GeometryPoint)point).Y, grades[i]));
			}
			return (PointStruct[])points.ToArray(typeof(PointStruct));
		}
	}
}
