/*
 * Concrete polygon geometry alternative field. The ImplementationProvider attribute lets
 * ImplementationCreator build it for IGeometryPolygonAlternativeField, and all of its behaviour
 * comes from GeometryPolygonAlternativeFieldBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericGeometryPolygonAlternativeField

    /// <summary>
    /// The generic conrete implementation of IGeometryPolygonAlternativeField
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericGeometryPolygonAlternativeField, IGeometryPolygonAlternativeField>))]
    internal sealed class GenericGeometryPolygonAlternativeField : GeometryPolygonAlternativeFieldBase
    {



        #region Constructors

        /// <summary>
        /// Passes the four arguments straight to the base constructor in the same order and keeps
        /// no state of its own.
        /// </summary>
        public GenericGeometryPolygonAlternativeField(IDomainDataSet domainDataSet,IFieldType
            fieldType ,IDomainElementType domainElementType,  IAlternativeRecordDataBroker alternativeRecordDataBroker)
            : base(domainDataSet,fieldType,domainElementType, alternativeRecordDataBroker)
        {
        }




        #endregion
    }

    #endregion
}
