/*
 * A serializable exception type with the standard constructors, letting callers raise it with a
 * message, wrap a causing exception, or rebuild it from serialized data.
 */
using System;

namespace Bentley.Map.Mobile.DgnDbPublisher.Core
{
    [Serializable]
    public class PublishIDgnException : Exception
    {

        /// <summary>
        /// Deserialization uses this constructor to rebuild the exception from stored data.
        /// </summary>
        protected PublishIDgnException
            (System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its stack trace survives the wrapping.
        /// </summary>
        public PublishIDgnException(string message, Exception inner) : base(message, inner)
        {
        }

        public PublishIDgnException(string message) : base(message)
        {
        }

        public PublishIDgnException()
        {
        }
    }
}
