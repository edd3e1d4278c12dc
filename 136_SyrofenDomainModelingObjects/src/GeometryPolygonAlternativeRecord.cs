/*
 * Specialises a geometry alternative record for polygons. Get, set and bulk-get calls whose
 * attribute ID matches the polygon field go to that field's ring accessors, and every other
 * attribute falls through to the base record. The polygon field is fetched from the base's
 * GeometryField() on first use and cached. Data reading uses the generic reader bound to this
 * record.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
  internal sealed class GeometryPolygonAlternativeRecord : GeometryAlternativeRecordBase, IGeometryPolygonAlternativeRecord
  {
    #region IGeometryPolygonAlternativeRecord methods

    public override object GetValue(int elementID, int attributeTypeID, UnitConversionManager.UnitIndex unit)
    {
      // The unit argument is ignored for rings; point coordinates are passed through unconverted.
      if(attributeTypeID == GeometryPolygonField.Id)
      {
        return GetRings(elementID);
      }

      return base.GetValue(elementID, attributeTypeID, unit);
    }

    public override void SetValue(int elementID, int attributeTypeID, UnitConversionManager.UnitIndex unit, object newVal)
    {
      if(attributeTypeID == GeometryPolygonField.Id)
      {
        // newVal must be a GeometryPoint[][] (one array of points per ring), or the cast throws
        // InvalidCastException; a null value passes the cast.
        SetRings(elementID, (GeometryPoint[][])newVal);
        return;
      }

      // Every other attribute is passed to the base class.
      base.SetValue(elementID, attributeTypeID, unit, newVal);
    }

    public override IDictionary GetValues(int attributeTypeID, UnitConversionManager.UnitIndex unit)
    {
      if(attributeTypeID == GeometryPolygonField.Id)
      {
        // Bulk reads of the polygon attribute come straight from the field and ignore the unit.
        return GeometryPolygonField.GetValues();
      }

      return base.GetValues(attributeTypeID, unit);
    }

    public GeometryPoint[][] GetRings(int domainElementID)
    {
      return GeometryPolygonField.GetRings(domainElementID);
    }

    public void SetRings(int domainElementID, GeometryPoint[][] points)
    {
      GeometryPolygonField.SetRings(domainElementID, points);
    } 
    #endregion //#region IGeometryPolygonAlternativeRecord methods

    public GeometryPolygonAlternativeRecord(IAlternative alternative, IAlternativeRecordDataBroker dataBroker, int domainElementTypeID)
      : base(alternative, dataBroker, domainElementTypeID)
    {
    }

    protected override IAlternativeRecordDataReader NewAlternativeRecordDataReader(IAlternativeRecordDataReaderBroker dataReaderBroker)
    {
      // The reader is given this record, so reads can reach it.
      return new GenericAlternativeRecordDataReader(dataReaderBroker, this);
    }

    #region Private Members

    private IGeometryPolygonField GeometryPolygonField
    {
      get
      {
        // Caching avoids repeated casts; the first access throws InvalidCastException if
        // GeometryField() is not a polygon field.
        if(geometryPolygonField == null)
        {
          geometryPolygonField = (IGeometryPolygonField)GeometryField();
        }
        return geometryPolygonField;
      }
    }
    private IGeometryPolygonField geometryPolygonField; 
    #endregion
  }
}
