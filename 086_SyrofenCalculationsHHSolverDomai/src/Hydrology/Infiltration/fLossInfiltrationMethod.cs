/*
 * A constant-rate loss: Compute subtracts fLoss times the step's increment from the step's depth
 * and floors the result at zero. Validate flags a missing or negative rate under one of two keys,
 * chosen by the flag given to the constructor.
 */
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    /// <summary>
    /// A constant loss rate (f-loss) taken from each step's rainfall; the excess is the runoff.
    /// The impervious variant reports its checks under the directly connected area's key.
    /// </summary>
    public class fLossInfiltrationMethod : InfiltrationMethodBase, IfLossInfiltrationMethod
    {
        public fLossInfiltrationMethod(bool isImpervious)
            : base(LossMethodTypeEnum.FLoss)
        {
            IsImpervious = isImpervious;
            fLoss = double.NaN;
        }

        public override double Compute(double depth, double increment)
        {
            // Example: with fLoss 2 and increment 0.1, the loss is 0.2. A depth of 0.3 leaves 0.1,
            // while a depth of 0.15 would give -0.05 and is returned as 0.
            double excess = depth - fLoss * increment;
            return excess < 0 ? 0 : excess;
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();
            // Zero passes, so a method with no loss is allowed. NaN, the constructor's default,
            // must be tested separately because NaN < 0 is false.
            if (double.IsNaN(fLoss) || fLoss < 0)
            {
                notifications.Add(new CalculationUserNotification(6, NotificationLevel.Error,
                    IsImpervious ? HHSolverValidationMessages.CatchmentDirectlyConnectedfLossInvalid : HHSolverValidationMessages.CatchmentfLossInvalid,
                    "HydrologyValidationSource", elementID, string.Empty, scenarioID,
                    new object[] { fLoss, MINIMUM }, new Unit[] { Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour },
                    new string[] { "intensity", "intensity" }, -1));
            }
            return notifications.ToArray();
        }

        public double fLoss { get; set; }
        private bool IsImpervious { get; set; }
    }
}
