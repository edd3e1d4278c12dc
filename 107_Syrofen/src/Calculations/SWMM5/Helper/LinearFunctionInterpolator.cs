/*
 * Samples the function at Min, Min + Step, Min + 2·Step and so on, up to and including Max, and
 * adds each (x, f(x)) pair to the interpolated curve.
 */
namespace Syrofen.Calculations.SWMM5.Helper
{
    public class LinearFunctionInterpolator : FunctionInterpolator
    {
        double _Step;

        public LinearFunctionInterpolator(double step, double minVal, double maxVal, SimpleFunction funct) : base(minVal,maxVal, funct)
        {
            _Step = step;
        }

        protected override void InterpolationImpl()
        {
            int index = 0;
            double min = Min;
            while (min <= Max)
            {
                double y = ActiveFunction.Invoke(min);
                InterpolatedCurve.AddPoint(min, y);
                ++index;
                // Worked out from Min and the count, not by adding the step again and again, so
                // rounding does not build up; Min 0, Max 1 and step 0.25 give five points.
                min = Min + index * _Step;
            }
        }
    }
}
