/*
 * Binds the MSTRO11 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO11ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO11ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO11, objectFactory)
        {
        }

        public SRSMSTRO11ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO11)
        {
        }

        ~SRSMSTRO11ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
