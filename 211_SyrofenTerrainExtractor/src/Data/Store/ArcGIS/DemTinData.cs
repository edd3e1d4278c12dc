/*
 * Wraps an ArcObjects TIN as an elevation source. Load takes a supplied TIN or opens one by name
 * from a workspace path, records its spatial reference and units, and keeps the same object viewed
 * as an ISurface. GetValue asks that surface for the elevation at a map point and turns a NaN
 * answer into 0 with an invalid flag. A missing TIN shows an error dialog and resets state through
 * RestoreDefaults, leaving Loaded false. The triangle, trace, contour and drape members return
 * null, false, zero or empty values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.TerrainExtractor.Data.Store.ArcGIS
{
   public class DemTinData : ITinDemData, IDemLoadable
   {
      #region construction
      /// <summary>
      /// Starting from RestoreDefaults leaves Loaded false and both units set to feet until Load
      /// succeeds.
      /// </summary>
      public DemTinData()
      {
         RestoreDefaults();
      }
      #endregion

      #region IDemData Members

      public Unit XYUnit { get { return m_xyUnit; } }

      public Unit ZUnit { get { return m_zUnit; } }

      #endregion

      #region IDemDataWithSupportedSpatialReference Members

      public object SpatialReference { get { return m_spatialReference; } }

      #endregion

      #region IDemData Members

      /// <summary>
      /// Delegates to PrivateGetValue, which returns 0 and an invalid flag until a TIN is loaded.
      /// </summary>
      public float GetValue(double x, double y, out bool isValidPoint)
      {
         return PrivateGetValue(x, y, out isValidPoint);
      }

      #endregion

      #region ITinDemData Members

      public ITin Tin
      {
         get { return m_tin; }
      }

      public ISurface Surface
      {
         get { return m_surface; }
      }

      #endregion

      #region public functions

      /// <summary>
      /// There is no extent test here, unlike the raster reader; the surface decides. A NaN
      /// elevation is reported as 0 with isValidPoint false, and exceptions from GetElevation are
      /// not caught.
      /// </summary>
      private float PrivateGetValue(double x, double y, out bool isValidPoint)
      {
         if (!m_loaded)
         {
            isValidPoint = false; 
            return 0;
         }

         IPoint queryPoint = new PointClass();
         queryPoint.PutCoords(x, y);
         // The double elevation is narrowed to float before the NaN test; a NaN double stays NaN
         // after the cast.
         float val = (float)(m_surface.GetElevation(queryPoint));
         if (Single.IsNaN(val))
         {
            val = 0f;
            isValidPoint = false;
         }
         else 
            isValidPoint = true;
         return val;
      }

      #endregion

      #region properties
      public string Path { get { return m_path; } }

      public int HWnd { get { return m_hwnd; } }

      public bool Loaded { get { return m_loaded; } }

      public DemTypes Type { get { return m_type; } }

      #endregion

      #region properties    
      public bool IsFileBased
      {
         get { return true; }
      }

      public bool IsUnknownSpatialReferenceOK
      {
         get
         {
            return true;
         }
      }

      public ProgressTypeDuringLoad ProgressType
      {
         get
         {
            return ProgressTypeDuringLoad.UnboundedAnimation;
         }
      }
      #endregion

      #region IDemLoadable Members

      /// <summary>
      /// The project and progress arguments are ignored, as is dtmModelStr in the second overload.
      /// An object that is not an ITin becomes null through "as", so the TIN is opened from the
      /// path and name.
      /// </summary>
      public bool Load(object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd)
      {
         return PrivateLoad(dataset as ITin, path, demName, xyUnit, zUnit, hWnd);
      }

      public bool Load(object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd, string dtmModelStr)
      {
         return PrivateLoad(dataset as ITin, path, demName, xyUnit, zUnit, hWnd);
      }

      /// <summary>
      /// Only a missing TIN name fails with a dialog. A supplied TIN is accepted as is, and
      /// exceptions from opening the workspace propagate to the caller.
      /// </summary>
      private bool PrivateLoad(ITin tin, string path, string demName, Unit xyUnit, Unit zUnit, int hWnd)
      {
         if (tin != null)
         {
            m_tin = tin;
         }
         else
         {
            TinWorkspaceFactoryClass factory = new TinWorkspaceFactoryClass();
            ITinWorkspace tinFactory = (ITinWorkspace) factory.OpenFromFile(path, hWnd);

            // Checks that the name refers to a TIN in the opened workspace before opening it. The
            // message is the name followed directly by the localized text.
            if (!tinFactory.get_IsTin(demName))
            {
               MessageBox.Show(demName + TextManager.Current["eewErrorDoesNotExist"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
               RestoreDefaults();
               return false;
            }
            m_tin = tinFactory.OpenTin(demName);
         }

         m_path = path;
         m_hwnd = hWnd;
         m_xyUnit = xyUnit;
         m_zUnit = zUnit;
         // Both casts treat the TIN object as also being a geo dataset and a surface; an object
         // lacking either interface throws InvalidCastException here, after the path and units
         // were already stored.
         m_spatialReference = ((IGeoDataset) m_tin).SpatialReference;
         m_surface = (ISurface) m_tin;

         m_type = DemTypes.Tin;
         // Set last, so PrivateGetValue only queries the surface after m_surface has been
         // assigned.
         m_loaded = true;
         return true;
      }

      /// <summary>
      /// The clipper is ignored; queries always cover the whole surface.
      /// </summary>
      public void SetDataSourceClipper(Syrofen.TerrainExtractor.Support.IDataSourceClipper clipper)
      {
      }

      #endregion

      #region protected functions
      
      /// <summary>
      /// Clears the TIN, surface, path and spatial reference and marks the instance unloaded. Units
      /// return to feet, and the type stays Tin.
      /// </summary>
      private void RestoreDefaults()
      {
         m_hwnd = 0;

         m_path = "";
         m_loaded = false;
         m_spatialReference = null;

         m_xyUnit = Unit.Feet;

         m_tin = null;
         m_surface = null;

         m_type = DemTypes.Tin;

         m_zUnit = Unit.Feet;
      }
      #endregion
      #region protected members
      private int m_hwnd = 0;
      private string m_path;
      private bool m_loaded = false;
      private ISpatialReference m_spatialReference;

      private Unit m_xyUnit;

      private ITin m_tin;
      /// <summary>
      /// Same object as m_tin, viewed through ISurface for elevation queries.
      /// </summary>
      private ISurface m_surface;

      private DemTypes m_type;

      private Unit m_zUnit;
      #endregion

      #region IDemData Members

      /// <summary>
      /// Returns false with default points and zero slope and aspect; no triangle is looked up even
      /// though a TIN is loaded.
      /// </summary>
      public bool GetPointTriangleInfo(double x, double y, out GeometryPoint3D p1, out GeometryPoint3D p2, out GeometryPoint3D p3, out double slope, out double aspectAngle)
      {
         p1 = new GeometryPoint3D();
         p2 = new GeometryPoint3D();
         p3 = new GeometryPoint3D();

         slope = 0.0;
         aspectAngle = 0.0;

         return false;
      }

      /// <summary>
      /// This and the remaining members return null, false, an empty string or 0 without reading
      /// the TIN.
      /// </summary>
      public GeometryPoint[] GetDTMBoundaryPoints(Unit sourceUnit)
      {
         return null;
      }

      public IList<GeometryPoint[]> GetTraceDownstreamResults(GeometryPoint startPoint, double minimumLowPointDepth, Unit sourceUnit)
      {
         return null;
      }

      public IList<GeometryPoint[]> GetTraceUpstreamResults(GeometryPoint startPoint, double minimumLowPointDepth, Unit sourceUnit)
      {
         return null;
      }

      public IList<GeometryPoint[]> GetVoidAreaBoundaries(Unit sourceUnit)
      {
         return null;
      }

      public IList<GeometryPoint[]> GetContourLines(double interval, Unit sourceUnit, 
         out IList<double> contourLineElevations)
      {
         contourLineElevations = null;
         return null;
      }

      public IList<GeometryPoint[]> GetTriangleLines(Unit sourceUnit)
      {
         return null;
      }

      public IList<Syrofen.Support.NumericalMethods.Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(GeometryPoint3D[] points, Unit sourceUnit)
      {
         return null;
      }

      public IList<Syrofen.Support.NumericalMethods.Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(GeometryPoint3D[] points, Unit sourceUnit, int conduitId, IDomainDataSet dataSet,
                                                                            Syrofen.Support.Support.IField baseNodeGroundElevField, Syrofen.Support.Support.IField baseDirectedNodeGroundElevField,
                                                                            Syrofen.Support.Support.IField startNodeIdField, Syrofen.Support.Support.IField stopNodeIdField)
      {
         return null;
      }

      public bool CheckIfDownstreamTracePassInlet(GeometryPoint inletPoint, GeometryPoint upstreamPoint, double minimumLowPointDepth, Unit sourceUnit)
      {
         return false;
      }

      public string DTMModelString
      {
         get { return string.Empty; }
      }

      public object CivilDTMObject
      {
         get { return null; }
      }

      public Int32 NumberOfTriangles
      {
         get { return 0; }
      }

      #endregion

   }
}
