/*
 * Adapts the shared conduit validation to SewerGEMS by overriding only the infiltration check. It
 * hands that check to a ConduitInfiltrationValidation built from InputData on first use. The other
 * conduit checks come unchanged from ConduitValidation.
 */
using System.Collections;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// This validation class validates a conduit element in a steady state calculation and 
    /// throws ValidationException if any validation fails.
    /// </summary>
    public class SWGConduitValidation : ConduitValidation
    {
        #region private members

        /// <summary>
        /// Infiltration validator created lazily by the InfiltrationValidation property and reused
        /// for later conduits.
        /// </summary>
        private ConduitInfiltrationValidation infilValidate;

        #endregion
        public SWGConduitValidation(
            DomainNetworkElementInput networkinput,
            SupportElementElementInput supportinput,
            ICalculationOptions calcOptions,
            InputData inputData,
            IHydrologyHydraulicsRunner hhRunner,
            Hashtable linkIdParserUISameDirectionTable,
            IUserNotificationManager userNotificationMan,
                IDictionary numericFormatterMap,
            License license)
            : base(networkinput, supportinput, calcOptions, inputData, hhRunner,
            linkIdParserUISameDirectionTable, userNotificationMan, numericFormatterMap, license)
        {
        }


        // Validate the infiltration values of the conduit element.
        protected override void ValidateConduitInfiltration()
        {
            // Findings are added to UserNotifications rather than thrown, since inCalculation is
            // false.
            InfiltrationValidation.Validate(ScenarioId, ID, UserNotifications, NumericFormatterMap, false);
        }

        private ConduitInfiltrationValidation InfiltrationValidation
        {
            get
            {
                if (infilValidate == null)
                    infilValidate = new ConduitInfiltrationValidation(InputData);

                return infilValidate;
            }
        }
    }
}
