/*
 * Calculation notifications that also carry a time step index. Each shorter constructor fills in
 * defaults and forwards to a longer one. The defaults are -1 for element id, scenario id and time
 * step, "" for help id, and empty arrays for parameters, units and formatters. The chain ends in
 * UserNotificationBase, which stores everything except the time step. The params overload builds
 * the unit and formatter arrays sized to the parameter count and fills them once the chain has
 * returned.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Support.User
{
	public class CalculationUserNotification : UserNotificationBase
	{
		public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
			string astringSourceKey) : this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, -1) {}

		public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
			string astringSourceKey, int aintElementId) : this(aintElementType, anotificationlevel, 
			astringMessageKey, astringSourceKey, aintElementId, "") {}

		public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId) : 
			this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, astringHelpId, -1) {}

		public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId) : 
			this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, 
			astringHelpId, aintScenarioId, new object[0], new Unit[0], new string[0], -1) {}

        /// <summary>
        /// aobjectParameters must not be null, because its Length sizes the two arrays before any
        /// constructor body runs. With no extra arguments it is an empty array and the loop does
        /// nothing.
        /// </summary>
        public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
            string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, params object[] aobjectParameters)
            : this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId,
            astringHelpId, aintScenarioId, aobjectParameters, new Unit[aobjectParameters.Length], new string[aobjectParameters.Length], -1)
        {
            // This body runs after the base constructor, so WorkingUnits and NumericFormatterKeys
            // are the arrays just created in the chain call. Every slot gets Unit.None and a null
            // formatter key; for example, 3 parameters give 3 Unit.None entries.
            for (int n = 0; n < aobjectParameters.Length; n++)
            {
                WorkingUnits[n] = Unit.None;
                NumericFormatterKeys[n] = null;
            }
        }

        /// <summary>
        /// Values with their working units and formatter keys, at no time step: the form the
        /// validators (076, 086, 087, 090, 103 and others) call; without it the params overload
        /// above took the three arrays as three values.
        /// </summary>
        public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
            string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, object[] aobjectParameters,
            Unit[] aunitsWorking, string[] astringNumericFormatters) :
            this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId,
            astringHelpId, aintScenarioId, aobjectParameters, aunitsWorking, astringNumericFormatters, -1) {}

        /// <summary>
        /// The only constructor that takes a time step. Every other overload reaches it with -1.
        /// </summary>
        public CalculationUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
            string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, object[] aobjectParameters, 
            Unit[] aunitsWorking, string[] astringNumericFormatters, int aintTimeStepIndex) : 
            base(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, 
            astringHelpId, aintScenarioId, aobjectParameters, aunitsWorking, astringNumericFormatters)
        {
            m_intTimeStepIndex = aintTimeStepIndex;
        }

        /// <summary>
        /// Returns the index given at construction, or -1 from any overload that does not take one.
        /// </summary>
        public override int TimeStepIndex
	    {
	        get { return m_intTimeStepIndex; }
	    }

        #region Private Members
            private int m_intTimeStepIndex = -1;
        #endregion
	}
}
