/*
 * Builds the alternative records of a geometry alternative, choosing the record class from the
 * shape of the requested domain element type.
 */
using System;
using System.Globalization;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
  internal sealed class GeometryAlternative : AlternativeBase
  {
    public GeometryAlternative(int id, IAlternativeManager manager, IAlternativeManagerDataBroker dataBroker)
      : base(id, manager, dataBroker)
    {
    }

    protected override IAlternativeRecord NewAlternativeRecord(int domainElementTypeID)
    {
      DomainElementShapeType shapeType = DomainDataSet.DomainDataSetType().DomainElementType(domainElementTypeID).DomainElementShapeType();
      // Directed node, point and reference node get a point record; lateral and polyline get a
      // polyline record; polygon gets a polygon record. Each receives a data broker for this
      // alternative type and that element type.
      switch (shapeType)
      {
        case DomainElementShapeType.DirectedNode:
        case DomainElementShapeType.Point:
        case DomainElementShapeType.ReferenceNode:
          return new GeometryPointAlternativeRecord(this, DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, domainElementTypeID), domainElementTypeID);
        case DomainElementShapeType.Lateral:
        case DomainElementShapeType.Polyline:
          return new GeometryPolylineAlternativeRecord(this, DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, domainElementTypeID), domainElementTypeID);
        case DomainElementShapeType.Polygon:
          return new GeometryPolygonAlternativeRecord(this, DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, domainElementTypeID), domainElementTypeID);
        // Any other shape type throws ArgumentOutOfRangeException whose message carries the
        // element type id, formatted with the invariant culture.
        default:
          throw new ArgumentOutOfRangeException("shapeType", TextManager.Current["ex_InvalidDomainElementShapeType", "HMIDomainElementType", domainElementTypeID.ToString(CultureInfo.InvariantCulture)]);
      }
    }
  }
}
