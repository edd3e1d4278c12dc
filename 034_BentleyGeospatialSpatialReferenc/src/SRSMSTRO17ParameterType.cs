/*
 * Binds the MSTRO17 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO17ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO17ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO17, objectFactory)
        {
        }

        public SRSMSTRO17ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO17)
        {
        }

        ~SRSMSTRO17ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
