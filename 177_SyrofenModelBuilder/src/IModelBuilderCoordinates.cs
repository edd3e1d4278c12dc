/*
 * Declares a point contract with X, Y and Z values, a 3D flag, and conversions to 2D, 3D and EC
 * point types.
 */
namespace Syrofen.ModelBuilder
{
  using Bentley.EngineeringContent.Geometry;
  using Syrofen.Support.Support;

  public interface IModelBuilderCoordinates
  {
    bool Is3D { get; }
    double X { get; }
    double Y { get; }
    double Z { get; }

    GeometryPoint ToPoint2D();
    GeometryPoint3D ToPoint3D();
    ECPointValue ToECPoint();
  }
}
