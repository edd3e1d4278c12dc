/*
 * Loads the first band of a raster elevation dataset through ArcObjects and answers elevation
 * queries at map points. A caller first runs Load, which takes a supplied dataset, or opens a
 * workspace directory and a named dataset. It then reads the band's size, extent and spatial
 * reference, builds a raster layer for identify queries, and reads a one-pixel block. GetValue
 * parses the identify result at a map coordinate. Every load failure shows an error dialog and
 * calls RestoreDefaults, so Loaded stays false and GetValue returns 0 with an invalid flag. The
 * triangle, trace, contour and drape members return null, false, zero or empty values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;

using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.TerrainExtractor.Data.Store.ArcGIS
{
   public class DemRasterData : IRasterDemData, IDemLoadable
   {
      #region construction
      /// <summary>
      /// Calling RestoreDefaults here gives an unloaded instance ratios of 1, float pixel type and
      /// feet units rather than bare zeros.
      /// </summary>
      public DemRasterData()
      {
         RestoreDefaults();
      }
      #endregion

      #region IRasterDemData Members

      public IRasterWorkspace RasterWorkspace { get { return m_rasterWorkspace; } }

      public IRasterDataset RasterDataset { get { return m_rasterDataset; } }

      public long BandCount { get { return m_bandCount; } }

      public PixelBlock PixelBlock { get { return m_pixelBlock; } }

      /// <summary>
      /// Exposes the map extent that PrivateGetValue bounds-checks against; writing it also changes
      /// both ratios.
      /// </summary>
      public IEnvelope Extent
      {
         get
         {
            return m_extent;
         }

         // Assigning an extent recomputes the pixels-per-map-unit ratios from the current Width
         // and Height, so these must already describe the loaded raster; e.g. width 1000 over XMin
         // 0 to XMax 500 gives XRatio 2.
         set
         {
            m_extent = value;
            // A long divided by a double is evaluated in double arithmetic, so fractional ratios
            // such as 0.25 are kept.
            m_xRatio = m_width / (m_extent.XMax - m_extent.XMin);
            m_yRatio = m_height / (m_extent.YMax - m_extent.YMin);
         }
      }

      public long Width { get { return m_width; } }

      public long Height { get { return m_height; } }

      public rstPixelType PixelType { get { return m_pixelType; } }

      public IPnt Origin { get { return m_origin; } }

      public double XRatio { get { return m_xRatio; } }

      public double YRatio { get { return m_yRatio; } }

      #endregion

      #region IDemDataWithSupportedSpatialReference Members

      public object SpatialReference { get { return m_spatialReference; } }

      #endregion

      #region IDemData Members

      /// <summary>
      /// Delegates to PrivateGetValue, so every answer follows the loaded, extent and identify
      /// checks there.
      /// </summary>
      public float GetValue(double x, double y, out bool isValidPoint)
      {
         return PrivateGetValue(x, y, out isValidPoint);
      }

      #endregion

      #region public functions
      /// <summary>
      /// Returns 0 with isValidPoint false when nothing is loaded, when the point lies outside the
      /// extent, or when the identify path throws; otherwise the value comes from identifying the
      /// raster layer built in PrivateLoad.
      /// </summary>
      private float PrivateGetValue(double x, double y, out bool isValidPoint)
      {
         if (!m_loaded)
         {
            isValidPoint = false;
            return 0f;
         }

         float returnValue = 0f;

         // Bounds are inclusive, so a point exactly on XMax or YMax is still queried.
         if (x >= m_extent.XMin && x <= m_extent.XMax && y >= m_extent.YMin && y <= m_extent.YMax)
         {
            try
            {
               IPoint point = new PointClass();
               point.X = x;
               point.Y = y;
               // Identifies against the raster layer created during load; only the first element
               // of the returned array is read.
               IArray array = m_identify.Identify(point as IGeometry);
               IRasterIdentifyObj obj = array.get_Element(0) as IRasterIdentifyObj;
               double tempValue;
               // The code treats the identify object's Name as the cell value in text form; if it
               // is not numeric, TryParse fails and leaves tempValue 0, so the method returns 0
               // and flags the point invalid. The invariant culture means "12.5" parses as 12.5
               // under any user locale.
               isValidPoint = double.TryParse(obj.Name, NumberStyles.Any, CultureInfo.InvariantCulture, out tempValue);
               // Narrowing to float drops precision beyond about seven significant digits, e.g.
               // 123.456789012 becomes about 123.45679.
               returnValue = Convert.ToSingle(tempValue);
            }
            catch (System.Exception)
            {
               // Any exception is swallowed here, including one from a null identify result, and
               // the point is reported invalid instead of propagating.
               returnValue = 0f;
               isValidPoint = false;
            }
         }
         else
         {
            returnValue = 0f;
            isValidPoint = false;
         }

         return returnValue;
      }

      /// <summary>
      /// Dispatches on the runtime type's full name because a boxed value can only be unboxed to
      /// its exact type; e.g. a boxed short must be cast to short before conversion. bool gives 1
      /// or 0, and char gives its code, so 'A' gives 65. A null val throws at GetType.
      /// </summary>
      public float ConvertPixelTypeToFloat(object val)
      {
         Type type = val.GetType();

         if (String.Compare(type.FullName, typeof(sbyte).FullName) == 0) return Convert.ToSingle((sbyte) val);                    // 1 byte
         else if (String.Compare(type.FullName, typeof(byte).FullName) == 0) return Convert.ToSingle((byte) val);                // 1 byte
         else if (String.Compare(type.FullName, typeof(short).FullName) == 0) return Convert.ToSingle((short) val);              // 2 bytes
         else if (String.Compare(type.FullName, typeof(ushort).FullName) == 0) return Convert.ToSingle((ushort) val);            // 2 bytes
         else if (String.Compare(type.FullName, typeof(int).FullName) == 0) return Convert.ToSingle((int) val);                  // 4 bytes
         else if (String.Compare(type.FullName, typeof(uint).FullName) == 0) return Convert.ToSingle((uint) val);               // 4 bytes
         else if (String.Compare(type.FullName, typeof(long).FullName) == 0) return Convert.ToSingle((long) val);               // 8 bytes
         else if (String.Compare(type.FullName, typeof(ulong).FullName) == 0) return Convert.ToSingle((ulong) val);           // 8 bytes
         else if (String.Compare(type.FullName, typeof(char).FullName) == 0) return Convert.ToSingle((char) val);            // 2 bytes
         else if (String.Compare(type.FullName, typeof(float).FullName) == 0) return Convert.ToSingle((float) val);           // 4 bytes
         else if (String.Compare(type.FullName, typeof(double).FullName) == 0) return Convert.ToSingle((double) val);        // 8 bytes
         else if (String.Compare(type.FullName, typeof(bool).FullName) == 0) return Convert.ToSingle((bool) val);        // 1 byte
         else if (String.Compare(type.FullName, typeof(decimal).FullName) == 0) return Convert.ToSingle((decimal) val);        // decimal
         // Any type not listed above, such as a string, falls through to 0.
         return 0;
      }
      #endregion

      #region properties

      public string Path { get { return m_path; } }

      public int HWnd { get { return m_hwnd; } }

      public bool Loaded { get { return m_loaded; } }

      public Unit XYUnit { get { return m_xyUnit; } }

      public Unit ZUnit { get { return m_zUnit; } }

      public DemTypes Type { get { return m_type; } }
      #endregion

      #region properties    

      public bool IsFileBased
      {
         get { return true; }
      }

      /// <summary>
      /// Reports true regardless of whether the loaded raster carries a spatial reference.
      /// </summary>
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
      /// A dataset that is not an IRasterDataset becomes null through "as", so loading falls back
      /// to the path and name.
      /// </summary>
      public bool Load(object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd)
      {
         return PrivateLoad(dataset as IRasterDataset, path, demName, xyUnit, zUnit, hWnd);
      }

      public bool Load(object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd, string dtmModelStr)
      {
         return PrivateLoad(dataset as IRasterDataset, path, demName, xyUnit, zUnit, hWnd);
      }

      /// <summary>
      /// Each failure path shows a dialog, resets every field and returns false. m_loaded is set
      /// only on the last step, so GetValue answers nothing until the whole sequence succeeds.
      /// </summary>
      private bool PrivateLoad(IRasterDataset rasterDataset, string path, string demName, Unit xyUnit, Unit zUnit, int hWnd)
      {
         if (rasterDataset != null)
         {
            // With a caller-supplied dataset there is no workspace, so RasterWorkspace returns
            // null afterwards.
            m_rasterWorkspace = null;
            m_rasterDataset = rasterDataset;
         }
         else
         {
            // The path must be an existing directory that holds the raster; a path naming a file
            // fails this check.
            if (!System.IO.Directory.Exists(path))
            {
               MessageBox.Show(TextManager.Current["eewErrorRasterDatasetNotOpened"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
               RestoreDefaults();
               return false;
            }

            RasterWorkspaceFactoryClass factory = new RasterWorkspaceFactoryClass();
            // The window handle is passed through to OpenFromFile as the parent window.
            m_rasterWorkspace = (IRasterWorkspace) factory.OpenFromFile(path, hWnd);            
            m_rasterDataset = m_rasterWorkspace.OpenRasterDataset(demName);
         }

         // These are stored before the dataset null check; a failure afterwards clears them again
         // through RestoreDefaults.
         m_path = path;
         m_hwnd = hWnd;
         m_demName = demName;
         m_xyUnit = xyUnit;
         m_zUnit = zUnit;

         if (m_rasterDataset == null)
         {
            MessageBox.Show(TextManager.Current["eewErrorRasterDatasetNotOpened"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            RestoreDefaults();
            return false;
         }

         // The layer built from the default raster supplies the IIdentify that PrivateGetValue
         // queries; point values are not taken from m_pixelBlock.
         IRaster raster = m_rasterDataset.CreateDefaultRaster();
         RasterLayer rasterLayer = new RasterLayerClass();
         rasterLayer.CreateFromRaster(raster);
         m_identify = rasterLayer as IIdentify;

         IRasterBandCollection bands = (IRasterBandCollection) m_rasterDataset;
         m_bandCount = bands.Count;

         // A count of zero or less fails the load before any band is enumerated.
         if (m_bandCount <= 0)
         {
            MessageBox.Show(TextManager.Current["eewErrorNoRasterBands"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            RestoreDefaults();
            return false;
         }

         // get the band (we are going to open only one)
         IEnumRasterBand enumbands = bands.Bands;

         if (enumbands == null)
         {
            MessageBox.Show(TextManager.Current["eewErrorNoRasterBands"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            RestoreDefaults();
            return false;
         }

         // Only the first band is used; any further bands are ignored.
         IRasterBand band = enumbands.Next();

         if (band == null)
         {
            MessageBox.Show(TextManager.Current["eewErrorNoRasterBands"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            RestoreDefaults();
            return false;
         }

         // Get Raster Properties
         IRasterProps rasterProperties = (IRasterProps) band;

         m_spatialReference = rasterProperties.SpatialReference;
         m_height = rasterProperties.Height;
         m_width = rasterProperties.Width;
         m_pixelType = rasterProperties.PixelType;
         m_extent = rasterProperties.Extent;
         // Same formula as the Extent setter, applied to the freshly read width, height and
         // extent.
         m_xRatio = m_width / (m_extent.XMax - m_extent.XMin);
         m_yRatio = m_height / (m_extent.YMax - m_extent.YMin);

         // get the raw pixels for the band
         IRawPixels rawpixels = (IRawPixels) band;

         // define where we are going to read from
         m_origin = NewDblPntClass();
         // The read starts at pixel column 0, row 0 of the band.
         m_origin.SetCoords(0, 0);

         // A 1 by 1 block size makes the block hold a single pixel, so the Read below fetches only
         // the cell at the origin.
         DblPnt blocksize = NewDblPntClass();
         ((IPnt) blocksize).SetCoords(1, 1);

         try
         {
            // A COMException becomes null and is reported by the check below; other exception
            // types propagate to the caller.
            m_pixelBlock = (PixelBlock)rawpixels.CreatePixelBlock((IPnt) blocksize);
         }
         catch (COMException)
         {
            m_pixelBlock = null;
         }

         if (m_pixelBlock == null)
         {
            MessageBox.Show(TextManager.Current["eewErrorRawRasterDataNotRead"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            RestoreDefaults();
            return false;
         }

         // read the pixels into the pixelblock
         try
         {
            // Fills the one-pixel block from the origin; any exception here fails the load.
            rawpixels.Read(m_origin, (IPixelBlock) m_pixelBlock);
         }
         catch
         {
            MessageBox.Show(TextManager.Current["eewErrorRawRasterDataNotRead"], TextManager.Current["eewErrorCaption"], MessageBoxButtons.OK, MessageBoxIcon.Error);
            RestoreDefaults();
            return false;
         }

         m_type = DemTypes.Raster;
         m_loaded = true;
         return true;
      }

      /// <summary>
      /// The clipper is ignored; loading and queries are unaffected by it.
      /// </summary>
      public void SetDataSourceClipper(Syrofen.TerrainExtractor.Support.IDataSourceClipper clipper)
      {
      }

      #endregion
      #region protected functions
      /// <summary>
      /// Creates a DblPnt through the interop class first. If that throws a COMException, it
      /// creates the object with CoCreateInstance from the class and interface identifiers below
      /// and wraps the returned pointer as a DblPnt. Exceptions of other types propagate.
      /// </summary>
      private DblPnt NewDblPntClass()
      {
         try
         {
            return new DblPntClass();
         }
         catch (COMException)
         {
            // Class is not registered. It's probably typelib registered version (RegFree COM)
            // Let's create by hand via CoCreateInstance
            // The class we want
            Guid clsid = new Guid("55614794-3490-11D3-A627-0008C7D3AF56");
            // The interface we are looking for in that class
            Guid iid = new Guid("00000000-0000-0000-C000-000000000046");
            IntPtr ppv;
            int result = CoCreateInstance(ref clsid, IntPtr.Zero, 1, ref iid, out ppv);
            // Marshal.GetTypedObjectForIUnknown wraps the raw interface pointer in a runtime
            // callable wrapper typed as DblPnt.
            return (DblPnt) Marshal.GetTypedObjectForIUnknown(ppv, typeof(DblPnt));
         }
      }

      /// <summary>
      /// Platform invoke of the COM activation function from ole32, used only by the fallback in
      /// NewDblPntClass.
      /// </summary>
      [DllImport("ole32.dll")]
      private static extern int CoCreateInstance(ref Guid rclsid, IntPtr pUnkOuter,
       int dwClsContext, ref Guid riid, out IntPtr ppv);

      /// <summary>
      /// Returns every field to the unloaded state. Ratios become 1 rather than 0, the pixel type
      /// becomes float, both units become feet and the type stays Raster.
      /// </summary>
      private void RestoreDefaults()
      {
         m_path = "";
         m_demName = "";
         m_hwnd = 0;

         m_rasterWorkspace = null;
         m_rasterDataset = null;
         m_bandCount = 0;
         m_pixelBlock = null;
         m_extent = null;
         m_width = 0;
         m_height = 0;
         m_pixelType = rstPixelType.PT_FLOAT;
         m_origin = null;

         m_xRatio = 1;
         m_yRatio = 1;

         m_loaded = false;
         m_spatialReference = null;

         m_xyUnit = Unit.Feet;

         m_type = DemTypes.Raster;

         m_identify = null;

         m_zUnit = Unit.Feet;
      }
      #endregion
      #region protected members
      private string m_path;
      private string m_demName;
      private int m_hwnd = 0;

      private IRasterWorkspace m_rasterWorkspace;
      private IRasterDataset m_rasterDataset;
      private long m_bandCount;
      /// <summary>
      /// Holds the single pixel read at load time; nothing in this class reads values from it
      /// afterwards.
      /// </summary>
      private PixelBlock m_pixelBlock;
      private IEnvelope m_extent;
      private long m_width;
      private long m_height;
      private rstPixelType m_pixelType;
      /// <summary>
      /// Pixel position the block was read from, set to 0,0 during load.
      /// </summary>
      private IPnt m_origin;

      /// <summary>
      /// Pixels per map unit along X, computed as width divided by extent width.
      /// </summary>
      private double m_xRatio;
      private double m_yRatio;

      private bool m_loaded = false;
      private ISpatialReference m_spatialReference;

      private Unit m_xyUnit;

      private DemTypes m_type = DemTypes.Raster;

      /// <summary>
      /// Identify interface of the raster layer built in PrivateLoad; GetValue depends on it being
      /// set.
      /// </summary>
      private IIdentify m_identify;

      private Unit m_zUnit;
      #endregion

      #region IDemData Members

      /// <summary>
      /// Returns false with default points and zero slope and aspect; no triangle lookup is done.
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
      /// the raster.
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
