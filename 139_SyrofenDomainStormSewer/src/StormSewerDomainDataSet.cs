using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    public class StormSewerDomainDataSet
        : DomainDataSetBase
    {
        public StormSewerDomainDataSet(int id, IDomainDataSetDataBroker dataBroker,
            IDomainDataSetManager domainDataSetManager)
            : base(id, dataBroker, domainDataSetManager)
        {
        }

        /// <summary>
        /// Factory Method that can be used by the public interface of this DomainDataSet to 
        /// create a StormSewerDomainElementManager.  
        /// </summary>
        protected override IDomainElementManager NewDomainElementManager(int domainElementTypeID)
        {
            // Each element type gets its own manager with a data broker for that type ID, so
            // managers built here are specific to storm sewer.
            return new StormSewerDomainElementManager(this, domainElementTypeID
                , DataConnection.DomainElementManagerDataBroker(domainElementTypeID));
        }
    }
}
