/*
 * Holds one event record: a message, a time stamp, an event type and an associated exception, all
 * fixed by the constructor and exposed through read-only properties.
 */
using System;

namespace Syrofen.SCADA.Domain
{
    public class EventDetails
    {
        private string m_message;
        private DateTime m_timeStamp;
        private EventDetailsType m_eventType;
        private Exception m_exception;

        /// <summary>
        /// No argument is checked or changed; each value, including a null message or exception, is
        /// stored exactly as given.
        /// </summary>
        public EventDetails(string message, DateTime timeStamp, EventDetailsType eventType, Exception exception)
        {
            m_message = message;
            m_timeStamp = timeStamp;
            m_eventType = eventType;
            m_exception = exception;
        }

        public string Message
        {
            get
            {
                return m_message;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return m_timeStamp;
            }
        }

        public EventDetailsType EventType
        {
            get
            {
                return m_eventType;
            }
        }

        public Exception Exception
        {
            get
            {
                return m_exception;
            }
        }
    }
}
