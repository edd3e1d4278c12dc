using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Unlike the angle, latitude and scale kinds, this one has no generic base doing the work.
    /// Construct sets its ID, value type, unit and range itself.
    /// </summary>
    public class SRSZoneNumberParameterType : SRSCartographicProjectionParameterType
        {
        public SRSZoneNumberParameterType (IOgcSRSObjectFactory objectFactory)
            {
            Construct (this, objectFactory);
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSZoneNumberParameterType ()
            {
            // The parameterless path passes a null factory, and Construct hands that null straight
            // on to the limitation call.
            Construct (this, null);
            }
        
        /// <summary>
        /// Initializes the given parameter type as a long integer zone number
        /// parameter limited to the range 0 to 60.
        /// </summary>
        /// <param name="parameterType">Parameter type to initialize.</param>
        /// <param name="objectFactory">Factory used to create the value limitation.</param>
        public static void Construct (IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
            {
            parameterType.SetAuthorityIndependentID (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.ZoneNumber);
            parameterType.SetValueType (IOgcPropertyType.PropertyValueType.VT_Integer);
            // A zone number is a plain count, so it carries no unit.
            parameterType.SetUnitType (IOgcUnit.OgcUnitType.NotAType);

            // Bounds 0 and 60 go into an integer limitation. Keep it integer-based to match the
            // LongInteger value type set above.
            IOgcIntegerValueLimitation valueLimits = Module1.CreateIntegerValueLimitation (objectFactory, 0, 60);
            parameterType.SetValueLimitation (valueLimits);
            }
        }
    }
