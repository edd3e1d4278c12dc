/*
 * Abstract base holding every field of a user notification. Constructor overloads chain down to
 * one constructor that assigns all fields. The two derived notification classes forward to it and
 * supply TimeStepIndex. MessageId is derived from MessageKey by matching it against the
 * MessageKeys enum names.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Support.User
{
	public abstract class UserNotificationBase : ICalculationUserNotification
	{
		public UserNotificationBase(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
            string astringSourceKey) 
            : this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, -1) {}

		public UserNotificationBase(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey,
			string astringSourceKey, int aintElementId) 
            : this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, string.Empty) {}

		public UserNotificationBase(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId) 
            : this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, 
			aintElementId, astringHelpId, -1) {}

		public UserNotificationBase(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId) : 
			this(aintElementType, anotificationlevel, astringMessageKey, astringSourceKey, aintElementId, 
			astringHelpId, aintScenarioId, new object[0], new Unit[0], new string[0]) {}

		/// <summary>
		/// The only constructor that assigns fields; the others reach it with defaults. The three
		/// arrays are stored as passed, so the caller and this object share them.
		/// </summary>
		public UserNotificationBase(int aintElementType, NotificationLevel anotificationlevel, string astringMessageKey, 
			string astringSourceKey, int aintElementId, string astringHelpId, int aintScenarioId, object[] aobjectParameters, 
			Unit[] aunitsWorking, string[] astringNumericFormatters)
		{
			m_intElementType = aintElementType;
			m_notificationlevel = anotificationlevel;
			m_stringMessageKey = astringMessageKey;
			m_stringSourceKey = astringSourceKey;
			m_intElementId = aintElementId;
			m_stringHelpId = astringHelpId;
			m_intScenarioId = aintScenarioId;
			m_objectParameters = aobjectParameters;
			m_unitsWorking = aunitsWorking;
			m_stringNumericFormatterKeys = astringNumericFormatters;
		}
		
		/// <summary>
		/// Shows only the key, not the message text or its parameters.
		/// </summary>
		public override string ToString()
		{
			return MessageKey;
		}

		public int MessageId
		{
			get { return GetMessageId(); }
		}
	
		#region Public Properties
		public int ElementId
		{
			get
			{
				return m_intElementId;
			}

			set
			{
				m_intElementId = value;
			}
		}
		
		/// <summary>
		/// No constructor sets Label, so it stays null until assigned.
		/// </summary>
		public string Label
		{
			get
			{
				return m_stringLabel;
			}
            set
            {
                m_stringLabel = value;
            }
		}
		
		public int ElementType
		{
			get
			{
				return m_intElementType;
			}

			set
			{
				m_intElementType = value;
			}
		}
		
		public string HelpId
		{
			get
			{
				return m_stringHelpId;
			}

			set
			{
				m_stringHelpId = value;
			}
		}
		
		public NotificationLevel Level
		{
			get
			{
				return m_notificationlevel;
			}

			set
			{
				m_notificationlevel = value;
			}
		}
		
		public string MessageKey
		{
			get
			{
				return m_stringMessageKey;
			}

			set
			{
				m_stringMessageKey = value;
			}
		}
		
		public object[] Parameters
		{
			get
			{
				return m_objectParameters;
			}

			set
			{
				m_objectParameters = value;
			}
		}
		
		public int ScenarioId
		{
			get
			{
				return m_intScenarioId;
			}
	
			set
			{
				m_intScenarioId = value;
			}
		}

		public string SourceKey
		{
			get
			{
				return m_stringSourceKey;
			}

			set
			{
				m_stringSourceKey = value;
			}
		}

        public Unit[] WorkingUnits
        {
            get
            {
                return m_unitsWorking;
            }
            set
            {
                m_unitsWorking = value;
            }
        }

        public string[] NumericFormatterKeys
        {
            get
            {
                return m_stringNumericFormatterKeys;
            }
            set
            {
                m_stringNumericFormatterKeys = value;
            }
        }

		/// <summary>
		/// Defaults to true.
		/// </summary>
		public bool HasSubUserNotifications
		{
			get
			{
				return m_boolHasSubUserNoficiations;
			}
			set
			{
				m_boolHasSubUserNoficiations = value;
			}
		}


		public bool ExcludeFromDuplicateProcessing
		{
			get
			{
				return m_boolExcludeFromDuplicateProcessing;
			}
			set
			{
				m_boolExcludeFromDuplicateProcessing = value;
			}
		}

	    /// <summary>
	    /// Each derived class decides this: StandardUserNotification always returns -1, and
	    /// CalculationUserNotification returns what it was given.
	    /// </summary>
	    public abstract int TimeStepIndex { get; }

	    #endregion

		#region Protected Methods
		/// <summary>
		/// Enum.IsDefined with a string matches exact member names only. A key that differs by
		/// case, or a numeric string such as "5", returns -1. A null MessageKey would throw from
		/// IsDefined. An empty key returns -1.
		/// </summary>
		protected virtual int GetMessageId()
		{
			if(Enum.IsDefined(typeof(MessageKeys), MessageKey))
			{
				return (int)Enum.Parse(typeof(MessageKeys), MessageKey, true);
			}
			return -1;
		}
		#endregion
		
		#region Private Members
		/// <summary>
		/// Field defaults: -1 for ids and types, "" for strings, empty arrays. These apply to any
		/// field the constructor does not overwrite.
		/// </summary>
		private int m_intElementId = -1;
		private int m_intElementType = -1;
		private string m_stringHelpId = "";
		private NotificationLevel m_notificationlevel;
		private string m_stringMessageKey = "";
		private object[] m_objectParameters = new object[0];
		private int m_intScenarioId = -1;
		private string m_stringSourceKey = "";
        private string m_stringLabel;

        private Unit[] m_unitsWorking = new Unit[0];
        private string[] m_stringNumericFormatterKeys = new string[0];

		private bool m_boolHasSubUserNoficiations = true;

		private bool m_boolExcludeFromDuplicateProcessing = false;
		#endregion
	}
}
