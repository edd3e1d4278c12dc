/*
 * Carries four values from an ILSAX Horton loss calculation as plain read-write properties. The
 * constructor sets them together with no checks on range or sign.
 */
#region Dependencies

using Syrofen.Calculations.HHSolver.Domain;

#endregion

namespace Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX
{
    public class ILSAXHortonLossResults
    {

        #region Construction
        public ILSAXHortonLossResults(double f0, double fc, double ek, double accumulatedDiminishingInfiltration)
        {
            this.f0 = f0;
            this.fc = fc;
            this.ek = ek;
            AccumulatedDiminishingInfiltration = accumulatedDiminishingInfiltration;
        }


        #endregion

        #region Properties

        /// <summary>
        /// The constructor assigns each argument to the property of the same name, and any of them
        /// may be changed later.
        /// </summary>
        public double f0 { get; set; }
        public double fc { get; set; }
        public double ek { get; set; }
        public double AccumulatedDiminishingInfiltration { get; set; }

        #endregion
    }
}
