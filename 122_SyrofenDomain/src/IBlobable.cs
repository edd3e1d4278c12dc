namespace Syrofen.Domain {
	/// <summary>
	/// Provides a serializable interface for object persistence to database tables.
	/// </summary>
	public interface IBlobable {
		/// <summary>
		/// GetNumberOfBytes returns the length of this array.
		/// </summary>
		byte[] GetBytes();

		int GetNumberOfBytes();
	}
}
