/*
 * Concrete sealed integer field classes, one for the element-level field and one for the
 * per-alternative field, which only forward their constructor arguments to the base classes above.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Integer Field Classes

    public sealed class GenericDomainElementIntegerField : DomainElementIntegerFieldBase
    {
        public GenericDomainElementIntegerField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
    }

    /// <summary>
    /// Set ActiveAlternativeID on instances of this class before reading values or statistics.
    /// </summary>
    public sealed class GenericDomainElementAlternativeIntegerField : DomainElementAlternativeIntegerFieldBase
    {
        public GenericDomainElementAlternativeIntegerField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
    }

    #endregion
}
