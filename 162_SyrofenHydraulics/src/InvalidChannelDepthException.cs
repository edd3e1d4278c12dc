namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Raised when a calculation gets an unusable channel depth. The parameterless form always uses
    /// the fixed text. When rethrowing, pass an inner exception so the original cause stays
    /// reachable through InnerException.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidChannelDepthException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidChannelDepthException() : base("Invalid channel depth value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidChannelDepthException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidChannelDepthException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
