/*
 * Contract for types that handle DGN loading and return a string.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDgnLoadable
	{
		string HandleDGNLoading();
	}
}
