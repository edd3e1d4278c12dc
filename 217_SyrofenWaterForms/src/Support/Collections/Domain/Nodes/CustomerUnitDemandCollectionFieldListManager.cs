using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Collections.Library;
using Syrofen.Water.Forms.Support.Collections.Domain.Nodes;

namespace Syrofen.Water.Forms.Support.Collections.Domain.Nodes
{
    /// <summary>
    /// Creates a collection field for CustomerUnitDemands
    /// </summary>
    public class CustomerUnitDemandCollectionFieldListManager : CustomerCollectionFieldListManagerBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerUnitDemandCollectionFieldListManager"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="id">The id.</param>
        public CustomerUnitDemandCollectionFieldListManager(IDomainDataSet domainDataSet, int id)
            : base(domainDataSet, WaterDataTableLibrary.NewCustomerUnitDemandDataTable(), "CustomerUnitDemandCollection_CustomerMeterID", id)
        {
        }
        #endregion
    }
}
