namespace Syrofen.Shapefile
{
	/// <summary>
	/// The shape types of a shapefile, with the numbers its headers and records give them.
	/// Unknown is no shapefile type: it stands for a header that is not read yet or not
	/// recognised. PolyLine, PolyLineZ, PolyLineM and MultiPoint are the other spellings the
	/// callers use.
	/// </summary>
	public enum ShapeType
	{
		Unknown = -1,
		NullShape = 0,
		Point = 1,
		Polyline = 3,
		Polygon = 5,
		Multipoint = 8,
		PointZ = 11,
		PolylineZ = 13,
		PolygonZ = 15,
		MultiPointZ = 18,
		PointM = 21,
		PolylineM = 23,
		PolygonM = 25,
		MultiPointM = 28,
		MultiPatch = 31
	}
}
