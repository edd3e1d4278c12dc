using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericDomainElementCollectionAlternativeField

    /// <summary>
    /// The generic conrete implementation of <see cref="IDomainElementCollectionAlternativeField"/>.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericDomainElementCollectionAlternativeField, IDomainElementCollectionAlternativeField>))]
    internal sealed class GenericDomainElementCollectionAlternativeField : DomainElementCollectionAlternativeFieldBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GenericDomainElementCollectionAlternativeField class.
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
        public GenericDomainElementCollectionAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }




        #endregion
    }

    #endregion
}
