/*
 * Opens the calculation summary report for whichever numerical engine is active in a scenario. The
 * action records a feature-tracking mark and fetches the composite engine from the current
 * project's data set. It then asks that engine for the scenario's active engine and dispatches on
 * its type name to the matching summary action from the product action factory. The result of that
 * action's Execute is returned.
 */
using System;
using Syrofen.Drawing.Control.Support.Actions.Reports;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
    public class OpenActiveEngineCalculationSummaryAction : OpenActiveEngineCalculationSummaryActionBase
    {
        public OpenActiveEngineCalculationSummaryAction(IQueryApplicationState queryApplicationState, int scenarioID) 
            : base(queryApplicationState, scenarioID) { }

        /// <summary>
        /// No report is opened here directly; the returned flag is whatever the delegated summary
        /// action's Execute reports.
        /// </summary>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the engine lookup, so usage is logged even if the lookup
            // or dispatch later throws.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            IDomainProject currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            // The explicit cast throws InvalidCastException if the engine registered as
            // "IxsalioProductEngine" is not composite.
            Syrofen.Domain.ICompositeNumericalEngine compositeEngine = (Syrofen.Domain.ICompositeNumericalEngine)currentProject.DomainDataSet.NumericalEngine("IxsalioProductEngine");
            // The same ActiveScenarioID is passed on to each delegated summary action, so the
            // report matches the engine chosen here.
            Syrofen.Domain.INumericalEngine activeNumericalEngine = compositeEngine.GetActiveNumericalEngine(ActiveScenarioID);

            // Matching uses exact, case-sensitive strings; any other type name reaches the default
            // branch and throws InvalidOperationException naming it.
            switch (activeNumericalEngine.NumericalEngineTypeName)
            { 
                case "CivilStormDynamicEngine":
                    return applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenDWCalculationSummaryAction(ActiveScenarioID).Execute();
                case "SwmmEngine":
                    return applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenSWMMCalculationSummaryAction(ActiveScenarioID).Execute();
                case "GVFPressureEngine":
                    return applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFPressureCalculationSummaryAction(ActiveScenarioID).Execute();
                case "GVFEngine":
                    return applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenGVFCalculationSummaryAction(ActiveScenarioID).Execute();
                default:
                    throw new InvalidOperationException(activeNumericalEngine.NumericalEngineTypeName + " not understood.");
            }
        }

        /// <summary>
        /// Supplies the mark recorded at the start of ExecuteImpl.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.AnalysisCalculationSummary; }
        }
    }
}
