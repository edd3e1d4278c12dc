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
