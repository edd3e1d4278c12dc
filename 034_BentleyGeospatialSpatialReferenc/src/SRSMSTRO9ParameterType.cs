/*
 * Binds the MSTRO9 identifier to a double-valued parameter type built on
 * SRSGenericDoubleParameterType. Both constructors pass that fixed identifier to the base class,
 * and the first also forwards the given object factory for the base to use.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;

    public class SRSMSTRO9ParameterType : SRSGenericDoubleParameterType
    {
        public SRSMSTRO9ParameterType(IOgcSRSObjectFactory objectFactory)
            : base(OgcCartographicProjectionParameterTypeID.MSTRO9, objectFactory)
        {
        }

        public SRSMSTRO9ParameterType()
            : base(OgcCartographicProjectionParameterTypeID.MSTRO9)
        {
        }

        ~SRSMSTRO9ParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
