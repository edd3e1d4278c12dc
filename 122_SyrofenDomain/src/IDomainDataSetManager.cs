/*
 * Adds, fetches, lists by type and deletes domain data sets, and points back to its data source.
 */
namespace Syrofen.Domain {
	public interface IDomainDataSetManager {
		IDataSource DataSource { get; }

		IDomainDataSet AddDomainDataSet(int domainDataSetTypeID, string name);

		IDomainDataSet DomainDataSet(int domainDataSetID);

		DomainDataSetCollection DomainDataSets(int domainDataSetTypeID);

		void DeleteDomainDataSet(int domainDataSetID);
	}
}
