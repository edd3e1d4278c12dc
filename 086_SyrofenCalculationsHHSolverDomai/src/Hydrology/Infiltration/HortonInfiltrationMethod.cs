/*
 * Exposes Horton infiltration as a loss method. Compute hands each step's depth to a lazily
 * created Horton wrapper, and Validate adds an error notification for each Horton parameter that
 * is unset or out of range. Fo, Fc, K and Ia start as NaN, so an unset value fails validation,
 * while MaxVolume starts at 0, which the Horton calculator treats as no cap.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration.Horton;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public class HortonInfiltrationMethod : InfiltrationMethodBase, IHortonInfiltrationMethod
    {
        private IHHorton m_horton;

        #region "Constructor"
        public HortonInfiltrationMethod()
            : base(LossMethodTypeEnum.Horton)
        {
            Ia = double.NaN;
            Fo = double.NaN;
            Fc = double.NaN;
            K = double.NaN;
            MaxVolume = 0;
        }
        #endregion

        public override double Compute(double depth, double increment)
        {
            // Initialize only takes effect on the first call, so that call's parameters and
            // increment apply for the rest of the object's life. The calculator's running totals
            // also carry over between calls.
            HortonCalculator.Initialize(Ia, increment, Fo, Fc, K, MaxVolume);
            return HortonCalculator.Compute(depth);
        }

        #region "Methods"
        /// <summary>
        /// Validates the specified element ID.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <returns>
        /// An array containing the user notifications thrown by validation.
        /// </returns>
        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();

            // Fc must be a number above zero. The arguments carry the value and the MINIMUM bound,
            // together with units and unit categories for displaying both.
            if (double.IsNaN(Fc) || Fc <= 0)
            {
                notifications.Add(
                    new CalculationUserNotification(6
                        , NotificationLevel.Error
                        , HHSolverValidationMessages.CatchmentHortonFcInvalid
                        , "HydrologyValidationSource"
                        , elementID
                        , string.Empty                                                          //String.Empty is used because the element name will be appended due to element engine needs
                        , scenarioID
                        , new object[] { Fc, MINIMUM }
                        , new Unit[] { Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour }
                        , new string[] { "intensity", "intensity" }
                        , -1));
            }

            // Fo follows the same rule as Fc and is displayed in the same rate units.
            if (double.IsNaN(Fo) || Fo <= 0)
            {
                notifications.Add(
                    new CalculationUserNotification(6
                        , NotificationLevel.Error
                        , HHSolverValidationMessages.CatchmentHortonFoInvalid
                        , "HydrologyValidationSource"
                        , elementID
                        , string.Empty                                                          //String.Empty is used because the element name will be appended due to element engine needs
                        , scenarioID
                        , new object[] { Fo, MINIMUM }
                        , new Unit[] { Unit.InfiltrationRateInchesPerHour, Unit.InfiltrationRateInchesPerHour }
                        , new string[] { "intensity", "intensity" }
                        , -1));
            }

            // K must also be above zero and is displayed as a per-second rate.
            if (double.IsNaN(K) || K <= 0)
            {
                notifications.Add(
                    new CalculationUserNotification(6
                        , NotificationLevel.Error
                        , HHSolverValidationMessages.CatchmentHortonKInvalid
                        , "HydrologyValidationSource"
                        , elementID
                        , string.Empty                                                          //String.Empty is used because the element name will be appended due to element engine needs
                        , scenarioID
                        , new object[] { K, MINIMUM }
                        , new Unit[] { Unit.PerSecond, Unit.PerSecond }
                        , new string[] { "reactionrate", "reactionrate" }
                        , -1));
            }

            // Unlike the rates, Ia may be zero; only negative or NaN values fail.
            if (double.IsNaN(Ia) || Ia < 0)
            {
                notifications.Add(
                    new CalculationUserNotification(6
                        , NotificationLevel.Error
                        , HHSolverValidationMessages.CatchmentHortonInitialAbstraction
                        , "HydrologyValidationSource"
                        , elementID
                        , string.Empty                                                          //String.Empty is used because the element name will be appended due to element engine needs
                        , scenarioID
                        , new object[] { Ia, MINIMUM }
                        , new Unit[] { Unit.Inches, Unit.Inches }
                        , new string[] { "depth", "depth" }
                        , -1));
            }

                    // Each failing check adds its own notification, so several errors can come
                    // back together, and an empty array means all four checks passed.
                    return notifications.ToArray();
        }
        #endregion

        #region "Boilerplate Properties"
        public double Ia { get; set; }

        public double Fo { get; set; }

        public double Fc { get; set; }

        public double K { get; set; }

        /// <summary>
        /// MaxVolume is not checked in Validate, and its default of 0 leaves infiltration uncapped.
        /// </summary>
        public double MaxVolume { get; set; }
        #endregion

        #region "Private Properties"
        /// <summary>
        /// The wrapper is created on first use and then kept, so every Compute call reaches the
        /// same Horton state.
        /// </summary>
        private IHHorton HortonCalculator
        {
            get
            {
                if (m_horton == null)
                    m_horton = new HHorton();
                return m_horton;
            }
        }
        #endregion
    }
}
