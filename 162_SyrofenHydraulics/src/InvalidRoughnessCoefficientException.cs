namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Thrown for an invalid roughness coefficient. Like the other input errors here, it has no
    /// field for the rejected value. Any detail has to go into the message or the inner exception.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidRoughnessCoefficientException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidRoughnessCoefficientException() : base("Invalid roughness coefficient value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidRoughnessCoefficientException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidRoughnessCoefficientException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
