using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericGeometryPointAlternativeField

    /// <summary>
    /// The generic concrete implementation of IGeometryPointAlternativeField.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericGeometryPointAlternativeField, IGeometryPointAlternativeField>))]
    internal sealed class GenericGeometryPointAlternativeField : GeometryPointAlternativeFieldBase
    {
     


        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the GenericGeometryPointAlternativeField class.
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
        public GenericGeometryPointAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }


        #endregion
    }

    #endregion
}
