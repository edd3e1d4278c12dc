/*
 * Exception type derived from ApplicationException, with no message or data of its own.
 */
using System;

namespace Syrofen.LoadBuilder.Support
{
    public class DoNotShowException : ApplicationException
    {
        public DoNotShowException()
            : base()
        {
        }
    }
}
