namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    /// <summary>
    /// Unlike the double-typed parameters, this one takes its range and angular unit rules from the
    /// generic longitude parameter type.
    /// </summary>
    public class SRSLongitudeOfEasternMeridianParameterType : SRSGenericLongitudeParameterType
    {
        public SRSLongitudeOfEasternMeridianParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.PT_Longitude_of_Eastern_Meridian, objectFactory)
        {
        }

        /// <summary>
        /// Without a factory the base class is given only the parameter ID.
        /// </summary>
        public SRSLongitudeOfEasternMeridianParameterType()
            : base(OgcCartographicProjectionParameterTypeID.PT_Longitude_of_Eastern_Meridian)
        {
        }

        ~SRSLongitudeOfEasternMeridianParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
