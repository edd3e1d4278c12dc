/*
 * Binds the MSTRO24 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO24ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO24ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO24, objectFactory)
        {
        }

        public SRSMSTRO24ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO24)
        {
        }

        ~SRSMSTRO24ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
