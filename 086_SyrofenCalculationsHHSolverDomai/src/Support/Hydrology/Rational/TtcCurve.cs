/*
 * A plain numeric series with no members of its own, used as the Ttc column of a Qqp template.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.Rational
{
    public class TtcCurve : Series<double>, ITtcCurve
    {
        #region Fields and Constructor

        public TtcCurve()
        {
        }

        #endregion
    }
}
