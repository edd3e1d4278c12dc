/*
 * Sealed modeling element field with no members beyond its constructor, which passes the data set,
 * field type and manager broker to ModelingElementFieldBase.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    
    internal sealed class GenericModelingElementField : ModelingElementFieldBase
    {
        //Constructor:
        public GenericModelingElementField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            :base(domainDataSet, attributeType, modelingElementManagerDataBroker)
        { }
    }
}
