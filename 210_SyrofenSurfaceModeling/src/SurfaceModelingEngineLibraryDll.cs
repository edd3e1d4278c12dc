using System;
using System.Collections;
using System.Runtime.InteropServices;


namespace Syrofen.SurfaceModeling
{
  #region Contour Data class

  // Helper class which stores the data returned for a single contour as it is being retrieved
  // from the DLL so that the contour points can be created entirely managed
  class ContourData
  {
    // the mimimum and maximum contour interval heights
    double m_minZ;
    double m_maxZ;

    // the interval between contour heights
    double m_intervalZ;

    // The points that make up all the lines of a contour. To tell where each
    // line begins and ends each contour line is ended with a contour point of zero kind
    ArrayList m_points = new ArrayList();

    // Stores the number of points in each separate contour line.  This is determined
    // by the m_points array, but gets the data needed to save a lot of the time that the
    // Tin would have to calculate it without this array
    ArrayList m_lengths = new ArrayList();

    // For each contour height between the m_minZ and m_maxZ heights and at m_intervalZ
    // intervals, this stores an integer which can be used by the presentation layer as the
    // "level" of the contour.  For seamless contours, they are given a level of zero and
    // for most contours, they are given a level of 1.   This is more efficient than storing
    // the height for each contour line since we the number of heights is so much lower than
    // the number of points/lengths
    ArrayList m_levels = new ArrayList();

    // Constructor
    public ContourData(double minZ, double maxZ, double intervalZ)
    {
      // The values are stored as given and nothing here checks them. Callers that need min <= max
      // or a positive interval must check that themselves.
      m_minZ = minZ;
      m_maxZ = maxZ;
      m_intervalZ = intervalZ;
    }

    // Accessor for the point collections
    // Each column is a contour point # that stores the X,Y, and Kind,
    // Lines are separated by a contour point of zero Kind
    public ArrayList Points
    {
      get { return m_points; }
    }

    public ArrayList Lengths
    {
      get { return m_lengths; }
    }

    public ArrayList Levels
    {
      get { return m_levels; }
    }

    public double MinZ
    {
      get { return m_minZ; }
    }

    public double MaxZ
    {
      get { return m_maxZ; }
    }

    public double IntervalZ
    {
      get { return m_intervalZ; }
    }
  }
  #endregion

  #region Public Structs
  // Structure used for creating TINs. We don't want to expose this "internal" structure directly since
  // its data members can change as the surface modeling engine changes. Instead we expose the
  // methods below which mirror the methods of the TinManager class. The noted exception are the
  // the method parameters which need to use this structure because they are talking directly to the underlying
  // DLL
  [StructLayout(LayoutKind.Sequential)]
  public struct PointStruct
  {
    public double X;
    public double Y;
    public double Z;
    /// <summary>
    /// Field order and sizes must stay as they are, because the native side reads this layout
    /// directly. For example, changing Kind from Int16 to int would shift every element after the
    /// first in a PointStruct array.
    /// </summary>
    public Int16 Kind;//use to store specific point information, like break edge or user edge

    /// <summary>
    /// Assigning Kind afterwards is the only way to set it, since the constructor leaves it 0.
    /// </summary>
    public PointStruct(double x, double y, double z)
    {
      this.X = x;
      this.Y = y;
      this.Z = z;
      // A point built with this constructor always has Kind 0, meaning no special point
      // information.
      this.Kind = 0;
    }
  }
  #endregion

  #region SurfaceModelingEngineLibraryDll class
  // class that declares the extern DLL imports for all the methods of the class
  // SurfaceModelingLibrary.  Those methods can be refered to for any specifics on what they do, what are valid
  // parameters, etc.
  class SurfaceModelingEngineLibraryDll
  {
    /// <summary>
    /// The DLL is found by name on the normal search path the first time any import is called. If
    /// it is absent, that first call throws DllNotFoundException.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static int GetNewTinID();

    /// <summary>
    /// With no MarshalAs, a bool return is marshaled as a 4-byte Win32 BOOL, so any nonzero native
    /// value reads as true. The same applies to every bool import in this class.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool CreateTin(int tinID, PointStruct[] points, int numPoints);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool DeleteTin(int tinID);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static int GetTinPointCount(int tinID);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static int GetTinTriangleCount(int tinID);

    /// <summary>
    /// The caller owns and sizes the buffer. It should hold at least GetTinPointCount(tinID)
    /// entries, because the native side writes into it without being told its length. [Out] is what
    /// makes the marshaler copy the native writes back into the managed array.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetTinPoints(int tinID, [Out] [MarshalAs(UnmanagedType.LPArray)] PointStruct[] buffer);

