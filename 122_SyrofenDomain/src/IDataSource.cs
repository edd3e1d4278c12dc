/*
 * Declares the data source root. It registers and looks up domain data set types by ID or name,
 * and nests sub-types under a parent type ID. It holds the active type ID, lists hidden types and
 * gives access to the domain data set manager.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IDataSource {
		IDomainDataSetType AddDomainDataSetType(string name);

		IDomainDataSetType DomainDataSetType(int id);
		IDomainDataSetType DomainDataSetType(string name);

		int GetDomainDataSetTypeID(string name);

		DomainDataSetTypeCollection SupportedDataSetTypes();

		IDomainDataSetManager DomainDataSetManager { get; }

		int ActiveDataSetTypeID { get; set; }

		DomainDataSetTypeCollection GetCurrentlyHiddenDomainDataSetTypes();
		IDomainDataSetType AddSubDomainDataSetType(string name, int parentDomainDataSetTypeID);

		bool SubDomainDataSetTypeExists(int parentDomainDataSetTypeID, string subDomainDataSetTypeName);

		DomainDataSetTypeCollection SupportedSubDataSetTypes(int parentDomainDataSetTypeID);
	}
}
