/*
 * A public sealed binary support element field with no members of its own. The data set, field
 * type and support element manager broker are passed unchanged to SupportElementBinaryFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    public sealed class GenericSupportElementBinaryField : SupportElementBinaryFieldBase
    {
        #region Constructors

        public GenericSupportElementBinaryField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
        }
        #endregion
    }
    #endregion
}
