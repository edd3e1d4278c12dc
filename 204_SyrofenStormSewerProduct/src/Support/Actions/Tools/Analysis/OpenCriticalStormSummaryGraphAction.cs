/*
 * Builds and shows a critical storm summary graph for one element across a set of scenarios.
 * Execution first has the scenarios grouped through the action factory, then creates an analyzer
 * with a progress indicator form and computes peak-flow graphs for the element. The graphs are
 * then opened in a modeless graph form. Which analyzer runs is decided by the virtual factory
 * method from the IsRENDATIA flag and the options' analysis type.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Application.Tools;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	public class OpenCriticalStormSummaryGraphAction : ActionBase<bool, Syrofen.Framework.Support.IQueryApplicationState>
	{
		public OpenCriticalStormSummaryGraphAction(Syrofen.Framework.Support.IQueryApplicationState queryApplicationState, int[] scenarioIDs, int id, string elementLabel, CriticalStormSummaryOptionsElement options,
		                                           object ownerWindow, bool isRENDATIA)
				: base("OpenCriticalStormSummaryGraph", queryApplicationState)
		{
			ScenarioIDs = scenarioIDs;
			ElementId = id;
			ElementLabel = elementLabel;
			Options = options;
			OwnerWindow = ownerWindow;
			IsRENDATIA = isRENDATIA;
		}

		protected override bool ExecuteImpl(Syrofen.Framework.Support.IQueryApplicationState queryApplicationState)
		{
			IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
			// Scenarios are grouped by the action the factory supplies for these IDs, and the
			// resulting nested map is passed whole to AnalyzePeakFlows below.
			IDictionary<double, IDictionary<double, List<int>>> intersections = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetCriticalSummaryGraphScenariosAction(ScenarioIDs).Execute();

			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
			// The cast throws if the application description's product is not an HmiProductBeta.
			var hmiProduct = (HmiProductBeta)applicationModel.Description.HmiProduct;
			IProgressIndicator indeterminateProgressIndicator = new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, OwnerWindow);
			var analyzer = NewCriticalStormAnalyzer(project.DomainDataSet, OwnerWindow, indeterminateProgressIndicator, project.NumericPresentationManager, hmiProduct, Options);

			var graphs = analyzer.AnalyzePeakFlows(intersections, ElementId);

			var graphFormModel = new CriticalStormSummaryGraphFormModel(applicationModel, graphs, ElementLabel, Options);

			// The form is supplied as a lambda, so it is built only when the registry invokes it.
			// The registry call is keyed by project, ElementId and form type, and the graphs have
			// already been computed before this call either way.
			ModelessFormRegistry.Current.ShowForm(project, ElementId, typeof(CriticalStormSummaryGraphForm), () => new CriticalStormSummaryGraphForm(graphFormModel), OwnerWindow);

			// Always returns true; the result does not reflect whether a form was actually shown.
			return true;
		}

		/// <summary>
		/// IsRENDATIA true gives CriticalStormAnalyzer. IsRENDATIA false together with
		/// CSAAnalysisType.RENDATIA also gives CriticalStormAnalyzer, and any other analysis type
		/// gives CriticalStormConduitAnalyzer. Because the method is virtual, a subclass can
		/// replace this choice.
		/// </summary>
		protected virtual CriticalStormAnalyzer NewCriticalStormAnalyzer(IDomainDataSet domainDataSet, object ownerWindow, IProgressIndicator progressIndicator, NumericPresentationManager numericPresentationManager,
		                                                                    Syrofen.Support.Support.HmiProductBeta product, CriticalStormSummaryOptionsElement options)
		{
			// RENDATIA graphs always use the node analyzer; for flow graphs the options decide between
			// node and conduit.
			if (!IsRENDATIA)
			{
				if (options.CSAAnalysisType == CSAAnalysisType.RENDATIA)
				{
					return new CriticalStormAnalyzer(domainDataSet, ownerWindow, progressIndicator, numericPresentationManager, product, options);
				}
				return new CriticalStormConduitAnalyzer(domainDataSet, ownerWindow, progressIndicator, numericPresentationManager, product, options);
			}
			return new CriticalStormAnalyzer(domainDataSet, ownerWindow, progressIndicator, numericPresentationManager, product, options);
		}

		private int[] ScenarioIDs { get; }
		private int ElementId { get; }
		private string ElementLabel { get; }
		private CriticalStormSummaryOptionsElement Options { get; }
		private object OwnerWindow { get; }
		private bool IsRENDATIA { get; }
	}
}
