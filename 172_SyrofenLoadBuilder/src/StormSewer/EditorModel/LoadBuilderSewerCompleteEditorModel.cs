/*
 * Writes load-builder demand results into a sanitary-load alternative. Export keeps the results
 * and a fresh status manager. It then hands property connection runs to ExportPropertyConnection,
 * or picks overwrite, append or new alternative, and the last three all end in ExportData.
 * ExportData adds one collection entry per non-null demand pair of each node, clearing a node's
 * existing entries once when overriding. Results and ClearedList read m_results, so they are only
 * usable after Export has assigned it.
 */
using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.StormSewer.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.StormSewer.EditorModel
{
	public partial class LoadBuilderSewerCompleteEditorModel : LoadBuilderCompleteEditorModel
	{
		/// <summary>
		/// Fetched lazily by SanitaryLoadsAlternativeManager and kept for later exports.
		/// </summary>
		IAlternativeManager m_managerAlternative;
		private string m_stringSewerCADExportFile = string.Empty;
		/// <summary>
		/// Load definition value stored in every entry ExportData adds.
		/// </summary>
		private const Int32 PATTERN_SANITARYLOAD = 2;
		/// <summary>
		/// Node IDs already cleared during the current override export; emptied at the start of
		/// each ExportData.
		/// </summary>
		private IHmIDToObjectDictionary m_dictionaryClearedList;
		/// <summary>
		/// Set by Export and read through Results, which casts it to the demand result type.
		/// </summary>
		private LoadBuildResult m_results;

		public LoadBuilderSewerCompleteEditorModel(
			string astringName, IDisconnectedElementManager amanager, LoadBuildMethodBase loadBuild, InputDataContext acontext, NumericPresentationManager anpm)
			: base(astringName, amanager, loadBuild, acontext, anpm)
		{
		}
		public string SewerCADExportFilename
		{
			get { return m_stringSewerCADExportFile; }
			set { m_stringSewerCADExportFile = value; }
		}

		protected override Int32 GetAlternativeTypeID()
		{
			// The same ID SanitaryLoadsAlternativeManager uses to fetch the alternative manager.
			return 12;
		}

		private Boolean IsPropertyConnectionType()
		{
			return (LoadBuilderMethodType == LoadBuilderMethods.PropertyConnectionNearestLink);
		}

		public override Boolean Export(LoadBuildResult aresults, IProgressIndicator aindicator, string productLabel)
		{
			// A new status manager is created on every Export, so statistics and errors do not
			// carry over between exports.
			m_managerStatus = new StatusManager(TextManager.Current["hl.info.LoadBuilderTitle", productLabel], String.Empty, aindicator);
			m_results = aresults;
			Boolean booleanExported = false;

			// Property connection runs bypass ExportType entirely.
			if (IsPropertyConnectionType())
			{
				booleanExported = ExportPropertyConnection(aresults);
			}
			else
			{
				// An ExportType value not listed leaves the result false.
				switch (ExportType)
				{
					case ExportType.OverwriteExistingAlternative:
						booleanExported = ExportOverExistingAlternative();
						break;
					case ExportType.AppendExistingAlternative:
						booleanExported = ExportAppendingExistingAlternative();
						break;
					case ExportType.NewAlternative:
						booleanExported = ExportNewAlternative();
						break;
					case ExportType.SewerCADExport:
						// Not supported at the moment.  Export to SWRGFlowMonitoring from SewerCAD.
						throw new NotSupportedException("Cannot export to SewerCAD from this location.");
				}
			}
			return booleanExported;
		}

		/// <summary>
		/// Exports to existing sanitary load alternative.
		/// </summary>
		/// <returns><see langword="true"/>if export successful; otherwise <see langword="false"/>.</returns>
		private Boolean ExportOverExistingAlternative()
		{
			// IDs below 1 return false before any lookup or status message.
			if (OverrideExistingAlternativeId < 1)
				return false;
			IAlternative alternative = (IAlternative)(SanitaryLoadsAlternativeManager.Element(OverrideExistingAlternativeId));
			return ExportData(alternative, Adapting.ExportDataType.OverrideData);
		}

		private Boolean ExportAppendingExistingAlternative()
		{
			if (AppendExistingAlternativeId < 1)
				return false;
			IAlternative alternative = (IAlternative)(SanitaryLoadsAlternativeManager.Element(AppendExistingAlternativeId));
			return ExportData(alternative, Adapting.ExportDataType.AppendData);
		}

		private Boolean ExportNewAlternative()
		{
			Int32 intAlternativeID = 0;
			IAlternative alternative = null;
			// Uses the requested ID when it is positive; otherwise the manager assigns one.
			if (NewAlternativeId > 0)
			{
				intAlternativeID = SanitaryLoadsAlternativeManager.Add(NewAlternativeId);
			}
			else
			{
				intAlternativeID = SanitaryLoadsAlternativeManager.Add();
			}
			alternative = (IAlternative)(SanitaryLoadsAlternativeManager.Element(intAlternativeID));
			alternative.Label = NewAlternativeLabel;
			// Appends, so the new alternative gets no clearing pass.
			return ExportData(alternative, Adapting.ExportDataType.AppendData);
		}

		private Boolean ExportData(IAlternative aalternative, ExportDataType atypeExportData)
		{
			Boolean booleanExportSuccessful = false;
			// Emptied per run, so nodes cleared by an earlier export are cleared again in this
			// one.
			ClearedList.Clear();
			Int32 intLoadsExported = 0;
			Boolean booleanBeganTask = false;

			try
			{
				// Start the task.
				StatusManager.ProgressIndicator.AddTask(TextManager.Current["ExportLoadsTask"]);
				StatusManager.ProgressIndicator.IncrementTask();
				// One step per node result, matched by one IncrementStep per loop pass.
				StatusManager.ProgressIndicator.BeginTask(Results.NodeResults.Length);
				// Set only after the task has begun, so finally ends the task only when it was
				// started.
				booleanBeganTask = true;

				foreach (LoadBuildNodeResult resultNode in Results.NodeResults)
				{
					// Get node id.
					Int32 intNodeID = resultNode.NodeID;

					// Get sanitary load collection field.
					IEditField field = (IEditField)(aalternative.AlternativeField("SanitaryLoads", aalternative.Manager.DomainDataSet.DomainElementTypeID(intNodeID)));
					ICollectionFieldListManager managerCollectionFieldList = (ICollectionFieldListManager)field.GetValue(intNodeID);

					// Add sanitary load type field.
					IEditField fieldLoadDefinition = (IEditField)(managerCollectionFieldList.Field("LoadDefinition"));
					// The base flow field's working unit is set to the results' flow unit before
					// any demand is written.
					IEditField fieldBaseFlow = (IEditField)(managerCollectionFieldList.Field("SanitaryPatternLoadType_SanitaryBaseFlow"));
					((IUnitizedField)fieldBaseFlow).WorkingUnitIndex = Results.FlowUnit;
					IEditField fieldPatternID = (IEditField)(managerCollectionFieldList.Field("SanitaryPatternLoadType_PatternID"));

					Int32 intNewCollectionElementID = -1;
					//  Override the data.
					if ((atypeExportData == ExportDataType.OverrideData) && (ClearedList.Contains(intNodeID) == false))
					{
						// Runs only the first time a node ID is met, so a node listed twice keeps
						// the entries added for its earlier listing.
						managerCollectionFieldList.Clear();
						ClearedList[intNodeID] = true;
					}
					if (atypeExportData == ExportDataType.AppendData)
					{
						// Demand result pairs.
						foreach (LoadBuildDemandResultPair pairDemandResult in resultNode.DemandResults)
						{
							// Null pairs are skipped and not counted.
							if (pairDemandResult != null)
							{
								// Add a new entry into the collection.
								intNewCollectionElementID = managerCollectionFieldList.Add();

								// Save the load type and base flow.
								fieldLoadDefinition.SetValue(intNewCollectionElementID, PATTERN_SANITARYLOAD);
								fieldBaseFlow.SetValue(intNewCollectionElementID, pairDemandResult.Demand);
								// A pattern ID of 0 is written as DBNull, leaving the entry with
								// no pattern.
								if (pairDemandResult.PatternID == 0)
								{
									fieldPatternID.SetValue(intNewCollectionElementID, DBNull.Value);
								}
								else
								{
									fieldPatternID.SetValue(intNewCollectionElementID, pairDemandResult.PatternID);
								}
								intLoadsExported++;
							}
						}
					}
					else if (atypeExportData == ExportDataType.OverrideData)
					{
						// Demand result pairs.
						foreach (LoadBuildDemandResultPair pairDemandResult in resultNode.DemandResults)
						{
							// Same writes as the append branch; override differs only by the
							// clearing pass above.
							if (pairDemandResult != null)
							{
								// Add a new entry into the collection.
								intNewCollectionElementID = managerCollectionFieldList.Add();

								// Save the load type and base flow.
								fieldLoadDefinition.SetValue(intNewCollectionElementID, PATTERN_SANITARYLOAD);
								fieldBaseFlow.SetValue(intNewCollectionElementID, pairDemandResult.Demand);
								if (pairDemandResult.PatternID == 0)
								{
									fieldPatternID.SetValue(intNewCollectionElementID, DBNull.Value);
								}
								else
								{
									fieldPatternID.SetValue(intNewCollectionElementID, pairDemandResult.PatternID);
								}
								intLoadsExported++;
							}
						}
					}

					// Set variant field to collection.
					field.SetValue(intNodeID, managerCollectionFieldList);

					// Update status manager.
					StatusManager.ProgressIndicator.IncrementStep();
				}
				// Reached only when every node was written without an exception.
				booleanExportSuccessful = true;

				// Add "number of loads exported" to the statistics manager.
				if (StatusManager.StatisticsManager.Sections.Contains("summary") == false)
					StatusManager.StatisticsManager.Sections.Add("summary", new StatisticsSection(TextManager.Current["summary"]));
				StatisticsSection sectionSummary = (StatisticsSection)(StatusManager.StatisticsManager.Sections["summary"]);
				sectionSummary.SetItemCount(TextManager.Current["NumberLoadsExported"], intLoadsExported);
			}
			catch
			{
				// Any exception ends the loop with an error message and false. Nodes written
				// before the failure keep their new entries.
				StatusManager.AddErrorMessage(1,
					TextManager.Current["ExportFailed"]);
				booleanExportSuccessful = false;
			}
			finally
			{
				// The progress indicator is closed whether or not the export succeeded.
				if (booleanBeganTask)
				{
					StatusManager.ProgressIndicator.EndTask();
					StatusManager.ProgressIndicator.Done();
				}
			}
			return booleanExportSuccessful;
		}

		private LoadBuildDemandResult Results
		{
			// Throws InvalidCastException if Export was given a result of another type.
			get { return (LoadBuildDemandResult)m_results; }
		}

		private IAlternativeManager SanitaryLoadsAlternativeManager
		{
			get
			{
				if (m_managerAlternative == null)
				{
					// 12 matches the ID GetAlternativeTypeID returns.
					m_managerAlternative = Context.ActiveDomainDataSet.AlternativeManager(12);
				}
				return m_managerAlternative;
			}
		}
		private IHmIDToObjectDictionary ClearedList
		{
			get
			{
				if (m_dictionaryClearedList == null)
				{
					// Sized from NodeDemandResults on first use and kept for the lifetime of the
					// model.
					m_dictionaryClearedList = new HmIDToObjectHashtable(Results.NodeDemandResults.Length);
				}
				return m_dictionaryClearedList;
			}
		}
	}
}
