/*
 * Holds one runoff result; the cn argument is stored as AdjustedCN, and no value can change after
 * construction.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets
{
    public class ScsCnRunoffResult : IScsCnRunoffResult
    {
        public ScsCnRunoffResult(double cn, double runoff, double area, double volume)
        {
            AdjustedCN = cn;
            Runoff = runoff;
            Area = area;
            Volume = volume;
        }

        #region Properties

        public double AdjustedCN { get; private set; }
        public double Runoff { get; private set; }
        public double Area { get; private set; }
        public double Volume { get; private set; }
        #endregion
    }
}
