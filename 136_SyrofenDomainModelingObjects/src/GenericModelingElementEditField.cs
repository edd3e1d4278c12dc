/*
 * Sealed edit field that adds nothing to ModelingElementEditFieldBase; the constructor only
 * forwards the data set, field type and modeling element manager broker.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    
    internal sealed class GenericModelingElementEditField : ModelingElementEditFieldBase
    {
        //Constructor:
        public GenericModelingElementEditField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, attributeType, modelingElementManagerDataBroker)
        { }
    }
}
