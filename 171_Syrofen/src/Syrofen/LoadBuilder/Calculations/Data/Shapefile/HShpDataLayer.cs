using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT;
using Syrofen.Shapefile;
using Syrofen.Support.Library;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;
using ShapefileShapeTypeEnum = Syrofen.Shapefile.ShapeType;

namespace Syrofen.LoadBuilder.Calculations.Data.Shapefile
{
  /// <summary>
  /// Shapefile data layer access and navigation class.
  /// </summary>
  public partial class HShpDataLayer : IDataLayer, IEditDataLayer, IDisposable
  {
    /// <summary>
    /// Traversal has three modes, checked in this order: polygon contains point, spatial filter,
    /// and plain record-by-record reading.
    /// </summary>
    string m_path;
    bool m_isBOF;
    ShapefileDataSourceWriter m_targetWriter;
    ShapefileDataSourceReader m_targetReader;

    bool m_filterActive; // if a filter is currently active
    SpatialFilterRelationType m_filterType;
    IntPtr m_filterGeometry;

    Int32Collection m_filterCachedIndices; // null if traverse an object multiple times is not possible
    bool m_filterTraverseCached;
    /// <summary>
    /// Index into m_filterCachedIndices while replaying cached positions; -1 means before the first
    /// one.
    /// </summary>
    int m_filterCurrentIndex;
      // current index being read at since traverse was deferred
    // RangeTree2D for searching points within a polygon
    RangeTree2D m_polygonContainsPointRangeTree;

    PolygonContainsPointSearcher m_polygonContainsPointSearcher;

    // The results FieldName to Shapefile value map
    IList<IDictionary<string, object>> m_listFieldNameToValueResult;

    // Index used for traversing m_listFieldNameToValueResult of points in polygon
    int m_polygonContainsPointIndex;

    // if this shapefile data layer is being open in polygon contains point mode
    bool m_isPolygonContainsPointMode;

    // Map of mapKey to FieldName & Value pair 
    IDictionary<int, IDictionary<string, object>> m_polygonContainsPointKeyToFieldNameValueMap;

    /// <summary>
    /// Instance constructor.
    /// </summary>
    public HShpDataLayer()
    {
      m_filterActive = false;
      m_filterCachedIndices = null;
      m_filterTraverseCached = false;
      m_filterCurrentIndex = -1;

      m_polygonContainsPointRangeTree = null;
      m_polygonContainsPointSearcher = null;
      m_listFieldNameToValueResult = null;

      m_polygonContainsPointIndex = -1;
      m_isPolygonContainsPointMode = false;

      m_polygonContainsPointKeyToFieldNameValueMap = null;
    }

    /// <summary>
    /// Opens a Shapefile that has been specified.
    /// </summary>
    /// <param name="path">Specified path to the Shapefile file that is opened.</param>
    /// <exception cref="System.IO.FileNotFoundException">Thrown when the specified file cannot be found.</exception>
    public void Open(string path)
    {
      if (!File.Exists(path))
      {
        throw new FileNotFoundException(TextManager.Current["hlcdd.error.FileNotFound", path]);
      }

      m_path = path;
      m_targetReader = new ShapefileDataSourceReader();
      m_targetReader.OpenDataFile(path);
      // The first MoveNext calls MoveReset rather than MoveNext.
      m_isBOF = true;
    }

    #region Dispose Methods

    /// <summary>
    /// Releases the resources used by this <b>ShpDataLayer</b>.
    /// </summary>
    /// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_polygonContainsPointRangeTree != null)
        {
          m_polygonContainsPointRangeTree.Dispose();
          m_polygonContainsPointRangeTree = null;
        }

        if (m_polygonContainsPointSearcher != null)
        {
          m_polygonContainsPointSearcher.Dispose();
          m_polygonContainsPointSearcher = null;
        }

        if (m_polygonContainsPointKeyToFieldNameValueMap != null)
        {
          m_polygonContainsPointKeyToFieldNameValueMap.Clear();
          m_polygonContainsPointKeyToFieldNameValueMap = null;
        }
      }

      if (m_targetReader != null)
      {
        m_targetReader.Close();
        m_targetReader = null;
      }

