/*
 * Concrete reference alternative field for domain elements. The ImplementationProvider attribute
 * pairs it with IDomainElementReferenceAlternativeField through ImplementationCreator, and all of
 * its behaviour comes from DomainElementReferenceAlternativeFieldBase.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericDomainElementReferenceAlternativeField

    /// <summary>
    /// The generic conrete implementation of IDomainElementReferenceAlternativeField.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericDomainElementReferenceAlternativeField, IDomainElementReferenceAlternativeField>))]
    internal sealed class GenericDomainElementReferenceAlternativeField : DomainElementReferenceAlternativeFieldBase
    {
        #region Constructors

        /// <summary>
        /// Hands the data set, field type, element type and data broker to the base constructor
        /// unchanged and adds no state of its own.
        /// </summary>
        public GenericDomainElementReferenceAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }




        #endregion
    }

    #endregion
}
