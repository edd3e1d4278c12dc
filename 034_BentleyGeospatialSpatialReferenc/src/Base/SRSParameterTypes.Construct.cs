/*
 * Sets up three integer parameter types that have no unit. Each Construct works in place on the
 * parameterType the caller passes in. It gives the object its authority-independent ID, marks the
 * value as an integer with no unit type, and bounds it with a limitation built through the
 * factory. The three methods share no state, and each writes only to the object it receives, so
 * they can be called in any order.
 */
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    // The set-up halves of the hemisphere, apply-offset and rectify parameter types: plain numbers without a unit
    // (the hemisphere 1 for north and -1 for south; the two flags 0 or 1).

    public partial class SRSHemisphereParameterType
    {
        public static void Construct(IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
        {
            parameterType.SetAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Hemisphere);
            parameterType.SetValueType(IOgcPropertyType.PropertyValueType.VT_Integer);
            parameterType.SetUnitType(IOgcUnit.OgcUnitType.NotAType);
            // Hemisphere differs from the two flags only in its lower bound. It passes -1 instead
            // of 0, with 1 as the upper bound, to the factory-built limitation.
            parameterType.SetValueLimitation(Module1.CreateIntegerValueLimitation(objectFactory, -1, 1));
        }
    }

    public partial class SRSApplyOffsetParameterType
    {
        public static void Construct(IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
        {
            parameterType.SetAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Apply_offset);
            parameterType.SetValueType(IOgcPropertyType.PropertyValueType.VT_Integer);
            parameterType.SetUnitType(IOgcUnit.OgcUnitType.NotAType);
            // Apply-offset and rectify pass the same 0-to-1 bounds, so the two flags are set up
            // the same way apart from their IDs.
            parameterType.SetValueLimitation(Module1.CreateIntegerValueLimitation(objectFactory, 0, 1));
        }
    }

    public partial class SRSRectifyParameterType
    {
        public static void Construct(IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
        {
            parameterType.SetAuthorityIndependentID(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Rectify);
            parameterType.SetValueType(IOgcPropertyType.PropertyValueType.VT_Integer);
            parameterType.SetUnitType(IOgcUnit.OgcUnitType.NotAType);
            parameterType.SetValueLimitation(Module1.CreateIntegerValueLimitation(objectFactory, 0, 1));
        }
    }
}
