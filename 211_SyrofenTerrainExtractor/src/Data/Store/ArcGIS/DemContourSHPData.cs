/*
 * Answers elevation queries from a contour shapefile by spatially joining it to the project's
 * element feature classes. Load checks the directory, opens the shapefile workspace, finds the
 * dataset whose name equals demName, and records its extent and spatial reference. It then builds
 * one joined feature class per qualifying element type into m_FeatureClassList. Both GetValue
 * overloads search that list in order and read the elevation field from the first matching
 * feature. The TRexClient setter must be called before Load, and ElevationFieldName should be set
 * before querying; the other surface-analysis members return null, false, zero or empty values.
 */
namespace Syrofen.TerrainExtractor.Data.Store.ArcGIS
{
  public class DemContourSHPData : IContourSHPDemData, IDemLoadable
  {
    #region IDemData -- Object Model Dependents

    /// <summary>
    /// Gets the DTM model string.
    /// </summary>
    /// <value>The DTM model string.</value>
    public string DTMModelString
    {
      get
      {
        // Contour shapefiles carry no DTM model, so this text is always empty; CivilDTMObject
        // below likewise always returns null.
        return string.Empty;
      }
    }

    public object CivilDTMObject
    {
      get
      {
        return null;
      }
    }

    #endregion IDemData -- Object Model Dependents

    #region IDemData -- Properties

    /// <summary>
    /// Gets number of triangles in surface (if any).
    /// </summary>
    public int NumberOfTriangles
    {
      get
      {
        // No triangulated surface is built from the contours, so the count is always 0.
        return 0;
      }
    }

    #endregion IDemData -- Properties

    /// <summary>
    /// Empty constructor for DemContourSHPData-- need this to be explicitly defined since there is an explicit copy constructor.
    /// </summary>
    public DemContourSHPData()
    {
      // RestoreDefaults also creates the reusable query point and filters that GetValue relies on.
      // The feature class list is created only here, so a later reset by DoesDirectoryExist keeps
      // the same list object.
      RestoreDefaults();
      m_FeatureClassList = new System.Collections.ArrayList();
    }

    #region IDemData -- Methods

    public float GetValue(double x, double y, out bool isValidPoint)
    {
      // Before a successful Load there is no extent and no joined feature class, so the point is
      // reported invalid.
      if (!m_Loaded)
      {
        isValidPoint = false;
        return 0;
      }

      // The bounds test uses the contour dataset's envelope and is inclusive. For example, with
      // XMax = 100, x = 100 goes on to the search, while x = 100.5 returns 0 and false without
      // querying.
      if (x < m_Extent.XMin || x > m_Extent.XMax || y < m_Extent.YMin || y > m_Extent.YMax)
      {
        isValidPoint = false;
        return 0;
      }

      float elevationOfPoint = 0;

      try
      {
        // The same query point and spatial filter are reused across calls. Only their coordinates
        // and per-class fields change, and they use the intersects relation set in
        // RestoreDefaults.
        m_QueryPoint.PutCoords(x, y);
        m_SpatialFilter.Geometry = (ESRI.ArcGIS.Geometry.IGeometry)m_QueryPoint;

        // Feature classes are tried in the order InitializeGeoDataset added them. The first class
        // with any intersecting feature supplies the answer, and later classes are not searched.
        for (int i = 0; i < m_FeatureClassList.Count; i++)
        {
          m_FeatureClass = (ESRI.ArcGIS.Geodatabase.IFeatureClass)m_FeatureClassList[i];
          m_SpatialFilter.GeometryField = m_FeatureClass.ShapeFieldName;
          // SubFields limits each fetched row to the object ID and the elevation field. The
          // elevation field must exist in the joined class, or the search throws and the catch
          // reports the point invalid.
          m_SpatialFilter.SubFields = m_FeatureClass.OIDFieldName + ", " + m_ElevationFieldName;
          m_FeatureCursor = m_FeatureClass.Search((ESRI.ArcGIS.Geodatabase.IQueryFilter)m_SpatialFilter, false);
          m_CurrentFeature = m_FeatureCursor.NextFeature();

          if (m_CurrentFeature != null)
          {
            // The field index is looked up on the cursor, which reflects the restricted field set,
            // and it is stored in m_ElevationFieldID for this call.
            m_ElevationFieldID = m_FeatureCursor.FindField(m_ElevationFieldName);
            // Conversion uses the invariant culture, so a text value such as 12.5 parses the same
            // on any locale. A non-numeric value throws and falls to the catch.
            elevationOfPoint = System.Convert.ToSingle(m_CurrentFeature.get_Value(m_ElevationFieldID), System.Globalization.CultureInfo.InvariantCulture);
            isValidPoint = true;
            return elevationOfPoint;
          }
        }
      }
      catch (System.Exception)
      {
        // Any failure from the geodatabase calls or the conversion gives the same invalid result
        // as a miss.
        isValidPoint = false;
        return 0;
        //Skip the calculation -- leave isValidPoint = false
      }

      // Reached when no feature class has an intersecting feature, including when the list is
      // empty.
      isValidPoint = false;
      return 0;
    }

