/*
 * One row of a time-area table: a time, an incremental area and a coefficient, assigned only in
 * the constructor. The owning table sums the area values to build cumulative areas.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.UnitHydrograph.TimeArea
{
    public class TimeAreaCoefficientData : ITimeAreaCoefficientData
    {
        public TimeAreaCoefficientData(double time, double area, double coefficient)
        {
            Time = time;
            Area = area;
            Coefficient = coefficient;
        }

        public double Time { get; private set; }

        public double Area { get; private set; }

        public double Coefficient { get; private set; }
    }
}
