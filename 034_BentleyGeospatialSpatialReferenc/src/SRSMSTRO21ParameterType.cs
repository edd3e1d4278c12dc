/*
 * Binds the MSTRO21 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO21ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO21ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO21, objectFactory)
        {
        }

        public SRSMSTRO21ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO21)
        {
        }

        ~SRSMSTRO21ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
