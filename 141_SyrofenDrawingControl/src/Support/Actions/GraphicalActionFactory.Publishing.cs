/*
 * Creates publishing and export actions from a caller-supplied data object. The iModel, map-mobile
 * iModel and flex table actions are given the graphical form of the application state. Design sync
 * export has no action at this level.
 */
using System;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Domain.DataExchange.IModel.Forms;
using Syrofen.Domain.DataExchange.DesignSync;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public partial class GraphicalActionFactory
    {
        /// <summary>
        /// Virtual, so a derived factory can return its own variant; the non-virtual map-mobile
        /// method below cannot be replaced this way.
        /// </summary>
        public virtual PublishIModelAction GetPublishIModelAction(Object data)
        {
            return new PublishIModelAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        public virtual FlexTableExportAction GetFlexTableExportAction(Object data)
        {
            return new FlexTableExportAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        public PublishMapMobileIModelAction GetPublishMapMobileIModelAction(Object data)
        {
            return new PublishMapMobileIModelAction(GetQueryApplicationState<IQueryGraphicalApplicationState>(), data);
        }

        /// <summary>
        /// Returns null in this class; derived factories that support this export override it, and
        /// callers must check for null.
        /// </summary>
        public virtual DesignSyncExportAction GetDesignSyncExportAction(Boolean createNewRepository)
        {
            return null;
        }
    }
}
