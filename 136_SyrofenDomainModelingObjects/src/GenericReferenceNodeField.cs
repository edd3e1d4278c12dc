/*
 * Sealed reference node field that adds nothing to ReferenceNodeFieldBase; its constructor
 * forwards the data set, field type, element type, alternative record broker and geometry
 * reference node field.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    internal sealed class GenericReferenceNodeField : ReferenceNodeFieldBase
    {
        //Constructor:
        public GenericReferenceNodeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryReferenceNodeField)
            :base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, geometryReferenceNodeField)
        { }
    }    
}
