namespace Syrofen.Domain.LibraryObjects
{
	/// <summary>
	/// Class containing all types for Unit Sanitary Loads(used in meter element and unit sanitary load library/element dialog.
	/// </summary>
	public enum UnitSanitaryLoadType
	{
		/// <summary>
		/// The implicit values run alphabetically from 0 to 3, so a new member should go at the
		/// end.
		/// </summary>
		AreaBased,
		CountBased,
		DischargeBased,
		PopulationBased
	}
}
