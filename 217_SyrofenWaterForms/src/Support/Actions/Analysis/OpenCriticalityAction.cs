/*
 * Opens the criticality window as a modeless form for the current project and records its use as a
 * licensed feature. ExecuteImpl reads the application model and project from the application
 * state, then passes the form registry a factory delegate that builds the whole chain: a component
 * model, a parent form model that shares the same segmentation model, and the form. The delegate
 * starts feature tracking, and a FormClosed handler stops it again.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using System.Windows.Forms;

namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    /// <summary>
    /// Opens the criticality form and starts as segmentation
    /// </summary>
    public class OpenCriticalityAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenCriticalityAction(IQueryGraphicalApplicationState queryApplicationState, ICriticalitySegmentationModel criticalitySegmentationModel)
            : base("OpenCriticalityAction", queryApplicationState)
        {
            CriticalitySegmentationModel = criticalitySegmentationModel;
        }

        #region ILegacyActionBase Members

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // If a criticality form is already open for this project, the pending tracking mark is
            // told to be ignored before ShowForm is called.
            if (ModelessFormRegistry.Current.IsFormOpen(project, typeof(CriticalityParentForm)))
            {
                applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
            }

            ModelessFormRegistry.Current.ShowForm(
                project,
                typeof(CriticalityParentForm),
                delegate()
                {
                    // Tracking starts inside the factory, so it begins only when a form is
                    // actually built, and it is paired with the stop in FormClosed.
                    applicationModel.LicensedFeatureSet.StartFeatureTracking(
                        project, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisCriticality);

                    IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
                    LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

                    // The component model and the parent form model receive the same segmentation
                    // model that came in through the constructor.
                    var supportingComponentModel =
                        new CriticalityComponentModel(CriticalitySegmentationModel, applicationModel, featureManager, layoutController);

                    var model =
                        new CriticalityParentFormModel(CriticalitySegmentationModel, applicationModel, supportingComponentModel);

                    CriticalityParentForm form = new CriticalityParentForm(model);
                    // The component model needs the form as its user interface, so this call can
                    // only happen after the form has been constructed.
                    supportingComponentModel.SetCriticalityUserInterface(form);

                    // The handler captures project and applicationModel, so tracking is stopped
                    // for the project that was current when the form was built.
                    form.FormClosed += delegate(object sender, FormClosedEventArgs e)
                    {
                        // Stop feature tracking
                        //
                        applicationModel.LicensedFeatureSet.StopFeatureTracking(
                            project, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisCriticality);
                    };

                    return form;
                },
                applicationModel.UserInterface.OwnerWindow);

            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set once by the constructor and read only inside the factory delegate.
        /// </summary>
        private ICriticalitySegmentationModel CriticalitySegmentationModel { get; set; }

        #endregion
    }
}
