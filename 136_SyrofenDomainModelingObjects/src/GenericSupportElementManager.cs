/*
 * A sealed support element manager with no members of its own. The data set and broker pass
 * straight to SupportElementManagerBase, so all of its behaviour comes from that base.
 */
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericSupportElementManager : SupportElementManagerBase
    {

        #region Constructors

        public GenericSupportElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
        }

        #endregion
    }
    #endregion
}
