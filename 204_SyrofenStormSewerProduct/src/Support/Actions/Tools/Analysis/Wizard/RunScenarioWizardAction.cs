/*
 * Runs the scenario wizard and, when the user accepts it, builds the chosen scenarios. It records
 * its own tracking mark, then opens the wizard through the action factory. A non-null result goes
 * to the scenario builder action, while null, meaning the wizard was cancelled, skips the build.
 * It returns true in every case.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis.Wizard
{
    public class RunScenarioWizardAction : ActionBase<bool, IQueryApplicationState>
    {
        public RunScenarioWizardAction(IQueryApplicationState queryApplicationState)
            : base("RunScenarioWizardAction", queryApplicationState) { }

        /// <summary>
        /// The implementation of the action.
        /// </summary>
        /// <param name="queryApplicationState"></param>
        /// <returns></returns>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            ScenarioWizard scenarioWizard = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenScenarioWizardAction().Execute();

            if (scenarioWizard != null) // user did not cancel.
            {
                applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetScenarioBuilderAction(scenarioWizard).Execute();
            }

            return true;
        }

        /// <summary>
        /// Read at the start of ExecuteImpl. The wizard and builder actions it runs both clear the
        /// mark instead of recording their own.
        /// </summary>
        protected Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsCriticalStormScenarioWizard; }
        }
    }
}
