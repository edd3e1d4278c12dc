/*
 * A subarea defined by area, Tc method and runoff coefficient. Lag time and depression storage are
 * passed to the base as NaN, so the base getter for depression storage returns NaN.
 */
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.UnitHydrograph.TimeArea
{
    public class TimeAreaSubarea : SubareaBase, ITimeAreaSubarea
    {
        public TimeAreaSubarea(DataType fType, int id, string label, double areaAcres, ITcMethod tcMethod, double runoffCoefficient)
            : base(fType, id, label, double.NaN, areaAcres, double.NaN, tcMethod)
        {
            RunoffCoefficient = runoffCoefficient;
        }

        public double RunoffCoefficient { get; }
    }
}
