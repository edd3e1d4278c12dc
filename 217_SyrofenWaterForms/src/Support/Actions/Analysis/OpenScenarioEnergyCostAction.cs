/*
 * Shows the scenario energy cost dialog modally and tracks its use as a licensed feature for the
 * current project. The wait cursor is set before the form model and form are built, and it is
 * cleared when the form's Load event fires. Tracking starts just before the dialog is shown and is
 * stopped in a finally block.
 */
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;

namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    public class OpenScenarioEnergyCostAction : ActionBase<bool, IQueryApplicationState>
    {
        public OpenScenarioEnergyCostAction(IQueryApplicationState queryApplicationState)
            : base("OpenScenarioEnergyCostAction", queryApplicationState)
        { }

        #region ILegacyActionBase Members

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IProject project = queryApplicationState.QueryCurrentProject<IProject>();

            // The wait cursor covers the time spent building the model and form; the Load handler
            // below puts back the default cursor once the form appears.
            Cursor.Current = Cursors.WaitCursor;

            EnergyCostsFormModel formModel = new EnergyCostsFormModel("EnergyCostsFormModel", applicationModel);

            EnergyCostsForm connectivityForm = 
                new EnergyCostsForm(formModel);

            connectivityForm.Load +=
                delegate
                {
                    Cursor.Current = Cursors.Default;
                };

            // Start feature tracking.
            applicationModel.LicensedFeatureSet.StartFeatureTracking(
                project, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisScenarioEnergyCost);

            // The finally block stops tracking even when ShowDialog throws, so every start is
            // matched by a stop.
            try
            {
                FormLibrary.ShowDialog(connectivityForm, applicationModel.UserInterface.OwnerWindow, true);
            }
            finally
            {
                // Stop feature tracking
                applicationModel.LicensedFeatureSet.StopFeatureTracking(
                    project, Syrofen.Framework.Application.FeatureTrackingGUIDs.AnalysisScenarioEnergyCost);
            }

            // Always returns true; the dialog result is not checked.
            return true;
        }

        #endregion

        /// <summary>
        /// Returns a fresh energy cost form model bound to the given application model. It is
        /// virtual, so a derived action can supply a different model.
        /// </summary>
        protected virtual EnergyCostsFormModel GetNewEnergyCostsFormModel(IApplicationModel applicationModel)
        {
            return new EnergyCostsFormModel("EnergyCostsFormModel", applicationModel);
        }
    }
}
