/*
 * User-control model for editing depth storm events of the active storm event group. It lazily
 * resolves the group's StormEventsCollection field, then the collection value for the active group
 * id, then a collection editor model built on both. Commit and ForceCommit write the collection
 * back through an undoable action. Reset and FullRefresh dispose the editor so the next access
 * rebuilds it. The remaining methods open library pickers for storm events or dimensionless
 * curves, validate imported curves, run the IDF-to-rainfall-curve calculator, and create report,
 * graph and sub-form models.
 */
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;

namespace Syrofen.StormSewer.Application.StormEvents
{
	public class DepthStormEventUserControlModel : IDFStormEventUserControlModelBase
	{
		/// <summary>
		/// Cached field descriptor for StormEventsCollection on storm event groups, looked up once.
		/// </summary>
		private IEditField m_fieldStormEventsCollection;
		/// <summary>
		/// Cached collection for the active group. Null means the next read fetches it from the
		/// field. FullRefresh and BuildRNFFromIDF replace it directly instead.
		/// </summary>
		private ICollectionFieldListManager m_stormEvents;
		/// <summary>
		/// Lazily built editor over m_stormEvents. Disposed and cleared by Reset and FullRefresh.
		/// </summary>
		private DepthStormEventsCollectionEditorModel m_editorModelDepthStormEvents;


		public DepthStormEventUserControlModel(IApplicationModel aapplicationModel, Syrofen.Support.User.IMessageHandler messageHandler, IDFStormEventsEditorFormModel formModel) : base("DepthStormEventUserControlModel", aapplicationModel, messageHandler, formModel) {}

		#region IStormEventUserControlModel Members
		public override void ForceReload()
		{
			// A reload is just a reset. Both caches are dropped and rebuilt from the stored field
			// value on next use.
			Reset();
		}

