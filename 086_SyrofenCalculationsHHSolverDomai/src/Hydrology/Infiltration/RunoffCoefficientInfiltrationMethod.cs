/*
 * A proportional loss: Compute scales each step's depth by RunoffCoefficient, so 0.5 with a
 * coefficient of 0.8 gives 0.4. Validate returns an empty array.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    /// <summary>
    /// A time-area catchment's loss: the runoff is the rainfall times the runoff coefficient.
    /// </summary>
    public class RunoffCoefficientInfiltrationMethod : InfiltrationMethodBase, IRunoffCoefficientInfiltrationMethod
    {
        public RunoffCoefficientInfiltrationMethod()
            : base(LossMethodTypeEnum.TimeArea)
        {
        }

        public override double Compute(double depth, double increment)
        {
            return depth * RunoffCoefficient;
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            return new IUserNotification[0];
        }

        /// <summary>
        /// This value is not range-checked anywhere here. Left unset it is 0, so every step gives
        /// no runoff.
        /// </summary>
        public double RunoffCoefficient { get; set; }
    }
}
