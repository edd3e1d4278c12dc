// Stand-in for Bentley.Geometry.DTransform3d (outside library): a 3-D transform, handed through to
// the terrain engine only.
namespace Bentley.Geometry
{
    public struct DTransform3d
    {
    }
}
