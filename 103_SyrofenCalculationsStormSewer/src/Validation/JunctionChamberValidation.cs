using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Validation
{
	/// <summary>
	/// The elevation checks of a gravity structure (manhole, catch basin, headwall, junction
	/// chamber) that the engine loader's node readers make: a structure invert above its rim, and
	/// the top of a connected pipe above the rim.
	/// </summary>
	public class JunctionChamberValidation : ElementValidationBase, IGravityStructureValidation
	{
		private bool m_hasInvertHigherThanRimMessage;

		public JunctionChamberValidation(int scenarioId, IList userNotifications, IModelingElementManager manager)
			: base(scenarioId, userNotifications, manager)
		{
		}

		public void ValidateElevations(int id, double invertElevation, double rimElevation, bool isValidating)
		{
			if (invertElevation > rimElevation)
			{
				m_hasInvertHigherThanRimMessage = true;
				CreateUserNotification(NotificationLevel.Error, id, MessageKeys.SwmmInvalidRimGroundInvert.ToString(), isValidating);
			}
		}

		public void ValidateElevations(int id, double invertElevation, double invertPlusHeight, double rimElevation, string conduitLabel, string pipeLocation, bool isValidating)
		{
			ValidateElevations(id, invertElevation, rimElevation, isValidating);
			if (invertPlusHeight > rimElevation)
			{
				CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.SWRCInvertPlusHeightHigherNodeRim.ToString(), string.Empty,
					new object[] { conduitLabel, pipeLocation }, isValidating);
			}
		}

		public bool HasInvertHigherThanRimMessage
		{
			get { return m_hasInvertHigherThanRimMessage; }
		}
	}
}
