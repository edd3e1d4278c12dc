/*
 * A loss method that removes nothing: Compute returns the step's depth as given and ignores the
 * increment, and Validate always returns an empty array because there is no parameter to check.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    /// <summary>
    /// No loss: all of each step's rainfall runs off.
    /// </summary>
    public class NoneInfiltrationMethod : InfiltrationMethodBase
    {
        public NoneInfiltrationMethod()
            : base(LossMethodTypeEnum.None)
        {
        }

        public override double Compute(double depth, double increment)
        {
            return depth;
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            return new IUserNotification[0];
        }
    }
}
