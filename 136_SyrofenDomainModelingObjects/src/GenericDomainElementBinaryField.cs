using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericDomainElementBinaryField

    /// <summary>
    /// The generic conreate implementation of IDomainElementBinaryField.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericDomainElementBinaryField, IDomainElementBinaryField>))]
    internal sealed class GenericDomainElementBinaryField : DomainElementBinaryFieldBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GenericDomainElementBinaryField class.
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/> that Element is to 
        /// be constructed for.</param>
        /// <param name="domainElementType">
        /// The <see cref="IDomainElementType"/>.
        /// </param>
        /// <param name="fieldType">
        /// The <see cref="IFieldType"/>.
        /// </param>
        /// <param name="alternativeRecordDataBroker">The
        /// <see cref="IAlternativeRecordDataBroker"/> that
        /// provides database services for this field.
        /// </param>
        public GenericDomainElementBinaryField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }
        #endregion
    }
    #endregion
}
