/*
 * Sealed collection field with no behaviour of its own; the constructor only passes the data set,
 * field type and modeling element manager broker to ModelingElementCollectionFieldBase.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    
    internal sealed class GenericModelingElementCollectionField : ModelingElementCollectionFieldBase
    {
        //Constructor:
        public GenericModelingElementCollectionField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, attributeType, modelingElementManagerDataBroker)
        { }
    }
}
