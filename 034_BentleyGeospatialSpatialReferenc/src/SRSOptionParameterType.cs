/*
 * Defines the Option projection parameter: an integer value without a unit, limited to the range 0
 * through 1. All setup lives in the public static Construct, which works on any
 * IOgcCartographicProjectionParameterType, so the constructors and other callers share one path.
 * The factory, which may be null, is used only to build the limitation.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems 
{
    using System;
    using Bentley.Ogc;
    using Bentley.Ogc.SpatialReferenceSystems;
    using static Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType;
    using static Bentley.Ogc.IOgcPropertyType;

    public class SRSOptionParameterType : SRSCartographicProjectionParameterType
    {
        public SRSOptionParameterType(IOgcSRSObjectFactory objectFactory)
        {
            Construct(this,objectFactory);
        }

        public SRSOptionParameterType()
        {
            // Without a factory, Construct builds the 0..1 limitation itself.
            Construct(this, null);
        }
        
        public static void Construct(IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
        {
            parameterType.SetAuthorityIndependentID(OgcCartographicProjectionParameterTypeID.Option);

            parameterType.SetValueType(PropertyValueType.VT_Integer);

            parameterType.SetUnitType(IOgcUnit.OgcUnitType.NotAType);

            // The limitation allows only 0 and 1; Module1 builds it itself when no factory is given.
            IOgcIntegerValueLimitation minimunLimitation = Module1.CreateIntegerValueLimitation(objectFactory, 0, 1);

            // With bounds 0 and 1, a value such as 2 or -1 lies outside the limitation attached
            // here.
            parameterType.SetValueLimitation(minimunLimitation);
        }

        ~SRSOptionParameterType()
        {
            GC.SuppressFinalize(this);
        }
    }
}
