/*
 * Checks outfall inputs and records warnings or errors for the outfall element through the shared
 * base-class notification helpers. One check compares tailwater with ground elevation, and the
 * other reports an unsupported boundary condition type.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.User;
using StormCadUserMessages = Syrofen.Support.User.MessageKeys;
using StormCadTextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.Calculations.Melrevik.Validation
{
	public class OutfallValidation : ElementValidationBase
	{
		public OutfallValidation(int scenarioId, IDomainElementManager outfallElementManager, IList userNotificationList) : base(scenarioId, outfallElementManager, userNotificationList)
		{
		}

		public void ValidateTailWaterGroundElevation(int outfallId, double tailWater, double groundElevation, bool isValidating)
		{
			// Strictly greater only; a tailwater equal to the ground elevation passes.
			if(tailWater > groundElevation)
				CreateUserNotification(NotificationLevel.Warning, outfallId, StormCadUserMessages.STMOutfallTailWaterHigherThanGround.ToString(), isValidating);
		}

        /// <summary>
        /// Always records an error, passing the localized text for the given key as the message
        /// argument so the user sees which boundary type was rejected.
        /// </summary>
        public void CreateInvalidBoundaryConditionType(int outfallId, string boundaryConditionTypeKey, bool isValidating)
        {
            CreateUserNotification(NotificationLevel.Error, outfallId,
                "BoundaryTypeNotSupported", "",
                StormCadTextManager.Current[boundaryConditionTypeKey], isValidating);
        }
	}
}
