namespace Bentley.Ogc.SpatialReferenceSystems
{
	/// <summary>
	/// Identifies a group of spatial references (the main group of a spatial reference).
	/// </summary>
	public interface IOgcSpatialReferenceGroupIdentifier : IOgcDescribedObject
	{
	}
}
