/*
 * Sealed polygon field with no additions. Its constructor only forwards its arguments, so ring
 * storage, unit conversion and scaled-area upkeep all come from GeometryPolygonFieldBase.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
   sealed class GeometryPolygonField : GeometryPolygonFieldBase
   {
      public GeometryPolygonField(IDomainDataSet domainDataSet,
                                 IFieldType fieldType,
                                 IDomainElementType domainElementType,
                                 IAlternativeRecordDataBroker alternativeRecordDataBroker)
                            : base(domainDataSet,
                                 fieldType,
                                 domainElementType,
                                 alternativeRecordDataBroker)
      { }
   }
}