    /// <summary>
    /// Size the buffer from GetTinTriangleCount(tinID). TriangleStruct holds arrays, so the
    /// marshaler copies it rather than pinning it. Without [Out], the filled triangles would not
    /// come back.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetTinTriangles(int tinID, [Out] [MarshalAs(UnmanagedType.LPArray)] TriangleStruct[] buffer);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetZFromTin(int tinID, double x, double y, out double z);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static int GetNewContourID();

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool CreateContour(int contourID, int tinID, double startZ, double endZ, double incrementZ);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool CreateCatmullRomContour(int contourID, int tinID, double startZ, double endZ, double incrementZ,
      double distanceFactor, double numberCurvePoints);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool DeleteContour(int contourID);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetNumberOfContourLines(int contourID, out int result);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetNumberOfPointsInContourLine(int contourID, int contourLineIndex, out int result);

    /// <summary>
    /// Size the buffer from GetNumberOfContourLines, one int per line. Each entry receives that
    /// line's point count.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetNumberOfPointsInAllContourLines(int contourID, [Out] [MarshalAs(UnmanagedType.LPArray)] int[] buffer);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetTotalNumberOfPointsInAllContourLines(int contourID, out int result);

    /// <summary>
    /// Size the buffer from GetNumberOfPointsInContourLine for the same contourLineIndex.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetContourLinePoints(int contourID, int contourLineIndex,
      [Out] [MarshalAs(UnmanagedType.LPArray)] ContourPointStruct[] buffer);

