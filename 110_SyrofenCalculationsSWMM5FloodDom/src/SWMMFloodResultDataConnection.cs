/*
 * Connects domain scenarios to SWMM flood results. It works from three file paths: the main output
 * file, the sw2 output file and the map file. OpenResults stores the paths and opens one reader
 * per file for the active scenario, through two lazily created output file managers. The node,
 * link and element-code lookups load the map file on first use into per-scenario Hashtables. Close
 * releases the readers and drops those cached maps, so the next lookup reloads them from the
 * stored map path. The mappings from index back to ID, and all catchment lookups, are not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Collections;
using System.IO;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMM5.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.SWMM5.Flood.Domain
{
	public class SWMMFloodResultDataConnection : ResultDataConnectionBase, IResultDataConnectionEX
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SWMMFloodResultDataConnection"/> class.
		/// </summary>
		/// <param name="domainDataSet">The domain data set.</param>
		/// <param name="numericalEngine">The numerical engine.</param>
		public SWMMFloodResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
			: base(domainDataSet, numericalEngine)
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Opens the specified file specitions.
		/// </summary>
		/// <param name="swmOutputFilePath">The swm output file.</param>
		/// <param name="sw2OutputFilePath">The sw2 output file.</param>
		/// <param name="mapFile">The map file.</param>
		public virtual void OpenResults(string swmOutputFilePath, string sw2OutputFilePath, string mapFile)
		{
			// Close the active scenario first when its reader is open. This drops readers and
			// cached maps built from the previous paths before the paths change.
			if (this.IsActive(this.ActiveScenarioID))
			{
				this.Close(this.ActiveScenarioID);
			}

			// These fields are shared by every scenario. The managers' path lambdas read them when
			// opening, so the paths must be assigned before the Open calls below.
			_SWMOutputFile = swmOutputFilePath;
			_SW2OutputFile = sw2OutputFilePath;
			_SWMMMapFile = mapFile;

			// The open action given to each manager opens a reader only when IsValid accepts the
			// file. A reader can therefore exist here without being open.
			this.SWMResultsReaders.Open(this.ActiveScenarioID);
			this.SW2ResultsReaders.Open(this.ActiveScenarioID);
		}

		/// <summary>
		/// Opens the specified scenario.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <remarks></remarks>
		public override void Open(int scenarioID)
		{
		}

		/// <summary>
		/// Closes the specified scenario.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <remarks></remarks>
		public override void Close(int scenarioID)
		{
			// Besides closing both readers, the cached maps for this scenario are removed. The
			// next NodeIndex, LinkIndex or element-code call then reloads them through
			// LoadMapFile.
			this.SWMResultsReaders.Close(scenarioID);
			this.SW2ResultsReaders.Close(scenarioID);

			if (this.NodeMapReaders.Contains(scenarioID))
			{
				this.NodeMapReaders.Remove(scenarioID);
			}
			if (this.LinkMapReaders.Contains(scenarioID))
			{
				this.LinkMapReaders.Remove(scenarioID);
			}
			if (this.ElementCodeMapReaders.Contains(scenarioID))
			{
				this.ElementCodeMapReaders.Remove(scenarioID);
			}
		}

		/// <summary>
		/// Deactivates the specified scenario.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <remarks></remarks>
		public override void Deactivate(int scenarioID)
		{
			// Deactivating has the same effect as closing: both readers and all cached maps for
			// the scenario are released.
			this.Close(scenarioID);
		}

		/// <summary>
		/// Determines whether the specified scenario has results.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns>
		/// <c>true</c> if the specified scenario has results; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks></remarks>
		public override bool HasResults(int scenarioID)
		{
			// All three files must exist. File.Exists returns false for a null path, so before
			// OpenResults has run this returns false.
			bool resultsExist = File.Exists(_SWMOutputFile) && File.Exists(_SW2OutputFile) && File.Exists(_SWMMMapFile);
			if (!resultsExist)
			{
				return false;
			}

			SWMMResultReader.SWMMResultReader outputReader = SWMOutputReader(scenarioID);
			if (outputReader == null)
				return false;

			// OpenResults reopens readers for the active scenario only. When scenarioID is another
			// scenario, the second IsOpen check below still decides.
			if (!SWMOutputReader(scenarioID).IsOpen())
			{
				OpenResults(_SWMOutputFile, _SW2OutputFile, _SWMMMapFile);
			}

			if (SWMOutputReader(scenarioID).IsOpen())
			{
				bool output = false;
				if (outputReader.HeaderSection != null)
				{
					// Both counts must be positive. For example, 5 link results and 0 node results
					// give false.
					output = outputReader.HeaderSection.NumberOfLinkResults > 0 && outputReader.HeaderSection.NumberOfNodeResults > 0;
				}
				else
				{
					output = false;
				}

				return output;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the specified scenario is active.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns>
		/// <c>true</c> if the specified scenario is active; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks></remarks>
		public override bool IsActive(int scenarioID)
		{
			// Unlike HasResults, there is no null check on the reader here.
			return SWMOutputReader(scenarioID).IsOpen();
		}

		/// <summary>
		/// Times the steps in seconds.
		/// </summary>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		/// <remarks></remarks>
		public override double[] TimeStepsInSeconds(int scenarioID)
		{
			if (IsActive(scenarioID))
			{
				// Clone hands the caller a copy, so changes to the returned array do not reach the
				// reader's time steps.
				return (double[])SWMOutputReader(scenarioID).DynamicResults.TimeStepsInSeconds().Clone();
			}
			return new double[0];
		}

		public double TimeStepSizeInSeconds(int scenarioId)
		{
			double[] timestepsInSeconds = TimeStepsInSeconds(scenarioId);
			// With two or more steps, the size is the gap between the first two, which takes the
			// steps as evenly spaced. For example, [0, 300, 600] gives 300.
			if (timestepsInSeconds.Length > 1)
				return timestepsInSeconds[1] - timestepsInSeconds[0];

			//return from options
			var scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
			// With fewer than two steps, the value comes from the scenario's hydrologic increment
			// calculation option.
			int optionId = scenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
			var field = (IUnitizedField)DomainDataSet.ScenarioManager.CalculationOptionsManager(
																DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet))
															  .CalculationOptionsField("SwmmCalcOptionsType_SwmmHydrologicIncrement");
			// Setting the working unit to seconds makes GetDoubleValue return the increment in
			// seconds.
			field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
			return field.GetDoubleValue(optionId);
		}

		/// <summary>
		/// IResultDataConnection::NewResultPathAndFileNameFor
		/// </summary>
		/// <param name="currentResultFileAndPathName"></param>
		/// <param name="databasePathAndFileName"></param>
		/// <returns></returns>
		public override string NewResultPathAndFileNameFor(string currentResultFileAndPathName, string databasePathAndFileName)
		{
			// Keeps the result file name and moves it into the database's directory. For example,
			// "old/run.out" with "proj/model.db" gives "proj/run.out".
			string databasePath = Path.GetDirectoryName(databasePathAndFileName);
			string newFileName = Path.GetFileName(currentResultFileAndPathName);
			return Path.Combine(databasePath, newFileName);
		}

		/// <summary>
		/// IResultDataConnection::ResultPathAndFileNamesFor
		/// </summary>
		/// <param name="databasePathAndFileName"></param>
		/// <returns></returns>
		public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
		{
			// No result files are reported for a database.
			return new string[] { };
		}

		/// <summary>
		/// Links the ID for index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		/// <remarks></remarks>
		public virtual int LinkIDForIndex(int index, int scenarioID)
		{
			// Reverse lookup from index to ID is not available. Callers must go from element ID to
			// index through LinkIndex or NodeIndex.
			throw new NotSupportedException("LinkIDForIndex");
		}

		/// <summary>
		/// IResultDatConnection::CatchmentIndicesOfElementType
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <param name="domType"></param>
		/// <returns></returns>
		public virtual IEnumerable<int> CatchmentIndicesOfElementType(int scenarioID, DomainElementType domType)
		{
			// Catchments are not mapped. LoadMapFile discards the subcatchment map and
			// IsMappedCatchment always returns false.
			throw new NotSupportedException("CatchmentIndicesOfElementType");
		}

		/// <summary>
		/// Nodes the ID for index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		public virtual int NodeIDForIndex(int index, int scenarioID)
		{
			throw new NotSupportedException("NodeIDForIndex");
		}

		/// <summary>
		/// IResultDatConnection::NodeIndicesOfElementType
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <param name="domType"></param>
		/// <returns></returns>
		public virtual IEnumerable<int> NodeIndicesOfElementType(int scenarioID, DomainElementType domType)
		{
			throw new NotSupportedException("NodeIndicesOfElementType");
		}

		/// <summary>
		/// IResultDatConnection::CatchmentIndices
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		public virtual IEnumerable<int> CatchmentIndices(int scenarioID)
		{
			throw new NotSupportedException("CatchmentIndices");
		}

		/// <summary>
		/// Catchments the ID for index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		/// <remarks></remarks>
		public virtual int CatchmentIDForIndex(int index, int scenarioID)
		{
			throw new NotSupportedException("CatchmentIDForIndex");
		}

		/// <summary>
		/// Public access to the private reader lookups, keyed by scenario.
		/// </summary>
		public SWMMResultReader.SWMMResultReader OutputReader(int scenarioID)
		{
			return SWMOutputReader(scenarioID);
		}

		public SW2ResultReader SWOutputReader(int scenarioID)
		{
			return SW2OutputReader(scenarioID);
		}

		public int LinkIndex(int elementId, int scenarioID)
		{
			// A Hashtable indexer returns null for a missing key, so the first access triggers
			// LoadMapFile, which fills all three maps at once. An unmapped elementId also yields
			// null, and the cast to int then throws, so check IsMappedLink first.
			if (this.LinkMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			return (int)((IDictionary)LinkMapReaders[scenarioID])[elementId];
		}

		public IEnumerable<int> LinkIndices(int scenarioID)
		{
			if (this.LinkMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			// Values come back in Hashtable order, not sorted by index.
			return ((IDictionary)LinkMapReaders[scenarioID]).Values.Cast<int>();
		}

		public IEnumerable<int> LinkIndicesOfElementType(int scenarioID, DomainElementType domType)
		{
			if (this.LinkMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			var idm = LinkMapReaders[scenarioID] as IDictionary;
			var values = new List<int>(idm.Count);
			foreach (DictionaryEntry idMap in idm)
			{
				var id = (int)idMap.Key;
				// Only positive keys are considered. This skips the negated keys that mark segment
				// starts (see IsSegmentedLink), and it matches the element type stored in the
				// domain data set.
				if (id > 0 && DomainDataSet.DomainElementTypeID(id) == (int)domType)
					values.Add((int)idMap.Value);
			}
			return values;
		}

		public int NodeIndex(int elementId, int scenarioID)
		{
			if (this.NodeMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			return (int)((IDictionary)NodeMapReaders[scenarioID])[elementId];
		}

		public IEnumerable<int> NodeIndices(int scenarioID)
		{
			if (this.NodeMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			return ((IDictionary)NodeMapReaders[scenarioID]).Values.Cast<int>();
		}

		/// <summary>
		/// Determines whether the specified element ID is mapped node.
		/// </summary>
		/// <param name="elementId">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns>
		/// 	<c>true</c> if the specified element ID is mapped node; otherwise, <c>false</c>.
		/// </returns>
		public bool IsMappedNode(int elementId, int scenarioID)
		{
			if (this.NodeMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			// Returns false rather than throwing for an unmapped element.
			return ((IDictionary)NodeMapReaders[scenarioID]).Contains(elementId);
		}

		public bool IsMappedCatchment(int elementId, int scenarioID)
		{
			return false;
		}

		public bool IsMappedLink(int elementId, int scenarioID)
		{
			if (this.LinkMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			return ((IDictionary)LinkMapReaders[scenarioID]).Contains(elementId);
		}

		public bool IsSegmentedLink(int elementId, int scenarioID)
		{
			// A segmented link is recorded in the link map under its negated ID as well. For
			// example, link 42 is segmented when key -42 is present.
			return IsMappedLink(-elementId, scenarioID);
		}

		public void GetBoundingSegmentIndexesForSegmentedLinks(int elementID, int scenarioID, out int startSegmentIndex, out int stopSegmentIndex)
		{
			// The start segment index is stored under the negated ID and the stop index under the
			// positive ID. Both lookups throw when the link is not segmented.
			startSegmentIndex = this.LinkIndex(-elementID, scenarioID);
			stopSegmentIndex = this.LinkIndex(elementID, scenarioID);
		}

		public bool HasElementCode(int elementId, int scenarioID)
		{
			return GetElementCodeDictionary(scenarioID).Contains(elementId);
		}

		public int ElementCode(int elementId, int scenarioID)
		{
			// An element without a code throws on the int cast, so call HasElementCode first.
			return (int)GetElementCodeDictionary(scenarioID)[elementId];
		}
		public SwmmMetaDataEncoder GetMetaDataEncoder(int scenarioID)
		{
			// The encoder is built from the scenario's element-code map, loading it if needed.
			return new SwmmMetaDataEncoder(GetElementCodeDictionary(scenarioID));
		}

		public IDictionary GetElementCodeDictionary(int scenarioID)
		{
			if (this.ElementCodeMapReaders[scenarioID] == null)
				LoadMapFile(scenarioID);

			return (IDictionary)ElementCodeMapReaders[scenarioID];
		}

		public virtual void LoadMapFile(int scenarioId)
		{
			IDictionary nodeMap;
			IDictionary linkMap;
			IDictionary subcatchMap;
			IDictionary encodingMap;

			// The map file is read into four dictionaries, but the subcatchment map is not kept.
			// All three caches for the scenario are replaced together, so loading for any one
			// lookup refreshes the other two.
			SWMMLibrary.LoadMapFile(this._SWMMMapFile, out nodeMap, out linkMap, out subcatchMap, out encodingMap);

			UpdateMapsDictionary(this.NodeMapReaders, scenarioId, nodeMap);
			UpdateMapsDictionary(this.LinkMapReaders, scenarioId, linkMap);
			UpdateMapsDictionary(this.ElementCodeMapReaders, scenarioId, encodingMap);
		}

		public void UpdateMapsDictionary(IDictionary mapDict, int scenario, IDictionary map)
		{
			// Replaces the map for a scenario that already has one and adds it otherwise.
			if (mapDict.Contains(scenario))
			{
				mapDict[scenario] = map;
			}
			else
			{
				mapDict.Add(scenario, map);
			}
		}


		#endregion Methods

		#region Methods

		#region Overrides
		/// <summary>
		/// Creates a new result record data broker for the given result record type.
		/// </summary>
		/// <param name="resultRecordTypeName"></param>
		/// <returns></returns>
		protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
		{
			// No type-specific broker is created here; the base class decides.
			IResultRecordDataBroker result = null;
			result = base.NewResultRecordDataBroker(resultRecordTypeName);
			return result;
		}
		#endregion Overrides

		#endregion Methods

		#region Properties

		/// <summary>
		/// Keyed by scenario ID. Each value maps element IDs to result indices, created on first
		/// access and filled by LoadMapFile.
		/// </summary>
		protected IDictionary LinkMapReaders
		{
			get
			{
				if (linkMapReaders == null)
				{
					linkMapReaders = new Hashtable();
				}
				return linkMapReaders;
			}
		}

		protected IDictionary NodeMapReaders
		{
			get
			{
				if (nodeMapReaders == null)
				{
					nodeMapReaders = new Hashtable();
				}
				return nodeMapReaders;
			}
		}

		/// <summary>
		/// Keyed by scenario ID. Each value maps element IDs to element codes.
		/// </summary>
		protected IDictionary ElementCodeMapReaders
		{
			get
			{
				if (elementCodeMapReaders == null)
				{
					elementCodeMapReaders = new Hashtable();
				}
				return elementCodeMapReaders;
			}
		}

		#endregion Properties

		#region Instance Variables

		IDictionary linkMapReaders;
		IDictionary nodeMapReaders;
		IDictionary elementCodeMapReaders;

		SWMMResultReader.SWMMResultReader SWMOutputReader(int scenarioID)
		{
			return SWMResultsReaders[scenarioID];
		}

		SW2ResultReader SW2OutputReader(int scenarioID)
		{
			return SW2ResultsReaders[scenarioID];
		}

		StormSewerOutputFileManager<SW2ResultReader> _SW2OutputReaders;
		StormSewerOutputFileManager<SW2ResultReader> SW2ResultsReaders
		{
			get
			{
				if (_SW2OutputReaders == null)
					_SW2OutputReaders = new StormSewerOutputFileManager<SW2ResultReader>((reader) => reader.Close(), (id) => _SW2OutputFile, (reader, fileName) =>
					{
						if (SW2ResultReader.IsValid(fileName))
							reader.Open(fileName);
					});

				return _SW2OutputReaders;
			}
		}
		StormSewerOutputFileManager<SWMMResultReader.SWMMResultReader> _SWMOutputReaders;
		StormSewerOutputFileManager<SWMMResultReader.SWMMResultReader> SWMResultsReaders
		{
			get
			{
				if (_SWMOutputReaders == null)
					_SWMOutputReaders = new StormSewerOutputFileManager<SWMMResultReader.SWMMResultReader>((reader) => reader.Close(), (id) => this._SWMOutputFile, (reader, fileName) =>
					{
						if (SWMMResultReader.SWMMResultReader.IsValid(fileName))
							reader.Open(fileName);
					});

				return _SWMOutputReaders;
			}
		}
		/// <summary>
		/// Set only by OpenResults. These paths are shared by all scenarios and by every reader and
		/// map load.
		/// </summary>
		protected string _SWMOutputFile;
		protected string _SW2OutputFile;
		protected string _SWMMMapFile;
		#endregion Instance Variables

		/// <summary>
		/// The active scenario comes from the domain data set's scenario manager, not from this
		/// connection.
		/// </summary>
		int ActiveScenarioID { get { return DomainDataSet.ScenarioManager.ActiveScenarioID; } }

		string[] ResultFileExtensions()
		{
			return new string[0];
		}
		#region IResultDataConnectionEX Members


		/// <summary>
		/// Reports hydraulic results for any element, whether or not it is mapped.
		/// </summary>
		public bool HasHydraulicResults(int elementId, int scenarioId)
		{
			return true;
		}

		#endregion
	}
}