      if (m_targetWriter != null)
      {
        m_targetWriter.Close();
        m_targetWriter = null;
      }

    }

    /// <summary>
    /// Gets rid of the resources used by this <b>ShpDataLayer</b>
    /// </summary>
    public virtual void Dispose()
    {
      Dispose(true);
      // Take this object off the finalization queue to prevent finalization 
      // code for this object from executing a second time.
      GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Configures the filter specified and starts traversing the Shapefile.
    /// </summary>
    /// <param name="context">Spatial filter used for constructing this <b>IDataLayer</b>.</param>
    /// <param name="forwardOnly">Boolean flag indicating if the filter is forward traverse only.</param>
    public virtual void BeginFilter(SpatialFilterContext context, bool forwardOnly)
    {
      if (context.RelationType == SpatialFilterRelationType.Intersects &&
          ShapeType == DomainElementShapeType.Point &&
          context.ReferencedLayer.ShapeType == DomainElementShapeType.Polygon &&
          context.ListRangeTreePointValueField != null)
      {
        // The points and their field values are read only on the first call, through plain
        // MoveNext, so this must run before polygon mode is switched on; later calls reuse those
        // points and the fields requested first.
        InitializePolygonContainsPointRangeTree(context);
        object geometryShape = context.ReferencedLayer.GetGeometryShape();
        GeometryPoint[] polygonPoints;

        IList listGeomShape = geometryShape as IList;

        if (listGeomShape != null)
        {
          // A polygon shape is a list of rings; a negative ring index falls back to ring 0.
          polygonPoints = (GeometryPoint[]) listGeomShape[context.RingIndex < 0 ? 0 : context.RingIndex];
        }
        else
        {
          polygonPoints = (GeometryPoint[]) geometryShape;
        }
        SearchPolygonContainsPoint(polygonPoints);

        // From here MoveNext and GetObjectValue work on the in-memory matches and the reader is no
        // longer moved.
        m_isPolygonContainsPointMode = true;
      }
      else
      {
        m_filterType = context.RelationType;
        // The native shape comes from the referenced layer's current record. It is held until
        // EndFilter frees it.
        IntPtr filterShapeNative = context.ReferencedLayer.GetGeometryShapeNative();
        m_filterGeometry = filterShapeNative; 

        // Create a new cache of indices if this layer is not forward traverse only
        if (forwardOnly == false)
        {
          m_filterCachedIndices = new Int32Collection(m_targetReader.RecordCount);
        }

        m_filterActive = true;
        m_filterTraverseCached = false;
        // The filtered pass starts from the first record.
        m_isBOF = true;
      }
    }

    /// <summary>
    /// Ends filtering and destroys allocated resources.
    /// </summary>
    public virtual void EndFilter()
    {
      MapObjectsLTDataTools.FreeGeometryStatic(m_filterGeometry);
      m_filterGeometry = IntPtr.Zero;

      // Destroy the cached indices for the filter
      m_filterCachedIndices = null;
      m_filterActive = false;
      m_filterTraverseCached = false;

      if (m_isPolygonContainsPointMode)
      {
        m_isPolygonContainsPointMode = false;
        m_polygonContainsPointIndex = -1;
        if (m_listFieldNameToValueResult != null)
        {
          m_listFieldNameToValueResult.Clear();
          m_listFieldNameToValueResult = null;
        }
      }
    }

    /// <summary>
    /// See <b>IDataLayer.GetFieldNames</b> for more information about this member.
    /// </summary>
    public virtual string[] GetFieldNames()
    {
      return m_targetReader.GetFieldNames();
    }

    /// <summary>
    /// See <b>IDataLayer.FieldExists</b> for more information about this member.
    /// </summary>
    public virtual bool FieldExists(string fieldName)
    {
      return m_targetReader.GetFieldType(fieldName) != null;
    }

    /// <summary>
    /// See <b>IDataLayer.GetUniqueValues</b> for more information about this member.
    /// </summary>
    public virtual object[] GetUniqueValues(string fieldName)
    {
      // The reader is moved over all records, so its position is restored afterwards even when
      // reading fails.
      int startPosition = m_targetReader.CurrentPosition;
      try
      {
        IDictionary uniqueValues = new Hashtable(m_targetReader.RecordCount);
        if (m_targetReader.MoveReset())
        {
          do
          {
            object value = m_targetReader.GetFieldValue(fieldName);
            // Only the keys are used; the Hashtable drops repeated values. The result follows hash
            // order, not record order, and is empty when there are no records.
            uniqueValues[value] = this; // dummy value
          }
          while (m_targetReader.MoveNext());
        }

        object[] result = new object[uniqueValues.Count];
        IDictionaryEnumerator enu = uniqueValues.GetEnumerator();
        int i = 0;
        while (enu.MoveNext())
        {
          result[i] = enu.Key;
          i++;
        }
        return result;
      }
      finally
      {
        m_targetReader.MoveTo(startPosition);
      }
    }

    /// <summary>
    /// See <b>IDataLayer.MoveNext</b> for more information about this member.
    /// </summary>
    public virtual bool MoveNext()
    {
      if (m_isPolygonContainsPointMode)
      {
        // An empty result returns false without moving the index. The index is set back to -1 only
        // in EndFilter, so each BeginFilter needs a matching EndFilter first.
        if (m_listFieldNameToValueResult.Count > 0)
        {
          m_polygonContainsPointIndex++;
          if (m_polygonContainsPointIndex < m_listFieldNameToValueResult.Count)
          {
            return true;
          }
        }

        return false;
      }
      else if (m_filterActive)
      {
        if (m_filterTraverseCached)
        {
          // The index sits at Count after a live pass ends or after the replay has run out, so
          // MoveNext throws until Reset is called.
          int currentIndex = m_filterCurrentIndex;
          if (currentIndex >= m_filterCachedIndices.Count)
          {
            throw new IndexOutOfRangeException();
          }

          currentIndex = ++m_filterCurrentIndex;
          if (currentIndex >= m_filterCachedIndices.Count)
            return false;
          m_targetReader.MoveTo(m_filterCachedIndices[currentIndex]);
          return true;
        }
        else
        {
          // The first call after BeginFilter or Reset starts at record 0; records failing
          // CurrentMeetsFilterCriteria are skipped without being cached.
          if ((m_isBOF && m_targetReader.MoveReset())
              || (!m_isBOF && m_targetReader.MoveNext()))
          {
            m_isBOF = false;
            bool found = true;
            while (!CurrentMeetsFilterCriteria())
            {
              if (m_targetReader.MoveNext() == false)
              {
                found = false;
                break;
              }
            }
            if (found)
            {
              if (m_filterCachedIndices != null)
              {
                m_filterCachedIndices.Add(m_targetReader.CurrentPosition);
              }
              return true;
            }
          }
          // Once the live pass ends, later passes replay the cached positions instead of testing
          // the filter again.
          if (m_filterCachedIndices != null)
          {
            m_filterTraverseCached = true;
            // With the index at Count, a replay can only begin after Reset sets it to -1.
            m_filterCurrentIndex = m_filterCachedIndices.Count;
          }
          return false;
        }
      }
      else
      {
        if (m_isBOF)
        {
          m_isBOF = false;
          // The writer moves in step with the reader, so SetInt32Value writes to the record just
          // read. Its result is ignored; the reader decides.
          if (m_targetWriter != null)
          {
            m_targetWriter.MoveReset();
          }
          return m_targetReader.MoveReset();
        }
        else
        {
          if (m_targetWriter != null)
          {
            m_targetWriter.MoveNext();
          }
          return m_targetReader.MoveNext();
        }
      }
    }

    /// <summary>
    /// See <b>IDataLayer.Reset</b> for more information about this member.
    /// </summary>
    public virtual void Reset()
    {
      if (m_filterActive)
      {
        // Replay needs cached positions, which exist only when BeginFilter was called with
        // forwardOnly false or after FeatureCount has run.
        if (m_filterCachedIndices == null)
        {
          throw new InvalidOperationException();
        }
        m_filterCurrentIndex = -1;
        m_filterTraverseCached = true;
      }
      else
      {
        m_isBOF = true;
      }
    }

    /// <summary>
    /// See <b>IDataLayer.GetObjectValue</b> for more information about this member.
    /// </summary>
    public virtual object GetObjectValue(string fieldName)
    {
      if (m_isPolygonContainsPointMode)
      {
        // Only fields named in ListRangeTreePointValueField are stored; any other name throws
        // KeyNotFoundException.
        return m_listFieldNameToValueResult[m_polygonContainsPointIndex][fieldName];
      }
      return m_targetReader.GetFieldValue(fieldName);
    }

    /// <summary>
    /// See <b>IDataLayer.GetFieldDataType</b> for more information about this member.
    /// </summary>
    public virtual FieldDataType GetFieldDataType(string fieldName)
    {
      // ElementID is always reported as Integer, whatever type the file stores for it.
      if (fieldName.Equals("ElementID"))
      {
        return FieldDataType.Integer;
      }
      Type type = m_targetReader.GetFieldType(fieldName);
      if (type == typeof(int) || type == typeof(short) || type == typeof(long))
      {
        return FieldDataType.Integer;
      }
      if (type == typeof(double) || type == typeof(float))
      {
        return FieldDataType.Real;
      }
      if (type == typeof(string))
      {
        return FieldDataType.Text;
      }
      if (type == typeof(bool))
      {
        return FieldDataType.Boolean;
      }
      if (type == typeof(DateTime))
      {
        return FieldDataType.DateTime;
      }
      // Also reached for a field that does not exist, since GetFieldType then returns null.
      throw new ArgumentException();
    }

    /// <summary>
    /// See <b>IDataLayer.GetFeatureLength</b> for more information about this member.
    /// </summary>
    public virtual double GetFeatureLength()
    {
      // Meant for shapes returned as a list of parts. Only the first part is measured, and a shape
      // with no parts gives NaN.
      IList geometryShape = (IList) GetGeometryShape();
      if (geometryShape.Count == 0)
      {
        return Double.NaN;
      }

      return MathLibrary.CalculatePolylineLength((GeometryPoint[]) geometryShape[0]);
    }

    /// <summary>
    /// See <b>IDataLayer.GetGeometryShape</b> for more information about this member.
    /// </summary>
    public virtual object GetGeometryShape()
    {
      switch (ShapeType)
      {
        case DomainElementShapeType.Point:
          return m_targetReader.GetPointGeometry();
        case DomainElementShapeType.Polyline:
          return m_targetReader.GetPolylineGeometryNonJaggedArray();
        case DomainElementShapeType.Polygon:
          return m_targetReader.GetPolygonGeometryNonJaggedArray();
        default:
          throw new IndexOutOfRangeException();
      }
    }

    /// <summary>
    /// See <b>IDataLayer.GetGeometryShapeNative</b> for more information about this member.
    /// </summary>
    public virtual IntPtr GetGeometryShapeNative()
    {
        if (m_targetReader != null)
        {
            switch (m_targetReader.ShapeType)
            {
                case ShapefileShapeTypeEnum.Point:
                case ShapefileShapeTypeEnum.PointZ:
                case ShapefileShapeTypeEnum.PointM:
                    return MapObjectsLTDataTools.GetGeometryNative(
                        m_targetReader.GetPointGeometry());

                case ShapefileShapeTypeEnum.Polyline:
                case ShapefileShapeTypeEnum.Multipoint:
                case ShapefileShapeTypeEnum.PolylineZ:
                case ShapefileShapeTypeEnum.MultiPointZ:
                case ShapefileShapeTypeEnum.PolylineM:
                case ShapefileShapeTypeEnum.MultiPointM:
                    {
                        // Multipoint shapes are read as polyline point arrays.
                        GeometryPoint[][] points = m_targetReader.GetPolylineGeometry();
                        if (points != null)
                        {
                            return MapObjectsLTDataTools.GetGeometryNative(points);
                        }
                        break;
                    }
                case ShapefileShapeTypeEnum.Polygon:
                case ShapefileShapeTypeEnum.PolygonZ:
                case ShapefileShapeTypeEnum.PolygonM:
                    {
                        IList listGeometryShape = m_targetReader.GetPolygonGeometry();
                        if (listGeometryShape != null)
                        {
                            return MapObjectsLTDataTools.GetGeometryNative(listGeometryShape);
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        // Zero means no reader, an unhandled shape type, or geometry of an unexpected form.
        return IntPtr.Zero;
    }

    /// <summary>
    /// See <b>IDataLayer.GetDataSet</b> for more information about this member.
    /// </summary>
    public virtual IDataSet GetDataSet()
    {
      HShpDataSet dataSet = new HShpDataSet();
      // The folder holding this file is opened as a new data set on every call.
      dataSet.Open(Path.GetDirectoryName(m_path));
      return dataSet;
    }

    /// <summary>
    /// See <b>IEditDataLayer.BeginUpdate</b> for more information about this member.
    /// </summary>
    public virtual void BeginUpdate()
    {
      // The reader and writer are closed so the file can be reopened for writing. The range tree
      // and searcher are released as well and are rebuilt by the next polygon-contains-point
      // filter.
      Dispose();
      // Collecting and waiting for finalizers lets objects left for finalization release their
      // file handles before the file is reopened.
      GC.Collect();
      GC.WaitForPendingFinalizers();

      m_targetWriter = new ShapefileDataSourceWriter();
      m_targetReader = new ShapefileDataSourceReader();

      if (!m_targetWriter.OpenDataFile(m_path))
      {
        throw new ApplicationException();
      }
      if (!m_targetReader.OpenDataFile(m_path))
      {
        throw new ApplicationException();
      }
      // Both reader and writer will start at the first record on the next MoveNext.
      m_isBOF = true;
    }

    /// <summary>
    /// See <b>IEditDataLayer.EndUpdate</b> for more information about this member.
    /// </summary>
    public virtual void EndUpdate()
    {
      if (m_targetReader != null)
      {
        m_targetReader.Close();
      }
      // After this the layer has no reader, so Open or BeginUpdate is needed before it is read
      // again.
      m_targetReader = null;
      if (m_targetWriter != null)
      {
        m_targetWriter.Close();
      }
      m_targetWriter = null;
    }

    /// <summary>
    /// See <b>IEditDataLayer.SetInt32Value</b> for more information about this member.
    /// </summary>
    public virtual void SetInt32Value(string fieldName, int value)
    {
      // This writes to the writer's current record, which tracks the reader only during unfiltered
      // traversal after BeginUpdate.
      m_targetWriter.WriteFieldData(value, fieldName);
    }

    /// <summary>
    /// See <b>IEditDataLayer.InitializeDataLater</b> for more information about this member.
    /// </summary>
    public virtual void InitializeDataLater(string layerIDFieldName)
    {
    }

    #region Properties

    /// <summary>
    /// See <b>IDataLayer.ShapeType</b> for more information about this member.
    /// </summary>
    public virtual DomainElementShapeType ShapeType
    {
      get
      {
        return MapObjectsLTLibrary.GetShapeType(m_targetReader.ShapeType);
      }
    }

    /// <summary>
    /// See <b>IDataLayer.FeatureCount</b> for more information about this member.
    /// </summary>
    public virtual int FeatureCount
    {
      get
      {
        if (m_isPolygonContainsPointMode)
        {
          return m_listFieldNameToValueResult.Count;
        }
        else if (m_filterActive)
        {
          // Counting needs a full pass. A cache is made even for a forward-only filter, and the
          // pass restarts from the first record so every match is counted.
          if (!m_filterTraverseCached)
          {
            if (m_filterCachedIndices == null)
            {
              m_filterCachedIndices = new Int32Collection(m_targetReader.RecordCount);
              m_isBOF = true;
            }

            while (MoveNext()) ;
            // The next MoveNext replays from the first match rather than continuing past the end.
            m_filterCurrentIndex = -1;
          }
          return m_filterCachedIndices.Count;
        }
        else
        {
          return m_targetReader.RecordCount;
        }
      }
    }

    /// <summary>
    /// See <b>IDataLayer.Name</b> for more information about this member.
    /// </summary>
    public virtual string Name
    {
      get
      {
        return m_path;
      }
    }

    /// <summary>
    /// See <b>IDataLayer.SpatialReferenceName</b> for more information about this member.
    /// </summary>
    public virtual string SpatialReferenceName
    {
      get
      {
        return "ReferenceName";
      }
    }

    #endregion Properties
    #region Protected Members
    #region Protected Methods

    /// <summary>
    /// Helper method for determining if the ShapefileReader Is non-null
    /// </summary>
    /// <returns>bool indicating if the ShapefileReader is valid</returns>
    protected bool IsShapefileReaderValid()
    {
      return (m_targetReader != null);
    }


    /// <summary>
    /// Initialize GeometryPoints  for PolygonContainsPoint RangeTree
    /// </summary>
    /// <param name="listGeometryPoints">Empty list of GeometryPoint for initialization</param>
    /// <param name="listFieldNameToValueMap">Empty list of FieldNameToValueMap for initialization</param>
    /// <param name="listFieldName">List of FieldNames to store for polygon contains point mode</param>
    protected virtual void InitializeGeometryPointsForPolygonContainsPointRangeTree(IList<GeometryPoint> listGeometryPoints,
      IList<IDictionary<string, object>> listFieldNameToValueMap, IList<string> listFieldName)
    {
      // Starts at the first record only when m_isBOF is set; otherwise it continues after the
      // current record. Points and field values are added in the same order, so a list index names
      // the same record in both lists.
      if (MoveNext())
      {
        do
        {
          GeometryPoint geoPoint = m_targetReader.GetPointGeometry();

          IDictionary<string, object> fieldNameToValue = new Dictionary<string, object>();
          for (int i = 0; i < listFieldName.Count; i++)
          {
            string fieldName = listFieldName[i];
            object value = GetObjectValue(fieldName);
            fieldNameToValue.Add(fieldName, value);
          }

          listFieldNameToValueMap.Add(fieldNameToValue);
          listGeometryPoints.Add(geoPoint);

        } while (MoveNext());
      }
    }

    /// <summary>
    /// Return if this Shapefile data layer is in polygon contains point mode, where it uses a searcher to find
    /// valid field values associated with the point
    /// </summary>
    protected bool IsPolygonContainsPointMode
    {
      get
      {
        return m_isPolygonContainsPointMode;
      }
    }

    /// <summary>
    /// Polygon contains point result with list of field names to values result
    /// </summary>
    protected IList<IDictionary<string, object>> ListFieldNameToValueResult
    {
      get
      {
        return m_listFieldNameToValueResult;
      }
    }

    /// <summary>
    /// Index of current polygon contains point to use for attribute table
    /// </summary>
    protected int PointsInPolygonIndex
    {
      get
      {
        return m_polygonContainsPointIndex;
      }
    }

    #endregion Protected Methods

    private void InitializePolygonContainsPointRangeTree(SpatialFilterContext context)
    {
      if (m_polygonContainsPointRangeTree == null)
      {
        m_polygonContainsPointRangeTree = new RangeTree2D();
      }
      if (m_polygonContainsPointSearcher == null)
      {
        m_polygonContainsPointSearcher = new PolygonContainsPointSearcher();

        m_polygonContainsPointKeyToFieldNameValueMap = new Dictionary<int, IDictionary<string, object>>();

        IList<GeometryPoint> listGeometryPoints = new List<GeometryPoint>();
        IList<IDictionary<string, object>> listFieldNameToValueMap = new List<IDictionary<string, object>>();
        InitializeGeometryPointsForPolygonContainsPointRangeTree(listGeometryPoints, listFieldNameToValueMap,
          context.ListRangeTreePointValueField);

        //Add points to the range tree for polygon contains point searching when polygon contains clauses applied
        for (int i = 0; i < listGeometryPoints.Count; i++)
        {
          GeometryPoint point = listGeometryPoints[i];
          IDictionary<string, object> fieldNameToValue = listFieldNameToValueMap[i];
          // The list index is the key that links a point in the range tree to its attribute
          // values; points with equal coordinates each keep their own key.
          m_polygonContainsPointKeyToFieldNameValueMap.Add(i, fieldNameToValue);
          m_polygonContainsPointRangeTree.AddPoint(point, i);
        }
      }
    }

    private void SearchPolygonContainsPoint(GeometryPoint[] polygonPoints)
    {
      m_polygonContainsPointSearcher.Setup(polygonPoints);
      m_polygonContainsPointRangeTree.Traverse(m_polygonContainsPointSearcher, null);

      IList<int> polygonResults = m_polygonContainsPointSearcher.PolygonContainsPointResult();

      m_listFieldNameToValueResult = new List<IDictionary<string, object>>();

      for (int i = 0; i < polygonResults.Count; i++)
      {
        // Each result shares the dictionary held in the key map. The list follows the order the
        // searcher returns and replaces the results of any earlier search.
        m_listFieldNameToValueResult.Add(m_polygonContainsPointKeyToFieldNameValueMap[polygonResults[i]]);
      }
    }
    #endregion
  }
}
