/*
 * Applies an initial loss followed by a constant-rate loss to successive rainfall depths. The
 * unfilled initial loss persists across Compute calls in a private LeftOver, so each instance must
 * follow one event in order, while the rate loss is applied fresh each step from the increment.
 * Validate checks that both inputs are non-negative.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration
{
    public class InitialAndRateInfiltrationMethod : InfiltrationMethodBase,IInitialAndRateInfiltrationMethod
    {
        #region "Constructor"
        public InitialAndRateInfiltrationMethod()
            : base(LossMethodTypeEnum.InitialAndRate)
        {
            // NaN means the initial loss has not been loaded yet. The first Compute call copies
            // InitialLoss, so later edits to it do not apply.
            LeftOver = double.NaN;
        }
        #endregion

        public override double Compute(double depth, double increment)
        {
            double ia = InitialLoss;
            double lr = LossRate;
            if (double.IsNaN(LeftOver))
                LeftOver = ia;

            double loss = 0;
            // A depth that meets the remaining initial loss consumes all of it; a smaller depth is
            // fully absorbed and shrinks what remains.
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
            // Example: with InitialLoss 0.3, LossRate 0.5, increment 0.25 and depth 0.5, 0.2
            // remains after the initial loss, then 0.125 is removed, leaving 0.075.
            double lossDepth = lr * increment;
            newIncrementalPrecip -= lossDepth;
            // The result is clamped at zero, and rate capacity left unused in a light step is not
            // carried over to the next one.
            if (newIncrementalPrecip < 0)
                newIncrementalPrecip = 0;
            return newIncrementalPrecip;
        }

        public override IUserNotification[] Validate(int elementID, int scenarioID)
        {
            var uns = new List<IUserNotification>();

            //Constant Rate Loss
            {
                #region "Constant Rate Loss cannot be less than zero"

                if (LossRate < 0)
                    AddNotification(MessageKeys.PropertyCannotBeLessThanZero, new object[1] { "ConstantLossRate" });

                #endregion
            }{
                #region "Initial Abstraction cannot be less than zero"

                if (InitialLoss< 0)
                    AddNotification(MessageKeys.PropertyCannotBeLessThanZero, new object[1] { "InitialLoss" });

                #endregion
            }

            return uns.ToArray();
            #region Helper Methods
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
        public double LossRate { get; set; }
        private double LeftOver { get; set; }
        #endregion
    }
}
