/*
 * DEM sources that browse for a file, returning a file proxy.
 */
using Syrofen.Support.Support;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemFileBrowse
	{
    IFileProxy BrowseForFile();
	}
}
