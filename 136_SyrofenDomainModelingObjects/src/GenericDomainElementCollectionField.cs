using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericDomainElementCollectionField

    /// <summary>
    /// The generic implementation of IDomainElementCollectionField.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericDomainElementCollectionField, IDomainElementCollectionField>))]
    internal sealed class GenericDomainElementCollectionField : DomainElementCollectionFieldBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GenericDomainElementCollectionField class.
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
        public GenericDomainElementCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }




        #endregion
    }

    #endregion
}
