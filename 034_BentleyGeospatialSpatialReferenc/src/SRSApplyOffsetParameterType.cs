/*
 * Defines a projection parameter type whose every setting comes from the static Construct call.
 * Both constructors take the same path and differ only in passing the given object factory or
 * null.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;

    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public partial class SRSApplyOffsetParameterType : SRSCartographicProjectionParameterType
    {
        // Constructor
        public SRSApplyOffsetParameterType(IOgcSRSObjectFactory objectFactory)
        {
            Construct(this, objectFactory);
        }

        public SRSApplyOffsetParameterType()
        {
            Construct(this, null);
        }

        ~SRSApplyOffsetParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
