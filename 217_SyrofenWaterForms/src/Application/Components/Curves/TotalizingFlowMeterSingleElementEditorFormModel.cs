/*
 * Edits one totalizing flow meter element and computes its flow totals. Begin snapshots the label,
 * start and stop time indexes and element ids so Cancel can put them back, and Ok writes the list
 * view's committed ids to the element held by the editor model. The editor, list view, calculator
 * table, element detail table, details manager and multiple select are each built on first access
 * and cached. LoadIds and EndSelection discard cached models that depend on the ids, so the next
 * access rebuilds them from the new selection. ProcessElementIds runs two processors over the ids
 * to fill both tables, and Compute recomputes them for the current time window.
 */
namespace Syrofen.Water.Forms.Application.Components.Curves
{
	using System;
	using System.Collections.Generic;
	using Support;
	using Framework.Application;
	using Framework.Support;
	using Framework.Adapting;
	using Framework.Windows.Forms;
	using Framework.Windows.Forms.Application;
	using Framework.Windows.Forms.Support;
	using Framework.Windows.Forms.XtraReports.Support;

	using Syrofen.Support.Support;
	using Domain;
	using Mapping.Application;
	using Mapping.Support;
	using Water.Forms.EditorModel.Components.Curves;
	using Syrofen.Drawing.Control.Application;
	using Support.Components.Curves;
	using Framework.Windows.Forms.Reporting;
	using Framework.Windows.Forms.Forms;
	using Framework.Manager;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Domain;
	using Syrofen.Support.User;
	using Syrofen.Water.Forms.Support.Components.Curves;

	/// <summary>
	/// The constructor only stores its arguments, so nothing reads the current project until Begin
	/// or one of the lazy getters runs.
	/// </summary>
	public class TotalizingFlowMeterSingleElementEditorFormModel : SyrofenFormModel
	{
		private IMultipleSelectEx m_multipleSelect;
		private TotalizingFlowMeterElement m_elementTFM;
		private TotalizingFlowMeterSingleElementEditorModel m_editorModelTFM;
		private TotalizingFlowMeterSelectedElementsListViewEditorModel m_listViewEditorModelSelectedElements;
		private IFeatureManager m_featureManager;
		/// <summary>
		/// Snapshot filled by Begin and read by Cancel, so Begin must run before Cancel.
		/// </summary>
		private TotalizingFlowMeterElement m_mementoTFM;
		private TotalizingFlowMeterCalculatorTableEditorModel m_tableModelTFMCalculator;
		private MeasureStringDelegate m_measureStringDelegate;
		private bool m_boolAllowSave;
		private bool m_boolIsSaved;
		private TotalizingFlowMeterElementDetailTableEditorModel m_tableModelTFMElement;
		private TotalizingFlowMeterElementDetailsManager m_managerTFMDetails;

		/// <summary>
		/// Passed with every notification this form sends through the application event channel.
		/// </summary>
		private object ApplicationLockContext { get; set; }

		public TotalizingFlowMeterSingleElementEditorFormModel( bool allowSave, TotalizingFlowMeterElement tfmElement, IApplicationModel aapplicationModel, IFeatureManager featureManager,
			object applicationLockContext)
			: base("TotalizingFlowMeterSingleElementEditorFormModel", aapplicationModel)
		{
			m_boolAllowSave = allowSave;
			m_elementTFM = tfmElement;
			m_featureManager = featureManager;

			ApplicationLockContext = applicationLockContext;
		}

		#region Overridden Methods

		public override void Begin()
		{
			// The snapshot is a separate element that gets the domain data set through a delegate;
			// only four values are copied into it, so Cancel restores only those.
			m_mementoTFM = new TotalizingFlowMeterElement(new GetDomainDataSetDelegate(GetDomainDataSet));
			m_mementoTFM.Label = TotalizingFlowMeter.Label;
			m_mementoTFM.StartTimeIndex = TotalizingFlowMeter.StartTimeIndex;
			m_mementoTFM.StopTimeIndex = TotalizingFlowMeter.StopTimeIndex;
			m_mementoTFM.LoadIds( TotalizingFlowMeter.ElementIds );
			// The snapshot is taken before base.Begin runs.
			base.Begin();
		}

