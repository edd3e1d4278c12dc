/*
 * Concrete rainfall curve with no behaviour of its own. The parameterless constructor takes the
 * base defaults of minutes and inches, id 0 and the Calculated group.
 */
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Rainfall
{
    public sealed class GenericRainfallCurve : RainfallCurveBase
    {
        #region Constructors

        public GenericRainfallCurve() {}

        public GenericRainfallCurve(UnitConversionManager.UnitIndex xUnitIndex, UnitConversionManager.UnitIndex yUnitIndex, int id, string label)
            : base(xUnitIndex, yUnitIndex, id, label)
        {
        }

        #endregion //Constructors 
    }
}
