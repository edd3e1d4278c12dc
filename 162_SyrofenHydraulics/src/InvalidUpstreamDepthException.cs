namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Signals an invalid upstream depth, the counterpart of the downstream depth error. Only the
    /// message and an optional inner exception travel with it; no depth value is stored on the
    /// instance.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidUpstreamDepthException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidUpstreamDepthException() : base("Invalid upstream depth value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidUpstreamDepthException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidUpstreamDepthException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
