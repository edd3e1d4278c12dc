/*
 * GIS client: model spatial reference name, assigning references to model or DEM, feature classes
 * per element type and their ID field.
 */
using System;
using Syrofen.Framework.Application;

namespace Syrofen.TerrainExtractor.Data.Store
{
  public interface ITRexGISClient
  {
    String GetModelSpatialReferenceName(IDomainProject project);

    void AssignSpatialReference(IDomainProject domainProject, SpatialReferenceFor spatialReferenceFor);
    
    String GetFeatureClassElementIDFieldname();

    object GetFeatureClass(int elementType, IDomainProject domainProject);
  }
}
