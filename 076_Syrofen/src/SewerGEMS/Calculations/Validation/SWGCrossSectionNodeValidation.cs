/*
 * Adapts the shared cross-section node validation to SewerGEMS by replacing only its inflow
 * validator. A SWGInflowValidation is used in place of the base one, and everything else comes
 * unchanged from CrossSectionNodeValidation.
 */
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// This validation class validates a cross section node element in a steady state calculation and 
    /// throws ValidationException if any validation fails.
    /// </summary>
    public class SWGCrossSectionNodeValidation : CrossSectionNodeValidation
    {
        public SWGCrossSectionNodeValidation(
            DomainNetworkElementInput networkinput,
            SupportElementElementInput supportinput,
            InputData inputData,
            IUserNotificationManager userNotificationMan,
            IDictionary numericFormatterMap,
            License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
        }

        /// <summary>
        /// Created from the network input on first access and stored in the inherited
        /// inflowValidate field, so later calls reuse the same instance.
        /// </summary>
        protected override InflowValidation InflowValidation
        {
            get
            {
                if (inflowValidate == null)
                    inflowValidate = new SWGInflowValidation(NetworkInput);

                return inflowValidate;
            }
        }
    }
}
