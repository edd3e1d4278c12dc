/*
 * Binds the MSTRO18 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO18ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO18ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO18, objectFactory)
        {
        }

        public SRSMSTRO18ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO18)
        {
        }

        ~SRSMSTRO18ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
