/*
 * Declares a stored query with editable text and a read-only query type.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain
{
	public interface IStoredQuery : IElementType
	{
		string QueryText { get; set; }
		StoredQueryType QueryType { get; }
	}
}
