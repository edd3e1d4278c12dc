namespace Syrofen.Shapefile
{
	/// <summary>
	/// A shape type without its Z or M variant (see ShapefileHeader.ShapeTypeBasic). PolyLine and
	/// None are the other spellings the callers use for Polyline and Unknown.
	/// </summary>
	public enum ShapeTypeBasic
	{
		Unknown,
		NullShape,
		Point,
		Polyline,
		Polygon,
		MultiPoint,
		MultiPatch
	}
}
