/*
 * Defines a handler signature that takes a BrowseForSpatialReferenceEventArgs and returns nothing.
 */
namespace Syrofen.TerrainExtractor.Adapting
{
	public delegate void BrowseForSpatialReferenceEventHandler(BrowseForSpatialReferenceEventArgs args); 
}
