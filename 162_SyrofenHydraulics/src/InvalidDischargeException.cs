namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Thrown for an invalid discharge. The single-string constructor leaves InnerException null.
    /// Use the two-argument form when wrapping a lower-level failure, so callers can still inspect
    /// it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidDischargeException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidDischargeException() : base("Invalid discharge value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidDischargeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidDischargeException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
