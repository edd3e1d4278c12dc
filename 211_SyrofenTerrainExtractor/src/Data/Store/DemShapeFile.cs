/*
 * Loads terrain data from an ESRI shapefile into the model, as points or as breaklines depending
 * on the file's shape type. LoadFile closes any open reader, creates a new
 * ShapefileDataSourceReader and accepts only PointZ, PolylineZ and PolygonZ files. BrowseForFile
 * opens the chosen file at once so its field list can be shown. Load resets the model and reopens
 * path plus demName; LoadElevationDTM then sends PointZ files to LoadPointElevationData and the
 * others to LoadContourElevationData. The contour path builds its point strings with
 * LoadContourFromPolyline or LoadContourFromPolygon and LoadPointString. Elevation comes from the
 * chosen field when the reader has it, otherwise from each vertex's Z.
 */
using System;
using Syrofen.ProjectWiseFacade;
using System.Windows.Forms;
using Syrofen.Shapefile;
using Bentley.Geometry;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Syrofen.TerrainExtractor.Data.Store
{

  public class DemShapeFile : DemDTM, IDemLoadable, IDemData, IDemElevationFieldName, IDemDataSupportsFields, IDemFileBrowse, IDisposable, IDemLoadFile
  {
    /// <summary>
    /// Null until set. Unlike the CAD source, the setter stores the field list's Z label as given;
    /// the loaders fall back to geometry Z whenever Reader.CheckIfFieldExists reports the name
    /// missing.
    /// </summary>
    private string m_ElevationFieldname = null;

    /// <summary>
    /// Created here so Reader is never null after construction; LoadFile replaces it on each call.
    /// </summary>
    private ShapefileDataSourceReader m_Reader = new ShapefileDataSourceReader();

    public DemShapeFile() 
    { }

    #region IDemFileBrowse

    public IFileProxy BrowseForFile()
    {
      string fileFilter = TextManager.Current["DataSourceFileNameShapefile"] +
                          Syrofen.TerrainExtractor.Support.SupportLibrary.FileDialogFilterExtensionString("*.shp");

      return BrowseForFile(fileFilter);
    }

    #endregion

    #region IDemData

    public override bool Load(object dataset, string path, string demName, Syrofen.Framework.Application.IDomainProject project,
      Syrofen.Support.User.IProgressIndicator progress,
      Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd, string demModelStr)
    {
      return Load(dataset, path, demName, project, progress, xyUnit, zUnit, hWnd);
    }

    #endregion
    #region IDemLoadable Members

    public virtual bool Load(object dataset, string path, string demName, Syrofen.Framework.Application.IDomainProject project, Syrofen.Support.User.IProgressIndicator progress, 
      Syrofen.Support.Units.Unit xyUnit, Syrofen.Support.Units.Unit zUnit, int hWnd)
    {
      base.m_xyUnit = xyUnit;
      base.m_zUnit = zUnit;
      base.m_hwnd = hWnd;

      ResetDTM();

      if (LoadFile(System.IO.Path.Combine(path, demName)) || !Loaded)
      {
        bool success = false;
        string failureString = null;

        try
        {
          LoadElevationDTM(Reader.ShapeType, progress);
          success = true;
        }
        catch (System.ApplicationException e)
        {
          // Only ApplicationException is caught, and it is rethrown with its message alone; other
          // exceptions pass through.
          failureString = e.Message;
        }
        
        if (!success)
        {
          throw new System.ApplicationException(failureString);
        }
        else
        {
          // An aborted load returns true with Loaded false and no DTM built.
          m_loaded = (!progress.IsAborted);
          if (m_loaded)
          {
            base.BuildDTM(progress);
          }
        }
        return (true);
      }

      return (false);
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Closes the reader only when it is open, so it can run repeatedly and at the start of each
    /// LoadFile.
    /// </summary>
    public void Dispose()
    {
      if (this.Reader.IsOpen)
      {
        this.Reader.Close();
      }
    }

    #endregion

    #region IDemDataSupportsFields

    /// <summary>
    /// The Z label comes first, then the reader's field names in order; with no open reader the
    /// list is empty.
    /// </summary>
    public System.Collections.IList GetFieldList()
    {
      if (Reader.IsOpen)
      {
        string[] names = this.Reader.GetFieldNames();
        ArrayList list = new ArrayList(names.Length+1);
        list.Add(TextManager.Current["ht.ShapefileZField"]);
        for (int i = 0; i < names.Length; i++)
        {
          list.Add(names[i]);
        }
        return list;
      }
      return (new ArrayList());
    }

    #endregion

    public override DemTypes Type
    {
      get
      {
        return DemTypes.ShapeFile;
      }
    }

    #region IDemElevationFieldName

    public string ElevationFieldName
    {
      get { return (m_ElevationFieldname); }
      set { m_ElevationFieldname = value; }
    }

    #endregion

    #region IDemLoadable Members

    public ProgressTypeDuringLoad ProgressType
    {
      get { return ProgressTypeDuringLoad.ProgressStep; }
    }

    #endregion

    /// <summary>
    /// Returns false for a file that won't open or whose shape type is not one of the three Z
    /// types, such as a 2D point file. In the latter case the reader stays open until the next
    /// Dispose.
    /// </summary>
    public virtual bool LoadFile(string filename)
    {
      Dispose();

      m_Reader = new ShapefileDataSourceReader(); // This instance of the ShapefileDataSourceReader is reused, so we must recreate the instance

      if (m_Reader.OpenDataFile(filename))
      {
        switch (Reader.ShapeType)
        {
          case ShapeType.PointZ:
          case ShapeType.PolylineZ:
          case ShapeType.PolygonZ:
            return (true);
        }
      }
      return (false);
    }

    /// <summary>
    /// Every non-PointZ type that reaches here is treated as contours. LoadContourElevationData
    /// then uses polyline handling for PolylineZ and polygon handling for anything else.
    /// </summary>
    protected void LoadElevationDTM(ShapeType shapeType, IProgressIndicator progress)
    {
      if (shapeType == ShapeType.PointZ)
      {
        LoadPointElevationData(progress);
      }
      else
      {
        LoadContourElevationData(shapeType, progress);
      }
    }

    /// <summary>
    /// A file that opens but is rejected, such as a 2D shapefile, throws an invalid-file error; a
    /// cancelled dialog returns null.
    /// </summary>
    protected IFileProxy BrowseForFile(string fileFilter)
    {
      using (OpenFileWrapper fileDialog = new OpenFileWrapper())
      {
        fileDialog.AddExtension = true;
        fileDialog.CheckFileExists = true;
        fileDialog.CheckPathExists = true;
        fileDialog.DereferenceLinks = true;
        fileDialog.Filter = fileFilter;
        fileDialog.Multiselect = false;
        fileDialog.RestoreDirectory = true;

        if (fileDialog.ShowPrompt(null, false) == DialogResult.OK)
        {
          if (LoadFile(fileDialog.FileProxy.LocalFileName))
          {
            return fileDialog.FileProxy;
          }
          else
          {
            throw new System.ApplicationException(TextManager.Current["ht.InvalidFileChosen"]);
          }
        }
      }
      return null;
    }

    protected void LoadPointElevationData(IProgressIndicator progress)
    {
      int validPointCount = 0;
      progress.AddTask(TextManager.Current["ht.LoadPointData"]);
      progress.IncrementTask();
      progress.BeginTask(Reader.RecordCount);
      // The array is sized for every record and packed from the front by validPointCount, and the
      // resize below trims the unused tail. For example, 100 records with 5 rejected give a
      // 95-element array.
      DPoint3d[] points = new DPoint3d[Reader.RecordCount];

      for (bool moveResult = Reader.MoveReset(); moveResult; moveResult = Reader.MoveNext())
      {
        progress.IncrementStep();
        if (progress.IsAborted)
        {
          break;
        }
        GeometryPoint3D pointLoc = Reader.GetPointGeometry3D();
        // Points that IsPointValid rejects are dropped without reading their elevation.
        if (IsPointValid(pointLoc.X, pointLoc.Y))
        {
          bool validPoint = true;
          double elevation = 0.0;

          // A null or absent field name makes every point take its own Z.
          if (!Reader.CheckIfFieldExists(m_ElevationFieldname))
          {
            elevation = pointLoc.Z;
          }
          else
          {
            object elevationValue = Reader.GetFieldValue(m_ElevationFieldname);
            // A null field value keeps validPoint true, so the point is added at elevation 0.0;
            // only an unparsable value drops it.
            if (elevationValue != null)
            {
              validPoint = Double.TryParse(elevationValue.ToString(), NumberStyles.Any,
                                            CultureInfo.InvariantCulture as IFormatProvider,
                                            out elevation);
            }
          }
          if (validPoint)
          {
            points[validPointCount] = new DPoint3d(pointLoc.X, pointLoc.Y, elevation);
            validPointCount++;
          }
        }
      }
      if (!progress.IsAborted)
      {
        // resize points array if a node is clipped or has an invalid elevation
        if (points.Length != validPointCount)
        {
          DPoint3d[] tempPoint = new DPoint3d[validPointCount];
          System.Array.Copy(points, 0, tempPoint, 0, validPointCount);
          points = tempPoint;
        }
        if (points.Length != 0)
        {
          this.DTMInput.AddPoints(points);
        }
      }
      progress.EndTask();

      // The check also runs after an abort, when validPointCount reflects only the records read so
      // far.
      if (validPointCount <= 2) // 3 or more points are needed to produce a surface
      {
        string message = HasDataSourceClipper() ? "ht.TooFewNodes" : "ht.TooFewNodesNoDataSourceClipper";
        throw (new System.ApplicationException(TextManager.Current[message]));
      }
      
    }
    protected void LoadContourElevationData(ShapeType shapeType, IProgressIndicator progress)
    {
      int validLineCount = 0;
      bool isPolyline = (shapeType == ShapeType.PolylineZ);

      progress.AddTask(TextManager.Current["ht.LoadContourData"]);
      progress.IncrementTask();
      progress.BeginTask(Reader.RecordCount);

      // One list is reused for every line and cleared after each AddLinearFeature call.
      IList<DPoint3d> pointList = new List<DPoint3d>();

      // Checked once for the whole file, since a shapefile's attribute fields are the same for
      // every record.
      bool useElevationValue = Reader.CheckIfFieldExists(m_ElevationFieldname);

      for (bool moveResult = Reader.MoveReset(); moveResult; moveResult = Reader.MoveNext())
      {
        progress.IncrementStep();
        if (progress.IsAborted)
        {
          break;
        }

        double elevation = 0.0;
        if (useElevationValue)
        {
          object elevationValue = Reader.GetFieldValue(m_ElevationFieldname);

          if (elevationValue != null &&
            !Double.TryParse(elevationValue.ToString(), NumberStyles.Any,
                            CultureInfo.InvariantCulture as IFormatProvider,
                            out elevation))
          {
            // The for-loop increment still calls MoveNext, so continue skips just this record. A
            // null value instead keeps elevation 0.0 for the record.
            continue;
          }
        }

        DPoint3d[][] pointStrings;

        if (isPolyline)
        {
          pointStrings = LoadContourFromPolyline(useElevationValue, elevation);
        }
        else // polygon
        {
          pointStrings = LoadContourFromPolygon(useElevationValue, elevation);
        }
        // A record may hold several parts; each valid part becomes its own breakline and counts
        // once toward validLineCount.
        for (int i = 0; i < pointStrings.Length; ++i)
        {
          if (pointStrings[i].Length != 0 && IsLineValid(pointStrings[i]))
          {
            foreach (DPoint3d pt3d in pointStrings[i])
            {
              pointList.Add(pt3d);
            }
            
            DTMInput.AddLinearFeature(pointList, Bentley.Civil.DTM.DTMFeatureType.BreakLine);
            pointList.Clear();
            validLineCount++;
          }
        }
      }

      progress.EndTask();

      // Also thrown when an abort came before any valid line was added.
      if (validLineCount <= 0)
      {
        throw(new System.ApplicationException(TextManager.Current["ht.TooFewContours"]));
      }
    }

    #region ShapefileDataSource Load flavors

    /// <summary>
    /// Returns an empty outer array when the reader gives no polyline geometry, so the caller adds
    /// nothing for that record.
    /// </summary>
    private DPoint3d[][] LoadContourFromPolyline(bool useElevationValue, double elevation)
    {
      Syrofen.Support.Units.Unit contourXYUnit = Syrofen.Support.Units.Unit.Feet;
      GeometryPoint3D[][] pointStrings = Reader.GetPolylineGeometry3D();
      if (pointStrings == null)
      {
        return (new DPoint3d[0][]);
      }
      int polylineCount = pointStrings.Length;

      DPoint3d[][] pointArray = new DPoint3d[polylineCount][];

      for (int i = 0; i < polylineCount; ++i)
      {
        pointArray[i] = LoadPointString(pointStrings[i], useElevationValue, elevation, true);
      }

      return pointArray;
    }

    /// <summary>
    /// Works like the polyline path, but passes useLastPoint false so each ring's closing point is
    /// dropped.
    /// </summary>
    private DPoint3d[][] LoadContourFromPolygon(bool useElevationValue, double elevation)
    {
      Syrofen.Support.Units.Unit contourXYUnit = Syrofen.Support.Units.Unit.Feet;
      GeometryPoint3D[][] pointStrings = Reader.GetPolygonGeometry3D();
      if (pointStrings == null)
      {
        return (new DPoint3d[0][]);
      }
      int polygonCount = pointStrings.Length;

      DPoint3d[][] pointArray = new DPoint3d[polygonCount][];

      for (int i = 0; i < polygonCount; ++i)
      {
        pointArray[i] = LoadPointString(pointStrings[i], useElevationValue, elevation, false);
      }

      return pointArray;
    }

    /// <summary>
    /// With useLastPoint false the final vertex, which in a shapefile polygon ring repeats the
    /// first, is left out; a ring of 5 points whose last equals its first becomes 4 points. A field
    /// elevation gives all vertices one height; otherwise each vertex keeps its own Z.
    /// </summary>
    private DPoint3d[] LoadPointString(GeometryPoint3D[] points, bool useElevationValue, double elevation, bool useLastPoint)
    {
      DPoint3d[] pointString;

      if (points != null)
      {
        int pointCount = points.Length;
        if (!useLastPoint)
        {
          --pointCount;
        }
        pointString = new DPoint3d[pointCount];
        for (int i = 0; i < pointCount; ++i)
        {
          if (!useElevationValue)
          {
            elevation = points[i].Z;
          }
          pointString[i] = new DPoint3d(points[i].X, points[i].Y, elevation);
        }
      }
      else
      {
        // A null part gives an empty string, which the caller skips.
        pointString = new DPoint3d[0];
      }

      return pointString;
    }

    #endregion

    protected Syrofen.Shapefile.ShapefileDataSourceReader Reader
    {
      get { return (m_Reader); }
    }

    protected bool IsReaderOpened
    {
      get { return (Reader != null && Reader.IsOpen); }
    }
  }
}
