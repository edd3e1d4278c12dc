/*
 * Declares stored queries addressed by name, each with a StoredQueryType and query text; only Add
 * and GetId deal in integer IDs.
 */
using System.Collections.Specialized;

namespace Syrofen.Domain.DataObjects
{
	public interface IStoredQueryDataBroker : ITypeDataBroker
	{
		int Add(string name, StoredQueryType type, string queryText);
		bool Exists(string name);
		StringCollection GetQueryNames();
		StoredQueryType GetQueryType(string name);
		string GetQueryText(string name);
		void SetQueryText(string name, string value);
        int GetId(string name);
	}
}