		/// <summary>
		/// Casts the current project to ProjectBase and marks it dirty.
		/// </summary>
		public void MakeDirty()
		{
			((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
		}


		public override bool HasResults() {
			// Reading the property builds the editor model if needed.
			return DepthStormEventsEditorModel.Count > 0;
		}

		public override IReportModel NewReportModel(object graph, params ITableEditorModel[] tables) {
			// Returns null when the first table has no rows. Only tables[0] is used, and it must
			// be a CollectionElementTableEditorModelBase. The graph argument must be an
			// IGraphModel.
			if (tables[0].Count == 0) {
				return null;
			}

			IReportEditorModelEx reportEditorModel = new SingleStormEventReportEditorModel(ActiveStormEventGroupID, (int)SupportElementType.StormEventGroup, StormEventGroupManager, CurrentNumericPresentationManager, new SupportElementEventChannel(), DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, (CollectionElementTableEditorModelBase) tables[0], (IGraphModel)graph, "StormEventDepths");
			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
			reportGenerators.Add(reportEditorModel.NewReportGenerator(ActiveStormEventGroupID));
			IReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
			return reportModel;
		}

		public override void Commit()
		{
			// The undoable action is recorded only when the editor reports that it committed more
			// than zero changes, so an unchanged collection adds no undo step.
			if (DepthStormEventsEditorModel.Commit() > 0) {
				UndoableSupportFieldModifiedAction action = new UndoableSupportFieldModifiedAction((int)SupportElementType.StormEventGroup, ActiveStormEventGroupID, StormEventsCollectionField, StormEventsCollection, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
				action.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
			}
		}

		public void ForceCommit()
		{
			// Records the undoable write without asking the editor whether anything changed.
			UndoableSupportFieldModifiedAction action = new UndoableSupportFieldModifiedAction((int)SupportElementType.StormEventGroup, ActiveStormEventGroupID, StormEventsCollectionField, StormEventsCollection, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);
			action.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
		}

		public override void Reset()
		{
			// Both caches are dropped so the next access rereads the collection from the stored
			// field value.
			if (m_editorModelDepthStormEvents != null)
			{
				m_editorModelDepthStormEvents.Dispose();
			}
			m_editorModelDepthStormEvents = null;
			m_stormEvents = null;
		}

		/// <summary>
		/// The id parameter is not used; the active group id is read on the next rebuild.
		/// </summary>
		public override void FullRefresh(int id, bool allowCommit)
		{
			if (allowCommit)
			{
				// Commit runs first so edits reach the collection before the editor is discarded.
				DepthStormEventsEditorModel.Commit();
			}
			if (m_editorModelDepthStormEvents != null)
			{
				// The editor's current list is kept as the cached collection. The rebuilt editor
				// then wraps this same list instead of rereading the field. If no editor existed,
				// the cache is left as it was.
				m_stormEvents = DepthStormEventsEditorModel.CollectionFieldListManager;
				m_editorModelDepthStormEvents.Dispose();
			}
			m_editorModelDepthStormEvents = null;
		}

		public StormEventDepthCurveTimeSettingsElementEditorFormModel NewStormEventDepthCurveTimeSettingsElementEditorFormModel(string title, bool readOnly)
		{
			return new StormEventDepthCurveTimeSettingsElementEditorFormModel("StormEventDepthCurveTimeSettings", title, DomainApplicationModel, readOnly);
		}

		public IGraphModel NewGraphModel()
		{
			return DepthStormEventsEditorModel.GraphModel();
		}

		/// <summary>
		/// Opens the library picker on storm events. A selection is returned only if its
		/// StormEventDataType equals the requested type. Otherwise an info message is shown and
		/// null is returned, as it is on cancel.
		/// </summary>
		public IEngineeringReference SelectToCreateFromStormEvent(StormEventDataType stormEventType)
		{
			StormSewerEngineeringLibraryEditorFormModel engineeringLibraryFormModel = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, "StormEvent", new Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Data }, false);
			StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(engineeringLibraryFormModel);

			IEngineeringReference engineeringReference = null;
			if (FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK && stormSewerEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
			{
				engineeringReference = (IEngineeringReference) stormSewerEngineeringLibrariesForm.SelectedEngineeringElement;
			}

			stormSewerEngineeringLibrariesForm.Dispose();

			if (engineeringReference != null)
			{
				IField typeField = engineeringReference.EngineeringReferenceField("StormEventDataType");
				if ((StormEventDataType)(typeField.GetValue(engineeringReference.Id)) != stormEventType)
				{
					MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, TextManager.Current["ImportFromStormEvent_InvalidTypeMsg"], TextManager.Current["ImportFromStormEvent_InvalidTypeTitle"]);
					engineeringReference = null;
				}
			}

			return engineeringReference;
		}

		/// <summary>
		/// Same picker flow on the dimensionless rainfall curve library, but with no type check.
		/// The caller is expected to use ValidateDimensionlessRainfallCurve.
		/// </summary>
		public IEngineeringReference SelectToCreateFromDictionary()
		{
			StormSewerEngineeringLibraryEditorFormModel engineeringLibraryFormModel = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, "DimensionlessRainfallCurve", new Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Data }, false);
			StormSewerEngineeringLibrariesForm stormSewerEngineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(engineeringLibraryFormModel);

			IEngineeringReference engineeringReference = null;
			if (FormLibrary.ShowDialog(stormSewerEngineeringLibrariesForm, DomainApplicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK && stormSewerEngineeringLibrariesForm.SelectedEngineeringElement is IEngineeringReference)
			{
				engineeringReference = (IEngineeringReference) stormSewerEngineeringLibrariesForm.SelectedEngineeringElement;
			}

			stormSewerEngineeringLibrariesForm.Dispose();

			return engineeringReference;
		}

