/*
 * Reads and writes element geometry stored as byte arrays in the HMIRealGeometry field of the data
 * set, and a Z value through a user-mapped elevation field. RealGeometryHelper encodes and decodes
 * points, polylines and polygons, with feet as the storage unit and the spatial options'
 * coordinate unit as the working unit. The geometry field is looked up once per element type and
 * then cached. Real geometry is used only when alternative 1 of the data set type defines that
 * field. SetCoordinateToRealGeometry and GetPointData skip demographic points.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class ModelBuilderGeometryHelper
  {
    #region Private Fields
    private bool                              _SupportsRealGeometry;
    private Dictionary<int, IEditField>       _RealGeometryFieldMap;
    private IDomainDataSet                    _DataSet;
    /// <summary>
    /// Storage is fixed in feet; the working unit starts as feet and the constructor replaces it
    /// with the spatial options' coordinate unit.
    /// </summary>
    private Unit                              _StorageUnit = Unit.Feet;
    private Unit                              _WorkingUnit = Unit.Feet;
    private Hashset                           _UnsupportedElementTypes;
    #endregion

    #region Construction
    public ModelBuilderGeometryHelper(IDomainDataSet dataSet, HmExternalDatabaseSpatialOptions spatialOptions)
    {
      _DataSet = dataSet;
      _WorkingUnit = spatialOptions.CoordinateUnit;
      InitializeSupportsRealGeometry();
    }

    private void InitializeSupportsRealGeometry()
    {
      // Evaluated once at construction and cached in the field for every later call.
      _SupportsRealGeometry = _DataSet.DomainDataSetType().AlternativeType(1).FieldTypeExists("HMIRealGeometry");
    }
    #endregion

    #region Public Methods

    public bool SupportsRealGeometry
    {
      get { return _SupportsRealGeometry; }
    }

    public void SetCoordinateToRealGeometry(int elementID, int elementType, IModelBuilderCoordinates coordinates)
    {
      if (SupportsRealGeometry && !UnsupportedElementTypes.Contains((DomainElementType)elementType))
      {
        byte[] bytes = RealGeometryHelper.WritePoint(coordinates.ToPoint3D(), _StorageUnit, _WorkingUnit);
        SetByteArray(elementID, elementType, bytes);
      }
    }

    public void SetGeometryPoint(int elementID, IExternalTableLink table, IModelBuilderCoordinates coordinates)
    {
      // Real geometry is written first and then the mapped elevation, so a mapped Z field receives
      // the Z value even when real geometry is unsupported.
      SetCoordinateToRealGeometry(elementID, table.ElementType, coordinates);
      SetElevationToMappedField(elementID, table, coordinates);
    }

    public void SetElevationToMappedField(int elementID, IExternalTableLink table, IModelBuilderCoordinates coordinates)
    {
      HmExternalFieldLink zLink = table.GetFieldLink(HmExternalDatabaseLibrary.ZField);
      // Nothing is written when Z is unmapped or mapped to the none field.
      if (zLink != null && !HmExternalDatabaseLibrary.IsNoneField(zLink.Attribute.Name))
      {
        zLink.InitializeAttributeUnits();
        ((IEditField)zLink.Attribute).SetValue(elementID, coordinates.Z);
      }
    }

    public void SetPolyine(int elementID, int elementType, ModelBuilderCoordinatesList lineString)
    {
      // A null line string, or a data set without real geometry support, leaves the field
      // untouched.
      if (SupportsRealGeometry && lineString != null)
      {
        byte[] bytes = RealGeometryHelper.WritePoints(lineString.ToGeometryPoint3DArray(), 
          wkbGeometryType.wkbLineString, _StorageUnit, _WorkingUnit);
        SetByteArray(elementID, elementType, bytes);
      }
    }

    /// <summary>
    /// Replaces the first vertex, so (0,0)-(5,5)-(9,9) becomes c-(5,5)-(9,9); lines with fewer than
    /// two vertices are left alone. The indexer write reaches the decoded array that SetPolyine
    /// then re-encodes.
    /// </summary>
    public void AppendStartPointToPolyine(int elementID, int elementType, ModelBuilderCoordinates coordinates)
    {
      if (SupportsRealGeometry)
      {
        ModelBuilderCoordinatesList data = GetPolylineData(elementID, elementType);
        if (data.Count > 1)
        {
          data[0] = coordinates;
          SetPolyine(elementID, elementType, data);
        }
      }
    }

    public void SetPolygon(int elementID, int elementType, ModelBuilderCoordinatesList lineString)
    {
      byte[] bytes = RealGeometryHelper.WritePoints(lineString.ToGeometryPoint3DArray(),
        wkbGeometryType.wkbPolygon, _StorageUnit, _WorkingUnit);
      SetByteArray(elementID, elementType, bytes);
    }

    public ModelBuilderCoordinates GetRealGeometryPoint(int elementID, int elementType)
    {
      // Without real geometry support the result wraps GeometryPoint3D.Empty.
      GeometryPoint3D point = GeometryPoint3D.Empty;
      if (SupportsRealGeometry)
      {
        byte[] bytes = GetByteArray(elementID, elementType);
        point = RealGeometryHelper.ReadPoint(bytes, _StorageUnit, _WorkingUnit);
      }
      return new ModelBuilderCoordinates(point);
    }

    public ModelBuilderCoordinates GetPointData(int elementID, IExternalTableLink table)
    {
      GeometryPoint3D point = GeometryPoint3D.Empty;

      if (UnsupportedElementTypes.Contains((DomainElementType)table.ElementType))
      {
        // Do nothing
      }
      else
      {
        if (SupportsRealGeometry)
        {
          byte[] bytes = GetByteArray(elementID, table.ElementType);
          point = RealGeometryHelper.ReadPoint(bytes, _StorageUnit, _WorkingUnit);
        }
        // A mapped elevation overrides Z from the real geometry. NaN means unmapped and leaves Z
        // as decoded, and unsupported types return an empty point.
        double elevation = GetMappedElevation(elementID, table);
        if (!double.IsNaN(elevation))
          point.Z = elevation;
      }
      return new ModelBuilderCoordinates(point);
    }

    /// <summary>
    /// Gives the elevation as defined in the user mapping.  If it is not mapped it
    /// will return NaN.
    /// </summary>
    public double GetMappedElevation(int elementID, IExternalTableLink table)
    {
      HmExternalFieldLink zLink = table.GetFieldLink(HmExternalDatabaseLibrary.ZField);
      if (zLink != null && !HmExternalDatabaseLibrary.IsNoneField(zLink.Attribute.Name))
      {
        zLink.InitializeAttributeUnits();
        // The mapped value is unboxed as a double.
        return (double)zLink.Attribute.GetValue(elementID);
      }
      return Double.NaN;
    }

    public ModelBuilderCoordinatesList GetPolylineData(int elementID, int elementType)
    {
      byte[] bytes = GetByteArray(elementID, elementType);
      // Null bytes, meaning no stored geometry, give an empty list; otherwise the decoded array is
      // wrapped without copying.
      if (bytes != null)
      {
        GeometryPoint3D[] points = 
          RealGeometryHelper.ReadPoints(bytes, wkbGeometryType.wkbLineString, _StorageUnit, _WorkingUnit);
        return new GeometryPoint3DArrayModelBuilderCoordinateListAdapter(points);
      }
      return new ModelBuilderCoordinatesList();
    }

    public ModelBuilderCoordinatesList GetPolygonData(int elementID, int elementType)
    {
      return null;
    }

    private byte[] GetByteArray(int elementID, int elementType)
    {
      IEditField point = GetRealGeometryField(elementType);
      return (byte[])point.GetValue(elementID);
    }

    /// <summary>
    /// Caches the field per element type, so the field manager is queried only on the first use of
    /// each type.
    /// </summary>
    private IEditField GetRealGeometryField(int elementType)
    {
      IEditField realGeometryField = null;
      if (!RealGeometryFieldMap.ContainsKey(elementType))
      {
        realGeometryField = (IEditField)_DataSet.FieldManager.DomainElementField("HMIRealGeometry",
          1, elementType);
        RealGeometryFieldMap.Add(elementType, realGeometryField);
      }
      else
        realGeometryField = RealGeometryFieldMap[elementType];
      return realGeometryField;
    }

    private void SetByteArray(int elementID, int elementType, byte[] bytes)
    {
      IEditField realGeometryField = GetRealGeometryField(elementType);
      realGeometryField.SetValue(elementID, bytes);
    }
    #endregion

    #region Private Properties
    private Dictionary<int, IEditField> RealGeometryFieldMap
    {
      get 
      {
        if (_RealGeometryFieldMap == null)
          _RealGeometryFieldMap = new Dictionary<int, IEditField>();
        return _RealGeometryFieldMap; 
      }
    }

    private Hashset UnsupportedElementTypes
    {
      get
      {
        if (_UnsupportedElementTypes == null)
        {
          _UnsupportedElementTypes = new Hashset();
          _UnsupportedElementTypes.Add(DomainElementType.DemographicPoint);
        }
        return _UnsupportedElementTypes;
      }
    }
    #endregion
  }
}
