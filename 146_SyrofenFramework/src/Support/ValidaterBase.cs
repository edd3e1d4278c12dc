/*
 * Base for validators that check an object and gather user notifications. Subclasses implement
 * Validate and build notifications through the NewUserNotification overloads. They can keep them
 * in the list that InitializeNotifications creates. IsValid starts true, and subclasses can change
 * it. An optional dictionary maps names to numeric formatter keys for notifications with numeric
 * parameters.
 */
#region Non-Project References

using System;
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
#endregion

namespace Syrofen.Framework.Support
{
	public abstract class ValidaterBase : IObjectValidater
	{
		/// <summary>
		/// Chains to the two-argument constructor with no formatter map, so FormatterNamed then
		/// always returns null.
		/// </summary>
		public ValidaterBase(IUserNotificationManager amanagerUserNotification): this(amanagerUserNotification, null) {}
		
		public ValidaterBase(IUserNotificationManager amanagerUserNotification, IDictionary adictionaryNumericFormatterMap)
		{
			UserNotificationManager = amanagerUserNotification;
		    m_dictionaryNumericFormatterMap = adictionaryNumericFormatterMap;
		}

        /// <summary>
        /// Leaves the manager and the formatter map null; the manager can still be assigned through
        /// its property.
        /// </summary>
        public ValidaterBase() 
        {
            
        }


		#region Public Properties

		/// <summary>
		/// Null until InitializeNotifications or the setter assigns it.
		/// </summary>
		public IList UserNotifications
		{
			get{return m_listNewUserNotifications;}
			set{m_listNewUserNotifications = value;}
		}

		public IUserNotificationManager UserNotificationManager
		{
			get{return m_managerUserNotification;}
			set{m_managerUserNotification = value;}
		}

		/// <summary>
		/// Defaults to true until a caller or subclass sets it.
		/// </summary>
		public bool IsValid
		{
			get{return m_boolValid;}
			set{m_boolValid = value;}
		}

		#endregion

		
		#region IObjectValidater Members

		public abstract void Validate();
		
		#endregion

		#region Protected Methods

		/// <summary>
		/// Each overload forwards its arguments unchanged to the matching
		/// CalculationUserNotification constructor.
		/// </summary>
		protected IUserNotification NewUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, string astringSourceKey)
		{
			return new CalculationUserNotification(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey);
		}

		protected IUserNotification NewUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, string astringSourceKey, int aintElementId)
		{
			return new CalculationUserNotification(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId);
		}

		protected IUserNotification NewUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, string astringSourceKey, int aintElementId, string astringHelpId)
		{
			return new CalculationUserNotification(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, astringHelpId);
		}

		protected IUserNotification NewUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId)
		{
			return new CalculationUserNotification(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, astringHelpId, aintScenarioId);
		}

		/// <summary>
		/// The widest overload also passes -1 as the constructor's final argument.
		/// </summary>
		protected IUserNotification NewUserNotification(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, object[] aobjectParameters, Unit[] aunitsWorking, string[] astringNumericFormatterKeys)
		{
			return new CalculationUserNotification(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, astringHelpId, aintScenarioId,aobjectParameters,aunitsWorking,astringNumericFormatterKeys, -1);
		}

		/// <summary>
		/// Returns null when there is no map, and also when the name is absent, in which case it
		/// traces the missing name at debug level. A found value is cast to string, so a non-string
		/// entry throws InvalidCastException.
		/// </summary>
		protected string FormatterNamed(string astringName)
		{
			if (NumericFormatterMap == null)
				return null;

			if (NumericFormatterMap.Contains(astringName))
				return (string)NumericFormatterMap[astringName];

            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "FormatterNamed", astringName + " not found.");
			
			return null;
		}

		/// <summary>
		/// Replaces any earlier list, so notifications gathered before this call are dropped from
		/// UserNotifications.
		/// </summary>
		protected void InitializeNotifications(int aintCapacity)
		{
			UserNotifications = new ArrayList(aintCapacity);
    }

    protected IDictionary NumericFormatterMap
    {
      get { return m_dictionaryNumericFormatterMap; }
      }

    #endregion

		#region Private Members

		private IUserNotificationManager m_managerUserNotification;
		private IList m_listNewUserNotifications;
		/// <summary>
		/// True until something sets it otherwise, so a validator that never reports a problem
		/// stays valid.
		/// </summary>
		private bool m_boolValid = true;
		private IDictionary m_dictionaryNumericFormatterMap;

		#endregion


	}
}