		public override void Ok()
		{
			// CommitChanges returns the ids kept in the list view; they are loaded onto the
			// element before base.Ok runs.
			TotalizingFlowMeterEditorModel.TotalizingFlowMeter.LoadIds(SelectedElementsListViewEditorModel.CommitChanges());
			base.Ok(); 
		}

		public override void Cancel()
		{
			// Copies the four snapshot values back, undoing edits to the label, the time indexes
			// and the id list.
			TotalizingFlowMeter.Label = m_mementoTFM.Label;
			TotalizingFlowMeter.StartTimeIndex = m_mementoTFM.StartTimeIndex;
			TotalizingFlowMeter.StopTimeIndex = m_mementoTFM.StopTimeIndex;
			TotalizingFlowMeter.LoadIds( m_mementoTFM.ElementIds );
			base.Cancel ();
		}

		public override void End()
		{
			// Announces a selection change before base.End runs.
			NotifyApplicationChanged(ApplicationChangeType.SelectionChanged);

			base.End();
		}

		#endregion

		public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel()
		{
			// Picks the ids passed as ignored selectable ids for the pick assist: three product
			// values get a list of four ids, every other product gets a list of thirteen.
			HmIDCollection idsMultiPickIgnoreSelectableIds = null;

			switch (((HmiProductBeta)DomainApplicationModel.Description.HmiProduct))
			{
				case HmiProductBeta.H2OMap_Water_Community:
				case HmiProductBeta.H2OMap_Water_GIS:
				case HmiProductBeta.H2OMap_Water_Standalone:
					idsMultiPickIgnoreSelectableIds = new HmIDCollection(new Int32[] { 14, 13, 68, 72 });
					break;

				default:
					idsMultiPickIgnoreSelectableIds = new HmIDCollection(new Int32[] { 55, 
						54, 
						69, 
						60,
						62,
						64,
						65,
						66,
						61,
						68,
						56,
						52,
						72
					});
					break;
			}

			// ApplicationModel must be a GraphicalApplicationModel or the cast throws; reading
			// MultipleSelect creates the selection object if none is cached.
			return new MultiPickAssistWithQueriesFormModel(((GraphicalApplicationModel)(ApplicationModel)).FeatureManager, MultipleSelect, idsMultiPickIgnoreSelectableIds);
		}

		public void BeginSelection()
		{
			// SuspendTCLNotity here is paired with ResumeTCLNotity at the start of EndSelection.
			NotifyApplicationChanged(ApplicationChangeType.SelectionChanged);
			NotifyApplicationChanged(ApplicationChangeType.SuspendTCLNotity);

			((GraphicalApplicationModel)(ApplicationModel)).FeatureManager.DoMultipleSelect(MultipleSelect, false, String.Empty);
		}

		public void EndSelection(MultiSelectExSelectionEndedEventArgs e)
		{
			// Resumes the notifications suspended in BeginSelection before any ids are loaded.
			NotifyApplicationChanged(ApplicationChangeType.ResumeTCLNotity);

			HmIDCollection ids = new HmIDCollection();

			// Flattens the ids of every SelectionSetItem into one collection; if e.Ids is empty,
			// an empty collection is loaded and the element ends up with no ids.
			for (int i = 0; i < e.Ids.Count; i++)
			{
				SelectionSetItem item = e.Ids[i];
				ids.AddRange(item.Ids);
			}

			// LoadIds also drops the cached list view, so the Ok call below rebuilds it from these
			// ids before committing.
			LoadIds(ids);

			// Reload calculator in case the available elements are different.
			if (m_tableModelTFMCalculator != null)
			{
				// The calculator table is disposed and cleared so the next
				// TotalizingFlowMeterTable access builds it again.
				m_tableModelTFMCalculator.Dispose();
			}
			m_tableModelTFMCalculator = null;

			// Ok reads SelectedElementsListViewEditorModel, which was dropped by LoadIds, so a new
			// list view is built from the new ids, verified, and its ids are committed back to the
			// element.
			Ok();

			// Clearing the cached selection makes the next MultipleSelect access build a new one
			// seeded with the ids selected now.
			m_multipleSelect = null;
			NotifyApplicationChanged(ApplicationChangeType.WaterChange);
		}

