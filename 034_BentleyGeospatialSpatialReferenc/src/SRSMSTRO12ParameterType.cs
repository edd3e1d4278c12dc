/*
 * Binds the MSTRO12 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO12ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO12ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO12, objectFactory)
        {
        }

        public SRSMSTRO12ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO12)
        {
        }

        ~SRSMSTRO12ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
