using System;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// Sub-state parameter held as a unitless string. Like the state parameter, it has no value
    /// limitation.
    /// </summary>
    public class SRSSubStateParameterType : SRSCartographicProjectionParameterType
        {
        public SRSSubStateParameterType (IOgcSRSObjectFactory objectFactory)
            {
            Construct (this, objectFactory);
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSSubStateParameterType ()
            {
            // Construct never reads the factory argument, so passing null here changes nothing in
            // the configured parameter.
            Construct (this, null);
            }
        
        /// <summary>
        /// Initializes the given parameter type as a string sub-state parameter.
        /// </summary>
        /// <param name="parameterType">Parameter type to initialize.</param>
        /// <param name="objectFactory">Object factory (unused).</param>
        public static void Construct (IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
            {
            // Both constructors and any outside caller go through this method, so a change here
            // affects every sub-state parameter.
            parameterType.SetAuthorityIndependentID (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.SubState);
            parameterType.SetValueType (IOgcPropertyType.PropertyValueType.String);
            parameterType.SetUnitType (IOgcUnit.OgcUnitType.NotAType);
            }
        }
    }
