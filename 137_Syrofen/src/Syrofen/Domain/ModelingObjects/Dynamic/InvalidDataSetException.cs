using System;
using System.Runtime.Serialization;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Raised when a data set given to dynamic modeling is invalid. It derives from
    /// ApplicationException, so handlers for that type also catch it. It adds no fields, so the
    /// base serialization constructor restores its whole state.
    /// </summary>
    public class InvalidDataSetException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the InvalidDataSetException class
        /// </summary>
        /// <param name="message">Exception message.</param>
        public InvalidDataSetException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the InvalidDataSetException class
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception that may have caused this instance.</param>
        public InvalidDataSetException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the InvalidDataSetException class
        /// </summary>
        /// <param name="info">Information about the serialized object.</param>
        /// <param name="context">Contextual information about the source or destination.</param>
        public InvalidDataSetException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }


    }
}
