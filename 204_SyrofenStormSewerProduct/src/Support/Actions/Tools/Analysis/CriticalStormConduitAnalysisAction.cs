/*
 * Specializes the critical storm analysis action for conduits. It passes every constructor
 * argument to the base unchanged and only replaces the analyzer factory, so whatever the base does
 * with its analyzer runs against a CriticalStormConduitAnalyzer.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	public class CriticalStormConduitAnalysisAction : CriticalStormAnalysisAction
	{
		public CriticalStormConduitAnalysisAction(IQueryGraphicalApplicationState queryApplicationState, int[] scenarioIDs, int[] conduitIDs, int[] nodeIDs,
			CriticalStormSummaryOptionsElement options)
			: base(queryApplicationState, scenarioIDs, conduitIDs, nodeIDs, options)
		{
		}

		/// <summary>
		/// Every argument is forwarded in the same order. The declared return type stays
		/// CriticalStormAnalyzer, so callers see the conduit analyzer through that base type.
		/// </summary>
		protected override CriticalStormAnalyzer NewCriticalStormAnalyzer(IDomainDataSet domainDataSet, object ownerWindow, IProgressIndicator progressIndicator, NumericPresentationManager numericPresentationManager,
		                                                                     Syrofen.Support.Support.HmiProductBeta hmiProduct, CriticalStormSummaryOptionsElement options)
		{
			return new CriticalStormConduitAnalyzer(domainDataSet, ownerWindow, progressIndicator, numericPresentationManager,
				hmiProduct, options);
		}
	}
}
