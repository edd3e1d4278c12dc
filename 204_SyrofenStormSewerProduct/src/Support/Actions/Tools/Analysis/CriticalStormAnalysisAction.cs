/*
 * Runs a critical storm analysis over the given scenarios, conduits and nodes and returns the
 * summary element manager that the analyzer produces. The constructor only stores its inputs.
 * ExecuteImpl picks a progress indicator: a form when no test unit is running, and a null
 * indicator otherwise. It then has another action group the scenarios, stores that grouping on the
 * options object, builds the analyzer through an overridable factory method and calls Analyze. The
 * grouping must be on the options before the analyzer is built, because the same options instance
 * is passed to it.
 */
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	public class CriticalStormAnalysisAction 
        : ActionBase<CriticalSummaryElementManager, IQueryGraphicalApplicationState>
	{
        /// <summary>
        /// Keeps the arrays and options as given. Options is written to later in ExecuteImpl, so
        /// the caller's options instance ends up holding the scenario grouping.
        /// </summary>
        public CriticalStormAnalysisAction(IQueryGraphicalApplicationState queryApplicationState, int[] scenarioIDs, int[] conduitIDs, int[] nodeIDs, CriticalStormSummaryOptionsElement options)
            : base("CriticalStormAnalysisAction", queryApplicationState)
		{
			ScenarioIDs = scenarioIDs;
			NodeIDs = nodeIDs;
			ConduitIDs = conduitIDs;

            ScenarioIDs = scenarioIDs;
            Options = options;
		}

		#region Properties
		private int[] ScenarioIDs { get; }
		private int[] NodeIDs { get; }
		private int[] ConduitIDs { get; }
		private CriticalStormSummaryOptionsElement Options { get; }
		#endregion

        protected override CriticalSummaryElementManager ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			appModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();

			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

			IProgressIndicator progressIndicator = null;
			// Stays null under test runs, so the analyzer is built with no owner window there.
			object ownerWindow = null;
			if (TestUnitPermission.IsTestUnitRunning() == false)
			{
				progressIndicator = new ProgressIndicatorForm(false, appModel.UserInterface.OwnerWindow);
				ownerWindow = appModel.UserInterface.OwnerWindow;
			}
			else
			{
				progressIndicator = new NullProgressIndicator();
			}
			// Another action, built from ScenarioIDs, returns a nested dictionary keyed by two
			// doubles whose leaves are lists of int IDs; the result is used as-is.
			IDictionary<double, IDictionary<double, List<int>>> dict = appModel.GetActionFactory<StormSewerProductActionFactory>().GetCriticalSummaryGraphScenariosAction(ScenarioIDs).Execute();

			// This has to come before NewCriticalStormAnalyzer, which receives this same Options
			// instance.
			Options.ScenariosByReturnPeriod = dict;
			// The explicit cast throws InvalidCastException if the application's product
			// description is not an HmiProductBeta.
			CriticalStormAnalyzer analyzer = NewCriticalStormAnalyzer(project.DomainDataSet, ownerWindow, progressIndicator, project.NumericPresentationManager, (HmiProductBeta)appModel.Description.HmiProduct, Options);

			// The arrays are passed in the order scenarios, conduits, nodes, the same order the
			// constructor takes them.
			CriticalSummaryElementManager element = analyzer.Analyze(ScenarioIDs, ConduitIDs, NodeIDs);
			// The form is made without auto close, so the analyzer's Done leaves it open: the action that made it closes it.
			if (progressIndicator is ProgressIndicatorForm)
				((ProgressIndicatorForm)progressIndicator).Close();

			return element;
		}

        /// <summary>
        /// Overridable hook for building the analyzer; the default passes every argument straight
        /// to the CriticalStormAnalyzer constructor.
        /// </summary>
        protected virtual CriticalStormAnalyzer NewCriticalStormAnalyzer(IDomainDataSet domainDataSet, object ownerWindow, IProgressIndicator progressIndicator, 
            NumericPresentationManager numericPresentationManager, HmiProductBeta hmiProduct, CriticalStormSummaryOptionsElement options)
        {
            return new CriticalStormAnalyzer(domainDataSet, ownerWindow, progressIndicator, numericPresentationManager, hmiProduct, options);
        }
	}
}
