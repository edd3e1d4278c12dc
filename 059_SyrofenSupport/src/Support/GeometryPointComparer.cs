/*
 * Orders GeometryPoint objects by ascending X or ascending Y, fixed at construction, for
 * non-generic sorting APIs that take an IComparer.
 */
namespace Syrofen.Support.Support
{
  public class GeometryPointComparer : System.Collections.IComparer
  {
    private CompareType m_compareType;
    public enum CompareType { IncreasingX, IncreasingY };
    public GeometryPointComparer(CompareType compareType)
    {
      m_compareType=compareType;
    }
    public int Compare(object x, object y)
    {
      GeometryPoint pt1=(GeometryPoint)x;
      GeometryPoint pt2=(GeometryPoint)y;
      switch(m_compareType)
      {
        case CompareType.IncreasingX:
        default:
          // The sign of the difference gives -1, 0 or 1, so X values 3 and 5 give -1. Any enum
          // value not listed falls back to X order.
          return System.Math.Sign(pt1.X-pt2.X);
        case CompareType.IncreasingY:
          return System.Math.Sign(pt1.Y-pt2.Y);
      }
    }
  }
}
