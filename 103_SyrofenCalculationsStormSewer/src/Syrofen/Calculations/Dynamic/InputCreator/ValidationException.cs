using System;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    #region ValidationException

    /// <summary>
    /// An exception that should be thrown from a validation routine when a specific
    /// error conditions is encountered.
    /// </summary>
    public class ValidationException : ApplicationException
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ae">Inner exception causing this exception.</param>
        public ValidationException(Exception ae) : base(ae.Message, ae)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="astring">Message to eventually show in a message box.</param>
        public ValidationException(string astring) : base(astring)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ValidationException() : base()
        {
        }
        #endregion
    }
    #endregion
}
