/*
 * Builds the Excel and CSV export actions for a given data object. Each action is bound to the
 * factory's current application state, and the data object is passed straight to it.
 */
using System;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public partial class GraphicalActionFactory
    {
        public override ActionBase<bool, IQueryApplicationState> GetExcelExportAction(Object data)
        {
            return new ExcelExportAction(GetQueryApplicationState<IQueryApplicationState>(), data);
        }

        public override ActionBase<bool, IQueryApplicationState> GetCSVExportAction(Object data)
        {
            return new CSVExportAction(GetQueryApplicationState<IQueryApplicationState>(), data);
        }
    }
}
