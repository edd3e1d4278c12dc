/*
 * Approximates a function by a piecewise-linear curve, in feet on both axes, that has dense points
 * only where the function bends. InterpolationImpl passes the whole [Min, Max] range to TestRange.
 * TestRange either keeps one straight segment or halves the range and recurses, and the joined
 * curve goes to SetInterpolatedCurve.
 */
using System;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public class AdaptiveLinearFunctionInterpolator : FunctionInterpolator
    {
        private Double _Hmin;
        private Double _Delta;

        public AdaptiveLinearFunctionInterpolator(double min, double max, SimpleFunction funct , double hmin , double delta)
            : base(min , max , funct)
        {
            _Hmin = hmin;
            _Delta = delta;
        }

        protected override void InterpolationImpl()
        {
            SetInterpolatedCurve(this.TestRange(this.Min, this.Max));
        }

        private Curve TestRange(double minX, double maxX)
        {
            // Intervals no wider than _Hmin are accepted without the midpoint test, which bounds
            // how deep the recursion can go.
            if (maxX - minX <= _Hmin)
            {
                return CreateCurveFromTwoPoints(minX, ActiveFunction.Invoke(minX), maxX, ActiveFunction.Invoke(maxX));
            }

            double curveStartY = ActiveFunction.Invoke(minX);
            double curveEndY = ActiveFunction.Invoke(maxX);

            double middleX = (maxX + minX) / 2;
            double middleY = (curveEndY + curveStartY) / 2;

            double functionMiddleY = ActiveFunction.Invoke(middleX);

            // Example, with f(x)=x² on [0,2], _Delta 0.5 and _Hmin below 1: the chord midpoint is
            // 2 and f(1)=1, a gap of 1, so the range is split. On [0,1] the gap is 0.5 vs 0.25,
            // and on [1,2] it is 2.5 vs 2.25, so both halves are kept.
            if (Math.Abs(functionMiddleY - middleY) <= _Delta)
            {
                return CreateCurveFromTwoPoints(minX, curveStartY, maxX, curveEndY);
            }

            Curve result = TestRange(minX, middleX);
            Curve secondSegment = TestRange(middleX, maxX);
            result.AppendCurve(secondSegment);

            return result;
        }

        private Curve CreateCurveFromTwoPoints(double minX, double minY, double maxX, double maxY)
        {
            Curve newCurve = new Curve(Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet, Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet);
            newCurve.AddPoint(minX, minY);
            newCurve.AddPoint(maxX, maxY);
            return newCurve;
        }
    }
}
