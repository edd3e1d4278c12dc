// Stand-in for the maker's geometry library (Bentley.Geometry): the common geometry kinds that 041
// hands to the design-file host: a line segment between two points (a Bentley.Geometry.IGeometry).
namespace Bentley.Geometry.Common
{
    public class LineSegment : IGeometry
    {
        public LineSegment(DPoint3d startPoint, DPoint3d endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public DPoint3d StartPoint { get; private set; }

        public DPoint3d EndPoint { get; private set; }
    }
}
