/*
 * Pairs an exception with a timestamp and reads its message and stack trace from the exception on
 * each access rather than copying them.
 */
using System;

namespace Syrofen.Reporting
{
    public class ErrorDetails
    {
        /// <summary>
        /// The exception must be non-null, since Message and StackTrace dereference it without a
        /// check.
        /// </summary>
        public ErrorDetails(Exception exception, DateTime dateTime)
        {
            m_exception = exception;
            m_timeStamp = dateTime;
        }

        public string Message
        {
            get { return m_exception.Message; }
        }

        public bool HasStackTrace
        {
            get { return !string.IsNullOrEmpty(StackTrace); }
        }

        public string StackTrace
        {
            get { return m_exception.StackTrace; }
        }

        public DateTime TimeStamp
        {
            get { return m_timeStamp; }
        }

        private DateTime m_timeStamp;
        private Exception m_exception;
    }
}
