using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics
{
    /// <summary>
    /// Signals an invalid normal depth. It derives straight from ApplicationException, so a handler
    /// for that type catches this error along with every other input error in this set, not only
    /// this one.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InvalidNormalDepthException : ApplicationException
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvalidNormalDepthException() : base("Invalid normal depth value.")
        {
        }

        /// <summary>
        /// Constructor using specific message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidNormalDepthException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor using specific message and inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public InvalidNormalDepthException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
