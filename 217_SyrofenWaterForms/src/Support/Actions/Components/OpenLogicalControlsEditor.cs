/*
 * Opens the logical controls editor as a modeless form for the current project. An optional
 * element type and element filter can be applied to an editor that is already open or to a new
 * one. The control, condition and action managers are fetched up front so that their working units
 * can be reset in two places: when the editor closes, or when building or showing the form throws.
 * Feature tracking starts when the form is built and stops when it closes, and the wait cursor is
 * always put back in a finally block.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain.ModelingObjects.Water.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Actions.Components
{
    /// <summary>
    /// Open logical control editor
    /// </summary>
    public class OpenLogicalControlsEditor : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Construction

        /// <summary>
        /// Passes -1 for both filter values, and these are forwarded unchanged to the form.
        /// </summary>
        public OpenLogicalControlsEditor(IQueryGraphicalApplicationState queryApplicationState)
            : this(queryApplicationState, -1, -1)
        {
        }

        public OpenLogicalControlsEditor(IQueryGraphicalApplicationState queryApplicationState, int filterElementTypeID, int filterElementID)
            : base("OpenLogicalControlsEditor", queryApplicationState)
        {
            FilterElementTypeID = filterElementTypeID;
            FilterElementID = filterElementID;
        }

        #endregion

        #region ILegacyActionBase Members

        /// <summary>
        /// Returns true after showing the form; any exception is rethrown after the working units
        /// have been reset.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // The three managers are fetched before the try so that the outer catch can
            // reset their working units if building or showing the form throws.
            IControlManager controlsManager = (IControlManager)project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
            IControlManager conditionsManager = (IControlManager)project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
            IControlManager actionsManager = (IControlManager)project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
            try
            {
                // The form model is built before the registry is asked for a form, even if an
                // existing form ends up being shown.
                LogicalControlsEditorFormModel formModel = new LogicalControlsEditorFormModel(applicationModel, project);

                // An editor that is already registered for the project gets the new filter applied
                // directly, because the factory below sets filter values only on a newly created
                // form.
                LogicalControlsEditorForm f =
                    ModelessFormRegistry.Current.GetForm(project, typeof(LogicalControlsEditorForm)) as LogicalControlsEditorForm;

                if (f != null)
                {
                    f.Filter(FilterElementTypeID, FilterElementID);
                }

                // The inner finally restores the default cursor before the outer catch runs, so
                // the cursor is reset on both success and failure.
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    // When the editor is already open, the tracking mark for this call is ignored.
                    if (ModelessFormRegistry.Current.IsFormOpen(project, typeof(LogicalControlsEditorForm)))
                    {
                        applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
                    }

                    ModelessFormRegistry.Current.ShowForm(project, typeof(LogicalControlsEditorForm), delegate()
                    {
                        applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ComponentsControls);

                        LogicalControlsEditorForm form = new LogicalControlsEditorForm(formModel);
                        // A new form takes the filter values as properties rather than through a
                        // Filter call.
                        form.FilterElementTypeID = FilterElementTypeID;
                        form.FilterElementID = FilterElementID;

                        form.FormClosed += delegate(object sender, FormClosedEventArgs e)
                        {
                            // Reset the working units each time this form is closed.
                            // This will allow associated model curves (ie: controls 
                            // are associated with curves) to be deleted without
                            // forcing the user to close and open the editor.
                            //
                            if (project != null && project.IsOpen)
                            {
                                controlsManager.ResetWorkingUnits();
                                conditionsManager.ResetWorkingUnits();
                                actionsManager.ResetWorkingUnits();
                            }

                            // Stop feature tracking
                            //
                            applicationModel.LicensedFeatureSet.StopFeatureTracking(
                                project, FeatureTrackingGUIDs.ComponentsControls);
                        };

                        return form;
                    },
                    applicationModel.UserInterface.OwnerWindow);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch
            {
                // Runs only when building or showing the form fails, so working units are not left
                // held; otherwise the FormClosed handler resets them when the editor closes.
                actionsManager.ResetWorkingUnits();
                conditionsManager.ResetWorkingUnits();
                controlsManager.ResetWorkingUnits();
                throw;
            }

            return true;
        }

        /// <summary>
        /// Returns the same GUID used to start and stop tracking in ExecuteImpl.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get
            {
                return FeatureTrackingGUIDs.ComponentsControls;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// These hold -1 unless the three-argument constructor received other values.
        /// </summary>
        private int FilterElementTypeID { get; set; }
        private int FilterElementID { get; set; }

        #endregion
    }
}
