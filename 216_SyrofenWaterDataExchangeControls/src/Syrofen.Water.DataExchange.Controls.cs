/*
 * Declares an exception type for the controls data exchange code that derives from
 * ApplicationException; all three constructors pass their arguments unchanged to the base class.
 */
using System;

namespace Syrofen.Water.DataExchange.Controls
{
	public class ControlsDataExchangeException : System.ApplicationException
	{
		#region Constructors

		public ControlsDataExchangeException(string message)
            : base(message) { }

        public ControlsDataExchangeException(string message, Exception innerException)
            : base(message, innerException) { }

		/// <summary>
		/// Restores an instance from serialized data.
		/// </summary>
		public ControlsDataExchangeException(System.Runtime.Serialization.SerializationInfo info,
                                             System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

		#endregion Constructors
	}
}
