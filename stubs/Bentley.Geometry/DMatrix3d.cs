// Stand-in for Bentley.Geometry.DMatrix3d (outside library): a 3x3 matrix of doubles, by rows.
using System;

namespace Bentley.Geometry
{
    [Serializable]
    public struct DMatrix3d
    {
        public double XX, XY, XZ;
        public double YX, YY, YZ;
        public double ZX, ZY, ZZ;
    }
}

namespace Bentley.Geometry
{
    /// <summary>A geometry of the maker's geometry library (none is made here).</summary>
    public interface IGeometry
    {
    }
}
