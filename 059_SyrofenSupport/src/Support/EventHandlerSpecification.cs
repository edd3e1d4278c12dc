/*
 * Attaches a delegate to, or detaches it from, a named event on a source object by reflection; all
 * three values are fixed at construction, and each call looks the event up afresh on the source's
 * runtime type.
 */
using System;
using System.Reflection;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Summary description for EventNotificationSpecification.
	/// </summary>
	public class EventHandlerSpecification
	{
        #region Private Member Variables

        object m_objectSource;
        string m_stringEvent;
        Delegate m_delegate;

        #endregion
        
        #region Public Constructors
        
        public EventHandlerSpecification(object aobjectSource, string astringEvent, 
                                                                    Delegate adelegate )
		{
			m_objectSource = aobjectSource;
			m_stringEvent = astringEvent;
			m_delegate = adelegate;
		}

        #endregion

        #region Public Methods

        public void Register() 
        {
			SourceEventInfo().AddEventHandler(m_objectSource, m_delegate);
        }

		public void Unregister()
		{
			SourceEventInfo().RemoveEventHandler(m_objectSource, m_delegate);
		}

        #endregion
        
        #region Private Methods

        EventInfo SourceEventInfo()
        {
			// GetEvent finds only public events and returns null when none has this name, so
			// Register or Unregister then throws NullReferenceException.
			return m_objectSource.GetType().GetEvent(m_stringEvent);
        }
        
        #endregion
	}
}