    /// <summary>
    /// Size the buffer from GetTotalNumberOfPointsInAllContourLines. Lines come back in one run,
    /// and GetNumberOfPointsInAllContourLines is what splits them. For example, lengths {3, 2} mean
    /// entries 0–2 are one line and entries 3–4 are the next.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetAllContourLinePoints(int contourID,
      [Out] [MarshalAs(UnmanagedType.LPArray)] ContourPointStruct[] buffer);

    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetContourLineLevel(int contourID, int contourLineIndex, out int result);

    /// <summary>
    /// Size the buffer from GetNumberOfContourLines, one level per line in line-index order.
    /// </summary>
    [DllImport("SurfaceModelingEngineLibrary.dll")]
    internal extern static bool GetAllContourLineLevels(int contourID, [Out] [MarshalAs(UnmanagedType.LPArray)] int[] buffer);

    /// <summary>
    /// The private constructor leaves only the static imports, so this class cannot be
    /// instantiated.
    /// </summary>
    private SurfaceModelingEngineLibraryDll()
    {
    }
  }

  #endregion

  // class to expose the C-style DLL methods as static C# member methods, to make them easier
  // to access from managed code (such as the c# interop layer)
  public class SurfaceModelingLibrary
  {
    #region Tin functions
    /// <summary>
    /// The private constructor keeps all access through the static wrappers below.
    /// </summary>
    private SurfaceModelingLibrary()
    {
    }

    // Creates a blank Tin and returns its ID which can be used to refer to it in all the other
    // Tin methods. That ID must eventually be passed to DeleteTin to free memory
    public static int GetNewTinID()
    {
      return SurfaceModelingEngineLibraryDll.GetNewTinID();
    }

    // Adds the points to the Tin (a newly created blank Tin with that ID)
    public static bool CreateTin(int tinID, PointStruct[] points)
    {
      // points.Length supplies the count, so the native side always gets the whole array. A null
      // array throws NullReferenceException here, before any native call.
      return SurfaceModelingEngineLibraryDll.CreateTin(tinID, points, points.Length);
    }

    // Frees the memory allocated for the blank Tin with that ID (according to the CreateTin method)
    public static bool DeleteTin(int tinID)
    {
      return SurfaceModelingEngineLibraryDll.DeleteTin(tinID);
    }

    // Gets the number of points in the Tin that already exists with that ID
    public static int GetTinPointCount(int tinID)
    {
      return SurfaceModelingEngineLibraryDll.GetTinPointCount(tinID);
    }

    // Gets the number of triangles in the Tin that already exists with that ID
    public static int GetTinTriangleCount(int tinID)
    {
      return SurfaceModelingEngineLibraryDll.GetTinTriangleCount(tinID);
    }

    // Gets the points from the Tin that already exists with that ID
    public static bool GetTinPoints(int tinID, PointStruct[] buffer)
    {
      return SurfaceModelingEngineLibraryDll.GetTinPoints(tinID, buffer);
    }

    // Gets the triangles from the Tin that already exists with that ID
    public static bool GetTinTriangles(int tinID, TriangleStruct[] buffer)
    {
      return SurfaceModelingEngineLibraryDll.GetTinTriangles(tinID, buffer);
    }

    // Interpolates a Z value from the existing Tin based on the x,y
    public static bool GetZFromTin(int tinID, double x, double y, ref double z)
    {
      return SurfaceModelingEngineLibraryDll.GetZFromTin(tinID, x, y, out z);
    }
    #endregion

    #region Contour methods
    // Gets a new ID that can be passed to the below contour methods to refer to the same
    // contour object in the DLL.  The contour should eventually be removed with DeleteContour
    // to free memory
    public static int GetNewContourID()
    {
      return SurfaceModelingEngineLibraryDll.GetNewContourID();
    }

    // Create a contour, not the smooth kind
    public static bool CreateContour(int contourID, int tinID,
     double startZ, double endZ, double incrementZ)
    {
      return SurfaceModelingEngineLibraryDll.CreateContour(contourID, tinID, startZ, endZ, incrementZ);
    }

    // Create smooth contours. The additional parameters give more control over the precise
    // resulting contour geometry
    public static bool CreateCatmullRomContour(int contourID, int tinID,
      double startZ, double endZ, double incrementZ,
      double distanceFactor, double numberCurvePoints)
    {
      return SurfaceModelingEngineLibraryDll.CreateCatmullRomContour(contourID, tinID, startZ, endZ, incrementZ,
        distanceFactor, numberCurvePoints);
    }

    // Removes the contour from memory according to it's contour ID. Should be called for each
    // contour ID created by GetNewContourID to free memory
    public static bool DeleteContour(int contourID)
    {
      return SurfaceModelingEngineLibraryDll.DeleteContour(contourID);
    }

    // Gets the number of separate lines that make up the entire contour across all the heights
    public static bool GetNumberOfContourLines(int contourID, out int result)
    {
      return SurfaceModelingEngineLibraryDll.GetNumberOfContourLines(contourID, out result);
    }

    // From one particular contour line, retrieves the number of points making up that line
    public static bool GetNumberOfPointsInContourLine(int contourID, int contourLineIndex,
      out int result)
    {
      return SurfaceModelingEngineLibraryDll.GetNumberOfPointsInContourLine(contourID, contourLineIndex, out result);
    }

    // Gets the number of points for each of the series lines that make up the contour (use
    // this instead of GetNumberOfContourLines + N times GetNumberOfPointsInContourLine, since it's
    // much faster than the addtional N DLL calls)
    public static bool GetNumberOfPointsInAllContourLines(int contourID, int[] buffer)
    {
      return SurfaceModelingEngineLibraryDll.GetNumberOfPointsInAllContourLines(contourID, buffer);
    }

    // Retrieves the total number of points making up all the lines in a contour
    public static bool GetTotalNumberOfPointsInAllContourLines(int contourID, out int result)
    {
      return SurfaceModelingEngineLibraryDll.GetTotalNumberOfPointsInAllContourLines(contourID, out result);
    }

    // Retrieves the points making up one particular contour line
    public static bool GetContourLinePoints(int contourID, int contourLineIndex,
      ContourPointStruct[] buffer)
    {
      return SurfaceModelingEngineLibraryDll.GetContourLinePoints(contourID, contourLineIndex, buffer);
    }

    // Efficiently returns the points needed to create an entire contour (of all of it's lines)
    // in one call. Use this instead of GetContourLinePoints N times since it's more efficient than
    // making the N + 1 DLL calls
    public static bool GetAllContourLinePoints(int contourID, ContourPointStruct[] buffer)
    {
      return SurfaceModelingEngineLibraryDll.GetAllContourLinePoints(contourID, buffer);
    }

    // Retrieves the level that corresponds to a contour line, equivalent to the height of the
    // contour line, but more efficiently than directly retrieving the height for each of N contour lines
    public static bool GetContourLineLevel(int contourID, int contourLineIndex, out int result)
    {
      return SurfaceModelingEngineLibraryDll.GetContourLineLevel(contourID, contourLineIndex, out result);
    }

    // Retrieves the levels of each contour as an array of integers (use instead of GetContourLineLevel
    // repeated N times since it's more efficient)
    public static bool GetAllContourLineLevels(int contourID, int[] buffer)
    {
      return SurfaceModelingEngineLibraryDll.GetAllContourLineLevels(contourID, buffer);
    }
    #endregion
  }


  #region Struct Definitions
  // Struct used to store the points of contours
  [StructLayout(LayoutKind.Sequential)]
  public struct ContourPointStruct
  {
    /// <summary>
    /// Each point is X then Y only, 16 bytes per point, and it must match the native contour point
    /// layout.
    /// </summary>
    public Double X;
    public Double Y;
  }

  // Struct used in Tin creation, for storing individual triangles. Must exactly match
  // the C++ default struct used by the surface modeling engine
  [StructLayout(LayoutKind.Sequential)]
  public struct TriangleStruct
  {
    // Array of three point indices into the vertex array of the Tin
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public UInt32[] PointIndices;

    // Array of three indices into the triangle array that are the three adjoining triangles of one
    // particular triangle
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public UInt32[] AdjIndices;

    // Triangle status (not used by the managed code)
    public byte Status;
  }
  #endregion

}
