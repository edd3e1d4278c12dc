/*
 * Holds a range and a function, and builds a curve from them in two steps: Inteperpolate first
 * puts a fresh, unitless, empty Curve in place and then calls the derived InterpolationImpl to
 * fill it. Derived classes read Min, Max and ActiveFunction, and may swap the curve through
 * SetInterpolatedCurve. Callers read the result through InterpolatedCurve, which stays null until
 * Inteperpolate has run.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public abstract class FunctionInterpolator
    {
        Curve _InterpolatedCurve;
        SimpleFunction _Function;
        double _MinVal;
        double _MaxVal;

        public FunctionInterpolator(double min, double max, SimpleFunction funct)
        {
            _MaxVal = max;
            _MinVal = min;
            _Function = funct;
        }

        protected abstract void InterpolationImpl();

        public void Inteperpolate()
        {
            // A new Curve on every call, so calling Inteperpolate twice does not add points to the
            // curve from the first call.
            _InterpolatedCurve = new Curve(UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);

            InterpolationImpl();
        }

        public Curve InterpolatedCurve
        {
            get
            {
                return _InterpolatedCurve;
            }
        }

        protected void SetInterpolatedCurve(Curve curve)
        {
            _InterpolatedCurve = curve;
        }

        protected double Min
        {
            get
            {
                return _MinVal;
            }
        }

        protected double Max
        {
            get
            {
                return _MaxVal;
            }
        }

        protected SimpleFunction ActiveFunction
        {
            get
            {
                return _Function;
            }
        }
    }
}
