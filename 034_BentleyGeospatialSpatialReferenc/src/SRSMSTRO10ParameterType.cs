/*
 * Binds the MSTRO10 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO10ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO10ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO10, objectFactory)
        {
        }

        public SRSMSTRO10ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO10)
        {
        }

        ~SRSMSTRO10ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
