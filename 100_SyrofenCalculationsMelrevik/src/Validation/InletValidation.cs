/*
 * Adds inlet warnings and throat-angle checks to the shared notification list, and the severity of
 * a bad throat angle depends on where the inlet sits.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.Melrevik.Validation
{

	public class InletValidation : ElementValidationBase
	{
		public InletValidation(int scenarioId, ISupportElementManager inletElementManager, IList userNotificationList)
			: base(scenarioId, inletElementManager, userNotificationList)
		{
		}

		/// <summary>
		/// Adds the warning on every call without testing any length. The inlet's label is looked
		/// up through the element manager and passed as the format value. The helper skips the
		/// isValidating throw path and, being a warning, never aborts.
		/// </summary>
		public void ValidateInletDesignLengthPositive(int inletId)
		{
			IModelingElementManager modelingElementManager = SupportElementManager;
			string inletLabel = modelingElementManager.Element(inletId).Label;
			IUserNotification userNotification = new CalculationUserNotification(0, NotificationLevel.Warning,
				MessageKeys.STMInletDesignLengthNotPositive.ToString(), "HydraulicResults", inletId, string.Empty,
				ScenarioId, inletLabel);
			UserNotificationList.Add(userNotification);
		}

		public void ValidateCurbInletThroatAngle(int inletId, InletLoc inletLocation, double throatAngle, bool isValidating)
		{
			// The valid range is 0 to 90 inclusive. Example: 95 on an OffPavement inlet is fatal,
			// while the same angle at any other location is only a warning.
			if (throatAngle < 0 || throatAngle > 90)
			{
				if (inletLocation == InletLoc.OffPavement)
				{
					CreateUserNotification(NotificationLevel.FatalError, inletId, MessageKeys.ThroatAngleMustBeValid.ToString(), isValidating);
				}
				else
				{
					CreateUserNotification(NotificationLevel.Warning, inletId, MessageKeys.ThroatAngleMustBeValid.ToString(), isValidating);
				}
			}
		}
	}
}
