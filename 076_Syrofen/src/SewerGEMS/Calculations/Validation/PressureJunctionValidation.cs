/*
 * Validates the inflow list and sanitary loads of one pressure junction, chosen by id through
 * Validate, and forwards any notifications to the notification manager. Validate resets the cached
 * element and stores the id before the two checks, because the PressureJunctionElement property
 * loads the element by that id only when its cache is empty. The element manager and both helper
 * validators are created on first use and reused across calls. Each check writes into the shared
 * UserNotifications list.
 */
using System.Collections;
using Syrofen.Ixsalio.ModelingObjects;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.Dynamic.InputCreator;
namespace Syrofen.SewerGEMS.Calculations.Validation
{
	public class PressureJunctionValidation : HydraulicValidationBase
	{
		private PressureJunctionElementManager pjMan;
		private SanitaryLoadValidation sanitaryLoadValidate;
		private InflowValidation inflowValidate;
		private int id;
		private PressureJunctionElement pjEle;

		#region Constructor
		public PressureJunctionValidation(DomainNetworkElementInput networkinput,
                                          SupportElementElementInput supportinput,
                                          InputData inputData,
                                          IUserNotificationManager userNotificationMan,
                                          IDictionary numericFormatterMap,
                                          License license )
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
		{
            InitializeNotifications(8);
		}

		private PressureJunctionElement PressureJunctionElement
		{
			get
			{
				if (pjEle == null)
					pjEle = (PressureJunctionElement)PressureJunctionElementManager.Element(id);

				return pjEle;
			}
		}

		#endregion

		#region Validate
        public void Validate( int id )
        {
            // Without this reset, the element cached for the previous id would be validated again.
            pjEle = null;
			this.id = id;
            UserNotifications.Clear();

            ValidateInflow();
            ValidateSanitaryFlow();

            if (UserNotifications.Count > 0)
            {
                UserNotificationManager.AddRange(UserNotifications);
                UserNotifications.Clear();
            }
        }

        private void ValidateInflow()
        {
            ICollectionFieldListManager inflowMan = PressureJunctionElement.InflowList;
            // The inflow field is taken from the manager of the element itself, cast to the
            // pressure junction manager type.
            IInflowListCollectionField inflowField = (IInflowListCollectionField)((PressureJunctionElementManager)PressureJunctionElement.Manager).InflowListField;

            // Inflow validation is skipped for an empty list, whereas the sanitary loads are
            // always passed to their validator.
            if (inflowMan.Count > 0)
               InflowValidation.Validate(scenarioId, inflowField, inflowMan, DomainElementType.PressureJunctionElementManager, id, InputData, UserNotifications, NumericFormatterMap, false);
        }

        private void ValidateSanitaryFlow()
        {
            ICollectionFieldListManager sanitaryFlowMan = PressureJunctionElement.SanitaryLoads;
            // The sanitary field comes from the cached manager property, not from the element's
            // own manager.
            ISanitaryLoadsCollectionField sanitaryFlowField = (ISanitaryLoadsCollectionField)PressureJunctionElementManager.SanitaryLoadsField;
            this.SanitaryLoadValidation.Validate(ScenarioId, sanitaryFlowField, sanitaryFlowMan, id, UserNotifications, NumericFormatterMap, false);
        }

		private InflowValidation InflowValidation
		{
			get
			{
				if (inflowValidate == null)
				{
					// The field is typed as InflowValidation but holds the SWGInflowValidation
					// subtype.
					inflowValidate = new SWGInflowValidation(NetworkInput);
				}
				return inflowValidate;
			}
		}

		private SanitaryLoadValidation SanitaryLoadValidation
		{
			get
			{
				if (sanitaryLoadValidate == null)
				{
					// A Ixsalio network input is required, since the cast throws for any other
					// input type.
					sanitaryLoadValidate = new SanitaryLoadValidation((IxsalioDomainNetworkElementInput)NetworkInput);
				}
				return sanitaryLoadValidate;
			}
		}

		#endregion

		private PressureJunctionElementManager PressureJunctionElementManager
		{
			get
			{
				if (pjMan == null)
                    pjMan = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressureJunctionElementManager;

				return pjMan;
			}
		}
	}
}
