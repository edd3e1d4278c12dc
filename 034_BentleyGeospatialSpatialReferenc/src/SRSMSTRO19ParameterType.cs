/*
 * Binds the MSTRO19 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO19ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO19ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO19, objectFactory)
        {
        }

        public SRSMSTRO19ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO19)
        {
        }

        ~SRSMSTRO19ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
