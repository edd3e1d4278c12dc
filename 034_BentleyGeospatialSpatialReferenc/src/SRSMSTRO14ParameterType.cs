/*
 * Binds the MSTRO14 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO14ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO14ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO14, objectFactory)
        {
        }

        public SRSMSTRO14ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO14)
        {
        }

        ~SRSMSTRO14ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
