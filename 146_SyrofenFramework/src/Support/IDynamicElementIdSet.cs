using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// An ID set whose members come from running a query.
    /// </summary>
    public interface IDynamicElementIdSet : IElementIdSet, IDisposable
    {
        /// <summary>
        /// Updates the set with the results query. If the set is already dirty, it is re-queried, otherwise,
        /// the query is only executed if it hasn't been executed previously.
        /// </summary>
        bool UpdateElementIds(IDomainApplicationModel applicationModel, IDomainProject domainProject,
            IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate);
    }
}
