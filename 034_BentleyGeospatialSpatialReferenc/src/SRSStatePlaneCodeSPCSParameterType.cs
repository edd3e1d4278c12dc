using System;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Geospatial.SpatialReferenceSystems
{
    /// <summary>
    /// State plane code parameter: a unitless long integer. Unlike the zone number, it gets no
    /// value limitation.
    /// </summary>
    public class SRSStatePlaneCodeSPCSParameterType : SRSCartographicProjectionParameterType
        {
        public SRSStatePlaneCodeSPCSParameterType (IOgcSRSObjectFactory objectFactory) 
            {
            Construct (this, objectFactory);
            }

        // Explicitly instantiable...
        /// <summary>
        /// This method is not intended to be explicitly called from user code. It is
        /// supplied to allow instantiation from factories and other uses of reflection
        /// that depend upon explicit instantiation of a "default" instance of a class.
        /// </summary>
        public SRSStatePlaneCodeSPCSParameterType ()
            {
            // Construct never reads its factory argument, so the null passed here is never used.
            Construct (this, null);
            }
        
        /// <summary>
        /// Initializes the given parameter type as a long integer state plane
        /// code parameter.
        /// </summary>
        /// <param name="parameterType">Parameter type to initialize.</param>
        /// <param name="objectFactory">Object factory (unused).</param>
        public static void Construct (IOgcCartographicProjectionParameterType parameterType, IOgcSRSObjectFactory objectFactory)
            {
            // Construct is public and static and takes the interface, so it can configure any
            // parameter type object, not only this class.
            parameterType.SetAuthorityIndependentID (IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.StatePlaneCode_SPCS);
            parameterType.SetValueType (IOgcPropertyType.PropertyValueType.VT_Integer);
            parameterType.SetUnitType (IOgcUnit.OgcUnitType.NotAType);
            }
        }
    }
