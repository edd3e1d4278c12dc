using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericDomainElementUnitizedField

    /// <summary>
    /// The generic conrete implementation of IDomainElementUnitizedField.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericDomainElementUnitizedField, IDomainElementUnitizedField>))]
    internal sealed class GenericDomainElementUnitizedField : DomainElementUnitizedFieldBase
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GenericDomainElementUnitizedField class.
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
        public GenericDomainElementUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType,
            IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }


        #endregion
    }

    #endregion
}
