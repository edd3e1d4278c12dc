using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Collections.Library;
using Syrofen.Water.Forms.Support.Collections.Domain.Nodes;

namespace Syrofen.Water.Forms.Support.Collections.Domain.Nodes
{
    /// <summary>
    /// Creates a collection field for Customer Demands
    /// </summary>
    public class CustomerDemandCollectionFieldListManager : CustomerCollectionFieldListManagerBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerDemandCollectionFieldListManager"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="id">The id.</param>
        public CustomerDemandCollectionFieldListManager(IDomainDataSet domainDataSet, int id)
            : base(domainDataSet, WaterDataTableLibrary.NewCustomerDemandDataTable(), "CustomerDemandCollection_CustomerMeterID", id)
        {
        }
        #endregion
    }
}
