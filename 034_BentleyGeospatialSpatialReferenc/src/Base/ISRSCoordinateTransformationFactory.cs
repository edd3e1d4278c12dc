using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Makes the transformation between two spatial references (null when it can't); SRSMasterRepository asks
    /// its registered factories in turn.
    /// </summary>
    public interface ISRSCoordinateTransformationFactory
    {
        IOgcCoordinateTransformation CreateCoordinateTransformation(IOgcSpatialReference source, IOgcSpatialReference target, double tolerance);
    }
}
