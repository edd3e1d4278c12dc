/*
 * Callback signature that receives a list of elevation results.
 */
using System.Collections;

namespace Syrofen.TerrainExtractor.Application
{
	public delegate void ElevationResultsGottenDelegate( IList results );
}
