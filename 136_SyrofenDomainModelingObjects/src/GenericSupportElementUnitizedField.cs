/*
 * A unitized support element field that only forwards its constructor arguments to
 * SupportElementUnitizedFieldBase. Unlike the other generic field classes here, it is not sealed,
 * so it can be subclassed.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Bentley.ECObjects.Schema;

namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations
    
    public class GenericSupportElementUnitizedField : SupportElementUnitizedFieldBase
    {

        #region Constructors

        public GenericSupportElementUnitizedField(IDomainDataSet domainDataSet, IFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, attributeType, supportElementManagerDataBroker)
        {
        }
        #endregion
    }
    #endregion
}
