/*
 * Binds the MSTRO16 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO16ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO16ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO16, objectFactory)
        {
        }

        public SRSMSTRO16ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO16)
        {
        }

        ~SRSMSTRO16ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
