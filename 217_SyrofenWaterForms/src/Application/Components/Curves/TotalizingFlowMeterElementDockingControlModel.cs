/*
 * Backs a docking panel for totalizing flow meters. It owns a list-view editor model created on
 * first access, builds property-grid and single-meter editor form models, and runs the drawing
 * multi-select that picks the elements a meter covers. BeginSelection announces the start of a
 * selection and hands the multi-select object to the feature manager. EndSelection announces the
 * end and drops that object, so the next selection builds a fresh one. Both announcements and
 * every editor form model share one lock context object, created on first use. Which element types
 * may be picked depends on the product the application reports.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping.Application;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves {
	public class TotalizingFlowMeterElementDockingControlModel : SyrofenDockingUserControlModel {
		private IMultipleSelectEx m_multipleSelect;
		private TotalizingFlowMeterElementListViewEditorModel m_listViewEditorModelTotalizingFlowMeter;
		private IFeatureManager m_featureManager;
		private object _applicationLockContext;

		public TotalizingFlowMeterElementDockingControlModel(IDomainApplicationModel domainApplicationModel, IFeatureManager featureManager)
				: base("TotalizingFlowMeterElementDockingControlModel", domainApplicationModel) {
			m_featureManager = featureManager;
		}

		public void DisableOwnerWindow() {
			FormLibrary.DisableOwnerWindow(OwnerWindow);
		}

		public void EnableOwnerWindow() {
			FormLibrary.EnableOwnerWindow(OwnerWindow);
		}

		/// <summary>
		/// For the three listed products, the non-selectable types are the general valve, the
		/// general pump, pumps and variable speed pump batteries. For any other product the
		/// thirteen listed types are excluded. Pumps and variable speed pump batteries are excluded
		/// in both cases. NewMultipleSelect repeats the same switch.
		/// </summary>
		public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel() {

			HmIDCollection nonSelectableElementTypeIDs = null;
			switch ((HmiProductBeta)DomainApplicationModel.Description.HmiProduct) {
				case HmiProductBeta.Hammer:
				case HmiProductBeta.PICE:
				case HmiProductBeta.V57Integration:
					nonSelectableElementTypeIDs = new HmIDCollection(new int[]{
						(int)WaterDomainElementType.GeneralValve, (int)WaterDomainElementType.GeneralPump, (int)WaterDomainElementType.Pump, (int)WaterDomainElementType.VariableSpeedPumpBattery
					});
					break;
				default:
					nonSelectableElementTypeIDs = new HmIDCollection(new int[]{
						(int)WaterDomainElementType.Junction, (int)WaterDomainElementType.FireHydrant, (int)WaterDomainElementType.Pipe,
						(int)WaterDomainElementType.PRV, (int)WaterDomainElementType.PBV, (int)WaterDomainElementType.FCV,
						(int)WaterDomainElementType.TCV, (int)WaterDomainElementType.GPV, (int)WaterDomainElementType.PSV,
						(int)WaterDomainElementType.Pump, (int)WaterDomainElementType.Reservoir,
						(int)WaterDomainElementType.Tank, (int)WaterDomainElementType.VariableSpeedPumpBattery
					});
					break;
			}

			return new MultiPickAssistWithQueriesFormModel(FeatureManager, MultipleSelect, nonSelectableElementTypeIDs);
		}

		public void BeginSelection() {
			NotifyApplicationChanged(ApplicationChangeType.SelectingMultipleElementsBegan);
			// Reading MultipleSelect here creates the object if EndSelection has cleared it.
			FeatureManager.DoMultipleSelect(MultipleSelect, false, string.Empty);
		}

		public void EndSelection(MultiSelectExSelectionEndedEventArgs e) {
			NotifyApplicationChanged(ApplicationChangeType.SelectingMultipleElementsEnded);
			// Clearing the field makes the next MultipleSelect access build a new multi-select
			// through NewMultipleSelect.
			m_multipleSelect = null;
		}

		/// <summary>
		/// Asks the numerical engine that the active scenario names for the HmiScenarioResultRecord
		/// type whether result data exists for that scenario.
		/// </summary>
		public bool HasResults()
		{
			IDomainDataSet dataSet	= ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			int activeScenarioId	= dataSet.ScenarioManager.ActiveScenarioID;
			IScenario scenario		= dataSet.ScenarioManager.Element(activeScenarioId) as IScenario;
			INumericalEngine engine	= dataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord")); 

			return engine.ResultDataConnection.HasResults(dataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// Retrieve editor model of currently selected element(s).
		/// </summary>
		public override Syrofen.Framework.Adapting.IPropertyGridEditorModel GetActiveSelectionEditorModel() {
			// A missing or closed project yields null before TotalizingFlowMeterListViewModel is
			// read, so the list model is not created for it.
			if (DomainApplicationModel.ProjectManager.CurrentProject == null || !DomainApplicationModel.ProjectManager.CurrentProject.IsOpen) {
				return null;
			}
			if (TotalizingFlowMeterListViewModel.CurrentElement != null) {
				return new TotalizingFlowMeterSingleElementPropertyGridEditorModel(TotalizingFlowMeterListViewModel.CurrentElement,
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ScenarioManager );
			}
			return null;
		}

		public override void HandleProjectOpened(ProjectEventArgs e) {
		}

		public override void HandleProjectChanged(ProjectEventArgs e) {
		}

		public override void HandleProjectClosed(ProjectEventArgs e) {
		}

		/// <summary>
		/// Picks the meter at the given list position instead of the current element; allowSave and
		/// the shared lock context are passed on.
		/// </summary>
		public virtual TotalizingFlowMeterSingleElementEditorFormModel NewTotalizingFlowMeterSingleElementEditorFormModel(int position, bool allowSave) {
			TotalizingFlowMeterSingleElementEditorFormModel result = new TotalizingFlowMeterSingleElementEditorFormModel(allowSave, TotalizingFlowMeterListViewModel.TotalizingFlowMeterElementAt(position),
				DomainApplicationModel, FeatureManager, ApplicationLockContext);
			
			return result;
		}

		public virtual TotalizingFlowMeterSingleElementEditorFormModel NewTotalizingFlowMeterSingleElementEditorFormModel(bool allowSave) {

			TotalizingFlowMeterSingleElementEditorFormModel result = new TotalizingFlowMeterSingleElementEditorFormModel(allowSave, TotalizingFlowMeterListViewModel.CurrentElement,
				DomainApplicationModel, FeatureManager, ApplicationLockContext);

			return result;
		}

		public void UpdateManager(TotalizingFlowMeterElement tfmElement) {
			TotalizingFlowMeterListViewModel.UpdateManager(tfmElement);
		}

		/// <summary>
		/// Loads the ids into the list's current element, so a current element must exist.
		/// </summary>
		public void LoadIds(HmIDCollection ids) {
			TotalizingFlowMeterListViewModel.CurrentElement.LoadIds(ids);
		}

		/// <summary>
		/// Returns the IDs of selected elements whose type passes IsValidElementType, in selection
		/// order, or null when the feature manager returns no array. Example: a selection of pipe
		/// 5, an element of a type outside the list, and tank 9 yields {5, 9}. Two progress tasks
		/// are registered, reading and then filtering. Done runs in the finally whether a
		/// collection or null is returned.
		/// </summary>
		public HmIDCollection InitializeFromFeatureManager(IProgressIndicator progressIndicator) {

			progressIndicator.AddTask(TextManager.Current["TFM_RetrievingSelectedElements"]);
			progressIndicator.AddTask(TextManager.Current["TFM_ProcessingElements"]);

			try {
			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(1);

			ElementIdentifier[] selectedElements = null;
			FeatureManager.GetSelectedElementIdentifiers((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, out selectedElements);
			
			progressIndicator.IncrementStep();
			progressIndicator.EndTask();
			
			if (selectedElements != null)
			{
				HmIDCollection results = new HmIDCollection(selectedElements.Length);
				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(selectedElements.Length);
				for (int i = 0; i < selectedElements.Length; ++i) {
					// Elements of other types still advance the progress step, so the task reaches
					// its full count.
					if (IsValidElementType(selectedElements[i].ElementTypeID)) {
						results.Add(selectedElements[i].ID);
					}
					progressIndicator.IncrementStep();
				}
				progressIndicator.EndTask();
				return results;
			}

			} finally {
				progressIndicator.Done();
			}

			return null;
		}

		/// <summary>
		/// Returns true here; subclasses can override it to report that the current solver is not
		/// supported.
		/// </summary>
		public virtual bool IsCurrentSolverSupported()
		{
			return true;
		}

		protected IFeatureManager FeatureManager {
			get { return m_featureManager; }
		}

		/// <summary>
		/// Created once on first use and then kept, so every notification and editor form model
		/// from this instance receives the same object.
		/// </summary>
		protected object ApplicationLockContext {
			get {
				if (_applicationLockContext == null) {
					_applicationLockContext = new object();
				}
				return _applicationLockContext;
			}

		}

		public bool IsOpen {
			get { return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen; }
		}

		public Object OwnerWindow {
			get { 
				return base.ApplicationModel.UserInterface.OwnerWindow; 
			}
		}

		/// <summary>
		/// Created on first access from the project manager and kept for the life of this model.
		/// </summary>
		public TotalizingFlowMeterElementListViewEditorModel TotalizingFlowMeterListViewModel {
			get {
				if (m_listViewEditorModelTotalizingFlowMeter == null) {
					m_listViewEditorModelTotalizingFlowMeter = new TotalizingFlowMeterElementListViewEditorModel(DomainApplicationModel.ProjectManager);
				}
				return m_listViewEditorModelTotalizingFlowMeter;
			}
		}

		public IMultipleSelectEx MultipleSelect {
			get {
				if (m_multipleSelect == null) {
					m_multipleSelect = NewMultipleSelect();
				}
				return m_multipleSelect;
			}
		}

		/// <summary>
		/// Queries the feature manager on every read instead of caching, so the count reflects the
		/// drawing selection at that moment.
		/// </summary>
		public int SelectedElementCount {
			get {
				ElementIdentifier[] selectedElements = null;
				FeatureManager.GetSelectedElementIdentifiers(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, out selectedElements);
				return selectedElements.Length;
			}
		}

		/// <summary>
		/// Every notification passes the shared lock context as its context argument.
		/// </summary>
		private void NotifyApplicationChanged(ApplicationChangeType applicationChangeType) {
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(ApplicationLockContext, applicationChangeType);
		}

		/// <summary>
		/// Accepts fifteen pipe, node, storage, valve and pump types; any other type id returns
		/// false.
		/// </summary>
		private bool IsValidElementType(int elementTypeId) {

			switch ((DomainElementType)elementTypeId) {
				case WaterDomainElementType.Pipe:
				case WaterDomainElementType.Pump:
				case WaterDomainElementType.Tank:
				case WaterDomainElementType.Reservoir:
				case WaterDomainElementType.Junction:
				case WaterDomainElementType.FireHydrant:
				case WaterDomainElementType.FCV:
				case WaterDomainElementType.GPV:
				case WaterDomainElementType.PBV:
				case WaterDomainElementType.PRV:
				case WaterDomainElementType.PSV:
				case WaterDomainElementType.TCV:
				case WaterDomainElementType.GeneralValve:
				case WaterDomainElementType.GeneralPump:
				case WaterDomainElementType.VariableSpeedPumpBattery:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Builds the multi-select over the current project's data set with the same non-selectable
		/// types as NewMultiPickAssistWithQueriesFormModel, so the picker dialog and the drawing
		/// selection exclude the same element types.
		/// </summary>
		private IMultipleSelectEx NewMultipleSelect() {
			HmIDCollection nonSelectableElementTypeIDs = null;
			switch ((HmiProductBeta)DomainApplicationModel.Description.HmiProduct) {
				case HmiProductBeta.Hammer:
				case HmiProductBeta.PICE:
				case HmiProductBeta.V57Integration:
					nonSelectableElementTypeIDs = new HmIDCollection(new int[]{
						(int)WaterDomainElementType.GeneralValve, (int)WaterDomainElementType.GeneralPump, (int)WaterDomainElementType.Pump, (int)WaterDomainElementType.VariableSpeedPumpBattery
					});
					break;
				default:
					nonSelectableElementTypeIDs = new HmIDCollection(new int[]{
						(int)WaterDomainElementType.Junction, (int)WaterDomainElementType.FireHydrant, (int)WaterDomainElementType.Pipe,
						(int)WaterDomainElementType.PRV, (int)WaterDomainElementType.PBV, (int)WaterDomainElementType.FCV,
						(int)WaterDomainElementType.TCV, (int)WaterDomainElementType.GPV, (int)WaterDomainElementType.PSV,
						(int)WaterDomainElementType.Pump, (int)WaterDomainElementType.Reservoir,
						(int)WaterDomainElementType.Tank, (int)WaterDomainElementType.VariableSpeedPumpBattery
					});
					break;
			}			

			return new StandardMultiSelectEx(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, new HmIDCollection(new HmIDCollection()), nonSelectableElementTypeIDs);
		}
	}
}
