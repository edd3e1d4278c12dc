/*
 * Returns the Y value at a given X on CurrentCurve by joining the two points around X with a
 * straight line, using the status from FindBoundingIndex to pick what to do when X is not between
 * two points.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public class LinearCurveInterpolator : CurveInterpolator
    {
        public override double GetYValueAtX(double x)
        {
            int lowIndex;
            int highIndex;
            FindStatus status = CurrentCurve.FindBoundingIndex(x, out lowIndex, out highIndex);
            switch (status)
            {
                case FindStatus.Bounded:
                    {
                        return SolveForY(CurrentCurve[lowIndex],CurrentCurve[highIndex],x);
                    }
                case FindStatus.Post:
                    {
                        //no guarentee which limit it's closer to, but always use the lowest Y value
                        return CurrentCurve[lowIndex].Y;
                    }
                // An X before the curve, like an X that is not found, gives 0 rather than an
                // extrapolated value.
                case FindStatus.Pre:
                    {
                        return 0;
                    }
                case FindStatus.NotFound:
                    {
                        return 0;
                    }
                // Any status not handled above gives NaN.
                default:
                    {
                        return double.NaN;
                    }
            }
        }

        /// <summary>
        /// Straight-line formula through the two points: with (0, 10) and (2, 20) and x = 1, the
        /// slope is 5 and the result is 10 + 5 × 1 = 15.
        /// </summary>
        private double SolveForY(ICurvePoint point1, ICurvePoint point2, double xVal)
        {
            double slope = (point2.Y - point1.Y) /  (point2.X - point1.X);

            return point1.Y + slope * (xVal - point1.X);
        }
    }
}
