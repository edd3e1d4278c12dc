/*
 * Adapts the shared catchbasin validation to SewerGEMS by overriding its hooks. Catalog inlet
 * types are checked by the no-catalog rule. Sanitary loads are handed to a SanitaryLoadValidation
 * only when the catchbasin has at least one. Inflow checks use SWGInflowValidation. The fields and
 * helper objects are created on first use and cached on the instance, so one validator can be
 * reused across catchbasins.
 */
using Syrofen.Domain;
using Syrofen.Garvivik.Validation;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using System.Collections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.SewerGEMS.Calculations.Validation
{
    /// <summary>
    /// This validation class validates a catchbasin element in a steady state calculation and
    /// throws ValidationException if any validation fails.
    /// </summary>
    public class SWGCatchbasinValidation : CatchbasinValidation
    {
        /// <summary>
        /// Cached field and validator backing the lazy properties below; each is filled on first
        /// access.
        /// </summary>
        private IField sanitaryFlowField;
        private SanitaryLoadValidation sanitaryLoadValidate;
        private IField sanitaryLoadCountField;

        public SWGCatchbasinValidation(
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
        /// Shall not specify catalog for sewergem.
        /// </summary>
        protected override void ValidateCatalogInletType()
        {
            // The finding is collected rather than thrown, because false is passed as
            // inCalculation.
            ValidateNoCatalogInletsSupported(scenarioId, ID, InputData, UserNotifications, NumericFormatterMap, false);
        }

        protected override void ValidateSanitaryFlow()
        {
            // The load count is checked first, so a catchbasin with no sanitary loads skips
            // fetching and validating the load list.
            if ((int)SanitaryLoadCountField.GetValue(ID) > 0)
            {
                // The same SanitaryLoads field is used twice: once as this node's list of load
                // rows, and once typed as the collection field that resolves hydrograph fields by
                // node and type.
                ICollectionFieldListManager sanitaryFlowMan = (ICollectionFieldListManager)CatchbasinSanitaryFlowField.GetValue(ID);
                ISanitaryLoadsCollectionField sanitaryLoaddsField = (ISanitaryLoadsCollectionField)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField("SanitaryLoads", "SanitaryLoading");
                SanitaryLoadValidation.Validate(ScenarioId, sanitaryLoaddsField, sanitaryFlowMan, ID, UserNotifications, NumericFormatterMap, false);
            }
        }

        /// <summary>
        /// Built from the network input on first use, which requires the input to be the Ixsalio
        /// network type.
        /// </summary>
        private SanitaryLoadValidation SanitaryLoadValidation
        {
            get
            {
                if (sanitaryLoadValidate == null)
                    sanitaryLoadValidate = new SanitaryLoadValidation((IxsalioDomainNetworkElementInput)NetworkInput);

                return sanitaryLoadValidate;
            }
        }

        private IField CatchbasinSanitaryFlowField
        {
            get
            {
                if (sanitaryFlowField == null)
                {
                    CatchBasinElementManager manager = NetworkInput.DomainDataSet.CatchBasinElementManager;
                    sanitaryFlowField = manager.DomainElementField("SanitaryLoads", "SanitaryLoading");
                }
                return sanitaryFlowField;
            }
        }

        private IField SanitaryLoadCountField
        {
            get
            {
                if (sanitaryLoadCountField == null)
                    sanitaryLoadCountField = NetworkInput.DomainDataSet.CatchBasinElementManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading");
                return sanitaryLoadCountField;
            }
        }

        /// <summary>
        /// Replaces the base inflow validator with the SewerGEMS one, created once and then stored
        /// in the inherited inflowValidate field.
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
