/*
 * Defines the projection parameter type for the longitude of the eastern meridian as a fixed-ID
 * subclass of SRSGenericLongitudeParameterType. Both constructors hand that identifier to the base
 * class, and only the first also forwards an object factory.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSLongitudeOfEasternMeridianParameterType : SRSGenericLongitudeParameterType
    {
        public SRSLongitudeOfEasternMeridianParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.Longitude_of_eastern_meridian, objectFactory)
        {
        }

        public SRSLongitudeOfEasternMeridianParameterType()
            : base(OgcCartographicProjectionParameterTypeID.Longitude_of_eastern_meridian)
        {
        }

        ~SRSLongitudeOfEasternMeridianParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
