/*
 * A numeric series tagged with the Tc value it belongs to. Tc is fixed at construction.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.Rational
{
    public class QqpCurve : Series<double>, IQqpCurve
    {
        public QqpCurve(double tc)
        {
            Tc = tc;
        }

        public double Tc { get; private set; }
    }
}
