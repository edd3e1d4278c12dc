using System;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// State parameter held as a unitless string, with no value limitation set.
    /// </summary>
    public class SRSStateParameterType : SRSCartographicProjectionParameterType
        {
        public SRSStateParameterType (IOgcSRSObjectFactory objectFactory)
            {
            Construct (this, objectFactory);
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSStateParameterType ()
            {
            // Construct ignores its factory argument, so the null passed here has no effect on the
            // result.
            Construct (this, null);
            }
        
        /// <summary>
        /// Initializes the given parameter type as a string state parameter.
        /// </summary>
        /// <param name="parameterType">Parameter type to initialize.</param>
        /// <param name="objectFactory">Object factory (unused).</param>
        public static void Construct (IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
            {
            // Both constructors route through this method, so any change here alters every
            // instance of this parameter kind.
            parameterType.SetAuthorityIndependentID (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.State);
            parameterType.SetValueType (IOgcPropertyType.PropertyValueType.String);
            parameterType.SetUnitType (IOgcUnit.OgcUnitType.NotAType);
            }
        }
    }
