namespace Syrofen.Domain.DaoInterop {
	/// <summary>
	/// Defines possible JET engine error codes.
	/// </summary>
	public enum JetErrorCode {
		/// <summary>
		/// The members must match the numbers the engine raises, so callers can compare them
		/// against a caught error.
		/// </summary>
		Overflow = 6,
		NoCurrentRecord = 3021,
		UniqueValueViolated = 3022,
		TooManyIndicesOnTable = 3626
	}
} // namespace Syrofen.Domain.DaoInterop