		/// <summary>
		/// Each model is disposed only if it was built and is then set to null, so calling Dispose
		/// twice does not dispose them again.
		/// </summary>
		public override void Dispose()
		{
			if (m_editorModelTFM != null)
			{
				m_editorModelTFM.Dispose();
			}
			m_editorModelTFM = null;

			if (m_listViewEditorModelSelectedElements != null)
			{
				m_listViewEditorModelSelectedElements.Dispose();
			}
			m_listViewEditorModelSelectedElements = null;

			if (m_tableModelTFMElement != null)
			{
				m_tableModelTFMElement.Dispose();
			}
			m_tableModelTFMElement = null;

			base.Dispose();
		}

		public void LoadIds( Syrofen.Support.Support.HmIDCollection ids )
		{
			// Sets the ids on the element first; the list view is then dropped because it was
			// built from the old ids.
			TotalizingFlowMeter.LoadIds( ids );

			if (m_listViewEditorModelSelectedElements != null)
			{
				m_listViewEditorModelSelectedElements.Dispose();
			}
			m_listViewEditorModelSelectedElements = null;
		}

		public bool IsSaved
		{
			get { return m_boolIsSaved; }
			set { m_boolIsSaved = value; }
		}

		public bool AddToManager
		{
			get;
			set;
		}

		public MeasureStringDelegate MeasureStringDelegate
		{
			get { return m_measureStringDelegate; }
			set { m_measureStringDelegate = value; }
		}

		public object OwnerWindow
		{
			get { return ApplicationModel.UserInterface.OwnerWindow; }
		}

		public IFeatureManager FeatureManager
		{
			get { return m_featureManager; }
		}

		/// <summary>
		/// Built once from the element, the current project's numeric presentation manager and its
		/// scenario manager; the report form model receives this same instance.
		/// </summary>
		public TotalizingFlowMeterSingleElementEditorModel TotalizingFlowMeterEditorModel
		{
			get
			{
				if (m_editorModelTFM == null)
				{
					m_editorModelTFM = new TotalizingFlowMeterSingleElementEditorModel(TotalizingFlowMeter, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ((IDomainProject) DomainApplicationModel.ProjectManager.CurrentProject).ScenarioManager );
				}

				return m_editorModelTFM;
			}
		}

