/*
 * Declares result record types, added by name and looked up by ID or name, with queries linking
 * them to numerical engine types and domain element types.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
	public interface IResultRecordTypeDataBroker : ITypeDataBroker
	{
        int GetId(string name);

		bool Exists(int resultRecordTypeID);
        bool Exists(string resultRecordTypeName);

		int Add(string name);

		HmIDCollection ResultRecordTypeIDs();
		HmIDCollection SupportedNumericalEngineTypeIDs(int resultRecordTypeID);

        HmIDCollection SupportedResultRecordTypeIDs(int domainElementTypeID);
	}
}
