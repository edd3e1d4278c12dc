/*
 * Holds one runoff result, AdjustedCN, runoff, area and volume, in settable properties; the
 * constructor stores its four arguments unchanged, with no checks or unit conversion.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support.Worksheets
{
    public class ScsCnRunoffResult : IScsCnRunoffResult
    {
        #region Constructor

        public ScsCnRunoffResult(double adjustedCn, double runoff, double area, double volume)
        {
            AdjustedCN = adjustedCn;
            Runoff = runoff;
            Area = area;
            Volume = volume;
        }

        #endregion


        #region Properties

        public double AdjustedCN { get; set; }

        public double Area { get; set; }

        public double Runoff { get; set; }

        public double Volume { get; set; }

        #endregion
    }
}
