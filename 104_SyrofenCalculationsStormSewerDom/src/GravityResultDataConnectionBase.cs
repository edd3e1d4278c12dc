using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer.Library;

using CivilSewerOutputReader = Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
	/// <summary>
	/// Represents the entry point for getting and providing result (i.e. to the calculation engine) data.
	/// Allows for the visualization of the results via the result records, tables, and details views, or the user interface.
	/// </summary>
	public abstract class GravityResultDataConnectionBase : CSDResultDataConnectionBase
	{
		#region Constants

		private const string GVF_ENGINE_RESULT_FILE_EXTENSION = "OUT";
		/// <summary>
		/// Same value as the ±0.0005 threshold written out in GetLandaVioion.
		/// </summary>
		private const double FuzzyFlow = 0.0005;
		#endregion


		#region Fields

		private IDictionary m_outputReaders;
		private Dictionary<int, CivilSewerOutputReader.GutterDetailsOutputReaderWrapper> m_gutterOutputReaders;
		private IField m_startIdField;

		/// <summary>
		/// When running SewerGEMS an extra "substring" needs to be injected into the result file names.
		/// This field is used to determine if SewerGEMS is running.
		/// </summary>
		public static bool IsRunningSewerGEMS = false;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="domainDataSet">DomainDataSet containing the engineering modeling data.</param>.
		/// <param name="numericalEngine">Numerical engine that solves for the results referenced by the data connection.</param>.
		public GravityResultDataConnectionBase(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
			: base(domainDataSet, numericalEngine)
		{
		}

		#endregion

		#region Methods

		#region Result/output reader methods

		/// <summary>
		/// Returns the output reader so the requesting client (i.e. the governing result data broker) can get the specific result data they desire.
		/// <remarks>This output reader may not be not open so you may need to call its <see cref="CivilSewerOutputReader.IGravityOutputReader.Open"/> method.</remarks>.
		/// </summary>
		/// <param name="scenarioID">Id of the scenario with which this result data connection is associated.</param>
		/// <returns>The output reader for the given scenarioID</returns>
		public CivilSewerOutputReader.IGravityOutputReader GetOutputReaderFor(int scenarioID)
		{
			// OutputReaders is a Hashtable, whose indexer returns null for a missing key instead
			// of throwing, so this one test covers both absent and null entries. The base
			// NewOutputReader returns null, so a derived class has to supply the reader. A null
			// result is stored and returned as is.
			if (OutputReaders[scenarioID] == null)
			{
				OutputReaders[scenarioID] = this.NewOutputReader(scenarioID);
			}

			return (CivilSewerOutputReader.IGravityOutputReader)OutputReaders[scenarioID];
		}

		/// <summary>
		/// Returns the output reader so the requesting client (i.e. the governing result data broker) can get the specific detailed result data they desire.
		/// This is an OPTIONAL file created by the gravity engine.  It either exists or it does not.
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		public CivilSewerOutputReader.GutterDetailsOutputReaderWrapper GetGutterOutputReaderFor(int scenarioID)
		{
			// Dictionary's indexer throws on a missing key, hence ContainsKey here rather than the
			// null test used for OutputReaders. The wrapper is created whether or not the optional
			// gutter file exists.
			if (!GutterOutputReaders.ContainsKey(scenarioID))
			{
				GutterOutputReaders[scenarioID] = this.NewGutterOutputReaderWrapper(scenarioID);
			}

			return GutterOutputReaders[scenarioID];
		}

		/// <summary>
		/// Opens the result data source.  Typically this will open a file or an established database connection.
		/// </summary>
		/// <param name="scenarioID">Id of the scenario with which this result data connection is associated.</param>
		public override void Open(int scenarioID)
		{

			try
			{
				string resultsFileName = ResultFileName(DomainDataSet, scenarioID);

				if (File.Exists(resultsFileName))
				{
					GetOutputReaderFor(scenarioID).Open(resultsFileName);
				}
			}
			catch (Exception e)
			{
				// Dropping the cached reader makes the next request build a fresh one rather than
				// reuse a half-opened reader. The exception is rethrown, so the gutter results
				// below are not opened.
				if (OutputReaders.Contains(scenarioID)) 
				{
					OutputReaders.Remove(scenarioID);
				}
				
				throw e;
			}

			// Gutter results are opened only after the main result file opened without error. A
			// missing gutter file is not an error.
			OpenGutterResults(scenarioID);
		}

		public void OpenGutterResults(int scenarioID)
		{
			try
			{
				string gutterResultsFileName = GutterResultFileName(DomainDataSet, scenarioID);

				if (File.Exists(gutterResultsFileName))
				{
					GetGutterOutputReaderFor(scenarioID).Open(gutterResultsFileName);
				}

			}
			catch (Exception e)
			{
				if (GutterOutputReaders.ContainsKey(scenarioID))
				{
					GutterOutputReaders.Remove(scenarioID);
				}

				throw e;
			}
		}

		/// <summary>
		/// Closes the result data source.
		/// </summary>
		/// <param name="scenarioID">Id of the scenario with which this result data connection is associated.</param>
		public override void Close(int scenarioID)
		{
			// The base state is closed first. Each cached reader is then closed and removed, so a
			// later request starts from a new, unopened reader.
			base.Close(scenarioID);

			if (OutputReaders.Contains(scenarioID))
			{
				GetOutputReaderFor(scenarioID).Close();

				OutputReaders.Remove(scenarioID);
			}

			if (GutterOutputReaders.ContainsKey(scenarioID))
			{
				GetGutterOutputReaderFor(scenarioID).Close();

				GutterOutputReaders.Remove(scenarioID);
			}
		}

		/// <summary>
		/// Deactivates the result data for the given scenario ID
		/// </summary>
		/// <param name="scenarioID">Id of the scenario with which this result data connection is associated.</param>
		public override void Deactivate(int scenarioID)
		{
			//don't call Close(scenarioID), just delete the files.
			string resultFileName = ResultFileName(DomainDataSet, scenarioID);
			// Cached readers stay in their caches after the files are gone. Only files present on
			// disk are deleted, so a missing file is not an error.
			if (File.Exists(resultFileName))
			{
				File.Delete(resultFileName);
			}

			string gutterFileName = GutterResultFileName(DomainDataSet, scenarioID);
			if (File.Exists(gutterFileName))
			{
				File.Delete(gutterFileName);
			}
		}

		/// <summary>
		/// Determines if the passed hydraulic element has any fully computed gravity pipes
		/// connected. False is dead end.
		/// </summary>
		/// <param name="nodeID"></param>
		/// <returns></returns>
		public bool HasGravityPipeConnection(int nodeID)
		{
			// A node with no links at all is a dead end. Otherwise the result is true as soon as
			// one outgoing, then incoming, link is an active conduit, circular culvert or gated
			// spillway.
			HmIDCollection outcomingLinks = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(nodeID);
			HmIDCollection incomingLinks = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
			if ((outcomingLinks.Count == 0) && (incomingLinks.Count == 0))
			{
				return false;
			}

			if (outcomingLinks.Count > 0)
			{
				foreach (int outLinkID in outcomingLinks)
				{
					if (IsFullyComputedGVFHydraulicLink(outLinkID))
					{
						return true;
					}
				}
			}

			if (incomingLinks.Count > 0)
			{
				foreach (int inLinkID in incomingLinks)
				{
					if (IsFullyComputedGVFHydraulicLink(inLinkID))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the Engine's conduit's upstream node, for non-reversed conduits
		/// the upstream node should be the same as the "modeshape" upstream node.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <returns></returns>
		public int GetConduitEnginePersistedStartNodeId(int conduitId, int scenarioId)
		{
			// HasResults can open, validate and delete the result file. When it validated from the
			// file it leaves no cached reader, so the GetOutputReaderFor call below creates a new
			// one. -1 means either no results or a conduit the engine output does not know.
			if (!HasResults(scenarioId))
			{
				return -1;
			}

			// GetOutputReaderFor must return a reader that also implements
			// IGravityOutputReaderWrapper; otherwise this cast throws InvalidCastException.
			CivilSewerOutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (CivilSewerOutputReader.IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioId);
			CivilSewerOutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioId);
		
			if (!outputReader.IsConduitValid(conduitId))
			{
				return -1;
			}

			return ((CivilSewerOutputReader.GravityOutputHeaderReader)outputReader.Header).GetConduitUpstreamNodeId(conduitId);
		}

		public bool GetConduitIsDiversionLink(int conduitId, int scenarioId)
		{
			if (!HasResults(scenarioId))
			{
				return false;
			}

			CivilSewerOutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (CivilSewerOutputReader.IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioId);
			CivilSewerOutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioId);

			return outputReader.IsDiversionLinkValid(conduitId);
		}

		/// <summary>
		/// Get whether a given hydraulic element in the context of a given scenario is an
		/// engine conduit or not.
		/// </summary>
		/// <param name="conduitId"></param>
		/// <param name="scenarioId"></param>
		/// <returns></returns>
		public bool GetPressurePipeIsConduitLink(int conduitId, int scenarioId)
		{
			if (!HasResults(scenarioId))
			{
				return false;
			}

			CivilSewerOutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (CivilSewerOutputReader.IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioId);
			CivilSewerOutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioId);

			// The reader must be open to answer; otherwise false.
			if (!outputReader.IsOpen() || !HasResults(scenarioId))
			{
				return false;
			}
			return outputReader.IsConduitValid(conduitId);
		}

		/// <summary>
		/// Gets a Dictionary whose key are all of the SewerGEMS gravity results' hydraulic elements' id as keys and a bool that represents
		/// whether the conduit is reversed or not as the value.
		/// </summary>
		/// <param name="scenarioId"></param>
		/// <returns><c>IDictionary</c> (int, bool)</returns>
		/// <remarks>SewerGEMS gravity results only</remarks>
		public IDictionary ConduitIdToIsReversedMap(int scenarioId)
		{
			if (this.HasResults(scenarioId))
			{
				CivilSewerOutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (CivilSewerOutputReader.IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioId);
				CivilSewerOutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioId);

				return ((CivilSewerOutputReader.GravityOutputHeaderReader)(outputReader.Header)).ConduitIdIsReversedMap;
			}
			// Returns null, not an empty map, when there are no results; callers must test for it.
			return null;
		}

		/// <summary>
		/// Validates if all diversion links to a headloss type that supports calculation of the HEC-22 inlet bypass flow flow into the universal headloss element.
		/// </summary>
		/// <param name="scenarioID">Scenario Id</param>
		/// <param name="userNotificationsList">Use notifications</param>
		public void RunValidateDiversionLinksFlowIntoHEC22Node(int scenarioID, IList userNotificationsList)
		{
			IDomainElementManager conduitManger = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			IField isDiversionLink = conduitManger.DomainElementField("Physical_IsDivertedLink", StandardAlternativeName.Physical);
			FilterContextCollection filterContext = new FilterContextCollection();
			filterContext.Add(isDiversionLink, ComparisonOperator.EqualTo, true);

			HmIDCollection diversionLinkIDs = (HmIDCollection)conduitManger.SelectElementIDs(new SortContextCollection(), filterContext);

			ValidateDiversionLinkFlowsIntoHEC22HeadlossNode(diversionLinkIDs, scenarioID, userNotificationsList);
		}


		/// <summary>
		/// Gets the gravity conduit that are connected to export pipes from this node.
		/// </summary>
		/// <param name="conduitID">The conduit ID.</param>
		/// <returns></returns>
		public HmIDCollection GetConnectedLateralsForConduit(int conduitID)
		{
			IField isActiveTopologyField = DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).DomainElementField(
				ModelingDateSetConstants.FieldName.HMIActiveTopologyIsActive,
				ModelingDateSetConstants.AlternativeType.HMIActiveTopology);

            IField refNodeFromConduitField = DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).DomainElementField(
				ModelingDateSetConstants.FieldName.HMITopologyReferenceNodeLinkID,
				ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
 
            FilterContext isActiveTopologyFilterContext = new FilterContext(isActiveTopologyField, ComparisonOperator.EqualTo, true);
			FilterContext upstreamNodeExportFilterContext = new FilterContext(refNodeFromConduitField, ComparisonOperator.EqualTo, conduitID);
			FilterContextCollection exportNodesFilterContext = new FilterContextCollection(2);
			exportNodesFilterContext.Add(isActiveTopologyFilterContext);
			exportNodesFilterContext.Add(upstreamNodeExportFilterContext);

			HmIDCollection upstreamNodes = new HmIDCollection();
			using (IHmIDDelayedCollection exportNodes = DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).SelectElementIDs(new SortContextCollection(), exportNodesFilterContext))
			{
				// The IDs are copied into a plain array inside the using block, because the
				// delayed collection is disposed when the block ends.
				int[] exportNodeIDs = new int[exportNodes.Count];
				exportNodes.CopyTo(exportNodeIDs, 0);
				foreach(int exportID in exportNodeIDs)
				{ 
					HmIDCollection upstreamConnections = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode(exportID);
					// Exports with no incoming links add nothing. An empty result means the
					// conduit has no laterals.
					if(upstreamConnections.Count > 0)
					{
						upstreamNodes.AddRange(upstreamConnections);
					}
				}
			}
 
			return upstreamNodes;
		}

		/// <summary>
		/// Gets the name of the active numerical engine.
		/// </summary>
		/// <returns></returns>
		protected string GetActiveNumericalEngineName(int scenarioID)
		{
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
			string engineType = "IxsalioProductEngine";
			int engineTypeID = scenario.CalculationOptionsID(engineType);
			ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(engineType);
			IField activeSubNumericalEngine = calcOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
			int hmiActiveSubNumericalEngineID = (int)activeSubNumericalEngine.GetValue(engineTypeID);
			// Defaults to the dynamic engine name when the active sub-engine id matches none of
			// the three engines.
			string numericalEngineName = StandardCalculationOptionFieldName.CivilStormDynamicEngine;

			int civilStormDynamicEngineID = DomainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.CivilStormDynamicEngine).Id;
			int dlwhecEngineID = DomainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.GVFPressureEngine).Id;
			int nlwhecEngineID = DomainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.GVFEngine).Id;

			if (hmiActiveSubNumericalEngineID == civilStormDynamicEngineID)
			{
				numericalEngineName = StandardCalculationOptionFieldName.CivilStormDynamicEngine;
			}
			else if (hmiActiveSubNumericalEngineID == dlwhecEngineID)
			{
				numericalEngineName = StandardCalculationOptionFieldName.GVFPressureEngine;
			}
			else if (hmiActiveSubNumericalEngineID == nlwhecEngineID)
			{
				numericalEngineName = StandardCalculationOptionFieldName.GVFEngine;
			}
			return numericalEngineName;
		}

		/// <summary>
		/// Acts as a safety net to detect stale GVF result files.
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		public override bool HasResults(int scenarioID)
		{
			string resultFileName = ResultFileName(DomainDataSet, scenarioID);

			// Because && binds tighter than ||, this reads as: not running AND (cached reader open
			// OR (file exists AND file valid)). While the engine is running for the scenario the
			// answer is always false. The file check, which can delete a stale file, runs only
			// when no open reader is cached.
			return (!NumericalEngine.IsRunning(scenarioID))
					&& (OutputReaders.Contains(scenarioID) && GetOutputReaderFor(scenarioID).IsOpen()
					|| File.Exists(resultFileName) && IsValidResultFile(scenarioID, resultFileName));
		}

		/// <summary>
		/// Acts as a safety net to detect stale GVF gutter result files.
		/// </summary>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		public bool HasResults_Gutters(int scenarioID)
		{
			string gutterResultFileName = GutterResultFileName(DomainDataSet, scenarioID);

			return (!NumericalEngine.IsRunning(scenarioID))
					&& (GutterOutputReaders.ContainsKey(scenarioID) && GetGutterOutputReaderFor(scenarioID).IsOpen()
					|| File.Exists(gutterResultFileName) && IsValidGutterResultFile(scenarioID, gutterResultFileName));
		}

		/// <summary>
		/// Reveals whether the result data connection is active.  
		/// </summary> 
		/// <param name="scenarioID">Id of the scenario with which this result data connection is associated.</param>
		/// <returns>A boolean value that is true if the connection is active, false otherwise.</returns>
		public override bool IsActive(int scenarioID)
		{
			// Only a cached, open reader counts. Unlike HasResults, this never touches the file.
			return OutputReaders.Contains(scenarioID) && GetOutputReaderFor(scenarioID).IsOpen();
		}

		/// <summary>
		/// Calculates the hydraulic result output file's name from the project 
		/// file name, the engine dataset id and the active scenario id.
		/// </summary>
		/// <param name="domainDataSet">Active dataset.</param>
		/// <param name="scenarioID">Scenario Id.</param>
		/// <returns>File name.</returns>
		public static string ResultFileName(IDomainDataSet domainDataSet, int scenarioID)
		{
			// IsRunningSewerGEMS is static, so switching it changes the names computed by every
			// instance in the process.
			if (!IsRunningSewerGEMS)
			{
				return CSDResultDataConnectionBase.GetFileName(domainDataSet, scenarioID, "out");
			}

			return ResultFileNameImpl(domainDataSet, scenarioID, string.Empty);
		}

		/// <summary>
		/// Calculates the gutter result output file's name from the project 
		/// file name, the engine dataset id and the active scenario id.
		/// </summary>
		/// <param name="domainDataSet">Active dataset.</param>
		/// <param name="scenarioID">Scenario Id.</param>
		/// <returns>File name.</returns>
		public static string GutterResultFileName(IDomainDataSet domainDataSet, int scenarioID)
		{
			if (!IsRunningSewerGEMS)
			{
				return CSDResultDataConnectionBase.GetFileName(domainDataSet, scenarioID, "out");
			}

			return ResultFileNameImpl(domainDataSet, scenarioID, "gutter");
		}

		

		/// <summary>
		/// This needs to be implemented like this so that I can call the same method for both gutter and result.
		/// </summary>
		/// <param name="domainDataSet">Active dataset.</param>
		/// <param name="scenarioID">Scenario Id.</param>
		/// <param name="engineIdentifierSubstring"></param>
		/// <returns>File name.</returns>
		private static string ResultFileNameImpl(IDomainDataSet domainDataSet, int scenarioID, string engineIdentifierSubstring)
		{
			if (!IsRunningSewerGEMS)
			{
				return CSDResultDataConnectionBase.GetFileName(domainDataSet, scenarioID, "out");
			}
			else if (domainDataSet.ModelingElementType(scenarioID) == ModelingElementType.Scenario)
			{

				IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioID);
				string engineType = "IxsalioProductEngine";
				int engineTypeID = scenario.CalculationOptionsID(engineType);
				ICalculationOptionsManager calcOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager(engineType);
				IField activeSubNumericalEngine = calcOptionsManager.CalculationOptionsField("HmiActiveSubNumericalEngine");
				int hmiActiveSubNumericalEngineID = (int)activeSubNumericalEngine.GetValue(engineTypeID);

				int civilStormDynamicEngineID = domainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.CivilStormDynamicEngine).Id;
				int dlwhecEngineID = domainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.GVFPressureEngine).Id;
				int nlwhecEngineID = domainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.GVFEngine).Id;

				int sewerGEMSEngineID = domainDataSet.DomainDataSetType().NumericalEngineType(StandardCalculationOptionFieldName.SwmmEngine).Id;

				
				// Only the main result file gets an engine substring; "gutter" is passed through
				// unchanged. When the active sub-engine is neither of the two GVF engines, the
				// substring stays empty.
				if (engineIdentifierSubstring == string.Empty)
				{
					if (hmiActiveSubNumericalEngineID == nlwhecEngineID)
					{
						engineIdentifierSubstring = "stmc-gvf";
					}
					else if (hmiActiveSubNumericalEngineID == dlwhecEngineID)
					{
						engineIdentifierSubstring = "swrc-gvf";
					}
				}
				


				// For example, project "Model", dataset 3, scenario 12 and "stmc-gvf" give
				// "Model_3_12-stmc-gvf.out". The gutter file for the same scenario is
				// "Model_3_12-gutter.out".
				return GetSewerGEMSGVFFileName(domainDataSet, scenarioID, engineIdentifierSubstring, "out");
			}

			return string.Empty;
		}

		/// <summary>
		/// Collects the result files found on disk for this dataset. Returns an empty array when
		/// there are no result connections.
		/// </summary>
		public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
		{
			HmIDCollection resultsConnectionIDs = ResultConnectionIDs();
			string[] resultPathAndFileNames = new string[0];
			for (int i = 0; i < resultsConnectionIDs.Count; i++)
			{
				int modelingDataSetID = resultsConnectionIDs[i];

				string filePath = GetFileName(databasePathAndFileName, DomainDataSet.Id, GetConnectionType(), modelingDataSetID, ResultFileExtension, true);

				string[] resultFiles = Directory.GetFiles(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));

				resultPathAndFileNames = ArrayLibrary.Combine(resultPathAndFileNames, resultFiles);
			}

			return resultPathAndFileNames;
		}
		public override double[] TimeStepsInSeconds(int scenarioID)
		{
			// A single time step: the one-element array holds 0.0 seconds.
			return new double[1];
		}

		/// <summary>
		/// Determines if the passed hydraulic element is a fully computed
		/// gravity hydraulic pipe or structure. 
		/// </summary>
		/// <param name="linkID"></param>
		/// <returns></returns>
		protected bool IsFullyComputedGVFHydraulicLink(int linkID)
		{
			int elementTypeID = DomainDataSet.DomainElementTypeID(linkID);
			if ((elementTypeID == (int)DomainElementType.ConduitElementManager) ||
				(elementTypeID == (int)DomainElementType.PipeCulvert) ||
				(elementTypeID == (int)DomainElementType.GatedSpillway))
			{
				// Only these three types reach the active-topology lookup; all other types count
				// as not fully computed.
				IField field = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)DomainElementType.ConduitElementManager, elementTypeID);
				bool hmiActiveTopologyIsActive = (bool)field.GetValue(linkID);
				return hmiActiveTopologyIsActive;
			}
			return false;
		}
		#endregion Query methods

		#region LandaVioionDataBroker methods

		/// <summary>
		/// Gets the flow direction of an element at a given time step.
		/// This method overrides the base and default implementation of <see cref="LandaVioionDataBroker"/> as it handles both the SewerGEMS upstream
		/// to downstream ("modeshape" order) and reverse downstream to upstream ("engine" order) directed flow case and not just one or the other.
		/// </summary>
		/// <param name="elementID"></param>
		/// <param name="scenarioID"></param>
		/// <param name="timeStep"></param>
		/// <returns></returns>
		public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
		{

			int elementTypeID = DomainDataSet.DomainElementTypeID(elementID);
			bool isConduit = false;
			// Only conduits and circular culverts that are active in the topology get a direction.
			// Every other type, gated spillways included, returns NotApplicable.
			if ((elementTypeID == (int)DomainElementType.ConduitElementManager) ||
					(elementTypeID == (int)DomainElementType.PipeCulvert))
			{
				isConduit = (bool)DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology").GetValue(elementID);

				if (isConduit)
				{
					// The pipe data field will be for the modeling order, rather than the order directly from the engine.
					int startNodeId = (int)StartIdField.GetValue(elementID);

					// This cast relies on "GVFConduitResults" yielding a
					// GravityConduitRecordDataBroker in NewResultRecordDataBroker; changing that
					// mapping breaks it.
					double downstreamResultFlow = ((GravityConduitRecordDataBroker)ResultRecordDataBroker("GVFConduitResults")).GetDirectedFlow(elementID, startNodeId, scenarioID, timeStep);

					int conduitEnginePersistedStart = GetConduitEnginePersistedStartNodeId(elementID, scenarioID);
					
					// Flow within ±0.0005 counts as no flow and falls through to NotApplicable.
					// For example, 0.0003 gives NotApplicable, -0.001 gives Upstream and 0.001
					// gives Downstream. The sign is relative to the modeling start node passed
					// above.
					if (downstreamResultFlow < - 0.0005)
					{
						return LandaVioion.Negative;
					}
					else if (downstreamResultFlow > 0.0005)
					{
						return LandaVioion.Positive;
					}
				}
				else return LandaVioion.NoFlow;
			}
			return LandaVioion.NoFlow;
		}

		#endregion

		/// <summary>
		/// Unrecognised record type names are passed to the base class.
		/// </summary>
		protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
		{
			switch (resultRecordTypeName)
			{
				case "GVFGravityNodeResults":
					return new GravityNodeRecordDataBroker(this);
				case "GVFConduitResults":
					return new GravityConduitRecordDataBroker(this);
				case "HmiScenarioResultRecord":
					return new GravityScenarioRecordDataBroker(this);
				case "GVFAashtoHeadlossResults":
					return new AashtoHeadlossNodeRecordDataBroker(this);
				case "GVFGravityStructureDownstreamResults":
					return new GravityStructureDownstreamRecordDataBroker(this);
				case "GravityStructureResults":
					return new GravityStructureRecordDataBroker(this);
				case "GVFSubnetworkResults":
					return new GravitySubnetworkRecordDataBroker(this);
				case "GVFOutfallResults":
					return new GravityOutfallRecordDataBroker(this);
				case "GVFHec22PipeResults":
					return new Hec22PipeResultsDataBroker(this);
				case "GVFGravityNodeInvertResults":
					return new GravityNodeInvertResults(this);
				case "BasicOverflowingResults":
					return new GravitySurfaceStructureRecordDataBroker(this);
				case "GravityNodeStatisticResults":
					return new GravityNodeStatsResultsDataBroker(this);
				case "BasicSurchargedResults":
					return new GravityBasicSurchargedResultsDataBroker(this);
				default:
					return base.NewResultRecordDataBroker(resultRecordTypeName);
			}
		}

		
		/// <summary>
		/// Gets the Gravity Result File extension.
		/// </summary>
		protected virtual string ResultFileExtension { get { return GVF_ENGINE_RESULT_FILE_EXTENSION; } }



		/// <summary>
		/// Translates the provided time step index based on the gravity output file (i.e. GVF output storage.
		/// </summary>
		/// <param name="scenarioID">ID of the scenario.</param>
		/// <param name="elementID">ID of the element.</param>
		/// <param name="timeStepIndex">Index of the time step to translate. (IMPORTANT: This value must be zero-based!)</param>
		/// <remarks>
		///		<para>IMPORTANT: Whatever clients call this method with the timeStepIndex parameter, it must be ZERO-based.</para>
		///		<note type="example">The time steps for pipe.0001.out are: [0, 1.080	(less than the hydraulic time step, mins), 900 (hydraulic time step, mins)].</note>
		///		<note type="example">The time steps for nd_invert.0001.out are [900 (hydraulic time step, mins), 1800, 2700, 3600, 4500, ...].</note>
		/// </remarks>
		public virtual int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex)
		{
			return GetTranslatedTimeStepIndex(scenarioID, elementID, timeStepIndex, false);
		}

		/// <summary>
		/// Translates the provided time step index based on the gravity output file (i.e. GVF output storage.
		/// </summary>
		/// <param name="scenarioID">ID of the scenario.</param>
		/// <param name="elementID">ID of the element.</param>
		/// <param name="timeStepIndex">Index of the time step to translate. (IMPORTANT: This value must be zero-based!)</param>
		/// <param name="isGravityResultField">If true, this result field index is strictly based on the gravity structure output.</param>
		/// <remarks>
		///		<para>IMPORTANT: Whatever clients call this method with the timeStepIndex parameter, it must be ZERO-based.</para>
		///		<note type="example">The time steps for pipe.0001.out are: [0, 1.080	(less than the hydraulic time step, mins), 900 (hydraulic time step, mins)].</note>
		///		<note type="example">The time steps for nd_invert.0001.out are [900 (hydraulic time step, mins), 1800, 2700, 3600, 4500, ...].</note>
		/// </remarks>
		public virtual int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex, bool isGravityResultField)
		{
			return timeStepIndex;
		}

		#endregion

		#region Helper methods

		public static string GetSewerGEMSGVFFileName(IDomainDataSet domainDataSet, int scenarioID, string engineType, string extension)
		{
			// The pattern is project_dataset_scenario-engine.extension. InvariantCulture keeps the
			// ids as plain digits whatever the user's locale.
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}-{3}.{4}", OutputFileLibrary.GetProjectFileName(domainDataSet), domainDataSet.Id, scenarioID, engineType, extension);
		}

		private void ValidateDiversionLinkFlowsIntoHEC22HeadlossNode(HmIDCollection diversionLinksIDs, int scenarioId, IList userNotificationList)
		{
			// No diversion links means nothing to check and no notifications added.
			if (diversionLinksIDs.Count == 0)
			{
				return;
			}

			// Records stop nodes already warned about, so a node fed by several diversion links
			// gets only one warning.
			IHmIDToObjectDictionary nodesVisited = new HmIDToObjectHashtable(diversionLinksIDs.Count);
			
			for (int i = 0; i < diversionLinksIDs.Count; i++)
			{
				int linkId = diversionLinksIDs[i];

				if (DomainDataSet.DomainElementTypeID(linkId) == (int)DomainElementType.ConduitElementManager)
				{
					IField stopNodeIdField = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("HMITopologyStopNodeID", ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
					int stopNodeId = (int)stopNodeIdField.GetValue(linkId);
					int stopNodeElementTypeId = DomainDataSet.DomainElementTypeID(stopNodeId);

					// Only inlets, manholes and hydraulic jumps are checked as receiving nodes.
					// Diversion links that are not conduits are skipped above.
					if ((stopNodeElementTypeId) == (int)DomainElementType.CatchBasinElementManager || stopNodeElementTypeId == (int)DomainElementType.ManholeElementManager || stopNodeElementTypeId == (int)DomainElementType.HydraulicJump)
					{
						IField hmiActiveSubnetworkIsActiveField = DomainDataSet.DomainElementManager(stopNodeElementTypeId).DomainElementField("HeadlossMethod",
                                                                                                                            StandardAlternativeName.Headloss);
						int hmiActiveSubnetworkIsActive = (int)hmiActiveSubnetworkIsActiveField.GetValue(stopNodeId);

						// The value read is the node's headloss method. Only Default and
						// UserSpecified raise the warning.
						bool isAashtoOrUserDef = hmiActiveSubnetworkIsActive == (int)Syrofen.Domain.StormSewer.HeadlossMethodType.AASHTO || hmiActiveSubnetworkIsActive == (int)Syrofen.Domain.StormSewer.HeadlossMethodType.UserDefined;
						if (isAashtoOrUserDef && !nodesVisited.Contains(stopNodeId))
						{
							IUserNotification userNotification = new CalculationUserNotification(stopNodeElementTypeId,
									NotificationLevel.Warning,
									MessageKeys.GVFEngineDiversionLinkFlowsIntoAashtoWarning.ToString(),
									"HydraulicResults",
									stopNodeId);
							userNotificationList.Add(userNotification);


							nodesVisited.Add(stopNodeId, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// This method helps to get the connection, this is a SewerGEMS only method
		/// </summary>
		/// <returns>A Syrofen.Domain.ConnectionType (integer).</returns>
		public ConnectionType GetConnectionType()
		{
			return (ConnectionType)(((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType));
		}

		/// <summary>
		/// Determines the file name of the result file.
		/// </summary>
		/// <param name="databasePathAndFileName">Path and file name of the database.</param>
		/// <param name="domainDataSetId">Id of the domain dataset.</param>
		/// <param name="connType">Type of the connection.</param>
		/// <param name="scenarioId">Id of the scenario.</param>
		/// <param name="extension">Additional file extension code.</param>
		/// <param name="withWildCard"><c>true</c>, if including wildcard in the file name.</param>
		/// <returns>File name.</returns>
		public string GetFileName(string databasePathAndFileName, int domainDataSetId, ConnectionType connType, int scenarioId, string extension, bool withWildCard)
		{
			// Access databases have their database extension stripped before the suffix is
			// appended; other connection types use the path as given.
			string[] arg = new string[4];
			arg[0] = (connType == ConnectionType.Jet4pt0) ? ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, connType) : databasePathAndFileName;
			arg[1] = domainDataSetId.ToString(CultureInfo.InvariantCulture);
			arg[2] = scenarioId.ToString(CultureInfo.InvariantCulture);
			arg[3] = extension;

			// With the wildcard the scenario id is dropped. "Model", dataset 3 and "OUT" give
			// "Model_3_*.OUT" instead of "Model_3_12.OUT", matching the result files of every
			// scenario.
			if (withWildCard)
			{
				return string.Format("{0}_{1}_*.{3}", arg);
			}
			return string.Format("{0}_{1}_{2}.{3}", arg);
		}

		/// <summary>
		/// Opens the cached reader on the file if needed, reads IsResultValid and deletes the file
		/// when it is invalid. The finally block always closes the reader and drops it from the
		/// cache. After this call the scenario has no cached reader, whether the file was valid or
		/// not.
		/// </summary>
		private bool IsValidResultFile(int scenarioID, string resultFileName)
		{
			CivilSewerOutputReader.GravityOutputReaderBase outputReader = (CivilSewerOutputReader.GravityOutputReaderBase) GetOutputReaderFor(scenarioID);
			if (!outputReader.IsOpen())
			{
				outputReader.Open(resultFileName);
			}

			try
			{
				bool isValid = outputReader.IsResultValid;

				if (!isValid)
				{
					outputReader.Close();

					// Remove readonly.
					FileAttributes attributes = File.GetAttributes(resultFileName);
					// File.Delete throws on a read-only file, so the flag is cleared first.
					if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// Subtracting the flag value is correct only because the check above
						// proved the ReadOnly bit is set. With the bit clear, this subtraction
						// would alter other attribute bits.
						attributes -= FileAttributes.ReadOnly;
						File.SetAttributes(resultFileName, attributes);
					}

					File.Delete(resultFileName);
				}

				return isValid;
			}
			finally
			{
				if (outputReader.IsOpen())
				{
					outputReader.Close();
				}

				OutputReaders.Remove(scenarioID);
			}
		}

		/// <summary>
		/// Unlike IsValidResultFile, a valid gutter file leaves its reader open and cached. An
		/// invalid one is closed and deleted, but its wrapper stays in GutterOutputReaders.
		/// </summary>
		private bool IsValidGutterResultFile(int scenarioID, string resultFileName)
		{
			CivilSewerOutputReader.GutterDetailsOutputReaderWrapper outputReader = GetGutterOutputReaderFor(scenarioID);

			if (!outputReader.IsOpen())
			{
				outputReader.Open(resultFileName);
			}

			bool isValid = outputReader.IsResultValid;

			if (!isValid)
			{
				outputReader.Close();

				// Remove readonly.
				FileAttributes attributes = File.GetAttributes(resultFileName);
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					attributes -= FileAttributes.ReadOnly;
					File.SetAttributes(resultFileName, attributes);
				}

				File.Delete(resultFileName);
			}

			return isValid;
		}

		protected virtual CivilSewerOutputReader.IGravityOutputReader NewOutputReader(int scenarioID)
		{
			return null;
		}

		protected CivilSewerOutputReader.GutterDetailsOutputReaderWrapper NewGutterOutputReaderWrapper(int scenarioID)
		{
			return new CivilSewerOutputReader.GutterDetailsOutputReaderWrapper(scenarioID, DomainDataSet);
		}

		#endregion

		#region Output reader caches
		/// <summary>
		/// Created on first use. Keyed by scenario id and holding IGravityOutputReader values.
		/// </summary>
		protected IDictionary OutputReaders
		{
			get
			{
				if (m_outputReaders == null)
				{
					m_outputReaders = new Hashtable();
				}

				return m_outputReaders;
			}
		}

		protected Dictionary<int, CivilSewerOutputReader.GutterDetailsOutputReaderWrapper> GutterOutputReaders
		{
			get
			{
				if (m_gutterOutputReaders == null)
				{
					m_gutterOutputReaders = new Dictionary<int, CivilSewerOutputReader.GutterDetailsOutputReaderWrapper>();
				}

				return m_gutterOutputReaders;
			}
		}

		#endregion

		protected IField StartIdField
		{
			get
			{
				// Looked up once and reused. It gives the start node in modeling order, which for
				// a reversed conduit can differ from GetConduitEnginePersistedStartNodeId.
				if (m_startIdField == null)
				{
					IDomainElementManager idManager = DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.BaseLinkElementManager);
					m_startIdField = idManager.DomainElementField("HMITopologyStartNodeID", ModelingDateSetConstants.AlternativeType.HMIDataSetTopology);
				}

				return m_startIdField;
			}
		}
	}
}
