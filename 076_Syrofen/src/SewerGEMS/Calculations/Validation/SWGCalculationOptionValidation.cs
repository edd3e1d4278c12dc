using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.User;
using System.Collections;
using Syrofen.Support.Units;
using Syrofen.Calculations.StormSewer;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    public class SWGCalculationOptionValidation : Syrofen.Garvivik.Validation.CalculationOptionValidation
    {
        /// <summary>
        /// Validates the calculation options and emits error/warning messages to the userNotificationMan.
        /// </summary>
        /// <param name="scenarioId">Scenario ID.</param>
        /// <param name="calcOptions">The calculation option info.</param>
        /// <param name="userNotificationMan">The user notification manager.</param>
        /// <param name="numericFormatterMap">A mapping from field to numeric formatter</param>
        /// <param name="inCalculation">True if the calcuation is starting</param>
        public SWGCalculationOptionValidation(int scenarioId,
            ICalculationOptions calcOptions,
            IUserNotificationManager userNotificationMan,
            IDictionary numericFormatterMap,
            bool inCalculation)
            : base(scenarioId, calcOptions, userNotificationMan, numericFormatterMap, inCalculation)
        { }

        /// <summary>
        /// Kinematic viscosity matters only for Darcy-Weisbach, so it is checked only when that
        /// method is selected.
        /// </summary>
        protected override void ValidateFrictionLossMethod()
        {
            int pressureFrictionMethod = (int)calcOptions.CalculationOptionsField("PressureFrictionMethod").GetValue(calcOptionsId);
            if (pressureFrictionMethod == (int)PressureFrictionMethodEnum.DarcyWeisbach)
            {
                Syrofen.Support.Support.IField kinematicViscosityField = calcOptions.CalculationOptionsField("DarcyWeisbachType_KinematicViscosity");
                ((IUnitizedField)kinematicViscosityField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.SquareFeetPerSecond;
                double kinematicViscosity = (double)kinematicViscosityField.GetValue(calcOptionsId);
                ValidateKinematicViscosity(kinematicViscosity, base.UserNotifications);
            }
        }

    }
}
