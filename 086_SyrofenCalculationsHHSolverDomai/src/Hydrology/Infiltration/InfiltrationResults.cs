/*
 * Per-step output of Horton's ComputeAllResults: the runoff, both clock values at the start of the
 * step, the step's infiltration rate and the cumulative infiltration.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public class InfiltrationResults
    {
        #region "Boilerplate Properties"
        public double RunoffDepth { get; set; }
        public double TimeInHours { get; set; }
        public double InfiltrationTime { get; set; }
        public double CurrentInfiltrationRate { get; set; }
        public double TotalInfiltration { get; set; }
        #endregion
    }
}
