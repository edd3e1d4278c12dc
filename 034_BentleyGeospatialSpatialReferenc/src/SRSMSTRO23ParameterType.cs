/*
 * Binds the MSTRO23 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO23ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO23ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO23, objectFactory)
        {
        }

        public SRSMSTRO23ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO23)
        {
        }

        ~SRSMSTRO23ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
