namespace Syrofen.Hydraulics
{
    using System;
    using Syrofen.Support.Support;
    /// <summary>
    /// Raised when the bottom width is invalid. No shared base class groups these input errors, so
    /// catching this type alone lets width problems be handled apart from depth or slope errors.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidBottomWidthException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidBottomWidthException() : base("Invalid bottom width value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidBottomWidthException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidBottomWidthException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
