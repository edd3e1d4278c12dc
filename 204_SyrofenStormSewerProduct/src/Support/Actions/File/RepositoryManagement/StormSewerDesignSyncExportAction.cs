/*
 * Adapts the shared DesignSync export action for the storm sewer product. It passes the
 * application state and the new-repository flag straight to the base and changes only the
 * consensus schema it reports.
 */
using Syrofen.Framework.Support;
using Syrofen.DesignStandards.Forms;
using Syrofen.Domain.DataExchange.DesignSync.Support;
using Syrofen.Drawing.Control.Support.Actions.File;

namespace Syrofen.StormSewerProduct.Support.Actions.File.RepositoryManagement
{
    public class StormSewerDesignSyncExportAction : DesignSyncExportAction
    {
        public StormSewerDesignSyncExportAction(IQueryApplicationState queryApplicationState, bool createNewRepository)
            : base(queryApplicationState, createNewRepository)
        {
        }

        protected override ConsensusSchemas ConsensusSchema
        {
            get
            {
                // This is a fixed value, so every instance reports NotSupported whatever the
                // createNewRepository argument was.
                return ConsensusSchemas.NotSupported;
            }
        }
    }
}
