/*
 * Declares lookups that turn pressure-run flags into user notifications. One returns a single
 * flag's notification for an element, scenario and step; the others return untyped lists for a run
 * or a time step.
 */
namespace Syrofen.Calculations.Pressure.Domain {
	using System.Collections;
	using Syrofen.Support.User;

	#region IPressureNotificationConverter

	public interface IPressureNotificationConverter {

		IUserNotification GetNotificationData(int flagID, int elementType, int elementID, int scenarioID, int timeStep);
		ArrayList GetRunNotifications(int scenarioID);
		ArrayList GetNotificationsForTimeStep(int timeStep, int timeStepInSeconds, int scenarioID);
		ArrayList GetStatusNotificationsForTimeStep(int timeStep, int timeStepInSeconds, int scenarioID);
	}

	#endregion
}
