/*
 * Two exception types with no logic of their own: a general publisher exception and a
 * custom-attribute subtype deriving from it, so handlers can catch either; every constructor just
 * forwards to Exception.
 */
using System;

namespace Bentley.Map.Mobile.Publisher.Exceptions
{
    public class MapPublisherException : Exception
    {
        public MapPublisherException()
        {
        }

        public MapPublisherException(string message) : base(message)
        {
        }

        /// <summary>
        /// Passing the cause on as InnerException keeps its stack trace for handlers.
        /// </summary>
        public MapPublisherException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class CustomAttributeAssignmentException : MapPublisherException
    {
        public CustomAttributeAssignmentException()
        {
        }

        public CustomAttributeAssignmentException(string message) : base(message)
        {
        }

        public CustomAttributeAssignmentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
