namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Raised when the downstream depth is invalid. It is kept distinct from the upstream depth
    /// error, so a handler can tell which end of the reach failed from the exception type alone.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidDownstreamDepthException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidDownstreamDepthException() : base("Invalid downstream depth value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidDownstreamDepthException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidDownstreamDepthException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
