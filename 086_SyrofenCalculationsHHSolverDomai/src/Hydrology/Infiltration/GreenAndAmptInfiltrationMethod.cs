/*
 * Green-Ampt loss for one catchment: the three soil parameters start as NaN, Validate reports each
 * one that is missing or not above zero, and Compute passes each step's depth and increment to a
 * calculator built on first use.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.GreenAmpt;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    /// <summary>
    /// Green-Ampt infiltration from the saturated conductivity, the capillary suction and the
    /// moisture deficit. As with Horton, the calculator is built on the first step and keeps its
    /// state, so depths must come in time order.
    /// </summary>
    public class GreenAndAmptInfiltrationMethod : InfiltrationMethodBase, IGreenAndAmptInfiltrationMethod
    {
        private IHGreenAndAmpt m_greenAndAmpt;

        public GreenAndAmptInfiltrationMethod()
            : base(LossMethodTypeEnum.GreenAndAmpt)
        {
            // NaN marks a parameter as unset, so Validate reports a value that was never loaded
            // instead of the method computing with zero.
            Ks = double.NaN;
            PSI = double.NaN;
            Md = double.NaN;
        }

        public override double Compute(double depth, double increment)
        {
            // The calculator is created only on the first call, and the same instance serves every
            // later step of this method object.
            if (m_greenAndAmpt == null)
                m_greenAndAmpt = new HGreenAndAmpt();
            // Initialize receives the current increment and the three parameters before every
            // Compute, with 0 as its first argument.
            m_greenAndAmpt.Initialize(0, increment, Ks, PSI, Md);
            return m_greenAndAmpt.Compute(depth);
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();
            // The three checks run independently, so up to three notifications come back, or an
            // empty array when all are positive. The units passed show how each value is reported:
            // Ks in inches per hour, PSI in inches and Md unitless.
            AddIfNotPositive(notifications, Ks, HHSolverValidationMessages.CatchmentGreenAmptKsInvalid, Unit.InfiltrationRateInchesPerHour, "intensity", elementID, scenarioID);
            AddIfNotPositive(notifications, PSI, HHSolverValidationMessages.CatchmentGreenAmptPSIInvalid, Unit.Inches, "depth", elementID, scenarioID);
            AddIfNotPositive(notifications, Md, HHSolverValidationMessages.CatchmentGreenAmptMdInvalid, Unit.UnitlessUnit, "coefficient", elementID, scenarioID);
            return notifications.ToArray();
        }

        private static void AddIfNotPositive(List<IUserNotification> notifications, double value, string messageKey, Unit unit, string formatter, int elementID, int scenarioID)
        {
            // The IsNaN test is needed because NaN <= 0 is false. Zero also fails here, whereas
            // the f-loss check accepts zero.
            if (double.IsNaN(value) || value <= 0)
            {
                notifications.Add(new CalculationUserNotification(6, NotificationLevel.Error, messageKey,
                    "HydrologyValidationSource", elementID, string.Empty, scenarioID,
                    new object[] { value, MINIMUM }, new Unit[] { unit, unit }, new string[] { formatter, formatter }, -1));
            }
        }

        public double Ks { get; set; }
        public double PSI { get; set; }
        public double Md { get; set; }
    }
}
