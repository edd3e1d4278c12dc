/*
 * Browsable DEM data that lists its fields and names the elevation field.
 */
using System.Collections;

namespace Syrofen.TerrainExtractor.Data.Store
{
	public interface IDemDataSupportsFields : IDemFileBrowse, IDemElevationFieldName
	{
		IList GetFieldList();
	}
}
