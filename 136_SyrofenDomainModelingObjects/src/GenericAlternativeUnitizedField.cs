/*
 * Sealed field with no members of its own: its constructor passes the data set, field type,
 * element type and record broker unchanged to AlternativeUnitizedFieldBase, so every behavior is
 * inherited.
 */
namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericAlternativeUnitizedField : AlternativeUnitizedFieldBase
    {
        public GenericAlternativeUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        { }
    }
}
