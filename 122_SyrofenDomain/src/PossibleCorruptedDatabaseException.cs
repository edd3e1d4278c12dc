using System;
using Syrofen.Support.Support;
using System.Runtime.InteropServices;

namespace Syrofen.Domain
{
	/// <summary>
	/// Represents an exception that has occured while trying to open the database.
	/// We assume a corrupt database file.
	/// </summary>
	public class PossibleCorruptedDatabaseException : ApplicationException
	{
		private string corruptedFileName;

		/// <summary>
		/// Keeps the file name separately from the message so callers can offer to act on that
		/// file.
		/// </summary>
		public PossibleCorruptedDatabaseException(string message, string corruptedFileName) : base(message)
		{
			this.corruptedFileName = corruptedFileName;
		}

		public string CorruptedFileName
        {
			get {return corruptedFileName;}
		}
	}
	
	/// <summary>
	/// Derives from COMException so it can be caught by existing COM error handlers; it carries no
	/// message or error code.
	/// </summary>
	public class CancelledDatabaseOpenException : COMException
	{
		public CancelledDatabaseOpenException() : base()
        {
        }
	}
}
