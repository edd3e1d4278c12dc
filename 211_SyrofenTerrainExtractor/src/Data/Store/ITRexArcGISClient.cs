/*
 * ArcGIS client adding typed spatial reference get and set, with SpatialReferenceFor choosing
 * model or DEM.
 */
using Syrofen.Framework.Application;
using ESRI.ArcGIS.Geometry;
namespace Syrofen.TerrainExtractor.Data.Store
{
  public interface ITRexArcGISClient : ITRexGISClient
  {
    ISpatialReference GetModelSpatialReference( IDomainProject domainProject);

    void SetSpatialReference(ISpatialReference spatialReference, SpatialReferenceFor spatialReferenceFor);
  }
}
