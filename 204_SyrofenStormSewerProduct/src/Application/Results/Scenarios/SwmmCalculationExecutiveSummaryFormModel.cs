/*
 * Backs an executive summary of a SWMM calculation for the active scenario. Its list box always
 * starts with the basic summary sections, one shared property grid model per entry set. When the
 * run included water quality, one entry per pollutant follows, and these pollutant entries share a
 * water quality collection model. Each entry can point its model at its own section or pollutant.
 * The executive summary, water quality and node, link, catchment, pump and storage table editor
 * models are created on first read and cached for the lifetime of the form model. The report file
 * is stored only as a path and read on demand into section entries.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
	public class SwmmCalculationExecutiveSummaryFormModel : SyrofenFormModel
	{
		#region Constructors

		//**************************************************************
		public SwmmCalculationExecutiveSummaryFormModel(IApplicationModel aapplicationModel, string reportFilePath)
			: base("SwmmCalculationExecutiveSummaryFormModel", aapplicationModel)
		{
			// Only the path is stored here. The file is not checked or read until ReportFileExists
			// or GetReportEntries is called.
			_ReportFilePath = reportFilePath;
		}

		#endregion

		#region Methods

		//**************************************************************
		public IList<SwmmReportFile.SectionEntry> GetReportEntries()
		{
			// A missing file gives an empty list rather than an exception. Otherwise a new
			// SwmmReportFile is constructed on every call, so its entries reflect the file as it
			// is at that moment.
			if (ReportFileExists)
			{
				SwmmReportFile reportFile = new SwmmReportFile(_ReportFilePath);
				return reportFile.Entries;
			}
			else
			{
				return new List<SwmmReportFile.SectionEntry>(0);
			}
		}

		//**************************************************************
		public IList<SummaryListBoxEntry> GetListBoxEntries()
		{
			// The list is rebuilt on every call, so the water quality and runoff flags are read
			// again each time.
			InitializeListBoxEntries();
			return _ListBoxEntries;
		}

		//**************************************************************
		public bool ResultsExists
		{
			get
			{
				// The engine is looked up by name on each read. Results count as existing when its
				// result data connection reports the active scenario as active.
				INumericalEngine dsEngine = DomainDataSet.NumericalEngine("IxsalioProductEngine");
				return dsEngine.ResultDataConnection.IsActive(ActiveScenarioID);
			}
		}

		//**************************************************************
		private void InitializeListBoxEntries()
		{
			// A new list replaces the old one instead of clearing it. A list returned by an
			// earlier call therefore keeps its old entries.
			_ListBoxEntries = new List<SummaryListBoxEntry>();

			InitializeBasicSummaryBoxEntries();

			// Pollutant entries are added after the basic sections, so they always come at the end
			// of the list.
			if (RunsWaterQualityProcess)
			{
				InitializeWaterQualityBoxEntries();
			}
		}

		//**************************************************************
		private void InitializeBasicSummaryBoxEntries()
		{
			// Every basic entry wraps the same cached executive summary editor model. Activating
			// an entry switches that shared model to the entry's section.
			AddListBoxEntry(new BasicSummaryDataListBoxEntry(ExecSummaryEditorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum.RunMetrics));
			AddListBoxEntry(new BasicSummaryDataListBoxEntry(ExecSummaryEditorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum.RoutingSummary));
			// Runoff is inserted between routing and system stats only when the run included
			// rainfall runoff. For example, with runoff off there are five basic entries, in the
			// order run metrics, routing, system stats, process models and analysis options; with
			// runoff on there are six.
			if (RunsRainfallRunoffProcess)
			{
				AddListBoxEntry(new BasicSummaryDataListBoxEntry(ExecSummaryEditorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum.RunoffSummary));
			}
			AddListBoxEntry(new BasicSummaryDataListBoxEntry(ExecSummaryEditorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum.SystemStats));
			AddListBoxEntry(new BasicSummaryDataListBoxEntry(ExecSummaryEditorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum.ProcessModels));
			AddListBoxEntry(new BasicSummaryDataListBoxEntry(ExecSummaryEditorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum.AnalysisOptions));
		}


		//**************************************************************
		private void InitializeWaterQualityBoxEntries()
		{
			// Each pollutant's position i in the manager's element list is stored with its entry.
			// That position is later used as the Position in the water quality collection editor
			// model, so the two must list pollutants in the same order.
			ModelingElementCollection pollutantCollections = DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager).Elements();
			for (int i = 0; i < pollutantCollections.Count; i++)
			{
				IModelingElement pollutantModelingElement = pollutantCollections[i];
				AddListBoxEntry(new PollutantSummaryDataListBoxEntry(pollutantModelingElement.Label, i, WaterQualityCollectionEditorModel));
			}
		}

		//**************************************************************
		private void AddListBoxEntry(SummaryListBoxEntry entry)
		{
			_ListBoxEntries.Add(entry);
		}

		//**************************************************************
		private bool ReadBoolField(string fieldLabel)
		{
			// The cast throws if the named field definition is not an IBindingFieldDefinition.
			IBindingFieldDefinition bindingFieldDef = (IBindingFieldDefinition)ExecSummaryEditorModel.FieldDefinitionNamed(fieldLabel);
			bool? readValue = bindingFieldDef.Value as bool?;
			// A null or non-boolean value reads as null through the as cast, so only a stored true
			// returns true.
			return readValue.HasValue && readValue.Value;
		}
		#endregion
		#region Properties

		//**************************************************************
		public string ReportFilePath
		{
			get
			{ return _ReportFilePath; }
		}

		//**************************************************************
		public bool ReportFileExists
		{
			// The file is checked on every read, so a file deleted after construction reports
			// false.
			get
			{ return System.IO.File.Exists(_ReportFilePath); }
		}


		//**************************************************************
		public SwmmExecutiveSummaryPropertyGridEditorModel ExecSummaryEditorModel
		{
			get
			{
				if (_SwmmExecSummaryEditorModel == null)
				{
					// The editor model is built for the scenario active at the first read and is
					// reused as long as the field stays set.
					_SwmmExecSummaryEditorModel = new SwmmExecutiveSummaryPropertyGridEditorModel(
						ActiveScenarioID, 
						DomainDataSet.ScenarioManager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.DomainElementEventChannel,
						(IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
				}
				return _SwmmExecSummaryEditorModel;
			}
		}

		//**************************************************************
		public SwmmQualityCollectionEditorModel WaterQualityCollectionEditorModel
		{
			get
			{
				if (_SwmmWQEditorModel == null)
				{
					// The quality results collection is fetched once, at the first read, for the
					// scenario active then.
					_SwmmWQEditorModel = new SwmmQualityCollectionEditorModel(GetWaterQualityResultsCollectionData(),
						"WaterQuality", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, new CollectionEventArgs(DomainApplicationModel));
				}
				return _SwmmWQEditorModel;
			}
		}

		//**************************************************************
		public SwmmNodeSummaryTableEditorModel SwmmNodeSummaryTableEditorModel
		{
			get
			{
				if (_NodeSummaryTableEditorModel == null)
				{
					// The node, link, catchment, pump and storage tables follow the same pattern.
					// They differ only in the domain element manager they are built over; nodes
					// use the gravity surface structure manager.
					IModelingElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.GravitySurfaceStructureElementManager);
					_NodeSummaryTableEditorModel = new SwmmNodeSummaryTableEditorModel(
						manager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.DomainElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				}
				return _NodeSummaryTableEditorModel;
			}
		}


		//**************************************************************
		public SwmmLinkSummaryTableEditorModel SwmmLinkSummaryTableEditorModel
		{
			get
			{
				if (_LinkSummaryTableEditorModel == null)
				{
					IModelingElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager);
					_LinkSummaryTableEditorModel = new SwmmLinkSummaryTableEditorModel(
						manager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.DomainElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				}
				return _LinkSummaryTableEditorModel;
			}
		}

		//**************************************************************
		public SwmmCatchmentSummaryTableEditorModel SwmmCatchmentTableEditorModel
		{
			get
			{
				if (_CatchmentSummaryTableEditorModel == null)
				{
					IModelingElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
					_CatchmentSummaryTableEditorModel = new SwmmCatchmentSummaryTableEditorModel(
						manager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.DomainElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				}
				return _CatchmentSummaryTableEditorModel;
			}
		}


		//**************************************************************
		public SwmmPumpSummaryTableEditorModel SwmmPumpTableEditorModel
		{
			get
			{
				if (_PumpSummaryTableEditorModel == null)
				{
					// Pumps are looked up with the BasePump element type value as the manager id.
					IModelingElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.BasePump);
					_PumpSummaryTableEditorModel = new SwmmPumpSummaryTableEditorModel(
						manager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.DomainElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				}
				return _PumpSummaryTableEditorModel;
			}
		}

		//**************************************************************
		public SwmmStorageNodeSummaryTableEditorModel SwmmStorageTableEditorModel
		{
			get
			{
				if (_StorageSummaryTableEditorModel == null)
				{
					// Storage nodes are built over the wet well element manager.
					IModelingElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);
					_StorageSummaryTableEditorModel = new SwmmStorageNodeSummaryTableEditorModel(
						manager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.DomainElementEventChannel,
						DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
				}
				return _StorageSummaryTableEditorModel;
			}
		}

		//**************************************************************
		private IDomainDataSet DomainDataSet
		{
			// The current project is cast on every read, so the data set always belongs to the
			// project open at that moment.
			get
			{ return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
		}

		//**************************************************************
		private int ActiveScenarioID
		{
			get
			{ return DomainDataSet.ScenarioManager.ActiveScenarioID; }
		}

		//**************************************************************
		private ICollectionFieldListManager GetWaterQualityResultsCollectionData()
		{
			// Gets the QualityResultsCollection result field of the named engine on the scenario
			// result record. Its value for the active scenario is then cast to a collection field
			// list manager.
			IField collectionField = DomainDataSet.FieldManager.ResultField("QualityResultsCollection", "IxsalioProductEngine",
				"HmiScenarioResultRecord");
			ICollectionFieldListManager scenarioCollectionRecord = (ICollectionFieldListManager)collectionField.GetValue(ActiveScenarioID);
			return scenarioCollectionRecord;

		}

		//**************************************************************
		public bool RunsWaterQualityProcess
		{
			get
			{
				// A missing, null or false flag yields false, so no pollutant entries are added.
				return ReadBoolField("SwmmCalcSummary_RunsQuality");
			}
		}

		//**************************************************************
		public bool RunsRainfallRunoffProcess
		{
			get
			{
				return ReadBoolField("SwmmCalcSummary_RunsRainfallRunoff");
			}
		}
		#endregion

		#region Nested Classes

		/// <summary>
		/// Common shape of the list box entries: a display label, the editor model to show, and a
		/// method that points that model at the entry's data.
		/// </summary>
		public abstract class SummaryListBoxEntry
		{
			public abstract IElementEditorModel ElementEditorModel { get; }
			public abstract string DisplayLabel { get; }
			public abstract void UpdateEditorModel();

			public override string ToString()
			{
				// ToString returns the label, so a list box that displays items by ToString shows
				// the localized text.
				return DisplayLabel;
			}
		}

		public class BasicSummaryDataListBoxEntry : SummaryListBoxEntry
		{
			public BasicSummaryDataListBoxEntry(SwmmExecutiveSummaryPropertyGridEditorModel editorModel, SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum execSummary)
			{
				// Holds the shared property grid model and the section this entry selects in it.
				_PropertyGridEditorModel = editorModel;
				_SummarySectionType = execSummary;
			}

			#region Properties

			public override string DisplayLabel
			{
				get
				{ return TextManager.Current.GetStringWithoutParameterLookup(_SummarySectionType.ToString()); }
			}

			public override void UpdateEditorModel()
			{
				// The section is chosen first and the model is reset after, so the reset applies
				// to the newly active section.
				_PropertyGridEditorModel.SetActiveSection(_SummarySectionType);
				_PropertyGridEditorModel.Reset();
			}

			public override IElementEditorModel ElementEditorModel
			{
				get
				{ return _PropertyGridEditorModel; }
			}

			#endregion

			#region Fields

			private SwmmExecutiveSummaryPropertyGridEditorModel _PropertyGridEditorModel;
			private SwmmExecutiveSummaryPropertyGridEditorModel.ExecutiveSummarySectionsEnum _SummarySectionType;

			#endregion
		}

		public class PollutantSummaryDataListBoxEntry : SummaryListBoxEntry
		{
			public PollutantSummaryDataListBoxEntry(string pollutantLabel, int pollutantIndex, IElementEditorModel wqEditorModel)
			{
				// The index is the pollutant's position in the pollutant manager, reused as the
				// row position in the water quality editor model.
				_QualityEditorModel = wqEditorModel;
				_PollutantIndex = pollutantIndex;
				_PollutantLabel = pollutantLabel;
			}

			#region Properties

			public override string DisplayLabel
			{
				get
				{ return string.Format("{0} - {1}", TextManager.Current.GetStringWithoutParameterLookup("SwmmExecSummary_Pollutant"), _PollutantLabel); }
			}

			public override void UpdateEditorModel()
			{ 
				// Setting Position selects this pollutant's results in the one water quality
				// editor model that all pollutant entries share.
				_QualityEditorModel.Position = _PollutantIndex; 
			}

			public override IElementEditorModel ElementEditorModel
			{
				get
				{ return _QualityEditorModel; }
			}

			#endregion

			#region Fields

			private IElementEditorModel _QualityEditorModel;
			private int _PollutantIndex;
			private string _PollutantLabel;

			#endregion
		}
		#endregion
		#region Fields

		//list box 1
		private IList<SummaryListBoxEntry> _ListBoxEntries;

		//basic run information
		private SwmmExecutiveSummaryPropertyGridEditorModel _SwmmExecSummaryEditorModel;

		//Pollutant Summaries
		private SwmmQualityCollectionEditorModel _SwmmWQEditorModel;

		//Node/Link/Pump/Storage/Catchment EditorModels
		private SwmmNodeSummaryTableEditorModel _NodeSummaryTableEditorModel;
		private SwmmLinkSummaryTableEditorModel _LinkSummaryTableEditorModel;
		private SwmmCatchmentSummaryTableEditorModel _CatchmentSummaryTableEditorModel;
		private SwmmPumpSummaryTableEditorModel _PumpSummaryTableEditorModel;
		private SwmmStorageNodeSummaryTableEditorModel _StorageSummaryTableEditorModel;

		/// <summary>
		/// Set once in the constructor; read by ReportFilePath, ReportFileExists and
		/// GetReportEntries.
		/// </summary>
		private string _ReportFilePath;

		#endregion
	}
}
