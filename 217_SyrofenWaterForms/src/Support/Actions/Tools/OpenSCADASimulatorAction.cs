/*
 * Opens one of two SCADA simulator windows as a modeless form. For a non-water product, or a water
 * product whose HMI product is Water, it shows the simulator form registered per project.
 * Otherwise it shows the water simulator form, built with a SelectFromDrawingAssistanceFormHelper
 * and registered by type alone. In both branches feature tracking starts when the form factory
 * runs and stops when the form closes. When the branch's form is already open, the licensed
 * feature set is told to ignore the tracking mark before ShowForm is called.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;

namespace Syrofen.Water.Forms.Support.Actions.Tools {
    /// <summary>
    /// Opens the WaterSCADAsimulator
	/// Either WaterSCADA interactive or GenericSCADA interactive, depending on application license
    /// </summary>
	public class OpenSCADASimulatorAction : ActionBase<bool, IQueryGraphicalApplicationState> {
        #region Constructors and Destructor

        public OpenSCADASimulatorAction(IQueryGraphicalApplicationState queryApplicationState) : base("OpenSCADASimulatorAction", queryApplicationState) {}

        #endregion

        #region ActionBase Overrides

		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			IProject project = queryApplicationState.QueryCurrentProject<IProject>();
			WaterParentFormUIModelBase userInterface = queryApplicationState.QueryUIAdapter<WaterParentFormUIModelBase>();
				
			// Typed as the base model so either branch can assign its own model; each factory
			// delegate captures it.
			SCADASimulatorFormModel formModel = null;

			if (!SCADAFormsLibrary.GetIsWaterProduct(applicationModel.Description) || applicationModel.Description.HmiProduct == HmiProduct.Water)
			{
				if (ModelessFormRegistry.Current.IsFormOpen(project, typeof(SCADASimulatorForm)))
				{
					applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
				}

				formModel = new SCADASimulatorFormModel(applicationModel, userInterface);
				ModelessFormRegistry.Current.ShowForm(project, typeof(SCADASimulatorForm), delegate
																		{
																			// Tracking starts inside the factory, so it begins
																			// whenever a form instance is built. The FormClosed
																			// handler stops the same feature id, keeping one
																			// start and one stop per form.
																			applicationModel.LicensedFeatureSet.StartFeatureTracking(null, FeatureTrackingGUIDs.ToolsSCADASimulator);
																			SCADASimulatorForm scadaSimForm = new SCADASimulatorForm(formModel);
																			scadaSimForm.FormClosed += delegate { applicationModel.LicensedFeatureSet.StopFeatureTracking(null, Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsSCADASimulator); };
																			return scadaSimForm;
																		}, 
																		applicationModel.UserInterface.OwnerWindow);
			}
			else
			{
				// The open-form check passes a null project, matching the project-less ShowForm
				// overload used in this branch.
				if (ModelessFormRegistry.Current.IsFormOpen(null, typeof(SCADAWaterSimulatorForm)))
				{
					applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
				}

				SelectFromDrawingAssistanceFormHelper formHandler = new SelectFromDrawingAssistanceFormHelper(applicationModel);
				formModel = new SCADAWaterSimulatorFormModel(applicationModel, userInterface, formHandler);
				// This branch registers the form by type only, not per project as in the branch
				// above.
				ModelessFormRegistry.Current.ShowForm(typeof(SCADAWaterSimulatorForm), delegate
																		{
																			applicationModel.LicensedFeatureSet.StartFeatureTracking(null, FeatureTrackingGUIDs.ToolsSCADASimulator);
																			SCADAWaterSimulatorForm scadaSimForm = new SCADAWaterSimulatorForm(formModel);
																			scadaSimForm.FormClosed += delegate { applicationModel.LicensedFeatureSet.StopFeatureTracking(null, Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsSCADASimulator); };
																			return scadaSimForm;
																		},
																		applicationModel.UserInterface.OwnerWindow);
			}
			
			return true;
		}

		#endregion
	}
}
