/*
 * Binds the MSTRO20 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO20ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO20ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO20, objectFactory)
        {
        }

        public SRSMSTRO20ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO20)
        {
        }

        ~SRSMSTRO20ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
