/*
 * Applies an initial loss followed by a constant percentage loss to successive rainfall depths.
 * The remaining initial loss lives in a private LeftOver that persists across Compute calls, so
 * each instance must follow one event in order. Validate checks the two inputs.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public class InitialAndFractionInfiltrationMethod : InfiltrationMethodBase,IInitialAndFractionInfiltrationMethod
    {
        #region "Constructor"
        public InitialAndFractionInfiltrationMethod()
            : base(LossMethodTypeEnum.InitialAndFraction)
        {
            // NaN marks that the initial loss has not been drawn yet. The first Compute call
            // copies InitialLoss in, so later changes to InitialLoss have no effect.
            LeftOver = double.NaN;
        }
        #endregion

        public override double Compute(double depth, double increment)
        {
            double ia = InitialLoss;
            // LossFraction is a percentage, so a value of 20 removes 20% of whatever passes the
            // initial loss.
            double p = LossFraction * 0.01;
            if (double.IsNaN(LeftOver))
                LeftOver = ia;

            double loss = 0;
            // Example: with InitialLoss 0.5 and LossFraction 20, a depth of 0.8 loses 0.5 and
            // returns 0.3 × 0.8 = 0.24; the next 0.8 then returns 0.64.
            if (depth >= LeftOver)
            {
                loss = LeftOver;
                LeftOver = 0;
            }
            else
            {
                loss = depth;
                LeftOver -= depth;
            }

            double newIncrementalPrecip = depth - loss;
            newIncrementalPrecip = (1 - p) * newIncrementalPrecip;

            return newIncrementalPrecip;
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            var uns = new List<IUserNotification>();

            //Constant Fraction Loss
            {
                #region "Constant Fraction Loss must be between 0 and 100"

                // The fraction must lie between 0 and 100 inclusive.
                if (LossFraction < 0 || LossFraction > 100)
                    AddNotification(MessageKeys.ValueOutsideBounds, new object[1] { "ConstantLossFraction" });

                #endregion
            }{
                #region "Initial Abstraction cannot be less than zero"

                if (InitialLoss< 0)
                    AddNotification(MessageKeys.PropertyCannotBeLessThanZero, new object[1] { "InitialLoss" });

                #endregion
            }

            return uns.ToArray();
            #region Helper Methods
            // Local function that captures uns, elementID and scenarioID; its message key is the
            // enum name as text.
            void AddNotification(MessageKeys key, object[] parameters)
            {
                NotificationLevel nl = NotificationLevel.Error;
                var un = new CalculationUserNotification(6
                                                                , nl
                                                                , key.ToString()
                                                                , "HydrologyValidationSource"
                                                                , elementID
                                                                , string.Empty                      //String.Empty is used because the element name will be appended due to element engine needs
                                                                , scenarioID
                                                                , parameters);
                uns.Add(un);
            }
            #endregion
        }

        #region "Boilerplate Properties"
        public double InitialLoss { get; set; }
        public double LossFraction { get; set; }
        private double LeftOver { get; set; }
        #endregion
    }
}
