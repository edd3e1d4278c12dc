// Stand-in for SharePoint's client search (outside code; its server is not here): the query is kept
// and queued on the context, whose ExecuteQuery reaches no server.
using System.Collections.Generic;

namespace Microsoft.SharePoint.Client
{
    public class ClientResult<T>
    {
        public T Value { get; internal set; }
    }
}

namespace Microsoft.SharePoint.Client.Search.Query
{
    public class KeywordQuery
    {
        public KeywordQuery(ClientContext context)
        {
        }

        public string QueryText { get; set; }
        public int RowLimit { get; set; }
    }

    public class ResultTable
    {
        public IEnumerable<IDictionary<string, object>> ResultRows { get; } = new List<IDictionary<string, object>>();
    }

    public class ResultTableCollection : List<ResultTable>
    {
    }

    public class SearchExecutor
    {
        public SearchExecutor(ClientContext context)
        {
        }

        public ClientResult<ResultTableCollection> ExecuteQuery(KeywordQuery query)
        {
            return new ClientResult<ResultTableCollection> { Value = new ResultTableCollection() };
        }
    }
}
