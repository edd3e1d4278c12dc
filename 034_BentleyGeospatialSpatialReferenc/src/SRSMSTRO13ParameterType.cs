/*
 * Binds the MSTRO13 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO13ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO13ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO13, objectFactory)
        {
        }

        public SRSMSTRO13ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO13)
        {
        }

        ~SRSMSTRO13ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
