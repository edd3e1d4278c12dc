namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Reports an invalid channel slope. A message passed in replaces the default text entirely
    /// rather than extending it, so include the offending value there if callers need it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidChannelSlopeException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidChannelSlopeException() : base("Invalid channel slope value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidChannelSlopeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidChannelSlopeException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
