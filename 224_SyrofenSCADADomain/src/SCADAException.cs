using System;

namespace Syrofen.SCADA.Domain
{
    /// <summary>
    /// This exception is intended for reading errors
    /// reported by the sub-components of the SCADA solution
    /// and for end-to-end reporting for failed updates.
    /// </summary>
    public class SCADAException : Exception
    {
        public SCADAException(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}
