/*
 * Contract for loading DEM data from a file name, reporting success.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemLoadFile
	{
		bool LoadFile(string filename);
	}
}
