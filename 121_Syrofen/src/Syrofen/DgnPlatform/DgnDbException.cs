using System;


namespace Syrofen.DgnPlatform
{
    /// <summary>
    /// Raised when a DgnDb operation reports a failure status, carrying the library's error text.
    /// </summary>
    public class DgnDbException : Exception
    {
        /// <summary>
        /// Constructs a DgnDbException with the provided message
        /// </summary>
        /// <param name="message">The exception diagnostic message</param>
        public DgnDbException(string message) : base(message) { }
    }
}
