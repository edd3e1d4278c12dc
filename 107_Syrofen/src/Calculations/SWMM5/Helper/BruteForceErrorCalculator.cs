/*
 * Estimates how far an interpolated curve strays from the exact function, as the mean absolute
 * difference over 1000 evenly spaced samples.
 */
using System;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public class BruteForceErrorCalculator : FunctionCurveErrorCalculator
    {
        private int _PointCount = 1000;

        public override double ComputeAverageError(Curve interpolatedCurve, CurveInterpolator interpolator, SimpleFunction funct)
        {
            // The interpolator keeps interpolatedCurve as its current curve after this call
            // returns.
            interpolator.SetCurrentCurve(interpolatedCurve);
            double tempMin = interpolatedCurve[0].X;
            double tempMax = interpolatedCurve[interpolatedCurve.Count - 1].X;
            double xdelta = (tempMax - tempMin) / _PointCount;
            double accumulatedError = 0;
            double tempPoint = tempMin;

            // Samples start at the first X and step by (last − first)/1000. For X from 0 to 10
            // they are 0, 0.01, …, 9.99, so the last X itself is never sampled.
            for (int i = 0; i < _PointCount; i++)
            {
                double y1 = funct.Invoke(tempPoint);
                double y2 = interpolator.GetYValueAtX(tempPoint);
                accumulatedError += Math.Abs(y1 - y2);
                tempPoint += xdelta;
            }

            return accumulatedError/_PointCount;
        }
    }
}
