/*
 * Adds the links and nodes traced upstream from one node to the current selection: it records a
 * feature-usage mark, asks the storm sewer predefined queries for the upstream IDs from NodeId,
 * and passes them to the feature manager.
 */
using System;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Drawing
{
	public class SelectElementsUpstreamFromNodeAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		public SelectElementsUpstreamFromNodeAction(string name, IQueryApplicationState queryApplicationState, int nodeId)
			: base(name, queryApplicationState)
		{
			NodeId = nodeId;
		}

		#region ActionBase Members

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IDomainProject domainProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
			IMappingApplicationModel appModel = queryApplicationState.QueryApplicationModel<IMappingApplicationModel>();
			// The usage mark is recorded before the trace runs, so it counts even when the trace
			// finds nothing.
			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			// Calls the trace variant without results on the storm sewer query wrapper.
			var q = appModel.FactoryModel.PredefinedQueryWrapper as StormSewer.Drawing.StormSewerPredefinedQueries;
			HmIDCollection traceUpstreamNodeIDs = q.GetTraceUpstreamIdsWithoutResults(domainProject, NodeId);
            appModel.FeatureManager.AddToSelection(traceUpstreamNodeIDs, domainProject);
					
			return true;
		}

		#region Properties

		/// <summary>
		/// Ties this action to the upstream trace entry for usage tracking.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.TraceUpstream; }
		}

		private int NodeId { get;  set; }
		#endregion

		#endregion
	}
}
