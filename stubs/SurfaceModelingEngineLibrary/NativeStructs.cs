// Stand-in for the surface modeling engine (SurfaceModelingEngineLibrary.dll): the layouts of the
// point, triangle and contour point records that its callers hand in as arrays (PointStruct,
// TriangleStruct and ContourPointStruct of Syrofen.SurfaceModeling, as the marshaler lays them out).
using System.Runtime.InteropServices;

namespace SurfaceModelingEngineLibrary
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct TinPoint
    {
        public double X;
        public double Y;
        public double Z;
        public short Kind;
    }

    /// <summary>
    /// AdjIndices[k] is the triangle across the edge from PointIndices[k] to PointIndices[k + 1],
    /// or NoTriangle on the hull.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct TinTriangle
    {
        public const uint NoTriangle = uint.MaxValue;

        public fixed uint PointIndices[3];
        public fixed uint AdjIndices[3];
        public byte Status;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct ContourPoint
    {
        public double X;
        public double Y;
    }
}
