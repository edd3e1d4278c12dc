/*
 * Concrete polyline geometry alternative field. The ImplementationProvider attribute registers it
 * with ImplementationCreator for IGeometryPolylineAlternativeField, and all of its behaviour comes
 * from GeometryPolylineAlternativeFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericGeometryPolylineAlternativeField

    /// <summary>
    /// The generic concrete implementation of IGeometryPolylineAlternativeField.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericGeometryPolylineAlternativeField, IGeometryPolylineAlternativeField>))]
    internal sealed class GenericGeometryPolylineAlternativeField : GeometryPolylineAlternativeFieldBase
    {

     


        #region Constructors

        /// <summary>
        /// Forwards the data set, field type, element type and broker to the base constructor
        /// unchanged and adds no logic.
        /// </summary>
        public GenericGeometryPolylineAlternativeField(IDomainDataSet domainDataSet,
            IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }


        #endregion
    }

    #endregion
}
