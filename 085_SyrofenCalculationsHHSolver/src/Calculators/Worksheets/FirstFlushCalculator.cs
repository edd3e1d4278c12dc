/*
 * Turns a first-flush worksheet element into an output that holds one value, the runoff depth
 * times the area, converted to whole cubic feet.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Support.Units;
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    public class FirstFlushCalculator : HHCalculatorBase
	{
        #region Constructors

        public FirstFlushCalculator()
        { }

        #endregion Constructors

        #region Methods

        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader,
            IHHElement element, params object[] args)
        {
            FirstFlushOutput panes = new FirstFlushOutput(uid, dataHeader.ModelingElementType, dataHeader.ElementTypeID, element.OwnerID);
            IWorksheetFirstFlush item = (IWorksheetFirstFlush)element;

            double volume = item.RunoffDepth * item.Area;
            // The product is treated as acre-inches, converted to cubic feet and rounded to a
            // whole number with halves rounded away from zero. For example, 0.5 in over 2 acres is
            // 1 acre-inch, which gives 3,630.
            panes.FirstFlushVolume = Math.Round(Unit.CubicFeet.ConvertFrom(volume, Unit.AcreInches), 0, MidpointRounding.AwayFromZero);

            return panes;
        }
        #endregion Methods
    }
}
