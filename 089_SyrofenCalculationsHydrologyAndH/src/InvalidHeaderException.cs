using System;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	/// <summary>
	/// Header does not match sections defined in the schema or is invalid.
	/// </summary>
	public class InvalidHeaderException : ApplicationException
	{
		/// <summary>
		/// Raised by the header reader when the file does not start with the expected signature.
		/// </summary>
		public InvalidHeaderException (string message) : base(message)
		{            
		}
	}
}
