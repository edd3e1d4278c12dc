/*
 * Binds the MSTRO15 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO15ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO15ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO15, objectFactory)
        {
        }

        public SRSMSTRO15ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO15)
        {
        }

        ~SRSMSTRO15ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
