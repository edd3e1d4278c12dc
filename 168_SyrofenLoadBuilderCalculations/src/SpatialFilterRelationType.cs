namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	///  The Load Builder only needs one type for specifying spatial relationships.  <see cref="Contains"/>
	///  and <see cref="Intersects"/> denote polygon searches while <see cref="Nearest"/> denotes
	///  the search for the nearest point.
	/// </summary>
	public enum SpatialFilterRelationType
	{
		Contains = 0,
		Nearest = 2,
		Intersects = 3,
		/// <summary>
		/// Values are fixed explicitly, so declaration order does not set them; this member is 1.
		/// </summary>
		RelRelation = 1
	}
}
