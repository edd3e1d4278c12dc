/*
 * Looks up values in tables of ascending x points paired with y values. The array methods use
 * bisection for linear interpolation or a step lookup. The IList methods do linear interpolation
 * or a step-wise time-weighted average, keeping their search position in a ref index. That ref
 * index lets a caller walking forward through increasing x resume from the last position instead
 * of scanning from the start.
 */
using System;
using System.Collections;

namespace Syrofen.Calculations.Zendadex.Domain
{
    internal class Interpolation
    {
        private static double SMALLVALUE = 0.00001;
		
        public static double GetInterpolationValue(double x, double[] xValues, double[] yValues)
        {
            int xValuesLength = xValues.Length;
            // FindRangePoint returns the lower end of the bracketing segment. For two or more
            // points it never reaches the last index, so the early return below only fires for a
            // single-point table. Example: xValues {0,10,20} and x=15 give 1, and the result is y1
            // plus 5/10 of (y2 - y1).
            int  startIndex = FindRangePoint(x, xValues);
            if (startIndex == xValuesLength -1)
            {
                return yValues[startIndex];
            }
            double x1 = xValues[startIndex];
            double y1 = yValues[startIndex];
            double x2 = xValues[startIndex + 1];
            double y2 = yValues[startIndex + 1];

            // Values of x before the first point or after the last are extended along the first or
            // last segment rather than clamped.
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        public static double GetPreviousValue(double x, double[] xValues, double[] yValues)
        {
            int xValuesLength = xValues.Length;
            int startIndex = FindRangePoint(x, xValues);
            // Step lookup: returns the y at the start of the bracketing segment, or the last y
            // past the end. With xValues {0,10,20}, x=10 gives index 0 because equality moves the
            // upper bound, so the result is yValues[0], not yValues[1].
            return x > xValues[xValuesLength - 1] ? yValues[xValuesLength - 1] : yValues[startIndex];
        }
        public static double GetInterpolationValue(double x, IList xValues, IList yValues, ref int startSearchIndex)
        {
            // Advances to the first point not below x, then steps back one so that
            // startSearchIndex and startSearchIndex+1 bracket x. With {0,10,20} and x=15 it stops
            // at 2 and settles on 1.
            while (x > (double) xValues[startSearchIndex])
            {
                startSearchIndex ++;
            }
            if (startSearchIndex > 0)
            {
                startSearchIndex -- ;
            }
            int endSearchIndex = startSearchIndex + 1;
            if (endSearchIndex < xValues.Count)
            {
                double x1 = (double) xValues[startSearchIndex];
                double y1 = (double) yValues[startSearchIndex];
                double x2 = (double) xValues[endSearchIndex];
                double y2 = (double) yValues[endSearchIndex];


                return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
            }
            else
            {
                // At the final point there is no segment to the right, so that point's y is
                // returned as is.
                return (double) yValues[startSearchIndex];
            }
        }
        public static double GetAverageFlowInOneStep(double x, double nextX, IList xValues, IList yValues, ref int startSearchIndex)
        {
            // At or past the last point (within SMALLVALUE) the average is just the final y.
            if (x > (double) xValues[xValues.Count -1] - SMALLVALUE)
            {
                return (double)yValues[xValues.Count -1];
            }
            while (x > (double) xValues[startSearchIndex])
            {
                startSearchIndex ++;
            }
            if (startSearchIndex > 0)
            {
                startSearchIndex -- ;
            }
            // Each y is held constant from its own x up to the next x, and the pieces inside
            // x..nextX are summed as y times width. Example: xValues {0,10,20}, yValues {2,4,6},
            // x=5, nextX=15 give 2*5 + 4*5 = 30, and 30 divided by 10 is 3.
            double sumInOneStep = 0;
            double currentX = x;
            int flowIndex = startSearchIndex;
            int nextXIndex = startSearchIndex +1;
            double nextFlow = (double) xValues[nextXIndex];
            // SMALLVALUE lets a breakpoint within 0.00001 of nextX count as reaching it, so no
            // sliver interval is added before the final piece.
            while (nextFlow < nextX - SMALLVALUE)
            {
                sumInOneStep += ((double)yValues[flowIndex]* (nextFlow- currentX));
                currentX = nextFlow;
                flowIndex ++;
                nextXIndex ++;
                nextFlow = (double)xValues[nextXIndex];
            }
            if (nextFlow >= nextX - SMALLVALUE)
            {
               sumInOneStep += ((double)yValues[flowIndex]) * (nextX- currentX) ;
            }            
            return sumInOneStep / (nextX- x);        
        }
        /// <summary>
        /// Bisection that keeps xValues[startIndex] &lt; x &lt;= xValues[endIndex] for x inside the
        /// range, narrowing until the two indices are adjacent.
        /// </summary>
        private static int FindRangePoint(double x, double[] xValues)
        {
            int i;
            int startIndex = 0;
            int endIndex = xValues.Length - 1;
            while (endIndex - startIndex > 1)
            {
                i = (startIndex + endIndex) / 2;
                if (x > xValues[i])
                {
                    startIndex = i;
                }
                else
                {
                    endIndex = i;
                }
            }

            return startIndex;
        }
 
    }
}
