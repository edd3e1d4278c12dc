/*
 * A sealed collection support element field that adds no members. Its constructor forwards the
 * data set, field type and support element manager broker unchanged to
 * SupportElementCollectionFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    sealed class GenericSupportElementCollectionField : SupportElementCollectionFieldBase
    {

        #region Constructors

        public GenericSupportElementCollectionField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
        }

        #endregion
    }
    #endregion
}
