/*
 * Publishes an IModel in map-mobile mode. It gets the domain application model from the passed
 * state and takes the graphical action factory from it. It then builds the regular publish action
 * for the stored data, switches on IsMapMobilePublishing and returns that action's own result.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
	public class PublishMapMobileIModelAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		public PublishMapMobileIModelAction(IQueryGraphicalApplicationState queryApplicationState,
			object data) : base(nameof(PublishMapMobileIModelAction), queryApplicationState)
		{
			Data = data;
		}

        private object Data { get; set; }
	
		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IQueryGraphicalApplicationState drawingServices = queryApplicationState;
			IApplicationModel appModel = drawingServices.QueryApplicationModel<IDomainApplicationModel>();
			GraphicalActionFactory factory = appModel.GetActionFactory<GraphicalActionFactory>();
			PublishIModelAction action = factory.GetPublishIModelAction(Data);
			// The flag must be set before Execute, because the publish action reads it while it
			// runs.
			action.IsMapMobilePublishing = true;
			return action.Execute();
		}
	}
}