		public TotalizingFlowMeterSelectedElementsListViewEditorModel SelectedElementsListViewEditorModel
		{
			get
			{
				if (m_listViewEditorModelSelectedElements == null)
				{
					// Calls VerifyElementIds on the element before the list view is built from it
					// and its selected elements manager.
					TotalizingFlowMeter.VerifyElementIds();
					m_listViewEditorModelSelectedElements = new TotalizingFlowMeterSelectedElementsListViewEditorModel(TotalizingFlowMeter, TotalizingFlowMeter.TotalizingFlowMeterSelectedElementsManager,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
				}

				return m_listViewEditorModelSelectedElements;
			}
		}

		public TotalizingFlowMeterElement TotalizingFlowMeter
		{
			get { return m_elementTFM; }
		}

		/// <summary>
		/// Built on first access and rebuilt after EndSelection clears it.
		/// </summary>
		public TotalizingFlowMeterCalculatorTableEditorModel TotalizingFlowMeterTable
		{
			get
			{
				if (m_tableModelTFMCalculator == null)
				{
					m_tableModelTFMCalculator = NewTotalizingFlowMeterCalculatorTableEditorModel();
				}

				return m_tableModelTFMCalculator;
			}
		}

		/// <summary>
		/// Built on first access around the shared details manager; unlike the calculator table it
		/// is not cleared by EndSelection.
		/// </summary>
		public TotalizingFlowMeterElementDetailTableEditorModel TotalizingFlowMeterElementTable
		{
			get
			{
				if (m_tableModelTFMElement == null)
				{
					m_tableModelTFMElement = NewTotalizingFlowMeterElementDetailTableEditorModel();
				}

				return m_tableModelTFMElement;
			}
		}

		public bool AllowSave
		{
			get { return m_boolAllowSave; }
		}

		/// <summary>
		/// Created on demand; EndSelection sets it to null so each selection gets a fresh object.
		/// </summary>
		public IMultipleSelectEx MultipleSelect
		{
			get 
			{ 
				if (m_multipleSelect == null)
				{
					m_multipleSelect = NewMultipleSelect();
				}
				return m_multipleSelect; 
			}
		}

		//STRINGS
		internal const String SK_Report_Title_Id = "TotalizingFlowMeter_ReportTitle";

		/// <summary>
		/// Virtual so a subclass can supply its own processor; it receives the domain data set, the
		/// element's ids, the progress indicator and the active scenario id.
		/// </summary>
		protected virtual TotalizingFlowMeterProcessor NewTotalizingFlowMeterProcessor(IProgressIndicator aprogressIndicator)
		{
			return new TotalizingFlowMeterProcessor(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, TotalizingFlowMeter.ElementIds,
				aprogressIndicator, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// Reads the active scenario id through the data set's scenario manager.
		/// </summary>
		protected virtual TotalizingFlowMeterDetailsProcessor NewTotalizingFlowMeterDetailsProcessor(IProgressIndicator aprogressIndicator)
		{
			return new TotalizingFlowMeterDetailsProcessor((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, TotalizingFlowMeter.ElementIds,
				aprogressIndicator, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		private void NotifyApplicationChanged(ApplicationChangeType applicationChangeType)
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(ApplicationLockContext, applicationChangeType);
		}

		private IDomainDataSet GetDomainDataSet()
		{
			return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
		}

		/// <summary>
		/// Clears the calculator table, then runs both processors over the element's ids; the
		/// details processor fills the shared details manager that the element detail table later
		/// reads.
		/// </summary>
		public void ProcessElementIds(IProgressIndicator progressIndicator)
		{
			TotalizingFlowMeterTable.Clear();

			TotalizingFlowMeterProcessor processor = NewTotalizingFlowMeterProcessor(progressIndicator);

			TotalizingFlowMeterDetailsProcessor detailsProcessor = NewTotalizingFlowMeterDetailsProcessor(progressIndicator);

			IHmIDToObjectDictionary processedElementCollection = processor.ProcessIds();
			detailsProcessor.ProcessIds(TFMDetailsManager);

			// When the processor returns null, the calculator table stays cleared and neither
			// table is computed, but progressIndicator.Done still runs.
			if (processedElementCollection != null)
			{
				IHmIDToObjectDictionaryEnumerator enumerator = processedElementCollection.GetEnumerator();

				// Refresh is turned off while calculators are added and the table is computed, and
				// RefreshTable is called once afterwards.
				TotalizingFlowMeterTable.Refresh = false;

				while (enumerator.MoveNext())
				{
					// Each value must be a TotalizingFlowMeterProcessedElement or the cast throws;
					// every element becomes one calculator holding its type id, its flows in CFS
					// and the processor's time in seconds.
					TotalizingFlowMeterProcessedElement item = (TotalizingFlowMeterProcessedElement)enumerator.Value;
					TotalizingFlowMeterTable.AddNewCalculator(item.ElementTypeId, item.FlowsInCFS, processor.TimeInSeconds);
				}

				// Computes between the element's start and stop time indexes, passing false as the
				// last argument where Compute passes true.
				TotalizingFlowMeterTable.Compute(TotalizingFlowMeter.StartTimeIndex, TotalizingFlowMeter.StopTimeIndex, progressIndicator, false);
				TotalizingFlowMeterTable.RefreshTable();

				//refresh element details table
				TotalizingFlowMeterElementTable.Refresh = false;

				TotalizingFlowMeterElementTable.Compute(TFMDetailsManager, TotalizingFlowMeter.StartTimeIndex, TotalizingFlowMeter.StopTimeIndex, progressIndicator, false);
				TotalizingFlowMeterElementTable.RefreshTable();
			}

			progressIndicator.Done();
		}

		/// <summary>
		/// Recomputes both tables for the element's current start and stop time indexes using the
		/// calculators and details already loaded, without running the processors again.
		/// </summary>
		public void Compute(IProgressIndicator progressIndicator)
		{
			TotalizingFlowMeterTable.Compute(TotalizingFlowMeter.StartTimeIndex, TotalizingFlowMeter.StopTimeIndex, progressIndicator, true);
			TotalizingFlowMeterElementTable.Compute(TFMDetailsManager, TotalizingFlowMeter.StartTimeIndex, TotalizingFlowMeter.StopTimeIndex, progressIndicator, true);
		}

		/// <summary>
		/// The report model gets this form's editor model and both table models, built here if not
		/// yet cached, along with a title looked up by SK_Report_Title_Id.
		/// </summary>
		public TotalizingFlowMeterSingleElementReportFormModel NewTotalizingFlowMeterReportFormModel()
		{
			return new TotalizingFlowMeterSingleElementReportFormModel(base.DomainApplicationModel,
				TextManager.Current[SK_Report_Title_Id], this.MeasureStringDelegate, this.TotalizingFlowMeterEditorModel,
				this.TotalizingFlowMeterTable, this.TotalizingFlowMeterElementTable);
		}

		private TotalizingFlowMeterCalculatorTableEditorModel NewTotalizingFlowMeterCalculatorTableEditorModel()
		{
			return new TotalizingFlowMeterCalculatorTableEditorModel(NewTotalizingFlowMeterCalculatorManager(),
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, TotalizingFlowMeter);
		}

		public TotalizingFlowMeterElementDetailTableEditorModel NewTotalizingFlowMeterElementDetailTableEditorModel()
		{
			return new TotalizingFlowMeterElementDetailTableEditorModel(TFMDetailsManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, TotalizingFlowMeter,
				(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
		}

		private TotalizingFlowMeterCalculatorManager NewTotalizingFlowMeterCalculatorManager()
		{
			return new TotalizingFlowMeterCalculatorManager(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
		}

		/// <summary>
		/// A single cached manager is shared by the details processor, the element detail table and
		/// its Compute calls.
		/// </summary>
		private TotalizingFlowMeterElementDetailsManager TFMDetailsManager
		{
			get
			{
				if (m_managerTFMDetails == null)
				{
					m_managerTFMDetails = NewTotalizingFlowMeterElementDetailsManager();
				}

				return m_managerTFMDetails;
			}
		}

		private TotalizingFlowMeterElementDetailsManager NewTotalizingFlowMeterElementDetailsManager()
		{
			return new TotalizingFlowMeterElementDetailsManager((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
		}

		/// <summary>
		/// Uses the same product switch and id lists as NewMultiPickAssistWithQueriesFormModel.
		/// </summary>
		private IMultipleSelectEx NewMultipleSelect()
		{
			HmIDCollection idsMultiPickIgnoreSelectableIds = null;

			switch (((HmiProductBeta)DomainApplicationModel.Description.HmiProduct))
			{
				case HmiProductBeta.H2OMap_Water_Community:
				case HmiProductBeta.H2OMap_Water_GIS:
				case HmiProductBeta.H2OMap_Water_Standalone:
					idsMultiPickIgnoreSelectableIds = new HmIDCollection(new Int32[] { 14, 13, 68, 72 });
					break;

				default:
					idsMultiPickIgnoreSelectableIds = new HmIDCollection(new Int32[] { 55, 
						54, 
						69, 
						60,
						62,
						64,
						65,
						66,
						61,
						68,
						56,
						52,
						72
					});
					break;
			}

			// Seeded with the ids now in the list view, so reading
			// SelectedElementsListViewEditorModel here may build the list view first.
			return new StandardMultiSelectEx((((GraphicalApplicationModel)(ApplicationModel)).ProjectManager.CurrentProject as IDomainProject).DomainDataSet,
				new HmIDCollection(SelectedElementsListViewEditorModel.SelectedElementIDs), idsMultiPickIgnoreSelectableIds);
		}
	}
}