		public bool ValidateDimensionlessRainfallCurve(IEngineeringReference reference, out string message)
		{
			// A reference from any other library is rejected before its fields are read.
			if (reference.EngineeringLibrary.EngineeringLibraryTypeName != "DimensionlessRainfallCurve")
			{
				message = TextManager.Current["ImportDimCurve_InvalidReference"];
				return false;
			}

			IField dimensionlessListField = reference.EngineeringReferenceField("DimensionlessDepthsList");
			ICollectionFieldListManager dimensionlessList = (ICollectionFieldListManager)dimensionlessListField.GetValue(reference.Id);
			IUnitizedField dimensionlessDepthField = dimensionlessList.Field("DimensionlessDepth") as IUnitizedField;
			dimensionlessDepthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
			// Depths must not decrease; equal neighbours pass. Example: depths 0, 0.3, 0.2 fail at
			// i = 2, and the message reports row 3 because rows are numbered from 1.
			for (int i = 1; i < dimensionlessList.Count; i++)
			{
				if (dimensionlessDepthField.GetDoubleValue(i) < dimensionlessDepthField.GetDoubleValue(i-1))
				{
					message = TextManager.Current["ImportDimCurve_NonIncrementingDepth", (i + 1).ToString()];
					return false;
				}
			}

			message = null;
			return true;
		}

		public GeneratedDepthStormEventFormModel NewGeneratedDepthStormEventFormModel(bool isReadOnly, bool regenerating, IEngineeringReference reference)
		{
			return new GeneratedDepthStormEventFormModel(DomainApplicationModel, isReadOnly, regenerating, false, reference);
		}

		public bool IsGenerated(int index)
		{
			// The stored value is cast to bool, so it must be a non-null boolean for the given row
			// index.
			IField wasConstructedField = StormEventsCollection.Field("StormEvent_WasConstructed");
			return (bool) wasConstructedField.GetValue(index);
		}

		public BuildRNFFromIDFElementEditorFormModel NewBuildRNFFromIDFElementEditorFormModel()
		{
			return new BuildRNFFromIDFElementEditorFormModel(DomainApplicationModel);
		}

		public void BuildRNFFromIDF(BuildRNFFromIDFElement element)
		{
			BuildRNFFromIDFCalculator calculator = new BuildRNFFromIDFCalculator((DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);

			// The calculated collection replaces the cached one. The editor is reset onto it, and
			// Commit then records it undoably if the editor reports changes.
			m_stormEvents = calculator.Calculate(element, ActiveStormEventGroupID);
			DepthStormEventsEditorModel.ResetEditorModel(m_stormEvents);
			Commit();
		}

		public bool SupportsSnowCatchFactor
		{
			// True unless the application's product id equals the one enum value compared here.
			get { return DomainApplicationModel.Description.HmiProduct != (int)HmiProductBeta.StormCAD; }
		}

		#endregion

		#region Properties
		public DepthStormEventsCollectionEditorModel DepthStormEventsEditorModel
		{
			get
			{
				if (m_editorModelDepthStormEvents == null)
				{
					m_editorModelDepthStormEvents = new DepthStormEventsCollectionEditorModel(StormEventsCollection, StormEventsCollectionField.Name, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, StormEventsCollectionField, ActiveStormEventGroupID, (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, new CollectionEventArgs(DomainApplicationModel));
					// When ResetStormEventTypes reports a change, the collection is written
					// straight back to the field. That write goes through no undo action.
					if (m_editorModelDepthStormEvents.ResetStormEventTypes())
					{
						StormEventsCollectionField.SetValue(ActiveStormEventGroupID, StormEventsCollection);
					}
				}
				return m_editorModelDepthStormEvents;
			}
		}

		private IEditField StormEventsCollectionField
		{
			get
			{
				if (m_fieldStormEventsCollection == null)
				{
					m_fieldStormEventsCollection = DomainDataSet.FieldManager.SupportElementField("StormEventsCollection", (int)SupportElementType.StormEventGroup) as IEditField;
				}
				return m_fieldStormEventsCollection;
			}
		}

		private ICollectionFieldListManager StormEventsCollection
		{
			get
			{
				if (m_stormEvents == null)
				{
					// Fetched for ActiveStormEventGroupID at the time of the read. A later change
					// of active group needs Reset or FullRefresh to take effect.
					m_stormEvents = StormEventsCollectionField.GetValue(ActiveStormEventGroupID) as ICollectionFieldListManager;
				}
				return m_stormEvents;
			}
		}
		#endregion
	}
}
