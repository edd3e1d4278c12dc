/*
 * Serves scenario-level result values for gravity storm sewer runs. The engine summary status and
 * the run-completed time are held in two in-memory maps, which are filled through the setters and
 * read back by GetValue. Subnetwork results are built as a table on demand from the scenario's
 * output reader. GetValue picks its answer by field name and returns NaN for any name it does not
 * handle.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.StormSewer.Domain
{
#region GravityScenarioRecordDataBroker

	public class GravityScenarioRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
	#region Fields
		private IDictionary m_scenarioSummaryResultsMap;
		private IDictionary m_runCompletedMap;
	#endregion Fields

	#region Constructors
		public GravityScenarioRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "HmiScenarioResultRecord")
		{}
	#endregion Constructors

	#region Methods
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// A missing run time gives null, while a missing summary status falls through the
			// break to NoResults.
			switch (fieldTypeName)
			{
				case "HmiScenarioResultRecord_RunCompleted":
					if (RunCompletedMap.Contains(scenarioID))
						return RunCompletedMap[scenarioID];
					return null;

				case "EngineSummaryStatus":
					if (ScenarioSummaryResultsMap.Contains(scenarioID)) 
						return (EngineSummaryStatus)ScenarioSummaryResultsMap[scenarioID];
					break;

				case "SubnetworkResults":
					// Any exception thrown while the output is read, or while the table is built,
					// makes this field null instead of propagating.
					try
					{
						return GetSubnetworkResults(scenarioID);
					}
					catch
					{
						return null;
					}

				default:
					return Double.NaN;
			}

			return EngineSummaryStatus.NoResults;
		}

		public object GetValue(int scenarioID, string fieldTypeName)
		{
			// The scenario ID is passed as the element ID as well, with time step 0, because every
			// field served here is keyed by scenario only.
			return GetValue(scenarioID, scenarioID, fieldTypeName, 0);
		}

		public void SetScenarioSummaryResult(int scenarioID, EngineSummaryStatus engineStatus)
		{
			ScenarioSummaryResultsMap[scenarioID] = engineStatus;
		}

		public void SetScenarioRunCompleted(int scenarioID, DateTime time)
		{
			RunCompletedMap[scenarioID] = time;
		}

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// Scenario records hold no time series, so every field gets an empty array.
			return new double[0];
		}

		protected virtual ICollectionFieldListManager GetSubnetworkResults(int scenarioID)
		{
			IGravityOutputReader outputReader = StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

			// These footer values are scenario-wide, so every row below repeats them. The cast
			// throws if the footer is not a GravityOutputFooterReader.
			int maxSubsurfaceIterations = ((GravityOutputFooterReader)outputReader.Footer).MaxIterations;
			bool isConverged = ((GravityOutputFooterReader)outputReader.Footer).IsConverged;
			int worstIterationPipeID = ((GravityOutputFooterReader)outputReader.Footer).WorstConvergencePipeID;

			var fieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("SubnetworkResults");

			DataTable subnetworkResultsTable;
			ICollectionFieldListManager collectionFieldListManager = NewEmptyCollectionFieldListManager(fieldType, CollectionFieldListManagerBase.NullFilterID, out subnetworkResultsTable);

			IDictionary idMap = outputReader.Header.BoundaryNodeIdToIndexMap;
			IDictionaryEnumerator idMapEnum = idMap.GetEnumerator();

			// Adds one row per key of the boundary node map, so an empty map gives an empty table.
			subnetworkResultsTable.BeginLoadData();

			while (idMapEnum.MoveNext())
			{
				var subnetworkElementID = (int)idMapEnum.Key;
				DataRow dataRow = subnetworkResultsTable.NewRow();
				dataRow["SubnetworkResults_SubnetworkRootID"] = subnetworkElementID;
				dataRow["SubnetworkResults_SubsurfaceIterations"] = maxSubsurfaceIterations;
				dataRow["SubnetworkResults_Converged"] = isConverged;
				dataRow["SubnetworkResults_WorstConvergencePipeID"] = worstIterationPipeID;
	
				subnetworkResultsTable.Rows.Add(dataRow);
			}

			subnetworkResultsTable.EndLoadData();
			return collectionFieldListManager;
		}
	#endregion Methods

	#region Properties
		private IDictionary ScenarioSummaryResultsMap
		{
			get
			{
				// The map is created on first access, so GetValue and SetScenarioSummaryResult
				// share one table per broker.
				if (m_scenarioSummaryResultsMap == null) 
					m_scenarioSummaryResultsMap = new Hashtable();

				return m_scenarioSummaryResultsMap;
			}
		}

		private IDictionary RunCompletedMap
		{
			get
			{
				if (m_runCompletedMap == null)
					m_runCompletedMap = new Hashtable();

				return m_runCompletedMap;
			}
		}
	#endregion Properties
	}
#endregion GravityScenarioRecordDataBroker
}
