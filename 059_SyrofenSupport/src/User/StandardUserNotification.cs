/*
 * Notifications with no time step. Each shorter constructor adds defaults (-1 ids, "" help id,
 * empty arrays) and forwards, ending in the UserNotificationBase constructor. The overload that
 * takes parameter values builds unit and formatter arrays of matching length, then sets Unit.None
 * and null in each slot. TimeStepIndex is -1 for every instance.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Support.User
{
	public class StandardUserNotification : UserNotificationBase
	{
		public StandardUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
			string astringSourceKey) : this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, -1) {}

		public StandardUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
			string astringSourceKey, int aintElementId) : this(aintElementType, anotificationlevel, 
			astringMessageKey, astringSourceKey, aintElementId, "") {}

		public StandardUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId) : 
			this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, astringHelpId, -1) {}

		public StandardUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId) : 
			this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, 
			astringHelpId, aintScenarioId, new object[0], new Unit[0], new string[0]) {}

        /// <summary>
        /// aobjectParameters must be non-null, since its Length sizes the unit and formatter arrays
        /// passed down the chain.
        /// </summary>
        public StandardUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
            string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, object[] aobjectParameters) :
            this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId,
            astringHelpId, aintScenarioId, aobjectParameters, new Unit[aobjectParameters.Length], new string[aobjectParameters.Length])
        {
            // Runs after the base constructor has stored the new arrays, so writes through
            // WorkingUnits and NumericFormatterKeys fill those same arrays.
            for (int n = 0; n < aobjectParameters.Length; n++)
            {
                WorkingUnits[n] = Unit.None;
                NumericFormatterKeys[n] = null;
            }
        }

        public StandardUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
            string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, object[] aobjectParameters, 
            Unit[] aunitsWorking, string[] astringNumericFormatters) : 
            base(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, 
            astringHelpId, aintScenarioId, aobjectParameters, aunitsWorking, astringNumericFormatters) {}

	    /// <summary>
	    /// Fixed at -1, the same value CalculationUserNotification uses when no time step is given.
	    /// </summary>
	    public override int TimeStepIndex
	    {
	        get { return -1; }
	    }
	}
}
