/*
 * Base for objects that read Y from a curve: callers set the curve with SetCurrentCurve, then
 * subclasses answer GetYValueAtX against CurrentCurve.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public abstract class CurveInterpolator
    {
        private ICurve _CurrentCurve;
        
        public abstract double GetYValueAtX(double x);

        public void SetCurrentCurve(ICurve curve)
        {
            _CurrentCurve = curve;
        }

        protected ICurve CurrentCurve
        {
            get { return _CurrentCurve; }
        }    
    }
}
