/*
 * Editable IDF table model for the active storm event group. It lazily creates the table editor
 * model, a read-only null-table model and the add-durations and add-return-periods form models;
 * Reset disposes all of them. Its collection manager is built and loaded from the data set for the
 * active group id. Commit commits the table and marks the project dirty. Bulk adds validate each
 * entry, skip invalid ones and report progress. NewReportModel combines a generator for the group
 * with library status and graph sections.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.Globalization;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class IDFTableUserControlModel : IDFStormEventUserControlModelBase
	{
		#region Private Member Variables
		/// <summary>
		/// Built lazily by the IDFTableEditorModel property; disposed and cleared in Reset.
		/// </summary>
		IDFTableEditorModel m_tableModelIDF;
		AddDurationsEditorFormModel m_formModelAddDurations;
		AddReturnPeriodsEditorFormModel m_formModelAddReturnPeriods;
		/// <summary>
		/// Built lazily by NullIDFTableEditorModel with the read-only flag; disposed and cleared in
		/// Reset.
		/// </summary>
		IDFTableEditorModel m_tableModelNullIDF;
		#endregion

		#region Constructors
		public IDFTableUserControlModel(IApplicationModel aapplicationModel, IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel)
			: base("IDFTableUserControlModel", aapplicationModel, messageHandler, formModel)
		{
		}
		#endregion

		#region Public Member Functions
		public void MakeDirty()
		{
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
		}

		public override void Dispose()
		{
			// Reset disposes every lazily created model before the base dispose runs.
			Reset();
			base.Dispose();
		}

		/// <summary>
		/// The order matters. Committing first saves pending edits under the old group before Reset
		/// disposes the models, and Refresh must run before anything reads ActiveStormEventGroupID.
		/// After Reset, the property builds a new editor model for the new id, and that model then
		/// receives a second, freshly loaded collection manager.
		/// </summary>
		public override void FullRefresh(int id, bool allowCommit)
		{
			if (allowCommit)
			{
				Commit();
			}

			Reset();

			Refresh(id);

			IDFTableEditorModel.ResetEditorModel(NewIDFCollectionFieldListManager());
		}

		/// <summary>
		/// Each model is disposed only if it was created, then nulled so the next property read
		/// creates a fresh one. A second call finds nothing to dispose.
		/// </summary>
		public override void Reset()
		{
			if (m_tableModelIDF != null)
				m_tableModelIDF.Dispose();

			m_tableModelIDF = null;

			if (m_formModelAddDurations != null)
				m_formModelAddDurations.Dispose();

			m_formModelAddDurations = null;

			if (m_formModelAddReturnPeriods != null)
				m_formModelAddReturnPeriods.Dispose();

			m_formModelAddReturnPeriods = null;

			if (m_tableModelNullIDF != null)
				m_tableModelNullIDF.Dispose();

			m_tableModelNullIDF = null;
		}

		public override void Commit()
		{			
			// Reading the property can create a new editor model if Reset just cleared it.
			IDFTableEditorModel.Commit();

			((ProjectBase)(this.DomainApplicationModel.ProjectManager.CurrentProject)).MakeDirty();
		}

		/// <summary>
		/// Only the first two tables are used, and missing ones become null. The report holds the
		/// generator's own sections, then a library status table, then a scaled 500 by 375 XY line
		/// graph. graph must implement IGraphModel or the cast throws.
		/// </summary>
		public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables)
		{

			IReportEditorModelEx reportEditorModel = new GenericIDFStormEventReportEditorModel(ActiveStormEventGroupID, (int)SupportElementType.StormEventGroup,
				StormEventGroupManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, IDFTableEditorModel.ActiveIDFCollection, null,
                tables.Length > 0 ? tables[0] : null, tables.Length > 1 ? tables[1] : null);
			
			IReportGenerator reportModel = reportEditorModel.NewReportGenerator(ActiveStormEventGroupID);

			ITableEditorModel statusSynchronizationDetailTableModel = this.IDFStormEventsEditorFormModel.StormEventGroupEditorModel.SynchronizationDetails;

			IReportSection librarySynchronizationSection = new XtraReportCollectionSection("LibraryStatusSection", TextManager.Current["LibraryStatusSection"], reportModel, statusSynchronizationDetailTableModel);
			((ITableReportSection)librarySynchronizationSection).DisplayGroupHeader = true;
			((ITableReportSection)librarySynchronizationSection).UseColumnWidthInCharacters = true;
			reportModel.ReportSections.Add(librarySynchronizationSection);

			IGraphReportSection graphReportSection = new XtraReportGraphSection(Name, reportModel.Label, reportModel, ChartType.XYLine, (IGraphModel)graph, false);

			graphReportSection.GraphWidth = 500;
			graphReportSection.GraphHeight = 375;
			graphReportSection.Scale = true;
			reportModel.ReportSections.Add(graphReportSection);

			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
			reportGenerators.Add(reportModel);

			return new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
		}

		public override bool HasResults()
		{
			// Results exist only when an active collection is present and has at least one column.
			return IDFTableEditorModel.ActiveIDFCollection != null && IDFTableEditorModel.ActiveIDFCollection.Columns().Count > 0;
		}

		public override void ForceReload()
		{
			// Reloads the current group without committing first.
			FullRefresh(ActiveStormEventGroupID, false);
		}

		/// <summary>
		/// Durations in the add form are held in minutes. Each one is converted into the Time
		/// formatter's display unit so it can be validated, and an empty validation string means
		/// valid; for example, 60 minutes with an hours display unit validates "1". Invalid entries
		/// are skipped but still advance progress.
		/// </summary>
		public void AddDurations(IProgressIndicator progressIndicator)
		{
			IIDFCollectionFieldListManager idfCollection = IDFTableEditorModel.ActiveIDFCollection;
			DurationElementManager durations = AddDurationsFormModel.AddMultipleDurationsTableModel.Durations;
			try
			{
				NumericFormatter numericFormatter =
					DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager[
					NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];

				progressIndicator.AddTask(TextManager.Current["AddingDurations"]);
				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(durations.Count);
				// Stays set for the whole loop. The finally block clears it and commits the
				// collection even if adding throws.
				idfCollection.AddingRange = true;
				for (int i = 0; i < durations.Count; i++)
				{
					DurationElement durElement = (DurationElement)durations.Elements()[i];
					double value = numericFormatter.DisplayUnit.ConvertFrom(durElement.Duration, Unit.Minutes);

					if (idfCollection.HandleDurationValidation(value.ToString(), false) == string.Empty)
					{
						double doubleVal = numericFormatter.DoubleFromDoubleUnit(durElement.Duration, Unit.Minutes);
						IDFTableEditorModel.AddDuration(doubleVal);
					}
					progressIndicator.IncrementStep();
				}
				progressIndicator.EndTask();
				progressIndicator.Done();
			}

			finally
			{
				idfCollection.AddingRange = false;
				idfCollection.Commit();
			}
		}

		/// <summary>
		/// Return periods are validated and added as invariant-culture text, so 2.5 becomes "2.5"
		/// whatever the user's decimal separator. Entries that fail validation are skipped.
		/// </summary>
		public void AddRangeReturnPeriods(IProgressIndicator progressIndicator)
		{
			IIDFCollectionFieldListManager idfCollection = IDFTableEditorModel.ActiveIDFCollection;
			ReturnPeriodElementManager returnPeriods = AddReturnPeriodsFormModel.AddMultipleReturnPeriodsTableEditorModel.ReturnPeriods;

			// Held true during the loop and cleared in finally, even on failure.
			idfCollection.IsLoading = true;
			
			try
			{
				progressIndicator.AddTask(TextManager.Current["AddingReturnPeriods"]);
				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(returnPeriods.Count);
				for (int i = 0; i < returnPeriods.Count; i++)
				{
					ReturnPeriodElement returnPerElement = (ReturnPeriodElement)returnPeriods.Elements()[i];

					if (idfCollection.HandleReturnPeriodValidation(returnPerElement.ReturnPeriod.ToString(CultureInfo.InvariantCulture), false) == string.Empty)
					{
							AddReturnPeriod(returnPerElement.ReturnPeriod.ToString(CultureInfo.InvariantCulture));
					}
					progressIndicator.IncrementStep();
				}
				progressIndicator.EndTask();
				progressIndicator.Done();
			}
			finally
			{
				idfCollection.IsLoading = false;
			}

			//it is important to commit here so that updatevaluesonsync is called
			Commit();
		}

		public void AddReturnPeriod(string returnPeriod)
		{
			// Each added return period gets a new Guid.
			IDFTableEditorModel.AddReturnEvent(returnPeriod, System.Guid.NewGuid());
		}

		#endregion

		#region Public Properties

		public IDFTableEditorModel IDFTableEditorModel
		{
			get
			{
				// Created on first read through the overridable factory, so subclasses choose the
				// collection and flag.
				if (m_tableModelIDF == null)
				{
					m_tableModelIDF = NewIDFTableEditorModel();
				}

				return m_tableModelIDF;
			}
		}

		public IDFTableEditorModel NullIDFTableEditorModel
		{
			get
			{
				if (m_tableModelNullIDF == null)
				{
					m_tableModelNullIDF = NewNullIDFTableEditorModel();
				}

				return m_tableModelNullIDF;
			}
		}

		public AddDurationsEditorFormModel AddDurationsFormModel
		{
			get
			{
				if (m_formModelAddDurations == null)
				{
					m_formModelAddDurations = new AddDurationsEditorFormModel(DomainApplicationModel);
				}

				return m_formModelAddDurations;
			}
		}

		public AddReturnPeriodsEditorFormModel AddReturnPeriodsFormModel
		{
			get
			{
				if (m_formModelAddReturnPeriods == null)
				{
					m_formModelAddReturnPeriods = new AddReturnPeriodsEditorFormModel(DomainApplicationModel);
				}

				return m_formModelAddReturnPeriods;
			}
		}
		#endregion

		#region Private Member Functions

		/// <summary>
		/// Builds and loads a new manager for the active group id. For a positive id, the group's
		/// StormEventsCollection value is read before Load and written back after it.
		/// </summary>
		protected virtual ICollectionFieldListManager NewIDFCollectionFieldListManager()
		{
			var singleton = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable,
				 "IDFTable", 
                 DomainDataSet,
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				ActiveStormEventGroupID, MessageHandler,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);

			ISupportElementManager stormEventManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			var m_fieldStormEventsList = stormEventManager.SupportElementField("StormEventsCollection");
			ICollectionFieldListManager collection = (ICollectionFieldListManager)m_fieldStormEventsList.GetValue(ActiveStormEventGroupID);

			// Loads data for the group id recorded by Refresh, so Refresh must run before the
			// first call.
			singleton.Load(ActiveStormEventGroupID);

			if (ActiveStormEventGroupID > 0)
			{
				((IEditField)m_fieldStormEventsList).SetValue(ActiveStormEventGroupID, collection);
			}

			return singleton;
		}

		protected virtual IDFTableEditorModel NewIDFTableEditorModel()
		{
            return new IDFTableEditorModel(NewIDFCollectionFieldListManager(), 
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                false);
		}

		protected virtual IDFTableEditorModel NewNullIDFTableEditorModel()
		{
			// Built like NewIDFCollectionFieldListManager but without calling Load, and wrapped
			// with the read-only flag set to true.
			var idfCollectionFieldList = new IDFCollectionFieldListManager(IDFStormEventTreeNodeType.IdfTable,
				"IDFTable", 
                DomainDataSet,
				DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
				ActiveStormEventGroupID, MessageHandler,
                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);

			ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			var stormEventListField = supportElementManager.SupportElementField("StormEventsCollection");
			ICollectionFieldListManager  collectionFieldListManager = (ICollectionFieldListManager)stormEventListField.GetValue(ActiveStormEventGroupID);

			return new IDFTableEditorModel(idfCollectionFieldList, 
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, 
                true);
		}

		#endregion
	}
}
