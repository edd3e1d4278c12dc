/*
 * Builds the critical storm scenario wizard, shows it as a modal dialog, and returns the
 * ScenarioWizard from its form model when the user accepts it. The form model creates five page
 * models, and each is wrapped in a page control and added to the form. The form is disposed
 * however the dialog ends. Any result other than OK gives null, which RunScenarioWizardAction
 * treats as a cancel.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis.Wizard
{
    /// <summary>
    /// Open the Critical Storm Scenario Wizard.
    /// </summary>
    /// <see cref="ScenarioWizardForm"/>
    public class OpenScenarioWizardAction : ActionBase<ScenarioWizard, IQueryApplicationState>
    {
        public OpenScenarioWizardAction(IQueryApplicationState queryApplciationState)
            : base("OpenScenarioWizardAction", queryApplciationState) { }

        /// <summary>
        /// Implementation of the action.
        /// </summary>
        /// <param name="queryApplicationState"></param>
        /// <returns></returns>
        protected override ScenarioWizard ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Clears the tracking mark rather than recording one. RunScenarioWizardAction records
            // the wizard's mark before it runs this action.
            applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

            ScenarioWizardFormModel sherpaStormWizardFormModel = new ScenarioWizardFormModel(applicationModel);

            ScenarioWizardForm scenarioWizardForm = new ScenarioWizardForm(sherpaStormWizardFormModel, 6);

            scenarioWizardForm.HelpManager = new HtmlHelp(applicationModel.Description.HelpFile);

            scenarioWizardForm.Text = sherpaStormWizardFormModel.Label;

            // Every page model is made by the same form model whose ScenarioWizard is returned
            // below.
            ScenarioWizardPageModelBase calculationOptionsPageModel = sherpaStormWizardFormModel.NewCalculationOptionsPageModel();
            ScenarioWizardPageModelBase creatorPreviewPageModel = sherpaStormWizardFormModel.NewCreatorPreviewPageModel();
            ScenarioWizardPageModelBase profileSetupPageModel = sherpaStormWizardFormModel.NewProfileSetupPageModel();
            ScenarioWizardPageModelBase stormEventGroupPageModel = sherpaStormWizardFormModel.NewStormEventGroupPageModel();
            ScenarioWizardPageModelBase alternativeTypesPageModel = sherpaStormWizardFormModel.NewAlternativeTypesPageModel();

            // Pages are added in this sequence, which differs from the order their models were
            // created in.
            scenarioWizardForm.AddPage(new ScenarioWizardStormEventGroupPage(stormEventGroupPageModel));
            scenarioWizardForm.AddPage(new ScenarioWizardProfileSetupPage(profileSetupPageModel));
            scenarioWizardForm.AddPage(new ScenarioWizardCreatorPreviewPage(creatorPreviewPageModel));
            scenarioWizardForm.AddPage(new ScenarioWizardAlternativeTypesPage(alternativeTypesPageModel));
            scenarioWizardForm.AddPage(new ScenarioWizardCalculationOptionsPage(calculationOptionsPageModel));

            // The finally disposes the form on OK, on cancel, or if ShowDialog throws.
            try
            {
                if (FormLibrary.ShowDialog(scenarioWizardForm, applicationModel.UserInterface.OwnerWindow, false) == System.Windows.Forms.DialogResult.OK)
                {
                    // The wizard is taken as the return value before the finally disposes the
                    // form.
                    return sherpaStormWizardFormModel.ScenarioWizard;
                }
            }
            finally
            {
                scenarioWizardForm.Dispose();
            }

            return null;
        }
    }
}
