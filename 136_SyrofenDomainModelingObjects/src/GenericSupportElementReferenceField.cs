/*
 * A public sealed reference support element field with no members of its own. The data set, field
 * type and support element manager broker are passed unchanged to
 * SupportElementReferenceFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    public sealed class GenericSupportElementReferenceField : SupportElementReferenceFieldBase
    {
        #region Constructors

        public GenericSupportElementReferenceField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
        }
        #endregion
    }
    #endregion
}
