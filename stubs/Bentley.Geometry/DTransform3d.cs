// Stand-in for Bentley.Geometry.DTransform3d (outside library): a 3-D transform, handed through to
// the terrain engine only.
namespace Bentley.Geometry
{
    public struct DTransform3d
    {
        /// <summary>A uniform scale about the origin.</summary>
        public DTransform3d(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; }
    }
}
