using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.ScenarioSetup;
using Syrofen.StormSewer.Forms.ScenarioSetup;

namespace Syrofen.StormSewer.Support.Actions.Analysis.Scenarios
{
    /// <summary>
    /// Opens the scenario setup dialog and, when it is closed with OK, creates the alternatives
    /// and scenarios it describes.
    /// </summary>
    public class OpenScenarioCreatorAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
    {
        public OpenScenarioCreatorAction(IQueryApplicationState queryApplicationState, bool onFileNew)
            : base("OpenScenarioCreatorAction", queryApplicationState)
        {
            OnFileNew = onFileNew;
        }

        /// <summary>
        /// Returns the creator's answer (true when it was cancelled); false when the dialog is
        /// not closed with OK.
        /// </summary>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            ScenarioSetupFormModel formModel = new ScenarioSetupFormModel(applicationModel);
            ScenarioSetupForm form = new ScenarioSetupForm(formModel);
            try
            {
                if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK)
                {
                    return formModel.CreateScenarios(OnFileNew);
                }
            }
            finally
            {
                form.Dispose();
            }
            return false;
        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.AnalysisScenarios; }
        }

        private bool OnFileNew { get; set; }
    }
}
