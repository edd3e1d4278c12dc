namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Thrown when the reach length is invalid. Code catching Exception or ApplicationException
    /// also intercepts it, so catch this type first to react to a bad length on its own.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidLengthException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidLengthException() : base("Invalid length value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidLengthException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidLengthException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
