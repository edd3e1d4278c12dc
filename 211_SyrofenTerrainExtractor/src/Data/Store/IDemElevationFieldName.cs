/*
 * Contract for objects whose elevation source field is named by a settable string.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemElevationFieldName
	{
		string ElevationFieldName { get; set; }
	}
}
