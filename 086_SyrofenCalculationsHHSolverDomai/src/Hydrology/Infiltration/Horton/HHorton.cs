/*
 * Wraps one Horton instance: the first Initialize call fixes its parameters and later calls are
 * ignored. Compute must follow Initialize and forwards each step's rainfall, returning the runoff.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.Horton
{
    public class HHorton : IHHorton
    {
        public HHorton()
        { }

        public void Initialize(double ia, double timeIncrement, double fo, double fc, double k, double maxVolume)
        {
            if (implementation == null)
                implementation = new Horton(ia, timeIncrement, fo, fc, k, maxVolume);
        }

        public double Compute(double incP)
        {
            return implementation.Compute(incP);
        }

        #region "Private Variables"
        private Horton implementation;
        #endregion
    }
}
