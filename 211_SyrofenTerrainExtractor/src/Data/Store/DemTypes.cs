/*
 * Elevation source kinds; None is first, so default(DemTypes) is None.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public enum DemTypes
	{
		None
	, SpotElevation
	, ShapeFile
	, DXFPoint
	, DXFContour
	, BentleyDEM 
	, BentleyDTM
	, Raster
	, Tin
	, ContourSHP
	, USGS_DEM
	, SDTS_DEM
	, BentleyDGN
	, LandXml
	,	ContourFC
	, SurfaceObject
	}
}
