namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Raised when the number of computation steps is invalid. It is a separate type from the
    /// length error, so step-count failures can be caught without also catching bad reach lengths.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidNumberOfStepsException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidNumberOfStepsException() : base("Invalid length value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidNumberOfStepsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidNumberOfStepsException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