    /// <summary>
    /// Follows the same checks and result rules as the point overload, but matches rows by element
    /// ID instead of location. The x, y bounds test still applies, so coordinates outside the
    /// contour extent are reported invalid whatever the ID.
    /// </summary>
    public float GetValue(double x, double y, int elementID, out bool isValidPoint)
    {
      if (!m_Loaded)
      {
        isValidPoint = false;
        return 0;
      }

      if (x < m_Extent.XMin || x > m_Extent.XMax || y < m_Extent.YMin || y > m_Extent.YMax)
      {
        isValidPoint = false;
        return 0;
      }

      float elevationOfPoint = 0;

      try
      {
        // The ID field name comes from the client, so TRexClient must be set; otherwise the call
        // throws and the result is invalid.
        string elementIDFieldName = m_TRexClient.GetFeatureClassElementIDFieldname();

        for (int i = 0; i < m_FeatureClassList.Count; i++)
        {
          m_FeatureClass = (ESRI.ArcGIS.Geodatabase.IFeatureClass)m_FeatureClassList[i];
          m_QueryFilter.SubFields = elementIDFieldName + ", " + m_ElevationFieldName;
          // The where clause is built by concatenating text. For example, ID 42 with field name F
          // gives F = 42. The first matching row of the first class that has one is returned.
          m_QueryFilter.WhereClause = elementIDFieldName + " = " + elementID.ToString();
          m_FeatureCursor = m_FeatureClass.Search(m_QueryFilter, false);
          m_CurrentFeature = m_FeatureCursor.NextFeature();

          if (m_CurrentFeature != null)
          {
            m_ElevationFieldID = m_FeatureCursor.FindField(m_ElevationFieldName);
            elevationOfPoint = System.Convert.ToSingle(m_CurrentFeature.get_Value(m_ElevationFieldID), System.Globalization.CultureInfo.InvariantCulture);
            isValidPoint = true;
            return elevationOfPoint;
          }
        }
      }
      catch (System.Exception)
      {
        isValidPoint = false;
        return 0;
        //Skip the calculation -- leave isValidPoint = false
      }

      isValidPoint = false;
      return 0;
    }

    /// <summary>
    /// Contour data offers no triangle lookup. The outputs are default points with zero slope and
    /// aspect, and the method returns false.
    /// </summary>
    public bool GetPointTriangleInfo(double x, double y, out Syrofen.Support.Support.GeometryPoint3D p1, out Syrofen.Support.Support.GeometryPoint3D p2, out Syrofen.Support.Support.GeometryPoint3D p3, out double slope, out double aspectAngle)
    {
      p1 = new Syrofen.Support.Support.GeometryPoint3D();
      p2 = new Syrofen.Support.Support.GeometryPoint3D();
      p3 = new Syrofen.Support.Support.GeometryPoint3D();
      slope = 0.0;
      aspectAngle = 0.0;

      return false;
    }

