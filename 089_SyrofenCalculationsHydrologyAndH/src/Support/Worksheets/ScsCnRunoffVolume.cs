/*
 * Groups runoff results under one frequency and depth.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets
{
    public class ScsCnRunoffVolume : IScsCnRunoffVolume 
    {
        public ScsCnRunoffVolume(double frequency, double depth)
        {
            Frequency = frequency;
            Depth = depth;
            // Each instance starts with its own empty collection, and since the reference cannot
            // be replaced, results are added through it.
            ScsCnRunoffResults = new ScsCnRunoffResultsCollection();
        }

        #region Properties
        public double Frequency { get; private set; }
        public double Depth { get; private set; }
        public IScsCnRunoffResultsCollection ScsCnRunoffResults { get; private set; }
        #endregion
    }
}
