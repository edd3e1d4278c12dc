using System;
using System.Collections;
using System.Globalization;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;

namespace Syrofen.LoadBuilder.Calculations.Data.Shapefile
{
  /// <summary>
  /// The record half of the layer: field values and geometry of the current record, the spatial
  /// filter test, and writing fields and records.
  /// </summary>
  public partial class HShpDataLayer
  {
    // The filter geometry as NetTopologySuite sees it, made once for each filter geometry.
    IntPtr m_filterShapeSource;
    IPreparedGeometry m_filterShape;
    // The record nearest the filter geometry; -1 before it is looked for.
    int m_filterNearestPosition = -1;

    /// <summary>
    /// See <b>IDataLayer.GetInt32Value</b>; an empty value gives 0.
    /// </summary>
    public virtual int GetInt32Value(string fieldName)
    {
      object value = FieldValue(fieldName);
      return (value == null || value is DBNull) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// See <b>IDataLayer.GetDoubleValue</b>; an empty value gives NaN.
    /// </summary>
    public virtual double GetDoubleValue(string fieldName)
    {
      object value = FieldValue(fieldName);
      return (value == null || value is DBNull) ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The point itself, or the centroid of the current line or area.
    /// </summary>
    public virtual GeometryPoint GetCentroid()
    {
      IntPtr geometry = GetGeometryShapeNative();
      try
      {
        Point centroid = ToGeometry(geometry).Centroid;
        return new GeometryPoint(centroid.X, centroid.Y);
      }
      finally
      {
        MapObjectsLTDataTools.FreeGeometryStatic(geometry);
      }
    }

    /// <summary>
    /// See <b>IDataLayer.GetIntersectionAreaWith</b>; with this layer itself, the current polygon's
    /// own area.
    /// </summary>
    public virtual double GetIntersectionAreaWith(IDataLayer dataLayer)
    {
      IntPtr mine = GetGeometryShapeNative();
      IntPtr theirs = (dataLayer == this) ? IntPtr.Zero : dataLayer.GetGeometryShapeNative();
      try
      {
        Geometry polygon = ToPolygon(mine);
        return (dataLayer == this) ? polygon.Area : polygon.Intersection(ToPolygon(theirs)).Area;
      }
      finally
      {
        MapObjectsLTDataTools.FreeGeometryStatic(mine);
        MapObjectsLTDataTools.FreeGeometryStatic(theirs);
      }
    }

    /// <summary>
    /// See <b>IEditDataLayer.CreateField</b>: the field is added to the table, and reading starts
    /// again at the first record.
    /// </summary>
    public virtual void CreateField(string name, FieldDataType type)
    {
      DBFFieldInfo field = new DBFFieldInfo(name, MapObjectsLTLibrary.GetDBFFieldType(type));
      m_targetReader.Close();
      ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
      try
      {
        if (!writer.OpenDataFile(m_path) || !writer.AddField(field))
        {
          throw new ApplicationException();
        }
      }
      finally
      {
        writer.Close();
        m_targetReader = new ShapefileDataSourceReader();
        m_targetReader.OpenDataFile(m_path);
        m_isBOF = true;
      }
    }

    /// <summary>
    /// See <b>IEditDataLayer.AddNew</b>: appends a record, between BeginUpdate and EndUpdate. Each
    /// pair holds a field name and its value.
    /// </summary>
    public virtual void AddNew(object geometry, Pair[] values)
    {
      m_targetWriter.AddRecordBegin();
      foreach (Pair value in values)
      {
        m_targetWriter.WriteFieldData(value.Second, (string)value.First);
      }
      SetGeometry(geometry);
      m_targetWriter.AddRecordEnd();
    }

    /// <summary>
    /// See <b>IEditDataLayer.SetGeometry</b>: a point, a point array, or a list of parts or rings.
    /// </summary>
    public virtual void SetGeometry(object geometry)
    {
      bool isPolygon = ShapeType == DomainElementShapeType.Polygon;
      if (geometry is GeometryPoint)
      {
        m_targetWriter.WritePointGeometry((GeometryPoint)geometry);
      }
      else if (geometry is GeometryPoint[])
      {
        if (isPolygon)
          m_targetWriter.WritePolygonGeometry((GeometryPoint[])geometry);
        else
          m_targetWriter.WritePolylineGeometry((GeometryPoint[])geometry);
      }
      else
      {
        IList parts = (IList)geometry;
        GeometryPoint[][] points = new GeometryPoint[parts.Count][];
        parts.CopyTo(points, 0);
        if (isPolygon)
          m_targetWriter.WritePolygonGeometry(points);
        else
          m_targetWriter.WritePolylineGeometry(points);
      }
    }

    public virtual void SetGeometryNative(IntPtr geometry)
    {
      NativeShape shape = Shape(geometry);
      SetGeometry(shape.Kind == NativeShapeKind.Point ? shape.Parts[0][0] : shape.Parts.ToArray());
    }

    /// <summary>
    /// The value of the current record, or of the current point found in the polygon.
    /// </summary>
    private object FieldValue(string fieldName)
    {
      if (m_isPolygonContainsPointMode)
      {
        return m_listFieldNameToValueResult[m_polygonContainsPointIndex][fieldName];
      }
      return m_targetReader.GetFieldValue(fieldName);
    }

    /// <summary>
    /// Whether the current record meets the filter: the filter polygon contains it, it meets the
    /// filter geometry, or it is the record nearest that geometry.
    /// </summary>
    private bool CurrentMeetsFilterCriteria()
    {
      if (m_filterGeometry == IntPtr.Zero)
      {
        return false;
      }
      if (m_filterShapeSource != m_filterGeometry)
      {
        m_filterShapeSource = m_filterGeometry;
        m_filterShape = PreparedGeometryFactory.Prepare(ToGeometry(m_filterGeometry));
        m_filterNearestPosition = -1;
      }
      if (m_filterType == SpatialFilterRelationType.Nearest)
      {
        return m_targetReader.CurrentPosition == NearestPosition();
      }
      Geometry current = ReaderGeometry();
      if (current == null)
      {
        return false;
      }
      return (m_filterType == SpatialFilterRelationType.Contains) ? m_filterShape.Contains(current) : m_filterShape.Intersects(current);
    }

    /// <summary>
    /// The position of the record nearest the filter geometry; the reader is put back where it was.
    /// </summary>
    private int NearestPosition()
    {
      if (m_filterNearestPosition == -1)
      {
        int position = m_targetReader.CurrentPosition;
        double nearestDistance = double.MaxValue;
        if (m_targetReader.MoveReset())
        {
          do
          {
            Geometry record = ReaderGeometry();
            double distance = (record == null) ? double.MaxValue : m_filterShape.Geometry.Distance(record);
            if (distance < nearestDistance)
            {
              nearestDistance = distance;
              m_filterNearestPosition = m_targetReader.CurrentPosition;
            }
          }
          while (m_targetReader.MoveNext());
        }
        m_targetReader.MoveTo(position);
      }
      return m_filterNearestPosition;
    }

    /// <summary>
    /// The current record's geometry as the reader has it; null for an empty shape.
    /// </summary>
    private Geometry ReaderGeometry()
    {
      NativeShape shape = new NativeShape();
      switch (MapObjectsLTLibrary.GetShapeType(m_targetReader.ShapeType))
      {
        case DomainElementShapeType.Point:
          shape.Kind = NativeShapeKind.Point;
          shape.Parts.Add(new GeometryPoint[] { m_targetReader.GetPointGeometry() });
          break;
        case DomainElementShapeType.Polyline:
          shape.Kind = NativeShapeKind.Polyline;
          shape.Parts.AddRange(m_targetReader.GetPolylineGeometry() ?? new GeometryPoint[0][]);
          break;
        default:
          shape.Kind = NativeShapeKind.Polygon;
          shape.Parts.AddRange(m_targetReader.GetPolygonGeometry() ?? new GeometryPoint[0][]);
          break;
      }
      if (shape.Parts.Count == 0)
      {
        return null;
      }
      Geometry geometry = NativeHmNet.ToGeometry(shape);
      return geometry.IsEmpty ? null : geometry;
    }

    private static NativeShape Shape(IntPtr geometry)
    {
      unsafe
      {
        return NativeHmNet.Shape((NativeGeometry*)geometry.ToPointer());
      }
    }

    private static Geometry ToGeometry(IntPtr geometry)
    {
      return NativeHmNet.ToGeometry(Shape(geometry));
    }

    private static Geometry ToPolygon(IntPtr geometry)
    {
      return NativeHmNet.ToPolygon(Shape(geometry).Parts);
    }
  }
}
