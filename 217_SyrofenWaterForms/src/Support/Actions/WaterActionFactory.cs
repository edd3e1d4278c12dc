/*
 * Builds the water product's actions, each bound to the application state held by the graphical
 * factory base. Most methods construct an action from that state plus the caller's arguments. The
 * state is fetched through GetQueryApplicationState as either the graphical or the plain query
 * interface, whichever the action takes. The parameterless overloads pass -1 as the ids. The
 * pump-id overload builds a performance study for the current project. The pump curve method picks
 * an action by element type and records a feature-tracking mark. The energy pricing editor method
 * is virtual and returns null here.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Reporting.Presentation;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Tools;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Forms.Tools;
using Syrofen.Water.Forms.Support.Actions.Alternatives;
using Syrofen.Water.Forms.Support.Actions.Analysis;
using Syrofen.Water.Forms.Support.Actions.Components;
using Syrofen.Water.Forms.Support.Actions.EditorModel.Scenarios.CalculationOptions;
using Syrofen.Water.Forms.Support.Actions.Graphing;
using Syrofen.Water.Forms.Support.Actions.Graphing.PumpPerformance;
using Syrofen.Water.Forms.Support.Actions.Tools;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance;
using Syrofen.Water.Forms.Support.Tools;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions {
	/// <summary>
	/// Every call creates a new action object; the class itself keeps no fields.
	/// </summary>
	public class WaterActionFactory : GraphicalActionFactory {
		public WaterActionFactory(IQueryGraphicalApplicationState queryApplicationState) : base(queryApplicationState)
		{}

		// Alternatives

		public OpenDemandAlternativeAction GetOpenDemandAlternativeAction(AlternativeEditedEventArgs e)
		{
			// The edited-alternative event arguments go to the action unchanged.
			return new OpenDemandAlternativeAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), e);
		}

		/// <summary>The fire flow constraints editor on the alternative (null: the active scenario's), as a dialog when modal.</summary>
		public EditFireFlowConstraintsAction GetEditFireFlowConstraintsAction(IAlternative alternative, bool modal)
		{
			return new EditFireFlowConstraintsAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), alternative, modal);
		}

		// Control Elements

		public OpenZonesEditorAction GetOpenZonesEditorAction()
		{
			return new OpenZonesEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}
		public OpenAlertMessageAction GetOpenAlertMessageAction()
		{
			return new OpenAlertMessageAction(GetQueryApplicationState<IQueryApplicationState>());
		}
		public OpenLogicalControlsEditor OpenLogicalControlsEditor()
		{
			// Passes -1 for both the element type id and the element id, so both overloads build
			// the editor the same way.
			return OpenLogicalControlsEditor(-1, -1);
		}

		public OpenControlSetsAction OpenControlSetsAction()
		{
			return new OpenControlSetsAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		public OpenLogicalControlsEditor OpenLogicalControlsEditor(int elementTypeID, int elementID)
		{
			// Uses the private QueryApplicationState property at the bottom of the class, which
			// resolves the graphical state.
			return new OpenLogicalControlsEditor(QueryApplicationState, elementTypeID, elementID);
		}

		#region Equation Curves Miscellaneous

		public OpenMinorLossCoefficientsEditor OpenMinorLossCoefficientsEditor()
		{
			return OpenMinorLossCoefficientsEditor(-1);
		}

		public OpenMinorLossCoefficientsEditor OpenMinorLossCoefficientsEditor(int id)
		{
			return new OpenMinorLossCoefficientsEditor(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
		}

		public OpenPatternEditorAction GetOpenPatternEditorAction(IDictionary supportedPatternTypes, int elementID)
		{
			return new OpenPatternEditorAction(GetQueryApplicationState<IQueryApplicationState>(), supportedPatternTypes, elementID);
		}

		#endregion

		#region SCADA Actions

		public OpenPumpDefinitionEditorAction GetOpenPumpDefinitionEditorAction(bool supportsEfficiency, bool supportsNPSH)
		{
			// The efficiency and NPSH flags go to the action with -1 as its last argument; the id
			// overload below passes only the id.
			return new OpenPumpDefinitionEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), supportsEfficiency, supportsNPSH, -1);
		}

		public OpenPumpDefinitionEditorAction GetOpenPumpDefinitionEditorAction(int id)
		{
			return new OpenPumpDefinitionEditorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), id);
		}


		public virtual OpenScadaSignalAction GetOpenScadaSignalAction(int elementID)
		{
			// Virtual so a derived factory can return its own signal action.
			return new OpenScadaSignalAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), elementID);
		}

		#endregion

		/// <summary>
		/// Returns the Open performance study action, with the selection criteria filled out.
		/// </summary>
		/// <param name="performanceStudy">The performance study that should be loaded source.</param>
		/// <param name="isEditing">Open the study in editing mode</param>
		public OpenPerformanceStudyAction GetOpenPerformanceStudyAction(PerformanceStudy performanceStudy, bool isEditing)
		{
			return new OpenPerformanceStudyAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), performanceStudy, isEditing);
		}

		public OpenPerformanceStudyAction GetOpenPerformanceStudyAction(int pumpID)
		{
			// Builds a new PerformanceStudy for the pump from the current project's data set and
			// numeric presentation manager, then opens it with editing off.
			IQueryApplicationState queryApplicationState = GetQueryApplicationState<IQueryApplicationState>();
			IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			int scenarioID = domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
			PerformanceStudy performanceStudy = new PerformanceStudy(domainProject.DomainDataSet, domainProject.NumericPresentationManager, pumpID);
			return GetOpenPerformanceStudyAction(performanceStudy, false);
		}

		public ActionBase<bool, IQueryApplicationState> GetPumpCurveAction(int elementID)
		{
			IDomainProject currentProject = GetQueryApplicationState<IQueryApplicationState>().QueryCurrentProject<IDomainProject>();
			IApplicationModel applicationModel = QueryApplicationState.QueryApplicationModel<IApplicationModel>();			
			// Looks up the element's type id and compares it with the standard pump and variable
			// speed pump battery managers. Each match records its own feature-tracking mark before
			// returning the matching curve action.
			if (currentProject.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.StandardPumpElementManager)
			{
				applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.PumpCurve);
				return new OpenPumpCurveAction(GetQueryApplicationState<IQueryApplicationState>(), elementID);
			}
			else if (currentProject.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
			{
				applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.VSPBPumpCurve);
				return new OpenVSPBPumpCurveAction(GetQueryApplicationState<IQueryApplicationState>(), elementID);
			}
			// Any other element type yields null and records no mark, so callers must handle a
			// null action.
			return null;
		}


		#region SCADA Pump Performance Actions

		public OpenPumpPerformanceCurveAction GetOpenPumpPerformanceCurveAction(PerformanceStudy performanceStudy)
		{
			return new OpenPumpPerformanceCurveAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), performanceStudy);
		}

		#endregion


		#region EnergyCost Actions

		/// <summary>
		/// Virtual with a null default, which a derived factory can override; callers of this base
		/// version get null.
		/// </summary>
		public virtual ActionBase<bool, IQueryApplicationState> GetOpenEnergyPricingEditorAction()
		{
			return null;
		}

		#endregion


		#region Calculation Options

		public SelectLiquidAction GetSelectLiquidAction(IDomainElementEditorModel editorModel, IDomainField field)
		{
			// The editor model and field go to the action as given.
			return new SelectLiquidAction(GetQueryApplicationState<IQueryApplicationState>(), editorModel,field);
		}


		#endregion


		#region Tools
	
		public OpenSCADALogAction GetOpenSCADALogAction()
		{
			return new OpenSCADALogAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		public OpenSCADASimulatorAction GetOpenSCADASimulatorAction()
		{
			return new OpenSCADASimulatorAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		public OpenSCADAInitialSettingsImportAction GetOpenSCADAInitialSettingsImportAction()
		{
			return new OpenSCADAInitialSettingsImportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		/// <summary>
		/// ownerWindow may be null; the action then parents the import form to the application's
		/// main window.
		/// </summary>
		public OpenSCADACalibratorImportAction GetOpenSCADACalibratorImportAction(object ownerWindow, int studyId)
		{
			return new OpenSCADACalibratorImportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), ownerWindow, studyId);
		}

		public OpenSCADAHistoricalOverridesImportAction GetOpenSCADAHistoricalOverridesImportAction()
		{
			return new OpenSCADAHistoricalOverridesImportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		public OpenOPCPublishingAction GetOpenSCADAResultsPublishingAction(object ownerWindow)
		{
			// The given owner window is disabled together with the application's main window while
			// the publishing form is open.
			return new OpenOPCPublishingAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), ownerWindow);
		}

		public OpenAutoComputeAction GetOpenAutoComputeAction()
		{
			return new OpenAutoComputeAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		/// <summary>
		/// The caller supplies the project and progress indicator; the action is not left to query
		/// them from the state.
		/// </summary>
		public LogicalControlsImportAction GetLogicalControlsImportAction(IDomainProject domainProject,
																			IProgressIndicator progressIndicator)
		{
			return new LogicalControlsImportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
													domainProject, progressIndicator);
		}

		public OpenTrainingAutoComputeAction GetOpenTrainingAutoComputeAction()
		{
			return new OpenTrainingAutoComputeAction(
				GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}

		public LogicalControlsExportAction GetLogicalControlsExportAction(IDomainProject domainProject,
																			IProgressIndicator progressIndicator)
		{
			// Like the import method above, the project and progress indicator come from the
			// caller.
			return new LogicalControlsExportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(),
													domainProject, progressIndicator);
		}
		

		#endregion

		#region Analysis
		public OpenCriticalityAction GetOpenCriticalityAction(ICriticalitySegmentationModel segmentationModel)
		{
			// The segmentation model is forwarded to the criticality action as given.
			return new OpenCriticalityAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), segmentationModel);
		}

		public OpenScenarioEnergyCostAction GetOpenScenarioEnergyCostAction()
		{
			return new OpenScenarioEnergyCostAction(GetQueryApplicationState<IQueryApplicationState>());
		}
		#endregion

		/// <summary>A hydropneumatic tank's pressure against its liquid volume.</summary>
		public OpenHydropneumaticTankCurveAction GetOpenHydropneumaticTankCurveAction(int tankID)
		{
			return new OpenHydropneumaticTankCurveAction(GetQueryApplicationState<IQueryApplicationState>(), tankID);
		}

		/// <summary>The water load builder on the given input layers (null: the standard ones).</summary>
		public OpenWaterLoadBuilderAction GetOpenLoadBuilderAction(Syrofen.LoadBuilder.Calculations.IDataSet dataSet)
		{
			return new OpenWaterLoadBuilderAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), dataSet);
		}

		public AssignTapsToLinksAction GetAssignTapsToLinksAction()
		{
			return new AssignTapsToLinksAction(GetQueryApplicationState<IQueryGraphicalApplicationState>());
		}
		public SCADASignalSearchAction GetSCADASignalSearchAction(string dataSourceTypeFieldName)
		{
			// The data source type field name is forwarded as given.
			return new SCADASignalSearchAction(GetQueryApplicationState<IQueryApplicationState>(), dataSourceTypeFieldName);
		}


		/// <summary>
		/// Private shorthand for the graphical query state, used by the logical controls editor
		/// overload and the pump curve method.
		/// </summary>
		IQueryGraphicalApplicationState QueryApplicationState
		{
			get { return GetQueryApplicationState<IQueryGraphicalApplicationState>(); }
		}
	}
}
