/*
 * Sealed lateral field that adds nothing to LateralFieldBase; its constructor hands the data set,
 * field type, element type, alternative record broker and geometry lateral field straight to the
 * base.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;

    internal sealed class GenericLateralField : LateralFieldBase
    {
        //Constructor:
        public GenericLateralField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker, IField geometryLateralField)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker, geometryLateralField)
        { }
    }
}
