/*
 * Serves scenario-wide summary values from a hydrology and hydraulics results file, one field at a
 * time. GetValue gets the opened results file reader for the scenario, takes that reader's network
 * summary section, and dispatches on the field type name. Scalar fields come straight from that
 * section. The three collection fields are built by private helpers that create an empty
 * collection field list manager and fill its data table row by row. When no reader is open, a few
 * fields get fixed fallbacks and the collection fields come back empty, while the remaining fields
 * stay NaN.
 */
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Collections;
using Syrofen.Support.Support;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network
{
	/// <summary>
	/// Registered with the base under the record type name HmiScenarioResultRecord, which is also
	/// the record type whose field types the collection helpers look up.
	/// </summary>
	public class NetworkSummaryResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{

		public NetworkSummaryResultsRecordDataBroker(IResultDataConnection resultDataConnection)

			: base(resultDataConnection, "HmiScenarioResultRecord")
		{
		}


		/// <summary>
		/// Forwards to the base NewEmptyCollectionFieldListManager without filling anything, so the
		/// caller gets a manager and its DataTable to populate itself; filterID is passed through
		/// as given, whereas the private helpers pass NullFilterID.
		/// </summary>
		public ICollectionFieldListManager NewEmptyCFLM(IResultFieldType fieldType, int filterID, out DataTable dataTable)
		{
			return NewEmptyCollectionFieldListManager(fieldType, filterID, out dataTable);
		}

		/// <summary>
		/// Returns a boxed value for one field of the scenario; timeStep is not used, and elementID
		/// only matters for the IsICPMPond field. The result type depends on the field: whatever
		/// the section reader returns, a collection field list manager, a localized string, false,
		/// 0, or a boxed double.NaN for any name the branch taken does not handle.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// NaN is the fallback for unknown field names and for fields with no case in the
			// no-reader branch; for example, HmiScenarioResultRecord_TotalDepth with no open
			// reader returns NaN.
			object value = double.NaN;
			// A null reader means no results file is open for this scenario, which selects the
			// fallback branch below.
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
			if (fileReader != null)
			{
				// Each scalar case below reads from this network summary section keyed by
				// scenarioID; the IsICPMPond case uses the reader itself to reach the pond section
				// instead.
				var fileSection = fileReader.GetSectionOfType(OutputSectionType.Network) as INetworkSummaryFileSectionReader;

				// String switch matching is exact and case-sensitive against the full field type
				// name, so a name not listed falls to the default and returns NaN.
				switch (fieldTypeName)
				{
					case "HmiScenarioResultRecord_RunCompleted":
						value = fileSection.GetRunCompleted(scenarioID);
						break;
					case "HmiScenarioResultRecord_ReturnEventTag":
						value = fileSection.GetReturnEventTag(scenarioID);
						break;
					case "HmiScenarioResultRecord_TotalDepth":
						value = fileSection.GetTotalDepth(scenarioID);
						break;
					case "HmiScenarioResultRecord_RainfallType":
						value = fileSection.GetRainfallType(scenarioID);
						break;
					case "HmiScenarioResultRecord_StormEventLabel":
						value = fileSection.GetStormEventLabel(scenarioID);
						break;
					case "HmiScenarioResultRecord_ScenarioLabel":
						value = fileSection.GetScenarioLabel(scenarioID);
						break;
					case "HmiScenarioResultRecord_OutputIncrement":
						value = fileSection.GetOutputIncrement(scenarioID);
						break;
					case "HmiScenarioResultRecord_Duration":
						value = fileSection.GetDuration(scenarioID);
						break;
					// Each of the three collection cases returns a collection field list manager
					// whose table holds one row per summary entry from the section.
					case "LinksExecutiveSummary":
						value = GetLinkExecutiveSummary(scenarioID, fileSection);
						break;
					case "NodeExecutiveSummary":
						value = GetNodeExecutiveSummary(scenarioID, fileSection);
						break;
					case "ModRatGrandSummaryCollection":
						value = GetModifiedRationalGrandSummary(scenarioID, fileSection);
						break;
					// Unlike the other cases, this one depends on elementID, since it asks about
					// one pond element rather than the whole scenario.
					case "HmiScenarioResultRecord_IsICPMPond":
						value = GetIsICPMPond(elementID, scenarioID, fieldTypeName, fileReader);
						break;
					case "HmiScenarioResultRecord_HasICPMResults":
						value = fileSection.GetHasICPRMResults(scenarioID);
						break;
					case "HmiScenarioResultRecord_ICPMTargetConvergence":
						value = fileSection.GetICPRConvergenceTolerance(scenarioID);
						break;
					case "HmiScenarioResultRecord_MaximumIterations":
						value = fileSection.GetMaximumIterations(scenarioID);
						break;
					case "HmiScenarioResultRecord_ICPMTimeStep":
						value = fileSection.GetICPRTimeStep(scenarioID);
						break;
					case "NetworkType":
						value = fileSection.GetNetworkType(scenarioID);
						break;
					case "HmiScenarioResultRecord_RunTime":
						value = fileSection.GetRunTime(scenarioID);
						break;
					// Goes through the connection rather than the file section. The connection is
					// cast to IHHResultDataConnection, its report builder sections for the
					// scenario are fetched, and those sections are turned into the collection
					// returned; both null arguments are passed as written.
					case "ReportBuilderCollection":
						value = ((IHHResultDataConnection)ResultDataConnection).GenerateReportBuilderCollection(((IHHResultDataConnection)ResultDataConnection).GetReportBuilderSections(scenarioID, null), null);
						break;
					default:
						break;
				}
			}
			else
			{
				// Fallbacks when no results file is open. The label fields show the localized
				// notApplicable text, and the collection fields get managers with empty tables
				// because a null section is passed. HasICPMResults is false and NetworkType is 0.
				// IsICPMPond has no case here, so it returns NaN rather than a bool.
				switch (fieldTypeName)
				{
					case "HmiScenarioResultRecord_ReturnEventTag":
					case "HmiScenarioResultRecord_StormEventLabel":
						value = TextManager.Current["notApplicable"];
						break;
					case "LinksExecutiveSummary":
						value = GetLinkExecutiveSummary(scenarioID, null);
						break;
					case "NodeExecutiveSummary":
						value = GetNodeExecutiveSummary(scenarioID, null);
						break;
					case "ModRatGrandSummaryCollection":
						value = GetModifiedRationalGrandSummary(scenarioID, null);
						break;
					case "HmiScenarioResultRecord_HasICPMResults":
						value = false;
						break;
					case "NetworkType":
						value = 0;
						break;
					default:
						break;
				};
			}

			return value;
		}




		/// <summary>
		/// Builds the links executive summary as a collection field list manager; with a null
		/// section the manager comes back with no rows.
		/// </summary>
		private object GetLinkExecutiveSummary(int scenarioID, INetworkSummaryFileSectionReader fileSection)
		{
			// The field type is resolved from the HmiScenarioResultRecord record type of the
			// domain data set, so the empty table is created with that field's columns.
			IResultFieldType fieldType1 = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("LinksExecutiveSummary");
			DataTable dataTable;
			// The DataTable comes back through out, so rows can be added to it directly below; the
			// manager itself is what the method returns.
			ICollectionFieldListManager collectionFieldListManager = NewEmptyCollectionFieldListManager(fieldType1, CollectionFieldListManagerBase.NullFilterID, out dataTable);
			if (fileSection != null)
			{
				// Columns are resolved by name once, before the loop, so each cell assignment
				// indexes by DataColumn instead of repeating a name lookup for every row.
				var linkIDColumn = dataTable.Columns["LinksExecutiveSummary_LinkID"];
				var hygVolumeColumn = dataTable.Columns["LinksExecutiveSummary_HYGVolume"];
				var peakFlowColumn = dataTable.Columns["LinksExecutiveSummary_PeakFlow"];
				var peakTimeColumn = dataTable.Columns["LinksExecutiveSummary_PeakTime"];
				var endPointIDColumn = dataTable.Columns["LinksExecutiveSummary_EndPointID"];
				var linkNodeDirectionColumn = dataTable.Columns["LinkNodeDirection"];
				var linkTypeColumn= dataTable.Columns["LinkType"];
				var linkLocationTypeColumn= dataTable.Columns["LinkLocationType"];
				var linkTruncationTypeColumn= dataTable.Columns["LinkTruncationType"];

				IList<ILinkExecutiveSummary> summaries = fileSection.GetLinkExecutiveSummary(scenarioID);
				// BeginLoadData suspends notifications, index maintenance and constraint checks
				// while rows are added. The finally block makes EndLoadData run even if a row
				// assignment or Add throws, so the table is not left in load mode.
				dataTable.BeginLoadData();
				try
				{
					// Add a row for each link summary.
					for (int i = 0; i < summaries.Count; i++)
					{
						var summary = summaries[i];
						DataRow row = dataTable.NewRow();
						// Each summary becomes one row; for example, three link summaries give
						// three rows, in the order the section returned them.
						row[linkIDColumn] = summary.ID;
						row[hygVolumeColumn] = summary.HydrographVolume;
						row[peakFlowColumn] = summary.PeakFlow;
						row[peakTimeColumn] = summary.PeakTime;
						row[linkTypeColumn] = summary.LinkType;
						row[linkLocationTypeColumn] = summary.LocationType;
						row[linkTruncationTypeColumn] = summary.Truncation;
						row[endPointIDColumn] = summary.EndPointID;
						row[linkNodeDirectionColumn] = summary.NodeDirection;
						dataTable.Rows.Add(row);
					}
				}
				finally
				{
					dataTable.EndLoadData();
				}
			}
			return collectionFieldListManager;
		}


		/// <summary>
		/// Follows the same pattern as the link summary, but for nodes, and each row also records
		/// the scenario it came from.
		/// </summary>
		private object GetNodeExecutiveSummary(int scenarioID, INetworkSummaryFileSectionReader fileSection)
		{
			IResultFieldType nodeExecutiveSummaryFieldTypePublic = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("NodeExecutiveSummary");
			DataTable dataTable;
			ICollectionFieldListManager cflm = NewEmptyCollectionFieldListManager(nodeExecutiveSummaryFieldTypePublic, CollectionFieldListManagerBase.NullFilterID, out dataTable);
			if (fileSection != null)
			{
				var nodeIDColumn = dataTable.Columns["NodeExecutiveSummary_NodeID"];
				var nodeDirectionColumn = dataTable.Columns["NodeDirection"];
				var returnEventColumn = dataTable.Columns["NodeExecutiveSummary_ReturnEvent"];
				var hygVolumeColumn = dataTable.Columns["NodeExecutiveSummary_HYGVolume"];
				var peakFlowColumn = dataTable.Columns["NodeExecutiveSummary_PeakFlow"];
				var peakTimeColumn = dataTable.Columns["NodeExecutiveSummary_PeakTime"];
				var maxWsElevationColumn = dataTable.Columns["NodeExecutiveSummary_MaximumWSElevation"];
				var maxPondStorageColumn = dataTable.Columns["NodeExecutiveSummary_MaxPondStorage"];
				var nodeTypeColumn = dataTable.Columns["NodeType"];
				var nodeTruncationColumn = dataTable.Columns["NodeTruncation"];
				var scenarioIDColumn = dataTable.Columns["NodeExecutiveSummary_ScenarioID"];


				var nodeSummaries = fileSection.GetNodeExecutiveSummary(scenarioID);
				dataTable.BeginLoadData();
				try
				{
					// Add a row for each node summary.
					for (int i = 0; i < nodeSummaries.Count; i++)
					{
						var summary = nodeSummaries[i];


						// Populate the data row
						DataRow row = dataTable.NewRow();
						row[nodeIDColumn] = summary.ID;
						row[nodeDirectionColumn] = summary.Direction;
						row[returnEventColumn] = summary.ReturnEvent;
						row[hygVolumeColumn] = summary.HydrographVolume;
						row[peakFlowColumn] = summary.PeakFlow;
						row[peakTimeColumn] = summary.PeakTime;
						row[maxWsElevationColumn] = summary.MaximumWaterSurfaceElevation;
						row[maxPondStorageColumn] = summary.MaximumPondStorage;
						row[nodeTypeColumn] = summary.NodeType;
						row[nodeTruncationColumn] = summary.Truncation;
						// The scenario column is filled from the argument, not from the summary,
						// so every row built in one call carries the same scenarioID.
						row[scenarioIDColumn] = scenarioID;

						// Add the row to the data table.
						dataTable.Rows.Add(row);
					}
				}
				finally
				{
					dataTable.EndLoadData();
				}
				}
			return cflm;
		}


		/// <summary>
		/// Builds the modified rational grand summary collection the same way as the executive
		/// summaries, with one row per summary entry; with a null section the table stays empty.
		/// </summary>
		private object GetModifiedRationalGrandSummary(int scenarioID, INetworkSummaryFileSectionReader fileSection)
		{
			IResultFieldType fieldType1 = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("ModRatGrandSummaryCollection");
			DataTable dataTable;
			ICollectionFieldListManager collectionFieldListManager = NewEmptyCollectionFieldListManager(fieldType1, CollectionFieldListManagerBase.NullFilterID, out dataTable);
			if (fileSection != null)
			{
				var frequencyColumn = dataTable.Columns["ModRatGrandSummaryCollection_Frequency"];
				var areaColumn = dataTable.Columns["ModRatGrandSummaryCollection_Area"];
				var tcColumn = dataTable.Columns["ModRatGrandSummaryCollection_Tc"];
				var acColumn = dataTable.Columns["ModRatGrandSummaryCollection_AdjustedC"];
				var durationColumn = dataTable.Columns["ModRatGrandSummaryCollection_Duration"];
				var intensityColumn = dataTable.Columns["ModRatGrandSummaryCollection_Intensity"];
				var peakFlowColumn = dataTable.Columns["ModRatGrandSummaryCollection_PeakFlow"];
				var allowableColumn = dataTable.Columns["ModRatGrandSummaryCollection_Allowable"];
				var inflowVolumeColumn = dataTable.Columns["ModRatGrandSummaryCollection_InflowVolume"];
				var storageVolumeColumn = dataTable.Columns["ModRatGrandSummaryCollection_StorageVolume"];


				IList<IModifiedRationalSummary> summaries = fileSection.GetModifiedRationalGrandSummary(scenarioID);
				dataTable.BeginLoadData();
				try
				{
					// Add a row for each modified rational summary.
					for (int i = 0; i < summaries.Count; i++)
					{
						var summary = summaries[i];


						// Populate the data row
						DataRow row = dataTable.NewRow();
						row[frequencyColumn] = summary.Frequency;
						row[areaColumn] = summary.Area;
						row[tcColumn] = summary.Tc;
						row[acColumn] = summary.AdjustedC;
						row[durationColumn] = summary.Duration;
						row[intensityColumn] = summary.Intensity;
						row[peakFlowColumn] = summary.PeakFlow;
						row[allowableColumn] = summary.Allowable;
						row[inflowVolumeColumn] = summary.InflowVolume;
						row[storageVolumeColumn] = summary.StorageVolume;

						// Add the row to the data table.
						dataTable.Rows.Add(row);
					}
				}
				finally
				{
					dataTable.EndLoadData();
				}
				}

			return collectionFieldListManager;
		}

		/// <summary>
		/// Returns true only when all three checks pass: the element appears in the results header,
		/// a pond section exists, and that section reports the element as an ICPM pond.
		/// fieldTypeName and scenarioID are not used here.
		/// </summary>
		private bool GetIsICPMPond(int elementID, int scenarioID, string fieldTypeName, IHHResultsFileReader reader)
		{
			bool value = false;
			// The header check comes first, so an element absent from the results file returns
			// false without the pond section being fetched.
			if (reader.HeaderSection.ContainsElement(elementID))
			{
				var fileSection = reader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;
				// A results file without a pond section leaves the answer false.
				if (fileSection != null)
				{

					value = fileSection.GetIsICPMPond(elementID);
				}
			}

			return value;
		}

	}
}
