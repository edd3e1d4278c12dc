/*
 * Creates each data set for this manager from its id, the shared data set broker and this manager
 * itself.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// Generic class for managing DomainDataSets.
    /// </summary>
    /// <exclude/>
    internal sealed class GenericDomainDataSetManager : DomainDataSetManagerBase
    {
        public GenericDomainDataSetManager(IDomainDataSetDataBroker dataBroker, IDataSource dataSource)
			: base(dataBroker, dataSource) { }

	    protected override IDomainDataSet NewDomainDataSet(int id)
	    {
		    // Passing this gives each new data set a reference back to the manager that created
		    // it.
		    return new GenericDomainDataSet(id, DomainDataSetDataBroker, this);
	    }
    }
}
