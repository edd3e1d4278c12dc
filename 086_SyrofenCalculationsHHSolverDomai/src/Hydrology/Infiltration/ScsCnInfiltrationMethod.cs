/*
 * Computes runoff depth with the SCS curve-number relation Q = (P − 0.2S)²/(P + 0.8S), where S =
 * 1000/CN − 10. Compute derives S from both the pervious and impervious curve numbers on each call
 * but uses only the pervious Sp. Validate either hands checking to an attached curve-number
 * collection or checks the single curve number that matches the impervious flag.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public class ScsCnInfiltrationMethod : InfiltrationMethodBase,IScsCnInfiltrationMethod
    {
        #region "Constructor"
        /// <summary>
        /// The parameterless form builds a pervious instance.
        /// </summary>
        public ScsCnInfiltrationMethod()
            : this(false)
        { }

        public ScsCnInfiltrationMethod(bool isImpervious)
            : base(LossMethodTypeEnum.ScsCurveNumber)
        {
            IsImpervious = isImpervious;
            CNp = double.NaN;
            CNi = double.NaN;
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Example: CN 80 gives S = 12.5 − 10 = 2.5. A curve number that is NaN or not above
        /// 0.00001 leaves the previous S in place, which is 0 until first set.
        /// </summary>
        public void ComputeMaxS()
        {
            //Compute MaxSForImpervious
            if (CNi > 0.00001)
                Si = 1000/ CNi - 10;
            //Compute MaxSForPervious
            if (CNp >0.00001)
                Sp = 1000 / CNp- 10;
        }

        public override double Compute(double depth, double increment)
        {
            ComputeMaxS();

            // Depths up to 0.2·S plus a small tolerance produce no runoff; with S 2.5 that
            // threshold is 0.5.
            double d = depth - 0.2 * Sp;
            if (d <= 0.00001)
                return 0;

            // Example: S 2.5 and depth 2 give 1.5² / 4 = 0.5625. If Sp is still 0, the result
            // reduces to depth²/depth, which is the full depth.
            return Math.Pow(depth - 0.2 * Sp, 2) / (depth + 0.8 * Sp) ;
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            List<IUserNotification> notifications = new List<IUserNotification>();

            // When a collection is attached, it replaces the single-value checks entirely.
            if (ScsCollection == null)
            {
                if (!IsImpervious)
                {
                    // The pervious curve number must be a number in (0, 100].
                    if (double.IsNaN(CNp) || CNp <= 0 || CNp > 100)
                    {
                        notifications.Add(
                            new CalculationUserNotification(6
                                                                   , NotificationLevel.Error
                                                                   , HHSolverValidationMessages.ScsCNVolumeCNInvalid
                                                                   , "HydrologyValidationSource"
                                                                   , elementID
                                                                   , String.Empty                        //String.Empty is used because the element name will be appended due to element engine needs
                                                                   , scenarioID)
                                                   );
                    }
                }
                else
                {
                    // The impervious check also passes the value and its bounds of 0 and 100, as
                    // unitless coefficients, for the message.
                    if (double.IsNaN(CNi) || CNi <= 0 || CNi > 100)
                    {
                        notifications.Add(
                            new CalculationUserNotification(6
                                                                    , NotificationLevel.Error
                                                                    , HHSolverValidationMessages.CatchmentDirectlyConnectedCNValueInvalid
                                                                    , "HydrologyValidationSource"
                                                                    , elementID
                                                                    , string.Empty                        //String.Empty is used because the element name will be appended due to element engine needs
                                                                    , scenarioID
                                                                    , new object[] { CNi, 0.0, 100.0 }
                                                                    , new[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }
                                                                    , new string[] { "coefficient", "coefficient", "coefficient" }
                                                                    , -1)
                                                   );
                    }
                }
            }
            else
            {
                notifications.AddRange(ScsCollection.Validate(6, scenarioID));
            }

            return notifications.ToArray();
        }
        #endregion

        #region "Boilerplate Properties"
        public double CNp { get; set; }
        public double CNi { get; set; }
        public double Sp { get; private set; }
        public double Si { get; private set; }
        /// <summary>
        /// Fixed at construction; it only decides which curve number Validate checks.
        /// </summary>
        private bool IsImpervious { get; set; }
        public IScsCnCollection ScsCollection { get; set; }
        #endregion
    }
}
