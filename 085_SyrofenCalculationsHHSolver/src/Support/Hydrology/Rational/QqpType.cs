/*
 * Pairs a time t with a flow Q as one hydrograph point.
 */
namespace Syrofen.Calculations.HHSolver.Support.Hydrology.Rational
{
    using Syrofen.Calculations.HHSolver.Domain;

    public struct QqpType
    {
        public double t;
        public double Q;
    }
}
