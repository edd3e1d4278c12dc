using System;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	/// <summary>
	/// Exception object that maps to an error code returned by Bentley
	/// Microstation SDK.
	/// </summary>
	/// <remarks>
	/// Refer to the Bentley Microstation SDK documentation for information about
	/// returned error codes.
	/// </remarks>
	public class UstnException : System.ApplicationException
	{
		#region Class Data

		private int m_errorCode;

		#endregion

		#region Constructors

		/// <summary>
		/// Keeps the SDK error code so callers can report or branch on it; the message text is left
		/// as the base class default.
		/// </summary>
		public UstnException( int errorCode )
		{
			m_errorCode = errorCode;
		}

		#endregion

		#region Properties

		public int UstnErrorCode
		{
			get { return m_errorCode; }
		}

		#endregion
	}
}
