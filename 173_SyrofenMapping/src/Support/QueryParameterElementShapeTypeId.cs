namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Zero and negative values stand for groups of element types, so they must not clash with real
	/// element type ids.
	/// </summary>
	public enum QueryParameterElementShapeTypeId {All = 0, AllNodes = -1, AllLinks = -2, AllPolygons = -3,
		// Other names the drawing domain (142) uses: every type, the point (node) types, the links and the polygons.
		}
}
