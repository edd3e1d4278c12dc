/*
 * An ApplicationException subtype that adds nothing but passes its message to the base class.
 */
using System;

namespace Syrofen.Framework.ChangeLog.Support
{
	public class InvalidWhereClauseException : ApplicationException
	{
		public InvalidWhereClauseException(string message) : base(message)
		{
		}

		/// <summary>
		/// Keeps the causing exception as InnerException, so the underlying failure stays visible.
		/// </summary>
		public InvalidWhereClauseException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
