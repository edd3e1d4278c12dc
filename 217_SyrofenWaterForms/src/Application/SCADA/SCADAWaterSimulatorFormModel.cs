/*
 * Form model behind a water SCADA simulator form. It reads the SCADA Connect simulator's baseline
 * scenario, resolves that scenario's EpaNetEngine calculation options, and from them derives the
 * simulation time type, the options property grid, historical start values and element
 * highlighting. The simulator editor model and the tree view model are built lazily on first
 * access and disposed together in Dispose. Quick add defaults live in a static dictionary shared
 * by every instance and filled once per process. Highlight flags set through the Highlight methods
 * are kept, so the domain element change handler, subscribed in the constructor and removed in
 * Dispose, can refresh the drawing when matching collection elements change.
 */
using System;
using System.Collections.Generic;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Forms;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA.UI;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;
using Syrofen.Water.Forms.Library.SCADA;
using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.Water.Forms.Application.SCADA
{
	/// <summary>
	/// Many members read Project.DomainDataSet or the simulator editor model without a null check,
	/// so they assume an open project once the form is in use.
	/// </summary>
	public class SCADAWaterSimulatorFormModel : SCADASimulatorFormModel
	{
		/// <summary>
		/// Created on first access to TreeViewControlModel; disposed and set to null in Dispose.
		/// </summary>
		private SCADAConnectSimulatorTreeViewControlModel m_treeViewControlModel;
		/// <summary>
		/// Backing field for SCADAConnectSimulatorEditorModel; built on first access and disposed
		/// and set to null in Dispose.
		/// </summary>
		private SCADAConnectSimulatorEditorModel m_editorModel;
		/// <summary>
		/// Selection status for each quick add kind. Each getter creates an instance when the field
		/// is null, so the Reset methods only null the field and the next access starts fresh.
		/// </summary>
		private QuickAddSelectionStatus m_quickAddFireSelectionStatus;
		private QuickAddSelectionStatus m_quickAddPipeBreakSelectionStatus;
		private QuickAddSelectionStatus m_quickAddShutdownSelectionStatus;
		private QuickAddSelectionStatus m_quickAddControlOverrideSelectionStatus;
		private QuickAddSelectionStatus m_quickAddOutageSelectionStatus;
		/// <summary>
		/// Backing flags for the fire demand and pipe break highlight properties; the shutdown and
		/// power outage flags use auto-properties instead.
		/// </summary>
		private bool m_isFireDemandsHightEnabled = false;
		private bool m_isPipeBreaksHightEnabled = false;
		/// <summary>
		/// Table editor of the collection being picked into during a quick add; UpdateFieldDefaults
		/// reads field values from it.
		/// </summary>
		private ITableEditorModel m_currentlyPickingCollectionTableEditorModel;
		/// <summary>
		/// Static, so it is shared by every instance of this form model: defaults loaded or updated
		/// from one form are seen by the next one opened.
		/// </summary>
		private static IDictionary<string, object> m_defaultQuickAddValues;
		
		public SCADAWaterSimulatorFormModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
			:
			base(applicationModel, parentFormUIModel)
		{
			// Kept so it can be handed to the lazily built tree view model and the options
			// property grid, both of which receive it.
			SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;

			// Subscribes so enabled highlights follow element edits. Dispose removes this handler,
			// which stops the channel from calling into a disposed model.
			DomainElementEventChannel.ElementsChanged += HandleDomainElementsChanged;
		}

		public override void Ok()
		{
			// With no open project there is nothing to commit, and the base Ok is skipped as well.
			if (Project == null || !Project.IsOpen)
			{
				return;
			}
			// Committing first makes the stored baseline scenario, which
			// GetActiveCalculationOptionsId reads from the support element manager, match the
			// edits before highlights are cleared.
			SCADAConnectSimulatorEditorModel.Commit();
			// All four highlights are turned off so none stays on the drawing after the form
			// closes.
			HighlightFireDemands(false);
			HighlightPipeBreaks(false);
			HighlightShutdowns(false);
			HighlightPowerOutages(false);
			base.Ok();
		}

	    public override void Dispose()
		{
			// Unsubscribes before the child models are disposed, so no change event reaches a
			// half-disposed instance.
			DomainElementEventChannel.ElementsChanged -= HandleDomainElementsChanged;
			if (m_editorModel != null)
			{
				m_editorModel.Dispose();
			}
			// Nulling the fields lets the lazy getters build new models if they are accessed again
			// after Dispose.
			m_editorModel = null;
			if (m_treeViewControlModel != null)
			{
				m_treeViewControlModel.Dispose();
			}
			m_treeViewControlModel = null;
			base.Dispose();
		}

		/// <summary>
		/// True when the editor model's SCADASimulationMode binding field equals LiveAuto. The
		/// result of the as-cast is dereferenced, so the editor model must expose that field.
		/// </summary>
		public bool IsAutoCompute(IDomainElementEditorModel editorModel)
		{
			return IsSCADASimulationMode(editorModel, (int)SCADASimulationModeType.LiveAuto);
		}

		/// <summary>
		/// Same check as IsAutoCompute, against HistoricalTrainingLive instead.
		/// </summary>
		public bool IsTrainingAutoCompute(IDomainElementEditorModel editorModel)
		{
			return IsSCADASimulationMode(editorModel, (int)SCADASimulationModeType.HistoricalTrainingLive);
		}

		/// <summary>
		/// Auto compute is offered only under the WaterSCADA license platform.
		/// </summary>
		public bool IsAutoComputeSupported()
		{
			return (base.ApplicationDescription.LicensePlatformType == LicensingFacade.LicensePlatformType.WaterSCADA);
		}

		public void OpenAutoComputeForm()
		{
			// Feature usage is marked only when the action reports success.
			if (DomainApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenAutoComputeAction().Execute())
			{
				ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ScadaAutoCompute);
			}
		}
		
		public void OpenTrainingAutoComputeForm()
		{
			// Marks the same ScadaAutoCompute tracking GUID as OpenAutoComputeForm, so both forms
			// count as one feature.
			if (DomainApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenTrainingAutoComputeAction().Execute())
			{
				ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ScadaAutoCompute);
			}
		}

		public void ShowElementFind()
		{
			// Only raises a request on the docking channel; showing the window is left to the
			// channel's listeners.
			DomainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowPropertyGridFindRequested(Project, 0, true);
		}

		public void OpenGraphs()
		{
			DomainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(Project, DockingManagerType.Graphs, 0);
		}

		public void OpenNamedViews()
		{
			DomainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(Project, DockingManagerType.NamedViews, 0);
		}

		/// <summary>
		/// A valid ID is positive and known to the scenario manager. Example: with scenario 3
		/// active, passing an existing 7 makes 7 current through an undoable action. Passing 7 when
		/// it is already active does nothing. Passing 0 or a missing ID clears the stored baseline
		/// scenario to 0.
		/// </summary>
		public void SetSelectedScenarioActive(int scenarioID)
		{
			// The code that follows dereferences this cast, so a domain project must be current.
			IDomainProject project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			bool isScenarioIdValid = false;
			if (scenarioID > 0 && project.DomainDataSet.ScenarioManager.Exists (scenarioID))
			{
				isScenarioIdValid = true;
			}
			if (isScenarioIdValid && project.DomainDataSet.ScenarioManager.ActiveScenarioID != scenarioID)
			{
				// Going through the undo manager lets the user undo the switch. The feature
				// manager comes from the parent form's layout controller, so the parent form must
				// be graphical.
				var action = new UndoableScenarioMakeCurrentAction(Project, DomainApplicationModel.ScenarioEventChannel, Project.DomainDataSet.ScenarioManager, scenarioID, ((IGraphicalParentFormUIModel)ParentFormUIModel).LayoutController.FeatureManager);
				action.DoAction(Project.UndoManager);
			}
			else if (!isScenarioIdValid)
			{
				// An invalid ID resets the stored baseline scenario to 0 instead of leaving it
				// pointing at no scenario.
				var scenarioDefinition = SCADAConnectSimulatorEditorModel.FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario") as DomainFieldDefinition;
				var editField = scenarioDefinition.GetAttribute() as IEditField;
				// The direct write through IEditField is made between EndEdit and BeginEdit,
				// outside the editor model's edit session, and the session is reopened afterwards.
				SCADAConnectSimulatorEditorModel.EndEdit();
				editField.SetValue (SCADAConnectSimulatorEditorModel.ElementId, 0);
				SCADAConnectSimulatorEditorModel.BeginEdit();
			}
		}

		/// <summary>
		/// Returns null when there is no open project, no baseline scenario field, no existing
		/// baseline scenario, or when the scenario's EpaNetEngine time analysis type is not EPS.
		/// Otherwise it returns a property grid bound to the scenario's calculation options,
		/// reusing the passed-in grid where possible.
		/// </summary>
		public IPropertyGridEditorModel GetSCADAConnectSimulatorProperties(IPropertyGridEditorModel editorModel, GetOwnerFormDelegate ownerFormDelegate)
		{
			if (Project == null)
			{
				return null;
			}
			if (Project != null && !Project.IsOpen)
			{
				return null;
			}
			// Starts as the passed-in grid, so the reuse branches below can return it unchanged.
			IPropertyGridEditorModel propertyGridEditorModel = editorModel;
			var scenarioDefinition = SCADAConnectSimulatorEditorModel.FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario") as IDomainFieldDefinition;
			if (scenarioDefinition == null)
			{
				return null;
			}
			var scenarioFieldObject = scenarioDefinition.GetValue(SCADAConnectSimulatorEditorModel.ElementId);
			int baselineScenarioID = 0;
			// A null stored value is taken as ID 0. That falls to the else branch, and the method
			// returns null.
			if (scenarioFieldObject != null)
			{
				baselineScenarioID = (int)scenarioFieldObject;
			}
			if (baselineScenarioID > 0 && Project.DomainDataSet.ScenarioManager.Exists(baselineScenarioID))
			{
				var scenario = Project.DomainDataSet.ScenarioManager.Element(baselineScenarioID) as IScenario;
				// Each scenario refers to one calculation options element per engine. The
				// EpaNetEngine element holds both the time analysis type and the SCADA fields read
				// below.
				int calculationOptionID  = scenario.CalculationOptionsID("EpaNetEngine");
				var epaNetEngineCalculationOptionsManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
				IField calculationTypeField = epaNetEngineCalculationOptionsManager.CalculationOptionsField("TimeAnalysisType");
				var calculationType = (EpaNetEngine_TimeAnalysisTypeEnum)calculationTypeField.GetValue(calculationOptionID);
				if (calculationType != EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
				{
					return null;
				}

				//Reuse old editor model
				if (editorModel != null)
				{
					var domainElementEditorModelBase = (DomainElementEditorModelBase)editorModel;
					// For the same calculation options element as before, the existing grid is
					// returned as is, and the demand calculator refresh below is skipped.
					if (calculationOptionID == domainElementEditorModelBase.ElementId)
					return propertyGridEditorModel;
				}
				// A passed-in grid that already has field definitions is retargeted to the new
				// element rather than rebuilt. A missing grid, or one with no field definitions,
				// is replaced by a new options grid.
				if (editorModel != null && propertyGridEditorModel.FieldDefinitions.Count > 0)
				{
					propertyGridEditorModel.UpdateElementID(calculationOptionID);
				}
				else
				{
					// GetSCADAConnectTreeModel is passed as a delegate, so the tree view model is
					// built only when the grid calls it.
					propertyGridEditorModel = new SCADAConnectSimulatorOptionsPropertyGridEditorModel(calculationOptionID, epaNetEngineCalculationOptionsManager, CurrentNumericPresentationManager, DomainApplicationModel.ModelingElementEventChannel, Project.UndoManager, Project, SelectFromDrawingAssistanceFormHelper, GetSCADAConnectTreeModel, ownerFormDelegate);
				}

				//init the demand calculator element id, in the case where this is opened without a path element selection:
				if (calculationOptionID > 0)
				{
					// The base date defaults to now, and Live and LiveAuto modes keep that.
					// Baseline, Historical and HistoricalTrainingLive use the stored
					// EpaNetEngine_BaseDate. Example: Historical mode with stored date D passes D,
					// while Live mode passes the current time.
					IField baseDateField = epaNetEngineCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
					DateTime baseDate = DateTime.Now;
					IField simulationMode = epaNetEngineCalculationOptionsManager.CalculationOptionsField("SCADASimulationMode");
					var scadaSimulationMode = (int)simulationMode.GetValue(calculationOptionID);
					if (((int)SCADASimulationModeType.Baseline == scadaSimulationMode ||
					     (int)SCADASimulationModeType.Historical == scadaSimulationMode ||
					     (int)SCADASimulationModeType.HistoricalTrainingLive == scadaSimulationMode))
					{
						baseDate = (DateTime)baseDateField.GetValue(calculationOptionID);
					}
					((SCADAConnectSimulatorOptionsPropertyGridEditorModel)propertyGridEditorModel).UpdateDemandCalculatorElement(baselineScenarioID, baseDate);
					((SCADAConnectSimulatorOptionsPropertyGridEditorModel)propertyGridEditorModel).UpdateCollectionIdentifiers();
				}
			}
			else
			{
				// No baseline scenario, or one that no longer exists, yields no grid.
				propertyGridEditorModel = null;
			}
			return propertyGridEditorModel;
		}

		public void CalculateSelectedScenario()
		{
			// Committing first means the baseline scenario value read next, and the compute
			// itself, see the user's latest edits.
			SCADAConnectSimulatorEditorModel.Commit();
			var scenarioDefinition = SCADAConnectSimulatorEditorModel.BindingFieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario");
			int baselineScenarioId = (int)scenarioDefinition.Value;
			try
			{
				// Sets the feature tracking context for the compute. The finally block restores it
				// even when the command throws.
				ContextManager.Context = FeatureTrackingGUIDs.AnalysisComputeSCADA;
				// The calculateSelectedScenario in ParentFormUIModel doesn't update the scenario reference in SCADAConnectSimulatorEditorModel, therefore 
				// we are using the "get info for given scenario" in calculate command to get the scenario reference we want to use.
				ParentFormUIModel.ExecuteCommand(CommandType.ComputeCurrentScenario, baselineScenarioId);
			}
			finally{
				ContextManager.ResetContext();
			}
			// Reached only when ExecuteCommand returns without throwing; it tells listeners this
			// baseline scenario was computed.
			DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Computed, baselineScenarioId);
		}

		/// <summary>
		/// Each factory passes the domain application model plus the caller's collection editor
		/// model and default values. The generic variant below takes the plain application model
		/// and explicit field name lists.
		/// </summary>
		public QuickAddFireDemandCollectionDefaultsFormModel NewQuickAddFireDemandCollectionDefaultsFormModel(IDomainElementEditorModel quickAddCollectionEditorModel, IDictionary<string, object> defaultFieldValues)
		{
			return new QuickAddFireDemandCollectionDefaultsFormModel(DomainApplicationModel, quickAddCollectionEditorModel, defaultFieldValues);
		}

		public QuickAddPipeBreakCollectionDefaultsFormModel NewQuickAddPipeBreakCollectionDefaultsFormModel(IDomainElementEditorModel quickAddCollectionEditorModel, IDictionary<string, object> defaultFieldValues)
		{
			return new QuickAddPipeBreakCollectionDefaultsFormModel(DomainApplicationModel, quickAddCollectionEditorModel, defaultFieldValues);
		}

		public QuickAddPowerOutageCollectionDefaultsFormModel NewQuickAddPowerOutageCollectionDefaultsFormModel(IDomainElementEditorModel quickAddCollectionEditorModel, IDictionary<string, object> defaultFieldValues)
		{
			return new QuickAddPowerOutageCollectionDefaultsFormModel(DomainApplicationModel, quickAddCollectionEditorModel, defaultFieldValues);
		}

		public QuickAddShutdownCollectionDefaultsFormModel NewQuickAddShutdownCollectionDefaultsFormModel(IDomainElementEditorModel quickAddCollectionEditorModel, IDictionary<string, object> defaultFieldValues)
		{
			return new QuickAddShutdownCollectionDefaultsFormModel(DomainApplicationModel, quickAddCollectionEditorModel, defaultFieldValues);
		}

		public QuickAddGenericCollectionDefaultsFormModel NewQuickAddGenericCollectionDefaultsFormModel(IElementEditorModel quickAddCollectionEditorModel,
		                                                                                                 string[] bindableDefaultFieldNames,
		                                                                                                 string[] intializableDefaultFieldNames,
		                                                                                                 IDictionary<string, object> defaultFieldValues)
		{
			return new QuickAddGenericCollectionDefaultsFormModel(ApplicationModel, quickAddCollectionEditorModel, bindableDefaultFieldNames, intializableDefaultFieldNames, defaultFieldValues);
		}

		/// <summary>
		/// Live (Future) calculations show a demand delay instead of an absolute start time. The
		/// storage names always keep StartTime, so in live mode the shown and stored sets differ.
		/// </summary>
		public string[] GetQuickAddFireDefaultDisplayFieldNames()
		{
			if (GetIsLiveCalculation())
			{
				return new string[]{"QuickAddFireDemandCollection_DemandValue",
					"QuickAddFireDemandCollection_DemandDelay",
					"QuickAddFireDemandCollection_Duration"};
			}

			return new string[]{"QuickAddFireDemandCollection_DemandValue",
				"QuickAddFireDemandCollection_StartTime",
				"QuickAddFireDemandCollection_Duration"};
		}

		public string[] GetQuickAddFireDefaultStorageFieldNames()
		{
			return new string[]{"QuickAddFireDemandCollection_DemandValue",
				"QuickAddFireDemandCollection_StartTime",
				"QuickAddFireDemandCollection_Duration"};
		}

		public string[] GetQuickAddPowerOutageDefaultStorageFieldNames()
		{
			return new string[]{"PowerOutageCollection_StartTime",
				"PowerOutageCollection_StartDate",
				"PowerOutageCollection_Duration"};
		}

		/// <summary>
		/// Copies the current shared defaults for the stored fire fields. The indexer throws
		/// KeyNotFoundException unless LoadQuickAddDefaults has filled the dictionary first.
		/// </summary>
		public IDictionary<string, object> GetQuickAddFireDefaultFieldValues()
		{
			var fieldValues = new Dictionary<string, object>();

			string[] fieldNames = GetQuickAddFireDefaultStorageFieldNames();

			foreach (string fieldName in fieldNames)
			{
				fieldValues.Add(fieldName, DefaultQuickAddValues[fieldName]);
			}
			return fieldValues;
		}

		/// <summary>
		/// Same pattern as the fire variant, for the three power outage fields; it also needs
		/// LoadQuickAddDefaults to have run.
		/// </summary>
		public IDictionary<string, object> GetQuickAddPowerOutageDefaultFieldValues()
		{
			var fieldValues = new Dictionary<string, object>();

			string[] fieldNames = GetQuickAddPowerOutageDefaultStorageFieldNames();

			foreach (string fieldName in fieldNames)
			{
				fieldValues.Add(fieldName, DefaultQuickAddValues[fieldName]);
			}
			return fieldValues;
		}

		public object GetOwnerWindow()
		{
            return DomainApplicationModel.UserInterface.OwnerWindow;
		}

		public IProject GetCurrentProject()
		{
			return DomainApplicationModel.ProjectManager.CurrentProject;
		}

		/// <summary>
		/// For pipe breaks the display and storage names are the same four fields.
		/// </summary>
		public string[] GetQuickAddPipeBreakDefaultDisplayFieldNames()
		{
			return new string[]{"PipeBreakCollection_LeakageStartTime",
				"PipeBreakCollection_LeakageFlow",
				"PipeBreakCollection_IsolationStartTime",
				"PipeBreakCollection_RestorationDuration"};
		}

		public string[] GetQuickAddPipeBreakDefaultStorageFieldNames()
		{
			return new string[]{"PipeBreakCollection_LeakageStartTime",
				"PipeBreakCollection_LeakageFlow",
				"PipeBreakCollection_IsolationStartTime",
				"PipeBreakCollection_RestorationDuration"};
		}

		public string[] GetQuickAddShutdownDefaultStorageFieldNames() {
			return new string[] { "ShutdownCollection_IsolationStartTime",
                                  "ShutdownCollection_RestorationDuration" };
		}

		/// <summary>
		/// Like the fire variant, this needs LoadQuickAddDefaults to have filled the shared
		/// dictionary.
		/// </summary>
		public IDictionary<string, object> GetQuickAddPipeBreakDefaultFieldValues()
		{
			var fieldValues = new Dictionary<string, object>();

			foreach (string fieldName in GetQuickAddPipeBreakDefaultStorageFieldNames())
			{
				fieldValues.Add(fieldName, DefaultQuickAddValues[fieldName]);
			}
			return fieldValues;
		}
		
		public IDictionary<string, object> GetQuickAddShutdownDefaultFieldValues() {
			var fieldValues = new Dictionary<string, object>();
			
			foreach (string fieldName in GetQuickAddShutdownDefaultStorageFieldNames()) {
				fieldValues.Add(fieldName, DefaultQuickAddValues[fieldName]);
			}
			return fieldValues;
		}

		/// <summary>
		/// Runs once per process. The static flag is set after the first load and never cleared,
		/// which also keeps Dictionary.Add in the Initialize methods from meeting duplicate keys.
		/// </summary>
		public void LoadQuickAddDefaults()
		{
			if (!QuickAddDefaultsLoaded)
			{
				LoadQuickAddFireDefaults();
				QuickAddDefaultsLoaded = true;
			}
		}

		/// <summary>
		/// Only fire defaults are refreshed from the picked table, and only while a fire quick add
		/// is in progress; see UpdateFieldDefaults.
		/// </summary>
		public void UpdateQuickAddDefaults()
		{
			UpdateFieldDefaults(GetQuickAddFireDefaultStorageFieldNames(), QuickAddType.Fire);
		}

		public void SaveQuickAddDefaults()
		{
			SaveQuickAddFireDefaults();
		}

		/// <summary>
		/// Ends a quick add. Clearing the type makes UpdateFieldDefaults ignore later calls, and
		/// the table editor reference is dropped.
		/// </summary>
		public void ResetQuickAdd()
		{
			CurrentlyExecutingQuickAddType = QuickAddType.None;
			CurrentlyPickingCollectionTableEditorModel = null;
		}

		public void SetQuickAddType(QuickAddType quickAddType)
		{
			CurrentlyExecutingQuickAddType = quickAddType;
		}

		public void SetQuickAddTableEditorModel(ITableEditorModel currentlyPickingCollectionTableEditorModel)
		{
			CurrentlyPickingCollectionTableEditorModel = currentlyPickingCollectionTableEditorModel;
		}

		/// <summary>
		/// Falls back to the current time when no baseline scenario is set or it no longer exists,
		/// because GetCalculationOptionsFieldValue then returns null.
		/// </summary>
		public DateTime GetHistoricalStartTime()
		{
			object fieldValue = GetCalculationOptionsFieldValue("EpaNetEngine_AnalysisStartTime");
			if (fieldValue != null)
			{
				return (DateTime)fieldValue;
			}
			return DateTime.Now;
		}
		/// <summary>
		/// Same fallback to now as GetHistoricalStartTime, for the EpaNetEngine base date.
		/// </summary>
		public DateTime GetHistoricalStartDate()
		{
			object fieldValue = GetCalculationOptionsFieldValue("EpaNetEngine_BaseDate");
			if (fieldValue != null)
			{
				return (DateTime)fieldValue;
			}
			return DateTime.Now;
		}

		/// <summary>
		/// Leakage and isolation start defaults are the time at which defaults are loaded, not a
		/// calculation option value.
		/// </summary>
		private object GetLeakageStartTime()
		{
			return DateTime.Now;
		}

		private object GetIsolationStartTime()
		{
			return DateTime.Now;
		}

		public void HighlightFireDemands(bool shouldEnableHighlight)
		{
			try
			{
				// The flag is stored even when no calculation options are found, so a later
				// element change can still refresh highlighting once a baseline scenario exists.
				IsFireDemandsHighlightEnabled = shouldEnableHighlight;
				int calculationOptionsId = GetActiveCalculationOptionsId();
				if (calculationOptionsId > 0)
				{
					SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(Project, calculationOptionsId, IsFireDemandsHighlightEnabled);
				}
			}
			catch (Exception ex)
			{
				// Traces at release level, then rethrows to the caller.
				TraceLibrary.WriteLine(HmTraceLevel.Release,this,"SCADAWaterSimulatorFormModel.HightlightFireDemands", ex);
				throw ex;
			}
		}

		public void HighlightPipeBreaks(bool shouldEnableHighlight)
		{
			try
			{
				IsPipeBreaksHighlightEnabled = shouldEnableHighlight;
				int calculationOptionsId = GetActiveCalculationOptionsId();
				if (calculationOptionsId > 0)
				{
					SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(Project, calculationOptionsId, IsPipeBreaksHighlightEnabled);
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release,this,"SCADAWaterSimulatorFormModel.HighlightPipeBreaks", ex);
				throw ex;
			}
		}
		
		public void HighlightShutdowns(bool shouldEnableHighlight)
		{
			try {
				IsShutdownsHighlightEnabled = shouldEnableHighlight;
				int calculationOptionsId = GetActiveCalculationOptionsId();
				if (calculationOptionsId > 0) {
					SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(
                        Project, calculationOptionsId, IsShutdownsHighlightEnabled);
				}
			} catch (Exception ex) {
				TraceLibrary.WriteLine(HmTraceLevel.Release,this,"SCADAWaterSimulatorFormModel.HighlightShutdowns", ex);
				throw ex;
			}
		}

		public void HighlightPowerOutages(bool shouldEnableHighlight)
		{
			try
			{
				// Unlike the other three Highlight methods, errors here are rethrown without
				// tracing.
				IsPowerOutagessHighlightEnabled = shouldEnableHighlight;
				int calculationOptionsId = GetActiveCalculationOptionsId();
				if (calculationOptionsId > 0)
				{
					SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(Project, calculationOptionsId, IsPowerOutagessHighlightEnabled);
				}
			} catch {
				throw;
			}
		}

		/// <summary>
		/// Historical and HistoricalTrainingLive map to Past, Live and LiveAuto to Future, and
		/// Baseline to Present. A missing or non-int value, which includes having no baseline
		/// scenario, gives Present; any other int throws.
		/// </summary>
		public SimulationTimeType GetSimulationTimeType()
		{
			object simulationModeSettingValue = GetCalculationOptionsFieldValue("SCADASimulationMode");
			if (simulationModeSettingValue != null && simulationModeSettingValue is int)
			{	
				switch ((int)simulationModeSettingValue)
				{
					case (int)SCADASimulationModeType.Historical:
					case (int)SCADASimulationModeType.HistoricalTrainingLive:
						return SimulationTimeType.Past;
					case (int)SCADASimulationModeType.Live:
					case (int)SCADASimulationModeType.LiveAuto:
						return SimulationTimeType.Future;
					case (int)SCADASimulationModeType.Baseline:
						return SimulationTimeType.Present;
					default:
						throw new Exception("Unknown SCADASimulationModeType in SCADAWaterSimulationFormModel::GetSimulationTimeType().");
				}
			}
			return SimulationTimeType.Present;
		}

		/// <summary>
		/// Nulling the status makes the next property access create a fresh one.
		/// </summary>
		public void ResetQuickAddPipeBreakSelectionStatus()
		{
			m_quickAddPipeBreakSelectionStatus = null;
		}

		public void ResetQuickAddShutdownSelectionStatus()
		{
			m_quickAddShutdownSelectionStatus = null;
		}

		public void ResetQuickAddOutageSelectionStatus()
		{
			m_quickAddOutageSelectionStatus = null;
		}

		public void ResetQuickAddFireSelectionStatus()
		{
			m_quickAddFireSelectionStatus = null;
		}

		private bool IsSCADASimulationMode(IDomainElementEditorModel editorModel, int simulationModeToCheck)
		{
			var fieldDefinition = editorModel.FieldDefinitionNamed("SCADASimulationMode") as IBindingFieldDefinition;
			return (int)fieldDefinition.Value == simulationModeToCheck;
		}

		/// <summary>
		/// Live means the Future time type, which is Live or LiveAuto mode.
		/// </summary>
		private bool GetIsLiveCalculation()
		{
			SimulationTimeType simulationTimeType = GetSimulationTimeType();
			return simulationTimeType == SimulationTimeType.Future;
		}

		/// <summary>
		/// Seeds the shared dictionary with computed defaults. Add throws on an existing key, so
		/// this must run only once, which LoadQuickAddDefaults ensures.
		/// </summary>
		private void InitializeQuickAddFireDefaults()
		{
			string[] fieldNames = GetQuickAddFireDefaultStorageFieldNames();

			foreach (string fieldName in fieldNames)
			{
				DefaultQuickAddValues.Add(fieldName, GetQuickAddFireDefaultValue(fieldName));
			}
		}

		private void InitializeQuickAddPowerOutageDefaults()
		{
			string[] fieldNames = GetQuickAddPowerOutageDefaultStorageFieldNames();

			foreach (string fieldName in fieldNames)
			{
				DefaultQuickAddValues.Add(fieldName, GetQuickAddPowerOutageDefaultValue(fieldName));
			}
		}

		private void InitializeQuickAddPipeBreakDefaults()
		{
			string[] fieldNames = GetQuickAddPipeBreakDefaultStorageFieldNames();

			foreach (string fieldName in fieldNames)
			{
				DefaultQuickAddValues.Add(fieldName, GetQuickAddPipeBreakDefaultValue(fieldName));
			}
		}

		private void InitializeQuickAddShutdownDefaults() {
			string[] fieldNames = GetQuickAddShutdownDefaultStorageFieldNames();
			
			foreach (string fieldName in fieldNames) {
				DefaultQuickAddValues.Add(fieldName, GetQuickAddShutdownDefaultValue(fieldName));
			}
		}

		/// <summary>
		/// Demand value and duration are fixed numbers. The start time is the historical start time
		/// read at load time. Any other name throws.
		/// </summary>
		private object GetQuickAddFireDefaultValue(string fieldName)
		{
			switch (fieldName)
			{
				case "QuickAddFireDemandCollection_DemandValue":
					return 0.668403;
				case "QuickAddFireDemandCollection_StartTime":
					return GetHistoricalStartTime();
				case "QuickAddFireDemandCollection_Duration":
					return 3600.0;
				default:
					throw new Exception("Unhandled quick add fire default value.");
			}
		}

		/// <summary>
		/// Start time and date come from the baseline scenario's calculation options and fall back
		/// to now. Duration starts at 0.0.
		/// </summary>
		private object GetQuickAddPowerOutageDefaultValue(string fieldName) {
			switch (fieldName)
			{
				case "PowerOutageCollection_StartTime":
					return GetHistoricalStartTime();
				case "PowerOutageCollection_StartDate":
					return GetHistoricalStartDate();
				case "PowerOutageCollection_Duration":
					return 0.0;
				default:
					throw new Exception("Unhandled quick add power outage default value.");
			}
		}

		/// <summary>
		/// LeakageFlow of 0.5 and RestorationDuration of 3600.0 are fixed. The two start times are
		/// the load time.
		/// </summary>
		private object GetQuickAddPipeBreakDefaultValue(string fieldName) {
			switch (fieldName) {
				case "PipeBreakCollection_LeakageFlow":
					return 0.5;
				case "PipeBreakCollection_IsolationStartTime":
					return GetIsolationStartTime();
				case "PipeBreakCollection_RestorationDuration":
					return 3600.0;
				case "PipeBreakCollection_LeakageStartTime":
					return GetLeakageStartTime();
				default:
					throw new Exception("Unhandled quick add fire default value.");
			}
		}
		
		/// <summary>
		/// Shutdowns share the pipe break isolation start and the restoration duration of 3600.0.
		/// </summary>
		private object GetQuickAddShutdownDefaultValue(string fieldName) {
			switch (fieldName) {
				case "ShutdownCollection_IsolationStartTime":
					return GetIsolationStartTime();
				case "ShutdownCollection_RestorationDuration":
					return 3600.0;
				default:
					throw new Exception("Unhandled quick add fire default value.");
			}
		}

		/// <summary>
		/// Fills defaults for all four quick add kinds: fire, pipe break, shutdown and power
		/// outage, in that order.
		/// </summary>
		private void LoadQuickAddFireDefaults()
		{
			InitializeQuickAddFireDefaults();
			InitializeQuickAddPipeBreakDefaults();
			InitializeQuickAddShutdownDefaults();
			InitializeQuickAddPowerOutageDefaults();
		}

		/// <summary>
		/// Copies each named field's value from the collection element being picked into back into
		/// the shared defaults, so the next quick add starts from the user's last values. It does
		/// nothing while another quick add type is running, or when the picked table is not a
		/// SelectableCollectionElementTableEditorModelBase.
		/// </summary>
		private void UpdateFieldDefaults(string[] defaultFieldNames, QuickAddType quickAddType)
		{
			if (CurrentlyExecutingQuickAddType != quickAddType)
			{
				return;
			}

			var elementEditorModel = CurrentlyPickingCollectionTableEditorModel as IElementEditorModel;
			if (elementEditorModel is SelectableCollectionElementTableEditorModelBase)
			{
				var selectableCollectionElementTableEditorModel = (SelectableCollectionElementTableEditorModelBase)elementEditorModel;
				foreach (string fieldName in defaultFieldNames)
				{
					IField field = selectableCollectionElementTableEditorModel.CollectionFieldListManager.Field(fieldName);
					// Uses the indexer rather than Add, so existing keys are overwritten instead
					// of throwing.
					DefaultQuickAddValues[fieldName] = field.GetValue(selectableCollectionElementTableEditorModel.ElementId);
				}
			}
		}

		private void SaveQuickAddFireDefaults()
		{
		}

		/// <summary>
		/// Edits the support element whose ID OPCPublishingLibrary reports as current for the
		/// project's data set. It is tied to this Project's undo manager when created.
		/// </summary>
		private SCADAConnectSimulatorEditorModel NewEditorModel()
		{
			var supportElementManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);

			return new SCADAConnectSimulatorEditorModel(OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(Project.DomainDataSet), supportElementManager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, Project.UndoManager, DomainApplicationModel, Project);
		}

		/// <summary>
		/// Resolves the baseline scenario, then its EpaNetEngine calculation options ID, then the
		/// named field's value. Returns null when the stored scenario ID is null or 0, or names a
		/// missing scenario. Example: baseline 12 whose EpaNetEngine options ID is 40 returns the
		/// field's value for element 40.
		/// </summary>
		private object GetCalculationOptionsFieldValue(string calculationOptionFieldName)
		{
			var baselineScenarioField = SCADAConnectSimulatorEditorModel.FieldDefinitionNamed("SCADAConnectSimulator_BaselineScenario") as IDomainFieldDefinition;

			object baselineScenarioIdObject = baselineScenarioField.GetValue(SCADAConnectSimulatorEditorModel.ElementId);
			int baselineScenarioId = 0;
			if (baselineScenarioIdObject != null)
			{
				baselineScenarioId = (int)baselineScenarioIdObject;
			}

			if (baselineScenarioId == 0)
			{
				return null;
			}

			if (!Project.DomainDataSet.ScenarioManager.Exists(baselineScenarioId))
			{
				return null;
			}

			ICalculationOptionsManager manager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField calculationOption = manager.CalculationOptionsField(calculationOptionFieldName);

			var scenario = Project.DomainDataSet.ScenarioManager.Element(baselineScenarioId) as IScenario;
			int calculationOptionId = scenario.CalculationOptionsID("EpaNetEngine");

			return calculationOption.GetValue(calculationOptionId);
		}

		/// <summary>
		/// Refreshes only for this form's project with the flag on, for added, modified or removed
		/// elements of type ID 54 or 55.
		/// </summary>
		private void HandleFireDemandsHightlight(DomainElementsChangedEventArgs e)
		{
			try
			{
				if (Project == e.Project && IsFireDemandsHighlightEnabled)
				{
					if (e.ElementChangeType != ElementChangeType.ElementsAdded && e.ElementChangeType != ElementChangeType.ElementsModified && e.ElementChangeType != ElementChangeType.ElementsRemoved)
					{
						return;
					}
					if (54 != e.ElementTypeID && 55 != e.ElementTypeID)
					{
						return;
					}
					int calculationOptionsId = GetActiveCalculationOptionsId();
					if (calculationOptionsId > 0)
					{
						SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(Project, calculationOptionsId, IsFireDemandsHighlightEnabled);
					}
				}
				
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SCADAWaterSimulatorFormModel.HandleFireDemandsHightlight", ex);
				throw;
			}
		}

		/// <summary>
		/// Same filter as the fire demand handler, for element type IDs 68 and 72.
		/// </summary>
		private void HandlePowerOutagesHighlight(DomainElementsChangedEventArgs e)
		{
			try
			{
				if (Project == e.Project && IsPowerOutagessHighlightEnabled)
				{
					if (e.ElementChangeType != ElementChangeType.ElementsAdded && e.ElementChangeType != ElementChangeType.ElementsModified && e.ElementChangeType != ElementChangeType.ElementsRemoved)
					{
						return;
					}
					if (68 != e.ElementTypeID && 72 != e.ElementTypeID)
					{
						return;
					}
					int calculationOptionsId = GetActiveCalculationOptionsId();
					if (calculationOptionsId > 0)
					{
						SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(Project, calculationOptionsId, IsPowerOutagessHighlightEnabled);
					}
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SCADAWaterSimulatorFormModel.HandlePowerOutagesHighlight", ex);
				throw;
			}
		}

		/// <summary>
		/// Any element type ID outside the listed cases falls through the switch without a refresh.
		/// </summary>
		private void HandlePipeBreaksHighlight(DomainElementsChangedEventArgs e)
		{
			try
			{
				if (Project == e.Project && IsPipeBreaksHighlightEnabled)
				{
					if (e.ElementChangeType != ElementChangeType.ElementsAdded && e.ElementChangeType != ElementChangeType.ElementsModified && e.ElementChangeType != ElementChangeType.ElementsRemoved)
					{
						return;
					}
					switch (e.ElementTypeID)
					{
						case 60:
						case 61:
						case 62:
						case 64:
						case 65:
						case 66:
						case 69:
						case 71:
						{
							int calculationOptionsId = GetActiveCalculationOptionsId();
							if (calculationOptionsId > 0)
							{
								SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(Project, calculationOptionsId, IsPipeBreaksHighlightEnabled);
							}
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SCADAWaterSimulatorFormModel.HandlePipeBreaksHighlight", ex);
				throw;
			}
		}
		
		/// <summary>
		/// Reacts to the same element type IDs as the pipe break handler but refreshes shutdown
		/// highlighting.
		/// </summary>
		private void HandleShutdownsHighlight(DomainElementsChangedEventArgs e) {
			try {
				if (Project == e.Project && IsShutdownsHighlightEnabled) {
					if (e.ElementChangeType != ElementChangeType.ElementsAdded && e.ElementChangeType != ElementChangeType.ElementsModified && e.ElementChangeType != ElementChangeType.ElementsRemoved) {
						return;
					}
					switch (e.ElementTypeID) {
						case 60:
						case 61:
						case 62:
						case 64:
						case 65:
						case 66:
						case 69:
						case 71: {
							int calculationOptionsId = GetActiveCalculationOptionsId();
							if (calculationOptionsId > 0) {
								SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(
                                    Project, calculationOptionsId, IsShutdownsHighlightEnabled);
							}
							break;
						}
					}
				}
			} catch (Exception ex) {
				TraceLibrary.WriteLine(HmTraceLevel.Release,this,"SCADAWaterSimulatorFormModel.HandleShutdownsHighlight", ex);
				throw;
			}
		}

		/// <summary>
		/// Reads the baseline scenario directly from the support element manager, using the editor
		/// model's element ID. A null value, an ID of 0 or below, or a missing scenario gives 0,
		/// and callers then skip the refresh.
		/// </summary>
		private int GetActiveCalculationOptionsId()
		{
			IDomainDataSet domainDataSet = Project.DomainDataSet;
			ISupportElementManager manager = domainDataSet.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);
			IField baselineScenarioField = manager.SupportElementField("SCADAConnectSimulator_BaselineScenario");

			object baselineScenarioIdObject = baselineScenarioField.GetValue(SCADAConnectSimulatorEditorModel.ElementId);
			if (baselineScenarioIdObject == null && !(baselineScenarioIdObject is int))
			{
				return 0;
			}
			int baselineScenarioId = (int)baselineScenarioIdObject;
			if (baselineScenarioId <= 0)
			{
				return 0;
			}
			if (!domainDataSet.ScenarioManager.Exists(baselineScenarioId))
			{
				return 0;
			}
			var scenario = domainDataSet.ScenarioManager.Element(baselineScenarioId) as IScenario;
			int calculationOptionsId = scenario.CalculationOptionsID("EpaNetEngine");
			return calculationOptionsId;
		}

		/// <summary>
		/// Set by SetQuickAddType and cleared by ResetQuickAdd; UpdateFieldDefaults acts only when
		/// this matches its type.
		/// </summary>
		public QuickAddType CurrentlyExecutingQuickAddType
		{
			get; private set;
		}

		public ITableEditorModel CurrentlyPickingCollectionTableEditorModel
		{
			get { return m_currentlyPickingCollectionTableEditorModel; }
			private set { m_currentlyPickingCollectionTableEditorModel = value; }
		}

		public QuickAddSelectionStatus QuickAddFireSelectionStatus
		{
			get
			{
				if (m_quickAddFireSelectionStatus == null)
				{
					m_quickAddFireSelectionStatus = new QuickAddSelectionStatus();
				}
				return m_quickAddFireSelectionStatus;
			}
		}

		public QuickAddSelectionStatus QuickAddPipeBreakSelectionStatus
		{
			get
			{
				if (m_quickAddPipeBreakSelectionStatus == null)
				{
					m_quickAddPipeBreakSelectionStatus = new QuickAddSelectionStatus();
				}
				return m_quickAddPipeBreakSelectionStatus;
			}
		}
		
		public QuickAddSelectionStatus QuickAddShutdownSelectionStatus {
			get {
				if (m_quickAddShutdownSelectionStatus == null) {
					m_quickAddShutdownSelectionStatus = new QuickAddSelectionStatus();
				}
				return m_quickAddShutdownSelectionStatus;
			}
		}

		public QuickAddSelectionStatus QuickAddOutageSelectionStatus
		{
			get
			{
				if (m_quickAddOutageSelectionStatus == null)
				{
					m_quickAddOutageSelectionStatus = new QuickAddSelectionStatus();
				}
				return m_quickAddOutageSelectionStatus;
			}
		}

		public QuickAddSelectionStatus QuickAddControlOverrideSelectionStatus
		{
			get
			{
				if (m_quickAddControlOverrideSelectionStatus == null)
				{
					m_quickAddControlOverrideSelectionStatus = new QuickAddSelectionStatus();
				}
				return m_quickAddControlOverrideSelectionStatus;
			}
		}

		/// <summary>
		/// The first access also resolves the current simulator ID. After Dispose, the next access
		/// builds a new editor model.
		/// </summary>
		public SCADAConnectSimulatorEditorModel SCADAConnectSimulatorEditorModel
		{
			get
			{
				if (m_editorModel == null)
				{
					m_editorModel = NewEditorModel();
				}
				return m_editorModel;
			}
		}

		/// <summary>
		/// The project manager itself serves as the project event channel; the channel properties
		/// below forward to the domain application model.
		/// </summary>
		public IProjectEventChannel ProjectEventChannel
		{
			get
			{
				return DomainApplicationModel.ProjectManager;
			}
		}

		public ModelingElementEventChannel ModelingElementEventChannel
		{
			get
			{
				return DomainApplicationModel.ModelingElementEventChannel;
			}
		}

		public DomainElementEventChannel DomainElementEventChannel
		{
			get
			{
				return DomainApplicationModel.DomainElementEventChannel;
			}
		}

		public IScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return DomainApplicationModel.ScenarioEventChannel;
			}
		}

		/// <summary>
		/// OwnerFormDelegate is passed in at construction, so set it before the first access. Later
		/// assignments do not reach an already built tree model.
		/// </summary>
		public SCADAConnectSimulatorTreeViewControlModel TreeViewControlModel
		{
			get
			{
				if (m_treeViewControlModel == null)
				{
					m_treeViewControlModel = new SCADAConnectSimulatorTreeViewControlModel(DomainApplicationModel, this, SelectFromDrawingAssistanceFormHelper, FeatureManager, null, OwnerFormDelegate);
				}
				return m_treeViewControlModel;
			}
		}

		public GetOwnerFormDelegate OwnerFormDelegate
		{
			get; set;
				
		}

		/// <summary>
		/// Static, like the dictionary, so defaults are loaded once for all instances.
		/// </summary>
		private static bool QuickAddDefaultsLoaded
		{ 
			get;
			set;
		}

		/// <summary>
		/// Created on first use; no code clears or replaces it afterwards.
		/// </summary>
		private static IDictionary<string, object> DefaultQuickAddValues
		{
			get
			{
				if (m_defaultQuickAddValues == null)
				{
					m_defaultQuickAddValues = new Dictionary<string, object>();
				}
				return m_defaultQuickAddValues;
			}
		}

		private ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper { get; set; }

		/// <summary>
		/// Requires the domain application model to also implement IMappingApplicationModel.
		/// </summary>
		private IFeatureManager FeatureManager
		{
			get
			{
				return ((IMappingApplicationModel)DomainApplicationModel).FeatureManager;
			}
		}

		private bool IsFireDemandsHighlightEnabled
		{
			get
			{
				return m_isFireDemandsHightEnabled;
			}
			set
			{
				m_isFireDemandsHightEnabled = value;
			}
		}

		private bool IsPipeBreaksHighlightEnabled
		{
			get
			{
				return m_isPipeBreaksHightEnabled;
			}
			set
			{
				m_isPipeBreaksHightEnabled = value;
			}
		}
		
		private bool IsShutdownsHighlightEnabled {  get; set; }

		private bool IsPowerOutagessHighlightEnabled { get; set; }

		/// <summary>
		/// Each handler filters on its own flag and element types. They run in this order, and an
		/// exception rethrown by one skips the ones after it.
		/// </summary>
		private void HandleDomainElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			HandleFireDemandsHightlight(e);
			HandlePipeBreaksHighlight(e);
			HandleShutdownsHighlight(e);
			HandlePowerOutagesHighlight(e);
		}

		/// <summary>
		/// Passed as a delegate to the options grid; calling it builds the tree view model if it
		/// does not exist yet.
		/// </summary>
		private SCADAConnectSimulatorTreeEditorModel GetSCADAConnectTreeModel()
		{
			return TreeViewControlModel.SCADAConnectSimulatorTreeModel;
		}
	}
}
