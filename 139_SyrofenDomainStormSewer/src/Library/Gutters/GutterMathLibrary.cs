using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
  public static class GutterMathLibrary
  {
    #region Utilities

    /// <summary>
    /// Finds the average of a list of Geometry Points.
    /// </summary>
    /// <param name="points">A List of GeometryPoints to be averaged.</param>=
    /// <returns>A GeometryPoint representing the average of the list.</returns>
    static GeometryPoint FindAveragePoint(IList<GeometryPoint> points)//Utility!
    {
      double x = 0;//the sum of x-values
      double y = 0;//the sum of y-values

      foreach (GeometryPoint point in points)
      {
        x += point.x;
        y += point.y;
      }

      // An empty list gives NaN from dividing by zero.
      return new GeometryPoint(x / points.Count, y / points.Count);
    }

    /// <summary>
    /// This function calculates the squared value of the distance from a point to a line, defined by a slope and y-intercept.
    /// </summary>
    /// <param name="point">GeometryPoint.</param> 
    /// <param name="slope">Slope of the line.</param> 
    /// <param name="intercept">Y-Intercept of the line.</param> 
    /// <returns>Squared value of Distance calculated as a double.</returns>
    private static double DistanceFromLineSquared(GeometryPoint point, double slope, double intercept)
    {
      // Handles the special case where slope is infinite.
      if (double.IsInfinity(slope))
      {
        // When the slope is infinite the intercept argument is taken as the x-position of a
        // vertical line, so the distance is purely horizontal.
        return Square(point.x - intercept);
      }

      double a = -slope;
      double b = 1;
      double c = -intercept;

      // Squared distance to the line -slope*x + y - intercept = 0; for slope 1, intercept 0 and
      // point (0,2) this is 4/2 = 2.
      return (Square(a * point.x + b * point.y + c) / (Square(a) + Square(b)));
    }

    /// <summary>
    /// This function calculates the value of the distance from a point to a line, defined by a slope and y-intercept.
    /// </summary>
    /// <param name="point">GeometryPoint.</param> 
    /// <param name="slope">Slope of the line.</param> 
    /// <param name="intercept">Y-Intercept of the line.</param> 
    /// <returns>Value of Distance calculated as a double.</returns>
    private static double DistanceFromLine(GeometryPoint point, double slope, double intercept)
    {
      return Math.Sqrt(GutterMathLibrary.DistanceFromLineSquared(point, slope, intercept));
    }

    /// <summary>
    /// This function calculates the point of intersection between two lines based on a point of intersection calculated by one of two lines of the CompositeGutterFitResult object and the CompositeGutterFitResult object's break slope point.
    /// </summary>
    /// <param name="firstSlope">Slope of one of the lines.</param>
    /// <param name="firstIntercept">Intercept of one of the lines.</param>
    /// <param name="secondSlope">Slope of one of the lines.</param>
    /// <param name="secondIntercept">Intercept of one of the lines.</param>
    /// <returns>Returns a Geometry Point object representing the point of intersection.</returns>
    public static GeometryPoint LineIntersection(double firstSlope, double firstIntercept, double secondSlope, double secondIntercept)
    {
      //returns the X value of interection from a slope
      double x = (secondIntercept - firstIntercept) / (firstSlope - secondSlope);
      //calculates the Y value of interection from a slope
      double y = (firstSlope * x) + firstIntercept;

      GeometryPoint point = new GeometryPoint(x, y);

      return point;
    }

    public static GeometryPoint LineIntersection(LineOfBestFitResult firstLine, LineOfBestFitResult secondLine)
    {
      return LineIntersection(firstLine.Slope, firstLine.Intercept,
        secondLine.Slope, secondLine.Intercept);
    }

    static double TriangleArea(GeometryPoint a, GeometryPoint b, GeometryPoint c)
    {
      return (MathLibrary.CalculatePolygonArea(new GeometryPoint[] { a, b, c }));
    }

    static double[] TriangleAreaFromArray(GeometryPoint[] points)
    {
      double[] area = new double[points.Length];
      //set the first and last elements correctly
      area[0] = area[points.Length - 1] = double.PositiveInfinity;

      double[] triangleLeg = new double[points.Length - 2];//temporary variable

      for (int i = 1; i < points.Length - 1; i++)
      {
        // Shoelace formula for three points, one term at a time: for (0,0),(1,1),(2,0) it gives
        // |0*(1-0) + 1*(0-0) + 2*(0-1)| / 2 = 1.
        area[i] = points[i].y - points[i + 1].y;
        area[i] = points[i - 1].x * area[i];
        triangleLeg[i - 1] = points[i + 1].y - points[i - 1].y;
        triangleLeg[i - 1] = points[i].x * triangleLeg[i - 1];
        area[i] += triangleLeg[i - 1];
        triangleLeg[i - 1] = points[i - 1].y - points[i].y;
        triangleLeg[i - 1] *= points[i + 1].x;
        area[i] = Math.Abs(triangleLeg[i - 1] + area[i]) / 2;
      }

      return area;
    }

    public static GeometryPoint[] VWCurveSimplificationFromNumber(GeometryPoint[] points, int n) 
    //Takes in a matrix wich represents a curve from points and returns the specified N number of points.
    {
      if(points.Length < 2)
      {
        throw new ArgumentOutOfRangeException("points must contain at least 2 points", "points");
      }

      // n must be at least 3, so the two endpoints plus at least one interior point always
      // survive; n equal to the point count returns the input array itself.
      if(n <= 2 || n > points.Length) 
      {
        throw new ArgumentOutOfRangeException("n must be between 2 and the number of points", "n");
      }      

      if(points.Length == n)
      {
        return points;
      }

      //create updated list
      GeometryPoint[] updatedList = new GeometryPoint[n];      
      // Each interior entry holds the area of the triangle formed with its two neighbours, and
      // both end entries are positive infinity, so the endpoints are never removed and the loop
      // below ends once only they remain.
      double[] areaArray = TriangleAreaFromArray(points);
      List<double> areaList = new List<double>(areaArray);//for searching for minimus
      List<int> areaArrayIndex = new List<int>();//to keep track of where the points belong
      int minArea_Index;//index of the area in the array with the smallest area
      double minArea_Value;//value of the minimum area
      
      //set up the index of the list
      //area_simp(i) is the area of the triangle: 
      //made of the points at index [i-1, i, i+1] before simplification
      for (int i = 0; i < points.Length; i++ )
      {
        areaArrayIndex.Add(i);
      }      

      //find the minimum
      minArea_Index = 0;
      for (int i = 0; i < points.Length; i++)
      {
        if(areaList[i] < areaList[minArea_Index])
        {
          minArea_Index = i;
        }
      }

      // Update the minimum area value 
      minArea_Value = areaList[minArea_Index];
      areaList.RemoveAt(minArea_Index);
      areaArrayIndex.RemoveAt(minArea_Index);

      //start algorithm     
      while (minArea_Value < Double.PositiveInfinity)
      {
        int? newMinArea_Index = null;
        //recalculate areas
        // index = index for original area list
        int index = areaArrayIndex[minArea_Index];

        //recalculate area of triangle to the right
        if (index < (points.Length - 1))
        {
          int rightIndex = areaArrayIndex[minArea_Index];
          double areaRight = TriangleArea(points[areaArrayIndex[minArea_Index - 1]], points[rightIndex], points[areaArrayIndex[minArea_Index + 1]]);

          // A recomputed area is never allowed to drop below the area just removed, so removal
          // areas never decrease and a neighbour that would fall below is taken next.
          if (areaRight <= minArea_Value)
          {
            areaRight = minArea_Value;
            newMinArea_Index = minArea_Index;
          }
          //update the area of the non-simplified points list
          areaArray[rightIndex] = areaRight;
          //update the area of the simplified points list
          areaList[minArea_Index] = areaRight;
        }

        //Recalculate area of the triangle to the left of the index
        int leftIndex = minArea_Index - 1;
        // The guard is leftIndex > 0 because position 0 holds the first endpoint, whose infinite
        // area is never recomputed.
        if (leftIndex > 0)
        {
          int indexLast = areaArrayIndex[leftIndex];
          double areaLeft = TriangleArea(points[areaArrayIndex[leftIndex - 1]], points[indexLast], points[areaArrayIndex[leftIndex + 1]]);

          //update the areas calculated
          if (areaLeft <= minArea_Value)
          {
            areaLeft = minArea_Value;
            newMinArea_Index = minArea_Index - 1;
          }
          //update the area of the non-simplified points list
          areaArray[indexLast] = areaLeft;
          //update the area of the simplified points list
          areaList[leftIndex] = areaLeft;
        }

        //index the value with the new smallest area if one has been found        
        if(newMinArea_Index.HasValue)
        {
          minArea_Index = (int)(newMinArea_Index);
        }
        else
        {
          for (int i = 0; i < areaList.Count; i++)
          {
            if (areaList[i] < areaList[minArea_Index])
            {
              minArea_Index = i;
            }
          }
        }

        //remove the minimum area elements from their respective lists
        areaArrayIndex.RemoveAt(minArea_Index);
        // The value is read before RemoveAt; when it is infinity only the endpoints are left and
        // the loop stops.
        minArea_Value = areaList[minArea_Index];
        areaList.RemoveAt(minArea_Index);
      }

      List<double> tempList = new List<double>(areaArray);
      // Sorting descending puts the two infinite endpoint areas first, and every point whose
      // recorded area is above the n-th largest is kept.
      tempList.Sort((x, y) => -(x.CompareTo(y)));

      //get the cutoff number
      double cutOffNumber = tempList[n]; 
      int ties = n - tempList.IndexOf(cutOffNumber);
      //make the new list with the specified number of points                    
      for (int i = 0, j = 0; i < points.Length && j < n; i++)
      {
        // Areas above the cutoff are kept; areas tied at the cutoff fill the remaining slots in
        // original order.
        if (areaArray[i] > cutOffNumber || (areaArray[i] == cutOffNumber && ties-- > 0))
        {
          updatedList[j++] = points[i];
        }        
      }

      return updatedList;
    } 

    /// <summary>
    /// Takes is a list of geometry points and returns the points along a simplified curve.
    /// </summary>
    /// <param name="points">A set of Geometry Points</param>
    /// <param name="threshold">The maximum acceptable distance from the point to the approximating curve</param>
    /// <returns>A List of Points along the simplified curve</returns> 
    public static List<GeometryPoint> RDPCurveSimplification(IList<GeometryPoint> points, double threshold = 0.01)
    {
      if (threshold < 0)
      {
        throw new ArgumentOutOfRangeException("`threshold` (epsilon) argument must be non-negative", "threshold");
      }

      List<GeometryPoint> pointList = new List<GeometryPoint>(points);

      return RDPCurveSimplificationImpl(pointList, DistanceFromLine, threshold);
    }

    /// <summary>
    /// Takes is a list of geometry points and returns the points along a simplified curve. 
    /// </summary>
    /// <param name="points">A set of Geometry Points</param>
    /// <param name="threshold">The maximum acceptable distance from the point to the approximating curve</param>
    /// <returns>A List of Points along the simplified curve</returns>
    public static List<GeometryPoint> RDPSquaredCurveSimplification(IList<GeometryPoint> points, double threshold = 0.01)
    {
      if (threshold < 0)
      {
        throw new ArgumentOutOfRangeException("`threshold` (epsilon) argument must be non-negative", "threshold");
      }

      List<GeometryPoint> pointList = new List<GeometryPoint>(points);

      // With the squared distance the threshold is compared with squared distances, so 0.01 here
      // matches a distance of 0.1.
      return RDPCurveSimplificationImpl(pointList, DistanceFromLineSquared, threshold);
    }

    private static List<GeometryPoint> RDPCurveSimplificationImpl(List<GeometryPoint> points, Func<GeometryPoint, double, double, double> distanceFromLineFunc, double threshold = 0.01)
    {
      List<GeometryPoint> pointList = new List<GeometryPoint>();
      double dMax;
      int maxIndex;

      int n = points.Count - 1;

      // Find the line going from the start of the points to the end of the points.
      double slope = (points[0].y - points[n].y) / (points[0].x - points[n].x);
      // For a vertical line the distance functions take the intercept as the line's x-position.
      double intercept = double.IsInfinity(slope) ? points[0].x : points[0].y - (slope * points[0].x);

      dMax = 0;
      maxIndex = 0;

      // With two points there is nothing between the ends, dMax stays 0 and no point splits the
      // line.
      if (points.Count > 2)
      {
        // Loop through the points
        for (int i = 1; i < points.Count - 1; i++)
        {
          // Calculate the distance between each point and the line
          // Find the point with the furthest distance from the line
          double distance = distanceFromLineFunc(points[i], slope, intercept);

          if (distance > dMax)
          {
            maxIndex = i;
            dMax = distance;
          }
        }
      }

      //recursive call
      if (maxIndex > 0 && dMax >= threshold)
      {
        //split the line into two lines at the max point
        List<GeometryPoint> firstLine = RDPCurveSimplificationImpl(points.GetRange(0, maxIndex + 1), distanceFromLineFunc, threshold);
        List<GeometryPoint> secondLine = RDPCurveSimplificationImpl(points.GetRange(maxIndex, points.Count - maxIndex), distanceFromLineFunc, threshold);

        // remove duplicated point, which is the max point
        firstLine.RemoveAt(firstLine.Count - 1);

        // Add the line points before the line segment to the pointList
        pointList.AddRange(firstLine);

        // Add the lines points after the line segment to the pointList 
        pointList.AddRange(secondLine);
      }
      else
      {
        // Add the first point in the line segment to the pointList
        pointList.Add(points[0]);

        // Add the last point in the line segment to the pointList
        pointList.Add(points[n]);
      }

      return pointList;
    }

    public static double Square(double d)
    {
      return d * d;
    }

    public static void LineFromPoints(GeometryPoint a, GeometryPoint b, out double slope, out double intercept)
    {
      slope = (b.y - a.y) / (b.x - a.x);
      intercept = b.y - (slope * b.x);
    }

    /// <summary>
    /// Finds a line of best fit for a set of points.
    /// </summary>
    /// <param name="points">The set of Geomety Points to approximate a line.</param>
    /// <returns>A LineOfBestFit Result object that contains a slope and intercept of a the approximate line.</returns>
    public static LineOfBestFitResult CalcLineOfBestFit(GeometryPoint[] points)
    {
      if (points.Length < 2)
      {
        throw new ArgumentOutOfRangeException("A line of best fit can only be defined over at least 2 points", "points");
      }

      LineOfBestFitResult result;
      
      if(points.Length == 2)
      {
        //for two distinct points, just calculate the line exactly, no need to guess like for 2 closely spaced points
        double slope = (points[1].y - points[0].y) / (points[1].x - points[0].x);
        double intercept = points[1].y - (slope * points[1].x);
        result = new LineOfBestFitResult(slope, intercept, points);
      }
      else
      {
        double sumSlope = 0;       // sum of all slopes
        double sumCount = points.Length;       // sum of all points
        double sumX = 0;           // sum of all x values
        double sumY = 0;           // sum of all y values
        double sumXSquared = 0;    // sum of all x values squared

        foreach (GeometryPoint point in points)
        {        
          sumX += point.x;
          sumY += point.y;
          sumXSquared += Square(point.x);
        }

        //Average value of x, is equal to the definition of x-centroid
        double xBar = sumX / sumCount;
        double sqrDiffSum = 0;  // temp sum used in calculation
        foreach (GeometryPoint point in points)
        {
          double diffX = point.x - xBar;
          sqrDiffSum += Square(diffX);
         
          sumSlope += diffX * point.y;
        }
        // Calculate the Slop
        sumSlope = sumSlope / sqrDiffSum;

        //this calcultes the d-bar value based on the means of d and the slope of the line with the average x, y, and count of range
        double intercept = (sumY - sumX * sumSlope) / sumCount;

        result = new LineOfBestFitResult(sumSlope, intercept, points);
      }     

      return result;
    }

    public static IList<T> GetSubset<T>(this IList<T> list, int startIndex, int endIndex)
    {
      IList<T> subset = new List<T>();

      // Both ends are inclusive, so (2, 4) gives three items.
      for (int i = startIndex; i <= endIndex; i++)
      {
        subset.Add(list[i]);
      }

      return subset;
    }

    /// <summary>
    /// This function makes two lines of best fit to approximate the original set of points.
    /// </summary>
    /// <param name="points">The set of points to approximate with two lines.</param> 
    /// <returns>Returns a GetCompositeGutterFitResult object, which contains two lines of best fit and the points used in calculating the lines.</returns>
    public static CompositeGutterFitResult CalcCompositeOfBestFit(GeometryPoint[] points)
    {
      // The public composite fit goes through the area-based simplification followed by the
      // iterative refinement.
      return CalcCompositeOfBestFitVW(points);
    }

    public static CompositeGutterFitResult CalcCompositeOfBestFitTrivial(GeometryPoint[] points)
    {
      CompositeGutterFitResult compositeLines;

      GeometryPoint breakPoint = points[0];
      LineOfBestFitResult firstSectionLine = CalcLineOfBestFit(GetSubset(points, 0, 1).ToArray());
      LineOfBestFitResult secondSectionLine =CalcLineOfBestFit(GetSubset(points, 1, points.Length - 1).ToArray());
      double mostMerits = Double.PositiveInfinity;
      // Every interior point is tried as the break, and the pair whose product of merits is
      // smallest is kept.
      for (int i = 1; i < points.Length - 1; i++)
      {          
        GeometryPoint[] firstSection = GetSubset(points, 0, i).ToArray();
        GeometryPoint[] secondSection = GetSubset(points, i, points.Length - 1).ToArray(); 

        LineOfBestFitResult linesOfBestFit1 = CalcLineOfBestFit(firstSection);
        LineOfBestFitResult linesOfBestFit2 = CalcLineOfBestFit(secondSection);

        // Used for finding the lowest merit score (Squared error)
        // lowest * lowest has more effect than lowest * second lowest
        double currentMerits = linesOfBestFit1.Merit * linesOfBestFit2.Merit;        

        if ( currentMerits < mostMerits)
        {
          mostMerits = currentMerits;
          breakPoint = points[i];
          secondSectionLine = linesOfBestFit2;
          firstSectionLine = linesOfBestFit1;
        }
      }
      
      compositeLines = new CompositeGutterFitResult(firstSectionLine, secondSectionLine, points);

      return compositeLines;
    }

    static GeometryPoint[] FilterCurve(GeometryPoint[] points)
    {
      if(points.Length < 3)
      {
        return points;
      }

      // At least 256 steps across the x-range, or four per point for larger inputs; 100 points
      // over 0..10 gives 400 steps of 0.025.
      int numberOfSteps = Math.Max(4 * points.Length, 256);
      double stepValue = (points[points.Length - 1].x - points[0].x) / numberOfSteps;
      return ParabolicSmoothing(points, stepValue);
    }

    static void FindNeighborPointsToPoint(GeometryPoint[] points, GeometryPoint point,
      out GeometryPoint leftNeighbor, out GeometryPoint rightNeighbor)
    {
      leftNeighbor = points[0];
      rightNeighbor = points[points.Length - 1];
      // For a point before points[2], the neighbours are points 0 and 2; otherwise they are the
      // points two places before and at the first point past it.
      if(point.x >= points[0].x && point.x < points[2].x)
      {
        leftNeighbor = points[0];
        rightNeighbor = points[2];
        return;
      }
      for(int i = 2; i < points.Length; i++)
      {
        if(points[i].x > point.x)
        {
          leftNeighbor = points[i - 2];
          rightNeighbor = points[i];
          return;
        }
      }
      // Both paths throw, and the message only tells whether the point matched an end of the array
      // by reference.
      if(point == points[0] || point == points[points.Length - 1])
      {
        throw new ArgumentException("point object on edge of point array", "point");
      }

      throw new ArgumentException("points array does not contain point", "points");
    }

    static int IndexOfPoint(this GeometryPoint[] points, GeometryPoint point)
    {
      for(int i = 0; i < points.Length; i++)
      {
        if(point == points[i])
        {
          return i;
        }
      }
      return -1;
    }

    public static T[] GetSubset<T>(this T[] array, int startIndex, int endIndex)
    {
      // Inclusive ends: (1, 3) copies 3 elements.
      int length = endIndex - startIndex + 1;
      T[] subset = new T[length];
      Array.Copy(array, startIndex, subset, 0, length);

      return subset;
    }

    static void SplitCurveAtPoint(GeometryPoint[] points, GeometryPoint splitPoint,
      out GeometryPoint[] leftPoints, out GeometryPoint[] rightPoints)
    {
      leftPoints = new GeometryPoint[]{ points[0] };
      rightPoints = points.GetSubset(1, points.Length - 1);
      for(int i = 1; i < points.Length - 1; i++)
      {
        // The last interior point with x less than the split x sets the boundary, and that point
        // goes to the left side.
        if(points[i].x < splitPoint.x)
        {
          leftPoints = points.GetSubset(0, i);
          rightPoints = points.GetSubset(i + 1, points.Length - 1);
        }
      }
    }

    static void DefineRectangle(GeometryPoint corner, GeometryPoint oppositeCorner,
      out GeometryPoint lowerLeftCorner, out GeometryPoint upperLeftCorner,
      out GeometryPoint lowerRightCorner, out GeometryPoint upperRightCorner)
    {
      double minimumX = Math.Min(corner.x, oppositeCorner.x);
      double minimumY = Math.Min(corner.y, oppositeCorner.y);
      // The lower-left corner is whichever point has the smaller x, and the other becomes the
      // upper-right corner; the corners agree with their names only when that point also has the
      // smaller y.
      lowerLeftCorner = (minimumX == corner.x ? corner : oppositeCorner);
      upperRightCorner = (lowerLeftCorner != corner ? corner : oppositeCorner);
      lowerRightCorner = new GeometryPoint(upperRightCorner.x, lowerLeftCorner.y);
      upperLeftCorner = new GeometryPoint(lowerLeftCorner.x, upperRightCorner.y);
    }

    static void FindBoundingBox(GeometryPoint[] points,
      out GeometryPoint lowerLeftCorner, out GeometryPoint upperLeftCorner,
      out GeometryPoint lowerRightCorner, out GeometryPoint upperRightCorner)
    {
      if(points == null)
      {
        throw new ArgumentNullException("points");
      }
      if(points.Length < 1)
      {
        throw new ArgumentOutOfRangeException("argument array must contain a point", "points");
      }

      // All four corners start as the same first point and are changed field by field.
      lowerLeftCorner = upperLeftCorner = lowerRightCorner = upperRightCorner = points[0];

      foreach(GeometryPoint point in points)
      {
        if(point.x < lowerLeftCorner.x)
        {
          lowerLeftCorner.x = point.x;
          upperLeftCorner.x = point.x;
        }

        if(point.y < lowerLeftCorner.y)
        {
          lowerLeftCorner.y = point.y;
          lowerRightCorner.y = point.y;
        }

        if(point.x > upperRightCorner.x)
        {
          upperRightCorner.x = point.x;
          lowerRightCorner.x = point.x;
        }

        if(point.y > upperRightCorner.y)
        {
          upperRightCorner.y = point.y;
          upperLeftCorner.y = point.y;
        }
      }
    }

    static GeometryPoint LineSegmentMidpoint(GeometryPoint a, GeometryPoint b)
    {
      return GutterMathLibrary.FindAveragePoint(new GeometryPoint[] {a, b});
    }

    public static CompositeGutterFitResult EnhanceCompositeFitIteratively(GeometryPoint[] points, 
      CompositeGutterFitResult fit, double threshold)
    {
      if(points.Length < 3)
      {
        throw new ArgumentOutOfRangeException("points argument array is too small", "points");
      }
      if(threshold < 0)
      {
        throw new ArgumentOutOfRangeException("threshold must be positive", "threshold");
      }
      // With exactly three points the starting fit is returned unchanged.
      if(points.Length == 3)
      {
        return fit;
      }
      const int MAXIMUM_ITERATIONS = 24;
      // find the points immediately to the left and right of the break slope point
      GeometryPoint[] leftPointSubset;
      GeometryPoint[] rightPointSubset;
      SplitCurveAtPoint(points, fit.BreakSlopePoint, out leftPointSubset, out rightPointSubset);
      GeometryPoint leftNeighbor;
      GeometryPoint rightNeighbor;
      FindNeighborPointsToPoint(points, fit.BreakSlopePoint, out leftNeighbor, out rightNeighbor);
      // Calculate two lines using break slope point and its neighbors. Each of these lines 
      // passes through one of the line containing the neighbor.
      double leftSlope;
      double leftIntercept;
      LineFromPoints(leftNeighbor, fit.BreakSlopePoint, out leftSlope, out leftIntercept);
      double rightSlope;
      double rightIntercept;
      LineFromPoints(rightNeighbor, fit.BreakSlopePoint, out rightSlope, out rightIntercept);
      // construct still more points, using the existing neighbors and the already
      // calculated lines to shape the bounding box
      GeometryPoint leftCrosser = 
        new GeometryPoint(leftNeighbor.x, rightSlope * leftNeighbor.x + rightIntercept);
      GeometryPoint rightCrosser = 
        new GeometryPoint(rightNeighbor.x, leftSlope * rightNeighbor.x + leftIntercept);
      // calculate the rectangle containing all four points
      GeometryPoint lowerLeft, upperLeft, lowerRight, upperRight;
      FindBoundingBox(new GeometryPoint[] {leftNeighbor, rightNeighbor, leftCrosser, rightCrosser}, 
        out lowerLeft, out upperLeft, out lowerRight, out upperRight);
      // iterate
      GeometryPoint lastPointTested = fit.BreakSlopePoint;
      int iterationCount = 0;
      // The search box is halved or moved toward the side with the largest merit until the tested
      // point is within the threshold of the lower-left corner, at most 24 times.
      while(Math.Max(lastPointTested.x - lowerLeft.x, lastPointTested.y - lowerLeft.y) > threshold
        && iterationCount++ < MAXIMUM_ITERATIONS)
      {
        GeometryPoint testPointNE = GutterMathLibrary.LineSegmentMidpoint(upperRight, 
          lastPointTested);
        GeometryPoint testPointNW = GutterMathLibrary.LineSegmentMidpoint(upperLeft, 
          lastPointTested);
        GeometryPoint testPointSW = GutterMathLibrary.LineSegmentMidpoint(lowerLeft, 
          lastPointTested);
        GeometryPoint testPointSE = GutterMathLibrary.LineSegmentMidpoint(lowerRight, 
          lastPointTested);
        LineOfBestFitResult tryNE10 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { leftPointSubset[0], testPointNE });
        LineOfBestFitResult tryNE12 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { testPointNE, rightPointSubset.Last() });
        double meritNE = new CompositeGutterFitResult(tryNE10, tryNE12, points).Merit;
        LineOfBestFitResult tryNW10 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { leftPointSubset[0], testPointNW });
        LineOfBestFitResult tryNW12 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { testPointNW, rightPointSubset.Last() });
        double meritNW = new CompositeGutterFitResult(tryNW10, tryNW12, points).Merit;
        LineOfBestFitResult trySW10 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { leftPointSubset[0], testPointSW });
        LineOfBestFitResult trySW12 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { testPointSW, rightPointSubset.Last() });
        double meritSW = new CompositeGutterFitResult(trySW10, trySW12, points).Merit;
        LineOfBestFitResult trySE10 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { leftPointSubset[0], testPointSE });
        LineOfBestFitResult trySE12 = 
          GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { testPointSE, rightPointSubset.Last() });
        double meritSE = new CompositeGutterFitResult(trySE10, trySE12, points).Merit;
        // at this point calculating t greatest should be straight forward.
        double mostImportant = new List<double>(){meritNE, meritNW, meritSW, meritSE}.Max();
        // The chosen quadrant sets the new corners, and DefineRectangle below rebuilds the other
        // two corners from them.
        if(mostImportant == meritNW)
        {
          lowerLeft = GutterMathLibrary.LineSegmentMidpoint(lowerLeft, upperLeft);
          upperRight = GutterMathLibrary.LineSegmentMidpoint(upperLeft, upperRight);
        }
        else if(mostImportant == meritNE)
        {
          lowerLeft = lastPointTested;
        }
        else if(mostImportant == meritSW)
        {
          upperRight = lastPointTested;
        }
        else if(mostImportant == meritSE)
        {
          lowerLeft = GutterMathLibrary.LineSegmentMidpoint(lowerLeft, lowerRight);
          upperRight = GutterMathLibrary.LineSegmentMidpoint(lowerRight, upperRight);
        }
        lastPointTested = GutterMathLibrary.LineSegmentMidpoint(lowerLeft, upperRight);
        GutterMathLibrary.DefineRectangle(lowerLeft, upperRight, out lowerLeft, out upperLeft, 
          out lowerRight, out upperRight);
      }

      // at this point the lastPointTestedPoint has the highest merit if an existing line
      // passed through it.  use it to construct our new breakpoint.
      double leftMostSlope;
      double leftMostIntercept;
      double rightMostSlope;
      double rightMostIntercept;
      // The final lines pass through the first point, the last tested point and the last point,
      // and the new break point is where they meet.
      GutterMathLibrary.LineFromPoints(points[0], lastPointTested, out leftMostSlope, out leftMostIntercept);
      GutterMathLibrary.LineFromPoints(lastPointTested, points.Last(), out rightMostSlope, out rightMostIntercept);
      GeometryPoint newBreakPoint = GutterMathLibrary.LineIntersection(
        leftMostSlope, leftMostIntercept, rightMostSlope, rightMostIntercept);
      // now construct our new fit
      // prepare to make our new fit by splitting our points again at the new K point.
      GeometryPoint[] mostRecentLeftSubset;
      GeometryPoint[] mostRecentRightSubset;
      GutterMathLibrary.SplitCurveAtPoint(points, newBreakPoint, out mostRecentLeftSubset, 
        out mostRecentRightSubset);
      // Each side needs at least two points for a line, so a one-point side takes the nearest
      // point from the other side.
      if(mostRecentLeftSubset.Length < 2)
      { // give the points some elbow room
        GeometryPoint[] elbowRoom = mostRecentLeftSubset;
        mostRecentLeftSubset = new GeometryPoint[mostRecentLeftSubset.Length + 1];
        elbowRoom.CopyTo(mostRecentLeftSubset, 0);
        mostRecentLeftSubset[mostRecentLeftSubset.Length - 1] = mostRecentRightSubset[0];
      }
      else if(mostRecentRightSubset.Length < 2)
      { // give the points some elbow room
        GeometryPoint[] elbowRoom = mostRecentRightSubset;
        mostRecentRightSubset = new GeometryPoint[mostRecentRightSubset.Length + 1];
        elbowRoom.CopyTo(mostRecentRightSubset, 1);
        mostRecentRightSubset[0] = mostRecentLeftSubset[mostRecentLeftSubset.Length - 1];
      }
      CompositeGutterFitResult newComposite = 
        new CompositeGutterFitResult(
        new LineOfBestFitResult(leftMostSlope, leftMostIntercept, mostRecentLeftSubset), 
        new LineOfBestFitResult(rightMostSlope, rightMostIntercept, mostRecentRightSubset), 
        points);
      return newComposite;
    }

    public static CompositeGutterFitResult CalcCompositeOfBestFitVW(GeometryPoint[] points)
    {
      // Simplifying to three points gives the two ends plus the single point whose removal would
      // change the shape most, used as the starting break point.
      GeometryPoint[] simplifiedPoints = GutterMathLibrary.VWCurveSimplificationFromNumber(points, 3);
      CompositeGutterFitResult compositeFit = new CompositeGutterFitResult(
        GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] {simplifiedPoints[0], simplifiedPoints[1]}),
        GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] {simplifiedPoints[1], simplifiedPoints[2]}), points);
      compositeFit = GutterMathLibrary.EnhanceCompositeFitIteratively(points, compositeFit, 
        BreakSlopeAccuracyThreshold);
      return compositeFit;
    }

    public static CompositeGutterFitResult CalcCompositeOfBestFitRDP(GeometryPoint[] points)
    {
      int i = 0;
      double epsilon = 1;
      List<GeometryPoint> p = RDPCurveSimplification(points, epsilon);
      // Epsilon is raised while more than three points remain and halved while fewer remain, until
      // exactly three are left, giving one break point, with at most 100 tries.
      while ((p.Count != 3) && (i < 100))
      {
        if (p.Count > 3)
        { // increase epsilon
          epsilon *= 3;
        }
        else
        { // decrease epsilon
          epsilon /= 2;
        }
        p = RDPCurveSimplification(points, epsilon);
        i++;
      }

      CompositeGutterFitResult gfr = new CompositeGutterFitResult
                                         (
                                            GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { p[0], p[1] }),
                                            GutterMathLibrary.CalcLineOfBestFit(new GeometryPoint[] { p[1], p[2] }),
                                            points
                                         );
      return gfr;
    }

    public static CompositeGutterFitResult CalcCompositeOfBestFitRDP2(GeometryPoint[] points)
    {
      int i = 0;
      double epsilon = 1;
      List<GeometryPoint> p = RDPSquaredCurveSimplification(points, epsilon);
      while ((p.Count != 3) && (i < 100))
      {
        if (p.Count > 3)
        { // increase epsilon
          epsilon *= 3;
        }
        else
        { // decrease epsilon
          epsilon /= 2;
        }
        p = RDPSquaredCurveSimplification(points, epsilon);
        i++;
      }

      // build break slope from points
      GeometryPoint breakSlopePoint = p[1];

      // build the left line from 1st and 2nd points
      double leftSlope, leftIntercept;
      LineFromPoints(p[0], breakSlopePoint, out leftSlope, out leftIntercept);
      LineOfBestFitResult leftLine = new LineOfBestFitResult(leftSlope, leftIntercept, GetSubset(points, 0, IndexOfPoint(points, breakSlopePoint)));

      // build the right line from 2nd and 3rd points
      double rightSlope, rightIntercept;
      LineFromPoints(breakSlopePoint, p[2], out rightSlope, out rightIntercept);
      LineOfBestFitResult rightLine = new LineOfBestFitResult(rightSlope, rightIntercept, GetSubset(points, IndexOfPoint(points, breakSlopePoint), points.Length - 1));

      CompositeGutterFitResult gfr = new CompositeGutterFitResult(leftLine, rightLine, points);

      return gfr;
    }

    /// <summary>
    /// This function makes three lines of best fit to approximate the original set of points.
    /// </summary>
    /// <param name="points">The set of points to approximate with three lines.</param> 
    /// <returns>Returns a VShapeGutterFitResult object, which contains three lines of best fit and the points used in calculating the lines.</returns>
    public static VShapeGutterFitResult CalcVShapedOfBestFitVW(GeometryPoint[] points)
    {
      GeometryPoint[] simplifiedPoints = GutterMathLibrary.VWCurveSimplificationFromNumber(points, 4);
      GeometryPoint[] points1, points2;

      double slope1, intercept1;
      double slope2, intercept2;
      double slope3, intercept3;

      GutterMathLibrary.LineFromPoints(simplifiedPoints[0], simplifiedPoints[1], out slope1, out intercept1);
      GutterMathLibrary.LineFromPoints(simplifiedPoints[1], simplifiedPoints[2], out slope2, out intercept2);
      GutterMathLibrary.LineFromPoints(simplifiedPoints[2], simplifiedPoints[3], out slope3, out intercept3);

      int index1 = IndexOfPoint(points, simplifiedPoints[1]);
      int index2 = IndexOfPoint(points, simplifiedPoints[2]);
      points1 = GetSubset(points, 0, index2);
      points2 = GetSubset(points, index1, points.Length - 1);

      CompositeGutterFitResult composite1 = GutterMathLibrary.EnhanceCompositeFitIteratively(points1, new CompositeGutterFitResult(
        new LineOfBestFitResult(slope1, intercept1, GetSubset(points, 0, index1)), 
        new LineOfBestFitResult(slope2, intercept2, GetSubset(points, index1, index2)), 
        GetSubset(points, 0, index2)), BreakSlopeAccuracyThreshold);

      CompositeGutterFitResult composite2 = GutterMathLibrary.EnhanceCompositeFitIteratively(points2, new CompositeGutterFitResult(
        new LineOfBestFitResult(slope2, intercept2, GetSubset(points, index1, index2)),
        new LineOfBestFitResult(slope3, intercept3, GetSubset(points, index2, points.Length - 1)), 
        GetSubset(points, index1, points.Length - 1)), BreakSlopeAccuracyThreshold);
				
      GutterMathLibrary.LineFromPoints(composite1.BreakSlopePoint, composite2.BreakSlopePoint, out slope2, out intercept2);

      VShapeGutterFitResult vShape = new VShapeGutterFitResult(composite1.LeftLine,
        new LineOfBestFitResult(slope2, intercept2, GetSubset(points, index1, index2)), composite2.RightLine, points);

      return vShape;
    }

    /// <summary>
    /// Finds a parabola of best fit for a set of points.
    /// </summary>
    /// <param name="points">The set of Geomety Points to approximate a parabola.</param>
    /// <returns>A ParabolaOfBestFit Result object that contains the coefficiants of an approximating parabola.</returns>
    public static ParabolicGutterFitResult CalcParabolaOfBestFit(GeometryPoint[] points)
    {
      double sumX = 0;           // sum of all x values
      double sumY = 0;           // sum of all y values
      double sumXSquared = 0;	   // sum of all x values squared
      double sumXCubed = 0;	     // sum of all x values cubed
      double sumXFourth = 0;	   // sum of all x values fouthed
      double sumXY = 0;			     // sum of x times y
      double sumXSquaredY = 0;	 // sum of x squared times y
      double sumCount = points.Length;       // sum of all points

      for (int i = 0; i < points.Length; i++)
      {
        sumX += points[i].x;
        sumY += points[i].y;
        sumXSquared += Square(points[i].x);
        sumXCubed += points[i].x * points[i].x * points[i].x;
        sumXFourth += points[i].x * points[i].x * points[i].x * points[i].x;
        sumXY += points[i].x * points[i].y;
        sumXSquaredY += points[i].x * points[i].x * points[i].y;
      }

      // Normal equations for y = c + b·x + a·x²; the solution comes back in order c, b, a, so it
      // is reversed for the result.
      double[,] A = new double[3, 3] { { sumCount, sumX, sumXSquared }, 
                                       { sumX, sumXSquared, sumXCubed }, 
                                       { sumXSquared, sumXCubed, sumXFourth } };
      double[] b = {sumY, sumXY, sumXSquaredY};
      double[] result = GaussElimination(A, b);

      return new ParabolicGutterFitResult(result[2], result[1], result[0], points);
    }

    /// <summary>
    /// Calculates the x value of a parabola's vetex, using the input parameters.
    /// </summary>
    /// <param name="a">Paramater a of the parabola formula.</param>
    /// <param name="b">Paramater b of the parabola formula.</param>
    /// <returns>x value of the vertex.</returns>
    public static double CalcXOfParabolaVertex(double a, double b)
    {
      return (-b / (2 * a));
    }

    /// <summary>
    /// Calculates the y value of a parabola's vetex, using the input parameters.
    /// </summary>
    /// <param name="a">Paramater a of the parabola formula.</param>
    /// <param name="b">Paramater b of the parabola formula.</param>
    /// <param name="c">Paramater b of the parabola formula.</param>
    /// <returns>y value of the vertex.</returns>
    public static double CalcYOfParabolaVertex(double a, double b, double c)
    {
      double x = -b / (2 * a);
      return a * Square(x) + b * x + c;
    }

    /*************************************************************************/
    #region SEGMENTED LINE OF BEST FIT

    /// <summary>
    /// This function smoothes a composite line into a curve with small lines of best fit. 
    /// </summary>
    /// <param name="points">The set of points to approximate with.</param>
    /// <param name="stepValue">The smallest distance between two smallest points on the graph.</param>
    /// <returns>Returns a ParabolaOfBestFitResult object, which contains information about the curve.</returns>
    public static IList<GeometryPoint> LinearSmoothing(IList<GeometryPoint> points, double stepValue)
    {
      if (points.Count < 2)
      {
        throw new ArgumentOutOfRangeException("A line or parabola of best fit can only be defined over at least 2 points", "points");
      }

      IList<GeometryPoint> pointList = new List<GeometryPoint>();

      //for each len_count value
      for (int i = 0; i <= points.Count - 3; i++)
      {
        //Create a list of points based on the value of len_count 
        IList<GeometryPoint> subset = points.GetSubset(i, i + 2);
        //calculate a line of best fit for the points
        LineOfBestFitResult lineOfBestFit = CalcLineOfBestFit(subset.ToArray());

        // Windows of three points overlap, so x-values in the shared stretches are added more than
        // once.
        for (double val = points[i].x; val <= points[i + 2].x; val += stepValue)
        {
          //Calculate the height
          double height = (lineOfBestFit.Slope * val) + lineOfBestFit.Intercept;
          pointList.Add(new GeometryPoint(val, height));
        }
      }

      return pointList;
    }

    /// <summary>
    /// This function smoothes a composite line into a curve with parabolic functions. 
    /// </summary>
    /// <param name="points">The set of points to approximate with.</param>
    /// <param name="stepValue">The smallest distance between two smallest points on the graph.</param>
    /// <returns>Returns a ParabolaOfBestFitResult object, which contains information about the curve.</returns>
    public static GeometryPoint[] ParabolicSmoothing(GeometryPoint[] arrayPoints, double stepValue)
    {
      if (arrayPoints.Length < 3)
      {
        throw new ArgumentOutOfRangeException("A parabola of best fit can only be defined over at least 3 points", "points");
      }

      IList<GeometryPoint> points = new List<GeometryPoint>();
      foreach(GeometryPoint point in arrayPoints)
      {
        points.Add(point);
      }

      IList<GeometryPoint> pointList = new List<GeometryPoint>();
      ParabolicGutterFitResult parabolaOfBestFit = 
        CalcParabolaOfBestFit(GetSubset(points, 0, 2).ToArray());
      // add the first parabola points to pointList to return
      for (double val = points[0].x; val <= points[1].x; val += stepValue)
      {
        double height = (parabolaOfBestFit.A * Square(val)) + (parabolaOfBestFit.B * val) + parabolaOfBestFit.C;
        pointList.Add(new GeometryPoint(val, height));
      }

      if(points.Count == 3)
      {
        // With three points one parabola covers the whole range, starting one step past the middle
        // point so that no x repeats.
        for(double val = points[1].x + stepValue; val <= points[2].x; val += stepValue)
        {
          double height = (parabolaOfBestFit.A * Square(val)) + (parabolaOfBestFit.B * val) + parabolaOfBestFit.C;
          pointList.Add(new GeometryPoint(val, height));
        }
        return pointList.ToArray();
      }

      //for each len_count value
      ParabolicGutterFitResult left = parabolaOfBestFit;
      ParabolicGutterFitResult right = CalcParabolaOfBestFit(GetSubset(points, 1, 3).ToArray());
      // Inside the range each stretch between two points averages the parabolas through the three
      // points on either side of it.
      for (int i = 1; i + 3 <= points.Count; i++)
      {        
        // add the points between these two parabolas as the average of both
        for (double val = points[i].x + stepValue; val <= points[i + 1].x; val += stepValue)
        {
          double height1 = (left.A * Square(val)) + (left.B * val) + left.C;
          double height2 = (right.A * Square(val)) + (right.B * val) + right.C;          
          pointList.Add(new GeometryPoint(val, (height1 + height2) / 2));
        }
        if(i + 3 <= points.Count - 1)
        {
          // ready next value of left for next iteration.
          left = right;
          // Calculate the parabola of best fit for the subset
          right = CalcParabolaOfBestFit(GetSubset(points, i + 1, i + 3).ToArray());
        }
      }

      // add the second half of parabola points between the two parabolas, knowing which to
      // calculate with
      for (double val = points[points.Count - 2].x + stepValue; val <= points[points.Count - 1].x; val += stepValue)
      {
        double height = (right.A * Square(val)) + (right.B * val) + right.C;
        pointList.Add(new GeometryPoint(val, height));
      }

      return pointList.ToArray();
    }

    #region MATRIX MATH


    public static double[,] MatrixDuplicate(double[,] matrix) // assumes matrix is square
    {
      // Size is fixed at 3x3, like every matrix helper here, which serve only the parabola fit.
      double[,] result = new double[3,3];
      Array.Copy(matrix, 0, result, 0, matrix.Length);
      return result;
    }

    public static double[,] MatrixCreate(int rows, int cols)
    {
      double[,] result = new double[rows, cols];
      for (int i = 0; i < rows; ++i) // each row
        for (int j = 0; j < cols; ++j) // each col
          result[i, j] = 0.0;
      return result;
    }

    public static double[] GetRow(double[,] matrix, int row)
    {
      double[] ret = new double[3];
      for (int i = 0; i < 3; i++)
        ret[i] = matrix[row, i];
      return ret;
    }
    public static void ReplaceRow(double[,] matrix, int row, double[] newRow)
    {
      for (int i = 0; i < 3; i++)
        matrix[row, i] = newRow[i];
    }

    // Matrix Functionality
    public static double[,] MatrixDecompose(double[,] matrix, out int[] perm, out int toggle)
    {
      // Doolittle LUP MatrixDecomposition
      // This is the actual function that gets a matrix decomposition
      int n = 3;
      double[,] result = MatrixDuplicate(matrix);
      perm = new int[n];
      for (int i = 0; i < n; ++i)
        perm[i] = i;

      toggle = +1; // even (+1) or odd (-1) row permutations

      for (int j = 0; j < n - 1; ++j) // each column
      {
        // The pivot search compares signed values with the absolute starting value, so a large
        // negative entry is never chosen as the pivot.
        double colMax = Math.Abs(result[j, j]); // largest val in col j
        int pRow = j;
        for (int i = j + 1; i < 3; ++i)
        {
          if (result[i, j] > colMax)
          {
            colMax = result[i, j];
            pRow = i;
          }
        }

        if (pRow != j)
        {
          // swap rows
          double[] rowPtr = GetRow(result, pRow);
          double[] tempRow = GetRow(result, j);
          ReplaceRow(result, pRow, tempRow);
          ReplaceRow(result, j, rowPtr);

          // and swap perm info
          int tmp = perm[pRow]; perm[pRow] = perm[j]; perm[j] = tmp;

          toggle = -toggle; // adjust the row-swap toggle
        }

        // --------------------------------------------------
        // This check below does not work for the constants matrix (B), no need 
        // to check since that is not used for A^-1, we just need a matrix with 
        // non-zero numbers
        // --------------------------------------------------

        if (Math.Abs(result[j, j]) < 1.0E-20) // probably due to a singular matrix
          return null;

        // --------------------------------------------------
        // The above may not be enough for a rank deficient matrix, see the following:
        // http://www.win-vector.com/dfiles/LinearAlgebraInR.pdf
        // --------------------------------------------------

        for (int i = j + 1; i < n; ++i)
        {
          // L's multipliers are stored below the diagonal in place; its unit diagonal is implied
          // and not stored.
          result[i, j] /= result[j, j];
          for (int k = j + 1; k < n; ++k)
            result[i, k] -= result[i, j] * result[j, k];
        }
      }

      return result; // form is (L-I) + U
    }

    public static double[] HelperSolve(double[,] LUMatrix, double[] b)
    {
      // solve L*U*x = b
      int n = 3;

      double[] x = new double[n];
      b.CopyTo(x, 0);

      // Forward substitution skips row 0 because L has ones on its diagonal.
      for (int i = 1; i < n; ++i)
      {
        double sum = x[i];
        for (int j = 0; j < i; ++j)
          sum -= LUMatrix[i, j] * x[j];
        x[i] = sum;
      }

      x[n - 1] /= LUMatrix[n - 1, n - 1];
      for (int i = n - 2; i >= 0; --i)
      {
        double sum = x[i];
        for (int j = i + 1; j < n; ++j)
          sum -= LUMatrix[i, j] * x[j];
        x[i] = sum / LUMatrix[i, i];
      }

      return x;
    }

    public static double[] GaussElimination(double[,] A, double[] b)
    {
      int n = 3;
      int[] perm;
      int toggle;
      double[,] LUMatrix = MatrixDecompose(A, out perm, out toggle);
      // A null solution is returned when a pivot is close to zero, and callers that read the
      // result then fail.
      if (LUMatrix == null) return null;

      double[] b2 = new double[b.Length];
      // The right side is reordered by the same row swaps made during decomposition before it is
      // solved.
      for (int i = 0; i < n; ++i)
        b2[i] = b[perm[i]];

      double[] x = HelperSolve(LUMatrix, b2);
      return x;
    }

    #endregion //MATRIX MATH

    #endregion

    #endregion

    /// <summary>
    /// Tolerance passed to EnhanceCompositeFitIteratively by the VW composite and V-shape fits; the
    /// search stops once the tested point is within this distance of the box's lower-left corner on
    /// both axes.
    /// </summary>
    private static double BreakSlopeAccuracyThreshold = 0.0001;
  }//End of class
}
