using System;

/// <summary>
/// This exception is thrown by an importer when they don't want to continue.
/// </summary>
internal class HaltDataExchangeException : ApplicationException {
	#region Constructors
	/// <summary>
	/// Thrown to stop an exchange outright.
	/// </summary>
	public HaltDataExchangeException() : base(){}
	#endregion
}
