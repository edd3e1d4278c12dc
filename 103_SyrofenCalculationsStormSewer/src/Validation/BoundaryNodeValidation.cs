using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The checks of an outfall that the outfall reader makes: a tailwater above the ground, and a
	/// boundary condition type that the gravity engines do not take.
	/// </summary>
	public class BoundaryNodeValidation : ElementValidationBase, IBoundaryValidation
	{
		public BoundaryNodeValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
			: base(scenarioId, userNotifications, manager)
		{
		}

		public void ValidateTailWaterGroundElevation(int outfallId, double tailWater, double groundElevation, bool isValidating)
		{
			if (tailWater > groundElevation)
			{
				CreateUserNotification(NotificationLevel.Warning, outfallId, MessageKeys.STMOutfallTailWaterHigherThanGround.ToString(), isValidating);
			}
		}

		/// <summary>
		/// The key names the boundary condition type (its field member's text key).
		/// </summary>
		public void CreateInvalidBoundaryConditionType(int outfallId, string boundaryConditionTypeKey, bool isValidating)
		{
			CreateUserNotification(NotificationLevel.Error, outfallId, "InvalidBoundaryConditionType", string.Empty, boundaryConditionTypeKey, isValidating);
		}
	}
}
