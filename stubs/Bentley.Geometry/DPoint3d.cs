// Stand-in for Bentley.Geometry.DPoint3d (outside library): a 3-D point of doubles, laid out as
// native code passes it (x, y, z).
using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
    [StructLayout(LayoutKind.Sequential)]
    public struct DPoint3d
    {
        public double X;
        public double Y;
        public double Z;

        public DPoint3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
