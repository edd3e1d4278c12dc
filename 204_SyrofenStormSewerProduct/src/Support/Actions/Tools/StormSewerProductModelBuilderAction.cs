/*
 * Runs the inherited model build, then refreshes conduit and gutter descriptions through the storm
 * sewer action factory. The base result is kept and returned unchanged, so the description updates
 * never alter what the action reports.
 */
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class StormSewerProductModelBuilderAction : ModelBuilderAction
    {
        public StormSewerProductModelBuilderAction(IQueryGraphicalApplicationState queryApplicationState)
            : base(queryApplicationState)
        {

        }

        public StormSewerProductModelBuilderAction(IQueryGraphicalApplicationState queryApplicationState, ISyrofenArcGisHelper arcGisHelper)
            : base(queryApplicationState, arcGisHelper)
        {

        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            // The base build runs first so the descriptions are updated after it.
            bool returnValue = base.ExecuteImpl(queryApplicationState);

            StormSewerProductApplicationModel stormSewerProductApplicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

            StormSewerActionFactory actionFactory = stormSewerProductApplicationModel.GetActionFactory<StormSewerActionFactory>();

            // Each Execute result is ignored here.
            actionFactory.GetUpdateConduitDescriptionsAction(true, false, false, true).Execute();
            // The gutter update runs twice with the same flag, first with 10 and then with 2, in
            // this order.
            actionFactory.GetUpdateGutterDescriptionsAction(false, 10).Execute();
            actionFactory.GetUpdateGutterDescriptionsAction(false, 2).Execute();

            return returnValue;
        }
    }
}
