/*
 * Declares one abstract method that derived classes implement to return an average error from an
 * interpolated curve, an interpolator and a function.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public abstract class FunctionCurveErrorCalculator
    {
        public abstract double ComputeAverageError(Curve interpolatedCurve, CurveInterpolator interpolator, SimpleFunction funct);
    }
}
