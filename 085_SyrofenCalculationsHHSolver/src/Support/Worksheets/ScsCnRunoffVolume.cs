/*
 * Pairs a storm frequency and depth with a results collection the constructor creates, so
 * ScsCnRunoffResults is never null and, with its private setter, cannot be swapped by callers.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Support.Worksheets
{
    public class ScsCnRunoffVolume
    {
        #region Constructor

        public ScsCnRunoffVolume(double frequency, double depth)
        {
            Frequency = frequency;
            Depth = depth;
            ScsCnRunoffResults = new ScsCnRunoffResultsCollection();
        }

        #endregion


        #region Properties

        public double Frequency { get; set; }

        public double Depth { get; set; }

        public ScsCnRunoffResultsCollection ScsCnRunoffResults { get; private set; }
        #endregion
    }
}
