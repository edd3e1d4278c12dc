// Stand-in for Bentley.Geometry.DRange3d (outside library): the low and high corners of a 3-D box.
namespace Bentley.Geometry
{
    public struct DRange3d
    {
        public DPoint3d Low;
        public DPoint3d High;
    }
}
