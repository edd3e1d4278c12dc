/*
 * Binds the MSTRO22 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO22ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO22ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO22, objectFactory)
        {
        }

        public SRSMSTRO22ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO22)
        {
        }

        ~SRSMSTRO22ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
