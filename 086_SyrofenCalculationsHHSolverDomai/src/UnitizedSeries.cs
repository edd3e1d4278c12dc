/*
 * A generic series tagged with X and Y unit indices that are fixed at construction; its ids stay
 * zero and it offers no conversion.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public class UnitizedSeries<T> : Series<T>, IUnitizedSeries<T>
    {
        public UnitizedSeries(UnitConversionManager.UnitIndex xUnit, UnitConversionManager.UnitIndex yUnit)
        {
            XUnitIndex = xUnit;
            YUnitIndex = yUnit;
        }

        public UnitConversionManager.UnitIndex XUnitIndex { get; private set; }
        public UnitConversionManager.UnitIndex YUnitIndex { get; private set; }
    }
}