    /// <summary>
    /// This method and the trace, void, contour, triangle and drape members below return null, or
    /// false for the inlet check, so callers get no geometry from this source.
    /// </summary>
    public Syrofen.Support.Support.GeometryPoint[] GetDTMBoundaryPoints(Syrofen.Support.Units.Unit sourceUnit)
    {
      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> GetTraceDownstreamResults(Syrofen.Support.Support.GeometryPoint startPoint, double minimumLowPointDepth, Syrofen.Support.Units.Unit sourceUnit)
    {
      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> GetTraceUpstreamResults(Syrofen.Support.Support.GeometryPoint startPoint, double minimumLowPointDepth, Syrofen.Support.Units.Unit sourceUnit)
    {
      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> GetVoidAreaBoundaries(Syrofen.Support.Units.Unit sourceUnit)
    {
      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> GetContourLines(double interval, Syrofen.Support.Units.Unit sourceUnit, out System.Collections.Generic.IList<double> contourLineElevations)
    {
      contourLineElevations = null;

      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.Support.GeometryPoint[]> GetTriangleLines(Syrofen.Support.Units.Unit sourceUnit)
    {
      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.NumericalMethods.Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(Syrofen.Support.Support.GeometryPoint3D[] points, Syrofen.Support.Units.Unit sourceUnit)
    {
      return null;
    }

    public System.Collections.Generic.IList<Syrofen.Support.NumericalMethods.Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(Syrofen.Support.Support.GeometryPoint3D[] points, Syrofen.Support.Units.Unit sourceUnit, int conduitId, Syrofen.Domain.IDomainDataSet dataSet, Syrofen.Support.Support.IField baseNodeGroundElevField, Syrofen.Support.Support.IField baseDirectedNodeGroundElevField, Syrofen.Support.Support.IField startNodeIdField, Syrofen.Support.Support.IField stopNodeIdField)
    {
      return null;
    }

    public bool CheckIfDownstreamTracePassInlet(Syrofen.Support.Support.GeometryPoint inletPoint, Syrofen.Support.Support.GeometryPoint upstreamPoint, double minimumLowPointDepth, Syrofen.Support.Units.Unit sourceUnit)
    {
      return false;
    }

    #endregion IDemData -- Methods

    #region IDemLoadable -- Methods

    #region Load

    /// <summary>
    /// Only path, demName, project, the units and hWnd are used; dataset and progress are ignored.
    /// </summary>
    public bool Load(object dataset, string path,
                    string demName,
                    Syrofen.Framework.Application.IDomainProject project,
                    Syrofen.Support.User.IProgressIndicator progress,
                    Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd)
    {
      return this.PrivateLoad(path, demName, project, xyUnit, zUnit, hWnd);
    }

    public bool Load(object dataset, string path,
                    string demName,
                    Syrofen.Framework.Application.IDomainProject project,
                    Syrofen.Support.User.IProgressIndicator progress,
                    Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd,
                    string dtmModelStr)
    {
      // The DTM model text is ignored, so both overloads load identically.
      return this.PrivateLoad(path, demName, project, xyUnit, zUnit, hWnd);
    }

    public void SetDataSourceClipper(Syrofen.TerrainExtractor.Support.IDataSourceClipper clipper)
    {
      // Clipping is not applied to this source; the clipper passed in is discarded.
      return;
    }

    #endregion Load

    #endregion IDemLoadable -- Methods

    #region IDemData -- Properties

    public object ShapefileWorkspace
    {
      get
      {
        return m_ShapefileWorkspace;
      }
    }

    public object ShapefileDataset
    {
      get
      {
        return m_ShapefileDataset;
      }
    }

    public object Extent
    {
      get
      {
        return m_Extent;
      }
    }

    public object SpatialReference
    {
      get
      {
        return m_SpatialReference;
      }
    }

    public Syrofen.Support.Units.Unit XYUnit
    {
      get
      {
        return m_xyUnit;
      }
    }

    public Syrofen.Support.Units.Unit ZUnit
    {
      get
      {
        return m_zUnit;
      }
    }

    public DemTypes Type
    {
      get
      {
        return m_Type;
      }
    }

    public string Path
    {
      get
      {
        return m_Path;
      }
    }

    public int HWnd
    {
      get
      {
        return m_hwnd;
      }
    }

    public bool Loaded
    {
      get
      {
        return m_Loaded;
      }
    }

    #endregion IDemData -- Properties

    #region IDemDataWithSupportedSpatialReference -- Properties

    public bool IsFileBased
    {
      get
      {
        return true;
      }
    }

    public bool IsUnknownSpatialReferenceOK
    {
      get
      {
        return true;
      }
    }

    #endregion IDemDataWithSupportedSpatialReference -- Properties

    #region IDemElevationFieldName -- Properties

    /// <summary>
    /// Names the field that both GetValue overloads read. It is empty after RestoreDefaults, so set
    /// it before querying.
    /// </summary>
    public string ElevationFieldName
    {
      get
      {
        return m_ElevationFieldName;
      }
      set
      {
        m_ElevationFieldName = value;
        return;
      }
    }

    #endregion IDemElevationFieldName -- Properties

    #region IDemLoadable -- Properties

    /// <summary>
    /// Write-only. It must be assigned before Load, because InitializeGeoDataset asks it for
    /// feature classes and the element-ID GetValue asks it for the ID field name.
    /// </summary>
    public ITRexGISClient TRexClient
    {
      set
      {
        m_TRexClient = value;
      }
    }

    public ProgressTypeDuringLoad ProgressType
    {
      get
      {
        // Load reports no progress, which matches the progress argument being ignored.
        return ProgressTypeDuringLoad.None;
      }
    }

    #endregion IDemLoadable -- Properties

    #region IDemData -- Members

    private string m_Path;                              //Full path + name (the name of the file)
    private string m_DemName;
    private string m_ScenarioLabel = string.Empty;
    private int m_hwnd;                                 //Window associated with this object
    private bool m_Loaded;                              //Successfully loaded

    private ITRexGISClient m_TRexClient = null;

    private ESRI.ArcGIS.Geodatabase.IWorkspace m_ShapefileWorkspace;

    private ESRI.ArcGIS.Geodatabase.IDataset m_ShapefileDataset;
    private ESRI.ArcGIS.Geometry.ISpatialReference m_SpatialReference;
    private ESRI.ArcGIS.Geometry.IEnvelope m_Extent;

    private string m_ElevationFieldName;

    /// <summary>
    /// The query point, spatial filter and query filter are created in RestoreDefaults and changed
    /// on every GetValue call.
    /// </summary>
    private ESRI.ArcGIS.Geometry.IPoint m_QueryPoint;
    private Syrofen.Support.Units.Unit m_xyUnit;
    private Syrofen.Support.Units.Unit m_zUnit;
    private DemTypes m_Type;

    /// <summary>
    /// Holds the joined output feature classes, one per element type that passed the checks in
    /// InitializeGeoDataset. It is cleared and refilled on each Load.
    /// </summary>
    private System.Collections.ArrayList m_FeatureClassList;

    /// <summary>
    /// Working state for the most recent query, overwritten by each GetValue call.
    /// </summary>
    private ESRI.ArcGIS.Geodatabase.IFeatureCursor m_FeatureCursor;
    private ESRI.ArcGIS.Geodatabase.IFeature m_CurrentFeature;
    private ESRI.ArcGIS.Geodatabase.ISpatialFilter m_SpatialFilter;
    private ESRI.ArcGIS.Geodatabase.IFeatureClass m_FeatureClass;
    private int m_ElevationFieldID;

    private ESRI.ArcGIS.Geodatabase.IQueryFilter m_QueryFilter;

    #endregion IDemData -- Members

    #region IDemData -- Methods

    private bool PrivateLoad(string path,
        string demName,
        Syrofen.Framework.Application.IDomainProject project,
        Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd)
    {
      // If the directory is missing, Load returns false after DoesDirectoryExist has shown its
      // message and reset the fields.
      if (!DoesDirectoryExist(path))
      {
        return false;
      }

      m_Path = path;
      // m_hwnd must be set before InitializeGeoDataset, which passes it to the spatial join's
      // process display.
      m_hwnd = hWnd;
      m_DemName = demName;
      m_xyUnit = xyUnit;
      m_zUnit = zUnit;

      ESRI.ArcGIS.Geodatabase.IWorkspaceFactory shapefileWorkspaceFactory = new ESRI.ArcGIS.DataSourcesFile.ShapefileWorkspaceFactoryClass();
      m_ShapefileWorkspace = shapefileWorkspaceFactory.OpenFromFile(path, hWnd);

      ESRI.ArcGIS.Geodatabase.IEnumDataset workspaceEnumDataset = m_ShapefileWorkspace.get_Datasets(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTAny);

      bool isLoaded = false;

      // Walks the workspace datasets until one's Name equals demName exactly, with a
      // case-sensitive comparison. Running out of datasets throws instead of returning false.
      while (!isLoaded)
      {
        m_ShapefileDataset = workspaceEnumDataset.Next();
        if (m_ShapefileDataset == null)
        {
          throw new System.NullReferenceException(Syrofen.Support.Support.TextManager.Current["ht.MissingContourShapefileDataset"]);
        }
        else if (m_ShapefileDataset.Name == demName)
        {
          isLoaded = true;
        }
      }

      // Both GetValue overloads test coordinates against the extent read here.
      m_Extent = ((ESRI.ArcGIS.Geodatabase.IGeoDataset)m_ShapefileDataset).Extent;
      m_SpatialReference = ((ESRI.ArcGIS.Geodatabase.IGeoDataset)m_ShapefileDataset).SpatialReference;

      m_Type = DemTypes.ContourSHP;

      // Clearing first stops a second Load from appending joined classes to those of the previous
      // load.
      m_FeatureClassList.Clear();
      InitializeGeoDataset(project);
      // This flag is set only after the joins finish, so an exception from InitializeGeoDataset on
      // a first load leaves GetValue reporting invalid.
      m_Loaded = true;
      return true;
    }

    private void InitializeGeoDataset(Syrofen.Framework.Application.IDomainProject project)
    {
      // One spatial join object serves every element type; only its source and join tables change
      // in each iteration.
      ESRI.ArcGIS.ArcMapUI.ISpatialJoin spatialJoin = new ESRI.ArcGIS.ArcMapUI.SpatialJoinClass();
      spatialJoin.set_ShowProcess(true, m_hwnd);

      try
      {
        System.DateTime dateTimeNow = System.DateTime.Now;
        Syrofen.Domain.IDomainDataSet currentDomainDataSet;
        currentDomainDataSet = project.DomainDataSet;

        Syrofen.Domain.DomainElementTypeCollection elementTypeCollection;
        elementTypeCollection = currentDomainDataSet.DomainDataSetType().DomainElementTypes(false);

        for (int i = 0; i < elementTypeCollection.Count; i++)
        {
          Syrofen.Domain.DomainElementShapeType currentDomainElementShapeType =
              currentDomainDataSet.DomainDataSetType().DomainElementType(elementTypeCollection[i].Id).DomainElementShapeType();

          // Element types whose shape type IsValidNodeShapeType rejects are skipped and add no
          // feature class.
          if (!Syrofen.TerrainExtractor.Support.TRexLibrary.IsValidNodeShapeType(currentDomainElementShapeType))
          {
            continue;
          }

          ESRI.ArcGIS.Geodatabase.IFeatureClass sourceFeatureClass;
          sourceFeatureClass = this.m_TRexClient.GetFeatureClass(elementTypeCollection[i].Id, project) as ESRI.ArcGIS.Geodatabase.IFeatureClass;

          // Types with no feature class, or with a result that is not an IFeatureClass, are also
          // skipped.
          if (sourceFeatureClass == null)
          {
            continue;
          }

          spatialJoin.SourceTable = (ESRI.ArcGIS.Geodatabase.ITable)sourceFeatureClass;
          spatialJoin.JoinTable = (ESRI.ArcGIS.Geodatabase.ITable)this.m_ShapefileDataset;

          ESRI.ArcGIS.Geodatabase.IWorkspaceName inMemoryGDBWorkspaceName = new ESRI.ArcGIS.Geodatabase.WorkspaceNameClass();
          inMemoryGDBWorkspaceName.WorkspaceFactoryProgID = "esriCore.ShapefileWorkspaceFactory.1";
          // Outputs go under the user's temp directory, which is created on first use;
          // CreateDirectory also creates any missing parent folders.
          string path = System.IO.Path.GetTempPath() + "Bentley\\TRex";
          if (!System.IO.Directory.Exists(path))
          {
            System.IO.Directory.CreateDirectory(path);
          }
          inMemoryGDBWorkspaceName.PathName = path;

          ESRI.ArcGIS.Geodatabase.IFeatureClassName featureClassName = new ESRI.ArcGIS.Geodatabase.FeatureClassNameClass();
          ESRI.ArcGIS.Geodatabase.IDatasetName datasetName = (ESRI.ArcGIS.Geodatabase.IDatasetName)featureClassName;
          datasetName.WorkspaceName = inMemoryGDBWorkspaceName;
          ESRI.ArcGIS.esriSystem.IName name = (ESRI.ArcGIS.esriSystem.IName)inMemoryGDBWorkspaceName;
          ESRI.ArcGIS.Geodatabase.IWorkspace workspace = (ESRI.ArcGIS.Geodatabase.IWorkspace)name.Open();
          string psWorkspaceName = sourceFeatureClass.FeatureDataset.Name;

          ESRI.ArcGIS.esriSystem.IName outFeatureClassName = new ESRI.ArcGIS.Geodatabase.FeatureClassNameClass();
          // The output name combines the source feature dataset's name with a label built from the
          // captured time.
          datasetName.Name = psWorkspaceName + "_Temp_" + Syrofen.TerrainExtractor.Support.SupportLibrary.CreateDateTimeBasedLabel(dateTimeNow);

          // Advancing the time by one millisecond gives the next element type's label a later time
          // value than this one.
          dateTimeNow = dateTimeNow.AddMilliseconds(1);

          double disIn = -1;

          // JoinNearest writes the joined features to the named output and returns that class.
          // GetValue searches this joined class, not the raw shapefile, so the elevation field
          // must be present in it.
          ESRI.ArcGIS.Geodatabase.IFeatureClass outFeatureClass = spatialJoin.JoinNearest((ESRI.ArcGIS.esriSystem.IName)datasetName, disIn);
          this.m_FeatureClassList.Add(outFeatureClass);
        }
      }
      finally
      {
        // Runs even when a join throws and releases the COM object; classes already added stay in
        // the list.
        Syrofen.TerrainExtractor.Support.SupportLibrary.ReleaseComObject(spatialJoin);
      }
    }

    private bool DoesDirectoryExist(string path)
    {
      if (!System.IO.Directory.Exists(path))
      {
        // The user is told the dataset could not be opened. All fields are then reset, which
        // discards an earlier successful load.
        System.Windows.Forms.MessageBox.Show(Syrofen.Support.Support.TextManager.Current["eewErrorRasterDatasetNotOpened"], Syrofen.Support.Support.TextManager.Current["eewErrorCaption"], System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        RestoreDefaults();
        return false;
      }

      return true;
    }

    private void RestoreDefaults()
    {
      // Also called from the constructor. It clears the path and load flag, sets both units to
      // feet and recreates the query objects, but leaves m_FeatureClassList untouched.
      m_Path = string.Empty;
      m_DemName = string.Empty;
      m_hwnd = 0;
      m_Loaded = false;

      m_ShapefileWorkspace = null;
      m_ShapefileDataset = null;
      m_SpatialReference = null;
      m_Extent = null;

      m_ElevationFieldID = -1;
      m_ElevationFieldName = string.Empty;

      m_xyUnit = Syrofen.Support.Units.Unit.Feet;
      m_zUnit = Syrofen.Support.Units.Unit.Feet;
      m_Type = DemTypes.ContourSHP;

      this.m_QueryPoint = new ESRI.ArcGIS.Geometry.PointClass();
      this.m_SpatialFilter = new ESRI.ArcGIS.Geodatabase.SpatialFilterClass();
      // The intersects relation lets a point that lies on a joined feature match in the location
      // overload of GetValue.
      this.m_SpatialFilter.SpatialRel = ESRI.ArcGIS.Geodatabase.esriSpatialRelEnum.esriSpatialRelIntersects;
      this.m_QueryFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
    }

    #endregion IDemData -- Methods
  }
}
