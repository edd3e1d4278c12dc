/*
 * Drives the editor form for a single system head curve. It checks whether the curve's pump is a
 * variable speed pump, and warns when such a pump has no results in the active scenario. It also
 * computes the curve graph plus a results table for chosen time steps. The single-element editor
 * model underneath is created on first access and disposed with the form model. Graph models are
 * built with a pressure engine license provider and the numerical engine from the base class. The
 * flow used for computing is the curve's maximum flow, and pumps are the only element type
 * offered.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LicensingFacade;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Support.Mixed;
using Syrofen.Water.Forms.Support.Components.Curves;
using System.Windows;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public class SystemHeadCurveSingleElementEditorFormModel : GeneralCurveSingleElementEditorFormModelBase
	{
		private SystemHeadCurveSingleElementEditorModel m_editorModelSystemHeadCurve;

		public SystemHeadCurveSingleElementEditorFormModel(IApplicationModel aapplicationModel, GeneralCurveElementBase currentElement, IFeatureManager featureManager) : base("SystemHeadCurveSingleElementEditorFormModel", aapplicationModel, currentElement, featureManager) { }

		/// <summary>
		/// Opens the BE help topic.
		/// </summary>
		public void OpenBeSearch() {
			this.ApplicationModel.GetActionFactory<ActionFactory>().GetOpenBeHelpTopicAction(BeHelpTopicType.SystemHeadCurves).Execute();
		}
		/// <summary>
		/// Returns false when the curve has no element id (0) or its element has been deleted from
		/// the data set. Otherwise it reads the standard pump's Physical_IsVariableSpeedPump field
		/// for that element.
		/// </summary>
		public bool IsVSP() {
			IDomainProject project = (IDomainProject)(DomainApplicationModel.ProjectManager.CurrentProject);
			IDomainDataSet dataSet = project.DomainDataSet;

			//if element id is set
			//   and element no longer exists
			if (CurrentElement.ElementId > 0 && !dataSet.Exists(CurrentElement.ElementId)) {
				//can not load.
				return false;
			}

			if (CurrentElement.ElementId == 0) {
				return false;
			}

			IField isVSPField	= dataSet.FieldManager.DomainElementField("Physical_IsVariableSpeedPump", "Physical", "StandardPump");
			bool isVSP			= (bool)isVSPField.GetValue(CurrentElement.ElementId);

			return isVSP;
		}

		/// <summary>
		/// Shows a warning only for a variable speed pump whose active scenario has no results from
		/// the main numerical engine; the warning names the scenario and is parented to
		/// OwnerWindow.
		/// </summary>
		public void ShowVSPMessage(Object ownerWindow) {
			IDomainProject project = (IDomainProject)(DomainApplicationModel.ProjectManager.CurrentProject);
			IDomainDataSet dataSet = project.DomainDataSet;

			//if element id is set
			//   and element no longer exists
			if (CurrentElement.ElementId > 0 && !dataSet.Exists(CurrentElement.ElementId)) {
				return; //can not load.
			}

			if (IsVSP()) {
				IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
				IResultManager resultManager = scenario.ResultManager(dataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
				if (!resultManager.HasResults) {
					MessageBoxLibrary.ShowWarning((System.Windows.Forms.IWin32Window)OwnerWindow, TextManager.Current["SystemHeadCurve_VSPNoResultsAvailable", new string[] { scenario.Label }]
						, ApplicationDescription.Label);
				}
			}
		}

		public override void Dispose() {
			if (m_editorModelSystemHeadCurve != null) {
				m_editorModelSystemHeadCurve.Dispose();
			}
			m_editorModelSystemHeadCurve = null;
			base.Dispose();
		}

		/// <summary>
		/// Computes with one graph model. On success it builds a second graph model, reinitialized
		/// from the first one's flow and head fields, to feed a new results table, and disposes the
		/// previous table. On failure the last time steps and the table are cleared and null is
		/// returned. EndCompute runs in the finally, which also disables the owner window on both
		/// paths.
		/// </summary>
		public override IGraphModel Compute(int[] selectedTimes) {
			StartCompute();
			try {
				GeneralCurveGraphModelBase newModel = NewGeneralCurveGraphModel();
				if (newModel.Compute(CurrentElement.ElementId, Flow, CurrentElement.NumberOfIntervals, GetTimeSteps(selectedTimes))) {
					// Recorded only after a successful compute, so LastComputedTimeSteps matches
					// the table built below.
					LastComputedTimeSteps = selectedTimes;
					if (GeneralCurveTableModel != null) {
						GeneralCurveTableModel.Dispose();
					}

					GeneralCurveGraphModelBase graphModel = NewGeneralCurveGraphModel();
					graphModel.ReinitializeGraph(CurrentElement.ElementId, GetTimeSteps(selectedTimes), CurrentElement.NumberOfIntervals, newModel.FlowFields, newModel.HeadFields);
					SetGeneralCurveTableModel(new GeneralCurveTableEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, graphModel,	((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, "GeneralCurveResultsTable"));

					return newModel;
				}

				LastComputedTimeSteps = null;
				if (GeneralCurveTableModel != null) {
					GeneralCurveTableModel.Dispose();
				}

				SetGeneralCurveTableModel(null);
				return null;
			} finally {
				EndCompute();
				FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
			}
		}

		public override GeneralCurveSingleElementEditorModelBase SingleElementEditorModel {
			get {
				// Built on first access from the current project and element; Dispose releases it
				// and resets the field.
				if (m_editorModelSystemHeadCurve == null) {
					m_editorModelSystemHeadCurve = new SystemHeadCurveSingleElementEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject);
				}
				return m_editorModelSystemHeadCurve;
			}
		}

		/// <summary>
		/// Casts the model back to its concrete type; the cast holds because this class's
		/// SingleElementEditorModel creates a SystemHeadCurveSingleElementEditorModel.
		/// </summary>
		public SystemHeadCurveSingleElementEditorModel SystemHeadCurveEditorModel {
			get { return (SystemHeadCurveSingleElementEditorModel)SingleElementEditorModel; }
		}

		public new SystemHeadCurveElement SystemHeadCurve {
			get { return (SystemHeadCurveElement)base.CurrentElement; }
		}

		public override string SelectInDrawingLabel {
			get { return TextManager.Current["SystemHeadCurve_SelectInDrawingLabel"]; }
		}

		protected override GeneralCurveGraphModelBase NewGeneralCurveGraphModel() {
			ILicenseProvider licenseProvider = new PressureEngineLicenseProvider(LicensedFeatureSet.GetActiveLicense(), FeatureTrackingGUIDs.AnalysisCompute, FeatureTrackingGUIDs.AnalysisComputeSCADA);
			return new SystemHeadCurveGraphModel(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement, NumericalEngine, licenseProvider);
		}

		/// <summary>
		/// When the application does not support multiple system head curve times, the base ranges
		/// are replaced by a single entry of 0.0, so only one time is offered.
		/// </summary>
		protected override TimeRangeElementManager NewTimeRangeElementManager() {
			TimeRangeElementManager manager = base.NewTimeRangeElementManager();
			if (!((IWaterApplicationModel)(this.ApplicationModel)).SupportsMultipleSystemHeadCurveTimes) {
				manager.Clear();
				manager.Add(0.0);
			}
			return manager;
		}

		protected override int[] ElementTypeIds {
			get {
				return new int[]{
						(int)WaterDomainElementType.Pump
				};
			}
		}

		/// <summary>
		/// The curve's maximum flow is the flow that Compute passes to the graph model.
		/// </summary>
		protected override double Flow {
			get { return SystemHeadCurve.MaximumFlow; }
		}

		protected double MaximumSystemHead {
			get { return SystemHeadCurve.MaximumSystemHead; }
		}

		protected double MinimumSystemHead {
			get { return SystemHeadCurve.MinimumSystemHead; }
		}

		protected bool SpecifyVerticalAxisLimits {
			get { return SystemHeadCurve.SpecifyVerticalAxisLimits; }
		}
	}
}
