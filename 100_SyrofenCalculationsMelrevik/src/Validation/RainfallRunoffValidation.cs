/*
 * Checks rainfall-runoff settings and storm-event parameters, turning out-of-range values into
 * notifications through the base-class helpers. Scenario-wide checks use -1 as the element id,
 * while parameter checks attach to the storm event group id. The range checks report an error for
 * non-positive values and a warning for values that are positive but outside the expected band.
 * Both outcomes share one message key. The two scenario-wide checks are virtual, so derived
 * validators can change them.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using StormCadUserMessages = Syrofen.Support.User.MessageKeys;

namespace Syrofen.Calculations.Melrevik.Validation
{
	public class RainfallRunoffValidation : ElementValidationBase
	{
		public RainfallRunoffValidation(int scenarioId, IModelingElementManager rainfallRunoffElementManager, IList userNotificationList) : base(scenarioId, rainfallRunoffElementManager, userNotificationList)
		{
		}

		public virtual void ValidateClimateAdjustmentMethod(ClimateAdjustmentType currentAdjustmentType, bool isValidating)
        {
            // Choosing FAA is allowed but flagged with a warning.
            if (currentAdjustmentType == ClimateAdjustmentType.FAA)
                CreateUserNotification(NotificationLevel.Warning, -1, StormCadUserMessages.IDFSClimateAdjustmentMethodSetToFAA.ToString(), isValidating);
        }

		public virtual void ValidateGlobalStormEvent(Guid stormEventGuid, bool isValidating)
		{
				// An unset storm event is represented by Guid.Empty and is an error.
				if (stormEventGuid == Guid.Empty)
				    CreateUserNotification(NotificationLevel.Error, -1, StormCadUserMessages.STMGlobalStormEventNotSet.ToString(), isValidating);
		}

		public void ValidateM560(double m560ValueInMM, int stormEventGroupID, bool isValidating)
		{
			// The branches are exclusive. A value of 0 or -3 is an error, 6 or 30 is a warning,
			// and 16 adds nothing.
			if(m560ValueInMM <= 0)
				CreateUserNotification(NotificationLevel.Error, stormEventGroupID, "M560ValidRange", isValidating);
			else if(m560ValueInMM < 8 || m560ValueInMM > 24)
				CreateUserNotification(NotificationLevel.Warning, stormEventGroupID, "M560ValidRange", isValidating);
		}
 
		public void ValidateR(double rValueInUnitlessPercent, int stormEventGroupID, bool isValidating)
		{
			// Same pattern with a band of 0.05 to 5. A value of 0 is an error, 0.02 or 7 is a
			// warning, and 1 passes.
			if(rValueInUnitlessPercent <= 0)
				CreateUserNotification(NotificationLevel.Error, stormEventGroupID, "RValueValidRange", isValidating);
			else if(rValueInUnitlessPercent < 0.05 || rValueInUnitlessPercent > 5)
				CreateUserNotification(NotificationLevel.Warning, stormEventGroupID, "RValueValidRange", isValidating);
		}

	}
}
