/*
 * Maps data series onto pixel positions inside a rectangle for small line charts. The array
 * methods drop points whose Y is NaN and send the rest through getOneCoordinatePoint. That method
 * combines getScaledXValue, which places X as a fraction of maxXvalue across the cell width, with
 * getScaledYValue, which places Y between the min and max and flips it so larger values sit
 * higher. getMaxData and getMinData supply those Y bounds while skipping NaN entries.
 */
using System;
using System.Drawing;

namespace Syrofen.Mapping.Library
{
  public static class SparklineLibrary
  {
    /// <summary>
    /// inputXvalues is indexed by the same j as inputYvalues, so it must be at least as long. Valid
    /// points are packed to the front. When no Y value is valid, the result is two points with X 0
    /// and Y NaN instead of an empty array.
    /// </summary>
    public static PointF[] getCoordinatePoints(System.Drawing.Rectangle drawingCell,
                                               double[] inputXvalues,
                                               double[] inputYvalues,
                                               float maxYvalue, float minYvalue, float maxXvalue)
    {
      PointF[] newPoints = new PointF[inputYvalues.Length];

      int i = 0;
      for (int j = 0; j < inputYvalues.Length; j++)
      {
        if (!float.IsNaN((float)inputYvalues[j]))
        {
          newPoints[i] = getOneCoordinatePoint(drawingCell, (float)inputXvalues[j], (float)inputYvalues[j], maxYvalue, minYvalue, maxXvalue);
          i++;
        }
      }
      if (i == 0)
      {
        // An input of 0 or 1 values has no room for the two placeholder points, so a two-slot
        // array replaces it.
        if (newPoints.Length < 2)
        {
          newPoints = new PointF[2];
        }
        PointF outOfRange = new PointF();
        outOfRange.Y = float.NaN;
        outOfRange.X = 0.00f;
        newPoints[0] = outOfRange;
        newPoints[1] = outOfRange;
        i = 2;
      }
      // Trims the array to the number of points written; 5 inputs with 2 NaN Y values give 3
      // points.
      Array.Resize(ref newPoints, i);
      return newPoints;
    }

    /// <summary>
    /// Same filtering as the overload above. When every Y is NaN, or the input is empty, this
    /// overload returns an empty array with no placeholder points.
    /// </summary>
    public static PointF[] getCoordinatePoints(System.Drawing.Rectangle drawingCell, PointF[] inputPoints, 
                                               float maxYvalue, float minYvalue, float maxXvalue)
    {
      PointF[] newPoints = new PointF[inputPoints.Length];

      int i = 0;
      for (int j = 0; j < inputPoints.Length; j++)
      {
        if (!float.IsNaN(inputPoints[j].Y))
        {
          newPoints[i] = getOneCoordinatePoint(drawingCell, (float)inputPoints[j].X, (float)inputPoints[j].Y, maxYvalue, minYvalue, maxXvalue);
          i++;
        }
      }
      Array.Resize(ref newPoints, i);
      return newPoints;
    }

    public static PointF getOneCoordinatePoint(Rectangle drawingCell, 
                                               float inputXvalue, float inputYvalue, 
                                               float maxYvalue, float minYvalue, float maxXvalue)
    {
      PointF thisPoint = new PointF();
      float pixelXvalue = getScaledXValue(drawingCell, inputXvalue, maxXvalue);
      float pixelYvalue = getScaledYValue(drawingCell, inputYvalue, maxYvalue, minYvalue);

      thisPoint.X = pixelXvalue;
      thisPoint.Y = pixelYvalue;

      return thisPoint;
    }

    public static float getScaledXValue(Rectangle drawingCell, float inputXvalue, float maxXvalue)
    {
      // X is scaled linearly and not clamped. With Left 10, Width 100 and maxXvalue 50, an input
      // of 25 maps to 60.
      float scaledX = (inputXvalue / maxXvalue * (drawingCell.Width)) + drawingCell.Left;
      return (scaledX);
    }

    public static float getScaledYValue(Rectangle drawingCell, float inputYvalue, float maxData, float minData)
    {
      float dataRange = maxData - minData;
      float scaledY = 0;
      // A zero range skips all scaling and returns 0, which is not necessarily a position inside
      // the cell.
      if (dataRange != 0)
      {
        // Values outside the range are pinned to the edges: below minData goes to Bottom - 1,
        // above maxData goes to Top.
        if (inputYvalue < minData)
        {
          scaledY = drawingCell.Bottom - 1;
        }
        else if (inputYvalue > maxData)
        {
          scaledY = drawingCell.Top;
        }
        else
        {
          // Screen Y grows downward, so the fraction of the range is subtracted from Bottom. With
          // Top 10, Height 50 and a range of 0 to 100, an input of 25 gives 12.5 and then 47.5.
          float newValueRange = ((float)inputYvalue - minData) / dataRange * (drawingCell.Height);
          scaledY = (drawingCell.Bottom - newValueRange);

          // In-range results are clamped to Top + 1 through Bottom - 2, which is 11 to 58 in the
          // example above.
          if (scaledY < drawingCell.Top + 1)
          {
            scaledY = drawingCell.Top + 1;
          }
          else if (scaledY > drawingCell.Bottom - 2)
          {
            scaledY = drawingCell.Bottom - 2;
          }
        }
      }
      return (scaledY);
    }
    public static double getMaxData(double[] listData)
    {
      if (listData == null)
        return Double.NaN;

      if (listData.Length == 0)
        return Double.NaN;

      // Find max value index (Start with 1 element)
      double currentMax = listData[0];
      int valueIndex = 1;

      // Skips leading NaN entries to seed the maximum, leaving valueIndex just past the seed. For
      // {NaN, 3, 7, NaN, 5} the seed is 3 at index 1 and the loop finds 7.
      while (Double.IsNaN(currentMax) && valueIndex < listData.Length)
        currentMax = listData[valueIndex++];
      if (Double.IsNaN(currentMax))
        return Double.NaN;

      for (int i = valueIndex; i < listData.Length; i++)
      {
        double value = listData[i];
        if (!Double.IsNaN(value) && value > currentMax)
          currentMax = value;
      }

      return currentMax;
    }

    /// <summary>
    /// Mirror of getMaxData for the smallest non-NaN value; it returns NaN for null, empty or
    /// all-NaN input.
    /// </summary>
    public static double getMinData(double[] listData)
    {
      if (listData == null)
        return Double.NaN;

      if (listData.Length == 0)
        return Double.NaN;

      // Find min value index (Start with 1 element)
      double currentMin = listData[0];
      int valueIndex = 1;

      while (Double.IsNaN(currentMin) && valueIndex < listData.Length)
        currentMin = listData[valueIndex++];
      if (Double.IsNaN(currentMin))
        return Double.NaN;

      for (int i = valueIndex; i < listData.Length; i++)
      {
        double value = listData[i];
        if (!Double.IsNaN(value) && value < currentMin)
          currentMin = value;
      }

      return currentMin;
    }
  }
}
