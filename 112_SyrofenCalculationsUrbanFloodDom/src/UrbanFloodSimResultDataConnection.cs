/*
 * Finds and opens the result files of an urban flood simulation, and maps between result-file
 * indices and domain element IDs for each scenario. All file paths come from the "STORMWATER_DAT"
 * entry of NomfichFileData: a folder named after that file, under a "res" folder next to its
 * directory, holds the inp, map, out, overland and rpt files. Open and HasResults take the map,
 * out and overland names from that array. LoadMapFile reads the map file into the base ID-to-index
 * maps and into three reversed index-to-ID tables kept here; the ID accessors load these lazily
 * and Close drops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Syrofen.Calculations.SWMM5.Flood.Domain;
using Syrofen.Calculations.SWMM5.Flood.Support;

using Syrofen.Domain;

using Syrofen.CivilStorm.Calculations.SWMM5.Domain;

namespace Syrofen.Calculations.UrbanFlood.Domain
{
	public class UrbanFloodSimResultDataConnection : SWMMFloodResultDataConnection
	{
		//------------------------------------------------------------
		public UrbanFloodSimResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
			: base(domainDataSet, numericalEngine)
		{ }

		#region Result Database Management
		//------------------------------------------------------------
		public override void Open(int scenarioID)
		{
			// string.Empty is passed because only a null argument is checked (it returns an empty
			// array); the value plays no other part in the names.
			string[] resultPathFileNames = ResultPathAndFileNamesFor(string.Empty);

			// The array is empty when NomfichFileData is unset, and then nothing is opened.
			if (resultPathFileNames.Length > 0)
			{
				// Array slots are fixed: 1 is the map file, 2 the SWMM out file and 3 the overland
				// out file.
				this.OpenResults(resultPathFileNames[2], resultPathFileNames[3], resultPathFileNames[1]);
			}
		}

		//------------------------------------------------------------
		public override bool HasResults(int scenarioID)
		{
			// Names are filled only once; later calls keep them. They are built for the active
			// scenario, not for scenarioID.
			if (string.IsNullOrEmpty(_SWMOutputFile))
			{
				string[] resultPathFileNames = ResultPathAndFileNamesFor(string.Empty);

				if (resultPathFileNames.Length > 0)
				{
					_SWMOutputFile = resultPathFileNames[2];
					_SW2OutputFile = resultPathFileNames[3];
					_SWMMMapFile = resultPathFileNames[1];
				}
			}

			return base.HasResults(scenarioID);
		}

		//------------------------------------------------------------
		public override void Close(int scenarioID)
		{
			// Dropping the reversed tables makes the next ID lookup for this scenario reload the
			// map file.
			base.Close(scenarioID);

			if (NodeIndexMapReders.Contains(scenarioID))
			{
				NodeIndexMapReders.Remove(scenarioID);
			}

			if (CatchmentIndexMapReaders.Contains(scenarioID))
			{
				CatchmentIndexMapReaders.Remove(scenarioID);
			}

			if (LinkIndexMapReaders.Contains(scenarioID))
			{
				LinkIndexMapReaders.Remove(scenarioID);
			}
		}

		//------------------------------------------------------------
		public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
		{
			// A null NomfichFileData would fail at the indexer below, so both nulls yield an empty
			// array instead.
			if (databasePathAndFileName == null || NomfichFileData == null)
			{
				return new string[] { };
			}

			string outputFile = NomfichFileData["STORMWATER_DAT"];

			// 1. file path
			string outputName = Path.GetFileNameWithoutExtension(outputFile);
			// Example: "C:\proj\dat\run1.dat" gives "..\res\run1", which GetFullPath resolves
			// against "C:\proj\dat" to "C:\proj\res\run1".
			string relativeResultPath = Path.Combine("..\\res", outputName);
			string resultPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(outputFile), relativeResultPath));

			// 2. _inp file
			string resultInpFile = UrbanFloodSimOutputFileLibrary.InpResultFileName(resultPath, DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

			// 3. map file
			string resultMapFile = UrbanFloodSimOutputFileLibrary.MapResultFileName(resultPath, DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

			// 4. out file
			string resultOutputFile = UrbanFloodSimOutputFileLibrary.SWMResultFileName(resultPath, DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

			// 5. overland out file
			string resultOverlandFile = UrbanFloodSimOutputFileLibrary.SW2ResultFileName(resultPath, DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

			// 6. rpt file
			string resultRptFile = UrbanFloodSimOutputFileLibrary.RptResultFileName(resultPath, DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

			// Callers index this array by position (1 map, 2 out, 3 overland), so the order must
			// not change.
			return new string[] { resultInpFile, resultMapFile, resultOutputFile, resultOverlandFile, resultRptFile };
		}

		//------------------------------------------------------------
		public override string NewResultPathAndFileNameFor(string currentResultFileAndPathName, string databasePathAndFileName)
		{
			// Result files are not renamed with the database; the current name is kept.
			return currentResultFileAndPathName;
		}
		#endregion

		#region Properties
		//------------------------------------------------------------
		public ActionSoftFile NomfichFileData
		{
			get;
			set;
		}

		//------------------------------------------------------------
		public string GetAlertOutputFileName(int scenarioID)
		{
			// Builds the same result folder as ResultPathAndFileNamesFor but without the null
			// check, so NomfichFileData must be set. The name uses the data set Id, the given
			// scenarioID and the "alm" extension.
			string outputFile = NomfichFileData["STORMWATER_DAT"];
			string outputName = Path.GetFileNameWithoutExtension(outputFile);
			string relativeResultPath = Path.Combine("..\\res", outputName);
			string resultPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(outputFile), relativeResultPath));

			return UrbanFloodSimOutputFileLibrary.GetFileNameWithExt(resultPath, DomainDataSet.Id, scenarioID, "alm");
		}
		#endregion

		#region Index accessor members
		//------------------------------------------------------------
		public override int LinkIDForIndex(int index, int scenarioID)
		{
			// A Hashtable returns null for a missing key, so the first lookup for a scenario
			// triggers the load.
			if (LinkIndexMapReaders[scenarioID] == null)
			{
				LoadMapFile(scenarioID);
			}

			// An index with no entry in the map file gives -1.
			if (((IDictionary)LinkIndexMapReaders[scenarioID])[index] != null)
			{
				return (int)((IDictionary)LinkIndexMapReaders[scenarioID])[index];
			}

			return -1;
		}

		//------------------------------------------------------------
		public override IEnumerable<int> CatchmentIndicesOfElementType(int scenarioID, DomainElementType domType)
		{
			return null;
		}

		//------------------------------------------------------------
		public override int NodeIDForIndex(int index, int scenarioID)
		{
			if (NodeIndexMapReders[scenarioID] == null)
			{
				LoadMapFile(scenarioID);
			}

			if (((IDictionary)NodeIndexMapReders[scenarioID])[index] != null)
			{
				return (int)((IDictionary)NodeIndexMapReders[scenarioID])[index];
			}

			return -1;
		}

		//------------------------------------------------------------
		public override IEnumerable<int> NodeIndicesOfElementType(int scenarioID, DomainElementType domType)
		{
			// NodeMapReaders is keyed by element ID with the result index as value, the reverse of
			// NodeIndexMapReders.
			if (NodeMapReaders[scenarioID] == null)
			{
				LoadMapFile(scenarioID);
			}

			IDictionary indexMap = NodeMapReaders[scenarioID] as IDictionary;

			List<int> indices = new List<int>(indexMap.Count);
			foreach (DictionaryEntry kvp in indexMap)
			{
				int id = (int)kvp.Key;
				// Non-positive IDs are skipped. Example: an entry {ID 42, index 7} adds 7 only
				// when element 42 is of domType.
				if (id > 0 && (DomainDataSet.DomainElementTypeID(id) == (int)domType))
				{
					indices.Add((int)kvp.Value);
				}
			}

			return indices;
		}

		//------------------------------------------------------------
		public override IEnumerable<int> CatchmentIndices(int scenarioID)
		{
			throw new NotSupportedException("CatchmentIndices");
		}

		//------------------------------------------------------------
		public override int CatchmentIDForIndex(int index, int scenarioID)
		{
			// Same lazy load and -1 fallback as LinkIDForIndex, applied to subcatchments.
			if (CatchmentIndexMapReaders[scenarioID] == null)
			{
				LoadMapFile(scenarioID);
			}

			if (((IDictionary)CatchmentIndexMapReaders[scenarioID])[index] != null)
			{
				return (int)((IDictionary)CatchmentIndexMapReaders[scenarioID])[index];
			}

			return -1;
		}

		//------------------------------------------------------------
		// the KeyValue is the index number and the Value is ID number.
		public override void LoadMapFile(int scenarioId)
		{
			IDictionary tmpNodeMap, tmpLinkMap, tmpSubMap, tmpElementCodeMap;
			// Always reads _SWMMMapFile, set by HasResults; scenarioId only chooses where the maps
			// are stored. All six maps are replaced together.
			SWMMLibrary.LoadMapFile(_SWMMMapFile, out tmpNodeMap, out tmpLinkMap, out tmpSubMap, out tmpElementCodeMap);
			
			base.UpdateMapsDictionary(NodeMapReaders, scenarioId, tmpNodeMap);
			base.UpdateMapsDictionary(LinkMapReaders, scenarioId, tmpLinkMap);
			// Node, link and subcatchment maps are stored reversed here, so the accessors can go
			// from index to ID.
			base.UpdateMapsDictionary(NodeIndexMapReders, scenarioId, ReverseMap(tmpNodeMap));
			base.UpdateMapsDictionary(LinkIndexMapReaders, scenarioId, ReverseMap(tmpLinkMap));
			base.UpdateMapsDictionary(CatchmentIndexMapReaders, scenarioId, ReverseMap(tmpSubMap));
			base.UpdateMapsDictionary(ElementCodeMapReaders, scenarioId, tmpElementCodeMap);
		}

		//------------------------------------------------------------
		private IDictionary ReverseMap(IDictionary nodeMap)
		{
			// Swaps keys and values. If two keys share a value, the one enumerated last wins.
			IDictionary indexMap = new Hashtable(nodeMap.Count);
			IDictionaryEnumerator mapEnum = nodeMap.GetEnumerator();
			while (mapEnum.MoveNext())
			{
				indexMap[mapEnum.Value] = mapEnum.Key;
			}

			return indexMap;
		}

		//------------------------------------------------------------
		private IDictionary NodeIndexMapReders
		{
			get
			{
				// Created on first use, so Close and the accessors never see null.
				if (nodeIndexMapReaders == null)
				{
					nodeIndexMapReaders = new Hashtable();
				}

				return nodeIndexMapReaders;
			}
		}

		//------------------------------------------------------------
		private IDictionary CatchmentIndexMapReaders
		{
			get
			{
				if (catchmentIndexMapReaders == null)
				{
					catchmentIndexMapReaders = new Hashtable();
				}

				return catchmentIndexMapReaders;
			}
		}

		//------------------------------------------------------------
		private IDictionary LinkIndexMapReaders
		{
			get
			{
				if (linkIndexMapReaders == null)
				{
					linkIndexMapReaders = new Hashtable();
				}

				return linkIndexMapReaders;
			}
		}
		#endregion

		#region Fields
		//------------------------------------------------------------
		IDictionary linkIndexMapReaders;
		/// <summary>
		/// Each of these three fields maps a scenario ID to an index-to-ID dictionary, built by
		/// LoadMapFile.
		/// </summary>
		IDictionary nodeIndexMapReaders;
		IDictionary catchmentIndexMapReaders;
		#endregion
	}
}
