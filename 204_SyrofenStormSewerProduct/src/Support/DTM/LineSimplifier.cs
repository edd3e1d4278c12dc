/*
 * Reduces a closed polygon to fewer vertices by keeping a vertex only where a straight chord from
 * the last kept vertex would pass farther than a given perpendicular distance from the points it
 * skips. GetSimplifiedPolygon walks the points greedily, calls the private check for each
 * candidate chord, and closes the ring by checking the chord back to point 0. GetDistanceToLine is
 * public and is also used directly for inlet width measurement.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Support.DTM
{
  public class LineSimplifier
  {
    public LineSimplifier()
    {
    }

    /// <summary>
    /// Point 0 is always kept, and an empty list throws on oriPoints[0]. Each i tests the chord
    /// from the last kept point to point i; when some point between them is too far away, point i-1
    /// is kept and becomes the new start. Example: with a start of 0, a failure at i = 5 keeps
    /// point 4.
    /// </summary>
    public IList<GeometryPoint> GetSimplifiedPolygon(IList<GeometryPoint> oriPoints, double maxPerpendicularDistance)
    {
      IList<GeometryPoint> simplifiedPoints = new List<GeometryPoint>();
      int lastIndex = oriPoints.Count;
      simplifiedPoints.Add(oriPoints[0]);
      int startIndex = 0;

      for (int i = 2; i < lastIndex; i++)
      {
        // There are no points between adjacent indices, so there is nothing to test.
        if (startIndex + 1 == i)
        {
          continue;
        }

        bool isOk = CheckIfPointsToLineSmallerThanMaxDistance(oriPoints, startIndex, i, maxPerpendicularDistance);
        if (!isOk)
        {
          simplifiedPoints.Add(oriPoints[i - 1]);
          startIndex = i - 1;
        }
      }

      // check point 0 and the last two points
      bool last2IsOk = CheckIfPointsToLineSmallerThanMaxDistance(oriPoints, startIndex, 0, maxPerpendicularDistance);
      // When the closing chord to point 0 fails, the final point is kept as well.
      if (!last2IsOk)
      {
        simplifiedPoints.Add(oriPoints[lastIndex - 1]);
      }
      return simplifiedPoints;
    }

    private bool CheckIfPointsToLineSmallerThanMaxDistance(IList<GeometryPoint> oriPoints, int startIndex,
     int currentIndex, double maxPerpendicularDistance)
    {
      GeometryPoint startPoint = oriPoints[startIndex];
      GeometryPoint nextPoint = oriPoints[currentIndex];
      // A currentIndex of 0 means the chord closes to point 0, so every point from startIndex+1 to
      // the end of the list is tested.
      if (currentIndex == 0)
      {
        currentIndex = oriPoints.Count;
      }
      for (int i = (startIndex + 1); i < currentIndex; i++)
      {
        double distToLine = GetDistanceToLine(startPoint, nextPoint, oriPoints[i]);
        if (distToLine > maxPerpendicularDistance)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns the perpendicular distance from p0 to the infinite line through lp1 and lp2, using
    /// the cross-product form divided by the segment length. If lp1 and lp2 coincide, the divisor
    /// is zero and the result is NaN or infinity.
    /// </summary>
    public double GetDistanceToLine(GeometryPoint lp1, GeometryPoint lp2, GeometryPoint p0)
    {
      double doublei = Math.Abs((lp2.Y - lp1.Y) * p0.X - (lp2.X - lp1.X) *
                p0.Y + lp2.X * lp1.Y - lp2.Y * lp1.X) / Math.Sqrt
                ((lp2.Y - lp1.Y) * (lp2.Y - lp1.Y) +
                (lp2.X - lp1.X) * (lp2.X - lp1.X));

      return doublei;
    }
  }
}
